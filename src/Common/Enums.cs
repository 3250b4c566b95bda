/*
 * Declares the enumerations the library shares: group IDs, login methods, authorization state, the
 * database type, and sets of meter, test and event classifications. Members without an explicit
 * value take consecutive values from zero. Of these, the shown code only sets AuthorizedAs (in
 * CurrentUser.Restore) and uses DBType.
 */
using System;

namespace Common
{
    /// <summary>
    /// Group IDs, in the order of Group.Gid2Str; User.IsMemberOf knows 10 groups.
    /// </summary>
    public enum GID
    {
        /// <summary>
        /// Numbering starts at zero and runs on consecutively, so gid_water_meter_authority is 9
        /// and there are ten IDs in all.
        /// </summary>
        gid_tester = 0,
        gid_specialist,
        gid_head_of_lab,
        gid_maintenance,
        gid_metrologist,
        gid_calibration_specialist,
        gid_administrator,
        gid_production_tracing_administrator,
        gid_metrological_authority,
        gid_water_meter_authority
    }

    public enum LoginMethod
    {
        UserNameAndPassword,
        FullNameAndPassword,
        UserNoAndPassword,
        /// <summary>
        /// End has the value 3, the count of the members above it.
        /// </summary>
        End
    }

    public enum AuthorizedAs
    {
        /// <summary>
        /// Unknown is 0, so it is the value of a fresh AuthorizedAs and the one CurrentUser.Restore
        /// sets.
        /// </summary>
        Unknown,
        User,
        RemoteUser
    }

    public enum DBType
    {
        /// <summary>
        /// PostgreSQL is the only member, and UsersDB builds every session factory with the
        /// PostgreSQL configuration whatever DbType holds.
        /// </summary>
        PostgreSQL
    }

    public enum Publish
    {
        Include,
        Neither,
        NoPublishNoDisplay,
        NoPublish
    }

    public enum ThreeState
    {
        Ok,
        OkClose,
        Nok
    }

    public enum CompoundMeterId
    {
        Neither,
        Primary,
        Secondary,
        Both,
        Pilot,
        OIML,
        ZRE
    }

    public enum RegReaderType
    {
        Pulses,
        Auto,
        Camera,
        DataStream,
        Manual
    }

    public enum FlowNames
    {
        Q4Q3Q2Q1,
        QmaxQnQtQmin
    }

    public enum Mounting
    {
        Horizontal,
        Vertical,
        Any
    }

    public enum TemperatureClass
    {
        T30,
        T50,
        T70,
        T90,
        T130,
        T180
    }

    public enum PressureLossClass
    {
        dp25,
        dp63,
        dp100
    }

    public enum MaxAdmissiblePressure
    {
        MAP10,
        MAP16
    }

    public enum FlowProfileSensitivityClass
    {
        U0,
        U10
    }

    public enum Medium
    {
        Water,
        HeatWater
    }

    public enum EventClass
    {
        Debug,
        Info,
        Warning,
        Error
    }

    public enum Severity
    {
        Critical,
        High,
        Medium,
        Low
    }

    [Flags]
    public enum SubscriberGroup
    {
        /// <summary>
        /// The values are powers of two, so groups combine with |: Operators | Management is 5, and
        /// None (0) has no bit set.
        /// </summary>
        None = 0,
        Operators = 1,
        Maintenance = 2,
        Management = 4
    }

    public enum CfgUpdateFlags
    {
        None,
        Upd
    }
}
