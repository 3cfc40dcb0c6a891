using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ProSale.BunifyClass;
using ProSale.ItemClass;


namespace ProSale.Formes
{
    public partial class BackGoodesView : UserControl
    {
        private BayGoodes bay = new BayGoodes();
        private MaterialesClass material = new MaterialesClass();
        private BackItem back = new BackItem();

        private TextBox? lastFocusedTextBox = null;
        /// <summary>
        /// today and dayTime are fixed when the view is created, so a view left open past midnight
        /// keeps the earlier date.
        /// </summary>
        private string today = DateTime.Now.ToString("yyyy-MM-dd");
        private string dayTime = DateTime.Now.ToString("yyyy-MM-dd");

        // سلة استرجاع البيانات المؤقتة
        private List<ReturnItemTmp> returnCartList = new List<ReturnItemTmp>();

        // متغيرات الطباعة
        private string activePrint = "0";
        private string print80 = "0";
        private string print57 = "0";
        private Image pb_LogoImage = new Image();

        private Typ typ = new Typ();

        public BackGoodesView()
        {
            InitializeComponent();
            LoadNextReturnId();
        }

        public void LoadNextReturnId()
        {
          
            l_idhead.Text = back.GetNextId().ToString();
        }

        // تحميل تفاصيل الفاتورة الأصلية عند اختيار رقم فاتورة البيع من الأعلى
        private void listView1_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            if (listView1.SelectedItem == null) return;

            // Rows that are not HeadFatora are read dynamically, falling back to Date when Day is
            // null. A missing property throws and is shown to the cashier.
            if (listView1.SelectedItem is BayGoodes.HeadFatora selectedHeadFatora)
            {
                string IdHeade = selectedHeadFatora.IdHeade?.ToString();
                string Day = selectedHeadFatora.Day;
                bay.SearchGoodes(IdHeade, Day, listView2);
            }
            else
            {
                try
                {
                    dynamic selectedItem = listView1.SelectedItem;
                    string selectedId = selectedItem.IdHeade.ToString();
                    string selectedDay = selectedItem.Day ?? selectedItem.Date;

                    bay.SearchGoodes(selectedId, selectedDay, listView2);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطأ في قراءة بيانات السطر المحدد: " + ex.Message);
                }
            }
        }

