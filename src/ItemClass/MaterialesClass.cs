/*
 * Keeps the stock of sale items in an embedded LiteDB file and feeds it to WPF views. Each public
 * method opens the database from dbPath, works on the "MaterialesDB" collection and disposes the
 * database before returning, so no connection outlives a call and the calls need no set order.
 * Items are added, edited and deleted, and their stored quantity text is lowered or raised by name
 * as goods go out or come back. Readers either bind item lists to a ListView or fill a panel with
 * one rounded button per item, whose Tag carries the item Id for GetItemById. GetSalesStatistics
 * reads a second collection of invoice headers to total today's sales.
 */
using ProSale.BunifyClass.CustomControls.RJControls;
using LiteDB;
using static ProSale.ItemClass.BayGoodes;
using ProSale.BunifyClass;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ProSale.ItemClass
{
    public class MaterialesClass
    {
        /// <summary>
        /// Connection string used by every method. Shared connection mode lets the many short-lived
        /// LiteDatabase instances opened here, and any opened by other code, use the same file
        /// without one holding it exclusively.
        /// </summary>
        public static string dbPath = @"Filename=C:\ProSale\IT\ITM.db;Password=YOUR_DB_PASSWORD;Connection=shared";

        /// <summary>
        /// Each of the three button-building methods reuses this field for every new button, so
        /// after a fill it refers only to the last button added.
        /// </summary>
        private Button buttonX;
        /// <summary>
        /// Opens the database and takes the items collection without reading or writing any
        /// document. Errors are shown in a message box.
        /// </summary>
        public void CreateList()
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("حدث خطأ: " + ex.Message);
            }
        }
        /// <summary>
        /// Stored item document. Only Id and TypItem are typed; Quoantity, Limty, Sale, Bay, Gruop
        /// and DateTime are kept as text, so every comparison, sum or display of a number first
        /// parses them.
        /// </summary>
        public class Materialesitem
        {
            /// <summary>
            /// Insert leaves this at 0, so LiteDB assigns the next integer when the item is stored.
            /// UpdateItem, DeleteItem, GetItemById and the button Tags all address items by it.
            /// </summary>
            public int Id { get; set; }
            public string Barcod { get; set; }
            public string NameItem { get; set; }
            public string Quoantity { get; set; }
            public string Limty { get; set; }
            public string Sale { get; set; }
            public string Bay { get; set; }
            public string Gruop { get; set; }
            public string DateTime { get; set; }
            public bool TypItem { get; set; }
        }

        /// <summary>
        /// Refuses the insert when any stored item has the same name or the same barcode, shows a
        /// red snackbar and writes nothing. For example, a new barcode paired with an existing name
        /// is still rejected. Otherwise all fields are stored as given, with no parsing or
        /// trimming, and a green snackbar confirms the save.
        /// </summary>
        public void Insert(string barcod, string nameitem, string quoantity, string limty, string sale, string bay, string gruop, string time,bool typItem)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {

                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                    var existingItem = col.FindOne(x => x.NameItem == nameitem || x.Barcod == barcod);
                    if (existingItem != null)
                    {
                        
                        CustomSnackbar.ShowMessage("المادة موجودة بالفعل في المخزن!", System.Windows.Media.Brushes.Red);
                        return;
                    }
                    var newItem = new Materialesitem
                    {
                        Barcod = barcod,
                        NameItem = nameitem,
                        Quoantity = quoantity,
                        Limty = limty,
                        Sale = sale,
                        Bay = bay,
                        Gruop = gruop,
                        DateTime = time,
                        TypItem=typItem
                    };
                    col.Insert(newItem);
              CustomSnackbar.ShowMessage("تم حفظ المواد بنجاح!", System.Windows.Media.Brushes.Green);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("حدث خطأ أثناء الإدراج: " + ex.Message);
            }
        }

        /// <summary>
        /// Overwrites every field except TypItem on the item with this Id; TypItem keeps its stored
        /// value. An unknown Id changes nothing and shows no message. No duplicate check is made
        /// here, so an edit can leave two items with the same name or barcode.
        /// </summary>
        public void UpdateItem(int id, string barcod, string nameitem, string quoantity, string limty, string sale, string bay, string gruop, string time)
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");

                    var member = col.FindById(id);
                    if (member != null)
                    {
                        member.Barcod = barcod;
                        member.NameItem = nameitem;
                        member.Quoantity = quoantity;
                        member.Limty = limty;
                        member.Sale = sale;
                        member.Bay = bay;
                        member.Gruop = gruop;
                        member.DateTime = time;
                        col.Update(member);
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("حدث خطأ أثناء التحديث: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns at most one entry, for today only. Invoice headers whose Day text parses as a
        /// date falling today are grouped, and their Total texts are summed. For example, three
        /// headers today with totals "100", "250" and "" give Amount 350. With no sales today, or
        /// after an error and its message box, the list is empty.
        /// </summary>
        public List<DailyEntry> GetSalesStatistics()
        {
            var data = new List<DailyEntry>();
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<HeadFatora>("HeadFatoraDB");
                    // Every header is read into memory and filtered afterwards in LINQ, because
                    // Day is free text that must be parsed before it can be compared.
                    var all = col.FindAll().ToList();

                    // تحويل التواريخ مع التحقق من الصحة
                    var valid = all.Where(x => !string.IsNullOrWhiteSpace(x.Day))
                                   .Select(x => new
                                   {
                                       Item = x,
                                       ParsedDate = TryParseAnyDate(x.Day.Trim())
                                   })
                                   .Where(x => x.ParsedDate != null)
                                   .ToList();

                    // DateTime.Today follows the machine's local clock, so "today" is the local
                    // date.
                    var today = DateTime.Today.Date;

                    // After the filter to today's date, the grouping can only produce one group.
                    // Id is fixed at 1, and Note carries the date in yyyy-MM-dd form.
                    var grouped = valid
                            .Where(x => x.ParsedDate.Value.Date == today)
                            .GroupBy(x => x.ParsedDate.Value.Date)
                            .Select(g => new DailyEntry
                            {
                                Id = 1,
                                Date = g.Key,
                                Amount = g.Sum(x =>
                                {
                                    // TryParse leaves val at 0 when Total is empty or not a number
                                    // in the current culture, so such an invoice adds nothing
                                    // instead of failing the whole sum.
                                    decimal.TryParse(x.Item.Total, out decimal val);
                                    return val;
                                }),
                                Note = $"مبيعات يوم {g.Key:yyyy-MM-dd}"
                            })
                            .ToList();


                    data.AddRange(grouped);

                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("خطأ: " + ex.Message);
            }

            return data;
        }


        /// <summary>
        /// First tries the current culture's general parsing, then a fixed list of exact invariant
        /// patterns. Blank text, or text that matches neither, gives null. Because the culture
        /// parse runs first, a value whose day and month could be swapped is read in the machine's
        /// own order, and the exact list only decides text the culture rejects.
        /// </summary>
        private DateTime? TryParseAnyDate(string? s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            if (DateTime.TryParse(s, out var d)) return d;
            string[] formats = new[]
            {
                "yyyy-MM-dd", "yyyy/MM/dd", "dd/MM/yyyy", "MM/dd/yyyy",
                "yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "dd-MM-yyyy"
            };
            // The patterns are tried in list order and the first that fits is used.
            // DateTimeStyles.None applies no time-zone adjustment.
            if (DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return null;
        }

        /// <summary>
        /// Removes the item with this Id. An unknown Id is not an error and changes nothing.
        /// </summary>
        public void DeleteItem(int id)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");

                    col.Delete(id);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("حدث خطأ أثناء الحذف: " + ex.Message);
            }
        }
        /// <summary>
        /// Counts the items whose limit is at least their quantity, the same test as
        /// selectAllLimite and GetLowStockItems. Text that does not parse counts as 0, so an item
        /// with empty quantity and limit "5" is counted, and so is one with both empty (0 &gt;= 0).
        /// Any error returns 0, which looks the same as having no shortage.
        /// </summary>
        public int GetItemsAtOrBelowLimitCount()
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                    var allItems = col.FindAll().ToList();
                    int count = allItems.Count(item =>
                    {
                        double.TryParse(item.Quoantity, out double q);
                        double.TryParse(item.Limty, out double l);

                        return l >= q; // شرط النقص
                    });
                    return count;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Binds the ListView to the items whose name or barcode contains the search text. Matching
        /// is by substring, so "12" finds barcode "5123". Setting ItemsSource replaces any earlier
        /// list.
        /// </summary>
        public void SearchItems(string searchTerm, ListView listView1)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                    var result = col.Find(x => x.NameItem.Contains(searchTerm) || x.Barcod.Contains(searchTerm)).ToList();

                    listView1.ItemsSource = result;
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("حدث خطأ أثناء البحث: " + ex.Message);
            }
        }
        /// <summary>
        /// Binds the ListView to every stored item, replacing whatever it showed before.
        /// </summary>
        public void selectAll(ListView listView1)
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                    var result = col.FindAll().ToList();

                    listView1.ItemsSource = result;
                }
            }
            catch (System.Exception ex)
            {

                System.Windows.MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
        /// <summary>
        /// Shows only the items at or below their limit, using the same parse-as-zero rule as
        /// GetItemsAtOrBelowLimitCount.
        /// </summary>
        public void selectAllLimite(ListView listView1)
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                    var result = col.FindAll().ToList();

                    // تصفية العناصر حسب شرط Limty >= Quoantity
                    var filteredResult = result.Where(item =>
                    {
                        double.TryParse(item.Quoantity, out double quantity);
                        double.TryParse(item.Limty, out double limit);

                        return limit >= quantity; // شرط العرض
                    }).ToList();
                    listView1.ItemsSource = filteredResult;
                }
            }
            catch (System.Exception ex)
            {

                System.Windows.MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
        /// <summary>
        /// Rebuilds the panel with one fixed-size button per item. Each button's Tag holds the item
        /// Id for GetItemById, and its clicks go to the given handler. The label is the name above
        /// the Sale value, formatted with group separators and with any fraction rounded off; for
        /// example, "1500" shows as "1,500" with the current culture's separator. An error part way
        /// through leaves only the buttons added so far.
        /// </summary>
        public void SelectAllButtonBay(Panel flowLayoutPanel, RoutedEventHandler ItemsButton_Click)
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");

                    var result = col.FindAll().ToList();

                    // Clearing first makes each call replace the panel's buttons instead of adding
                    // to them.
                    flowLayoutPanel.Children.Clear();

                    foreach (var member in result)
                    {
                        buttonX = new Button();
                        buttonX.Tag = member.Id;
                        buttonX.Width = 150;
                        buttonX.Height = 50;
                        buttonX.Margin = new Thickness(5);

                        // Empty or non-numeric Sale text shows as 0, so the rest of the items
                        // still get their buttons.
                        decimal.TryParse(member.Sale, out decimal amount);
                        TextBlock textBlock = new TextBlock
                        {
                            Text = member.NameItem + "\n" + amount.ToString("#,0"),
                            TextAlignment = TextAlignment.Center,
                            FontFamily = new System.Windows.Media.FontFamily("Calibri"), // خط بسيط
                            FontSize = 14,
                            FontWeight = FontWeights.Bold,
                            Foreground = Brushes.Black
                        };

                        buttonX.Content = textBlock;
                        buttonX.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(242, 242, 242));
                        buttonX.BorderBrush = Brushes.Black;
                        buttonX.BorderThickness = new Thickness(2);
                        // إنشاء قالب مخصص للزر
                        ControlTemplate template = new ControlTemplate(typeof(Button));

                        // The border takes the button's brushes and thickness as fixed values at
                        // this point, not as bindings. Changing the button's Background or
                        // BorderBrush later therefore does not change what is drawn.
                        FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
                        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(10)); // الزوايا المدورة
                        border.SetValue(Border.BackgroundProperty, buttonX.Background);
                        border.SetValue(Border.BorderBrushProperty, buttonX.BorderBrush);
                        border.SetValue(Border.BorderThicknessProperty, buttonX.BorderThickness);

                        FrameworkElementFactory contentPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
                        contentPresenter.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                        contentPresenter.SetValue(ContentPresenter.VerticalAlignmentProperty, VerticalAlignment.Center);

                        border.AppendChild(contentPresenter);
                        // The new template replaces the default button chrome. The only visuals
                        // are this rounded border and the centred content, and the template has no
                        // triggers for hover or press.
                        template.VisualTree = border;
                        buttonX.Template = template;

                        flowLayoutPanel.Children.Add(buttonX);

                        buttonX.Click += ItemsButton_Click;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
        /// <summary>
        /// Looks up the item by name with surrounding spaces ignored on both sides, whereas
        /// DecrementByName and IncrementByName compare names exactly. Errors are written to the
        /// console, not to a message box.
        /// </summary>
        public void CheckStockLimit(string name)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath + ";Connection=shared"))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                    var member = col.FindOne(x => x.NameItem.Trim() == name.Trim());

                    if (member != null)
                    {
                        double.TryParse(member.Quoantity, out double quantity);
                        double.TryParse(member.Limty, out double limit);
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("خطأ في فحص الحد الأدنى: " + ex.Message);
            }
        }
        /// <summary>
        /// Builds the same button layout as SelectAllButtonBay, but only for items whose name or
        /// barcode contains the given text. The query is enumerated inside the using block, while
        /// the database is still open.
        /// </summary>
        public void SearchItem(string item, Panel flowLayoutPanel, RoutedEventHandler ItemsButton_Click)
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                    var result = col.Find(x => x.NameItem.Contains(item)|| x.Barcod.Contains(item));


                    flowLayoutPanel.Children.Clear();

                    foreach (var member in result)
                    {
                        buttonX = new Button();
                        buttonX.Tag = member.Id;
                        buttonX.Width = 150;
                        buttonX.Height = 50;
                        buttonX.Margin = new Thickness(5);

                        // As in SelectAllButtonBay, Sale text that does not parse shows as 0.
                        decimal.TryParse(member.Sale, out decimal amount);
                        TextBlock textBlock = new TextBlock
                        {
                            Text = member.NameItem + "\n" + amount.ToString("#,0"),
                            TextAlignment = TextAlignment.Center,
                            FontFamily = new System.Windows.Media.FontFamily("Calibri"), // خط بسيط
                            FontSize = 14,
                            FontWeight = FontWeights.Bold,
                            Foreground = Brushes.Black
                        };

                        buttonX.Content = textBlock;
                        buttonX.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(242, 242, 242));
                        buttonX.BorderBrush = Brushes.Black;
                        buttonX.BorderThickness = new Thickness(2);
                        // إنشاء قالب مخصص للزر
                        ControlTemplate template = new ControlTemplate(typeof(Button));

                        FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
                        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(10)); // الزوايا المدورة
                        border.SetValue(Border.BackgroundProperty, buttonX.Background);
                        border.SetValue(Border.BorderBrushProperty, buttonX.BorderBrush);
                        border.SetValue(Border.BorderThicknessProperty, buttonX.BorderThickness);

                        FrameworkElementFactory contentPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
                        contentPresenter.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                        contentPresenter.SetValue(ContentPresenter.VerticalAlignmentProperty, VerticalAlignment.Center);

                        border.AppendChild(contentPresenter);
                        template.VisualTree = border;
                        buttonX.Template = template;

                        flowLayoutPanel.Children.Add(buttonX);

                        buttonX.Click += ItemsButton_Click;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
        /// <summary>
        /// Builds the same button layout as SelectAllButtonBay for items whose group text contains
        /// the given value. A group name that is part of another one, such as "A" within "AB",
        /// therefore brings in that group's items too.
        /// </summary>
        public void SelectButtonGruop(Panel flowLayoutPanel, RoutedEventHandler ItemsButton_Click, string gruop)
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");
                    var result = col.Find(x => x.Gruop.Contains(gruop)).ToList(); // البحث عن المنتجات التي تحتوي على اسم المجموعة

                    flowLayoutPanel.Children.Clear();

                    foreach (var member in result)
                    {
                        buttonX = new Button();
                        buttonX.Tag = member.Id;
                        buttonX.Width = 150;
                        buttonX.Height = 50;
                        buttonX.Margin = new Thickness(5);

                        // As in SelectAllButtonBay, Sale text that does not parse shows as 0.
                        decimal.TryParse(member.Sale, out decimal amount);
                        TextBlock textBlock = new TextBlock
                        {
                            Text = member.NameItem + "\n" + amount.ToString("#,0"),
                            TextAlignment = TextAlignment.Center,
                            FontFamily = new System.Windows.Media.FontFamily("Calibri"), // خط بسيط
                            FontSize = 14,
                            FontWeight = FontWeights.Bold,
                            Foreground = Brushes.Black
                        };

                        buttonX.Content = textBlock;
                        buttonX.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(242, 242, 242));
                        buttonX.BorderBrush = Brushes.Black;
                        buttonX.BorderThickness = new Thickness(2);
                        // إنشاء قالب مخصص للزر
                        ControlTemplate template = new ControlTemplate(typeof(Button));

                        FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
                        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(10)); // الزوايا المدورة
                        border.SetValue(Border.BackgroundProperty, buttonX.Background);
                        border.SetValue(Border.BorderBrushProperty, buttonX.BorderBrush);
                        border.SetValue(Border.BorderThicknessProperty, buttonX.BorderThickness);

                        FrameworkElementFactory contentPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
                        contentPresenter.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                        contentPresenter.SetValue(ContentPresenter.VerticalAlignmentProperty, VerticalAlignment.Center);

                        border.AppendChild(contentPresenter);
                        template.VisualTree = border;
                        buttonX.Template = template;

                        flowLayoutPanel.Children.Add(buttonX);

                        buttonX.Click += ItemsButton_Click;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
        /// <summary>
        /// Lowers the stored quantity of the first item whose name equals the argument exactly. If
        /// no item matches, or its quantity text does not parse, nothing changes and no message is
        /// shown.
        /// </summary>
        public void DecrementByName(string name, double amountToSubtract)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");

                    // البحث عن المادة حسب الاسم
                    var member = col.FindOne(x => x.NameItem == name);

                    if (member != null)
                    {
                        // تحويل الكمية الحالية إلى decimal
                        if (decimal.TryParse(member.Quoantity, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal currentQuantity))
                        {
                            // تنفيذ العملية باستخدام العلامة العشرية النقطة
                            // Nothing keeps the result at or above zero. Selling 5 of an item with
                            // quantity "3" stores "-2", and the item then counts as low stock.
                            decimal updatedQuantity = currentQuantity - (decimal)amountToSubtract;
                            // Dividing by one at the largest decimal scale strips trailing zeros.
                            // For example, "5.00" minus 2 gives 3.00, which becomes 3 and is
                            // stored as "3" instead of "3.00".
                            decimal updatedQuantitys = updatedQuantity / 1.000000000000000000000000000000000m;

                            // The invariant culture writes a dot as the decimal separator whatever
                            // the machine's culture. The parse above uses NumberStyles.Any with
                            // the same culture, so it also accepts thousands commas, and "1,250.5"
                            // reads as 1250.5.
                            member.Quoantity = updatedQuantitys.ToString("G", CultureInfo.InvariantCulture);

                            // تحديث السجل في قاعدة البيانات
                            col.Update(member);
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("خطأ في تنقيص المخزن: " + ex.Message);
            }
        }
        /// <summary>
        /// Raises the quantity of the first item whose name matches exactly. A missing item or an
        /// unparseable quantity is skipped silently, as in DecrementByName.
        /// </summary>
        public void IncrementByName(string name, double amountToAdd)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Materialesitem>("MaterialesDB");

                    // البحث عن المادة حسب الاسم
                    var member = col.FindOne(x => x.NameItem == name);

                    if (member != null)
                    {
                        // تحويل الكمية الحالية إلى decimal
                        if (decimal.TryParse(member.Quoantity, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal currentQuantity))
                        {
                            // تنفيذ العملية باستخدام العلامة العشرية النقطة
                            // This mirrors DecrementByName but adds, which returns sold quantity
                            // to stock. For example, "3" plus 2.5 is stored as "5.5".
                            decimal updatedQuantity = currentQuantity + (decimal)amountToAdd;
                            // This trims trailing zeros the same way as in DecrementByName.
                            decimal updatedQuantitys = updatedQuantity / 1.000000000000000000000000000000000m;

                            member.Quoantity = updatedQuantitys.ToString("G", CultureInfo.InvariantCulture);

                            // تحديث السجل في قاعدة البيانات
                            col.Update(member);
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show("خطأ في إرجاع المواد للمخزن: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the first item whose name equals the argument exactly, or null if none does.
        /// There is no try/catch here, so database errors reach the caller.
        /// </summary>
        public Materialesitem? GetItemByName(string itemName)
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<Materialesitem>("MaterialesDB");
                return col.FindOne(x => x.NameItem == itemName);
            }
        }

        /// <summary>
        /// The item behind a cashier's item button, whose Tag holds the Id. Null for an unknown id.
        /// </summary>
        public Materialesitem GetItemById(int id)
        {
            // Database errors are not caught here and reach the caller.
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<Materialesitem>("MaterialesDB");
                return col.FindById(id);
            }
        }

        /// <summary>
        /// Null or empty names are skipped, so the array can be shorter than the item count.
        /// Duplicate names are kept.
        /// </summary>
        public string[] GetItemNames()
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<Materialesitem>("MaterialesDB");
                return col.FindAll()
                      .Select(x => x.NameItem)
                      .Where(x => !string.IsNullOrEmpty(x))
                      .ToArray();
            }
        }
        /// <summary>
        /// Applies the same low-stock test as GetItemsAtOrBelowLimitCount: quantity at or below the
        /// limit, with unparsed text taken as 0. Unlike that method, there is no try/catch, so
        /// errors reach this method's caller and the two refresh methods below.
        /// </summary>
        public List<Materialesitem> GetLowStockItems()
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<Materialesitem>("MaterialesDB");

                // FindAll يرجع IEnumerable -> لازم تعملي ToList() قبل ListView
                List<Materialesitem> lowItems =  col.FindAll()
                                            .Where(x =>
                                            {
                                                double.TryParse(x.Quoantity, out double q);
                                                double.TryParse(x.Limty, out double l);
                                                return q <= l;
                                            })
                                            .ToList();
                return lowItems;
            }
        }


        /// <summary>
        /// Rebinds the list to a fresh low-stock query on every call. Errors from GetLowStockItems
        /// are not caught.
        /// </summary>
        public void RefreshShortageAlerts(ListView lvShortages)
        {
            var lowItems = GetLowStockItems();
            lvShortages.ItemsSource = lowItems;
        }

        /// <summary>
        /// Shows the shortage count on the badge when there is at least one shortage. With none, it
        /// sets "0" and hides the badge with Hidden, so the badge keeps its layout space. Each call
        /// runs a full query.
        /// </summary>
        public void RefreshShortageNamber(TextBlock lblCount)
        {
            var lowItems = GetLowStockItems();
            if (lowItems.Count > 0)
            {
                lblCount.Text = lowItems.Count.ToString();

                lblCount.Visibility = Visibility.Visible;
            }
            else
            {
                lblCount.Text = "0";
                lblCount.Visibility = Visibility.Hidden;
            }

        }

    }
}
