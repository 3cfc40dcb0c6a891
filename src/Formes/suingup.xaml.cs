/*
 * Registers the user. The button checks that the name and phone are filled and that the phone has
 * at least 11 characters, then awaits an internet check. It then calls su.dateend and
 * su.SendDataAsync, stores isSent as 1 and opens the login window. Phone typing is limited to
 * digits by tb_Phone_PreviewTextInput.
 */
using ProSale.ItemClass;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;


namespace ProSale.Formes
{
    public partial class SuingUp : Window
    {
        SuresCodClass su = new SuresCodClass();
        Typ typ = new Typ();
        bool isco = false;

        public SuingUp()
        {
            InitializeComponent();
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            if (tb_Name.Text == string.Empty || tb_Phone.Text == string.Empty)
            {
                MessageBox.Show("الرجاء ملاء الحقول");
                return;
            }
            // This counts characters, not digits; typed input is limited to digits by the preview
            // handler below.
            if (tb_Phone.Text.Length < 11)
            {
                MessageBox.Show("الرجاء ادخال رقم هاتف كامل");
                return;
            }
            isco = await su.IsInternetAvailableAsync(); 
            if (!isco)
            {
                MessageBox.Show("الرجاء الاتصال بالاترنيت لتنزيل البيانات");
                return;
            }
            su.dateend();

            // 3. إرسال البيانات وانتظار الرد
            await su.SendDataAsync(tb_Name.Text, tb_Phone.Text);

            // Written only after SendDataAsync has completed.
            typ.SetConfig("isSent", "1");

            // نقل المستخدم لصفحة تسجيل الدخول
            MessageBox.Show("كلمة المرور 1 \n اسم المستخدم 1 للدخول للبرنامج");
            LogIn logIn = new LogIn();
            logIn.Show();
            this.Close();
        }

        private void tb_Phone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            // Marking the event handled drops the typed text when it contains any non-digit; for
            // example, typing 'a' is rejected while '7' passes.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void b_Exit_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }
    }
}
