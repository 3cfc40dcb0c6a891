/*
 * Dashboard page that fills its labels with today's figures from BayGoodes, MaterialesClass and
 * BackItem each time it is loaded. UpdateDashboardData is public and reachable through the static
 * Instance. Its errors are shown in a message box and not rethrown.
 */
using ProSale.ItemClass;
using System;
using System.Windows;
using System.Windows.Controls;
namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for Home2.xaml
    /// </summary>
    public partial class Home2 : UserControl
    {
        public static Home2 Instance;
        BayGoodes bay = new BayGoodes();
        MaterialesClass materiales = new MaterialesClass();
        BackItem back = new BackItem();
        public Home2()
        {
            InitializeComponent();
            Instance = this;
            // Loaded fires each time the page enters the visual tree, so the figures are read
            // again on every visit.
            this.Loaded += Home2_Loaded;
        }

        private void Home2_Loaded(object sender, RoutedEventArgs e)
        {
            // جلب إحصائيات اليوم وتحديث الشاشة
            UpdateDashboardData();

            l_Alert.Content = materiales.GetItemsAtOrBelowLimitCount().ToString();
            // This replaces the l_Back value that UpdateDashboardData just set, so on load l_Back
            // shows GetTodayReturnCount.
            l_Back.Text = back.GetTodayReturnCount().ToString();
            bay.LoadMonthlySalesChart();

        }
        public void UpdateDashboardData()
        {
            // The invoice count is the next id minus one: if GetNextId returns 41, the label shows
            // 40.
            try
            {
                // 1. تحديث عدد الفواتير الإجمالي
                l_fatora.Text = (bay.GetNextId()-1).ToString();

                // 2. تحديث إجمالي مبيعات اليوم من قاعدة البيانات
                lbl_TodaySum.Text = bay.GetTodayTotal();


                // 3. تحديث عدد المرتجعات
                 l_Back.Text = back.GetTodayInvoicesCount().ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ أثناء جلب إحصائيات لوحة التحكم: " + ex.Message, "تنبيه", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }


    }
}
