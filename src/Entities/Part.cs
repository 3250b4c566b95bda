/*
 * Describes one part used by a workflow Process: its name, description, code type, code form and
 * location, default code, lifetime setting and step number. The Workstep link is always left null
 * by the constructors and by Clone. Clone makes a copy of the definition attached to a given
 * workflow, which is how Process.Clone moves parts into a new process.
 */
namespace SharedDatabase.Entities
{
    public class Part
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

        public virtual string Description {
            get {
                return _descr;
            }
            set {
                _descr = value;
            }
        }
        private string _descr;
        
        public virtual sbyte CodeType {          
            get {
                return _codeType;
            }
            set {
                _codeType = value;
            }
        }
        private sbyte _codeType;

        public virtual sbyte CodeForm {     
            get {
                return _codeForm;
            }
            set {
                _codeForm = value;
            }
        }
        private sbyte _codeForm;


        public virtual CodeLocation CodeLocation {    
            get; set;
        }
        
        public virtual string DefaultCode {
            get;
            set;
        }

        public virtual LifetimeManagement LifetimeManagement {    
            get;
            set;
        }
        public virtual int StepNumber { get; set; }
#endregion

        public virtual Process Workflow { get; set; }

        public virtual Workstep Workstep { get; set; }

        public virtual Part Clone(Process owningWorkflow) {
            // The copy keeps Id at its default and takes owningWorkflow as its Workflow instead of
            // this part's. Workstep is cleared, and CodeLocation and LifetimeManagement are
            // assigned from this part.
            var dest = new Part();
            dest.Name = this.Name;
            dest.Description = this.Description;
            dest.CodeType = this.CodeType;
            dest.CodeForm = this.CodeForm;
            dest.CodeLocation = this.CodeLocation;
            dest.DefaultCode = this.DefaultCode;
            dest.LifetimeManagement = this.LifetimeManagement;
            dest.StepNumber = this.StepNumber;
            dest.Workflow = owningWorkflow;
            dest.Workstep = null;
            return dest;
        }

        /// <summary>
        /// Name and Description start empty. Every other field keeps its type default, and Workflow
        /// stays null.
        /// </summary>
        public Part() {
            Name = string.Empty;
            Description = string.Empty;
        }

        public Part(string name, Process workflow, string description) {
            // CodeType, CodeForm and StepNumber stay 0, and DefaultCode stays null.
            Name = name;
            Workflow = workflow;
            Description = description;
            this.Workstep = null;
        }

        /// <summary>
        /// The enum arguments are stored as sbyte. Description and DefaultCode are set to empty
        /// strings.
        /// </summary>
        public Part(string name, Process workflow, CodeType codeType, CodeForm codeForm, CodeLocation codeLocation) {
            Name = name;
            Description = string.Empty;
            CodeType = (sbyte)codeType;
            CodeForm = (sbyte)codeForm;
            CodeLocation = codeLocation;
            DefaultCode = string.Empty;
            StepNumber = 0;
            Workflow = workflow;
            this.Workstep = null;
        }

        public override string ToString(){
            // Example: Name "Housing", StepNumber 2 and Description "top" give "Housing (2: top)".
            return string.Format( "{0} ({1}: {2})", Name, StepNumber, Description);
        }
    }
}
