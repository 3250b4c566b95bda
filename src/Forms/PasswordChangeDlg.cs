/*
 * Asks the named user for a new password twice and saves it in the database that UsersDB points
 * at. OK stays disabled until both boxes hold the same non-empty text. On OK the password is
 * checked, the user is loaded by name, and the change is committed in a transaction before the
 * dialog closes with OK. Cancel or closing the window returns Cancel and writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NHibernate;

namespace SharedDatabase.Forms
{
    /// <summary>
    /// Asks for a new password when the old one has expired, and saves it in the users database.
    /// </summary>
    public class PasswordChangeDlg : Form
    {
        private readonly string userName;
        private Label passwordLabel;
        private Label repeatPasswordLabel;
        private TextBox txtPassword;
        private TextBox txtRepeatPassword;
        private Button okBtn;
        private Button cancelBtn;

        public PasswordChangeDlg(string userName)
        {
            this.userName = userName;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            passwordLabel = new Label { Location = new Point(12, 15), Size = new Size(120, 20), Text = Resources.Strings.Password };
            repeatPasswordLabel = new Label { Location = new Point(12, 45), Size = new Size(120, 20), Text = Resources.Strings.Repeat_password };
            txtPassword = new TextBox { Name = "txtPassword", Location = new Point(140, 12), Size = new Size(160, 20), UseSystemPasswordChar = true, TabIndex = 0 };
            txtRepeatPassword = new TextBox { Name = "txtRepeatPassword", Location = new Point(140, 42), Size = new Size(160, 20), UseSystemPasswordChar = true, TabIndex = 1 };
            okBtn = new Button { Name = "okBtn", Location = new Point(140, 80), Size = new Size(75, 25), Text = Resources.Strings.OkBtnText, TabIndex = 2, Enabled = false };
            cancelBtn = new Button { Name = "cancelBtn", Location = new Point(225, 80), Size = new Size(75, 25), Text = Resources.Strings.CancelBtnText, TabIndex = 3, DialogResult = DialogResult.Cancel };
            txtPassword.TextChanged += (s, e) => UpdateOKButton();
            txtRepeatPassword.TextChanged += (s, e) => UpdateOKButton();
            okBtn.Click += okBtn_Click;

            Text = userName + " - " + Resources.Strings.Password;
            ClientSize = new Size(314, 117);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = okBtn;
            CancelButton = cancelBtn;
            Controls.AddRange(new Control[] { passwordLabel, repeatPasswordLabel, txtPassword, txtRepeatPassword, okBtn, cancelBtn });
        }

        void UpdateOKButton()
        {
            // This runs on every text change in either box, so OK is enabled only while the two
            // texts match and are not empty.
            okBtn.Enabled = txtPassword.Text != string.Empty && txtPassword.Text == txtRepeatPassword.Text;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // A failed check shows the requirements text and keeps the dialog open for another
            // try.
            if (!Entities.User.IsPasswordMeetsRequirements(txtPassword.Text, out string explanation))
            {
                MessageBox.Show(Resources.Strings.Password_does_not_meet_requirements + Environment.NewLine + explanation, Resources.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (ISession session = UsersDB.CreateSession())
            {
                Entities.User user = session.QueryOver<Entities.User>().Where(x => x.UserName == userName).SingleOrDefault();
                // An unknown user name and a password that IsPasswordUsedInPast rejects get the
                // same message, without an explanation, and the dialog stays open.
                if (user == null || user.IsPasswordUsedInPast(txtPassword.Text))
                {
                    MessageBox.Show(Resources.Strings.Password_does_not_meet_requirements, Resources.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                ITransaction transaction = session.BeginTransaction();
                try
                {
                    user.SetPassword(txtPassword.Text);
                    session.SaveOrUpdate(user);
                    transaction.Commit();
                    // Setting DialogResult before Close makes ShowDialog return OK.
                    DialogResult = DialogResult.OK;
                    Close();
                }
                catch (Exception ex)
                {
                    // On any exception during the save, the transaction is rolled back and the
                    // dialog stays open so the user can try again.
                    transaction.Rollback();
                    MessageBox.Show(string.Format("{0}{1}{2}", Resources.Strings.Save_or_update_user_failed, Environment.NewLine, ex.Message), Resources.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
