/*
 * Shows one invoice line with its name, quantity, unit price and line total, and keeps those
 * numbers in public properties. Any mouse press inside the line walks up the visual tree to the
 * enclosing Casher and asks it to select this item.
 */
using ProSale.Formes;
using ProSale.ItemClass;
using System.Drawing;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Brushes = System.Windows.Media.Brushes;



namespace ProSale.BunifyClass
{
    /// <summary>
    /// Interaction logic for ucInvoiceItem.xaml
    /// </summary>
    public partial class ucInvoiceItem : UserControl
    {
        public string ItemID { get; set; }
        public double Qty { get; set; }
        public double Price { get; set; }
        public double BayPrice { get; set; }

        public ucInvoiceItem()
        {
            InitializeComponent();

            // هذا السطر يضمن أن الكليك يعمل حتى لو فيه أزرار أو عناصر أخرى فوقه
            this.PreviewMouseDown += UserControl_MouseDown;
        }


        /// <summary>
        /// Stores the values and refreshes the labels. ItemID is not set here.
        /// </summary>
        public void UpdateData(string name, double price, double qty, double buyPrice)
        {
            Qty = qty;
            Price = price;
            BayPrice = buyPrice;


            // With the "#,0" format the total is rounded to a whole number with group separators,
            // so a price of 1234.5 at quantity 2 shows "2,469".
            double total = price * qty;
            l_Name.Text = name;
            l_Namber.Text = qty.ToString();
            l_Price.Text = price.ToString("#,0");
            l_total.Text = total.ToString("#,0");
        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // البحث عن الحاوية التي تحتوي على هذا العنصر
            var casher = FindParent<Casher>(this);
            if (casher != null)
            {
                casher.SelectItem(this);
           
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = System.Windows.Media.VisualTreeHelper.GetParent(child);
            // The walk stops at the first ancestor of type T or at the root. It returns null when
            // no such ancestor exists, and then the press does nothing.
            while (parent != null && !(parent is T))
            {
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

  
    }
}
