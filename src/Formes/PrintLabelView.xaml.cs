using ProSale.BunifyClass;
using ProSale.ItemClass;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZXing;
using ZXing.Common;

namespace ProSale.Formes
{
    /// <summary>
    /// Interaction logic for PrintLabelView.xaml: the barcode label of an item, drawn into a
    /// DrawingVisual that is both shown and printed.
    /// </summary>
    public partial class PrintLabelView : UserControl
    {
        MaterialesClass materiales = new MaterialesClass();
        /// <summary>
        /// The label of the chosen item; null while no item is chosen.
        /// </summary>
        DrawingVisual label;

        public PrintLabelView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cb_Items.ItemsSource = materiales.GetItemNames();
        }

        private void cb_Items_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Items.SelectedItem == null) return;
            try
            {
                var item = materiales.GetItemByName(cb_Items.SelectedItem.ToString());
                if (item == null) return;
                var writer = new BarcodeWriterPixelData
                {
                    Format = BarcodeFormat.CODE_128,
                    Options = new EncodingOptions { Width = 360, Height = 100, Margin = 0, PureBarcode = true }
                };
                var pixels = writer.Write(item.Barcod);
                BitmapSource barcode = BitmapSource.Create(pixels.Width, pixels.Height, 96, 96,
                    PixelFormats.Bgr32, null, pixels.Pixels, pixels.Width * 4);

                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext dc = visual.RenderOpen())
                {
                    dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, 200, 130));
                    DrawCentred(dc, item.NameItem, 14, 4);
                    dc.DrawImage(barcode, new Rect(10, 26, 180, 50));
                    DrawCentred(dc, item.Barcod, 12, 78);
                    DrawCentred(dc, "السعر: " + item.Sale, 14, 100);
                }
                label = visual;
                img_Label.Source = new DrawingImage(visual.Drawing);
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء رسم الملصق: " + ex.Message);
            }
        }

        private void DrawCentred(DrawingContext dc, string text, double size, double y)
        {
            FormattedText formatted = new FormattedText(text, CultureInfo.GetCultureInfo("ar-IQ"),
                FlowDirection.RightToLeft, new Typeface("Arial"), size, Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
            formatted.TextAlignment = TextAlignment.Center;
            dc.DrawText(formatted, new Point(100, y));
        }

        private void b_Print_Click(object sender, RoutedEventArgs e)
        {
            if (label == null)
            {
                CustomSnackbar.ShowMessage("الرجاء اختيار مادة", Brushes.Red);
                return;
            }
            new PrintDialog().PrintVisual(label, "طباعة ملصق");
        }
    }
}
