/*
 * Runs a two-person login in which each of two group boxes must authorize its own user before the
 * dialog closes with OK. A side is authorized by name and password, through the OK button or Enter
 * in its password box, or by an NFC card tap that goes to whichever side holds the focus. The
 * accepted users sit in authorizedUser1 and authorizedUser2, and any edit to a side's text boxes
 * sets that side back to null. Once both are non-null, PrepareClosingDlg passes user 1 to
 * CurrentUser.Change and stores user 2 in CurrentUser.User2. The card reader is found and its
 * events started in Load, and those events are stopped again in FormClosing.
 */
using GemCard;
using SharedDatabase.Entities;
using System;
using System.Drawing;
using System.Windows.Forms;
using Common;

namespace SharedDatabase.Forms
{
    public partial class DoubleLoginDlg : Form
    {
        /// <summary>
        /// When set, fills the first user-name box, and Load puts the focus on the first password
        /// box instead.
        /// </summary>
        private string predefinedUser;
        /// <summary>
        /// Handed to every Authorize call; when it is null, Cancel also drops the parent form's
        /// authorization.
        /// </summary>
        private GID[] requiredGroupMembership;
        private Form parentForm;
        /// <summary>
        /// When true, TryAuthorize skips every database lookup, so only the power-user check can
        /// accept a user name and password.
        /// </summary>
        private bool noDatabase;
        /// <summary>
        /// Captured in the constructor so OnCardRemoved can undo the green background set by
        /// OnCardInserted.
        /// </summary>
        private Color oriBackColor;

        private CardNative card;
        private string[] cardReaders;
        /// <summary>
        /// Name of the first reader containing "NFC"; null or empty means card login is off, and
        /// FormClosing then skips StopCardEvents.
        /// </summary>
        private string smartCardReader;

        /// <summary>
        /// Null means this side is not yet accepted; each TextChanged handler of the matching side
        /// resets it.
        /// </summary>
        private User authorizedUser1;
        private User authorizedUser2;

        /// <summary>
        /// Selects how the alias box is read; Localize reads it at Load, so callers set it before
        /// showing, and clicking the label cycles it.
        /// </summary>
        public LoginMethod Method1;
        public LoginMethod Method2;

        public string VersionString;

        /// <summary>
        /// Every other constructor chains here first, so the images, the null users and the saved
        /// color exist before their own settings.
        /// </summary>
        public DoubleLoginDlg()
        {
            InitializeComponent();

            loginStatePictureBox1.Image = Properties.Resources.questionMark;
            loginStatePictureBox2.Image = Properties.Resources.questionMark;

            authorizedUser1 = null;
            authorizedUser2 = null;

            oriBackColor = BackColor;
        }

        //For "re" login in SharedTelephone
        public DoubleLoginDlg(string predefinedUser, Form parentForm)
            : this()
        {
            this.predefinedUser = predefinedUser;
            this.parentForm = parentForm;
            // Setting Text raises TextChanged, which only resets the already-null authorizedUser1
            // and the question-mark image.
            userNameTextBox1.Text = predefinedUser;
        }

        //For "re" login in Multiproj
        public DoubleLoginDlg(string workplace1, string workplace2, Form parentForm)
            : this()
        {
            this.workplaceGroupBox1.Text = workplace1;
            this.workplaceGroupBox2.Text = workplace2;
            this.parentForm = parentForm;
        }

        public DoubleLoginDlg(bool noDatabase)
            : this()
        {
            this.noDatabase = noDatabase;
        }

        public DoubleLoginDlg(GID[] requiredGroupMembership, Form parentForm)
            : this()
        {
            this.requiredGroupMembership = requiredGroupMembership;
            this.parentForm = parentForm;
        }

        public DoubleLoginDlg(string predefinedUser, GID[] requiredGroupMembership, Form parentForm)
            : this()
        {
            this.predefinedUser = predefinedUser;
            userNameTextBox1.Text = predefinedUser;
            this.requiredGroupMembership = requiredGroupMembership;
            this.parentForm = parentForm;
        }

