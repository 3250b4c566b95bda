/*
 * A Windows Forms dialog that lists users with their group memberships from an NHibernate session
 * and lets the operator add, edit and delete them, or replace the local user database with a copy
 * of a remote one. The constructor loads groups and users into two fields. The Load handler builds
 * the columns and calls ListUsers, which rebuilds the list view from those fields. Add, edit,
 * delete and a successful copy each end by calling ListUsers again. The session passed in is
 * shared with the edit dialog and is replaced by a new local session after a successful copy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using NHibernate;
using Common;
using Common.Forms;
using SharedDatabase.Entities;

namespace SharedDatabase.Forms
{
    public partial class UserManagementDlg : Form
    {
        /// <summary>
        /// Holds only groups with GID 0 to 9, in GID order, keeping the first group found for each
        /// GID; it drives the Groups column and is passed to the editor.
        /// </summary>
        private IList<Group> displayedGroups;
        public string TitleExtension;
        private ISession session;
        /// <summary>
        /// Column indexes follow the order in which UserManagementDlg_Load adds the columns: 1 is
        /// the user code taken from User.Number and 2 is the full name.
        /// </summary>
        private const int UserNumberColumn = 1;
        private const int NameSurnameColumn = 2;
        private bool showExtensions;
        private IList<User> listOfUsers;

        /// <summary>
        /// Index of the selected item, or -1 when nothing is selected.
        /// </summary>
        private int lastSelectedIndex;
        private MySortOrder sortOrder = MySortOrder.Ascending;
        /// <summary>
        /// -1 means no column has been sorted yet, so the first click on any column counts as a new
        /// column and starts ascending.
        /// </summary>
        private int sortColumn = -1;

        public UserManagementDlg(ISession session, bool showLocalExtensions)
        {
            InitializeComponent();
            this.session = session;
            showExtensions = showLocalExtensions;
            // The button is only made visible here; otherwise it keeps the visibility given by the
            // designer resources.
            if (showLocalExtensions)
                copyFromRemoteButton.Visible = true;
            // Loading here fills both lists before the Load event calls ListUsers.
            LoadGroupsAndUsers();
        }

        /// <summary>
        /// Reads the displayed groups and the listed users from the dialog's session.
        /// </summary>
        private void LoadGroupsAndUsers()
        {
            try
            {
                IList<Group> groups = session.QueryOver<Group>().List();
                // Each group goes into the slot of its GID, so reading the array in index order
                // sorts by GID. For example, GIDs 3, 0, 3 and 12 fill slot 0 and slot 3 with the
                // first GID 3 group, drop the second GID 3 group and 12, and display in the order
                // 0, 3.
                Group[] sortedGroups = new Group[10];

                foreach (Group group in groups)
                {
                    if ((int)group.GID >= 0 && (int)group.GID < 10)
                    {
                        if (sortedGroups[(int)group.GID] == null)
                        {
                            sortedGroups[(int)group.GID] = group;
                        }
                    }
                }

                displayedGroups = new List<Group>();
                foreach (Group group in sortedGroups)
                {
                    if (group != null)
                        displayedGroups.Add(group);
                }
                listOfUsers = session.QueryOver<User>().List();
            }
            catch (System.Exception)
            {
                // A failed query is swallowed. A list never assigned becomes empty so ListUsers
                // can still run, while a list kept from an earlier load stays as it was.
                if (displayedGroups == null)
                    displayedGroups = new List<Group>();

                if (listOfUsers == null)
                    listOfUsers = new List<User>();
            }
        }

        private void UserManagementDlg_Load(object sender, EventArgs e)
        {
            // Set dialog title to specific format
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            string versionNumber = String.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
            // TitleExtension must be set before the form loads to appear after a colon in the
            // title.
            Text = String.Format(String.IsNullOrEmpty(TitleExtension) ? "{0} ver.{1}" : "{0} ver.{1} : {2}", Resources.Strings.User_Management, versionNumber, TitleExtension);

            addButton.Text = Resources.Strings.AddBtnText;
            editButton.Text = Resources.Strings.EditBtnText;
            deleteButton.Text = Resources.Strings.RemoveBtnText;
            closeButton.Text = Resources.Strings.CloseBtnText;

            //setup listview
            listViewUsers.Columns.Add(Resources.Strings.User_name, 100);
            // The order of these calls fixes the indexes used by UserNumberColumn and
            // NameSurnameColumn.
            listViewUsers.Columns.Add(Resources.Strings.User_code, 70);
            listViewUsers.Columns.Add(Resources.Strings.Full_name, 150);
            listViewUsers.Columns.Add(Resources.Strings.Tag, 110);
            listViewUsers.Columns.Add(Resources.Strings.Groups, 370);

            ListUsers();
        }

        public void ListUsers()
        {
            listViewUsers.Items.Clear();
            foreach (User user in listOfUsers)
            {
                ListViewItem item = new ListViewItem(user.UserName);
                // Edit and delete read the User back from Tag.
                item.Tag = user;
                item.SubItems.Add(user.Number.ToString());
                item.SubItems.Add(user.FullName);
                item.SubItems.Add(String.IsNullOrEmpty(user.Tag) ? String.Empty : user.Tag);
                string groupList = String.Empty;
                // Names follow displayedGroups order, so a member of GIDs 4 and 1 shows "name of
                // 1, name of 4". Memberships in groups outside GID 0 to 9 are not listed.
                foreach (Group group in displayedGroups)
                {
                    if (user.IsMemberOf(group.GID))
                    {
                        if (!String.IsNullOrEmpty(groupList))
                            groupList += ", ";
                        groupList += group.Gid2Str();
                    }
                }
                item.SubItems.Add(groupList);
                listViewUsers.Items.Add(item);
            }
            listViewUsers.Refresh();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void RefreshButtonStates()
        {
            // MultiSelect is off in the designer, so at most one item can be selected.
            editButton.Enabled = (listViewUsers.SelectedItems.Count > 0);
            deleteButton.Enabled = (listViewUsers.SelectedItems.Count > 0);
        }

        private void listViewUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshButtonStates();
            if (listViewUsers.SelectedItems.Count > 0)
            {
                lastSelectedIndex = listViewUsers.SelectedItems[0].Index;
            }
            else
            {
                lastSelectedIndex = -1;
            }
        }

        private void listViewUsers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the sorted column again changes its order, while clicking another column
            // resets the order to ascending.
            if (e.Column == sortColumn)
            {
                //for columns which are convertible to names of groups
                if (e.Column == NameSurnameColumn)
                {
                    // The full-name column steps through each MySortOrder value up to
                    // LastGroupToNameAlias and then wraps to Ascending.
                    ++sortOrder;
                    if (sortOrder > MySortOrder.LastGroupToNameAlias)
                        sortOrder = MySortOrder.Ascending;
                }
                else
                {
                    sortOrder = (sortOrder == MySortOrder.Ascending) ? MySortOrder.Descending : MySortOrder.Ascending;
                }
            }
            else
            {
                sortColumn = e.Column;
                sortOrder = MySortOrder.Ascending;
            }

            // User codes sort as numbers, so 10 comes after 9 rather than before 2. The full-name
            // column uses its own comparer, and every other column is sorted as text.
            if (sortColumn == UserNumberColumn)
                listViewUsers.ListViewItemSorter = new LviIntColumnComparer(sortColumn, sortOrder);
            else if (sortColumn == NameSurnameColumn)
                listViewUsers.ListViewItemSorter = new LviNameSurnameColumnComparer(sortColumn, sortOrder);
            else
                listViewUsers.ListViewItemSorter = new LviTextColumnComparer(sortColumn, sortOrder);
            listViewUsers.SetSortIcon(sortColumn, sortOrder);
            listViewUsers.Sort();
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            // The editor works on the shared session and on the User object held in Tag. The list
            // is rebuilt whatever the editor returns, so changes made to that object show up.
            if (listViewUsers.SelectedItems.Count == 1 && listViewUsers.SelectedItems[0].Tag is User)
            {
                using (EditSelectedUser editor = new EditSelectedUser(session, listViewUsers.SelectedItems[0].Tag as User, displayedGroups))
                    editor.ShowDialog();
                ListUsers();
            }
        }

        private void listViewUsers_DoubleClick(object sender, EventArgs e)
        {
            // Reuses the edit path, including its selection check.
            editButton_Click(sender, e);
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            User newUser = new User();
            DialogResult result;
            using (EditSelectedUser editor = new EditSelectedUser(session, newUser, displayedGroups))
                result = editor.ShowDialog();
            // The new user joins the in-memory list only on OK. This method writes nothing to the
            // database itself.
            if (result == DialogResult.OK)
            {
                listOfUsers.Add(newUser);
            }
            ListUsers();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (listViewUsers.SelectedItems.Count == 1 && listViewUsers.SelectedItems[0].Tag is User)
            {
                User selectedUser = listViewUsers.SelectedItems[0].Tag as User;
                // The user is reloaded by Id in the dialog's session, deleted and flushed at once
                // without a transaction. The Tag object is then removed from the in-memory list.
                User user = session.Get<User>(selectedUser.Id);
                session.Delete(user);
                session.Flush();
                listOfUsers.Remove(selectedUser);
                ListUsers();
            }
        }

        private void copyFromRemoteButton_Click(object sender, EventArgs e)
        {
            // Both the remote and the local connection settings are required before anything is
            // touched.
            if (Common.CurrentUser.RemoteUsersDB == null || String.IsNullOrEmpty(Common.CurrentUser.RemoteUsersDB.ConnectionString) ||
                Common.CurrentUser.LocalUsersDB == null || String.IsNullOrEmpty(Common.CurrentUser.LocalUsersDB.ConnectionString))
            {
                MessageBox.Show(Resources.Strings.No_remote_database_of_users, Resources.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Confirmation is asked because the copy deletes every local user and group.
            if (MessageBox.Show(Resources.Strings.Are_you_sure, Resources.Strings.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;

            ITransaction t = null;
            ISession remoteSession = null;
            ISession localSession = null;
            try
            {
                // UsersDB holds static settings, so each session must be created right after its
                // own settings are assigned. UsersDB keeps whichever settings were assigned last.
                UsersDB.DbType = Common.CurrentUser.RemoteUsersDB.DbType;
                UsersDB.ConnectionString = Common.CurrentUser.RemoteUsersDB.ConnectionString;
                remoteSession = UsersDB.CreateSession();
                IList<User> listOfRemoteUsers = remoteSession.QueryOver<User>().List();
                IList<Group> listOfRemoteGroups = remoteSession.QueryOver<Group>().List();

                UsersDB.DbType = Common.CurrentUser.LocalUsersDB.DbType;
                UsersDB.ConnectionString = Common.CurrentUser.LocalUsersDB.ConnectionString;
                localSession = UsersDB.CreateSession();
                // All local deletes and inserts run in this one transaction, so a failure rolls
                // them all back.
                t = localSession.BeginTransaction();

                IList<User> localListOfUsers = localSession.QueryOver<User>().List();
                foreach (User user in localListOfUsers)
                    localSession.Delete(user);

                IList<Group> listOfLocalGroups = localSession.QueryOver<Group>().List();
                foreach (Group group in listOfLocalGroups)
                    localSession.Delete(group);

                IList<Group> listOfMergedGroups = new List<Group>();

                // Each remote group is recreated once, and its members get that copy instead of the
                // group object loaded by the remote session.
                foreach (Group remoteGroup in listOfRemoteGroups)
                {
                    // Only GID and AccessFlags are copied into the new group. listOfMergedGroups
                    // keeps the same positions as listOfRemoteGroups.
                    Group mergedGroup = new Group(remoteGroup.GID) { AccessFlags = remoteGroup.AccessFlags };
                    listOfMergedGroups.Add(mergedGroup);
                    localSession.SaveOrUpdate(mergedGroup);
                }

                foreach (User remoteUser in listOfRemoteUsers)
                {
                    User mergedUser = (User) remoteUser.Clone();
                    foreach (Group ug in remoteUser.Groups)
                    {
                        // Memberships are remapped by position: the remote group at index i
                        // becomes the merged group at index i. A group missing from
                        // listOfRemoteGroups gives IndexOf -1, the indexer throws, and the whole
                        // copy is rolled back.
                        mergedUser.AddGroup(listOfMergedGroups[listOfRemoteGroups.IndexOf(ug)]);
                    }
                    localSession.SaveOrUpdate(mergedUser);
                }

                t.Commit();

                localSession.Flush();
                // The dialog now shows, and goes on editing, the copied users and groups in the
                // session that saved them, instead of those loaded at startup.
                session = localSession;
                LoadGroupsAndUsers();
                ListUsers();
                // The count reported is the number of remote users read.
                MessageBox.Show(String.Format(Resources.Strings.N_users_copied, listOfRemoteUsers.Count), Resources.Strings.Confirmation, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                if (t != null)
                    t.Rollback();
                // localSession becomes the dialog's session only after commit and flush succeed,
                // so it is disposed only if the failure came before that point.
                if (localSession != null && localSession != session)
                    localSession.Dispose();
                MessageBox.Show(Resources.Strings.Copying_remote_users_failed, Resources.Strings.Confirmation, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // The remote session only served as a source and is disposed on both success and
                // failure.
                if (remoteSession != null)
                    remoteSession.Dispose();
            }
        }
    }
    //end of class UserManagementDlg
}
