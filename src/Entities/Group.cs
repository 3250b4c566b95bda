/*
 * Models a user group identified by a Common.GID value, with access flags and its users, and turns
 * a GID into a localised display name from the Resources.Strings table.
 */
using System.Collections.Generic;

namespace SharedDatabase.Entities
{
    public class Group
    {
        public virtual int Id { get; protected set; }
        public virtual Common.GID GID { get; set; }
        public virtual long AccessFlags { get; set; }
        public virtual IList<User> Users { get; set; }
        
        public Group()
        {
            Users = new List<User>();
        }

        public Group(Common.GID gid) : this()
        {
            GID = gid;
        }

        /// <summary>
        /// Delegates to the static overload with this group's GID.
        /// </summary>
        public virtual string Gid2Str()
        {
            return Gid2Str(GID);
        }

        public static string Gid2Str(Common.GID gid)
        {
            switch (gid)
            {
                case Common.GID.gid_tester: return Resources.Strings.tester;
                case Common.GID.gid_specialist: return Resources.Strings.specialist;
                case Common.GID.gid_head_of_lab: return Resources.Strings.head_of_lab;
                case Common.GID.gid_maintenance: return Resources.Strings.maintenance;
                case Common.GID.gid_metrologist: return Resources.Strings.metrologist;
                case Common.GID.gid_calibration_specialist: return Resources.Strings.calibration_specialist;
                case Common.GID.gid_administrator: return Resources.Strings.administrator;
                case Common.GID.gid_production_tracing_administrator: return Resources.Strings.production_tracing_administrator;
                case Common.GID.gid_metrological_authority: return Resources.Strings.metrological_authority;
                case Common.GID.gid_water_meter_authority: return Resources.Strings.water_meter_authority;
                // A value from 0 to 9 without a named case falls back to the enum's ToString,
                // which gives the member name or, for an undefined value, the number itself; any
                // value outside 0 to 9 gives the localised invalid text.
                default: return (0 <= (int)gid && (int)gid < 10) ? gid.ToString() : Resources.Strings.invalid;
            }
        }
    }
}
