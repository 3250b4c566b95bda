/*
 * Stores one named code with a numeric result and an optional note, linked both to the StepRecord
 * it was captured in and to the ReferenceRecord it belongs to.
 */
namespace SharedDatabase.Entities
{
    public class Record	         // Table Records {*}--{1} StepRecords (collection of Records)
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

        public virtual string Name {
            get {
                return _name;
            }
            set {
                _name = value;
            }
        }
        private string _name;

        public virtual string Code {
            get {
                return _code;
            }
            set {
                _code = value;
            }
        }
        private string _code;

        public virtual int Result {
            get;
            set;
        }
        public virtual string Note {
            get;
            set;
        }
#endregion

        public virtual StepRecord StepRecord { get; set; }

        public virtual ReferenceRecord ReferenceRecord { get; set; }

        /// <summary>
        /// Protected, so outside code must use the full constructor. Here every field stays at its
        /// default.
        /// </summary>
        protected Record() {
        }

        /// <summary>
        /// result defaults to 0 and note to null. Both links are stored exactly as passed,
        /// including null.
        /// </summary>
        public Record(ReferenceRecord referenceRecord, StepRecord stepRecord, string name, string code, int result=0, string note=null) {
            ReferenceRecord = referenceRecord;
            StepRecord = stepRecord;
            Name = name;
            Code = code;
            Result = result;
            Note = note;
        }

        public override string ToString() {
            return string.Format("name={0} code={1} rslt={2} note={3}",
                Name != null ? Name : "<none>",                    // 0
                Code != null ? Code : "<none>",                     // 1
                Result,                            // 2
                Note != null ? Note : "<none>");
        }
    }
}
