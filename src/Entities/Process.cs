/*
 * Defines a named workflow with release metadata and two owned lists, Parts and Worksteps. Clone
 * builds a new process in preparation state and clones each part and step with the new process as
 * owner. GetProcessFromName finds a process in a list by exact name.
 */
using System;
using System.Collections.Generic;
using Common;

namespace SharedDatabase.Entities
{
    // Table Processes {1}--{0..*} Parts p (collection of target fields, ordered by process step number) Parts -> TargetFields
    public class Process      
    {                                   
#region persistent fields
        public virtual int Id {          
            get {
                return _Id;
            }
            protected set {
                _Id = value;
            }
        }
        private int _Id;

        public virtual int ItemNr {
            get;
            set;
        }

        public virtual string Name {
            get {
                return _name;
            }
            set {
                _name = value;
            }
        }
        private string _name;


        public virtual string Description {          // in HMI, "Description" describes the current test item
            get {
                return _descr;
            }
            set {
                _descr = value;
            }
        }
        private string _descr;

        public virtual string CreatedBy {
            get;
            set;
        }

        public virtual DateTime TimeStamp {
            get;
            set;
        }

        public virtual string ApprovedBy {
            get;
            set;
        }
        public virtual DateTime TimeStamp2 {
            get;
            set;
        }
        
        public virtual string ReleaseNotes {
            get;
            set;
        }

        public virtual ReleaseStatus ReleaseStatus {
            get;
            set;
        }

        public virtual IList<Part> Parts {
            get;
            set;
        }

        public virtual IList<Workstep> Worksteps {
            get;
            set;
        }
#endregion

        /// <summary>
        /// Protected, so outside code must supply a name. Both lists start empty rather than null.
        /// </summary>
        protected Process() {
            Parts = new List<Part>();
            Worksteps = new List<Workstep>();
        }

        /// <summary>
        /// A new process always starts in preparation state, with CreatedBy "admin" and both
        /// timestamps set to the current time.
        /// </summary>
        public Process(string name) : this() {
            Name = name;
            Description = String.Empty;
            ReleaseNotes = String.Empty;
            CreatedBy = "admin";
            TimeStamp = DateTime.Now;
            ApprovedBy = String.Empty;
            TimeStamp2 = DateTime.Now;
            ReleaseStatus = ReleaseStatus.In_preparation;
        }

        /// <summary>
        /// Keeps this process's CreatedBy as the author of the clone.
        /// </summary>
        public virtual Process Clone(string name) {
            return Clone( name, CreatedBy);
        }

        /// <summary>
        /// Copies only Description and ReleaseNotes. TimeStamp2 is set by the named constructor,
        /// approval is cleared and the status becomes In_preparation whatever the source's status.
        /// Each part and workstep is cloned with dest as owner, so the copies belong to the new
        /// process.
        /// </summary>
        public virtual Process Clone(string name, string userName)
        {
            var dest = new Process(name) { Description = this.Description, ReleaseNotes = this.ReleaseNotes, 
                CreatedBy = userName, TimeStamp = DateTime.Now, ApprovedBy= string.Empty, ReleaseStatus = ReleaseStatus.In_preparation};
            foreach (var part in Parts)
                dest.Parts.Add( part.Clone( dest));
            foreach (var step in Worksteps)
                dest.Worksteps.Add ( step.Clone( dest));
            return dest;
        }

        /// <summary>
        /// A linear, case-sensitive search that returns the first match, or null when no name
        /// matches.
        /// </summary>
        public static  Process GetProcessFromName(IList<Process> processes, string processName) {
            foreach (var p in processes ) { 
                if (p.Name == processName)
                    return p;
            }
            return null;
        }

        public override string ToString()
        {
            // An empty or null name prints as empty. An unsaved process with Id 0 named "Flow"
            // prints as "Flow" followed by the localized unsaved text in parentheses.
            return String.IsNullOrEmpty(Name) ? String.Empty : Id != 0 ? Name : String.Format("{0} ({1})", Name, Resources.Strings.unsaved);
        }
    }
}
