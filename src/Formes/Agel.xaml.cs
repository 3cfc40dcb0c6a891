/*
 * Manages a list of records, each with a name, a phone number and an amount, through AgelClass,
 * which loads, inserts, updates, deletes and searches rows shown in listView1. The field l_ID is
 * the shared state. Selecting a row copies its values into the text boxes and stores its Id there.
 * Update and delete act only while it is non-zero, and clear() sets it back to zero. The amount
 * box accepts only typed digits and is redisplayed with thousands grouping.
 */
using ProSale.BunifyClass; 
using ProSale.ItemClass;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for Agel.xaml
    /// </summary>
    public partial class Agel : UserControl
    {
        AgelClass agel = new AgelClass();
        /// <summary>
        /// Captured once when the control is constructed, so every insert or update in the session
        /// sends this same date string.
        /// </summary>
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// Zero means no row is selected; a selected row's Id replaces it.
        /// </summary>
        int l_ID = 0;
        public Agel()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            agel.selectAllAgel(listView1);
        }

        private void tb_TotalAgel_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (decimal.TryParse(tb_TotalAgel.Text, out decimal total))
                {
                    // The "#,0" format groups thousands and rounds away any fraction. For example,
                    // 1234567 becomes 1,234,567 under a culture that uses comma grouping.
                    tb_TotalAgel.Text = total.ToString("#,0");
                    // Assigning Text moves the caret, so it is put back at the end to let typing
                    // continue.
                    tb_TotalAgel.SelectionStart = tb_TotalAgel.Text.Length;
                }
            }
            catch { }
        }

        private void b_Add_Click(object sender, RoutedEventArgs e)
        {
            if (tb_Name.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء حقل الاسم", Brushes.Red);
                return;
            }
            else if (tb_Phone.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء حقل الهاتف", Brushes.Red);
                return;
            }
            else if (tb_TotalAgel.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء حقل المبلغ", Brushes.Red);
                return;
            }
            // The amount is passed as the displayed text, including any group separators added by
            // the formatter.
            agel.InsertAgel(tb_Name.Text.Trim(), tb_Phone.Text.Trim(), tb_TotalAgel.Text.Trim(), today);
            agel.selectAllAgel(listView1);
            clear();
            CustomSnackbar.ShowMessage("تمت الاضافة", Brushes.Green);
            return;
        }

        private void b_Uupdate_Click(object sender, RoutedEventArgs e)
        {
            if (l_ID == 0)
            {
                CustomSnackbar.ShowMessage("الرجاء تحديد مادة", Brushes.Red);
                return;
            }
            // The same fields the add path requires may not be emptied by an update.
            if (tb_Name.Text == string.Empty || tb_Phone.Text == string.Empty || tb_TotalAgel.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء الحقول", Brushes.Red);
                return;
            }
            agel.UpdateItem(l_ID, tb_Name.Text.Trim(), tb_Phone.Text.Trim(), tb_TotalAgel.Text.Trim(), today);
            // Clearing the selection before the reload means the refreshed list starts with no
            // selected row and l_ID at zero.
            clear();
            agel.selectAllAgel(listView1);
            CustomSnackbar.ShowMessage("تم التعديل", Brushes.Green);
            return;
        }

        private void b_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (l_ID == 0)
            {
                CustomSnackbar.ShowMessage("الرجاء تحديد مادة", Brushes.Red);
                return;
            }
            agel.DeleteItem(l_ID);
            clear();
            agel.selectAllAgel(listView1);
            CustomSnackbar.ShowMessage("تم الحذف", Brushes.Green);
        }

        private void tb_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This fixed text is treated like an empty box, so the full list is shown instead of a
            // search for it.
            if (tb_Search.Text == string.Empty || tb_Search.Text == "بحث")
            {
                agel.selectAllAgel(listView1);
                return;
            }
            agel.SearchItems(tb_Search.Text.Trim(), listView1);
        }

        public void clear()
        {
            tb_Name.Text = string.Empty;
            tb_Phone.Text = string.Empty;
            tb_TotalAgel.Text = string.Empty;
            // Setting this raises SelectionChanged with a null item, which that handler skips, so
            // the emptied fields are not refilled.
            listView1.SelectedItem = null;
            if (l_ID > 0)
            {
                l_ID = 0;
            }
        }

        private void b_Clear_Click(object sender, RoutedEventArgs e)
        {
            clear();
        }

        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selection is null after clear() and can also be null after a reload, and then
            // nothing is copied.
            if (listView1.SelectedItem != null)
            {
                // Assumes every row is an AgelClass.Agel; any other item type would make it null.
                var selected = listView1.SelectedItem as AgelClass.Agel;
                l_ID = selected.Id;
                tb_Name.Text = selected.NameAgel;
                tb_Phone.Text = selected.PhoneAgel;
                tb_TotalAgel.Text = selected.TotalPriceAgel;
            }
        }

        private void tb_TotalAgel_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // PreviewTextInput runs before the text reaches the box. Marking any non-digit input
            // as handled blocks characters such as "." or "-", so only whole numbers can be typed.
            var regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
