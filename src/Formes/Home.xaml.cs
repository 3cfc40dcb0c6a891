/*
 * Main window that shows one page at a time inside mainGrid and starts on the Home2 dashboard.
 * Each sidebar button clears mainGrid and adds a new instance of its page. NavigateToPage and
 * CloseCurrentPage let other code, through the static Instance, put a page on top of the current
 * one and take it off again without clearing. The menu button slides the sidebar and flips
 * isSidebarExpanded. Closing asks for confirmation and opens a new LogIn window when it goes
 * ahead.
 */
using ProSale.ItemClass;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for Home.xaml
    /// </summary>
    public partial class Home : Window
    {
        /// <summary>
        /// Set in the constructor to the most recently created Home, so other code can call
        /// NavigateToPage, CloseCurrentPage or ShowDashboard without holding a reference.
        /// </summary>
        public static Home Instance;

        #region هيكل النافذة (Fields & Constructor)
        private bool isSidebarExpanded = false;
        MaterialesClass materiales = new MaterialesClass();
        public Home()
        {
            InitializeComponent();
            Instance = this;
            // عرض الصفحة الرئيسية عند افتتاح البرنامج
            mainGrid.Children.Add(new Home2());
        }

        /// <summary>
        /// Adds the page without clearing, so the page already in mainGrid stays underneath until
        /// CloseCurrentPage removes this one.
        /// </summary>
        public void NavigateToPage(UserControl newPage)
        {
            if (mainGrid != null)
            {
                mainGrid.Children.Add(newPage);
            }
        }

        /// <summary>
        /// Removes only the page passed in, leaving whatever is under it in view.
        /// </summary>
        public void CloseCurrentPage(UserControl pageToRemove)
        {
            if (mainGrid != null)
            {
                mainGrid.Children.Remove(pageToRemove);
            }
        }
        #endregion
        #region الوظائف المساعدة والإجراءات (Actions)
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The count of items at or below their limit is read here, once, when the window
            // loads.
            l_Alert.Text = materiales.GetItemsAtOrBelowLimitCount().ToString();
        }
        #endregion
        #region الأحداث والأزرار (Click Events)
        private void b_Menu_Click(object sender, RoutedEventArgs e)
        {
            // The target comes from the state before the toggle. At first the flag is false, so
            // the sidebar moves to X = 0 and the flag becomes true. The next click moves it to X =
            // 180 and sets the flag back to false.
            double targetX = isSidebarExpanded ? 180 : 0;
            DoubleAnimation animation = new DoubleAnimation
            {
                To = targetX,
                Duration = TimeSpan.FromSeconds(0.25),
                EasingFunction = new QuarticEase { EasingMode = EasingMode.EaseOut }
            };
            // With no From value the animation starts from the current X, so a click during a
            // slide turns it toward the new target.
            SidebarTransform.BeginAnimation(TranslateTransform.XProperty, animation);
            isSidebarExpanded = !isSidebarExpanded;
        }

        private void b_Materiales_Click(object sender, RoutedEventArgs e)
        {
            Materiales page = new Materiales();
            // Clearing first drops the current page, including any added through NavigateToPage,
            // so each button shows a fresh page alone.
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }

        private void b_Agel_Click(object sender, RoutedEventArgs e)
        {
            Agel page = new Agel();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }

        private void b_Users_Click(object sender, RoutedEventArgs e)
        {
            Users page = new Users();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }

        // الحدث الخاص بمديول الكاشير
        private void b_Casher_Click(object sender, RoutedEventArgs e)
        {
            Casher page = new Casher();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
            page.Focus(); // لضمان التركيز على نقطة الباركود
        }

        private void b_PrintLabel_Click(object sender, RoutedEventArgs e)
        {
            PrintLabelView page = new PrintLabelView();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }

        private void b_Replesmant_Click(object sender, RoutedEventArgs e)
        {
            Replase page = new Replase();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }
        private void b_ShowBack_Click(object sender, RoutedEventArgs e)
        {
            ShowBack page = new ShowBack();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }
        private void b_Setting_Click(object sender, RoutedEventArgs e)
        {
            Setting page = new Setting();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }

        private void b_Home_Click(object sender, RoutedEventArgs e)
        {
            Home2 page = new Home2();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }
        /// <summary>
        /// Does the same as b_Home_Click, but it is public, so other code can bring back a new
        /// dashboard through Instance.
        /// </summary>
        public void ShowDashboard()
        {
            Home2 page = new Home2();
            mainGrid.Children.Clear();
            mainGrid.Children.Add(page);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 1. عرض رسالة تأكيد الخروج
            var result = MessageBox.Show("هل أنت متأكد من إغلاق البرنامج؟", "تأكيد الإغلاق", MessageBoxButton.YesNo, MessageBoxImage.Question);

            // 2. إذا اختار الكاشير "لا"
            if (result == MessageBoxResult.No)
            {
                // إلغاء عملية الإغلاق واستمرار عمل البرنامج
                e.Cancel = true;
            }
            else
            {
                // Only when the user says Yes: the close goes on and a new LogIn window is shown
                // as Home closes.
                LogIn logIn = new LogIn();
                logIn.Show();
            }
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Show is not modal, so Home stays usable, and each click opens another ShowLimite
            // window.
            ShowLimite showLimite = new ShowLimite();
            showLimite.Show();
        }
        #endregion
    }
}
