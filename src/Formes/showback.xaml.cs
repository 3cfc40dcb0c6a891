/*
 * Lists returned-goods records for today or a chosen date range and shows the items of one
 * selected return. The constructor passes endDate, which is today's date at that moment, to
 * back.SearchItems. The search button reloads listView1 for the startDate–endDate range, which
 * both the SelectedDateChanged and CalendarClosed handlers of the two pickers keep current.
 * Selecting a row stores its IdHeade and Day. A double-click passes those stored strings to
 * back.SearchGoodes with listView2 and shows the p_Goodes panel, which b_EixtP_Click hides again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ProSale.ItemClass;
using System.Reflection;
namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for ShowBack.xaml
    /// </summary>
    public partial class ShowBack : UserControl
    {
        BackItem back = new BackItem();
        string endDate = DateTime.Now.ToString("yyyy-MM-dd");
        string startDate = DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// These two fields are set only on selection and hold an empty string when the row lacks
        /// the property. A double-click uses whatever was stored last.
        /// </summary>
        string returnDay;
        string returnId;

        public ShowBack()
        {
            InitializeComponent();
            tp_DateStart.SelectedDate = DateTime.Now;
            dateTimePicker1.SelectedDate = DateTime.Now;
            l_start.Text = startDate;
            l_end.Text = endDate;
            // Runs after the date fields are set, so endDate is still today's string here.
            LoadDefaultData();
        }

        private void LoadDefaultData()
        {
            try
            {
                // تحميل مرتجعات اليوم عند فتح الشاشة
                back.SearchItems(endDate, listView1);
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء تحميل مرتجعات اليوم: " + ex.Message);
            }
        }

        private void tp_DateStart_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tp_DateStart.SelectedDate.HasValue)
            {
                // This uses the same yyyy-MM-dd form as the initial value, so the search always
                // receives dates in one format.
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

        private void b_Search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // جلب تقرير المرتجعات بين تاريخ البداية وتاريخ النهاية
                back.GetMonthlyReport(startDate, endDate, listView1);
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء جلب تقرير المرتجعات: " + ex.Message);
            }
        }

        private void listView1_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listView1.SelectedItem != null)
            {
                object selectedItem = listView1.SelectedItem;

                // قراءة بيانات معرف الفاتورة من العنصر المحدد
                returnId = GetPropertyValue(selectedItem, "IdHeade");

                returnDay = GetPropertyValue(selectedItem, "Day");
            }
        }

        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listView1.SelectedItem != null)
            {
                // جلب تفاصيل المرتجعات للفاتورة المحددة
                back.SearchGoodes(returnId, returnDay, listView2);
                // listView2 is filled before p_Goodes is made visible, the reverse of the order on
                // the sales screen.
                p_Goodes.Visibility = Visibility.Visible;
            }
        }

        private void b_EixtP_Click(object sender, RoutedEventArgs e)
        {
            p_Goodes.Visibility = Visibility.Hidden;
        }

        // دالة مساعدة لجلب القيم بأمان مع معالجة الـ null لمنع توقف البرنامج
        private string GetPropertyValue(object item, string propertyName)
        {
            if (item == null) return string.Empty;
            PropertyInfo prop = item.GetType().GetProperty(propertyName);
            // Returns an empty string for a null row or a missing public property, but null when
            // the property exists and holds null.
            return prop != null ? prop.GetValue(item, null)?.ToString() : string.Empty;
        }

        private void tp_DateStart_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Returns early when the picker is cleared, so startDate keeps its previous value
            // instead of becoming empty.
            if (!tp_DateStart.SelectedDate.HasValue) return;
            startDate = tp_DateStart.SelectedDate.Value.ToString("yyyy-MM-dd");
            l_start.Text = startDate;
        }

        /// <summary>
        /// This and SelectedDateChanged both update the end date; either one keeps endDate and l_end
        /// matching the picker.
        /// </summary>
        private void dateTimePicker1_CalendarClosed(object sender, RoutedEventArgs e)
        {
            if (!dateTimePicker1.SelectedDate.HasValue) return;
            endDate = dateTimePicker1.SelectedDate.Value.ToString("yyyy-MM-dd");
            l_end.Text = endDate;
        }
    }
}