        private void tb_SearchInvoice_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {

            }
        }

        // زر الدخول السريع: اختيار المادة وإضافتها لسلة الاسترجاع مباشرة
        private void listView2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listView2.SelectedItem == null) return;

            string nameItem = "";
            double maxQty = 0;
            double itemPrice = 0;

            if (listView2.SelectedItem is BayGoodes.ItemGood itemDetails)
            {
                nameItem = itemDetails.NameItem;
                // If TryParse fails, maxQty stays 0. The item is still added with quantity 1, but
                // any further double-click hits the limit.
                double.TryParse(itemDetails.Quaintity?.ToString(), out maxQty);
                double.TryParse(itemDetails.Priece?.ToString(), out itemPrice);
            }
            else
            {
                // Rows that are not ItemGood are read by property name through reflection. An
                // unparsable price throws and is reported, and nothing is added.
                try
                {
                    dynamic dynamicItem = listView2.SelectedItem;
                    Type type = dynamicItem.GetType();
                    string name = type.GetProperty("NameItem")?.GetValue(dynamicItem, null)?.ToString() ?? "";
                    nameItem = name;

                    string qtyRaw = type.GetProperty("Quaintity")?.GetValue(dynamicItem, null)?.ToString() ?? "0";
                    // The price is checked as a number and kept with its fraction before it is
                    // parsed into itemPrice.
                    string rawPrice = decimal.Parse(type.GetProperty("Priece")?.GetValue(dynamicItem, null)?.ToString() ?? "0").ToString();

                    double.TryParse(qtyRaw,out maxQty);
                    double.TryParse(rawPrice, out itemPrice);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطأ في قراءة بيانات المادة: " + ex.Message, "تنبيه", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            // Rows without a name are ignored, so an empty entry never reaches the cart.
            if (string.IsNullOrEmpty(nameItem)) return;

            // التحقق مما إذا كانت المادة موجودة مسبقاً في سلة الاسترجاع الخاصة بنا
            var existingItem = returnCartList.FirstOrDefault(x => x.Name == nameItem);

            // Items are matched by name only, so two invoice lines with the same item name share
            // one cart entry and one maximum.
            if (existingItem != null)
            {
                // التأكد من عدم تجاوز الكمية الأصلية
                if (existingItem.Quantity < maxQty)
                {
                    // The cart grows one unit per double-click and stops at the quantity sold on
                    // the original invoice. With 3 sold, the fourth double-click shows the warning
                    // and leaves the cart unchanged.
                    existingItem.Quantity += 1;
                    // Total is recomputed from quantity and unit price rather than accumulated.
                    // For example, 2 × 1500 gives 3000.
                    existingItem.Total = existingItem.Quantity * existingItem.Price;
                }
                else
                {
                    MessageBox.Show($"لا يمكن إرجاع كمية أكبر من الكمية المباعة في الفاتورة الأصلية ({maxQty})!", "تنبيه", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                // إضافة المادة لأول مرة للسلة بكمية 1 وسعرها الأصلي من الفاتورة
                returnCartList.Add(new ReturnItemTmp
                {
                    Name = nameItem,
                    Quantity = 1,
                    Price = itemPrice,
                    Total = itemPrice,
                    MaxQuantity = maxQty
                });
            }

            // تحديث جدول سلة الاسترجاع
            RefreshTotals();
            // This runs after RefreshTotals() and rewrites l_TotalCasher from the cart, so the cart sum is
            // the total shown.
            RefreshReturnCartGrid();
        }

        // دالة لتحديث العرض الرسومي لجدول الاسترجاع
        private void RefreshReturnCartGrid()
        {
            // Clearing ItemsSource first makes the ListView re-read the same List instance, whose
            // changes it would not otherwise notice.
            listView3.ItemsSource = null;
            listView3.ItemsSource = returnCartList;

            // تحديث الإجمالي الكلي
            double total = returnCartList.Sum(x => x.Total);
            // The total is shown as a whole number. For example, 12345.6 becomes "12,346".
            l_TotalCasher.Text = total.ToString("#,0");
        }

        // زر تأكيد إرجاع الفاتورة وتحديث المخزن
        private void btn_ConfirmReturn_Click(object sender, RoutedEventArgs e)
        {
            // Confirming is refused while the cart is empty, so no return head is written without
            // items.
            if (listView3.Items.Count == 0)
            {
                CustomSnackbar.ShowMessage("سلة المرتجعات فارغة، الرجاء اختيار مواد أولاً.", System.Windows.Media.Brushes.Red);
                return;
            }

            try
            {
               
                // تسجيل رأس فاتورة المرتجع في قاعدة البيانات
                // The head total is the cart's sum as a plain number, not the rounded display text.
                back.Inserthead(returnCartList.Sum(x => x.Total).ToString(), today, dayTime, l_idhead.Text);

                // تسجيل وتحديث كميات تفاصيل المواد في المخزن الداخلي
                foreach (var tmpItem in returnCartList)
                {
                    // 1. تسجيل المادة كمرتجع
                    back.InserItemGood(tmpItem.Name, tmpItem.Quantity.ToString(),tmpItem.Price.ToString(), tmpItem.Total.ToString(), l_idhead.Text, dayTime);

                    // 2. إضافة الكمية الراجعة لرصيد المادة في شاشة المخزن
                    material.IncrementByName(tmpItem.Name, tmpItem.Quantity);
                }

                // فحص نظام الطباعة وطباعة إيصال المرتجع
                if (activePrint != null && activePrint != "0")
                {
                    // The two print sizes are checked separately, so both receipts print when both
                    // flags are "1".
                    if (print80 == "1")
                    {
                        // Printing runs before the cart is cleared because the receipt reads its
                        // rows from listView3 and the total from l_TotalCasher.
                        PrintReceipt80();
                    }
                    if (print57 == "1")
                    {
                        Print57();
                    }
                }

                CustomSnackbar.ShowMessage("تمت عملية الاسترجاع وتعديل المخزن بنجاح!", System.Windows.Media.Brushes.Green);

                // تنظيف وتصفير السلة
                returnCartList.Clear();
                RefreshReturnCartGrid();
                l_TotalCasher.Text = "0";
                // This fetches the next return id for the following return.
                LoadNextReturnId();
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء حفظ عملية المرتجع: " + ex.Message, "خطأ", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // عند الضغط على سطر في سلة الاسترجاع
        private void listView3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listView3.SelectedItem is ReturnItemTmp selectedItem)
            {
                tb_QuintityItem.Text = selectedItem.Quantity.ToString();
            }
        }

        // أحداث أزرار أرقام آلة حاسبة المرتجع الجانبية
        private void tb_QuintityItem_GotFocus(object sender, RoutedEventArgs e)
        {
            lastFocusedTextBox = sender as TextBox;
        }

        private void CalcNum_Click(object sender, RoutedEventArgs e)
        {
            Button? btn = sender as Button;
            if (btn != null && lastFocusedTextBox != null)
            {
                // A field holding only "0" or "1", including the default "1", is treated as a
                // placeholder, so the first digit replaces it instead of appending.
                if (lastFocusedTextBox.Text == "0" || lastFocusedTextBox.Text == "1")
                    lastFocusedTextBox.Text = "";

                lastFocusedTextBox.Text += btn.Content.ToString();
            }
        }

        

        private void CalcClear_Click(object sender, RoutedEventArgs e)
        {
            if (lastFocusedTextBox != null)
                lastFocusedTextBox.Text = "";
        }

        private void btn_RemoveItem_Click(object sender, RoutedEventArgs e)
        {
            // إذا تم الضغط على زر الحذف بعد تحديد سطر في جدول الاسترجاع
            if (listView3.SelectedItem is ReturnItemTmp selectedItem)
            {
                returnCartList.Remove(selectedItem);
                RefreshReturnCartGrid();
                // The quantity box returns to its default of 1 after a row is removed.
                tb_QuintityItem.Text = "1";
            }
            else
            {
                // حذف حرف من مربع الطلب
                if (lastFocusedTextBox != null && lastFocusedTextBox.Text.Length > 0)
                {
                    lastFocusedTextBox.Text = lastFocusedTextBox.Text.Remove(lastFocusedTextBox.Text.Length - 1);
                }
            }
        }

        private void b_BaclToCasher_Click(object sender, RoutedEventArgs e)
        {
           
            Home? home = Home.Instance;
            if (home != null)
            {
                home.CloseCurrentPage(this);
            }
        }
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Each typed chunk is rejected if it contains any non-digit character, so decimals and
            // signs cannot be typed.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void btn_BackToCasher_Click(object sender, RoutedEventArgs e)
        {
            // جلب الحاوية الرئيسية (StackPanel أو Panel) التي تحتوي على هذا الـ UserControl
            if (this.Parent is Panel parentHome)
            {
                // This view removes itself from its parent panel only when that parent is a Panel.
                // Under any other parent, nothing happens.
                parentHome.Children.Remove(this);
            }
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // The invoice list loads only the sales dated today, the day the view was created.
            bay.SearchItems(today, listView1);
            // Each setting defaults to "0", so a missing key leaves printing off.
            if (typ.GetConfig("PrintActive", "0") == "1")
            {
                if ( typ.GetConfig("PrintActive", "0") != null)
                {
                    activePrint = "1";
                }
                    
            }

            if (typ.GetConfig("PrintSize80", "0") == "1")
            {
                if (typ.GetConfig("PrintSize80", "0") != null)
                {
                    print80 = "1";
                    pb_LogoImage.Width = 260;
                    pb_LogoImage.Height = 80;
                }
                    
            }

            // This check runs after the 80 mm one, so when both sizes are enabled the logo takes
            // the 57 mm dimensions.
            if (typ.GetConfig("PrintSize57", "0") == "1")
            {
                if (typ.GetConfig("PrintSize57", "0") != null)
                {
                    print57 = "1";
                    pb_LogoImage.Width = 170;
                    pb_LogoImage.Height = 50;
                }
                   

            }
        }

        private void tb_QuintityItem_GotFocus(object sender, EventArgs e)
        {
            lastFocusedTextBox = sender as TextBox;
        }

        public void RefreshTotals()
        {
            decimal totalSum = 0;
            foreach (var item in listView1.Items)
            {
                string totalStr = GetPropertyValue(item, "Total");
                if (decimal.TryParse(totalStr, out decimal value))
                {
                    totalSum += value;
                }
            }
            // "N2" formats with two decimals. For example, 1234.5 becomes "1,234.50".
            l_TotalCasher.Text = totalSum.ToString("N2"); // N2 لتنسيق الأرقام العشرية
        }

        private string GetPropertyValue(object item, string propertyName)
        {
            if (item == null) return string.Empty;
            var prop = item.GetType().GetProperty(propertyName);
            // Missing properties and null values both give an empty string, which TryParse
            // rejects, so those rows add nothing.
            return prop != null ? prop.GetValue(item, null)?.ToString() : string.Empty;
        }

        // --- الدوال الداخلية الخاصة بمحرك الطباعة ---
        private void PrintReceipt80()
        {
            PrintDialog printDialog = new PrintDialog();
            try
            {
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    Print80 printer = new Print80();
                    printer.PrintListview80Back(dc, l_idhead.Text, l_TotalCasher.Text, listView3, today);
                }
                // Print errors at 80 mm are caught here, so they never stop the return from being
                // saved or the cart from being cleared.
                printDialog.PrintVisual(drawingVisual, "طباعة فاتورة 80 ملم");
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
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    Print57 printer = new Print57();
                    printer.PrintListView57Back(dc, l_idhead.Text, l_TotalCasher.Text, listView3, today);
                }
                // As at 80 mm, a print error is caught here, after the return has been saved, so
                // the cart is still cleared and the id advanced.
                PrintDialog printDialog = new PrintDialog();
                printDialog.PrintVisual(drawingVisual, "طباعة فاتورة 57 ملم");
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ أثناء الطباعة: " + ex.Message);
            }
        }
    }
}
