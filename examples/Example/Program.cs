using System;
using System.Windows.Forms;
using NHibernate;
using Common;
using SharedDatabase;
using SharedDatabase.Forms;

namespace Example
{
    /// <summary>
    /// Shows one of the library's dialogs against the users databases:
    ///   Example.exe login|double|triple|users [NAME=value ...]
    /// The settings are read from the environment; a NAME=value argument overrides one of them:
    ///   SHAREDDB_LOCAL           connection string of the local users database (required)
    ///   SHAREDDB_REMOTE          connection string of the remote users database (optional)
    ///   SHAREDDB_POWER_USER      name and password of the power user (optional)
    ///   SHAREDDB_POWER_PASSWORD
    ///   SHAREDDB_PASSWORD_EXPIRY_DAYS days after which a password expires (optional; 0: never)
    /// After a login dialog closes, its result and the current user(s) are printed.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            for (int i = 1; i < args.Length; i++)
            {
                int eq = args[i].IndexOf('=');
                if (eq > 0)
                    Environment.SetEnvironmentVariable(args[i].Substring(0, eq), args[i].Substring(eq + 1));
            }
            string dialog = args.Length > 0 ? args[0] : null;
            string local = Environment.GetEnvironmentVariable("SHAREDDB_LOCAL");
            string remote = Environment.GetEnvironmentVariable("SHAREDDB_REMOTE");
            if (Array.IndexOf(new[] { "login", "double", "triple", "users" }, dialog) < 0 || string.IsNullOrEmpty(local))
            {
                Console.Error.WriteLine("usage: Example.exe login|double|triple|users [NAME=value ...]; SHAREDDB_LOCAL must be set");
                return 2;
            }

            CurrentUser.LocalUsersDB = new DBSettings { DbType = DBType.PostgreSQL, ConnectionString = local };
            if (!string.IsNullOrEmpty(remote))
                CurrentUser.RemoteUsersDB = new DBSettings { DbType = DBType.PostgreSQL, ConnectionString = remote };
            Utils.PowerUserName = Environment.GetEnvironmentVariable("SHAREDDB_POWER_USER");
            Utils.PowerUserPassword = Environment.GetEnvironmentVariable("SHAREDDB_POWER_PASSWORD");
            int.TryParse(Environment.GetEnvironmentVariable("SHAREDDB_PASSWORD_EXPIRY_DAYS"), out int expiryDays);
            CurrentUser.PasswdExpirationPeriodDays = expiryDays;
            // The user management edits, and PasswordChangeDlg saves a new password in, this database.
            UsersDB.DbType = DBType.PostgreSQL;
            UsersDB.ConnectionString = local;
            Application.EnableVisualStyles();

            if (dialog == "users")
            {
                // With a remote database the dialog also offers to copy the remote users.
                using (ISession session = UsersDB.CreateSession())
                using (UserManagementDlg dlg = new UserManagementDlg(session, CurrentUser.RemoteUsersDB != null))
                    dlg.ShowDialog();
                return 0;
            }

            DialogResult result;
            using (Form dlg = dialog == "login" ? new LoginDlg() : dialog == "double" ? (Form)new DoubleLoginDlg() : new TripleLoginDlg())
                result = dlg.ShowDialog();
            Console.WriteLine("DialogResult: " + result);
            Console.WriteLine("User:  " + NameOf(CurrentUser.User));
            Console.WriteLine("User2: " + NameOf(CurrentUser.User2));
            Console.WriteLine("User3: " + NameOf(CurrentUser.User3));
            Console.WriteLine("AuthorizedAs: " + CurrentUser.AuthorizedAs);
            return result == DialogResult.OK ? 0 : 1;
        }

        static string NameOf(IUser user)
        {
            return user == null ? "-" : user.UserName;
        }
    }
}
