/*
 * Groups the records of one item for one order and workflow. It holds up to two part names with
 * their codes, two further codes, and a creation timestamp. Records and StepRecords collect the
 * Record and StepRecord entries that refer back to it.
 */
using System;
using System.Collections.Generic;

namespace SharedDatabase.Entities
{
    public class ReferenceRecord		// Table Reference records {1}--{*} StepRecords (collection of Record sets)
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

        public virtual string Name1 {
            get {
                return _name1;
            }
            set {
                _name1 = value;
            }
        }
        private string _name1;

        public virtual string Code1 {
            get {
                return _code1;
            }
            set {
                _code1 = value;
            }
        }
        private string _code1;

        public virtual string Name2 {
            get {
                return _name2;
            }
            set {
                _name2 = value;
            }
        }
        private string _name2;

        public virtual string Code2 {
            get {
                return _code2;
            }
            set {
                _code2 = value;
            }
        }
        private string _code2;

        public virtual string Code3 {
            get {
                return _code3;
            }
            set {
                _code3 = value;
            }
        }
        private string _code3;

        public virtual string Code4 {
            get {
                return _code4;
            }
            set {
                _code4 = value;
            }
        }
        private string _code4;

        public virtual string POName {
            get;
            set;
        }

        public virtual string Workflow {
            get;
            set;
        }

        public virtual DateTime Timestamp {
            get {
                return _timestamp;
            }
            set {
                _timestamp = value;
            }
        }
        private DateTime _timestamp;
#endregion

        /// <summary>
        /// Both lists are created empty by the protected constructor, so they are non-null after
        /// either constructor.
        /// </summary>
        public virtual IList<Record> Records {
            get;
            set;
        }

        public virtual IList<StepRecord> StepRecords { 
            get; 
            set;
        }

        /// <summary>
        /// Protected, so outside code must use the full constructor. It only creates the two empty
        /// lists.
        /// </summary>
        protected ReferenceRecord() {
            Records = new List<Record>();
            StepRecords = new List<StepRecord>();
        }
        
        /// <summary>
        /// Only the order, workflow, first name and first code are required. Name2, Code2, Code3
        /// and Code4 default to null. Timestamp is set to the current time here.
        /// </summary>
        public ReferenceRecord(string porder, string workflow, string name1, string code1,
            string name2=null, string code2=null, string code3=null, string code4=null) : this() {
            Name1 = name1;
            Code1 = code1;
            Name2 = name2;
            Code2 = code2;
            Code3 = code3;
            Code4 = code4;
            POName = porder;
            Workflow = workflow;
            Timestamp = DateTime.Now;
        }

        public override string ToString() {
            return string.Format("part1={0} sn1={1} part2={2} sn2={3} S/N={4} R.A.={5} order={6} workflow={7}",
                Name1 != null ? Name1 : "<none>",                    // 0
                Code1 != null ? Code1 : "<none>",                     // 1
                Name2 != null ? Name2 : "<none>",                   // 2
                Code2 != null ? Code2 : "<none>",                    // 3
                Code3 != null ? Code3 : "<none>",                    // 4
                Code4 != null ? Code4 : "<none>",                    // 5
                POName != null ? POName : "<none>",           // 6
                Workflow != null ? Workflow : "<none>");  // 7
        }
    }
}
