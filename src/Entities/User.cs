/*
 * Represents a user account that is loaded through a QueryOver session from UsersDB. It holds
 * lookup keys (name, full name, number, tag), the current password plus three earlier ones, and
 * group memberships. Static loaders fetch a user by one key; the Authorize methods then check that
 * key against the input, check group membership and, on password paths, verify the password and
 * force a change when it has expired. On success they make this user current through CurrentUser
 * and stamp LastAuthorization. Power-user status comes from the constructor and skips the group
 * and expiry checks.
 */
using System;
using System.Collections.Generic;
using Common;
using SharedDatabase.Forms;
using System.Linq;
using System.Windows.Forms;

namespace SharedDatabase.Entities
{
  public class User : IUser
  {
    /// <summary>
    /// The protected setter stops outside callers from assigning the identifier.
    /// </summary>
    public virtual int Id { get; protected set; }

    public virtual string UserName { get; set; }
    public virtual string FullName { get; set; }
    public virtual string Tag { get; set; }
    public virtual int Number { get; set; }
    /// <summary>
    /// Password holds the Utils.GetHash value of the current password. Password2 to Password4 hold
    /// the three previous values, and SetPassword shifts each one down a slot.
    /// </summary>
    public virtual string Password { get; set; }
    public virtual string Password2 { get; set; }
    public virtual string Password3 { get; set; }
    public virtual string Password4 { get; set; }
    /// <summary>
    /// IsPasswordExpired compares this with DateTime.Now. SetPassword updates it.
    /// </summary>
    public virtual DateTime LastPwChange { get; set; }

    public virtual IList<Group> Groups { get; set; }

    public virtual bool IsPowerUser()
    {
      return powerUser;
    }

    public virtual void SetLegalizator(string value)
    {
      legalizator = value;
    }

    public virtual string GetLegalizator()
    {
      return legalizator;
    }

    /// <summary>
    /// Set only by the constructors. When true, IsMemberOf always returns true and
    /// IsPasswordExpired always returns false.
    /// </summary>
    private bool powerUser;
    /// <summary>
    /// Becomes the third "~" field of the parameterless ToEncodedStr.
    /// </summary>
    private string legalizator = null;

    public User()
    {
      this.powerUser = false;
      Groups = new List<Group>();
      Number = 0;
      Tag = string.Empty;
    }

    /// <summary>
    /// Power users get FullName "Power User", and other users get an empty one. Tag is not assigned
    /// here, so it stays null, unlike in the parameterless constructor.
    /// </summary>
    public User(string userName, int number, bool powerUser)
    {
      UserName = userName;
      Number = number;
      this.powerUser = powerUser;
      Groups = new List<Group>();
      
      FullName = powerUser ? "Power User" : string.Empty;
    }

    public virtual void AddGroup(Group group)
    {
      Groups.Add(group);
    }

    /// <summary>
    /// Goes through the three-argument constructor so power-user status carries over, then copies
    /// the remaining scalar fields.
    /// </summary>
    public virtual object Clone()
    {
      User user = new User(UserName, Number, powerUser);
      user.FullName = FullName;
      user.Number = Number;
      user.Tag = Tag;
      user.Password = Password;
      user.Password2 = Password2;
      user.Password3 = Password3;
      user.Password4 = Password4;
      user.LastPwChange = LastPwChange;

      return user;
    }

    /// <summary>
    /// Falls back to Number when there is no name, so a user built with the parameterless
    /// constructor shows as "0".
    /// </summary>
    public override string ToString()
    {
      if (UserName != null) return UserName;

      return Number.ToString();
    }

    /// <summary>
    /// Only group ids 0 through 9 can match; any other id returns false. For example, a user in
    /// group 3 passes for id 3 and fails for id 12, even if a Group with GID 12 is in the list.
    /// </summary>
    public virtual bool IsMemberOf(GID groupId)
    {
      if(powerUser) return true;
      if ((int)groupId < 0 || (int)groupId >= 10) return false; // hardcode for 10 groups!

      foreach (Group group in Groups)
      {
        if (group.GID == groupId) return true;
      }

      return false;
    }

    /// <summary>
    /// A null array means nothing is required, so it passes. Membership in any one listed group is
    /// enough, and ids outside 0 to 9 are skipped. {3, 12} passes for a member of group 3. An empty
    /// array returns false.
    /// </summary>
    public virtual bool IsMemberOf(GID[] groupIds)
    {
      if (groupIds == null || powerUser) return true;

      // hardcode for 10 groups!
      foreach (GID groupId in groupIds)
      {
        if ((int)groupId < 0 || (int)groupId >= 10) continue;

        foreach (Group group in Groups)
        {
          if (group.GID == groupId) return true;
        }
      }

      return false;
    }