        /// <summary>
        /// Runs the card setup after labels and focus, so a reader failure never stops the dialog
        /// from being used with passwords.
        /// </summary>
        private void LoginDlg_Load(object sender, EventArgs e)
        {
            Localize();

            if (predefinedUser == null)
                userNameTextBox1.Select();
            else
                passwordTextBox1.Select();

            smartCardReader = null;

            //Smart reader init
            try
            {
                card = new CardNative();

                cardReaders = card.ListReaders();

                // Takes the first match: with readers "Reader A" and "Desk NFC 1", the second is
                // chosen and the loop stops.
                foreach (string s in cardReaders)
                {
                    if (s.Contains("NFC"))
                    {
                        smartCardReader = s;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(smartCardReader))
                {
                    // The card events may arrive on another thread, and the handlers touch
                    // controls, so Invoke moves each call onto the UI thread.
                    card.OnCardInserted += (sndr, args) =>
                    {
                        if (this.InvokeRequired)
                        {
                            Invoke(new EventHandler<CardInsertedEventArgs>(OnCardInserted), sndr, args);
                        }
                        else OnCardInserted(sndr, args);
                    };

                    card.OnCardRemoved += (sndr, args) =>
                    {
                        if (this.InvokeRequired)
                        {
                            Invoke(new EventHandler<CardRemovedEventArgs>(OnCardRemoved), sndr, args);
                        }
                        else OnCardRemoved(sndr, args);
                    };

                    card.StartCardEvents(smartCardReader);

                    Text += " (NFC)";
                }
            }
            catch (System.Exception)
            {
                smartCardReader = null;
            }
        }

        private void Localize()
        {
            // With VersionString "2.1" the title becomes the User_Login text, a space and "2.1";
            // with null or empty nothing is appended.
            Text = Resources.Strings.User_Login + (string.IsNullOrEmpty(VersionString) ? "" : " " + VersionString);
            aliasLabel1.Text = GetAliasLabel(Method1);
            aliasLabel2.Text = GetAliasLabel(Method2);
            passwordLabel1.Text = Resources.Strings.Password;
            passwordLabel2.Text = Resources.Strings.Password;
            okButton.Text = Resources.Strings.OkBtnText;
            cancelButton.Text = Resources.Strings.CancelBtnText;
        }

        /// <summary>
        /// Values other than the three listed fall back to the user-name label, which matches the
        /// name lookup TryAuthorize uses for them.
        /// </summary>
        private string GetAliasLabel(LoginMethod method)
        {
            switch (method)
            {
                case LoginMethod.UserNameAndPassword:
                    return Resources.Strings.User_name;
                case LoginMethod.FullNameAndPassword:
                    return Resources.Strings.Full_name;
                case LoginMethod.UserNoAndPassword:
                    return Resources.Strings.User_code;
                default:
                    return Resources.Strings.User_name;
            }
        }

        /// <summary>
        /// Checks only the sides not yet accepted, so a side accepted earlier by card or Enter
        /// keeps its user. An empty field shows the question mark without any lookup.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            User u;

            if (authorizedUser1 == null)
            {
                if (string.IsNullOrEmpty(userNameTextBox1.Text) || string.IsNullOrEmpty(passwordTextBox1.Text))
                {
                    loginStatePictureBox1.Image = Properties.Resources.questionMark;
                }
                else
                {
                    u = TryAuthorize(userNameTextBox1.Text, passwordTextBox1.Text, Method1);
                    if (u != null)
                    {
                        authorizedUser1 = u;
                        loginStatePictureBox1.Image = Properties.Resources.accepted;
                    }
                    else
                    {
                        authorizedUser1 = null;
                        loginStatePictureBox1.Image = Properties.Resources.rejected;
                    }
                }
            }

            if (authorizedUser2 == null)
            {
                if (string.IsNullOrEmpty(userNameTextBox2.Text) || string.IsNullOrEmpty(passwordTextBox2.Text))
                {
                    loginStatePictureBox2.Image = Properties.Resources.questionMark;
                }
                else
                {
                    u = TryAuthorize(userNameTextBox2.Text, passwordTextBox2.Text, Method2);
                    if (u != null)
                    {
                        authorizedUser2 = u;
                        loginStatePictureBox2.Image = Properties.Resources.accepted;
                    }
                    else
                    {
                        authorizedUser2 = null;
                        loginStatePictureBox2.Image = Properties.Resources.rejected;
                    }
                }
            }

            if (AreAllUsersKnown())
            {
                PrepareClosingDlg();
            }
            else
            {
                // Setting None after the message keeps the dialog open so the user can correct the
                // rejected side.
                MessageBox.Show(Resources.Strings.Invalid_username_or_password, Resources.Strings.Error, MessageBoxButtons.OK);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Returns a User only when both lookup and authorization pass, and null otherwise.
        /// Power-user credentials return a new administrator User before any database access,
        /// without checking requiredGroupMembership.
        /// </summary>
        private User TryAuthorize(string user, string password, LoginMethod method)
        {
            if (Common.Utils.IsPowerUser(user, password))
                return new User(user, (int)GID.gid_administrator, true);

            User u = null;
            bool authorized = false;

            if (!noDatabase)
            {
                DBSettings settings = CurrentUser.LocalUsersDB;
                int number;
                // For UserNoAndPassword, text that is not an integer, such as "12a", gives a null
                // user, so the result is null.
                if (method == LoginMethod.FullNameAndPassword)
                    u = User.LoadUserByFullName(user, settings);
                else if (method == LoginMethod.UserNoAndPassword)
                    u = int.TryParse(user, out number) ? User.LoadUserByNumber(number, settings) : null;
                else
                    u = User.LoadUserByName(user, settings);
                if (u != null)
                {
                    switch (method)
                    {
                        // The default case shares the name path, which matches the LoadUserByName
                        // branch taken for any other method value.
                        case LoginMethod.UserNameAndPassword:
                        default:
                            authorized = u.Authorize(user, password, requiredGroupMembership, parentForm);
                            break;
                        case LoginMethod.FullNameAndPassword:
                            authorized = u.AuthorizeFullName(user, password, requiredGroupMembership, parentForm);
                            break;
                        case LoginMethod.UserNoAndPassword:
                            // Parses the text again to get the number for this call; u is non-null
                            // here only if the earlier parse succeeded, so this one succeeds too.
                            if (!int.TryParse(user, out number))
                                break;
                            authorized = u.AuthorizeNumber(number, password, requiredGroupMembership, parentForm);
                            break;
                    }
                }
            }
            return (authorized ? u : null);
        }

        /// <summary>
        /// With required groups, cancelling leaves the existing authorization in place and only
        /// closes the dialog.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (requiredGroupMembership == null)
            {
                SharedDatabase.Entities.User.Unauthorize(parentForm);
            }

            DialogResult = DialogResult.Cancel;

            Close();
        }

        /// <summary>
        /// Moves to the next enum value and wraps to UserNameAndPassword on reaching End. Changing
        /// the label does not raise TextChanged, so an already accepted user 1 stays accepted.
        /// </summary>
        private void aliasLabel1_Click(object sender, EventArgs e)
        {
            Method1++;
            if (Method1 == LoginMethod.End)
                Method1 = LoginMethod.UserNameAndPassword;

            aliasLabel1.Text = GetAliasLabel(Method1);
        }

        private void aliasLabel2_Click(object sender, EventArgs e)
        {
            Method2++;
            if (Method2 == LoginMethod.End)
                Method2 = LoginMethod.UserNameAndPassword;

            aliasLabel2.Text = GetAliasLabel(Method2);
        }

        private void OnCardInserted(object sender, CardInsertedEventArgs args)
        {
            // Green stays until OnCardRemoved restores oriBackColor, even if reading the card
            // fails below.
            BackColor = Color.Green;

            card.Connect(smartCardReader, GemCard.SHARE.Shared, GemCard.PROTOCOL.T0orT1);

            APDUResponse response;
            try
            {
                // Sends the fixed command, expecting up to seven bytes back; the response's string
                // form becomes the tag used for the lookup.
                response = card.Transmit(new APDUCommand(0xFF, 0xCA, 0x00, 0x00, null, 7));
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Runs on success and on failure, so the card is released before an error return.
                card.Disconnect(GemCard.DISCONNECT.Leave);
            }

            string tag = response.ToString();

            bool authorized = false;

            DBSettings settings = CurrentUser.LocalUsersDB;
            User u = User.LoadUserByTag(tag, settings);
            if (u != null)
            {
                authorized = u.AuthorizeTag(tag, requiredGroupMembership, parentForm);
            }

            // The card result goes to the side whose text box has the focus; with the focus
            // elsewhere, such as on a button, neither side is changed by the tap.
            if (ActiveControl == userNameTextBox1 || ActiveControl == passwordTextBox1)
            {
                if (authorized)
                {
                    // Both Text assignments raise TextChanged, which nulls authorizedUser1, so the
                    // user must be set after them or the acceptance would be lost.
                    userNameTextBox1.Text = u.UserName;
                    passwordTextBox1.Text = string.Empty;
                    authorizedUser1 = u;
                    loginStatePictureBox1.Image = Properties.Resources.accepted;
                    // Moves the focus to the other side so that the next card tap fills it.
                    userNameTextBox2.Focus();
                }
                else
                {
                    // A rejected tag clears both boxes, and those TextChanged events already null
                    // the user before the explicit assignment.
                    userNameTextBox1.Text = string.Empty;
                    passwordTextBox1.Text = string.Empty;
                    authorizedUser1 = null;
                    loginStatePictureBox1.Image = Properties.Resources.rejected;
                }
            }
            else if (ActiveControl == userNameTextBox2 || ActiveControl == passwordTextBox2)
            {
                if (authorized)
                {
                    userNameTextBox2.Text = u.UserName;
                    passwordTextBox2.Text = string.Empty;
                    authorizedUser2 = u;
                    loginStatePictureBox2.Image = Properties.Resources.accepted;
                    userNameTextBox1.Focus();
                }
                else
                {
                    userNameTextBox2.Text = string.Empty;
                    passwordTextBox2.Text = string.Empty;
                    authorizedUser2 = null;
                    loginStatePictureBox2.Image = Properties.Resources.rejected;
                }
            }

            //Auto login on the second station
            if (authorizedUser1 == null && !string.IsNullOrEmpty(userNameTextBox1.Text) && !string.IsNullOrEmpty(passwordTextBox1.Text))
            {
                authorizedUser1 = TryAuthorize(userNameTextBox1.Text, passwordTextBox1.Text, Method1);
                loginStatePictureBox1.Image = (authorizedUser1 != null) ? Properties.Resources.accepted : Properties.Resources.rejected;
            }

            if (authorizedUser2 == null && !string.IsNullOrEmpty(userNameTextBox2.Text) && !string.IsNullOrEmpty(passwordTextBox2.Text))
            {
                authorizedUser2 = TryAuthorize(userNameTextBox2.Text, passwordTextBox2.Text, Method2);
                loginStatePictureBox2.Image = (authorizedUser2 != null) ? Properties.Resources.accepted : Properties.Resources.rejected;
            }

            if (AreAllUsersKnown())
            {
                PrepareClosingDlg();
            }
            else DialogResult = DialogResult.None;
        }

        private void OnCardRemoved(object sender, CardRemovedEventArgs args)
        {
            BackColor = oriBackColor;
        }

        private void LoginDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Skipped when no NFC reader was set up, since no card events were started then.
            if (!string.IsNullOrEmpty(smartCardReader))
            {
                card.StopCardEvents();
            }
        }

