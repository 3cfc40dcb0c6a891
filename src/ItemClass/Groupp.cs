/*
 * Stores product groups in a LiteDB collection named Groups and shows them in WPF controls. Every
 * method opens its own LiteDatabase from dbPath, does one read or write inside a using block and
 * then disposes it, so no connection is held between calls and the methods need no call order.
 * Writes come through InsertGroup, UpdateGroup (by Id) and DeleteGroup (by name). Reads fill a
 * ComboBox with names, a ListView with Group objects, or panels with buttons whose Tag carries the
 * group Id. Exceptions are caught in each method and shown in a MessageBox instead of being
 * rethrown.
 */
using LiteDB;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ProSale.ItemClass
{
    internal class Groupp
    {
        /// <summary>
        /// Every method in the class builds its connection from this string, and shared connection
        /// mode lets the separate LiteDatabase instances they open use the same file.
        /// </summary>
        private string dbPath = @"Filename=C:\ProSale\IT\ITM.db;Password=YOUR_DB_PASSWORD;Connection=shared";
        /// <summary>
        /// Document shape of the Groups collection: LiteDB maps the Id property to the document key
        /// _id, and NameGroup is the only other stored field.
        /// </summary>
        public class Group
        {
            public int Id { get; set; }
            public string? NameGroup { get; set; }
        }
        public void CreateGroupDatabase()
        {
            try
            {

                // Opening a LiteDatabase creates the file at the path if it does not exist, while
                // the collection handle fetched below is discarded with nothing written.
                using (var db = new LiteDatabase(dbPath))
                {
                    var groupeCol = db.GetCollection<Group>("Groups", BsonAutoId.ObjectId);

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ: " + ex.Message);
            }
        }
        /// <summary>
        /// Wraps the name in a new Group with Id unset and leaves the key to the collection's
        /// auto-id setting. Names are not checked for duplicates, so the same name can be stored
        /// twice.
        /// </summary>
        public void InsertGroup(string nameGroup)
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {
                    var groupeCol = db.GetCollection<Group>("Groups", BsonAutoId.ObjectId);

                    var gr = new Group
                    {
                        NameGroup = nameGroup
                    };

                    // إدراج العنصر في قاعدة البيانات
                    groupeCol.Insert(gr);
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show("حدث خطأ أثناء الإدراج: " + ex.Message);
            }

        }
        /// <summary>
        /// Clears the ComboBox first, so a repeat call replaces the list rather than appending to
        /// it. Only names are added, so the selected item is a name string, which is the key
        /// DeleteGroup takes.
        /// </summary>
        public void SelectAllComboBox(ComboBox comboBox1)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    // ToList reads every document before the using block disposes the database,
                    // because FindAll is enumerated lazily.
                    var GRCol = db.GetCollection<Group>("Groups", BsonAutoId.ObjectId);

                    // استعلام جميع البيانات
                    var allGroup = GRCol.FindAll().ToList();

                    // عرض البيانات في ComboBox
                    comboBox1.Items.Clear();
                    foreach (var group in allGroup)
                    {
                        comboBox1.Items.Add(group.NameGroup);
                    }



                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
        public void DeleteGroup(string groupName)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var GRCol = db.GetCollection<Group>("Groups", BsonAutoId.ObjectId);

                    // FindOne returns only the first match, so with duplicate names one call
                    // removes a single group. A name with no match leaves the collection
                    // unchanged.
                    var itemToDelete = GRCol.FindOne(x => x.NameGroup == groupName);
                    if (itemToDelete != null)
                    {
                        GRCol.Delete(itemToDelete.Id);

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء الحذف: " + ex.Message);
            }
        }
        public void UpdateGroup(int id, string newNameGroup)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var GRCol = db.GetCollection<Group>("Groups", BsonAutoId.ObjectId);

                    // An id that is not in the collection makes FindById return null, and the
                    // method then does nothing without any message. Update writes the whole Group
                    // back under the same Id.
                    var gpToUpdate = GRCol.FindById(id); // البحث باستخدام ID
                    if (gpToUpdate != null)
                    {
                        gpToUpdate.NameGroup = newNameGroup;
                        GRCol.Update(gpToUpdate);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء التحديث: " + ex.Message);
            }
        }
        /// <summary>
        /// Binds the ListView to the Group objects themselves, so item templates can bind Id and
        /// NameGroup. Assigning ItemsSource replaces any earlier list.
        /// </summary>
        public void selectAllGroupsToListView(ListView listView1)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var GRCol = db.GetCollection<Group>("Groups", BsonAutoId.ObjectId);

                    // استعلام جميع البيانات
                    var allGroup = GRCol.FindAll().ToList();

                    // عرض البيانات في ListView
                    listView1.ItemsSource = allGroup;

                   
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
        /// <summary>
        /// Adds one button for each group whose name contains item as a substring. The panel's
        /// existing children are kept, so calling this again appends another set.
        /// </summary>
        public void SelectAllGroupButton(WrapPanel wrapPanel, RoutedEventHandler ItemsButton_Click, string item)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Group>("Groups");

                    var query = col.Find(x => x.NameGroup.Contains(item));
                    var allGroups = query.ToList();

                    foreach (var group in allGroups)
                    {
                        // Tag holds the group Id, linking the button back to the stored document.
                        // Each WrapPanel slot is 170 wide plus a margin of 5 on each side, 180 in
                        // all, so a panel 540 wide holds three buttons per row.
                        Button btn = new Button
                        {
                            Tag = group.Id,
                            Width = 170,
                            Height = 30,
                            Content = group.NameGroup,
                            FontFamily = new FontFamily("Calibri"),
                            FontSize = 12,
                            FontWeight = FontWeights.Bold,
                            Margin = new Thickness(5),
                            Cursor = System.Windows.Input.Cursors.Hand,

                        };



                        // تطبيق قالب مخصص على الزر
                        var buttonTemplate = new ControlTemplate(typeof(Button));
                        // The template is built in code: a rounded Border with no visible edge,
                        // holding a centred ContentPresenter that shows the button's Content, the
                        // group name. Replacing Template drops the default button chrome,
                        // including its hover and pressed looks.
                        var border = new FrameworkElementFactory(typeof(Border));
                        border.SetValue(Border.BackgroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F2F2F2"))); // خلفية باستيل
                        border.SetValue(Border.BorderBrushProperty, Brushes.Transparent); // إزالة الحدود
                        border.SetValue(Border.BorderThicknessProperty, new Thickness(0)); // إزالة سمك الحدود

                        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(8)); // زوايا دائرية

                        // إضافة محاذاة المحتوى في المنتصف
                        var contentPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
                        contentPresenter.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                        contentPresenter.SetValue(ContentPresenter.VerticalAlignmentProperty, VerticalAlignment.Center);
                        border.AppendChild(contentPresenter);

                        buttonTemplate.VisualTree = border;

                        btn.Template = buttonTemplate;

                        // تحسين عرض الزر بصريًا
                        btn.Foreground = Brushes.Black; // لون النص

                        wrapPanel.Children.Add(btn);
                        // Every button gets the same handler, so Tag is the only thing that tells
                        // the clicked group apart.
                        btn.Click += ItemsButton_Click;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
        /// <summary>
        /// Lists every group as a button in a StackPanel, with no name filter, and like
        /// SelectAllGroupButton appends to the existing children. Each button is 30 high with a
        /// bottom margin of 10, so five groups take 200 of height.
        /// </summary>
        public void SelectAllGroup(StackPanel wrapPanel, RoutedEventHandler ItemsButton_Click)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Group>("Groups");

                    var allGroups = col.FindAll().ToList();
                    foreach (var group in allGroups)
                    {
                        // The Style comes from the application resource RoundedButtonWithShadow.
                        // FindResource throws if it is missing, and the catch turns that into a
                        // message. The Template set below is a local value, so it takes precedence
                        // over any Template setter in that style while the style's other setters
                        // still apply.
                        Button btn = new Button
                        {
                            Tag = group.Id,
                            Width = 155,
                            Height = 30,
                            Content = group.NameGroup,
                            FontFamily = new FontFamily("Calibri"),
                            FontSize = 12,
                            Style = (Style)Application.Current.FindResource("RoundedButtonWithShadow"),
                            FontWeight = FontWeights.Bold,
                            Margin = new Thickness(0, 0, 0, 10),
                            Cursor = System.Windows.Input.Cursors.Hand,

                        };



                        // تطبيق قالب مخصص على الزر
                        var buttonTemplate = new ControlTemplate(typeof(Button));
                        var border = new FrameworkElementFactory(typeof(Border));
                        border.SetValue(Border.BackgroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F2F2F2"))); // خلفية باستيل
                        // Unlike the WrapPanel buttons, these get a black border 1.5 wide and a
                        // corner radius of 10.
                        border.SetValue(Border.BorderBrushProperty, Brushes.Black);
                        border.SetValue(Border.BorderThicknessProperty, new Thickness(1.5));
                        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(10)); // زوايا دائرية

                        // إضافة محاذاة المحتوى في المنتصف
                        var contentPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
                        contentPresenter.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                        contentPresenter.SetValue(ContentPresenter.VerticalAlignmentProperty, VerticalAlignment.Center);
                        border.AppendChild(contentPresenter);

                        buttonTemplate.VisualTree = border;

                        btn.Template = buttonTemplate;

                        // تحسين عرض الزر بصريًا
                        btn.Foreground = Brushes.Black; // لون النص

                        wrapPanel.Children.Add(btn);
                        btn.Click += ItemsButton_Click;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
    }
}
