using System.Collections.Generic;
using Config.Entities;

namespace Config
{
    /// <summary>
    /// A test procedure: the tests a batch runs.
    /// </summary>
    public class Procedure
    {
        public IList<Test> Tests { get; set; }

        public Procedure()
        {
            Tests = new List<Test>();
        }
    }
}
