namespace Common
{
    /// <summary>
    /// Defaults shared by the program: a new Batch takes its sample values from here.
    /// </summary>
    public static class GlobalData
    {
        public static double SampleDensity = 998.2;
        public static double SampleTemp = 20.0;
        public static double Buoyancy = 1.0;
    }
}
