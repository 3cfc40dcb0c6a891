/*
 * Draws fixed-layout Arabic receipts onto a WPF DrawingContext supplied by the caller, in a column
 * 270 units wide. The constructor tries once to load a logo from a fixed path into a shared field.
 * Each drawing method checks that field to decide whether the header starts with the logo and a
 * 120-unit gap or with a 20-unit margin. Each method then moves one running yOffset down through
 * the same sequence: receipt id, date and time, separators, a heading, a two-line block per
 * recognised item, the cleaned-up total, a thanks line, a centred time stamp and an end mark. The
 * methods differ in where items come from, in whether the header date is the clock or a caller
 * string, and in the sign shown on the total.
 */
using static ProSale.ItemClass.BayGoodes;
using LiteDB;
using ProSale.BunifyClass;
using ProSale.Formes;
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using ZXing;
using Path = System.IO.Path;

namespace ProSale.ItemClass
{
    /// <summary>
    /// Keeps only the two typefaces and the logo between calls, so one instance can draw any number
    /// of receipts. The typeface fields are public and not readonly, so replacing one changes every
    /// later receipt drawn by this instance.
    /// </summary>
    internal class Print80
    {
        // تعريف الخطوط المستخدمة (Bold, Regular)
        public Typeface ArialBold = new Typeface(new FontFamily("Arial")
            , FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);

        // تعريف الخطوط المستخدمة (Bold, Regular)
        public Typeface ArialRegular = new Typeface(new FontFamily("Arial")
           , FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);


        private string watermarkPath = @"C:\RensatecSell\Photo\BackLogo.jpg";
        /// <summary>
        /// Absolute path read only by LoadLogo; when no file is there the receipts just start
        /// without a logo.
        /// </summary>
        private string logoPath = @"C:\ProSale\Photo\logo.jpg";
        /// <summary>
        /// Null means no usable logo; every drawing method tests it to choose between the 120-unit
        /// and the 20-unit header.
        /// </summary>
        private BitmapImage logoImage = null;
        /// <summary>
        /// The logo is read once here, so a logo file added or replaced after the instance is
        /// created is not picked up until a new instance is made.
        /// </summary>
        public Print80()
        {
            LoadLogo();
        }
        private void LoadLogo()
        {
            // Testing for the file first means a missing logo costs no exception; logoImage simply
            // stays null.
            if (File.Exists(logoPath))
            {
                try
                {
                    logoImage = new BitmapImage();
                    logoImage.BeginInit();
                    logoImage.UriSource = new Uri(logoPath, UriKind.Absolute);
                    // With OnLoad the image is fully decoded inside EndInit, so a broken or
                    // unreadable file throws here, inside the try, rather than later while a
                    // receipt is being drawn.
                    logoImage.CacheOption = BitmapCacheOption.OnLoad; // يحمل الصورة بالكامل، يمكن تغييره إلى OnDemand
                    logoImage.EndInit();
                }
                catch
                {
                    // Any failure, even one raised after the object was created, resets the field,
                    // so a partly initialised image is never passed to DrawImage.
                    logoImage = null;
                }
            }
        }

