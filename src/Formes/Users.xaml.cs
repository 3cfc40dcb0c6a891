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
        ProSale.ItemClass.UsersClas login = new ProSale.ItemClass.UsersClas();
        int l_Id = 0;
        public Users()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            login.selectAll(listView1);
        }

        private void b_Add_Click(object sender, RoutedEventArgs e)
        {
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
                login.Insert(tb_Name.Text.Trim(), tb_Password.Text.Trim(), cb_Group.Text.Trim());
                ProSale.BunifyClass.CustomSnackbar.ShowMessage("تمت الاضافة", System.Windows.Media.Brushes.Green);
                clear();
            }
        }

        private void b_Uupdate_Click(object sender, RoutedEventArgs e)
        {
            if (l_Id > 0)
            {
                login.UpdateItem(l_Id, tb_Name.Text.Trim(), tb_Password.Text.Trim(), cb_Group.Text.Trim());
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
                login.DeleteItem(l_Id);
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
            l_Id = 0;
            login.selectAll(listView1);
        }

        private void b_Clear_Click(object sender, RoutedEventArgs e)
        {
            clear();
        }

        private void listView1_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            if (listView1.SelectedItem != null)
            {
                // Cast the selected item to your class
                ProSale.ItemClass.UsersClas.log selectedSoftware =  listView1.SelectedItem as ProSale.ItemClass.UsersClas.log;
                l_Id = selectedSoftware.Id;
                tb_Name.Text = selectedSoftware.Username;
                tb_Password.Text = selectedSoftware.Password;
                cb_Group.Text = selectedSoftware.Role;
            }
        }
    }
}
