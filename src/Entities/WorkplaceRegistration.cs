using System;
using System.Diagnostics;

namespace SharedDatabase.Entities
{
    /// <summary>
    /// Workplace registration.
    /// </summary>
    public class WorkplaceRegistration
    {

        #region Properties

        /// <summary>
        /// Unique ID of the object in the DB
        /// </summary>
        public virtual int Id { get; protected set; }

        /// <summary>
        /// Workplace/test bench name.
        /// </summary>
        public virtual string Workplace { get; set; }

        /// <summary>
        /// Current status of the workplace/test bench; false if not in use.
        /// </summary>
        public virtual bool Active { get; set; }

        /// <summary>
        /// Time of login.
        /// </summary>
        public virtual DateTime TimeStamp { get; set; }

        /// <summary>
        /// Storage expiry date for persistence of user data.
        /// </summary>
        public virtual DateTime ValidUntil { get; set; }

        /// <summary>
        /// Complete user name: An account name of a user or service in the form DOMAIN\User or SERVICE account.
        /// </summary>
        public virtual string UserName { get; set; }

        /// <summary>
        /// IP of workplace/test bench.
        /// </summary>
        public virtual string IPAddress { get; set; }

        /// <summary>
        /// Name of process.
        /// </summary>
        public virtual string ProcessName { get; set; }

        /// <summary>
        /// Name of workstep.
        /// </summary>
        public virtual string WorkstepName { get; set; }

        /// <summary>
        /// Count stationarity of current status: <1 for same status, otherwise status has changed.
        /// </summary>
        public virtual int Count { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Constructor for NHibernate proxy.
        /// </summary>
        protected WorkplaceRegistration()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workplace">Workplace name</param>
        /// <param name="user">User name</param>
        /// <param name="ipAddress">IP address</param>
        /// <param name="processName">Process name</param>
        /// <param name="workstepName">Workstep name</param>
        public WorkplaceRegistration(string workplace, string user, string ipAddress, string processName, string workstepName)
        {
            // A new registration starts active and is stamped with local time, not UTC.
            Workplace = workplace;
            Active = true;
            TimeStamp = DateTime.Now;
            // Validity is fixed at eight hours after creation; the two DateTime.Now calls may
            // differ slightly, so ValidUntil can be a few ticks more than TimeStamp plus eight
            // hours.
            ValidUntil = DateTime.Now + new TimeSpan(8, 0, 0);
            UserName = user;
            IPAddress = ipAddress;
            ProcessName = processName;
            WorkstepName = workstepName;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Override of ToString.
        /// </summary>
        /// <returns>Return the string with workplace name and user name</returns>
        public override string ToString()
        {
            // Only workplace and user are shown; both may print as empty when null.
            return string.Format("Name={0} User={1}", Workplace, UserName);
        }

        #endregion Public methods
    }
}
