/*
 * A login dialog that accepts a user name, full name or user code plus a password, or an NFC card
 * tag. On success it records how the user was authorized in CurrentUser and closes with OK. A
 * power-user check runs first. Otherwise the entry is looked up in CurrentUser.RemoteUsersDB and
 * then CurrentUser.LocalUsersDB, stopping at the first match. Clicking the alias label cycles the
 * login method and its caption. Inserted cards are authorized by tag through the same two
 * databases, and card events are stopped when the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using Common;
using GemCard;

namespace SharedDatabase.Forms
{
    /// <summary>
    /// GUI for login (database right access control)
    /// </summary>
    public class LoginDlg : System.Windows.Forms.Form
    {
		private static readonly ILog log = LogManager.GetLogger(typeof(LoginDlg));
		private Label aliasLabel;
		private Label passwordLabel;
		private TextBox userNameTextBox;
		private TextBox passwordTextBox;
		private Button cancelButton;
		private Button okButton;
        /// <summary>
        /// The name typed or passed in; after a full-name, code or tag login it is replaced by the
        /// matched account's UserName, which the UserName property returns.
        /// </summary>
        private string user;
        private string password;
        /// <summary>
        /// Groups passed to the entity's Authorize methods; when null, Cancel also calls
        /// User.Unauthorize.
        /// </summary>
        GID[] requiredGroupMembership;
        Form parentForm;
        /// <summary>
        /// When true, only the power-user check runs on OK, so any other typed login is rejected.
        /// </summary>
        bool noDatabase;
        /// <summary>
        /// Background color captured after InitializeComponent and restored when a card is removed.
        /// </summary>
        Color oriBackColor;
        GemCard.CardNative card;
        string smartCardReader;
        /// <summary>
        /// Decides what the name box holds and which caption it shows; unset, it holds the enum's
        /// default value.
        /// </summary>
        public LoginMethod Method;
        public string VersionString;

        public string UserName
        {
            get { return user; }
        }
    
		private System.ComponentModel.IContainer components = null;

		public LoginDlg()
		{
			InitializeComponent();
            oriBackColor = BackColor;
        }

        /// <summary>
        /// Pre-fills the user name, so Load focuses the password box because user is not null.
        /// </summary>
        public LoginDlg(string predefinedUser, Form parentForm)
            : this()
        {
            user = predefinedUser;
            userNameTextBox.Text = predefinedUser;
            this.parentForm = parentForm;
        }
    
        public LoginDlg(bool noDatabase)
            : this()
        {
            this.noDatabase = noDatabase;
        }

        /// <summary>
        /// Also pre-fills the name and password boxes with fixed values.
        /// </summary>
        public LoginDlg(GID[] requiredGroupMembership, Form parentForm)
            : this()
        {
            this.requiredGroupMembership = requiredGroupMembership;
            this.parentForm = parentForm;
            user = "demo_user";
            userNameTextBox.Text = "demo_user";
            passwordTextBox.Text = "<password>";
        }

        public LoginDlg(string predefinedUser,
            GID[] requiredGroupMembership, Form parentForm)
            : this()
        {
            user = predefinedUser;
            userNameTextBox.Text = predefinedUser;
            this.requiredGroupMembership = requiredGroupMembership;
            this.parentForm = parentForm;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginDlg));
			this.aliasLabel = new System.Windows.Forms.Label();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.userNameTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// aliasLabel
			// 
			resources.ApplyResources(this.aliasLabel, "aliasLabel");
			this.aliasLabel.Name = "aliasLabel";
			this.aliasLabel.Click += new System.EventHandler(this.aliasLabel_Click);
			// 
			// passwordLabel
			// 
			resources.ApplyResources(this.passwordLabel, "passwordLabel");
			this.passwordLabel.Name = "passwordLabel";
			// 
			// passwordTextBox
			// 
			resources.ApplyResources(this.passwordTextBox, "passwordTextBox");
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.UseSystemPasswordChar = true;
			this.passwordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.passwordTextBox_KeyPress);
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
			// userNameTextBox
			// 
			resources.ApplyResources(this.userNameTextBox, "userNameTextBox");
			this.userNameTextBox.Name = "userNameTextBox";
			this.userNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.userNameTextBox_KeyPress);
			// 
			// LoginDlg
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.userNameTextBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.passwordTextBox);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.aliasLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "LoginDlg";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoginDlg_FormClosing);
			this.Load += new System.EventHandler(this.LoginDlg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Focuses the password box when a user name was given, otherwise the name box, then probes
        /// for a reader; any exception clears smartCardReader so login still works without NFC.
        /// </summary>
        private void LoginDlg_Load(object sender, EventArgs e)
        {
            Localize();
            if (user == null) userNameTextBox.Select(); else passwordTextBox.Select();
            smartCardReader = null;

            //Smart reader init
            try
            {
                card = new CardNative();
                foreach (string s in card.ListReaders())
                {
                    if (s.Contains("NFC"))
                    {
                        smartCardReader = s;
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(smartCardReader))
                {
                    // Card events are marshalled to the UI thread through Invoke when needed,
                    // since the handlers change controls and may close the form.
                    card.OnCardInserted += (sndr, args) =>
                    {
                        if (InvokeRequired) Invoke(new EventHandler<CardInsertedEventArgs>(OnCardInserted), sndr, args);
                        else OnCardInserted(sndr, args);
                    };
                    card.OnCardRemoved += (sndr, args) =>
                    {
                        if (InvokeRequired) Invoke(new EventHandler<CardRemovedEventArgs>(OnCardRemoved), sndr, args);
                        else OnCardRemoved(sndr, args);
                    };
                    card.StartCardEvents(smartCardReader);
                    Text += " (NFC)";
                }
            }
            catch (Exception)
            {
                smartCardReader = null;
            }
        }

        private void Localize()
        {
            // The version, when set, is appended to the caption after a space.
            Text = Resources.Strings.User_Login + (string.IsNullOrEmpty(VersionString) ? "" : " " + VersionString);
            aliasLabel.Text = GetAliasLabel();
            passwordLabel.Text = Resources.Strings.Password;
            okButton.Text = Resources.Strings.OkBtnText;
            cancelButton.Text = Resources.Strings.CancelBtnText;

        }

        /// <summary>
        /// UserNameAndPassword and any value not listed fall through to the user name caption.
        /// </summary>
        string GetAliasLabel()
        {
            switch (Method)
            {
                case LoginMethod.UserNameAndPassword: break;
                case LoginMethod.FullNameAndPassword: return Resources.Strings.Full_name;
                case LoginMethod.UserNoAndPassword: return Resources.Strings.User_code;
            }
            return Resources.Strings.User_name;
        }

        /// <summary>
        /// A power user is logged in directly as an administrator entity, and authorizedAs stays
        /// Unknown. Otherwise each database is tried in turn. A match in the first records User,
        /// and a match only in the second records RemoteUser. A lookup exception is logged and the
        /// next database is tried.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            user = userNameTextBox.Text;
            password = passwordTextBox.Text;
            AuthorizedAs authorizedAs = AuthorizedAs.Unknown;

            // if user is power-user then he may login also with blank password
            bool valid = Utils.IsPowerUser(user, password);
            // Power-users may login with any password (also 'old' ones!)
            if (valid) 
            {
                CurrentUser.Change(new SharedDatabase.Entities.User(user, (int)GID.gid_administrator, true), parentForm);
            }

            // but if user is not power-user then he must be verified against
            // the both users' dbs.
            // but that condition is unnecessary if we're logging into gui that doesn't require one.
            if (!valid && !noDatabase)
            {
                // Order matters: the remote users database is tried before the local one, and
                // authorizedAs depends on which one matched.
                DBSettings[] usersDbs = new DBSettings[] { CurrentUser.RemoteUsersDB, CurrentUser.LocalUsersDB };
                authorizedAs = AuthorizedAs.User;
                foreach (DBSettings usersDb in usersDbs)
                {
                    try
                    {
						switch (Method)
						{
							case LoginMethod.UserNameAndPassword:
								Entities.User currentUser = Entities.User.LoadUserByName(user, usersDb);
								if (currentUser != null)
								{
									valid = currentUser.Authorize(user, password, requiredGroupMembership, parentForm);
								}
								break;

							case LoginMethod.FullNameAndPassword:
								Entities.User curentFullNameUser = Entities.User.LoadUserByFullName(user, usersDb);
								if (curentFullNameUser != null)
								{
									valid = curentFullNameUser.AuthorizeFullName(user, password, requiredGroupMembership, parentForm);
								}

								// On a full-name match, user becomes the account's UserName, so
								// UserName reports the account name rather than the typed text.
								if (valid)
								{
									user = curentFullNameUser.UserName;
								}
								break;

							case LoginMethod.UserNoAndPassword:
								// A code that does not parse as int skips the lookup, leaving
								// valid false for this database.
								if (!int.TryParse(user, out int code))
								{
									break;
								}
								Entities.User curentUser = Entities.User.LoadUserByNumber(code, usersDb);
								if (curentUser != null)
								{
									valid = curentUser.AuthorizeNumber(code, password, requiredGroupMembership, parentForm);
								}
								if (valid)
								{
									user = curentUser.UserName;
								}
								break;
						}
					}
					catch (Exception ex) { log.Error("User lookup failed", ex); }

                    // Stop at the first database that accepts; otherwise a match in the next one
                    // counts as RemoteUser.
                    if (valid) break;
                    authorizedAs = AuthorizedAs.RemoteUser;
                }
            }    
            if (valid)
            {
                CurrentUser.AuthorizedAs = authorizedAs;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(Resources.Strings.Invalid_username_or_password, Resources.Strings.Error, MessageBoxButtons.OK);
                // DialogResult None keeps the modal dialog open for another attempt.
                DialogResult = DialogResult.None;
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Without required groups, cancelling also calls User.Unauthorize for parentForm
            // before closing.
            if (requiredGroupMembership == null)
            {
                SharedDatabase.Entities.User.Unauthorize(parentForm);
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }


        private void aliasLabel_Click(object sender, EventArgs e)
        {
            // Advances to the next enum value and wraps to UserNameAndPassword on reaching End, so
            // End itself is never kept.
            Method++;
            if (Method == LoginMethod.End) Method = LoginMethod.UserNameAndPassword;
            aliasLabel.Text = GetAliasLabel();
        }

        private void userNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter; it moves focus to the password box.
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                passwordTextBox.Focus();
            }

        }

        private void passwordTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the password box submits as if OK were clicked.
            if (Convert.ToInt32(e.KeyChar) == 13)
            {
                okButton_Click(sender, e);
            }
        }

        /// <summary>
        /// Reads the card, then logs in by tag. If the read throws, the method returns with no
        /// message, after finally has disconnected. The connection is closed before any database
        /// lookup. The tag is tried in the remote and then the local database with the same
        /// User/RemoteUser rule, and a failed match shows the error message.
        /// </summary>
        void OnCardInserted(object sender, GemCard.CardInsertedEventArgs args)
        {
            BackColor = Color.Green;
            card.Connect(smartCardReader, GemCard.SHARE.Shared, GemCard.PROTOCOL.T0orT1);
            GemCard.APDUResponse cardResponse;
            try
            {
                cardResponse = card.Transmit(new GemCard.APDUCommand(0xFF, 0xCA, 0x00, 0x00, null, 0x07));
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                card.Disconnect(GemCard.DISCONNECT.Leave);
            }
            string tag = cardResponse.ToString();
            DBSettings[] usersDbs = new DBSettings[] { CurrentUser.RemoteUsersDB, CurrentUser.LocalUsersDB };
            bool valid = false;
            AuthorizedAs authorizedAs = AuthorizedAs.User;
            foreach (DBSettings usersDb in usersDbs)
            {
                try
                {
                    SharedDatabase.Entities.User currentUser = SharedDatabase.Entities.User.LoadUserByTag(tag, usersDb);
                    if (currentUser != null)
                    {
                        valid = currentUser.AuthorizeTag(tag, requiredGroupMembership, parentForm);
                        if (valid)
                        {
                            // user becomes the matched account's name, so UserName reports it
                            // after a tag login.
                            user = currentUser.UserName;
                            break;
                        }
                    }
                }
                catch (Exception ex) { log.Error("User lookup by tag failed", ex); }
                authorizedAs = AuthorizedAs.RemoteUser;
            }
            if (valid)
            {
                CurrentUser.AuthorizedAs = authorizedAs;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(Resources.Strings.Invalid_username_or_password, Resources.Strings.Error, MessageBoxButtons.OK);
                DialogResult = DialogResult.None;
            }
        }

        void OnCardRemoved(object sender, GemCard.CardRemovedEventArgs args)
        {
            BackColor = oriBackColor;
        }

        private void LoginDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Card events run only when Load found a reader.
            if (!string.IsNullOrEmpty(smartCardReader))
            {
                card.StopCardEvents();
            }
        }
    }
}
