namespace Config.Entities
{
    /// <summary>
    /// One test of a procedure. Flows are in l/h.
    /// </summary>
    public class Test
    {
        public string Name { get; set; }
        public int Repeats { get; set; }
        public bool DoEvaluate { get; set; }
        public string Method { get; set; }
        public double Qfrom { get; set; }
        public double Qto { get; set; }
        public double TestTime { get; set; }
        public double ErrLimLo { get; set; }
        public double ErrLimHi { get; set; }
        public double Uncertainty { get; set; }

        public Test()
        {
            Name = string.Empty;
            Method = string.Empty;
            Repeats = 1;
        }

        /// <summary>
        /// Not an auto test: auto tests lead their names with "[x]".
        /// </summary>
        public bool IsRegular()
        {
            return (0 < Name.Length && Name[0] != '[') || !Name.Contains("]");
        }

        public double QfromM3ph()
        {
            return Qfrom / 1000.0;
        }

        public double QtoM3ph()
        {
            return Qto / 1000.0;
        }
    }
}
