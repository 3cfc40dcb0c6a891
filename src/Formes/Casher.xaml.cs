using ProSale.BunifyClass;
using ProSale.ItemClass;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for Casher.xaml: the sale screen. The invoice lines are the ucInvoiceItem
    /// children of sp_Invoice, which the receipts print.
    /// </summary>
    public partial class Casher : UserControl
    {
        /// <summary>
        /// Last created cashier, through which ucPaymentPage completes the sale.
        /// </summary>
        public static Casher Instance;
        MaterialesClass materiales = new MaterialesClass();
        Groupp groupp = new Groupp();
        BayGoodes bay = new BayGoodes();
        Typ typ = new Typ();
        ucInvoiceItem selectedItem;

        public Casher()
        {
            InitializeComponent();
            Instance = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            materiales.SelectAllButtonBay(wp_Items, ItemsButton_Click);
            // SelectAllGroup adds to the panel without clearing it.
            sp_Groups.Children.Clear();
            groupp.SelectAllGroup(sp_Groups, GroupButton_Click);
            RefreshTotal();
            tb_Barcode.Focus();
        }

        /// <summary>
        /// Focus given to the screen itself, as Home and ucPaymentPage give it, goes on to the
        /// barcode box.
        /// </summary>
        private void UserControl_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus == this)
            {
                tb_Barcode.Focus();
            }
        }

        private void b_AllItems_Click(object sender, RoutedEventArgs e)
        {
            materiales.SelectAllButtonBay(wp_Items, ItemsButton_Click);
            tb_Barcode.Focus();
        }

        private void GroupButton_Click(object sender, RoutedEventArgs e)
        {
            materiales.SelectButtonGruop(wp_Items, ItemsButton_Click, ((Button)sender).Content.ToString());
            tb_Barcode.Focus();
        }

        private void tb_Barcode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (tb_Barcode.Text == string.Empty)
            {
                materiales.SelectAllButtonBay(wp_Items, ItemsButton_Click);
            }
            else
            {
                materiales.SearchItem(tb_Barcode.Text, wp_Items, ItemsButton_Click);
            }
        }

        /// <summary>
        /// A barcode scanner types the digits and then Enter: the one item shown is added.
        /// </summary>
        private void tb_Barcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter) return;
            if (wp_Items.Children.Count == 1)
            {
                ItemsButton_Click(wp_Items.Children[0], null);
            }
            tb_Barcode.Text = string.Empty;
        }

        /// <summary>
        /// The button's Tag is the item's Id. An item already on the invoice goes up by one.
        /// </summary>
        private void ItemsButton_Click(object sender, RoutedEventArgs e)
        {
            var item = materiales.GetItemById((int)((Button)sender).Tag);
            if (item != null)
            {
                string id = item.Id.ToString();
                ucInvoiceItem line = sp_Invoice.Children.OfType<ucInvoiceItem>().FirstOrDefault(x => x.ItemID == id);
                if (line != null)
                {
                    line.UpdateData(line.l_Name.Text, line.Price, line.Qty + 1, line.BayPrice);
                }
                else
                {
                    double.TryParse(item.Sale, out double sale);
                    double.TryParse(item.Bay, out double buy);
                    line = new ucInvoiceItem { ItemID = id };
                    line.UpdateData(item.NameItem, sale, 1, buy);
                    sp_Invoice.Children.Add(line);
                }
                RefreshTotal();
            }
            tb_Barcode.Focus();
        }

        private void RefreshTotal()
        {
            double total = sp_Invoice.Children.OfType<ucInvoiceItem>().Sum(x => x.Price * x.Qty);
            l_TotalCasher.Content = total.ToString("#,0");
            l_IdHead.Text = bay.GetNextId().ToString();
        }

        public void SelectItem(ucInvoiceItem item)
        {
            foreach (ucInvoiceItem line in sp_Invoice.Children.OfType<ucInvoiceItem>())
            {
                line.BorderBrush = Brushes.DodgerBlue;
                line.BorderThickness = new Thickness(line == item ? 2 : 0);
            }
            selectedItem = item;
            tb_Quantity.Text = item.Qty.ToString();
        }

        private void SetQuantity()
        {
            if (selectedItem == null)
            {
                CustomSnackbar.ShowMessage("الرجاء تحديد مادة", Brushes.Red);
            }
            else if (!double.TryParse(tb_Quantity.Text, out double qty) || qty <= 0)
            {
                CustomSnackbar.ShowMessage("الرجاء إدخال كمية صحيحة", Brushes.Red);
            }
            else
            {
                selectedItem.UpdateData(selectedItem.l_Name.Text, selectedItem.Price, qty, selectedItem.BayPrice);
                RefreshTotal();
                tb_Barcode.Focus();
            }
        }

        private void tb_Quantity_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                SetQuantity();
            }
        }

        private void b_SetQuantity_Click(object sender, RoutedEventArgs e)
        {
            SetQuantity();
        }

        private void b_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            if (selectedItem == null)
            {
                CustomSnackbar.ShowMessage("الرجاء تحديد مادة", Brushes.Red);
                return;
            }
            sp_Invoice.Children.Remove(selectedItem);
            selectedItem = null;
            tb_Quantity.Text = string.Empty;
            RefreshTotal();
            tb_Barcode.Focus();
        }

        /// <summary>
        /// The payment page lies over the cashier in g_Payment and takes itself out when done.
        /// </summary>
        private void b_Pay_Click(object sender, RoutedEventArgs e)
        {
            if (sp_Invoice.Children.Count == 0)
            {
                CustomSnackbar.ShowMessage("الفاتورة فارغة", Brushes.Red);
                return;
            }
            ucPaymentPage page = new ucPaymentPage(this);
            g_Payment.Children.Add(page);
            // The page's F5 and calculator keys work where the focus is inside it.
            page.tb_PaidInput.Focus();
        }

        private void b_Return_Click(object sender, RoutedEventArgs e)
        {
            Home.Instance.NavigateToPage(new BackGoodesView());
        }

        /// <summary>
        /// Stores the invoice (money as plain numbers, as the reports read them), lowers the stock,
        /// prints when printing is on, and starts the next invoice.
        /// </summary>
        public void CompletePayment()
        {
            var lines = sp_Invoice.Children.OfType<ucInvoiceItem>().ToList();
            string id = bay.GetNextId().ToString();
            string day = DateTime.Now.ToString("yyyy-MM-dd");
            double.TryParse(ucPaymentPage.Instance.Dicount, out double discount);
            double net = lines.Sum(x => x.Price * x.Qty) - discount;
            bay.Inserthead(net.ToString(), discount.ToString(), day, id, lines.Sum(x => x.BayPrice * x.Qty).ToString());
            foreach (ucInvoiceItem line in lines)
            {
                bay.InserItemGood(line.l_Name.Text, line.Qty.ToString(), line.Price.ToString(),
                    (line.Price * line.Qty).ToString(), id, day, line.BayPrice.ToString());
                materiales.DecrementByName(line.l_Name.Text, line.Qty);
            }

            if (typ.GetConfig("PrintActive", "0") == "1")
            {
                if (typ.GetConfig("PrintSize80", "0") == "1")
                {
                    PrintReceipt(id, net.ToString("#,0"), true);
                }
                if (typ.GetConfig("PrintSize57", "0") == "1")
                {
                    PrintReceipt(id, net.ToString("#,0"), false);
                }
            }

            sp_Invoice.Children.Clear();
            selectedItem = null;
            tb_Quantity.Text = string.Empty;
            RefreshTotal();
            CustomSnackbar.ShowMessage("تم حفظ الفاتورة", Brushes.Green);
        }

        private void PrintReceipt(string id, string total, bool size80)
        {
            try
            {
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext dc = visual.RenderOpen())
                {
                    if (size80)
                    {
                        new Print80().PrintReceiptData(dc, id, total, sp_Invoice);
                    }
                    else
                    {
                        new Print57().PrintReceiptData(dc, id, total, sp_Invoice);
                    }
                }
                new PrintDialog().PrintVisual(visual, size80 ? "طباعة فاتورة 80 ملم" : "طباعة فاتورة 57 ملم");
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ أثناء الطباعة: " + ex.Message);
            }
        }
    }
}
