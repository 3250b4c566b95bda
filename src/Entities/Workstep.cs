using System.Collections.Generic;
using System.Diagnostics;

namespace SharedDatabase.Entities
{
    /// <summary>
    /// Workstep class
    /// </summary>
    public class Workstep
    {

        #region Properties

        /// <summary>
        /// Unique ID of the object in the DB
        /// </summary>
        public virtual int Id { get; protected set; }

        /// <summary>
        /// Work step number
        /// </summary>
        public virtual int WorkstepNr { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// Part number of part that can be verification step
        /// </summary>
        public virtual int CheckPartNr { get; set; }

        /// <summary>
        /// Repairs will be enabled for this workstep if true, disabled for false
        /// </summary>
        public virtual bool AllowRepairs { get; set; }

        /// <summary>
        /// Belongs to process
        /// </summary>
        public virtual Process Workflow { get; set; }

        /// <summary>
        /// Part that can be verification step
        /// </summary>
        public virtual Part ReferencePart { get; set; }

        /// <summary>
        /// Parts that belongs to this workstep
        /// </summary>
        public virtual IList<Part> Parts { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Constructor for NHibernate proxy
        /// </summary>
        protected Workstep()
        {
            // The parts list is created here so both constructors start with an empty, non-null
            // list that Clone can add to.
            Parts = new List<Part>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workstepNr">Work step number in range 1...MAX</param>
        /// <param name="name">Name</param>
        /// <param name="process">Process, that contains this workstep</param>
        public Workstep(int workstepNr, string name, Process process) : this()
        {
            this.WorkstepNr = workstepNr;
            this.Name = name;
            this.Description = string.Empty;
            this.CheckPartNr = 0;
            this.AllowRepairs = false;
            this.Workflow = process;
            this.ReferencePart = null;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Clone constructor for copying useful in case where process will be copied to test-process, so using the same step instance isn't allowed
        /// </summary>
        /// <param name="owningProcess">Owning workflow process in which this step cloned will be added</param>
        /// <returns>New workstep</returns>
        public virtual Workstep Clone(Process owningProcess)
        {
            // create clone using values of this instance
            Workstep newStep = new Workstep(this.WorkstepNr, this.Name, owningProcess);

            // copy some fields
            newStep.Description   = this.Description;
            // The reference part and the parts are not copied here; they are relinked below to
            // instances that already belong to the target process.
            newStep.CheckPartNr   = this.CheckPartNr;
            newStep.AllowRepairs  = this.AllowRepairs;

            // The reference part is matched by name only; if the target process has no part of
            // that name the clone keeps a null reference, and with several, the first wins.
            if (this.ReferencePart != null)
            {
                foreach (Part clonePart in owningProcess.Parts)
                {
                    if (clonePart.Name == ReferencePart.Name)
                    {
                        newStep.ReferencePart = clonePart;
                        break;
                    }
                }
            }

            // write parts
            foreach (Part part in this.Parts)
            {
                // paste this part into process the same way as it's in the original workstep
                foreach (Part clonePart in owningProcess.Parts)
                {
                    // Parts are matched by name and step number; every matching part in the target
                    // process is added, so duplicates there yield duplicates here.
                    if (clonePart.Name == part.Name && clonePart.StepNumber == part.StepNumber)
                    {
                        newStep.Parts.Add(clonePart);
                        // Reassigns the part's owning step to the clone, so the target process
                        // parts must not still be needed by another step.
                        clonePart.Workstep = newStep;
                    }
                }
            }
            return newStep;
        }

        /// <summary>
        /// Override of ToString
        /// </summary>
        /// <returns>Return the workstep name</returns>
        public override string ToString()
        {
            return this.Name;
        }
        #endregion Public methods
    }
}
