/*
 * Shows sales invoices for today or a chosen date range, totals them, opens the goods of one
 * invoice and prints it as a receipt. The constructor passes today's date to bay.SearchItems and
 * then sums whatever rows listView1 holds. The search button reloads listView1 for the
 * startDate–endDate range, which the two pickers keep in step. Selecting a row stores its IdHeade,
 * Day and Total as strings, and both the double-click and the print button use those stored
 * values, so a row must be selected before either. Print settings are read once in
 * UserControl_Loaded into the string flags that b_Print_Click checks.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ProSale.ItemClass;

namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for Replase.xaml
    /// </summary>
    public partial class Replase : UserControl
    {
        /// <summary>
        /// Captured once when the control is built. The yyyy-MM-dd form is the string handed to
        /// bay.SearchItems at load.
        /// </summary>
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// These three fields are set only by listView1_SelectedIndexChanged. They stay null until
        /// a row is selected and keep the last selection afterwards.
        /// </summary>
        string invoiceId;
        string invoiceDay;
        string invoiceTotal;

        string endDate = DateTime.Now.ToString("yyyy-MM-dd");
        string startDate = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// These flags hold "1" or "0" and are set to "1" only in UserControl_Loaded, from the
        /// PrintActive, PrintSize80 and PrintSize57 settings. Nothing in this control sets them
        /// back to "0".
        /// </summary>
        string activePrint = "0";
        string print80 = "0";
        string print57 = "0";
        

        Typ typ = new Typ();

        BayGoodes bay = new BayGoodes();
        /// <summary>
        /// Its size is set in UserControl_Loaded: 260 by 80 for the 80 mm setting and 170 by 50 for
        /// 57 mm. The 57 mm size wins when both settings are on, because it is assigned second.
        /// </summary>
        Image pb_LogoImage = new Image();

        public Replase()
        {
            InitializeComponent();
            tp_DateStart.SelectedDate = DateTime.Now;
            dateTimePicker1.SelectedDate = DateTime.Now;
            l_start.Text = startDate;
            l_end.Text = endDate;

            LoadTodayData();
        }

        // تحميل بيانات اليوم عند فتح الشاشة
        private void LoadTodayData()
        {
            try
            {
                // Any exception from loading or summing is caught and shown in a message box, so
                // the control still opens.
                bay.SearchItems(today, listView1);
                RefreshTotals();
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء تحميل بيانات اليوم: " + ex.Message);
            }
        }

        // تحديث التواريخ الممسوكة بالماوس
        private void tp_DateStart_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tp_DateStart.SelectedDate.HasValue)
            {
                startDate = tp_DateStart.SelectedDate.Value.ToString("yyyy-MM-dd");
                l_start.Text = startDate;
            }
        }

        private void dateTimePicker1_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dateTimePicker1.SelectedDate.HasValue)
            {
                endDate = dateTimePicker1.SelectedDate.Value.ToString("yyyy-MM-dd");
                l_end.Text = endDate;
            }
        }

        // زر البحث داخل قسم الشهر
        private void b_Search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the startDate and endDate strings last written by the picker handlers, and
                // nothing here checks that start comes before end. The totals are then recomputed
                // from whatever listView1 holds.
                bay.GetMonthlyReport(startDate, endDate, listView1);
                RefreshTotals();
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء جلب التقرير: " + ex.Message);
            }
        }

        // اختيار فاتورة (نظام آمن حسب أسماء الخصائص النصية)
        private void listView1_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listView1.SelectedItem != null)
            {
                // قراءة الخصائص المتاحة بأمان من العنصر المحدد
                object selectedItem = listView1.SelectedItem;
                // Values are read by property name through reflection, so any row type with these
                // properties works. A missing property gives an empty string, and a property
                // holding null gives null.
                invoiceId = GetPropertyValue(selectedItem, "IdHeade");
                invoiceDay = GetPropertyValue(selectedItem, "Day");
                invoiceTotal = GetPropertyValue(selectedItem, "Total");
            }
        }

        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listView1.SelectedItem != null)
            {
                p_Goodes.Visibility = Visibility.Visible;
                // The details come from the fields stored on selection, not from SelectedItem
                // itself. The panel is shown first, then listView2 is filled.
                bay.SearchGoodes(invoiceId, invoiceDay, listView2);
            }
        }

        private void b_EixtP_Click(object sender, RoutedEventArgs e)
        {
            p_Goodes.Visibility = Visibility.Hidden;
        }

        private void b_Print_Click(object sender, RoutedEventArgs e)
        {
            // Nothing prints unless printing was enabled when the control loaded. If both size
            // flags are "1", the 80 mm receipt prints first, then the 57 mm one.
            if (activePrint == null || activePrint == "0")
            {
                return;
            }
            else
            {
                if (print80 == "1")
                {
                    PrintReceipt80();
                }
                if (print57 == "1")
                {
                    Print57();
                }
            }
        }

        // ==========================================
        // الدوال المساعدة
        // ==========================================

        public void RefreshTotals()
        {
            // A row counts only if both Total and BayPrice parse as decimals in the current
            // culture. For example, Total "150.5" and BayPrice "100" add 150.5 and 100, but a row
            // with an empty BayPrice adds to neither sum.
            decimal totalSum = 0;
            decimal buyTotal = 0;

            foreach (var item in  listView1.Items)
            {
                // قراءة القيم كـ نصوص مباشرة من النموذج
                string totalStr = GetPropertyValue(item, "Total");
                string buyStr = GetPropertyValue(item, "BayPrice");

                if (decimal.TryParse(totalStr, out decimal totalVal) &&
                    decimal.TryParse(buyStr, out decimal buyVal))
                {
                    totalSum += totalVal;
                    buyTotal += buyVal;
                }
            }

            // N2 gives two decimals with the current culture's group separators; for example,
            // 1234.5 shows as 1,234.50 under en-US.
            tb_AllPriece.Text = totalSum.ToString("N2");
            tb_BayPriece.Text = buyTotal.ToString("N2");
        }

        // دالة مساعدة لاستخراج القيم النصية بأمان من أي كائن Item
        private string GetPropertyValue(object item, string propertyName)
        {
            if (item == null) return string.Empty;
            PropertyInfo prop = item.GetType().GetProperty(propertyName);
            // GetProperty finds public instance properties only. When the property holds null, the
            // ?. yields null rather than an empty string, and decimal.TryParse treats that as a
            // failed parse.
            return prop != null ? prop.GetValue(item, null)?.ToString() : string.Empty;
        }

        private void tp_DateStart_CalendarClosed(object sender, RoutedEventArgs e)
        {
            if (!tp_DateStart.SelectedDate.HasValue) return;
            // This handler writes the same values as tp_DateStart_ValueChanged, so startDate also
            // updates when the calendar closes. Running both is harmless.
            startDate = tp_DateStart.SelectedDate.Value.ToString("yyyy-MM-dd");
            l_start.Text = startDate;
        }

        private void dateTimePicker1_CalendarClosed(object sender, RoutedEventArgs e)
        {
            if (!dateTimePicker1.SelectedDate.HasValue) return;
            endDate = dateTimePicker1.SelectedDate.Value.ToString("yyyy-MM-dd");
            l_end.Text = endDate;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each setting counts as on only when GetConfig returns exactly "1". Any other value
            // leaves the flag at its "0" default.
            if (typ.GetConfig("PrintActive", "0") == "1" && typ.GetConfig("PrintActive", "0") != null)
            {
                activePrint = "1";
            }

            if (typ.GetConfig("PrintSize80", "0") == "1" && typ.GetConfig("PrintSize80", "0") != null)
            {
                print80 = "1";
                pb_LogoImage.Width = 260;
                pb_LogoImage.Height = 80;
            }
            if (typ.GetConfig("PrintSize57", "0") == "1" && typ.GetConfig("PrintSize57", "0") != null)
            {
                print57 = "1";
                pb_LogoImage.Width = 170;
                pb_LogoImage.Height = 50;
            }
        }

        // ==========================================
        // دوال الطباعة
        // ==========================================

        private void PrintReceipt80()
        {
            PrintDialog printDialog = new PrintDialog();
            try
            {
                DrawingVisual visual = new DrawingVisual();
                // Disposing the DrawingContext closes the visual's content, so PrintVisual runs
                // only after the using block, once the receipt drawing is complete.
                using (DrawingContext dc = visual.RenderOpen())
                {
                    Print80 print80Manager = new Print80();
                    print80Manager.PrintListview(dc, invoiceId,invoiceTotal, listView2,invoiceDay);
                }
                // PrintVisual is called without ShowDialog, so the job goes to the dialog's
                // default print queue with no prompt.
                printDialog.PrintVisual(visual, "طباعة فاتورة 80 ملم");
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ أثناء الطباعة: " + ex.Message);
            }
        }

        private void Print57()
        {
            try
            {
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext dc = visual.RenderOpen())
                {
                    Print57 manager = new Print57();
                    // As in the 80 mm path, any exception here is caught and shown below.
                    manager.PrintListView57(dc, invoiceId, invoiceTotal, listView2, invoiceDay);

                }
                // The dialog is created after drawing, inside the try block; the draw-then-print
                // order matches PrintReceipt80.
                PrintDialog printDialog = new PrintDialog();
                printDialog.PrintVisual(visual, "طباعة فاتورة 57 ملم");
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ أثناء الطباعة: " + ex.Message);
            }
        }
    }
}
