/*
 * Records one execution of a workstep for a ReferenceRecord: when it happened, where, by whom and
 * its numeric result. The Records list holds the Record entries captured during the step.
 */
using System;
using System.Collections.Generic;

namespace SharedDatabase.Entities
{
    public class StepRecord	// Table StepRecords { } {1}--{0..*} Records (collection of Records)
    {						
#region persistent fields
        public virtual int Id {          
            get {
                return _id;
            }
            protected set {
                _id = value;
            }
        }
        private int _id;

        public virtual DateTime Timestamp {
            get;
            set;
        }

        public virtual string Workstep {
            get;
            set;
        }

        public virtual string Workplace {
            get;
            set;
        }

        public virtual string User {
            get;
            set;
        }

        public virtual int Result {
            get;
            set;
        }
#endregion

        public virtual ReferenceRecord ReferenceRecord { get; set; }

        /// <summary>
        /// Neither constructor assigns this list, so it is null until something sets it.
        /// </summary>
        public virtual IList<Record> Records { get; set; }

        protected StepRecord() {
        }

        /// <summary>
        /// Timestamp is set to the current time. result defaults to 0, which ToString treats as no
        /// error.
        /// </summary>
        public StepRecord(ReferenceRecord referenceRecord, string workstep, string workplace, string user, int result=0) {
            Timestamp = DateTime.Now;
            ReferenceRecord = referenceRecord;
            Workstep = workstep;
            Workplace = workplace;
            User = user;
            Result = result;
        }

        public override string ToString() {
            return string.Format("time={0:yyyy/MM/dd HH:mm:ss} workstep={1} workplace={2} user={3}{4}",      
                Timestamp,  // 0
                Workstep != null ? Workstep : "<none>",                    // 1
                Workplace != null ? Workplace : "<none>",                     // 2
                User != null ? User : "<none>",                    // 3
                Result != 0 ? string.Format(" error={0}", Result) : string.Empty          // 4
                );
        }
    }
}
