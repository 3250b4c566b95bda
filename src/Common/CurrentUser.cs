using System;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// The users logged in at the workplaces and the users databases they are checked against.
    /// </summary>
    public static class CurrentUser
    {
        public static IUser User { get; set; }
        public static IUser User2 { get; set; }
        public static IUser User3 { get; set; }
        public static DateTime LastAuthorization { get; set; }
        public static AuthorizedAs AuthorizedAs { get; set; }

        /// <summary>
        /// Days after which a password expires; 0: passwords never expire.
        /// </summary>
        public static int PasswdExpirationPeriodDays { get; set; }

        public static DBSettings LocalUsersDB { get; set; }
        public static DBSettings RemoteUsersDB { get; set; }

        public static void Change(IUser user, Form form)
        {
            User = user;
        }

        /// <summary>
        /// Unauthorizes: no user is logged in at any workplace.
        /// </summary>
        public static void Restore(Form form)
        {
            User = null;
            User2 = null;
            User3 = null;
            AuthorizedAs = AuthorizedAs.Unknown;
        }
    }
}