    public static bool IsPasswordMeetsRequirements(string password, out string explanation)
    {
      return Utils.IsPasswordMeetsRequirements(password, out explanation);
    }

    /// <summary>
    /// The candidate is encoded the same way as the stored values, so any reuse of the current
    /// password or the three before it is found.
    /// </summary>
    public virtual bool IsPasswordUsedInPast(string passwordCandidate)
    {
      string encPassword = EncryptedPassword(passwordCandidate);
      return encPassword == Password || encPassword == Password2 || encPassword == Password3 || encPassword == Password4;
    }

    /// <summary>
    /// Exempt users are power users and members of the administrator group. A period of 0 turns
    /// expiry off. The comparison is strict: with a 90-day period, a change made exactly 90 days
    /// ago has not expired, but one made 91 days ago has.
    /// </summary>
    public virtual bool IsPasswordExpired()
    {
      if( IsPowerUser() || IsMemberOf(GID.gid_administrator) || CurrentUser.PasswdExpirationPeriodDays == 0) return false;

      TimeSpan difference = DateTime.Now - LastPwChange;
      if (difference > new TimeSpan(CurrentUser.PasswdExpirationPeriodDays, 0, 0, 0)) return true;

      return false;
    }

    /// <summary>
    /// The oldest slot is filled first, so each value moves before it is overwritten. With history
    /// A,B,C,D and a new password N, the result is N,A,B,C, and D is dropped.
    /// </summary>
    public virtual void SetPassword(string password)
    {
      Password4 = Password3;
      Password3 = Password2;
      Password2 = Password;
      Password = EncryptedPassword(password);
      LastPwChange = DateTime.Now;
    }

    private string EncryptedPassword(string password)
    {
      return Utils.GetHash(password);
    }

    /// <summary>
    /// When no password is stored, an empty or null input is accepted.
    /// </summary>
    public virtual bool IsCorrectPassword(string password)
    {
      if (string.IsNullOrEmpty(password) && string.IsNullOrEmpty(Password)) return true;

      return Password == EncryptedPassword(password);
    }

    /// <summary>
    /// Credentials accepted by Utils.IsPowerUser make this instance current whatever its own name,
    /// groups or password. For anyone else, the name match ignores case and the rest is done by
    /// CompleteAuthorization.
    /// </summary>
    public virtual bool Authorize(string userName, string password, GID[] requiredGroupMembership, Form currentForm)
    {
      if (Utils.IsPowerUser(userName, password))
      {
        CurrentUser.Change(this, currentForm);
        CurrentUser.LastAuthorization = DateTime.Now;

        log.FatalFormat("Power user '{0}' authorized @level '{1}'", userName, requiredGroupMembership);
        return true;
      }

      if (UserName.ToLower() != userName.ToLower()) return false;
      
      return CompleteAuthorization(password, requiredGroupMembership, currentForm);
    }

    public virtual bool AuthorizeNumber(int number, string password, GID[] requiredGroupMembership, Form currentForm)
    {
      if (Number != number) return false;

      return CompleteAuthorization(password, requiredGroupMembership, currentForm);
    }

    public virtual bool AuthorizeFullName(string fullName, string password, GID[] requiredGroupMembership, Form currentForm)
    {
      if (FullName.ToLower() != fullName.ToLower()) return false;

      return CompleteAuthorization(password, requiredGroupMembership, currentForm);
    }

