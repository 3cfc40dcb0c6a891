/*
 * Manages user accounts on one screen. A list view shows all users, and selecting a row loads its
 * id, name, password and role into the editing fields. The add, update, delete and clear buttons
 * pass those fields to the UsersClas helper. l_Id is the only state linking a list selection to
 * update and delete. clear() resets it and reloads the list, so each completed action ends with
 * empty fields and a refreshed list.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ProSale.BunifyClass;
using static ProSale.ItemClass.UsersClas;

namespace ProSale.Formes
{
    /// <summary>
    /// Logique d'interaction pour Users.xaml
    /// </summary>
    public partial class Users : UserControl
    {
        /// <summary>
        /// Helper that runs the insert, update, delete and list-filling calls; one instance is kept
        /// for the control's lifetime.
        /// </summary>
        ProSale.ItemClass.UsersClas users = new ProSale.ItemClass.UsersClas();
        /// <summary>
        /// Id of the user loaded from the list; 0 means no row is selected, and update and delete
        /// test l_Id &gt; 0.
        /// </summary>
        int l_Id = 0;
        public Users()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills listView1 with all users when the control loads.
            users.selectAll(listView1);
        }

        private void b_Add_Click(object sender, RoutedEventArgs e)
        {
            // The required fields are checked in order, and the first empty one shows the red
            // message and stops the insert.
            if (tb_Name.Text == string.Empty)
            {
                ProSale.BunifyClass.CustomSnackbar.ShowMessage("الرجاء ملاء الحقل", System.Windows.Media.Brushes.Red);
                return;
            }
            else if (tb_Password.Text == string.Empty)
            {
                ProSale.BunifyClass.CustomSnackbar.ShowMessage("الرجاء ملاء الحقل", System.Windows.Media.Brushes.Red);
                return;
            }
            else if (cb_Group.Text == string.Empty)
            {
                ProSale.BunifyClass.CustomSnackbar.ShowMessage("الرجاء ملاء الحقل", System.Windows.Media.Brushes.Red);
                return;
            }
            else
            {
                // Values are trimmed before saving; clear() then empties the form and reloads the
                // list so the new user appears.
                users.Insert(tb_Name.Text.Trim(), tb_Password.Text.Trim(), cb_Group.Text.Trim());
                ProSale.BunifyClass.CustomSnackbar.ShowMessage("تمت الاضافة", System.Windows.Media.Brushes.Green);
                clear();
            }
        }

        private void b_Uupdate_Click(object sender, RoutedEventArgs e)
        {
            // Update needs a row chosen in the list and overwrites that user with the current
            // field values.
            if (l_Id > 0)
            {
                users.UpdateItem(l_Id, tb_Name.Text.Trim(), tb_Password.Text.Trim(), cb_Group.Text.Trim());
                ProSale.BunifyClass.CustomSnackbar.ShowMessage("تم تعديل", System.Windows.Media.Brushes.Green);
                clear();
            }
            else
            {
                ProSale.BunifyClass.CustomSnackbar.ShowMessage("الرجاء تحديد الحقل", System.Windows.Media.Brushes.Red);
                return;
            }
        }

        private void b_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (l_Id > 0)
            {
                // Removes the selected user by id; clear() then refreshes the list and drops the
                // stale id.
                users.DeleteItem(l_Id);
                clear();
            }
            else
            {
                ProSale.BunifyClass.CustomSnackbar.ShowMessage("الرجاء تحديد الحقل", System.Windows.Media.Brushes.Red);
                return;
            }
        }
        public void clear()
        {
            tb_Name.Text = string.Empty;
            tb_Password.Text = string.Empty;
            cb_Group.Text = string.Empty;
            // After this reset, a later update or delete needs a new selection from the list.
            l_Id = 0;
            users.selectAll(listView1);
        }

        private void b_Clear_Click(object sender, RoutedEventArgs e)
        {
            clear();
        }

        private void listView1_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // The event also fires when the selection is removed, so a null SelectedItem is
            // skipped and the fields keep their values.
            if (listView1.SelectedItem != null)
            {
                // Cast the selected item to your class
                ProSale.ItemClass.UsersClas.User selectedUser =  listView1.SelectedItem as ProSale.ItemClass.UsersClas.User;
                // Storing the id here is what lets the update and delete buttons act on this user.
                l_Id = selectedUser.Id;
                tb_Name.Text = selectedUser.Username;
                tb_Password.Text = selectedUser.Password;
                cb_Group.Text = selectedUser.Role;
            }
        }
    }
}