        /// <summary>
        /// Draws a sale receipt whose rows come from the panel's child controls. Only children of
        /// type ucInvoiceItem produce rows; other children are skipped and move the cursor not at
        /// all. The panel also supplies the DPI scale for every text. Both the header date and the
        /// header time come from the clock at call time. The final yOffset is not returned, so the
        /// drawn height is not reported back to the caller.
        /// </summary>
        public void PrintReceiptData(System.Windows.Media.DrawingContext drawingContext,
            string Id, string Total,
           System.Windows.Controls.Panel flowLayoutPanel)
        {
            // ar-IQ is handed only to FormattedText for text shaping; the date, time and number
            // strings below come from ToString and TryParse calls with no provider, so they follow
            // the thread's current culture.
            CultureInfo culture = CultureInfo.GetCultureInfo("ar-IQ");
            // Running vertical cursor: each block is drawn at its current value, then the cursor
            // moves down by a fixed step, never by the measured height of the text.
            double yOffset = 0;
            // Right-to-left lines are anchored at pagewidht - 10, i.e. x = 260, and centred lines
            // at pagewidht / 2, i.e. x = 135.
            double pagewidht = 270;
            // رسم الشعار في أعلى الفاتورة

            if (logoImage != null)
            {
                // ارفع الشعار قليلًا ليبدأ في الأعلى
                drawingContext.DrawImage(logoImage, new Rect(5, 1, 260, 80));
                // The image covers y 1 to 81 and is stretched to 260 by 80 whatever its own
                // proportions, so moving to 120 leaves about 39 units clear above the receipt
                // number; without a logo the first line sits at y = 20.
                yOffset += 120; // زيد المسافة لأن الشعار بعدها

            }
            else
            {
                // إذا لم يوجد شعار، خلي المساحة أقل
                yOffset += 20;
            }
            // With RightToLeft flow, the point given to DrawText is the right edge of the text, so
            // this line ends at x = 260 and grows leftward as the id gets longer.
            FormattedText invoiceText = new FormattedText(
                "رقم الوصل: " + Id,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            drawingContext.DrawText(invoiceText, new System.Windows.Point(pagewidht - 10, yOffset));

            //----------------------------------
            yOffset += 30;
            FormattedText dateLabelText = new FormattedText(
                "التاريخ: ",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            drawingContext.DrawText(dateLabelText, new System.Windows.Point(pagewidht - 10, yOffset));

            // رسم النص  التاريخ
            FormattedText dateText = new FormattedText(
                DateTime.Now.ToString("yyyy-M-d"),
                culture,
               System.Windows.FlowDirection.LeftToRight,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            // The date is drawn left-to-right starting at x = 153, between the date label (right
            // edge at 260) and the time label (right edge at 120). None of the four positions in
            // this row is measured. The 'yyyy-M-d' format leaves month and day unpadded, so the
            // date's width varies from day to day.
            drawingContext.DrawText(dateText, new System.Windows.Point(153, yOffset));

            // رسم النص "الوقت"
            FormattedText timeLabelText = new FormattedText(
                "الوقت: ",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            drawingContext.DrawText(timeLabelText, new System.Windows.Point(120, yOffset));


            // رسم النص الوقت
            FormattedText timeText = new FormattedText(
                DateTime.Now.ToString("hh:mm tt"),
                culture,
                  System.Windows.FlowDirection.LeftToRight,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            // The 12-hour time with the current culture's AM/PM designator starts at x = 10, the
            // leftmost part of the row. It reads the clock on its own, apart from the date above.
            drawingContext.DrawText(timeText, new System.Windows.Point(10, yOffset));



            //--------------------------------------

            // رسم اكسات زائدة لتقطع الخط
            yOffset += 30;
            // A fixed run of 75 bar characters at size 14 forms the separator. The count is not
            // derived from pagewidht, so the drawn width depends only on Arial's glyph width.
            FormattedText barRow = new FormattedText(
                new string('|', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            drawingContext.DrawText(barRow, new System.Windows.Point(5, yOffset));


            //--------------------------------------

            // رسم النص "التفاصيل"
            yOffset += 20;
            FormattedText detailsTitle = new FormattedText(
                "التفاصيل",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            drawingContext.DrawText(detailsTitle, new System.Windows.Point(pagewidht - 10, yOffset));
            //--------------------------
            yOffset += 20;
            // Built once and drawn twice, above and below the item-name heading, 15 units apart on
            // each side of it.
            FormattedText dashRow = new FormattedText(
                new string('-', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            drawingContext.DrawText(dashRow, new System.Windows.Point(5, yOffset));
            //--------------------------------------
            yOffset += 15;
            FormattedText nameText = new FormattedText(
                "أسم المادة",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            drawingContext.DrawText(nameText, new System.Windows.Point(pagewidht - 10, yOffset));
            //--------------------------                  
            yOffset += 15;
            drawingContext.DrawText(dashRow, new System.Windows.Point(5, yOffset));
            // With a logo the cursor is now at 270: 120 for the receipt number, then +30 date row,
            // +30 bars, +20 title, +20 dashes, +15 heading, +15 dashes and +20. Without a logo
            // every step after the first is the same, giving 170.
            yOffset += 20;
            //========================================
            foreach (object row in flowLayoutPanel.Children)
            {
                // The pattern test filters and casts in one step, so any other kind of child in
                // the panel is passed over and adds no height.
                if (row is ucInvoiceItem line)
                {
                    FormattedText itemNameText = new FormattedText(
                              line.l_Name.Text,
                               culture,
                              System.Windows.FlowDirection.RightToLeft,
                              ArialBold,
                               14,
                            System.Windows.Media.Brushes.Black,
                            VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
                        );
                    drawingContext.DrawText(itemNameText, new System.Windows.Point(pagewidht - 10, yOffset));
                    yOffset += 20;

                    // Quantity, price and line total are taken as the text the item's controls
                    // already display, so this row repeats their on-screen formatting; nothing is
                    // recalculated or checked against Total.
                    string itemDetails = $"العدد: {line.l_Namber.Text}   المبلغ: {line.l_Price.Text}   الاجمالي: {line.l_total.Text}";
                    FormattedText itemDetailsText = new FormattedText(
                             itemDetails,
                               culture,
                              System.Windows.FlowDirection.RightToLeft,
                              ArialRegular,
                               11,
                           System.Windows.Media.Brushes.Black,
                            VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
                        );

                    drawingContext.DrawText(itemDetailsText, new System.Windows.Point(pagewidht - 10, yOffset));
                    // Each item uses 50 units, 20 after the name and 30 after the details. With a
                    // logo and n items the closing bars land at y = 270 + 50n; for 3 items that is
                    // 420.
                    yOffset += 30;

                }
            }
            // رسم اكسات زائدة لتقطع الخط
            FormattedText closingBarRow = new FormattedText(
                new string('|', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            // Drawn where the last item left the cursor, with no extra step. With no items it
            // takes the place the first item name would have had.
            drawingContext.DrawText(closingBarRow, new System.Windows.Point(5, yOffset));
            //---------------------------------------------------

            //---------------------------------

            // رسم المبلغ الاجمالي
            yOffset += 25;
            // Only digits, commas and points are kept, so a currency word, spaces and any sign are
            // dropped before parsing. For example, "15000 د.ع" becomes "15000.", read as 15000.
            string numericValue = new string(Total.Where(c => char.IsDigit(c) || c == ',' || c == '.').ToArray());

            // A null Total throws in Where before reaching here. When nothing parses, for instance
            // when Total holds no digits and numericValue is empty, Total keeps its original text
            // and is printed unchanged. Because TryParse uses the current culture, whether ',' or
            // '.' counts as the decimal point follows the machine's settings.
            if (decimal.TryParse(numericValue, out decimal value))
            {
                // '#,0' rounds to a whole number and groups thousands, so 1234567.6 prints as
                // 1,234,568 under a culture whose group separator is a comma. A minus sign cannot
                // appear, since '-' was stripped above.
                Total = value.ToString("#,0"); // #,0 => فاصلة كل 3 أرقام بدون كسور
            }


            FormattedText totalText = new FormattedText(
                "مبلغ: " + Total,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                15, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            // Size 15, one point above the body text, right edge at x = 260 like the other
            // right-to-left lines.
            drawingContext.DrawText(totalText, new System.Windows.Point(pagewidht - 10, yOffset));
            // The 40-unit step leaves room for the larger 18-point thanks line that follows.
            yOffset += 40;
            FormattedText thanksText = new FormattedText(
                "نشكركم على الشراء من محلاتنا",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                18, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            // With Center alignment and no MaxTextWidth set, the text is centred on the origin's
            // x, so drawing at 135 centres it on the 270-unit page whatever its length.
            thanksText.TextAlignment = System.Windows.TextAlignment.Center;
            drawingContext.DrawText(thanksText, new System.Windows.Point(pagewidht / 2, yOffset));
            yOffset += 30;
            // 24-hour time followed by the date, each from its own DateTime.Now read, so this
            // stamp can differ from the header time by however long drawing took.
            string dateTimeText = " | " + DateTime.Now.ToString("HH:mm:ss") + " | " + DateTime.Now.ToString("yyyy-M-d");

            FormattedText stampText = new FormattedText(
                dateTimeText,
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                12, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            stampText.TextAlignment = System.Windows.TextAlignment.Center;
            drawingContext.DrawText(stampText, new System.Windows.Point(pagewidht / 2, yOffset));

            yOffset += 20;
            // With a logo the total sits at 295 + 50n, the thanks line at 335 + 50n, this stamp at
            // 365 + 50n and the end mark at 385 + 50n; subtract 100 for each without a logo.
            FormattedText endMark = new FormattedText(
                "- o -",
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                12, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip
            );
            endMark.TextAlignment = System.Windows.TextAlignment.Center;
            // Last drawing call. For 3 items with a logo the mark's top is at y = 535, plus its
            // own height at size 12.
            drawingContext.DrawText(endMark, new System.Windows.Point(pagewidht / 2, yOffset));
            //============================


        }

        /// <summary>
        /// Draws the same layout as PrintReceiptData for a ListView holding data objects. Rows come
        /// only from items of type ItemGood, and the header date is the caller's string printed as
        /// given. The header time is still read from the clock, and the list view supplies the DPI
        /// scale.
        /// </summary>
        public void PrintListview(System.Windows.Media.DrawingContext drawingContext,
            string Id, string Total,
           System.Windows.Controls.ListView listView, string date)
        {
            CultureInfo culture = CultureInfo.GetCultureInfo("ar-IQ");
            double yOffset = 0;
            double pagewidht = 270;
            // رسم الشعار في أعلى الفاتورة

            if (logoImage != null)
            {
                // ارفع الشعار قليلًا ليبدأ في الأعلى
                drawingContext.DrawImage(logoImage, new Rect(5, 1, 260, 80));
                // Same header geometry as the sale receipt, so every later offset in this method
                // matches PrintReceiptData step for step.
                yOffset += 120; // زيد المسافة لأن الشعار بعدها

            }
            else
            {
                // إذا لم يوجد شعار، خلي المساحة أقل
                yOffset += 20;
            }
            FormattedText invoiceText = new FormattedText(
                "رقم الوصل: " + Id,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(invoiceText, new System.Windows.Point(pagewidht - 10, yOffset));

            //----------------------------------
            yOffset += 30;
            FormattedText dateLabelText = new FormattedText(
                "التاريخ: ",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(dateLabelText, new System.Windows.Point(pagewidht - 10, yOffset));

            // رسم النص  التاريخ
            FormattedText dateText = new FormattedText(
            date,
                culture,
               System.Windows.FlowDirection.LeftToRight,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            // The date parameter is drawn verbatim, with no parsing or check, so its format and
            // width are entirely the caller's.
            drawingContext.DrawText(dateText, new System.Windows.Point(153, yOffset));

            // رسم النص "الوقت"
            FormattedText timeLabelText = new FormattedText(
                "الوقت: ",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(timeLabelText, new System.Windows.Point(120, yOffset));


            // رسم النص الوقت
            FormattedText timeText = new FormattedText(
                DateTime.Now.ToString("hh:mm tt"),
                culture,
                  System.Windows.FlowDirection.LeftToRight,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            // Unlike the date, the time is the moment of drawing, so the header can pair a
            // caller-supplied date with the current time.
            drawingContext.DrawText(timeText, new System.Windows.Point(10, yOffset));



            //--------------------------------------

            // رسم اكسات زائدة لتقطع الخط
            yOffset += 30;
            FormattedText barRow = new FormattedText(
                new string('|', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(barRow, new System.Windows.Point(5, yOffset));


            //--------------------------------------

            // رسم النص "التفاصيل"
            yOffset += 20;
            FormattedText detailsTitle = new FormattedText(
                "التفاصيل",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(detailsTitle, new System.Windows.Point(pagewidht - 10, yOffset));
            //--------------------------
            yOffset += 20;
            FormattedText dashRow = new FormattedText(
                new string('-', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(dashRow, new System.Windows.Point(5, yOffset));
            //--------------------------------------
            yOffset += 15;
            FormattedText nameText = new FormattedText(
                "أسم المادة",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(nameText, new System.Windows.Point(pagewidht - 10, yOffset));
            //--------------------------                  
            yOffset += 15;
            // Reuses dashRow, so both rules around the heading stay the same.
            drawingContext.DrawText(dashRow, new System.Windows.Point(5, yOffset));
            // Cursor is at 270 with a logo or 170 without, the same as in the sale receipt.
            yOffset += 20;
            //========================================
            foreach (object row in listView.Items)
            {
                // Items is walked in collection order and any other type is skipped without adding
                // height. Reading Items instead of visible containers means rows scrolled out of
                // view are still printed.
                if (row is ItemGood line)
                {
                    FormattedText itemNameText = new FormattedText(
                              line.NameItem,
                               culture,
                              System.Windows.FlowDirection.RightToLeft,
                              ArialBold,
                               14,
                            System.Windows.Media.Brushes.Black,
                            VisualTreeHelper.GetDpi(listView).PixelsPerDip
                        );
                    drawingContext.DrawText(itemNameText, new System.Windows.Point(pagewidht - 10, yOffset));
                    yOffset += 20;

                    // The three values come straight from ItemGood properties and get the current
                    // culture's default formatting; unlike the total, they are not cleaned or
                    // grouped.
                    string itemDetails = $"العدد: {line.Quaintity}   المبلغ: {line.Priece}   الاجمالي: {line.TotalItem}";
                    FormattedText itemDetailsText = new FormattedText(
                             itemDetails,
                               culture,
                              System.Windows.FlowDirection.RightToLeft,
                              ArialRegular,
                               11,
                           System.Windows.Media.Brushes.Black,
                            VisualTreeHelper.GetDpi(listView).PixelsPerDip
                        );

                    drawingContext.DrawText(itemDetailsText, new System.Windows.Point(pagewidht - 10, yOffset));
                    // Again 50 units per item, so n rows put the closing bars at 270 + 50n with a
                    // logo.
                    yOffset += 30;

                }
            }
            // رسم اكسات زائدة لتقطع الخط
            FormattedText closingBarRow = new FormattedText(
                new string('|', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            // Placed directly at the cursor left by the loop, as in the sale receipt.
            drawingContext.DrawText(closingBarRow, new System.Windows.Point(5, yOffset));
            //---------------------------------------------------

            //---------------------------------

            // رسم المبلغ الاجمالي
            yOffset += 25;
            // Same cleanup as the sale receipt: only digits, commas and points survive before the
            // total is parsed.
            string numericValue = new string(Total.Where(c => char.IsDigit(c) || c == ',' || c == '.').ToArray());

            if (decimal.TryParse(numericValue, out decimal value))
            {
                // Rounded and grouped as in the sale receipt; if parsing fails, the caller's text
                // is printed unchanged.
                Total = value.ToString("#,0"); // #,0 => فاصلة كل 3 أرقام بدون كسور
            }


            FormattedText totalText = new FormattedText(
                "مبلغ: " + Total,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                15, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            // Anchored at x = 260 like every other right-to-left line.
            drawingContext.DrawText(totalText, new System.Windows.Point(pagewidht - 10, yOffset));
            yOffset += 40;
            FormattedText thanksText = new FormattedText(
                "نشكركم على الشراء من محلاتنا",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                18, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            thanksText.TextAlignment = System.Windows.TextAlignment.Center;
            // Centred on x = 135; the 18-point size is the largest text on the receipt.
            drawingContext.DrawText(thanksText, new System.Windows.Point(pagewidht / 2, yOffset));
            yOffset += 30;
            // Clock read again at drawing time, separate from the header time and from the
            // caller's date.
            string dateTimeText = " | " + DateTime.Now.ToString("HH:mm:ss") + " | " + DateTime.Now.ToString("yyyy-M-d");

            FormattedText stampText = new FormattedText(
                dateTimeText,
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                12, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            stampText.TextAlignment = System.Windows.TextAlignment.Center;
            drawingContext.DrawText(stampText, new System.Windows.Point(pagewidht / 2, yOffset));

            yOffset += 20;
            FormattedText endMark = new FormattedText(
                "- o -",
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                12, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            endMark.TextAlignment = System.Windows.TextAlignment.Center;
            // Final call; the used height is known only from the fixed steps, 385 + 50n plus the
            // mark's height with a logo.
            drawingContext.DrawText(endMark, new System.Windows.Point(pagewidht / 2, yOffset));
            //============================


        }

        /// <summary>
        /// Draws a returns receipt with the same layout and caller-supplied date as PrintListview.
        /// Rows come only from ReturnItemTmp items, and the total line gets a literal minus prefix.
        /// Any sign in Total itself is stripped during cleanup, so positive and negative totals
        /// print alike.
        /// </summary>
        public void PrintListview80Back(System.Windows.Media.DrawingContext drawingContext,
            string Id, string Total,
           System.Windows.Controls.ListView listView, string date)
        {
            CultureInfo culture = CultureInfo.GetCultureInfo("ar-IQ");
            double yOffset = 0;
            double pagewidht = 270;
            // رسم الشعار في أعلى الفاتورة

            if (logoImage != null)
            {
                // ارفع الشعار قليلًا ليبدأ في الأعلى
                drawingContext.DrawImage(logoImage, new Rect(5, 1, 260, 80));
                // Same 120-unit logo header, keeping all offsets equal to the two other receipts.
                yOffset += 120; // زيد المسافة لأن الشعار بعدها

            }
            else
            {
                // إذا لم يوجد شعار، خلي المساحة أقل
                yOffset += 20;
            }
            FormattedText invoiceText = new FormattedText(
                "رقم الوصل: " + Id,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(invoiceText, new System.Windows.Point(pagewidht - 10, yOffset));

            //----------------------------------
            yOffset += 30;
            FormattedText dateLabelText = new FormattedText(
                "التاريخ: ",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(dateLabelText, new System.Windows.Point(pagewidht - 10, yOffset));

            // رسم النص  التاريخ
            FormattedText dateText = new FormattedText(
            date,
                culture,
               System.Windows.FlowDirection.LeftToRight,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            // Caller's date drawn as given; the time beside it is the current clock.
            drawingContext.DrawText(dateText, new System.Windows.Point(153, yOffset));

            // رسم النص "الوقت"
            FormattedText timeLabelText = new FormattedText(
                "الوقت: ",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(timeLabelText, new System.Windows.Point(120, yOffset));


            // رسم النص الوقت
            FormattedText timeText = new FormattedText(
                DateTime.Now.ToString("hh:mm tt"),
                culture,
                  System.Windows.FlowDirection.LeftToRight,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(timeText, new System.Windows.Point(10, yOffset));



            //--------------------------------------

            // رسم اكسات زائدة لتقطع الخط
            yOffset += 30;
            FormattedText barRow = new FormattedText(
                new string('|', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(barRow, new System.Windows.Point(5, yOffset));


            //--------------------------------------

            // رسم النص "التفاصيل"
            yOffset += 20;
            FormattedText detailsTitle = new FormattedText(
                "التفاصيل",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(detailsTitle, new System.Windows.Point(pagewidht - 10, yOffset));
            //--------------------------
            yOffset += 20;
            FormattedText dashRow = new FormattedText(
                new string('-', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(dashRow, new System.Windows.Point(5, yOffset));
            //--------------------------------------
            yOffset += 15;
            FormattedText nameText = new FormattedText(
                "أسم المادة",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(nameText, new System.Windows.Point(pagewidht - 10, yOffset));
            //--------------------------                  
            yOffset += 15;
            // Second use of dashRow, 15 units below the heading, as in the other receipts.
            drawingContext.DrawText(dashRow, new System.Windows.Point(5, yOffset));
            // Cursor at 270 with a logo, 170 without.
            yOffset += 20;
            //========================================
            foreach (object row in listView.Items)
            {
                // Only ReturnItemTmp entries are printed; any other object in Items is skipped and
                // adds no height.
                if (row is ReturnItemTmp line)
                {
                    FormattedText itemNameText = new FormattedText(
                              line.Name,
                               culture,
                              System.Windows.FlowDirection.RightToLeft,
                              ArialBold,
                               14,
                            System.Windows.Media.Brushes.Black,
                            VisualTreeHelper.GetDpi(listView).PixelsPerDip
                        );
                    drawingContext.DrawText(itemNameText, new System.Windows.Point(pagewidht - 10, yOffset));
                    yOffset += 20;

                    // No sign is added to the per-item quantity, price or line total; only the
                    // overall total line below gets the '-' prefix.
                    string itemDetails = $"العدد: {line.Quantity}   المبلغ: {line.Price}   الاجمالي: {line.Total}";
                    FormattedText itemDetailsText = new FormattedText(
                             itemDetails,
                               culture,
                              System.Windows.FlowDirection.RightToLeft,
                              ArialRegular,
                               11,
                           System.Windows.Media.Brushes.Black,
                            VisualTreeHelper.GetDpi(listView).PixelsPerDip
                        );

                    drawingContext.DrawText(itemDetailsText, new System.Windows.Point(pagewidht - 10, yOffset));
                    // 50 units per returned item, the same spacing as the sale receipts.
                    yOffset += 30;

                }
            }
            // رسم اكسات زائدة لتقطع الخط
            FormattedText closingBarRow = new FormattedText(
                new string('|', 75),
                culture,
                 System.Windows.FlowDirection.LeftToRight,
                 ArialRegular,
                14,
                System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            // Closing bars at 270 + 50n with a logo, directly under the last row.
            drawingContext.DrawText(closingBarRow, new System.Windows.Point(5, yOffset));
            //---------------------------------------------------

            //---------------------------------

            // رسم المبلغ الاجمالي
            yOffset += 25;
            // Stripping to digits, commas and points also removes any minus sign, so the sign
            // printed below comes only from the literal prefix.
            string numericValue = new string(Total.Where(c => char.IsDigit(c) || c == ',' || c == '.').ToArray());

            // If parsing fails, Total keeps its raw text and is printed after the literal minus
            // without reformatting.
            if (decimal.TryParse(numericValue, out decimal value))
            {
                // Only the magnitude is formatted here; the sign is supplied by the text of the
                // total line.
                Total = value.ToString("#,0"); // #,0 => فاصلة كل 3 أرقام بدون كسور
            }


            // Worked case: Total '5000' and Total '-5000' both reduce to '5000', format to '5,000'
            // and are printed after this label with the single minus.
            FormattedText totalText = new FormattedText(
                "مبلغ: -" + Total,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                15, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            drawingContext.DrawText(totalText, new System.Windows.Point(pagewidht - 10, yOffset));
            yOffset += 40;
            // The thanks line is the same wording and size as on the sale receipts, centred on x =
            // 135.
            FormattedText thanksText = new FormattedText(
                "نشكركم على الشراء من محلاتنا",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                18, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            thanksText.TextAlignment = System.Windows.TextAlignment.Center;
            drawingContext.DrawText(thanksText, new System.Windows.Point(pagewidht / 2, yOffset));
            yOffset += 30;
            // Time stamp of drawing, read separately from the header time.
            string dateTimeText = " | " + DateTime.Now.ToString("HH:mm:ss") + " | " + DateTime.Now.ToString("yyyy-M-d");

            FormattedText stampText = new FormattedText(
                dateTimeText,
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                12, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            stampText.TextAlignment = System.Windows.TextAlignment.Center;
            drawingContext.DrawText(stampText, new System.Windows.Point(pagewidht / 2, yOffset));

            yOffset += 20;
            // End mark at 385 + 50n with a logo, the lowest element drawn on the return receipt.
            FormattedText endMark = new FormattedText(
                "- o -",
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                12, System.Windows.Media.Brushes.Black,
                VisualTreeHelper.GetDpi(listView).PixelsPerDip
            );
            endMark.TextAlignment = System.Windows.TextAlignment.Center;
            // Last drawing call; like the other methods, nothing reports the drawn height back.
            drawingContext.DrawText(endMark, new System.Windows.Point(pagewidht / 2, yOffset));
            //============================


        }
    }
}
