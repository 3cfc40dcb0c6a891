using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using ProSale.ItemClass;
using static System.Net.Mime.MediaTypeNames;

namespace ProSale.Formes
{
    public partial class Setting : UserControl
    {
        Typ typ = new Typ();
        public Setting()
        {
            InitializeComponent();
            LoadSavedSettings();
        }

        /// <summary>
        /// While true, the size checkbox handlers return at once, so setting IsChecked from code
        /// does not write the config again.
        /// </summary>
        private bool isUpdatingCheckboxes = false; // متغير لمنع تضارب الحلقات

        private void LoadSavedSettings()
        {
            try
            {
                // تحميل حالة زر الطباعة الرئيسي
                ts_Print.IsChecked = typ.GetConfig("PrintActive", "0") == "1";

                // تحميل حالة الخيارات الجانبية وغلقها موقتاً
                isUpdatingCheckboxes = true;
                cb_Print80.IsChecked = typ.GetConfig("PrintSize80", "0") == "1";
                cb_Print57.IsChecked = typ.GetConfig("PrintSize57", "0") == "1";
                isUpdatingCheckboxes = false;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء تحميل الإعدادات: " + ex.Message);
            }
        }

        private void ts_Logo_CheckedChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Bound to both Checked and Unchecked, so every toggle writes "1" or "0".
        /// </summary>
        private void ts_Print_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (ts_Print.IsChecked == true)
            {
                typ.SetConfig("PrintActive", "1");
            }
            else
            {
                typ.SetConfig("PrintActive", "0");
            }
        }

        private void cb_Print80_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Skips events raised by the code below or by LoadSavedSettings.
            if (isUpdatingCheckboxes) return; // منع الانهيار التلقائي عند التحميل

            isUpdatingCheckboxes = true;
            if (cb_Print80.IsChecked == true)
            {
                typ.SetConfig("PrintSize80", "1");
                typ.SetConfig("PrintSize57", "0");
                // Clearing the other box fires its Unchecked handler, which returns early because
                // the flag is still true.
                cb_Print57.IsChecked = false;
            }
            else
            {
                typ.SetConfig("PrintSize80", "0");
            }
            isUpdatingCheckboxes = false;
        }

        private void cb_Print57_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (isUpdatingCheckboxes) return; // منع الانهيار التلقائي عند التحميل

            isUpdatingCheckboxes = true;
            if (cb_Print57.IsChecked == true)
            {
                typ.SetConfig("PrintSize57", "1");
                typ.SetConfig("PrintSize80", "0");
                cb_Print80.IsChecked = false;
            }
            else
            {
                typ.SetConfig("PrintSize57", "0");
            }
            isUpdatingCheckboxes = false;
        }

        private void d_DateEnd_CheckedChanged(object sender, RoutedEventArgs e)
        {

        }

        private void d_DateHid_CheckedChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Accepts only a JPEG of exactly 540 by 200 pixels and stores it as logo.jpg, the file the
        /// receipts print, in C:\ProSale\Photo.
        /// </summary>
        private void b_Image_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 1. فتح مستكشف الملفات
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "Image files (*.jpeg;*.jpg)|*.jpeg;*.jpg";

                if (openFileDialog.ShowDialog() == true)
                {
                    string sourcePath = openFileDialog.FileName;

                    // 2. فحص أبعاد الصورة أولاً قبل حفظها (قراءة الأبعاد من الملف)
                    int imgWidth = 0;
                    int imgHeight = 0;

                    using (FileStream fileStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read))
                    {
                        // OnLoad decodes fully while the stream is open, so the stream can close
                        // before the frame sizes are used.
                        BitmapDecoder decoder = BitmapDecoder.Create(fileStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                        imgWidth = decoder.Frames[0].PixelWidth;
                        imgHeight = decoder.Frames[0].PixelHeight;
                    }

                    // 3. شرط الأبعاد المطلوبة: 540 عرض و 200 ارتفاع
                    if (imgWidth != 540 || imgHeight != 200)
                    {
                        MessageBox.Show($"عذراً، أبعاد الصورة غير مطابقة للشروط!\n\n" +
                                        $"الأبعاد المطلوبة: 540 × 200 بكسل.\n" +
                                        $"أبعاد صورتك الحالية: {imgWidth} × {imgHeight} بكسل.",
                                        "خطأ في أبعاد الصورة", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return; // يخرج من الدالة فوراً ولا يحفظ الصورة
                    }
                    // Removes the old logo.jpg before the copy, unless it is the chosen file itself;
                    // a .jpeg upload is saved as logo.jpg too.
                    if (File.Exists("C:\\ProSale\\Photo\\logo.jpg")
                        && Path.GetFullPath(sourcePath) != Path.GetFullPath("C:\\ProSale\\Photo\\logo.jpg"))
                    {
                        File.Delete("C:\\ProSale\\Photo\\logo.jpg");
                    }
                    // 4. في حالة كانت الأبعاد صحيحة، نقوم بتجهيز النسخ وتغيير الاسم
                    string targetName = "logo";
                    string fileName = targetName + ".jpg";

                    // The second path is rooted, so Path.Combine returns it and the base directory
                    // is ignored.
                    string destinationFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "C:\\ProSale\\Photo");

                    // التأكد من وجود مجلد Photo في المسار، وإذا لم يوجد ينشئه تلقائياً
                    if (!Directory.Exists(destinationFolder))
                    {
                        Directory.CreateDirectory(destinationFolder);
                    }

                    string destinationPath = Path.Combine(destinationFolder, fileName);

                    // 5. تنفيذ عملية النسخ والتغيير (سيقوم بالكتابة فوق أي صورة قديمة بنفس الاسم)
                    File.Copy(sourcePath, destinationPath, true);

                    MessageBox.Show("تم التحقق من الأبعاد وتغيير اسم الصورة وحفظها بنجاح!", "تم الحفظ");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء فحص أو نقل الصورة: " + ex.Message);
            }
        }
    }
}
