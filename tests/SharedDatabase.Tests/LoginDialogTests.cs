/*
 * Drives the single, double and triple login dialogs as real WinForms forms against local and
 * remote user databases. The tests fill text boxes, raise protected events by reflection and
 * answer modal windows through Ui. The constructor points CurrentUser at both databases, resets
 * the remote one and stores three testers in the local one. Dispose puts back every static setting
 * a test may change, since CurrentUser, Utils, UsersDB and the resource manager are static and
 * outlive the test. Card logins go through GemCard by setting GEMCARD_READERS and
 * GEMCARD_CARD_FILE and by writing or removing the card file, which the reader's poller checks
 * every 100 ms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Common;
using SharedDatabase.Entities;
using SharedDatabase.Forms;
using Xunit;

namespace SharedDatabase.Tests
{
    /// <summary>
    /// The three login dialogs shown under Xvfb against the local and remote users databases.
    /// </summary>
    public class LoginDialogTests : IDisposable
    {
        // The state images are identical blank placeholders: these carry their names in Tag.
        class NamedImages : ResourceManager
        {
            public override object GetObject(string name, CultureInfo culture) { return new Bitmap(24, 24) { Tag = name }; }
        }

        /// <summary>
        /// This is the generated Resources class's private static resourceMan field. Setting it
        /// swaps in NamedImages, and setting it back to null lets the class create its own manager
        /// on the next lookup.
        /// </summary>
        static readonly FieldInfo images = typeof(LoginDlg).Assembly.GetType("SharedDatabase.Properties.Resources")
            .GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Each test gets a unique card path that stays absent until a test writes it. Dispose
        /// deletes it, which File.Delete allows even if the file was never created.
        /// </summary>
        readonly string card = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".card");
        /// <summary>
        /// Taken before any login, for the LastAuthorization and LastPwChange checks.
        /// </summary>
        readonly DateTime start = DateTime.Now;

        public LoginDialogTests()
        {
            CurrentUser.LocalUsersDB = TestDb.Settings(TestDb.Local);
            CurrentUser.RemoteUsersDB = TestDb.Settings(TestDb.Remote);
            // Reset's session is disposed at once. The remote database gets users only where a
            // test calls SaveUsers for it.
            TestDb.Reset(TestDb.Remote).Dispose();
            SaveUsers(TestDb.Local);
        }

        public void Dispose()
        {
            // Every static that a test can change is put back, because the next test runs in the
            // same process with the same statics.
            Ui.StopAnswering();
            CurrentUser.Restore(null);
            CurrentUser.LocalUsersDB = CurrentUser.RemoteUsersDB = null;
            CurrentUser.PasswdExpirationPeriodDays = 0;
            CurrentUser.LastAuthorization = default(DateTime);
            Utils.PowerUserName = Utils.PowerUserPassword = null;
            UsersDB.ConnectionString = null;
            images.SetValue(null, null);
            Environment.SetEnvironmentVariable("GEMCARD_READERS", null);
            Environment.SetEnvironmentVariable("GEMCARD_CARD_FILE", null);
            File.Delete(card);
        }

        /// <summary>
        /// anna (17, card 04A1B2), bob and carl (19), all testers with the password secret123.
        /// </summary>
        static void SaveUsers(string connectionString, DateTime lastPwChange = default(DateTime))
        {
            // Reset hands back an open session on the cleared database, and the tester group is
            // read in the same transaction that saves the users.
            using (var session = TestDb.Reset(connectionString))
            using (var transaction = session.BeginTransaction())
            {
                // Single throws unless exactly one tester group exists.
                Group tester = session.QueryOver<Group>().List().Single(g => g.GID == GID.gid_tester);
                foreach (var user in new[] { new User { UserName = "anna", FullName = "Anna Nowak", Number = 17, Tag = "04A1B2" },
                    new User { UserName = "bob", FullName = "Bob Brown", Number = 18 }, new User { UserName = "carl", FullName = "Carl Cole", Number = 19 } })
                {
                    user.SetPassword("secret123");
                    // A default date stands for now, so the password is fresh unless a test passes
                    // an older date.
                    user.LastPwChange = lastPwChange == default(DateTime) ? DateTime.Now : lastPwChange;
                    user.AddGroup(tester);
                    session.Save(user);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Sets Text directly, without raising key events.
        /// </summary>
        static void Type(Form dlg, string box, string text) { Ui.Get<TextBox>(dlg, box).Text = text; }

        static void Raise(Control control, string on, EventArgs e)
        {
            // Control's protected On... handler is invoked by reflection, since a click on a label
            // or a key in a text box has no public trigger.
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        static string SwitchMethod(Form dlg, string label, int clicks)
        {
            // Each click moves the label to the next way of naming the user. The tests show a
            // cycle of three from User name: one click gives Full name, two give User code, and
            // three give User name again.
            for (int i = 0; i < clicks; i++) Raise(Ui.Get<Label>(dlg, label), "OnClick", EventArgs.Empty);
            return Ui.Get<Label>(dlg, label).Text;
        }

        /// <summary>
        /// Presses the button; the message boxes that it opens are closed and their captions returned.
        /// </summary>
        static List<string> Press(Form dlg, string button)
        {
            // Registered before the click, because a message box the click opens is modal and
            // would block PerformClick until it is closed.
            var captions = Ui.OnNextModal();
            Ui.Get<Button>(dlg, button).PerformClick();
            return captions;
        }

        /// <summary>
        /// Reads the name that NamedImages put in the image's Tag, so it needs NamedImages
        /// installed; otherwise Tag is null.
        /// </summary>
        static string State(Form dlg, int workplace) { return (string)Ui.Get<PictureBox>(dlg, "loginStatePictureBox" + workplace).Image.Tag; }

        /// <summary>
        /// Lays a card that cannot be read (it is gone during the read) on the reader, then takes
        /// it away; the card file stays absent.
        /// </summary>
        static void PresentUnreadableCard(Form dlg, string card)
        {
            // /proc/self/mem exists, so the poller reports a card, but reading it as text fails.
            Environment.SetEnvironmentVariable("GEMCARD_CARD_FILE", "/proc/self/mem");
            // The green background is the dialog's sign that a card lies on the reader.
            Assert.True(Ui.WaitFor(() => dlg.BackColor == Color.Green));
            // Pointing at the absent card file makes the poller see the card go.
            Environment.SetEnvironmentVariable("GEMCARD_CARD_FILE", card);
            Assert.True(Ui.WaitFor(() => dlg.BackColor != Color.Green));
        }

        [Fact]
        public void EachDialogLaysOutItsControlsApartInsideTheirParents()
        {
            foreach (var dlg in new Form[] { new LoginDlg(), new DoubleLoginDlg(), new TripleLoginDlg() })
                using (dlg)
                {
                    dlg.Show();
                    // Append<Control> widens the sequence so the form itself is checked beside its
                    // group boxes; controls in other containers are not checked.
                    foreach (var parent in dlg.Controls.OfType<GroupBox>().Append<Control>(dlg))
                    {
                        var bounds = parent.Controls.Cast<Control>().Select(c => c.Bounds).ToList();
                        Assert.All(bounds, b => Assert.True(parent.ClientRectangle.Contains(b)));
                        // Each rectangle meets only itself, so no two children overlap.
                        Assert.All(bounds, b => Assert.Single(bounds, o => o.IntersectsWith(b)));
                    }
                }
        }

        [Fact]
        public void EachDialogLogsInByUserNameFullNameAndUserCode()
        {
            // Stores the testers in the remote database as well.
            SaveUsers(TestDb.Remote);
            using (var dlg = new LoginDlg())
            {
                dlg.Show();
                // Two clicks reach User code, so "17" is looked up as anna's number.
                Assert.Equal("User code", SwitchMethod(dlg, "aliasLabel", 2));
                Type(dlg, "userNameTextBox", "17");
                Type(dlg, "passwordTextBox", "secret123");
                // No message box means the login was accepted.
                Assert.Empty(Press(dlg, "okButton"));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.False(dlg.Visible);
                Assert.Equal("anna", CurrentUser.User.ToString());
                Assert.Equal(AuthorizedAs.User, CurrentUser.AuthorizedAs);
                Assert.True(CurrentUser.LastAuthorization >= start);
            }

            using (var dlg = new DoubleLoginDlg())
            {
                dlg.Show();
                Assert.Equal("Full name", SwitchMethod(dlg, "aliasLabel1", 1));
                Assert.Equal("User code", SwitchMethod(dlg, "aliasLabel2", 2));
                Type(dlg, "userNameTextBox1", "Bob Brown");
                Type(dlg, "passwordTextBox1", "secret123");
                // Enter in a password box submits that workplace alone, and the dialog closes
                // after the second one.
                Raise(Ui.Get<TextBox>(dlg, "passwordTextBox1"), "OnKeyPress", new KeyPressEventArgs('\r'));
                Type(dlg, "userNameTextBox2", "19");
                Type(dlg, "passwordTextBox2", "secret123");
                Raise(Ui.Get<TextBox>(dlg, "passwordTextBox2"), "OnKeyPress", new KeyPressEventArgs('\r'));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(new[] { "bob", "carl" }, new[] { CurrentUser.User.ToString(), CurrentUser.User2.ToString() });
            }

            // Moved back to start so the triple login must itself set a later time.
            CurrentUser.LastAuthorization = start;
            using (var dlg = new TripleLoginDlg())
            {
                dlg.Show();
                Assert.Equal("User name", SwitchMethod(dlg, "aliasLabel1", 3));
                SwitchMethod(dlg, "aliasLabel2", 1);
                SwitchMethod(dlg, "aliasLabel3", 2);
                foreach (var entry in new[] { "1:anna", "2:Bob Brown", "3:19" })
                {
                    // entry[0] is the workplace digit, and the text after the colon goes in that
                    // workplace's name box.
                    Type(dlg, "userNameTextBox" + entry[0], entry.Substring(2));
                    Type(dlg, "passwordTextBox" + entry[0], "secret123");
                }
                Assert.Empty(Press(dlg, "okButton"));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(new[] { "anna", "bob", "carl" }, new[] { CurrentUser.User, CurrentUser.User2, CurrentUser.User3 }.Select(u => u.ToString()));
                Assert.True(CurrentUser.LastAuthorization > start);
            }
        }

        [Fact]
        public void WrongPasswordAndEmptyFieldAreRefusedAndCancelUnauthorizes()
        {
            images.SetValue(null, new NamedImages());
            // Set beforehand so Cancel can be seen to reset it to Unknown.
            CurrentUser.AuthorizedAs = AuthorizedAs.User;
            using (var dlg = new TripleLoginDlg())
            {
                // Modal, as the program shows it: a refused OK must leave the dialog open.
                List<string> refusal = null, cancel = null;
                string[] states = null;
                bool openAfterRefusal = false;
                // The callback runs once ShowDialog below shows the dialog modally, inside its
                // message loop.
                Ui.OnNextModal(d =>
                {
                    Type(dlg, "userNameTextBox1", "anna");
                    Type(dlg, "passwordTextBox1", "secret123");
                    Type(dlg, "userNameTextBox2", "bob");
                    Type(dlg, "passwordTextBox2", "wrong123");
                    // carl gets no password, which is the empty field.
                    Type(dlg, "userNameTextBox3", "carl");
                    // A single Error box answers both the wrong password and the empty one, while
                    // anna's correct login stands.
                    refusal = Press(dlg, "okButton");
                    states = new[] { State(dlg, 1), State(dlg, 2), State(dlg, 3) };
                    // This Forms timer ticks on the UI thread once the modal loop resumes after
                    // the refusal, and disposing it in its first tick makes it fire only once.
                    var later = new Timer { Interval = 200 };
                    later.Tick += (s, e) =>
                    {
                        later.Dispose();
                        openAfterRefusal = dlg.Visible && CurrentUser.User != null;
                        cancel = Press(dlg, "cancelButton");
                    };
                    later.Start();
                });

                // ShowDialog returns only after the timer presses Cancel.
                Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
                Assert.Equal(new[] { "Error" }, refusal);
                Assert.Equal(new[] { "accepted", "rejected", "questionMark" }, states);
                Assert.True(openAfterRefusal);
                Assert.Empty(cancel);
                Assert.Null(CurrentUser.User);
                Assert.Equal(AuthorizedAs.Unknown, CurrentUser.AuthorizedAs);
            }
        }

        [Fact]
        public void PowerUserSetByTheProgramLogsIn()
        {
            using (var dlg = new LoginDlg())
            {
                dlg.Show();
                Type(dlg, "userNameTextBox", "service");
                Type(dlg, "passwordTextBox", "Serv1ce!");
                // Until Utils holds a power user, these credentials are refused like any unknown
                // user.
                Assert.Equal(new[] { "Error" }, Press(dlg, "okButton"));

                Utils.PowerUserName = "service";
                Utils.PowerUserPassword = "Serv1ce!";
                Assert.Empty(Press(dlg, "okButton"));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.True(((User)CurrentUser.User).IsPowerUser());
            }
        }

        [Fact]
        public void UserWithStoredTagLogsInByCard()
        {
            // Two readers are listed, the second an NFC one, and the title's " (NFC)" suffix shows
            // the dialog found a reader.
            Environment.SetEnvironmentVariable("GEMCARD_READERS", "Smart Card;ACS NFC Reader");
            Environment.SetEnvironmentVariable("GEMCARD_CARD_FILE", card);
            using (var dlg = new LoginDlg())
            {
                dlg.Show();
                Assert.EndsWith(" (NFC)", dlg.Text);
                // Registered before the card is shown, so any error box during the failed read
                // would be caught and counted.
                var errors = Ui.OnNextModal();
                PresentUnreadableCard(dlg, card);
                Assert.True(dlg.Visible);
                Assert.Null(CurrentUser.User);
                // The reader trims the newline, so the card's UID is 04A1B2, which is anna's Tag.
                File.WriteAllText(card, "04A1B2\n");
                // The dialog closes by itself once the card is read, without any button being
                // pressed.
                Assert.True(Ui.WaitFor(() => !dlg.Visible));
                Assert.Empty(errors);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("anna", CurrentUser.User.ToString());
                // A card login is reported as RemoteUser, unlike the password login's User.
                Assert.Equal(AuthorizedAs.RemoteUser, CurrentUser.AuthorizedAs);
                Assert.True(CurrentUser.LastAuthorization >= start);
            }
        }

        [Fact]
        public void WorkplaceDialogsSkipACardThatCannotBeReadAndLogInTheNextCard()
        {
            images.SetValue(null, new NamedImages());
            Environment.SetEnvironmentVariable("GEMCARD_READERS", "ACS NFC Reader");
            foreach (var dlg in new Form[] { new DoubleLoginDlg(), new TripleLoginDlg() })
                using (dlg)
                {
                    dlg.Show();
                    // Focus goes to workplace 1, where the card is expected to log in.
                    dlg.ActiveControl = Ui.Get<TextBox>(dlg, "userNameTextBox1");
                    var errors = Ui.OnNextModal();
                    PresentUnreadableCard(dlg, card);
                    Assert.True(dlg.Visible);
                    Assert.Empty(errors);
                    Assert.Null(CurrentUser.User);

                    File.WriteAllText(card, "04A1B2\n");
                    // The workplace dialog stays open after a card login, so workplace 1's
                    // accepted image is the sign to wait for.
                    Assert.True(Ui.WaitFor(() => State(dlg, 1) == "accepted"));
                    Assert.Equal("anna", CurrentUser.User.ToString());
                    dlg.Close();
                    // Deleting the card and restoring the user give the next dialog an empty
                    // reader and no logged-in user.
                    File.Delete(card);
                    CurrentUser.Restore(null);
                    Ui.StopAnswering();
                }
        }

        [Fact]
        public void ExpiredPasswordMustBeChangedToANewStrongOne()
        {
            // 40 days since the last change, against a 30-day period, makes every tester's
            // password expired.
            SaveUsers(TestDb.Local, DateTime.Now.AddDays(-40));
            CurrentUser.PasswdExpirationPeriodDays = 30;
            using (var dlg = new LoginDlg())
            {
                dlg.Show();
                Type(dlg, "userNameTextBox", "anna");
                Type(dlg, "passwordTextBox", "secret123");
                var refused = new List<string>();
                // Returns the captions of that modal window, here the password change dialog
                // itself.
                var changeDlg = Ui.OnNextModal(pw =>
                {
                    // The first two passwords, "short1" and the unchanged old one, are expected to
                    // be refused with an Error box each, and newpass456 to be accepted.
                    foreach (var password in new[] { "short1", "secret123", "newpass456" })
                    {
                        Type(pw, "txtPassword", password);
                        Type(pw, "txtRepeatPassword", password);
                        refused.AddRange(Press(pw, "okBtn"));
                    }
                    // Should the new password be refused too, this and the refusal that follows are closed.
                    if (pw.Visible) { Ui.OnNextModal(); pw.Close(); }
                });
                // Clicked directly rather than through Press, because OnNextModal is already set
                // up for the change dialog.
                Ui.Get<Button>(dlg, "okButton").PerformClick();

                Assert.Equal(new[] { "anna - Password" }, changeDlg);
                Assert.Equal(new[] { "Error", "Error" }, refused);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("anna", CurrentUser.User.ToString());
            }
            // The new password and change time are read back from the local database, where anna
            // is stored.
            var saved = User.LoadUserByName("anna", CurrentUser.LocalUsersDB);
            Assert.True(saved.IsCorrectPassword("newpass456"));
            Assert.True(saved.LastPwChange >= start);
        }
    }
}
