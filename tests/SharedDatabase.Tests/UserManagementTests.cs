/*
 * Drives UserManagementDlg as a shown form against the local test database, acting through its
 * buttons and the user editor it opens modally, then checks both the list rows and the stored
 * users. Each test instance resets the database and seeds one user with two groups; Dispose closes
 * the dialog and restores the static CurrentUser and UsersDB values the tests change. Editor
 * actions are queued with Ui.OnNextModal before the click that opens the editor, because the click
 * waits in the modal dialog until the queued handler closes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
using NHibernate;
using SharedDatabase.Entities;
using SharedDatabase.Forms;
using Xunit;

namespace SharedDatabase.Tests
{
    /// <summary>
    /// UserManagementDlg on the local users database, with EditSelectedUser opened from its buttons.
    /// </summary>
    public class UserManagementTests : IDisposable
    {
        /// <summary>
        /// Field initializers run in order, so this value is read before the Reset below moves
        /// UsersDB.ConnectionString, and Dispose can put the earlier value back.
        /// </summary>
        readonly string usersDb = UsersDB.ConnectionString;
        readonly ISession session = TestDb.Reset(TestDb.Local);
        /// <summary>
        /// Set by Open; it stays null when a test never opens the dialog.
        /// </summary>
        UserManagementDlg dlg;

        public UserManagementTests()
        {
            Seed(session, "anna", 17, "Anna Nowak", "04A1B2", GID.gid_tester, GID.gid_metrologist);
        }

        public void Dispose()
        {
            dlg?.Close();
            session.Dispose();
            // These are static, so values a test sets would carry into the next test without this
            // reset.
            CurrentUser.LocalUsersDB = CurrentUser.RemoteUsersDB = null;
            CurrentUser.PasswdExpirationPeriodDays = 0;
            UsersDB.ConnectionString = usersDb;
        }

        /// <summary>
        /// Works in the given session, so the same helper seeds the local or the remote database;
        /// groups are picked from the rows the schema script created.
        /// </summary>
        static void Seed(ISession session, string name, int number, string fullName, string tag, params GID[] groups)
        {
            using (var transaction = session.BeginTransaction())
            {
                var user = new User { UserName = name, Number = number, FullName = fullName, Tag = tag };
                user.SetPassword("secret123");
                foreach (var group in session.QueryOver<Group>().List().Where(g => groups.Contains(g.GID)))
                    user.AddGroup(group);
                session.Save(user);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Looked up again on each use, so it always reflects the dialog's current list.
        /// </summary>
        ListView List => Ui.Get<ListView>(dlg, "listViewUsers");

        /// <summary>
        /// Each row becomes its sub-item texts joined by a bar, the form the assertions compare
        /// against.
        /// </summary>
        string[] Rows() => List.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();

        void Open(bool showLocalExtensions = false)
        {
            // The copy test resets the remote database just before opening, which leaves UsersDB
            // on it; this moves it back to the local one.
            UsersDB.ConnectionString = TestDb.Local;
            dlg = new UserManagementDlg(session, showLocalExtensions);
            dlg.Show();
        }

        void Click(string button, int selectedRow = -1)
        {
            // Selecting a row first gives edit and delete their target; -1 leaves the selection as
            // it is.
            if (selectedRow >= 0)
                List.Items[selectedRow].Selected = true;
            Ui.Get<Button>(dlg, button).PerformClick();
        }

        /// <summary>Sets the editor's boxes (null: left as they are; the repeat follows the password) and ticks just the given groups.</summary>
        static void Fill(Form editor, string name = null, string code = null, string fullName = null, string tag = null, string password = null, string repeat = null, params int[] groups)
        {
            string[] boxes = { "txtName", "txtCode", "txtDescription", "txtTag", "txtPassword", "txtRepeatPassword" };
            // The repeat box takes the password unless a different repeat is given, so one
            // password argument fills both.
            string[] texts = { name, code, fullName, tag, password, repeat ?? password };
            for (int i = 0; i < boxes.Length; i++)
                if (texts[i] != null)
                    Ui.Get<TextBox>(editor, boxes[i]).Text = texts[i];
            var list = Ui.Get<CheckedListBox>(editor, "checkedListBoxGroups");
            // Every box in the group list is set, so indexes not listed end up unticked; an index
            // is a position in the editor's group list.
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, groups.Contains(i));
        }

        static void Ok(Form editor) => Ui.Get<Button>(editor, "okBtn").PerformClick();

        static User Load(string name) => User.LoadUserByName(name, TestDb.Settings(TestDb.Local));

        [Fact]
        public void ListShowsEveryUserWithCodeFullNameTagAndGroups()
        {
            Seed(session, "bob", 5, "Bob Brown", null);
            Open();

            // Groups appear by display name in a comma list, and a user without tag or groups has
            // empty cells; the copy button stays hidden when local extensions are not asked for.
            Assert.Equal(new[] { "anna|17|Anna Nowak|04A1B2|Tester, Metrologist", "bob|5|Bob Brown||" }, Rows());
            Assert.False(Ui.Get<Button>(dlg, "copyFromRemoteButton").Visible);
        }

        [Fact]
        public void ColumnHeaderSortsAndMarksTheOrder()
        {
            Seed(session, "bob", 9, "Bob Young", "B");
            Seed(session, "cyd", 100, "Cyd Brown", "A");
            Open();
            // OnColumnClick is protected, so reflection calls it to act as a header click.
            MethodInfo columnClick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            Func<int, string> sortBy = column =>
            {
                columnClick.Invoke(List, new object[] { new ColumnClickEventArgs(column) });
                return string.Join(" ", List.Items.Cast<ListViewItem>().Select(i => i.Text)) + " / " + string.Join(",", List.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            };

            // The codes 9, 17 and 100 sort as numbers, since as text 100 would come first; a
            // second click on the same column reverses the order and flips the arrow.
            Assert.Equal("bob anna cyd / User name,User code \u25B2,Full name,Tag,Groups", sortBy(1));
            Assert.Equal("cyd anna bob / User name,User code \u25BC,Full name,Tag,Groups", sortBy(1));
            Assert.Equal("anna bob cyd / User name,User code,Full name \u25B2,Tag,Groups", sortBy(2));
            Assert.Equal("cyd bob anna / User name,User code,Full name \u25BC,Tag,Groups", sortBy(2));
            // The third and fourth clicks on the full name column give cyd, anna, bob and its
            // reverse, the order of the names' last words, and the fifth returns to the first
            // order.
            Assert.Equal("cyd anna bob / User name,User code,Full name \u25B2,Tag,Groups", sortBy(2));
            Assert.Equal("bob anna cyd / User name,User code,Full name \u25BC,Tag,Groups", sortBy(2));
            Assert.Equal("anna bob cyd / User name,User code,Full name \u25B2,Tag,Groups", sortBy(2));
            // Another column starts ascending and takes the arrow; tags compare as text, so 04A1B2
            // comes before A and B.
            Assert.Equal("anna cyd bob / User name,User code,Full name,Tag \u25B2,Groups", sortBy(3));
        }

        [Fact]
        public void AddedUserIsSavedAndListed()
        {
            Open();
            // A null repeat copies the password, and group indexes 0 and 2 give Tester and Head of
            // lab, per the expected row.
            Ui.OnNextModal(f => { Fill(f, "bob", "5", "Bob Brown", "B0B", "bobpass42", null, 0, 2); Ok(f); });
            Click("addButton");

            // The new user is listed after the seeded one.
            Assert.Equal("bob|5|Bob Brown|B0B|Tester, Head of lab", Rows()[1]);
            User bob = Load("bob");
            Assert.True(bob.IsCorrectPassword("bobpass42"));
            Assert.Equal(new List<GID> { GID.gid_tester, GID.gid_head_of_lab }, bob.Groups.Select(g => g.GID).OrderBy(g => g));
            Assert.Equal("B0B", bob.Tag);
        }

        [Fact]
        public void EditedGroupsAndPasswordAreSaved()
        {
            Open();
            // Only password and groups change; index 6 alone is the administrator group, which
            // replaces the two seeded groups.
            Ui.OnNextModal(f => { Fill(f, password: "newpass77", groups: 6); Ok(f); });
            Click("editButton", 0);

            Assert.Equal("anna|17|Anna Nowak|04A1B2|Administrator", Rows()[0]);
            User anna = Load("anna");
            Assert.True(anna.IsCorrectPassword("newpass77"));
            Assert.Equal(GID.gid_administrator, anna.Groups.Single().GID);
        }

        [Fact]
        public void DeletedUserIsGone()
        {
            Seed(session, "bob", 5, "Bob Brown", null);
            Open();
            // No modal answer is queued, so this click has to finish without opening any dialog.
            Click("deleteButton", 0);

            Assert.Equal("bob", List.Items.Cast<ListViewItem>().Single().Text);
            Assert.Equal(new[] { "bob" }, User.GetAllUsers().Select(u => u.UserName));
        }

        [Fact]
        public void TakenNameOrTagWeakPasswordDifferentRepeatAndNonNumericCodeAreRefused()
        {
            Seed(session, "bob", 5, "Bob Brown", null);
            Open();
            var captions = new List<string>();
            var stillOpen = new List<bool>();
            bool okEnabledOnBadRepeat = true, okEnabledOnBadCode = true;
            Ui.OnNextModal(f =>
            {
                // Each attempt queues a closer for a message box that may follow OK, then records
                // that box's caption and whether the editor stayed open.
                Action tryOk = () => { var caption = Ui.OnNextModal(); Ok(f); captions.AddRange(caption); stillOpen.Add(f.Visible); };
                // Editing bob to ANNA collides with the seeded anna despite the different case.
                Fill(f, "ANNA", "5", "Bob", password: "bobpass42");
                tryOk();
                // The seeded user's tag is refused for another user.
                Fill(f, "bob2", tag: "04A1B2");
                tryOk();
                // The tag is cleared so only the short password is at fault.
                Fill(f, tag: "", password: "short");
                tryOk();
                // A different repeat and a non-numeric code disable OK instead of raising a
                // message box.
                Fill(f, password: "bobpass42", repeat: "bobpass43");
                okEnabledOnBadRepeat = Ui.Get<Button>(f, "okBtn").Enabled;
                Fill(f, code: "5a", password: "bobpass42");
                okEnabledOnBadCode = Ui.Get<Button>(f, "okBtn").Enabled;
                // Closing without OK keeps every refused edit out of the database.
                f.Close();
            });
            Click("editButton", 1);

            Assert.Equal(new[] { "", "", Resources.Strings.Error }, captions);
            Assert.Equal(new[] { true, true, true }, stillOpen);
            Assert.False(okEnabledOnBadRepeat);
            Assert.False(okEnabledOnBadCode);
            // Nothing of the refused edits is saved, and a later write still reaches the database.
            Click("deleteButton", 0);
            // A fresh session reads the database directly, so the result comes from committed rows
            // and not from the dialog's session.
            Assert.Equal(new[] { "bob" }, TestDb.Open(TestDb.Local).QueryOver<User>().List().Select(u => u.UserName));
            Assert.True(Load("bob").IsCorrectPassword("secret123"));
        }

        [Fact]
        public void UserWhoHasToChangePasswordIsAskedForANewOne()
        {
            Open();
            Ui.OnNextModal(f => { Ui.Get<CheckBox>(f, "userHasToChangePasswdCheckBox").Checked = true; Fill(f, password: "temp", groups: 0); Ok(f); });
            Click("editButton", 0);
            // The ticked box makes the saved password count as expired once a 90-day period is in
            // force.
            CurrentUser.PasswdExpirationPeriodDays = 90;

            User anna = Load("anna");
            Assert.True(anna.IsCorrectPassword("temp"));
            Assert.True(anna.IsPasswordExpired());
        }

        [Fact]
        public void CardOnTheReaderFillsTheTag()
        {
            // A card reader is simulated by two environment variables, one naming the reader and
            // one pointing at a file with the card's tag, and the editor is expected to fill the
            // tag without any input.
            string card = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".card");
            File.WriteAllText(card, "CAFE01\n");
            Environment.SetEnvironmentVariable("GEMCARD_READERS", "ACS NFC Reader");
            Environment.SetEnvironmentVariable("GEMCARD_CARD_FILE", card);
            try
            {
                Open();
                string tag = null;
                // The tag arrives after the editor opens, so the handler pumps messages with
                // WaitFor until it shows or five seconds pass.
                Ui.OnNextModal(f => { Ui.WaitFor(() => Ui.Get<TextBox>(f, "txtTag").Text == "CAFE01"); tag = Ui.Get<TextBox>(f, "txtTag").Text; f.Close(); });
                Click("addButton");

                Assert.Equal("CAFE01", tag);
            }
            finally
            {
                // Cleared in finally so later tests see no reader even when an assertion fails.
                Environment.SetEnvironmentVariable("GEMCARD_READERS", null);
                Environment.SetEnvironmentVariable("GEMCARD_CARD_FILE", null);
                File.Delete(card);
            }
        }

        [Fact]
        public void CopyFromRemoteReplacesLocalUsersAndGroupsThatTheDialogGoesOnEditingOrWarnsWithoutRemote()
        {
            // The remote database gets two users, and its maintenance group gets changed
            // AccessFlags so the copy can be seen to take group rows from the remote side.
            using (var remote = TestDb.Reset(TestDb.Remote))
            {
                Seed(remote, "rob", 3, "Rob Remote", "R0B", GID.gid_tester, GID.gid_maintenance);
                Seed(remote, "rita", 4, "Rita Remote", null, GID.gid_tester);
                remote.CreateSQLQuery("update \"Group\" set AccessFlags = 5 where Name = 'gid_maintenance'").ExecuteUpdate();
            }
            Open(true);
            CurrentUser.LocalUsersDB = TestDb.Settings(TestDb.Local);

            // RemoteUsersDB is still null here, and the copy shows a message box with the Error
            // caption.
            var warning = Ui.OnNextModal();
            Click("copyFromRemoteButton");
            Assert.Equal(new[] { Resources.Strings.Error }, warning);

            CurrentUser.RemoteUsersDB = TestDb.Settings(TestDb.Remote);
            List<string> confirmation = null;
            // Answering Yes to the warning also queues a closer for the confirmation that follows
            // the copy.
            var question = Ui.OnNextModal(f => { confirmation = Ui.OnNextModal(); f.DialogResult = DialogResult.Yes; });
            Click("copyFromRemoteButton");

            Assert.Equal(new[] { Resources.Strings.Warning }, question);
            Assert.Equal(new[] { Resources.Strings.Confirmation }, confirmation);
            // Only the remote users are listed now; the seeded local user is gone.
            Assert.Equal(new[] { "rob|3|Rob Remote|R0B|Tester, Maintenance", "rita|4|Rita Remote||Tester" }, Rows());
            var local = TestDb.Open(TestDb.Local);
            Assert.Equal(new[] { "rita", "rob" }, local.QueryOver<User>().List().Select(u => u.UserName).OrderBy(n => n));
            Func<ISession, string[]> groups = s => s.QueryOver<Group>().List().Select(g => g.GID + ":" + g.AccessFlags).OrderBy(g => g).ToArray();
            // Group rows and their access flags match the remote ones, the changed maintenance
            // flags included.
            Assert.Equal(groups(TestDb.Open(TestDb.Remote)), groups(local));
            Assert.Equal(new List<GID> { GID.gid_tester, GID.gid_maintenance }, Load("rob").Groups.Select(g => g.GID).OrderBy(g => g));

            // The same dialog goes on editing the copied users and adding users to the copied groups.
            Ui.OnNextModal(f => { Fill(f, fullName: "Robert Remote", groups: new[] { 0, 2 }); Ok(f); });
            Click("editButton", 0);
            // Index 1 of the copied group list is Specialist, and the new user is saved with that
            // copied group.
            Ui.OnNextModal(f => { Fill(f, "bob", "5", "Bob Brown", null, "bobpass42", null, 1); Ok(f); });
            Click("addButton");

            Assert.Equal(new[] { "rob|3|Robert Remote|R0B|Tester, Head of lab", "rita|4|Rita Remote||Tester", "bob|5|Bob Brown||Specialist" }, Rows());
            Assert.Equal("Robert Remote", Load("rob").FullName);
            Assert.Equal(new List<GID> { GID.gid_tester, GID.gid_head_of_lab }, Load("rob").Groups.Select(g => g.GID).OrderBy(g => g));
            Assert.Equal(GID.gid_specialist, Load("bob").Groups.Single().GID);
        }
    }
}
