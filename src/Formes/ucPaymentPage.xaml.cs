/*
 * Payment panel shown over the cashier screen. It reads the cart total from the Casher page's
 * label and lets the cashier enter a discount and an amount paid, by keyboard or on-screen keypad.
 * It then shows the net total and the change due. Each edit of either box reformats its text and
 * calls RecalculateTotals, which always starts from originalTotalValue, read once in the
 * constructor. Closing by Back, F5 or save-and-print removes the panel from its parent Panel and
 * returns focus to Casher.Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProSale.Formes
{
    /// <summary>
    /// Logique d'interaction pour ucPaymentPage.xaml
    /// </summary>
    public partial class ucPaymentPage : UserControl
    {
        private Casher _casherPage;
        /// <summary>
        /// Total parsed once from the cashier label; the discount and change math starts from it,
        /// and it stays 0 if parsing fails.
        /// </summary>
        private double originalTotalValue = 0;

        TextBox lastFocusedTextBox = null;
        /// <summary>
        /// Discount text in its grouped display form, or "0" when the box is empty.
        /// </summary>
        public string Dicount = "0";
        /// <summary>
        /// Points to the most recently constructed panel.
        /// </summary>
        public static ucPaymentPage Instance;
        public ucPaymentPage(Casher casherPage)
        {
            InitializeComponent();
            _casherPage = casherPage;
            Instance = this;
            InitializePaymentData();
        }
        private void InitializePaymentData()
        {
            if (_casherPage != null && _casherPage.l_TotalCasher != null)
            {
                string totalRaw = _casherPage.l_TotalCasher.Content.ToString();
                // Keeps only digits and dots so labels and group separators don't block parsing,
                // e.g. "Total: 1,250.50" becomes "1250.50".
                string cleanTotalString = new string(totalRaw
                    .Where(c => char.IsDigit(c) || c == '.')
                    .ToArray());
                if (double.TryParse(cleanTotalString, out originalTotalValue))
                {
                    lbl_OriginalTotal.Text = originalTotalValue.ToString("#,0");
                    lbl_NetTotal.Text = originalTotalValue.ToString("#,0");
                }
            }
        }
        private void RecalculateTotals()
        {
            // TextChanged can fire while the XAML is still loading, before every named element is
            // assigned, so the method waits until they all exist.
            if (tb_Discount == null || tb_PaidInput == null || lbl_NetTotal == null || lbl_ChangeDue == null)
                return;
            double discountValue = 0;
            // Text that doesn't parse counts as 0.
            double.TryParse(tb_Discount.Text, out discountValue);
            double paidValue = 0;
            double.TryParse(tb_PaidInput.Text, out paidValue);
            // Example: total 1000, discount 150, paid 1000 gives net 850 and change 150; a
            // discount above the total shows net 0, and paying less than net shows change 0.
            double netAfterDiscount = originalTotalValue - discountValue;
            if (netAfterDiscount < 0) netAfterDiscount = 0;
            lbl_NetTotal.Text = netAfterDiscount.ToString("#,0");
            double changeDue = paidValue - netAfterDiscount;
            if (changeDue < 0) changeDue = 0;
            lbl_ChangeDue.Text = changeDue.ToString("#,0");
        }
        private void tb_Discount_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (decimal.TryParse(tb_Discount.Text, out decimal parsedValue))
                {
                    // Adds group separators, e.g. 12500 becomes 12,500. Setting Text raises this
                    // handler again, and the formatted text parses back to the same value. Moving
                    // the caret to the end lets typing continue after the last digit.
                    tb_Discount.Text = parsedValue.ToString("#,0");
                    tb_Discount.SelectionStart = tb_Discount.Text.Length;
                }
            }
            catch
            {
            }
            if (tb_Discount.Text != string.Empty)
            {
                Dicount = tb_Discount.Text;
            }
            else {
                Dicount = "0";
            }
            RecalculateTotals();
        }
        private void tb_PaidInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same reformatting as the discount box, so the paid amount is also shown with
                // group separators.
                if (decimal.TryParse(tb_PaidInput.Text, out decimal parsedValue))
                {
                    tb_PaidInput.Text = parsedValue.ToString("#,0");
                    tb_PaidInput.SelectionStart = tb_PaidInput.Text.Length;
                }
            }
            catch
            {
            }
            RecalculateTotals();
        }

        private void tb_QuintityItem_GotFocus(object sender, EventArgs e)
        {
            // Records which box the keypad writes into.
            lastFocusedTextBox = sender as TextBox;
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Rejects typed text containing anything but the digits 0–9, so dots, minus signs and
            // letters are not entered from the keyboard.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void CalcNum_Click(object sender, RoutedEventArgs e)
        {
            

            Button clickedButton = sender as Button;
            if (clickedButton != null && lastFocusedTextBox != null)
            {
                // A lone 0 is replaced rather than extended, so pressing 5 after a clear gives 5,
                // not 05; each append raises TextChanged and recalculates.
                if (lastFocusedTextBox.Text == "0") lastFocusedTextBox.Text = "";
                lastFocusedTextBox.Text += clickedButton.Content.ToString();
            }
        }

        private void CalcClear_Click(object sender, RoutedEventArgs e)
        {
            if (lastFocusedTextBox == null)
                return;

            // Setting "0" rather than empty keeps the box parseable and lets the next keypad digit
            // replace it.
            lastFocusedTextBox.Text = "0";
        }

        private void btn_Back_Click(object sender, RoutedEventArgs e)
        {
            var parentContainer = this.Parent as Panel;
            if (parentContainer != null)
            {
                // Focus returns to the cashier screen before the panel removes itself, the same
                // steps used by F5 and after payment.
                Casher.Instance.Focus();
                parentContainer.Children.Remove(this);
            }
        }
        private void btn_Back_KeyDown(object sender, KeyEventArgs e)
        {
            
            // Pressing F5 while the Back button has keyboard focus closes the panel the same way a
            // click does.
            if (e.Key == Key.F5)
            {
                var parentContainer = this.Parent as Panel;
              
                if (parentContainer != null)
                {
                    Casher.Instance.Focus();
                    parentContainer.Children.Remove(this);
                }
            }
        }
        private void btn_SaveAndPrint_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when the original total is zero or less.
            if (decimal.Parse(lbl_OriginalTotal.Text) <= 0)
                return;
            // The button is hidden while CompletePayment runs and is shown again just before the
            // panel is removed.
            btn_SaveAndPrint.Visibility = Visibility.Collapsed;
            Casher.Instance.CompletePayment();
           
            var parentContainer = this.Parent as Panel;

            if (parentContainer != null)
            {
                btn_SaveAndPrint.Visibility = Visibility.Visible;
                Casher.Instance.Focus();
                parentContainer.Children.Remove(this);
            }
        }
    }
}