    /// <summary>
    /// Checks run in this order: group membership, then the password, then expiry. If the
    /// forced-change dialog is cancelled, the method returns false and the current user stays as it
    /// was.
    /// </summary>
    private bool CompleteAuthorization(string password, GID[] requiredGroupMembership, Form currentForm)
    {
      if (IsMemberOf(requiredGroupMembership))
      {
        if(!IsCorrectPassword(password)) return false;

        if (IsPasswordExpired())
        {
          using (PasswordChangeDlg dlg = new PasswordChangeDlg(UserName))
          {
            if (dlg.ShowDialog() != DialogResult.OK)
            {
              return false;
            }
          }
        }

        CurrentUser.Change(this, currentForm);
        CurrentUser.LastAuthorization = DateTime.Now;

        log.FatalFormat("User '{0}' authorized @level '{1}'", UserName, requiredGroupMembership);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Tag login has no password step, and the tag must match exactly, including case.
    /// </summary>
    public virtual bool AuthorizeTag(string tag, GID[] requiredGroupMembership, Form currentForm)
    {
      if (Tag != tag) return false;

      if (IsMemberOf(requiredGroupMembership))
      {
        CurrentUser.Change(this, currentForm);
        CurrentUser.LastAuthorization = DateTime.Now;

        log.FatalFormat("User with Tag={0} authorized @level '{1}'", tag, requiredGroupMembership);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Makes current a new, unsaved user that has no groups and a number of 0.
    /// </summary>
    public static User AuthorizeDummyUser(string username, Form currentForm)
    {
      User user = new User();
      user.UserName = username;
      CurrentUser.Change(user, currentForm);
      CurrentUser.LastAuthorization = DateTime.Now;

      return user;
    }

    /// <summary>
    /// The overloads that take DBSettings rewrite the static DbType and ConnectionString of
    /// UsersDB, so later parameterless lookups use the same database. Null settings, or an empty
    /// connection string, return null without running a query.
    /// </summary>
    public static User LoadUserByName(string userName, DBSettings dbSettings)
    {
      if (dbSettings == null || string.IsNullOrEmpty(dbSettings.ConnectionString))
        return null;

      UsersDB.DbType = dbSettings.DbType;
      UsersDB.ConnectionString = dbSettings.ConnectionString;
      return LoadUserByName(userName);
    }

    public static User LoadUserByName(string userName)
    {
      // Returns the first row found, or null when none match. If several rows share the key, the
      // one returned depends on the order the database gives.
      IList<User> result = UsersDB.CreateSession().QueryOver<User>().Where(x => x.UserName == userName).List();
      return (result.Count > 0) ? result[0] : null;
    }

    public static User LoadUserByFullName(string fullName, DBSettings dbSettings)
    {
      if (dbSettings == null || string.IsNullOrEmpty(dbSettings.ConnectionString))
        return null;
      
      UsersDB.DbType = dbSettings.DbType;
      UsersDB.ConnectionString = dbSettings.ConnectionString;
      return LoadUserByFullName(fullName);
    }

    public static User LoadUserByFullName(string fullName)
    {
      IList<User> result = UsersDB.CreateSession().QueryOver<User>().Where(x => x.FullName == fullName).List();
      return (result.Count > 0) ? result[0] : null;
    }

    public static User LoadUserByNumber(int number, DBSettings dbSettings)
    {
      if (dbSettings == null || string.IsNullOrEmpty(dbSettings.ConnectionString))
        return null;
      
      UsersDB.DbType = dbSettings.DbType;
      UsersDB.ConnectionString = dbSettings.ConnectionString;
      return LoadUserByNumber(number);
    }

    public static User LoadUserByNumber(int number)
    {
      IList<User> result = UsersDB.CreateSession().QueryOver<User>().Where(x => x.Number == number).List();
      return (result.Count > 0) ? result[0] : null;
    }

    public static User LoadUserByTag(string tag, DBSettings dbSettings)
    {
      if (dbSettings == null || string.IsNullOrEmpty(dbSettings.ConnectionString))
        return null;
      
      UsersDB.DbType = dbSettings.DbType;
      UsersDB.ConnectionString = dbSettings.ConnectionString;
      return LoadUserByTag(tag);
    }

    public static User LoadUserByTag(string tag)
    {
      IList<User> result = UsersDB.CreateSession().QueryOver<User>().Where(x => x.Tag == tag).List();
      return (result.Count > 0) ? result[0] : null;
    }

    /// <summary>
    /// Reads from whatever database UsersDB was last set to.
    /// </summary>
    public static IList<User> GetAllUsers()
    {
      return UsersDB.CreateSession().QueryOver<User>().List();
    }

    /// <summary>
    /// Restores the previous user through CurrentUser.Restore and also stamps LastAuthorization.
    /// </summary>
    public static void Unauthorize(Form currentForm)
    {
      CurrentUser.Restore(currentForm);
      CurrentUser.LastAuthorization = DateTime.Now;
    }

    /// <summary>
    /// Joins the three fields with "~". Null values become empty text, so a user "op1" with no full
    /// name and no legalizator encodes as "op1~~".
    /// </summary>
    public virtual string ToEncodedStr()
    {
        return $"{UserName}~{FullName}~{legalizator}";
    }

    public virtual string ToEncodedStr(string _legalizator)
    {
        return $"{UserName}~{FullName}~{_legalizator}";
    }

    /// <summary>
    /// Shared by all instances. The Authorize paths log each successful authorization at Fatal
    /// level.
    /// </summary>
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(User));
  }
}
