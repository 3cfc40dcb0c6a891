/*
 * Opens a window whose only logic hands listView1 to ma.selectAllLimite, and it does so in
 * Window_Loaded rather than in the constructor.
 */
using System.Windows;
using ProSale.ItemClass;

namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for ShowLimite.xaml
    /// </summary>
    public partial class ShowLimite : Window
    {
        MaterialesClass ma = new MaterialesClass();
        public ShowLimite()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ma.selectAllLimite(listView1);
        }
    }
}
