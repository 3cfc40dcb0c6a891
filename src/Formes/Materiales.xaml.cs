/*
 * Runs a form for editing materials. The list view shows all records, and selecting a row copies
 * its fields into the text boxes and stores its id in l_Id. The add, update and delete buttons
 * send those fields to MaterialesClass, then cleaer resets the form and reloads the list. l_Id
 * links selection to update and delete, and "0" means no row is selected. Groupp fills the group
 * combo box, and one Groub window at a time can be opened to add groups.
 */
using ProSale.BunifyClass;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ProSale.Formes
{
    public partial class Materiales : UserControl
    {
        ItemClass.MaterialesClass ma = new ItemClass.MaterialesClass();
        ItemClass.Groupp gr = new ItemClass.Groupp();
        /// <summary>
        /// Id of the row picked in listView1, kept as text. "0" marks no selection and is restored
        /// by cleaer, so update and delete refuse to act until a row is selected again.
        /// </summary>
        string l_Id = "0";
        /// <summary>
        /// Taken once when the control is built, so every insert and update during its lifetime
        /// carries that day's date in yyyy-MM-dd form, even after midnight.
        /// </summary>
        string datetime = DateTime.Now.ToString("yyyy-MM-dd");
        Random rnd = new Random();
        string IdHeade;
        /// <summary>
        /// Holds the open group window, if any, so lbl_AddGroup_MouseDown reuses it instead of
        /// opening a second one.
        /// </summary>
        Groub groupWindow;
        public Materiales()
        {
            InitializeComponent();
        }
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Matches any non-digit character, so typed "-", "." or letters are blocked. Setting
            // Handled stops that input from reaching the box.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }
        /// <summary>
        /// Resets every input, reloads the full list and forgets the selected id. It runs after
        /// each add, update and delete, so the list shows the result of the change.
        /// </summary>
        public void cleaer()
        {
            tb_Barcod.Text = string.Empty;
            tb_NameItem.Text = string.Empty;
            tb_q.Text = string.Empty;
            tb_Minimum.Text = string.Empty;
            tb_Sale.Text = string.Empty;
            tb_Bay.Text = string.Empty;
            cb_Group.Text = string.Empty;
            ma.selectAll(listView1);
            l_Id = "0";
        }

        /// <summary>
        /// Builds a barcode of exactly 11 characters, each an independent digit from 0 to 9, so
        /// leading zeros are possible, e.g. "04719263580".
        /// </summary>
        public string Generate11Digits()
        {
            string result = "";
            for (int i = 0; i < 11; i++)
            {
                result += rnd.Next(0, 10).ToString();
            }
            return result;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            ma.selectAll(listView1);
            // Fills the group combo box. The same call repeats on mouse down to pick up groups
            // added later.
            gr.SelectAllComboBox(cb_Group);
        }
        private void b_Add_Click(object sender, RoutedEventArgs e)
        {

            // Fields are checked in order, and the first empty one shows the same red message.
            // Only text that is exactly empty fails, so a field of spaces passes and reaches
            // Insert as an empty string after trimming.
            if (tb_Barcod.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء الحقول", Brushes.Red);
            }
            else if (tb_NameItem.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء الحقول", Brushes.Red);
            }
            else if (tb_q.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء الحقول", Brushes.Red);
            }
            else if (tb_Minimum.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء الحقول", Brushes.Red);
            }
            else if (tb_Sale.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء الحقول", Brushes.Red);
            }
            else if (tb_Bay.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء الحقول", Brushes.Red);
            }
            else if (cb_Group.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء الحقول", Brushes.Red);
            }

            else
            {

                // Every value is trimmed except the group name, and the date is the one fixed at
                // construction.
                ma.Insert(tb_Barcod.Text.Trim(), tb_NameItem.Text.Trim(), tb_q.Text.Trim(), tb_Minimum.Text.Trim(), tb_Sale.Text.Trim(), tb_Bay.Text.Trim(),cb_Group.Text,datetime, false);
                cleaer();
            }

        }
        private void b_Uupdate_Click(object sender, RoutedEventArgs e)
        {
            // Update needs a selected row and a group. Unlike b_Add_Click, it does not check the
            // other fields and sends them trimmed even when empty.
            if (int.Parse(l_Id) == 0 || string.IsNullOrEmpty(l_Id))
            {
                CustomSnackbar.ShowMessage("الرجاء تحديد مادة", Brushes.Red);
            }
            else if (cb_Group.Text == string.Empty)
            {
                CustomSnackbar.ShowMessage("الرجاء ملاء حقل المجموعة", Brushes.Red);
            }
            else
            {

                ma.UpdateItem(int.Parse(l_Id), tb_Barcod.Text.Trim(), tb_NameItem.Text.Trim(), tb_q.Text.Trim(), tb_Minimum.Text.Trim(), tb_Sale.Text.Trim(), tb_Bay.Text.Trim(), cb_Group.Text, datetime);
                // cleaer runs before the success message, so the list is already reloaded when the
                // message shows.
                cleaer();
                CustomSnackbar.ShowMessage("تم التعديل", Brushes.Green);
            }
        }

        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Reloading the list in cleaer can clear the selection and raise this event with no
            // item, which this check ignores.
            if (listView1.SelectedItem != null)
            {
                // The row's properties are resolved at run time through dynamic binding, so a
                // property the row lacks throws when the row is selected.
                dynamic SelectedItem = listView1.SelectedItem;
                l_Id = SelectedItem.Id.ToString();
                tb_Barcod.Text = SelectedItem.Barcod;
                tb_NameItem.Text = SelectedItem.NameItem;
                tb_q.Text = SelectedItem.Quoantity;
                tb_Minimum.Text = SelectedItem.Limty;
                tb_Sale.Text = SelectedItem.Sale;
                tb_Bay.Text = SelectedItem.Bay;
                cb_Group.Text = SelectedItem.Gruop;
            }
        }

        private void b_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the selected row at once, with no confirmation step, then resets the form.
            if (int.Parse(l_Id) == 0)
            {
                CustomSnackbar.ShowMessage("الرجاء تحديد مادة", Brushes.Red);
            }
            else
            {
                ma.DeleteItem(int.Parse(l_Id));
                cleaer();
                CustomSnackbar.ShowMessage("تم الحذف", Brushes.Green);
            }
        }

        private void b_Clear_Click(object sender, RoutedEventArgs e)
        {
            cleaer();
        }

        private void lbl_GenerateBarcod_MouseDown(object sender, MouseButtonEventArgs e)
        {
            tb_Barcod.Text = string.Empty;
            tb_Barcod.Text = Generate11Digits();
        }

        private void cb_Group_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

           
        }

        private void lbl_AddGroup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A new window is created only when none is kept or the kept one is not loaded.
            // Otherwise the existing window is restored from minimized and brought to the front.
            if (groupWindow == null || !groupWindow.IsLoaded)
            {
                groupWindow = new Groub();

                // Clearing the field on close lets the next click create a new window.
                groupWindow.Closed += (s, args) => groupWindow = null;
                groupWindow.Show();

            }
            else
            {
                if (groupWindow.WindowState == WindowState.Minimized)
                {
                    groupWindow.WindowState = WindowState.Normal;
                }
                groupWindow.Activate();
            }
        }

        private void tb_Search_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // An empty box, or the one fixed string compared here, reloads all rows. Any other
            // text goes to SearchItems on each keystroke.
            if (tb_Search.Text == string.Empty || tb_Search.Text == "بحث")
            {
                ma.selectAll(listView1);
            }
            else
            {
                ma.SearchItems(tb_Search.Text, listView1);
            }
        }

        /// <summary>
        /// Reformats the buy price as a whole number with group separators for the current culture,
        /// e.g. 12345 becomes "12,345". Setting Text raises this event again, and the formatted
        /// text parses back to the same value. Moving the caret to the end lets typing continue
        /// after the last digit.
        /// </summary>
        private void tb_Bay_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (decimal.TryParse(tb_Bay.Text, out decimal value))
                {
                    // The "#,0" format rounds away any fractional part, so a decimal point typed
                    // here does not stay.
                    tb_Bay.Text = value.ToString("#,0");
                    tb_Bay.SelectionStart = tb_Bay.Text.Length;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same formatting as tb_Bay_TextChanged, applied to the sale price.
        /// </summary>
        private void tb_Sale_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (decimal.TryParse(tb_Sale.Text, out decimal value))
                {
                    tb_Sale.Text = value.ToString("#,0");
                    tb_Sale.SelectionStart = tb_Sale.Text.Length;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Re-reads the groups on each click, so groups added in the Groub window appear without
        /// reloading the control.
        /// </summary>
        private void cb_Group_MouseDown(object sender, MouseButtonEventArgs e)
        {
           gr.SelectAllComboBox(cb_Group);
        }



        /// <summary>
        /// Enter moves focus through barcode, name, quantity, minimum, sale price and buy price, in
        /// that order.
        /// </summary>
        private void tb_Barcod_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                tb_NameItem.Focus();
            }
        }

        private void tb_NameItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                tb_q.Focus();
            }
        }

        private void tb_q_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                tb_Minimum.Focus();
            }
        }

        private void tb_Minimum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                tb_Sale.Focus();
            }
        }

        private void tb_Sale_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                tb_Bay.Focus();
            }
        }

        /// <summary>
        /// Enter in the buy price box does nothing, so the focus chain ends here.
        /// </summary>
        private void tb_Bay_KeyDown(object sender, KeyEventArgs e)
        {
         
        }

        /// <summary>
        /// Same refresh as the other cb_Group_MouseDown, but this overload takes the more general
        /// MouseEventArgs.
        /// </summary>
        private void cb_Group_MouseDown(object sender, MouseEventArgs e)
        {
            gr.SelectAllComboBox(cb_Group);
        }

        private void lbl_AddGroup_MouseEnter(object sender, MouseEventArgs e)
        {
           

        }
      
    }
}
