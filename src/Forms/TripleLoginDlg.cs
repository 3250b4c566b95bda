/*
 * Runs a login dialog for three workplaces, each of which must have an authorized user before the
 * dialog closes with OK. Each workplace has a user box, a password box, a state picture and a
 * login method, and a non-null authorizedUserN field marks it as done; editing either box clears
 * it again. The OK button, Enter in a password box, and an NFC card insertion all try the pending
 * workplaces through TryAuthorize. Once AreAllUsersKnown holds, PrepareClosingDlg hands the three
 * users to Common.CurrentUser. Card events are wired in Load only when a reader whose name
 * contains "NFC" is found, are marshalled to the UI thread, and are stopped again in FormClosing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using GemCard;

namespace SharedDatabase.Forms
{
	/// <summary>
	/// Login dialog for three users at three workplaces.
	/// </summary>
	public class TripleLoginDlg : Form
	{
		#region Private variables
			/// <summary>
			/// When set, it fills the first workplace's user box, and Load moves the focus straight
			/// to the password box.
			/// </summary>
			string predefinedUser;
			/// <summary>
			/// Passed to every authorization call; when it is null, Cancel also calls
			/// Entities.User.Unauthorize on the parent form.
			/// </summary>
			Common.GID[] requiredGroupMembership;
			/// <summary>
			/// Passed to each authorization call and to Common.CurrentUser.Change when the dialog
			/// closes with OK.
			/// </summary>
			Form parentForm;
			/// <summary>
			/// When true, TryAuthorize skips the database lookups, so only the power-user check can
			/// succeed for typed credentials.
			/// </summary>
			bool noDatabase;
			/// <summary>
			/// Captured in the constructor; OnCardRemoved restores it after OnCardInserted has
			/// turned the form green.
			/// </summary>
			Color oriBackColor;
            CardNative card;
            string[] cardReaders;
            /// <summary>
            /// The reader being watched. Null or empty means no card events are running, which
            /// FormClosing relies on.
            /// </summary>
            string smartCardReader;
            /// <summary>
            /// Non-null only while workplace 1 holds a user that passed authorization; every text
            /// edit in that workplace resets it to null.
            /// </summary>
            Entities.User authorizedUser1;
            Entities.User authorizedUser2;
            Entities.User authorizedUser3;
            /// <summary>
            /// Public so the caller can choose each workplace's login method before the dialog is
            /// shown; Localize reads these values in Load to label the user boxes.
            /// </summary>
            public Common.LoginMethod Method1;
            public Common.LoginMethod Method2;
            public Common.LoginMethod Method3;
            /// <summary>
            /// Appended to the title in Localize when it is not empty, so it must be set before the
            /// dialog loads.
            /// </summary>
            public string VersionString;
            private Label aliasLabel1;
            private Label passwordLabel1;
            private TextBox userNameTextBox1;
            private TextBox passwordTextBox1;
            private Button cancelButton;
            private Button okButton;
            private GroupBox workplaceGroupBox1;
            private PictureBox loginStatePictureBox1;
            private GroupBox workplaceGroupBox2;
            private PictureBox loginStatePictureBox2;
            private TextBox userNameTextBox2;
            private Label aliasLabel2;
            private Label passwordLabel2;
            private TextBox passwordTextBox2;
            private GroupBox workplaceGroupBox3;
            private PictureBox loginStatePictureBox3;
            private TextBox userNameTextBox3;
            private Label aliasLabel3;
            private Label passwordLabel3;
            private TextBox passwordTextBox3;
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TripleLoginDlg class.
        /// </summary>
        public TripleLoginDlg()
		{
			// Every workplace starts in the unknown state, shown by the question-mark image, with
			// no user.
			InitializeComponent();

            // Set images
            loginStatePictureBox1.Image = Properties.Resources.questionMark;
            loginStatePictureBox2.Image = Properties.Resources.questionMark;
            loginStatePictureBox3.Image = Properties.Resources.questionMark;

			// Set authorized users
            authorizedUser1 = null;
            authorizedUser2 = null;
            authorizedUser3 = null;

            // Set background color
            oriBackColor = BackColor;
        }

		/// <summary>
		/// The predefined user only prefills the first workplace; the other two start empty.
		/// </summary>
		public TripleLoginDlg(string predefinedUser, Form parentForm) : this()
		{
			this.predefinedUser = predefinedUser;
			this.parentForm = parentForm;
			userNameTextBox1.Text = predefinedUser;
        }

		/// <summary>
		/// The three strings become the group box titles. No group membership is set, so Cancel
		/// will unauthorize the parent form.
		/// </summary>
		public TripleLoginDlg(string workplace1, string workplace2, string workplace3, Form parentForm) : this()
		{
            this.parentForm = parentForm;
            workplaceGroupBox1.Text = workplace1;
			workplaceGroupBox2.Text = workplace2;
			workplaceGroupBox3.Text = workplace3;
        }

        /// <summary>
        /// Leaves parentForm and requiredGroupMembership null.
        /// </summary>
        public TripleLoginDlg(bool noDatabase) : this()
        {
            this.noDatabase = noDatabase;
        }
        
        /// <summary>
        /// With group membership required, Cancel does not unauthorize the parent form.
        /// </summary>
        public TripleLoginDlg(Common.GID[] requiredGroupMembership, Form parentForm) : this()
			{
			this.requiredGroupMembership = requiredGroupMembership;
			this.parentForm = parentForm;
			}

		public TripleLoginDlg(string predefinedUser, Common.GID[] requiredGroupMembership, Form parentForm) : this()
		{
			this.predefinedUser = predefinedUser;
			this.requiredGroupMembership = requiredGroupMembership;
			this.parentForm = parentForm;
			userNameTextBox1.Text = predefinedUser;
		}
		#endregion

		#region Event Handling
		#region LoginDlg_Load
		/// <summary>
		/// Localize runs here rather than in a constructor, so login methods and VersionString set
		/// after construction still show. Focus goes to the first empty field of workplace 1.
		/// </summary>
		private void LoginDlg_Load(object sender, EventArgs e)
		{
			Localize();
			if (predefinedUser == null)
			{				
				userNameTextBox1.Select();
			}
			else
			{
				passwordTextBox1.Select();
			}

            // Cleared first so that any failure below leaves the dialog without NFC support.
            smartCardReader = null;

            // Find first reader with NFC in its name
            try
            {
                card = new CardNative();
                cardReaders = card.ListReaders();
                foreach (string readerName in cardReaders)
                {
                    // The match is case-sensitive and the first matching reader wins; later
                    // readers are ignored.
                    if (readerName.Contains("NFC"))
                    {
                        smartCardReader = readerName;
                        break;
                    }
                }

                // It found a reader with NFC in its name, so use it
                if (!string.IsNullOrEmpty(smartCardReader))
                {
                    // Both handlers touch controls, so when the card library raises an event off
                    // the UI thread it is re-invoked on the form's thread; otherwise the handler
                    // is called directly.
                    card.OnCardInserted += delegate (object sndr, CardInsertedEventArgs args)
                    {
                        if (InvokeRequired)
                        {
                            Invoke(new EventHandler<CardInsertedEventArgs>(OnCardInserted), new object[] { sndr, args });
                        }
                        else
                        {
                            OnCardInserted(sndr, args);
                        }
                    };  
                    card.OnCardRemoved += delegate (object sndr, CardRemovedEventArgs args)
                    {
                        if (InvokeRequired)
                        {
                            Invoke(new EventHandler<CardRemovedEventArgs>(OnCardRemoved), new object[] { sndr, args }); 
                        }
                        else
                        {
                            OnCardRemoved(sndr, args);
                        }
                    };  
                    card.StartCardEvents(smartCardReader);
                    // Appended after Localize has set the title, so the title shows that card
                    // login is active.
                    Text += " (NFC)";
                }
            }

            catch (Exception)
            {
                smartCardReader = null;
            }
        }
        #endregion

        #region Localize
        private void Localize()
		{
			// The title is the localized login text, followed by a space and the version only when
			// VersionString is set.
			Text = Resources.Strings.User_Login + (String.IsNullOrEmpty(VersionString) ? "" : " " + VersionString);
            aliasLabel1.Text = GetAliasLabel(Method1);
            aliasLabel2.Text = GetAliasLabel(Method2);
            aliasLabel3.Text = GetAliasLabel(Method3);
            passwordLabel1.Text = Resources.Strings.Password;
			passwordLabel2.Text = Resources.Strings.Password;
			passwordLabel3.Text = Resources.Strings.Password;
            okButton.Text = Resources.Strings.OkBtnText;
			cancelButton.Text = Resources.Strings.CancelBtnText;
		}
        #endregion

        #region GetAliasLabel
        /// <summary>
        /// Maps a login method to the label of its user box; any other value, including
        /// LoginMethod.End, falls back to the user-name label.
        /// </summary>
        private string GetAliasLabel(Common.LoginMethod method)
        {
            switch (method)
            {
                case Common.LoginMethod.UserNameAndPassword:
                    return Resources.Strings.User_name;
                case Common.LoginMethod.FullNameAndPassword:
                    return Resources.Strings.Full_name;
                case Common.LoginMethod.UserNoAndPassword:
                    return Resources.Strings.User_code;
            }

            return Resources.Strings.User_name;
        }
        #endregion

        #region okButton_Click
        /// <summary>
        /// Only workplaces that are not yet authorized are checked, so a workplace already accepted
        /// by card or by Enter is not re-verified. For example, with 1 accepted by card, 2 filled
        /// correctly and 3 empty, workplace 2 turns accepted, workplace 3 shows the question mark,
        /// the error box appears and the dialog stays open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
		{
			// Reused for all three workplaces; each result is copied into its own field before the
			// next attempt.
			Entities.User user;

            if (authorizedUser1 == null)
            {
                if (String.IsNullOrEmpty(userNameTextBox1.Text) || String.IsNullOrEmpty(passwordTextBox1.Text))
                {
                    loginStatePictureBox1.Image = Properties.Resources.questionMark;
                }
                else if ((user = TryAuthorize(userNameTextBox1.Text, passwordTextBox1.Text, Method1)) != null)
                {
                    authorizedUser1 = user;
                    loginStatePictureBox1.Image = Properties.Resources.accepted;
                }
                else
                {
                    authorizedUser1 = null;
                    loginStatePictureBox1.Image = Properties.Resources.rejected;
                }
            }

            if (authorizedUser2 == null)
            {
                if (String.IsNullOrEmpty(userNameTextBox2.Text) || String.IsNullOrEmpty(passwordTextBox2.Text))
                {
                    loginStatePictureBox2.Image = Properties.Resources.questionMark;
                }
                else if ((user = TryAuthorize(userNameTextBox2.Text, passwordTextBox2.Text, Method2)) != null)
                {
                    authorizedUser2 = user;
                    loginStatePictureBox2.Image = Properties.Resources.accepted;
                }
                else
                {
                    authorizedUser2 = null;
                    loginStatePictureBox2.Image = Properties.Resources.rejected;
                }
            }

            if (authorizedUser3 == null)
            {
                if (String.IsNullOrEmpty(userNameTextBox3.Text) || String.IsNullOrEmpty(passwordTextBox3.Text))
                {
                    loginStatePictureBox3.Image = Properties.Resources.questionMark;
                }
                else if ((user = TryAuthorize(userNameTextBox3.Text, passwordTextBox3.Text, Method3)) != null)
                {
                    authorizedUser3 = user;
                    loginStatePictureBox3.Image = Properties.Resources.accepted;
                }
                else
                {
                    authorizedUser3 = null;
                    loginStatePictureBox3.Image = Properties.Resources.rejected;
                }
            }

            // Closing needs all three workplaces; any missing one keeps the dialog open.
            if (AreAllUsersKnown())
            {
                PrepareClosingDlg();
            }
            else
            {
                MessageBox.Show(Resources.Strings.Invalid_username_or_password, Resources.Strings.Error, MessageBoxButtons.OK);
                // okButton has no DialogResult of its own (under Mono one set by the button closes
                // a modal dialog whatever the handler sets after it), so the dialog stays open
                // until all three workplaces are authorized.
                DialogResult = DialogResult.None;
            }
        }
		#endregion

        #region TryAuthorize
        /// <summary>
        /// Returns the authorized user for the given credentials, or null. The power-user check
        /// comes first and works even with noDatabase; it builds a user in the administrator group
        /// without a lookup.
        /// </summary>
        private Entities.User TryAuthorize(string user, string password, Common.LoginMethod method)
        {
            if (Common.Utils.IsPowerUser(user, password))
                return new Entities.User(user, (int)Common.GID.gid_administrator, true);

            Entities.User userObj = null;
            bool authorized = false;

            if (!noDatabase)
            {
                // The local users database settings come from the current-user state shared by the
                // application.
                Common.DBSettings LDBSettings = Common.CurrentUser.LocalUsersDB;
                int number;
                // The user is looked up by what the login method takes: full name, number or name.
                if (method == Common.LoginMethod.FullNameAndPassword)
                    userObj = Entities.User.LoadUserByFullName(user, LDBSettings);
                else if (method == Common.LoginMethod.UserNoAndPassword)
                    userObj = Int32.TryParse(user, out number) ? Entities.User.LoadUserByNumber(number, LDBSettings) : null;
                else
                    userObj = Entities.User.LoadUserByName(user, LDBSettings);
                // A user that cannot be found, or a number that does not parse, leaves userObj
                // null, so the result is null without any password check.
                if (userObj != null)
                {
                    // Each method checks the password against the same key used for the lookup.
                    // Any other method value uses the user-name check.
                    switch (method)
                    {
                        case Common.LoginMethod.UserNameAndPassword:
                            authorized = userObj.Authorize(user, password, requiredGroupMembership, parentForm);
                            break;
                        case Common.LoginMethod.FullNameAndPassword:
                            authorized = userObj.AuthorizeFullName(user, password, requiredGroupMembership, parentForm);
                            break;
                        case Common.LoginMethod.UserNoAndPassword:
                            // Parses the same text as the lookup did, so number is the value that
                            // found userObj; for example "0042" gives 42, while "A12" never
                            // reaches here.
                            if (Int32.TryParse(user, out number))
                                authorized = userObj.AuthorizeNumber(number, password, requiredGroupMembership, parentForm);
                            break;
                        default:
                            authorized = userObj.Authorize(user, password, requiredGroupMembership, parentForm);
                            break;
                    }
                }
            }

            // A user that was found but failed authorization is not returned.
            return authorized ? userObj : null;
        }
        #endregion

        #region cancelButton_Click
        /// <summary>
        /// Also reached through Escape, because the designer code makes this the form's
        /// CancelButton.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
		{
			// Only a dialog built without required group membership unauthorizes the parent form.
			if (requiredGroupMembership == null)
			{
				Entities.User.Unauthorize(parentForm);
			}

			DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region aliasLabel1_Click
        /// <summary>
        /// Cycles workplace 1 through the login-method values in enum order, wrapping from End back
        /// to UserNameAndPassword. An already authorized user for the workplace is kept.
        /// </summary>
        private void aliasLabel1_Click(object sender, EventArgs e)
        {
            if (++Method1 == Common.LoginMethod.End)
                Method1 = Common.LoginMethod.UserNameAndPassword;

            aliasLabel1.Text = GetAliasLabel(Method1);
        }
        #endregion

        #region aliasLabel2_Click
        /// <summary>
        /// Same cycling as for workplace 1, applied to workplace 2.
        /// </summary>
        private void aliasLabel2_Click(object sender, EventArgs e)
        {
            if (++Method2 == Common.LoginMethod.End)
                Method2 = Common.LoginMethod.UserNameAndPassword;

            aliasLabel2.Text = GetAliasLabel(Method2);
        }
        #endregion

        #region aliasLabel3_Click
        /// <summary>
        /// Same cycling as for workplace 1, applied to workplace 3.
        /// </summary>
        private void aliasLabel3_Click(object sender, EventArgs e)
        {
            if (++Method3 == Common.LoginMethod.End)
                Method3 = Common.LoginMethod.UserNameAndPassword;

            aliasLabel3.Text = GetAliasLabel(Method3);
        }
        #endregion

        #region OnCardInserted
        /// <summary>
        /// Runs on the UI thread. The green background shows that a card is present until
        /// OnCardRemoved restores the original colour.
        /// </summary>
        private void OnCardInserted(object sender, CardInsertedEventArgs args)
        {
            BackColor = Color.Green;
            card.Connect(smartCardReader, SHARE.Shared, PROTOCOL.T0orT1);
            APDUResponse response;
            try
            {
                // The card's reply to this command, as a string, becomes the tag used to look up
                // the user.
                response = card.Transmit(new APDUCommand(0xFF, 0xCA, 0x00, 0x00, null, 7));
            }
            catch (Exception)
            {
                // A card pulled away during the read gives no tag and logs no one in.
                return;
            }
            finally
            {
                // Runs even when the catch returns, so the reader connection is always released
                // after an attempt to read.
                card.Disconnect(DISCONNECT.Leave);
            }
            string tag = response.ToString();

            // Login with that tag
            bool authorized = false;
            Common.DBSettings LDBSettings = Common.CurrentUser.LocalUsersDB;
            // The tag lookup always uses the local users database, even when noDatabase is set.
            Entities.User userByTag = Entities.User.LoadUserByTag(tag, LDBSettings);
            if (userByTag != null)
            {
                authorized = userByTag.AuthorizeTag(tag, requiredGroupMembership, parentForm);
            }

            // Assign the card's user to the workplace that has the focus
            if (ActiveControl == userNameTextBox1 || ActiveControl == passwordTextBox1)
            {
                if (authorized)
                {
                    userNameTextBox1.Text = userByTag.UserName;
                    passwordTextBox1.Text = String.Empty;
                    // Assigned after the text boxes are set, because setting their Text raises
                    // TextChanged, which clears authorizedUser1 and shows the question mark again.
                    authorizedUser1 = userByTag;
                    loginStatePictureBox1.Image = Properties.Resources.accepted;
                    // After a successful card login, the focus moves to the next workplace so that
                    // the next card fills it; workplace 3 wraps to 1.
                    userNameTextBox2.Focus();
                }
                else
                {
                    userNameTextBox1.Text = String.Empty;
                    passwordTextBox1.Text = String.Empty;
                    authorizedUser1 = null;
                    // Set after the boxes are cleared so that TextChanged does not replace the
                    // rejected image with the question mark.
                    loginStatePictureBox1.Image = Properties.Resources.rejected;
                }
            }
            else if (ActiveControl == userNameTextBox2 || ActiveControl == passwordTextBox2)
            {
                if (authorized)
                {
                    userNameTextBox2.Text = userByTag.UserName;
                    passwordTextBox2.Text = String.Empty;
                    // Assigned after the text boxes are set, for the same TextChanged reason as in
                    // workplace 1.
                    authorizedUser2 = userByTag;
                    loginStatePictureBox2.Image = Properties.Resources.accepted;
                    userNameTextBox3.Focus();
                }
                else
                {
                    userNameTextBox2.Text = String.Empty;
                    passwordTextBox2.Text = String.Empty;
                    authorizedUser2 = null;
                    loginStatePictureBox2.Image = Properties.Resources.rejected;
                }
            }
            else if (ActiveControl == userNameTextBox3 || ActiveControl == passwordTextBox3)
            {
                if (authorized)
                {
                    userNameTextBox3.Text = userByTag.UserName;
                    passwordTextBox3.Text = String.Empty;
                    // Assigned after the text boxes are set, for the same TextChanged reason as in
                    // workplace 1.
                    authorizedUser3 = userByTag;
                    loginStatePictureBox3.Image = Properties.Resources.accepted;
                    userNameTextBox1.Focus();
                }
                else
                {
                    userNameTextBox3.Text = String.Empty;
                    passwordTextBox3.Text = String.Empty;
                    authorizedUser3 = null;
                    loginStatePictureBox3.Image = Properties.Resources.rejected;
                }
            }

            // Login with username and password based on selected login method
            if (authorizedUser1 == null
            && !String.IsNullOrEmpty(userNameTextBox1.Text) && !String.IsNullOrEmpty(passwordTextBox1.Text))
            {
                // A card insertion also submits any typed credentials in workplaces that are still
                // pending, so a card can complete a login partly entered by hand.
                authorizedUser1 = TryAuthorize(userNameTextBox1.Text, passwordTextBox1.Text, Method1);
                loginStatePictureBox1.Image = authorizedUser1 != null ? Properties.Resources.accepted : Properties.Resources.rejected;
            }
            if (authorizedUser2 == null
            && !String.IsNullOrEmpty(userNameTextBox2.Text) && !String.IsNullOrEmpty(passwordTextBox2.Text))
            {
                authorizedUser2 = TryAuthorize(userNameTextBox2.Text, passwordTextBox2.Text, Method2);
                loginStatePictureBox2.Image = authorizedUser2 != null ? Properties.Resources.accepted : Properties.Resources.rejected;
            }
            if (authorizedUser3 == null
            && !String.IsNullOrEmpty(userNameTextBox3.Text) && !String.IsNullOrEmpty(passwordTextBox3.Text))
            {
                authorizedUser3 = TryAuthorize(userNameTextBox3.Text, passwordTextBox3.Text, Method3);
                loginStatePictureBox3.Image = authorizedUser3 != null ? Properties.Resources.accepted : Properties.Resources.rejected;
            }

            // As with the OK button, the dialog closes only when all three workplaces hold a user.
            if (AreAllUsersKnown())
            {
                PrepareClosingDlg();
            }
            else
                DialogResult = DialogResult.None;
        }
        #endregion

        #region OnCardRemoved
        private void OnCardRemoved(object sender, CardRemovedEventArgs args)
        {
            BackColor = oriBackColor;
        }
        #endregion

        #region LoginDlg_FormClosing
        /// <summary>
        /// Stops card events only when Load found and started a reader.
        /// </summary>
        private void LoginDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!String.IsNullOrEmpty(smartCardReader))
            {
                card.StopCardEvents();
            }
        }
        #endregion

        #region userNameTextBox1_KeyPress
        private void userNameTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character code 13) in the user box moves to the password box without trying
            // to log in.
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                passwordTextBox1.Focus();
            }
        }
        #endregion

        #region passwordTextBox1_KeyPress
        /// <summary>
        /// Enter in password box 1 always re-authorizes workplace 1, even if it is already
        /// accepted. The dialog closes if all three are then known; otherwise the focus moves to
        /// workplace 2.
        /// </summary>
        private void passwordTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                if (String.IsNullOrEmpty(userNameTextBox1.Text) || String.IsNullOrEmpty(passwordTextBox1.Text))
                {
                    loginStatePictureBox1.Image = Properties.Resources.questionMark;
                }
                else
                {
                    Entities.User user;
                    if ((user = TryAuthorize(userNameTextBox1.Text, passwordTextBox1.Text, Method1)) != null)
                    {
                        authorizedUser1 = user;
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
                else
                    userNameTextBox2.Focus();
            }
        }
        #endregion

        #region userNameTextBox1_TextChanged
        /// <summary>
        /// Any edit, including text set by code such as a card login, invalidates workplace 1's
        /// authorization.
        /// </summary>
        private void userNameTextBox1_TextChanged(object sender, EventArgs e)
        {
            authorizedUser1 = null;
            loginStatePictureBox1.Image = Properties.Resources.questionMark;
        }
        #endregion

        #region passwordTextBox1_TextChanged
        private void passwordTextBox1_TextChanged(object sender, EventArgs e)
        {
            authorizedUser1 = null;
            loginStatePictureBox1.Image = Properties.Resources.questionMark;
        }
        #endregion

        #region userNameTextBox2_KeyPress
        private void userNameTextBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                passwordTextBox2.Focus();
            }
        }
        #endregion

        #region passwordTextBox2_KeyPress
        /// <summary>
        /// Same as Enter in workplace 1, but for workplace 2, moving the focus on to workplace 3.
        /// </summary>
        private void passwordTextBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                if (String.IsNullOrEmpty(userNameTextBox2.Text) || String.IsNullOrEmpty(passwordTextBox2.Text))
                {
                    loginStatePictureBox2.Image = Properties.Resources.questionMark;
                }
                else
                {
                    Entities.User user;
                    if ((user = TryAuthorize(userNameTextBox2.Text, passwordTextBox2.Text, Method2)) != null)
                    {
                        authorizedUser2 = user;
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
                else
                    userNameTextBox3.Focus();
            }
        }
        #endregion

        #region userNameTextBox2_TextChanged
        /// <summary>
        /// Any edit invalidates workplace 2's authorization.
        /// </summary>
        private void userNameTextBox2_TextChanged(object sender, EventArgs e)
        {
            authorizedUser2 = null;
            loginStatePictureBox2.Image = Properties.Resources.questionMark;
        }
        #endregion

        #region passwordTextBox2_TextChanged
        private void passwordTextBox2_TextChanged(object sender, EventArgs e)
        {
            authorizedUser2 = null;
            loginStatePictureBox2.Image = Properties.Resources.questionMark;
        }
        #endregion

        #region userNameTextBox3_KeyPress
        private void userNameTextBox3_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                passwordTextBox3.Focus();
            }
        }
        #endregion

        #region passwordTextBox3_KeyPress
        /// <summary>
        /// Same as Enter in workplace 1, but for workplace 3, wrapping the focus back to workplace
        /// 1.
        /// </summary>
        private void passwordTextBox3_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                if (String.IsNullOrEmpty(userNameTextBox3.Text) || String.IsNullOrEmpty(passwordTextBox3.Text))
                {
                    loginStatePictureBox3.Image = Properties.Resources.questionMark;
                }
                else
                {
                    Entities.User user;
                    if ((user = TryAuthorize(userNameTextBox3.Text, passwordTextBox3.Text, Method3)) != null)
                    {
                        authorizedUser3 = user;
                        loginStatePictureBox3.Image = Properties.Resources.accepted;
                    }
                    else
                    {
                        authorizedUser3 = null;
                        loginStatePictureBox3.Image = Properties.Resources.rejected;
                    }
                }

                if (AreAllUsersKnown())
                {
                    PrepareClosingDlg();
                }
                else
                    userNameTextBox1.Focus();
            }
        }
        #endregion

        #region userNameTextBox3_TextChanged
        /// <summary>
        /// Any edit invalidates workplace 3's authorization.
        /// </summary>
        private void userNameTextBox3_TextChanged(object sender, EventArgs e)
        {
            authorizedUser3 = null;
            loginStatePictureBox3.Image = Properties.Resources.questionMark;
        }
        #endregion

        #region passwordTextBox3_TextChanged
        private void passwordTextBox3_TextChanged(object sender, EventArgs e)
        {
            authorizedUser3 = null;
            loginStatePictureBox3.Image = Properties.Resources.questionMark;
        }
        #endregion

        /// <summary>
        /// True only when all three workplaces hold an authorized user.
        /// </summary>
        private bool AreAllUsersKnown()
        {
            if (authorizedUser1 != null && authorizedUser2 != null && authorizedUser3 != null)
                return true;

            return false;
        }

        /// <summary>
        /// The first user becomes the current user through Change with the parent form; the second
        /// and third are stored directly as User2 and User3. DialogResult is set to OK before
        /// Close, so the caller sees OK.
        /// </summary>
        private void PrepareClosingDlg()
        {
            Common.CurrentUser.Change(authorizedUser1, parentForm);
            Common.CurrentUser.User2 = authorizedUser2;
            Common.CurrentUser.User3 = authorizedUser3;
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when called from Dispose, and then the
            // form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TripleLoginDlg));
            this.aliasLabel1 = new System.Windows.Forms.Label();
            this.passwordLabel1 = new System.Windows.Forms.Label();
            this.passwordTextBox1 = new System.Windows.Forms.TextBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.userNameTextBox1 = new System.Windows.Forms.TextBox();
            this.workplaceGroupBox1 = new System.Windows.Forms.GroupBox();
            this.loginStatePictureBox1 = new System.Windows.Forms.PictureBox();
            this.workplaceGroupBox2 = new System.Windows.Forms.GroupBox();
            this.loginStatePictureBox2 = new System.Windows.Forms.PictureBox();
            this.userNameTextBox2 = new System.Windows.Forms.TextBox();
            this.aliasLabel2 = new System.Windows.Forms.Label();
            this.passwordLabel2 = new System.Windows.Forms.Label();
            this.passwordTextBox2 = new System.Windows.Forms.TextBox();
            this.workplaceGroupBox3 = new System.Windows.Forms.GroupBox();
            this.loginStatePictureBox3 = new System.Windows.Forms.PictureBox();
            this.userNameTextBox3 = new System.Windows.Forms.TextBox();
            this.aliasLabel3 = new System.Windows.Forms.Label();
            this.passwordLabel3 = new System.Windows.Forms.Label();
            this.passwordTextBox3 = new System.Windows.Forms.TextBox();
            this.workplaceGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loginStatePictureBox1)).BeginInit();
            this.workplaceGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loginStatePictureBox2)).BeginInit();
            this.workplaceGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loginStatePictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // aliasLabel1
            // 
            resources.ApplyResources(this.aliasLabel1, "aliasLabel1");
            this.aliasLabel1.Name = "aliasLabel1";
            this.aliasLabel1.Click += new System.EventHandler(this.aliasLabel1_Click);
            // 
            // passwordLabel1
            // 
            resources.ApplyResources(this.passwordLabel1, "passwordLabel1");
            this.passwordLabel1.Name = "passwordLabel1";
            // 
            // passwordTextBox1
            // 
            resources.ApplyResources(this.passwordTextBox1, "passwordTextBox1");
            this.passwordTextBox1.Name = "passwordTextBox1";
            this.passwordTextBox1.UseSystemPasswordChar = true;
            this.passwordTextBox1.TextChanged += new System.EventHandler(this.passwordTextBox1_TextChanged);
            this.passwordTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.passwordTextBox1_KeyPress);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // userNameTextBox1
            // 
            resources.ApplyResources(this.userNameTextBox1, "userNameTextBox1");
            this.userNameTextBox1.Name = "userNameTextBox1";
            this.userNameTextBox1.TextChanged += new System.EventHandler(this.userNameTextBox1_TextChanged);
            this.userNameTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.userNameTextBox1_KeyPress);
            // 
            // workplaceGroupBox1
            // 
            this.workplaceGroupBox1.Controls.Add(this.loginStatePictureBox1);
            this.workplaceGroupBox1.Controls.Add(this.userNameTextBox1);
            this.workplaceGroupBox1.Controls.Add(this.aliasLabel1);
            this.workplaceGroupBox1.Controls.Add(this.passwordLabel1);
            this.workplaceGroupBox1.Controls.Add(this.passwordTextBox1);
            resources.ApplyResources(this.workplaceGroupBox1, "workplaceGroupBox1");
            this.workplaceGroupBox1.Name = "workplaceGroupBox1";
            this.workplaceGroupBox1.TabStop = false;
            // 
            // loginStatePictureBox1
            // 
            resources.ApplyResources(this.loginStatePictureBox1, "loginStatePictureBox1");
            this.loginStatePictureBox1.Name = "loginStatePictureBox1";
            this.loginStatePictureBox1.TabStop = false;
            // 
            // workplaceGroupBox2
            // 
            this.workplaceGroupBox2.Controls.Add(this.loginStatePictureBox2);
            this.workplaceGroupBox2.Controls.Add(this.userNameTextBox2);
            this.workplaceGroupBox2.Controls.Add(this.aliasLabel2);
            this.workplaceGroupBox2.Controls.Add(this.passwordLabel2);
            this.workplaceGroupBox2.Controls.Add(this.passwordTextBox2);
            resources.ApplyResources(this.workplaceGroupBox2, "workplaceGroupBox2");
            this.workplaceGroupBox2.Name = "workplaceGroupBox2";
            this.workplaceGroupBox2.TabStop = false;
            // 
            // loginStatePictureBox2
            // 
            resources.ApplyResources(this.loginStatePictureBox2, "loginStatePictureBox2");
            this.loginStatePictureBox2.Name = "loginStatePictureBox2";
            this.loginStatePictureBox2.TabStop = false;
            // 
            // userNameTextBox2
            // 
            resources.ApplyResources(this.userNameTextBox2, "userNameTextBox2");
            this.userNameTextBox2.Name = "userNameTextBox2";
            this.userNameTextBox2.TextChanged += new System.EventHandler(this.userNameTextBox2_TextChanged);
            this.userNameTextBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.userNameTextBox2_KeyPress);
            // 
            // aliasLabel2
            // 
            resources.ApplyResources(this.aliasLabel2, "aliasLabel2");
            this.aliasLabel2.Name = "aliasLabel2";
            this.aliasLabel2.Click += new System.EventHandler(this.aliasLabel2_Click);
            // 
            // passwordLabel2
            // 
            resources.ApplyResources(this.passwordLabel2, "passwordLabel2");
            this.passwordLabel2.Name = "passwordLabel2";
            // 
            // passwordTextBox2
            // 
            resources.ApplyResources(this.passwordTextBox2, "passwordTextBox2");
            this.passwordTextBox2.Name = "passwordTextBox2";
            this.passwordTextBox2.UseSystemPasswordChar = true;
            this.passwordTextBox2.TextChanged += new System.EventHandler(this.passwordTextBox2_TextChanged);
            this.passwordTextBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.passwordTextBox2_KeyPress);
            // 
            // workplaceGroupBox3
            // 
            this.workplaceGroupBox3.Controls.Add(this.loginStatePictureBox3);
            this.workplaceGroupBox3.Controls.Add(this.userNameTextBox3);
            this.workplaceGroupBox3.Controls.Add(this.aliasLabel3);
            this.workplaceGroupBox3.Controls.Add(this.passwordLabel3);
            this.workplaceGroupBox3.Controls.Add(this.passwordTextBox3);
            resources.ApplyResources(this.workplaceGroupBox3, "workplaceGroupBox3");
            this.workplaceGroupBox3.Name = "workplaceGroupBox3";
            this.workplaceGroupBox3.TabStop = false;
            // 
            // loginStatePictureBox3
            // 
            resources.ApplyResources(this.loginStatePictureBox3, "loginStatePictureBox3");
            this.loginStatePictureBox3.Name = "loginStatePictureBox3";
            this.loginStatePictureBox3.TabStop = false;
            // 
            // userNameTextBox3
            // 
            resources.ApplyResources(this.userNameTextBox3, "userNameTextBox3");
            this.userNameTextBox3.Name = "userNameTextBox3";
            this.userNameTextBox3.TextChanged += new System.EventHandler(this.userNameTextBox3_TextChanged);
            this.userNameTextBox3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.userNameTextBox3_KeyPress);
            // 
            // aliasLabel3
            // 
            resources.ApplyResources(this.aliasLabel3, "aliasLabel3");
            this.aliasLabel3.Name = "aliasLabel3";
            this.aliasLabel3.Click += new System.EventHandler(this.aliasLabel3_Click);
            // 
            // passwordLabel3
            // 
            resources.ApplyResources(this.passwordLabel3, "passwordLabel3");
            this.passwordLabel3.Name = "passwordLabel3";
            // 
            // passwordTextBox3
            // 
            resources.ApplyResources(this.passwordTextBox3, "passwordTextBox3");
            this.passwordTextBox3.Name = "passwordTextBox3";
            this.passwordTextBox3.UseSystemPasswordChar = true;
            this.passwordTextBox3.TextChanged += new System.EventHandler(this.passwordTextBox3_TextChanged);
            this.passwordTextBox3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.passwordTextBox3_KeyPress);
            // 
            // TripleLoginDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.workplaceGroupBox3);
            this.Controls.Add(this.workplaceGroupBox2);
            this.Controls.Add(this.workplaceGroupBox1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "TripleLoginDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoginDlg_FormClosing);
            this.Load += new System.EventHandler(this.LoginDlg_Load);
            this.workplaceGroupBox1.ResumeLayout(false);
            this.workplaceGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loginStatePictureBox1)).EndInit();
            this.workplaceGroupBox2.ResumeLayout(false);
            this.workplaceGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loginStatePictureBox2)).EndInit();
            this.workplaceGroupBox3.ResumeLayout(false);
            this.workplaceGroupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loginStatePictureBox3)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
