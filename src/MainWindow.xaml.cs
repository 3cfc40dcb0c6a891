using LiteDB;
using ProSale.ItemClass;
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ProSale
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        string day;
        ItemClass.SuresCodClass su = new ItemClass.SuresCodClass();
        ItemClass.Typ typ = new ItemClass.Typ();
        public MainWindow()
        {
            InitializeComponent();
        }
        private void b_Materal_Click(object sender, RoutedEventArgs e)
        {
            Formes.LogIn lo = new Formes.LogIn();
            lo.Show();
        }
        string dayEnd = DateTime.Now.ToString("yyyy-MM-dd");
        async private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            su.crearFile();
            su.serialenter();
            // DLIM is created as "0" on first run so the check below has a stored value.
            if(typ.GetConfig("DLIM", "0" ) == null) { typ.SetConfig("DLIM", "0"); }
        
                day = su.GetSavedDate();
            // The window stays up for three seconds before the decision is made.
            await Task.Delay(3000);
            // Either today is past the saved date, or an earlier run already set DLIM. Once DLIM
            // is "1" the app keeps shutting down on every later start.
            if (DateTime.Parse(dayEnd).Date > DateTime.Parse(day).Date || typ.GetConfig("DLIM","0") == "1" )
            {
                MessageBox.Show("الرجاء مراسلة الدعم الفني"+dayEnd,"DLiM");
                typ.SetConfig("DLIM","1");
                typ.SetConfig("IsActived","1");
                Application.Current.Shutdown();
                return;
            }
            else
            {
                // With isSent unset or "0" the sign-up window opens; otherwise the login window
                // opens.
                if (typ.GetConfig("isSent", "0" ) == "0" || typ.GetConfig("isSent", "0") == null)
                {
                    Formes.SuingUp su = new Formes.SuingUp();
                    su.Show();
                }
                else
                {
                    Formes.LogIn loginWindow = new Formes.LogIn();
                    loginWindow.Show();
                }
            }
            // Only reached on the non-blocked path; the main window is hidden while the opened
            // form stays shown.
            this.Hide();
        }
        private bool d = false;

        private void OpenChildPage(FrameworkElement childPage)
        {
        }
        private void bbb_Click(object sender, RoutedEventArgs e)
        {
            Formes.Home xs = new Formes.Home();
            xs.Show();
        }
    }
}