        //Keypress support for 1-st step
        private void userNameTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character code 13 is Enter, which only moves the focus on to the password box.
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                passwordTextBox1.Focus();
            }
        }

        /// <summary>
        /// Unlike OK, Enter here re-checks side 1 even if it was already accepted, then closes if
        /// both are known or moves on to side 2.
        /// </summary>
        private void passwordTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                if (string.IsNullOrEmpty(userNameTextBox1.Text) || string.IsNullOrEmpty(passwordTextBox1.Text))
                {
                    loginStatePictureBox1.Image = Properties.Resources.questionMark;
                }
                else
                {
                    User u = TryAuthorize(userNameTextBox1.Text, passwordTextBox1.Text, Method1);
                    if (u != null)
                    {
                        authorizedUser1 = u;
                        loginStatePictureBox1.Image = Properties.Resources.accepted;
                    }
                    else
                    {
                        authorizedUser1 = null;
                        loginStatePictureBox1.Image = Properties.Resources.rejected;
                    }
                }

                if (AreAllUsersKnown())
                {
                    PrepareClosingDlg();
                }
                else userNameTextBox2.Focus();
            }
        }

        /// <summary>
        /// Any edit drops the accepted user, so a change to the credentials after acceptance cannot
        /// leave the old authorization in place.
        /// </summary>
        private void userNameTextBox1_TextChanged(object sender, EventArgs e)
        {
            authorizedUser1 = null;
            loginStatePictureBox1.Image = Properties.Resources.questionMark;
        }

        private void passwordTextBox1_TextChanged(object sender, EventArgs e)
        {
            authorizedUser1 = null;
            loginStatePictureBox1.Image = Properties.Resources.questionMark;
        }

        //Keypress support for 2-nd step
        private void userNameTextBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                passwordTextBox2.Focus();
            }
        }

        /// <summary>
        /// Mirrors the side 1 handler, but on failure sends the focus back to the first user-name
        /// box.
        /// </summary>
        private void passwordTextBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                if (string.IsNullOrEmpty(userNameTextBox2.Text) || string.IsNullOrEmpty(passwordTextBox2.Text))
                {
                    loginStatePictureBox2.Image = Properties.Resources.questionMark;
                }
                else
                {
                    User u = TryAuthorize(userNameTextBox2.Text, passwordTextBox2.Text, Method2);
                    if (u != null)
                    {
                        authorizedUser2 = u;
                        loginStatePictureBox2.Image = Properties.Resources.accepted;
                    }
                    else
                    {
                        authorizedUser2 = null;
                        loginStatePictureBox2.Image = Properties.Resources.rejected;
                    }
                }

                if (AreAllUsersKnown())
                {
                    PrepareClosingDlg();
                }
                else userNameTextBox1.Focus();
            }
        }

        private void userNameTextBox2_TextChanged(object sender, EventArgs e)
        {
            authorizedUser2 = null;
            loginStatePictureBox2.Image = Properties.Resources.questionMark;
        }

        private void passwordTextBox2_TextChanged(object sender, EventArgs e)
        {
            authorizedUser2 = null;
            loginStatePictureBox2.Image = Properties.Resources.questionMark;
        }

        /// <summary>
        /// Both OK and the card and Enter paths use this as their only closing condition.
        /// </summary>
        private bool AreAllUsersKnown()
        {
            return (authorizedUser1 != null && authorizedUser2 != null);
        }

        /// <summary>
        /// Publishes both users before setting OK and closing, so the caller sees them as soon as
        /// the dialog returns.
        /// </summary>
        private void PrepareClosingDlg()
        {
            CurrentUser.Change(authorizedUser1, parentForm);
            CurrentUser.User2 = authorizedUser2;

            DialogResult = DialogResult.OK;

            Close();
        }
    }
}
