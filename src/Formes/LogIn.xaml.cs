using ProSale.BunifyClass;
using ProSale.ItemClass;
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
namespace ProSale.Formes
{
    /// <summary>

    /// Interaction logic for LogIn.xaml
    /// </summary>
    public partial class LogIn : Window
    {
        string VolumeSerial;
        UsersClas user = new UsersClas();
        /// <summary>
        /// A fixed account checked before the stored users; a match opens Home directly without
        /// going through Login. It is read from the settings, not the program, and with none
        /// set it is empty, which no login can match since empty fields are refused first.
        /// </summary>
        string adminUser = new Typ().GetConfig("AdminUser", "");
        string adminPassword = new Typ().GetConfig("AdminPassword", "");
        public static LogIn Instance;
        private bool isPasswordVisible = false;
        public LogIn()
        {
            InitializeComponent();
            // Called before any login attempt so the users store is ready when Login runs.
            user.AddFirstUser();
            Instance = this;
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left) this.DragMove();
        }
        // دالة لتغيير حالة إظهار كلمة المرور عند الضغط على أيقونة العين
        private void btn_TogglePassword_Click(object sender, RoutedEventArgs e)
        {
            // 1. الحصول على كائن الزر الذي تم الضغط عليه
            Button clickedButton = sender as Button;

            // 2. استخدام الخصائص الابن (Children) للوصول إلى الصورة داخل قالب الزر
            // بما أن الزر يحتوي على قالب مخصص، سنصل لعنصر الصورة عبر هذا المسار
            ControlTemplate template = clickedButton.Template;
            // The eye image lives inside the button's template, so it can only be found through
            // the template with the button as its owner.
            Image imgEye = (Image)template.FindName("img_Eye", clickedButton);

            if (!isPasswordVisible)
            {
                // تحويل لإظهار النص العادي
                tb_PasswordVisible.Text = pb_Password.Password;
                pb_Password.Visibility = Visibility.Collapsed;
                tb_PasswordVisible.Visibility = Visibility.Visible;
                isPasswordVisible = true;
            }
            else
            {
                // تحويل لإخفاء النص
                pb_Password.Password = tb_PasswordVisible.Text;
                pb_Password.Visibility = Visibility.Visible;
                tb_PasswordVisible.Visibility = Visibility.Collapsed;
                isPasswordVisible = false;
            }
        }
        private void b_Enter_Click(object sender, RoutedEventArgs e)
        {

            // Read from whichever box is showing, because edits made in the visible text box are
            // not copied back until it is hidden again.
            string currentPassword = isPasswordVisible ? tb_PasswordVisible.Text : pb_Password.Password;
            if (string.IsNullOrEmpty(tb_UserName.Text))
            {
                BunifyClass.CustomSnackbar.ShowMessage("الرجاء إدخال اسم المستخدم", Brushes.Red);
            }
            else if (string.IsNullOrEmpty(currentPassword))

            {
                BunifyClass.CustomSnackbar.ShowMessage("الرجاء إدخال كلمة المرور", Brushes.Red);
            }
            else if (tb_UserName.Text == adminUser && currentPassword == adminPassword)
            {
                Home home = new Home();
                home.Show();
                this.Close();

            }
            else
            {
                // Trimmed values go to the user check, while the fixed-account comparison above
                // uses untrimmed text.
                user.Login(tb_UserName.Text.Trim(), currentPassword.Trim());

            }

        }
        private void b_CloseApp_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void tb_UserName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                pb_Password.Focus();
            }
        }

        private void pb_Password_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter in the password box runs the login directly; the handler is called with
                // null event args, which it never reads.
                b_Enter.ClickMode = ClickMode.Press;
                b_Enter_Click(this, null);
            }
        }

        private async void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            EmailService email = new EmailService();
            // Shows 1 when an internet connection is detected and 2 otherwise.
            bool isOnline = await email.IsInternetAvailableAsync();
            if (isOnline == true)
            {
                MessageBox.Show("1");
                
            }
            else
            {
                MessageBox.Show("2");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
