/*
 * Manages the list of groups: Groupp reads and writes them and refills listView1, and tb_Group
 * holds the name being edited. Picking a row copies its Id into l_Id and its name into the box.
 * Update and delete need a nonzero l_Id. After each change the list is reloaded, the box cleared
 * and the selection reset.
 */
using ProSale.ItemClass;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for Groub.xaml
    /// </summary>
    public partial class Groub : Window
    {
        Groupp data = new Groupp();
        /// <summary>
        /// Id of the picked group; 0 means none is picked, which is what update and delete test
        /// for.
        /// </summary>
        int l_Id = 0;
        public Groub()

        {
            InitializeComponent();
 
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the list when the window loads, so there are rows to select from the start.
            data.selectAllGroupsToListView(listView1);
        }

        private void b_Add_Click(object sender, RoutedEventArgs e)
        {
            // A box that is empty or holds only spaces is rejected, since the name is trimmed.
            if (tb_Group.Text.Trim() == string.Empty)
            {
                BunifyClass.CustomSnackbar.ShowMessage("يرجى إدخال اسم المجموعة", Brushes.Red);
            }
            else
            {
                data.InsertGroup(tb_Group.Text.Trim());
                data.selectAllGroupsToListView(listView1);
                tb_Group.Text = string.Empty;
                // As after update and delete, no group stays picked after an add.
                l_Id = 0;
                listView1.SelectedItem = null;
                BunifyClass.CustomSnackbar.ShowMessage("تمت الاضافة", Brushes.Green);
            }
        }

        private void b_Uupdate_Click(object sender, RoutedEventArgs e)
        {
            // l_Id is set only by a selection, so an update without a picked row stops here.
            if (l_Id == 0)
            {
                BunifyClass.CustomSnackbar.ShowMessage("الرجاء تحديد مجموعة", Brushes.Red);
            }
            else
            {
                data.UpdateGroup(l_Id, tb_Group.Text.Trim());
                data.selectAllGroupsToListView(listView1);
                tb_Group.Text = string.Empty;
                l_Id = 0;
                // Clearing the selection raises SelectionChanged, but with a null item that
                // handler leaves l_Id at the 0 just set.
                listView1.SelectedItem = null;
                BunifyClass.CustomSnackbar.ShowMessage("تم تعديل", Brushes.Green);
            }
        }

        private void b_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (l_Id == 0)
            {
                BunifyClass.CustomSnackbar.ShowMessage("الرجاء اختيار مجموعة لحذفها", Brushes.Red);
            }
            else
            {
                // DeleteGroup looks the group up by its name, unlike UpdateGroup which takes the id.
                data.DeleteGroup((listView1.SelectedItem as Groupp.Group)?.NameGroup);
                data.selectAllGroupsToListView(listView1);
                tb_Group.Text = string.Empty;
                l_Id = 0;
                listView1.SelectedItem = null;
                BunifyClass.CustomSnackbar.ShowMessage("تم الحذف", Brushes.Green);
            }
        }

        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared in code, so l_Id and the box are
            // left alone then.
            if (listView1.SelectedItem != null)
            {
                // dynamic reads Id and NameGroup at run time from whatever item the list holds.
                dynamic selected = listView1.SelectedItem;
                l_Id = selected.Id;
                tb_Group.Text = selected.NameGroup;
            }
        }

        private void b_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Also reloads the list from Groupp, so Clear refreshes the rows as well as resetting
            // the form.
            data.selectAllGroupsToListView(listView1);
            tb_Group.Text = string.Empty;
            l_Id = 0;
            listView1.SelectedItem = null;
        }
    }
}
