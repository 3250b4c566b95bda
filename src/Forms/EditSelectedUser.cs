/*
 * Edits one user entity inside a session supplied by the caller. Load copies the entity's fields
 * into the text boxes and records, by list position, which displayed groups the user belongs to.
 * If an NFC reader is found, the tag box is filled from inserted cards. Every edit event
 * recomputes whether OK is enabled. OK calls Save, which checks name and tag uniqueness against
 * all users and the password rules, then writes the fields and applies only the membership changes
 * in one transaction. Closing stops card events only when a reader was found at load time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NHibernate;

namespace SharedDatabase.Forms
{
    public class EditSelectedUser : System.Windows.Forms.Form
    {
        /// <summary>
        /// Session supplied by the caller; Save begins, commits or rolls back its transaction on it
        /// and saves the user through it.
        /// </summary>
        ISession session;
        SharedDatabase.Entities.User user;
        /// <summary>
        /// Groups shown in the checklist; index i here matches item i in checkedListBoxGroups and
        /// oriGroupMember[i].
        /// </summary>
        IList<SharedDatabase.Entities.Group> displayedGroups;
        /// <summary>
        /// Membership of the user in each displayed group as read by ShowGroups, so Save adds or
        /// removes only groups whose check state changed.
        /// </summary>
        bool[] oriGroupMember;
        GemCard.CardNative card;
        /// <summary>
        /// Name of the first reader whose name contains "NFC", or null when none was found or setup
        /// failed; FormClosing stops card events only when it is set.
        /// </summary>
        string smartCardReader;
        private TextBox txtName;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private TextBox txtPassword;
        private System.Windows.Forms.Label passwordLabel;
        private TextBox txtDescription;
        private System.Windows.Forms.Label descriptionLabel;
        private CheckedListBox checkedListBoxGroups;
        private Label groupsLabel;
        private ToolTip toolTip1;
        private Label repeatPasswordLabel;
        private TextBox txtRepeatPassword;
        private Label codeLabel;
        private TextBox txtCode;
        private Label tagLabel;
        private TextBox txtTag;
        private CheckBox userHasToChangePasswdCheckBox;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// displayedGroups is still null here, so oriGroupMember starts empty, and OK starts
        /// disabled until UpdateOKButton runs.
        /// </summary>
        public EditSelectedUser()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            toolTip1.SetToolTip(txtName, string.Format(Resources.Strings.max_0_alphanum_chars, 20));
            oriGroupMember = new bool[displayedGroups != null ? displayedGroups.Count : 0];
            okBtn.Enabled = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor, then stores the session, entity and group list
        /// and sizes the membership snapshot to the group count.
        /// </summary>
        public EditSelectedUser(ISession session, SharedDatabase.Entities.User user, IList<SharedDatabase.Entities.Group> displayedGroups)
            : this()
        {
            this.session = session;
            this.user = user;
            this.displayedGroups = displayedGroups;
            oriGroupMember = new bool[displayedGroups != null ? displayedGroups.Count : 0];
        }

        /// <summary>
        /// Setting the texts fires TextChanged, so UpdateOKButton runs. Once txtName has a
        /// non-empty name and txtCode has a value such as "42", with both password boxes empty, OK
        /// becomes enabled.
        /// </summary>
        private void EditSelectedUser_Load(object sender, EventArgs e)
        {
            Localize();
            txtName.Text = user.UserName;
            txtCode.Text = user.Number.ToString();
            txtTag.Text = string.IsNullOrEmpty(user.Tag) ? string.Empty : user.Tag;
            txtDescription.Text = user.FullName;
            // Password boxes start empty; Save changes the password only when one is typed, and
            // UpdateOKButton needs the two boxes to be equal.
            txtPassword.Text = string.Empty;
            txtRepeatPassword.Text = string.Empty;
            ShowGroups();
            smartCardReader = null;
            try
            {
                // Any exception while creating the reader object, listing readers or starting
                // events falls to the catch, which clears smartCardReader so the form works
                // without NFC.
                card = new GemCard.CardNative();
                string[] readers = card.ListReaders();
                if (readers != null)
                {
                    foreach (string reader in readers)
                    {
                        if (reader.Contains("NFC"))
                        {
                            smartCardReader = reader;
                            break;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(smartCardReader))
                {
                    // Card events may arrive off the UI thread. Each handler is marshalled through
                    // Invoke when InvokeRequired, because the handlers change the form's controls
                    // and BackColor.
                    card.OnCardInserted += (sndr, args) => { if (InvokeRequired) Invoke(new EventHandler<GemCard.CardInsertedEventArgs>(OnCardInserted), sndr, args); else OnCardInserted(sndr, args); };
                    card.OnCardRemoved += (sndr, args) => { if (InvokeRequired) Invoke(new EventHandler<GemCard.CardRemovedEventArgs>(OnCardRemoved), sndr, args); else OnCardRemoved(sndr, args); };
                    card.StartCardEvents(smartCardReader);
                    Text += " (NFC)";
                    // The tag box is enabled only when a reader is available to fill it.
                    txtTag.Enabled = true;
                }
            }
            catch (Exception) { smartCardReader = null; }
        }

        private void Localize()
        {
            Text = Resources.Strings.Edit_User;
            nameLabel.Text = Resources.Strings.Name;
            passwordLabel.Text = Resources.Strings.Password;
            repeatPasswordLabel.Text = Resources.Strings.Repeat_password;
            codeLabel.Text = Resources.Strings.User_code;
            tagLabel.Text = Resources.Strings.Tag;
            descriptionLabel.Text = Resources.Strings.DescriptionColHdr;
            groupsLabel.Text = Resources.Strings.Groups;
            okBtn.Text = Resources.Strings.OkBtnText;
            cancelBtn.Text = Resources.Strings.CancelBtnText;
        }

        /// <summary>
        /// Rebuilds the checklist from displayedGroups, which must not be null. It rewrites the
        /// membership snapshot from the entity's current groups, so item i is checked exactly when
        /// oriGroupMember[i] is true.
        /// </summary>
        public void ShowGroups()
        {
            checkedListBoxGroups.Items.Clear();
            for (int i = 0; i < displayedGroups.Count; i++)
            {
                SharedDatabase.Entities.Group group = displayedGroups[i];
                bool member = oriGroupMember[i] = user.IsMemberOf(group.GID);
                checkedListBoxGroups.Items.Add(group.Gid2Str());
                checkedListBoxGroups.SetItemCheckState(i, member ? CheckState.Checked : CheckState.Unchecked);
            }
        }

        private void EditSelectedUser_Shown(object sender, EventArgs e)
        {
            txtName.Focus();
        }

        /// <summary>
        /// Returns true only after a committed save. A failed validation shows a message and
        /// returns false before any transaction starts. An exception inside the transaction rolls
        /// it back, shows the exception text and returns false.
        /// </summary>
        public bool Save()
        {
            //if user name changed then validate if such user name is not allready taken
            if (IsUserNameAlreadyTaken(txtName.Text))
            {
                MessageBox.Show(Resources.Strings.Username_taken);
                return false;
            }
            //if tag changed then validate if such tag is not allready taken
            if (IsTagAlreadyTaken(txtTag.Text))
            {
                MessageBox.Show(Resources.Strings.Tag_taken);
                return false;
            }
            // Requirements are checked only for a typed password while the force-change box is
            // clear; with the box checked, any typed password is accepted.
            if (txtPassword.Text != string.Empty && !userHasToChangePasswdCheckBox.Checked)
            {
                if (!SharedDatabase.Entities.User.IsPasswordMeetsRequirements(txtPassword.Text, out string explanation))
                {
                    MessageBox.Show(Resources.Strings.Password_does_not_meet_requirements + Environment.NewLine + explanation, Resources.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            ITransaction transaction = session.BeginTransaction();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                user.UserName = txtName.Text;
                user.FullName = txtDescription.Text;
                // int.Parse throws on a code that does not parse, and the catch below then rolls
                // back; UpdateOKButton keeps OK disabled while txtCode does not parse.
                user.Number = int.Parse(txtCode.Text);
                // An empty tag box is stored as null; IsTagAlreadyTaken likewise treats an empty
                // tag as never taken.
                user.Tag = string.IsNullOrEmpty(txtTag.Text) ? null : txtTag.Text;
                // update passwd
                if (txtPassword.Text != string.Empty)
                {
                    user.SetPassword(txtPassword.Text);
                }
                if (userHasToChangePasswdCheckBox.Checked)
                {
                    // Runs after SetPassword, so the zero date (tick 0) is what remains in
                    // LastPwChange even when a new password was typed.
                    user.LastPwChange = new DateTime(0);
                }

                // update groups:
                for (int i = 0; i < displayedGroups.Count; i++)
                {
                    SharedDatabase.Entities.Group group = displayedGroups[i];
                    bool isItemChecked = checkedListBoxGroups.GetItemChecked(i);
                    // Only differences from the snapshot are applied. A group the user was in and
                    // that is now unchecked is removed, and one the user was not in and that is
                    // now checked is added. Unchanged rows are left alone.
                    if (!isItemChecked && oriGroupMember[i])
                    {
                        user.Groups.Remove(group);
                    }
                    else if (isItemChecked && !oriGroupMember[i])
                    {
                        user.Groups.Add(group);
                    }
                }
                session.SaveOrUpdate(user);
                transaction.Commit();
                session.Flush();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                MessageBox.Show(string.Format("{0}{1}{2}", Resources.Strings.Save_or_update_user_failed, Environment.NewLine, ex.Message), Resources.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// returns true if really so (true if other user has such name)
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        bool IsUserNameAlreadyTaken(string userName)
        {
            // Loads every user and compares names case-insensitively through ToLower. The edited
            // user is skipped by Id, so keeping one's own name is allowed; "Admin" counts as taken
            // if another user is named "admin".
            IList<SharedDatabase.Entities.User> users = SharedDatabase.Entities.User.GetAllUsers();
            foreach (SharedDatabase.Entities.User user in users)
            {
                if (user.Id != this.user.Id)
                {
                    if (user.UserName.ToLower() == userName.ToLower())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        bool IsTagAlreadyTaken(string tag)
        {
            // An empty tag is never reported as taken; other tags are compared by exact,
            // case-sensitive equality against every other user.
            if (string.IsNullOrEmpty(tag)) return false;

            IList<SharedDatabase.Entities.User> users = SharedDatabase.Entities.User.GetAllUsers();
            foreach (SharedDatabase.Entities.User user in users)
            {
                if (user.Id != this.user.Id)
                {
                    if (user.Tag == tag)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        private void okBtn_Click(object sender, EventArgs e)
        {
            // The dialog closes with OK only when Save committed; on any failure it stays open
            // with the entered values.
            if (Save())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void txtName_Validated(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void txtName_KeyPress(object sender, KeyPressEventArgs e)
        {
            UpdateOKButton();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void txtRepeatPassword_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void txtDescription_KeyPress(object sender, KeyPressEventArgs e)
        {
            UpdateOKButton();
        }

        private void checkedListBoxGroups_Click(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        /// <summary>
        /// OK needs a non-empty name, a code that parses as int and matching password boxes. Two
        /// empty boxes count as matching, which keeps the current password.
        /// </summary>
        void UpdateOKButton()
        {
            okBtn.Enabled = (txtName.Text != string.Empty) && (int.TryParse(txtCode.Text, out int code)) 
                                && (txtPassword.Text == txtRepeatPassword.Text);
        }

        /// <summary>
        /// Turns the form green, connects in shared mode to the reader, sends one command and shows
        /// the response text as the tag. Disconnect with Leave runs in finally whether or not the
        /// read succeeded.
        /// </summary>
        void OnCardInserted(object sender, GemCard.CardInsertedEventArgs args)
        {
            BackColor = Color.Green;
            card.Connect(smartCardReader, GemCard.SHARE.Shared, GemCard.PROTOCOL.T0orT1);
            try
            {
                GemCard.APDUResponse cardResponse = card.Transmit(new GemCard.APDUCommand(0xFF, 0xCA, 0x00, 0x00, null, 0x07));
                txtTag.Text = cardResponse.ToString();
            }
            catch (Exception)
            {
                // A card pulled away during the read leaves the tag as it was.
            }
            finally
            {
                card.Disconnect(GemCard.DISCONNECT.Leave);
            }
        }

        void OnCardRemoved(object sender, GemCard.CardRemovedEventArgs args)
        {
            BackColor = SystemColors.Control;
        }

        private void EditSelectedUser_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Card events run only when Load found a reader.
            if (!string.IsNullOrEmpty(smartCardReader))
            {
                card.StopCardEvents();
            }
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSelectedUser));
            this.txtName = new System.Windows.Forms.TextBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.checkedListBoxGroups = new System.Windows.Forms.CheckedListBox();
            this.groupsLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.repeatPasswordLabel = new System.Windows.Forms.Label();
            this.txtRepeatPassword = new System.Windows.Forms.TextBox();
            this.codeLabel = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.tagLabel = new System.Windows.Forms.Label();
            this.txtTag = new System.Windows.Forms.TextBox();
            this.userHasToChangePasswdCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            this.txtName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName_KeyPress);
            this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
            // 
            // nameLabel
            // 
            resources.ApplyResources(this.nameLabel, "nameLabel");
            this.nameLabel.Name = "nameLabel";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // passwordLabel
            // 
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            this.txtDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDescription_KeyPress);
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.Name = "descriptionLabel";
            // 
            // checkedListBoxGroups
            // 
            this.checkedListBoxGroups.CheckOnClick = true;
            this.checkedListBoxGroups.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxGroups, "checkedListBoxGroups");
            this.checkedListBoxGroups.Name = "checkedListBoxGroups";
            this.checkedListBoxGroups.Click += new System.EventHandler(this.checkedListBoxGroups_Click);
            // 
            // groupsLabel
            // 
            resources.ApplyResources(this.groupsLabel, "groupsLabel");
            this.groupsLabel.Name = "groupsLabel";
            // 
            // repeatPasswordLabel
            // 
            resources.ApplyResources(this.repeatPasswordLabel, "repeatPasswordLabel");
            this.repeatPasswordLabel.Name = "repeatPasswordLabel";
            // 
            // txtRepeatPassword
            // 
            resources.ApplyResources(this.txtRepeatPassword, "txtRepeatPassword");
            this.txtRepeatPassword.Name = "txtRepeatPassword";
            this.txtRepeatPassword.TextChanged += new System.EventHandler(this.txtRepeatPassword_TextChanged);
            // 
            // codeLabel
            // 
            resources.ApplyResources(this.codeLabel, "codeLabel");
            this.codeLabel.Name = "codeLabel";
            // 
            // txtCode
            // 
            resources.ApplyResources(this.txtCode, "txtCode");
            this.txtCode.Name = "txtCode";
            this.txtCode.TextChanged += new System.EventHandler(this.txtCode_TextChanged);
            // 
            // tagLabel
            // 
            resources.ApplyResources(this.tagLabel, "tagLabel");
            this.tagLabel.Name = "tagLabel";
            // 
            // txtTag
            // 
            resources.ApplyResources(this.txtTag, "txtTag");
            this.txtTag.Name = "txtTag";
            // 
            // userHasToChangePasswdCheckBox
            // 
            resources.ApplyResources(this.userHasToChangePasswdCheckBox, "userHasToChangePasswdCheckBox");
            this.userHasToChangePasswdCheckBox.Name = "userHasToChangePasswdCheckBox";
            this.userHasToChangePasswdCheckBox.UseVisualStyleBackColor = true;
            // 
            // EditSelectedUser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.userHasToChangePasswdCheckBox);
            this.Controls.Add(this.tagLabel);
            this.Controls.Add(this.txtTag);
            this.Controls.Add(this.codeLabel);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.repeatPasswordLabel);
            this.Controls.Add(this.txtRepeatPassword);
            this.Controls.Add(this.groupsLabel);
            this.Controls.Add(this.checkedListBoxGroups);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "EditSelectedUser";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditSelectedUser_FormClosing);
            this.Load += new System.EventHandler(this.EditSelectedUser_Load);
            this.Shown += new System.EventHandler(this.EditSelectedUser_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
