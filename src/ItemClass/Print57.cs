/*
 * Draws fixed-layout, right-to-left Arabic receipts, 185 units wide, onto a DrawingContext that
 * the caller supplies and later closes. The constructor loads an optional logo once into a shared
 * field, and each of the three drawing methods reuses it. Every method moves a single vertical
 * cursor y down the page: logo, title, receipt number, date and time, rules and a column header,
 * then one two-row block per recognised item, then the formatted total, a thank-you line and a
 * timestamp footer. The methods differ only in where items and the date come from, and in the
 * minus sign before a return's total.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace ProSale.ItemClass
{
    /// <summary>
    /// Keeps no per-receipt state between calls, only the typefaces and the loaded logo, so one
    /// instance can draw any number of receipts in any order.
    /// </summary>
    class Print57
    {
        /// <summary>
        /// Bold Arial for the title, labels, item rows and total. It is a public field, so a caller
        /// can replace it before drawing.
        /// </summary>
        public Typeface ArialBold = new Typeface(
            new System.Windows.Media.FontFamily("Arial"),
            FontStyles.Normal,
            FontWeights.Bold,
            FontStretches.Normal);

        /// <summary>
        /// Regular Arial for the date, time, dashed rules and footer stamp.
        /// </summary>
        public Typeface ArialRegular = new Typeface(
            new System.Windows.Media.FontFamily("Arial"),
            FontStyles.Normal,
            FontWeights.Normal,
            FontStretches.Normal);

        string watermarkPath = @"C:\RensatecSell\Photo\BackLogo.jpg";
        string logoPath = @"C:\ProSale\Photo\logo.jpg";
        /// <summary>
        /// Stays null when the logo file is absent or fails to load. Every drawing method checks it
        /// and starts the text higher when it is null.
        /// </summary>
        BitmapImage logoImage = null;

        /// <summary>
        /// Loads the logo eagerly, so it is read once per instance. A logo file that appears or
        /// changes after construction is not picked up.
        /// </summary>
        public Print57()
        {
            LoadLogo();
        }

        void LoadLogo()
        {
            // With no file present the method does nothing and logoImage keeps its null default.
            if (System.IO.File.Exists(logoPath))
            {
                try
                {
                    logoImage = new BitmapImage();
                    logoImage.BeginInit();
                    logoImage.UriSource = new Uri(logoPath, UriKind.Absolute);
                    // OnLoad makes EndInit read and decode the whole file at once. Decode errors
                    // therefore surface inside this try block, and the file is not held open after
                    // loading.
                    logoImage.CacheOption = BitmapCacheOption.OnLoad;
                    logoImage.EndInit();
                }
                catch
                {
                    // Discards a half-initialised image so the drawing methods see no logo at all
                    // rather than a broken one.
                    logoImage = null;
                }
            }
        }


        /// <summary>
        /// Draws a sale receipt from the invoice item controls in the given panel, which also
        /// supplies the DPI. The date and time come from the clock at drawing time. Total must not
        /// be null, because its characters are filtered before parsing.
        /// </summary>
        public void PrintReceiptData(
           DrawingContext drawingContext,
           string Id,
           string Total,
           System.Windows.Controls.Panel flowLayoutPanel)
        {
            // The ar-IQ culture only shapes the text runs. Numbers formatted below use the current
            // thread culture, because ToString is called without a culture.
            var culture = CultureInfo.GetCultureInfo("ar-IQ");



     
            double y = 10;
            double receiptWidth = 185;
            // FormattedText needs the pixels-per-DIP of the target visual to measure and render
            // glyphs at the monitor's scaling.
            double pixelsPerDip = VisualTreeHelper.GetDpi(flowLayoutPanel).PixelsPerDip;
            if (logoImage != null)
            {
                double logoWidth = 170;
                double logoHeight = 50;

                // The logo sits at the top-left (5,1), 170 by 50, overlapping the starting cursor
                // of 10.
                drawingContext.DrawImage(logoImage, new Rect(5, 1, logoWidth, logoHeight));
                // The cursor moves past the logo plus a gap: 10 + 50 + 15 = 75.
                y += logoHeight + 15;
            }
            else
            {
                // Without a logo the title starts at 20 instead of 75.
                y += 10; // fallback
            }


            var titleText = new FormattedText("فاتورة مبيعات",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                13,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            // With centred alignment and no maximum width, the x coordinate is the centre of the
            // line: 185 / 2 = 92.5.
            drawingContext.DrawText(titleText, new Point(receiptWidth / 2, y));
            y += 25;

            var idText = new FormattedText("رقم الوصل: " + Id,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip);
            // For right-to-left text the origin is the right edge, so receiptWidth - 5 = 180
            // right-aligns the label with a 5-unit margin.
            drawingContext.DrawText(idText, new Point(receiptWidth - 5, y));
            y += 18;

            // The date is taken from the clock here, separately from the time and footer below.
            var dateText = new FormattedText("التاريخ: " + DateTime.Now.ToString("yyyy-MM-dd"),
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(dateText, new Point(receiptWidth - 5, y));
            y += 15;

            // hh with tt gives a 12-hour time, and the AM/PM marker comes from the current
            // culture.
            var timeText = new FormattedText("الوقت: " + DateTime.Now.ToString("hh:mm tt"),
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(timeText, new Point(receiptWidth - 5, y));
            y += 15;

            // One dashed rule of 62 characters in 10-point Arial, built once and redrawn as each
            // separator. It flows left to right and is anchored at x = 5.
            var line = new FormattedText(new string('-', 62),
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                10,
                Brushes.Black,
                pixelsPerDip);
            // With a logo, the cursor reaches this rule at 75 + 25 + 18 + 15 + 15 = 148. The
            // header follows at 163 and items start at 193.
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;

            var itemHeader = new FormattedText("المادة",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(itemHeader, new Point(receiptWidth - 5, y));
            y += 15;
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;

            // عناصر الفاتورة
            foreach (var obj in flowLayoutPanel.Children)
            {
                // Only invoice item controls are printed. Any other child of the panel is skipped
                // without moving the cursor.
                if (obj is BunifyClass.ucInvoiceItem item)
                {
                    // الاسم
                    var namePix = new FormattedText(item.l_Name.Text,
                        culture,
                        System.Windows.FlowDirection.RightToLeft,
                        ArialBold,
                        10,
                        Brushes.Black,
                        pixelsPerDip);
                    drawingContext.DrawText(namePix, new Point(receiptWidth - 5, y));
                    // The name gets its own 16-unit row, and quantity, price and line total share
                    // the next row.
                    y += 16;

                    // العدد
                    var qtyPix = new FormattedText("عدد:" + item.l_Namber.Text,
                        culture,
                        System.Windows.FlowDirection.RightToLeft,
                        ArialBold,
                        10,
                        Brushes.Black,
                        pixelsPerDip);
                    // Quantity is right-anchored at x = 180, price at 130 and line total at 65,
                    // forming three right-to-left columns on one row.
                    drawingContext.DrawText(qtyPix, new Point(receiptWidth - 5, y));

                    // السعر
                    var PricePix = new FormattedText("سعر:" + item.l_Price.Text,
                        culture,
                        System.Windows.FlowDirection.RightToLeft,
                        ArialBold,
                        10,
                        Brushes.Black,
                        pixelsPerDip);
                    drawingContext.DrawText(PricePix, new Point(130, y));

                    // Computed from the item's Qty and Price properties, not from the label texts
                    // printed beside it. Example: Qty 3 and Price 2500 give 7500, printed as 7,500
                    // under a culture that groups with commas. The #,0 format rounds away any
                    // fraction.
                    double totalItem = item.Qty * item.Price;
                    // الإجمالي
                    var priecePix = new FormattedText("إجمالي:" + totalItem.ToString("#,0"),
                        culture,
                        System.Windows.FlowDirection.RightToLeft,
                        ArialBold,
                        10,
                        Brushes.Black,
                        pixelsPerDip);
                    drawingContext.DrawText(priecePix, new Point(65, y));
                    // Each item advances y by 16 + 22 = 38, so three items move the cursor from
                    // 193 to 307.
                    y += 22;
                }
            }

            // Five units of extra space before the closing rule, then 15 more before the total.
            y += 5;
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;


            // ===== تنسيق المبلغ الإجمالي بفواصل =====
            string cleaned = new string(Total.Where(c => char.IsDigit(c) || c == ',' || c == '.').ToArray());
            // Only digits, commas and points survive, so currency words and signs are dropped
            // before parsing with the current culture's number rules, which accept group
            // separators. Example: "12,500.75 total" becomes "12,500.75" and parses to 12500.75.
            // Text with no digits leaves Total exactly as passed.
            if (decimal.TryParse(cleaned, out decimal value))
            {
                // Re-prints the parsed amount rounded and grouped, then appends the currency
                // suffix. Example: 12500.75 becomes 12,501 followed by the suffix.
                Total = value.ToString("#,0") + " د.ع";
            }


            // Drawn at 11 points, one size above the item rows, with 30 units of space after it
            // before the closing lines.
            var totalText = new FormattedText("المجموع: " + Total,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                11,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(totalText, new Point(receiptWidth - 5, y));
            y += 30;

           
            // نص تحت الفاتورة
            var thanks = new FormattedText("نشكركم على زيارتكم",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            // Centred on 92.5 like the title.
            drawingContext.DrawText(thanks, new Point(receiptWidth / 2, y));
            y += 18;

            // HH gives a 24-hour hour followed by the culture's AM/PM marker. Left-to-right flow
            // keeps the date digits in reading order.
            var footer = new FormattedText(DateTime.Now.ToString("yyyy-MM-dd HH:mm tt"),
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            drawingContext.DrawText(footer, new Point(receiptWidth / 2, y));

         
        }



        /// <summary>
        /// Draws the same sale receipt as PrintReceiptData, but takes items from ListView rows
        /// holding goods objects and prints the caller's date string instead of today's date. The
        /// time still comes from the clock. The ListView is used only for its DPI and its Items
        /// collection.
        /// </summary>
        public void PrintListView57(
        DrawingContext drawingContext,
        string Id,
        string Total,
        System.Windows.Controls.ListView listView,
        string date)
        {
            var culture = CultureInfo.GetCultureInfo("ar-IQ");
            double y = 10;
            double receiptWidth = 185;
            double pixelsPerDip = VisualTreeHelper.GetDpi(listView).PixelsPerDip;

            // الشعار
            if (logoImage != null)
            {
                double logoWidth = 170;
                double logoHeight = 50;

                drawingContext.DrawImage(logoImage, new Rect(5, 1, logoWidth, logoHeight));
                y += logoHeight + 15;
            }
            else
            {
                // Same fallback as the sale receipt: the title starts at 20 without a logo.
                y += 10;
            }

            // العنوان
            var titleText = new FormattedText("فاتورة مبيعات",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                13,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            drawingContext.DrawText(titleText, new Point(receiptWidth / 2, y));
            y += 25;

            var idText = new FormattedText("رقم الوصل: " + Id,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(idText, new Point(receiptWidth - 5, y));
            y += 18;

            // The date is printed exactly as passed, with no parsing or reformatting.
            var dateText = new FormattedText("التاريخ: " + date,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(dateText, new Point(receiptWidth - 5, y));
            y += 15;

            var timeText = new FormattedText("الوقت: " + DateTime.Now.ToString("hh:mm tt"),
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(timeText, new Point(receiptWidth - 5, y));
            y += 15;

            var line = new FormattedText(new string('-', 62),
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                10,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;

            var itemHeader = new FormattedText("المادة",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(itemHeader, new Point(receiptWidth - 5, y));
            y += 15;
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;

            // عناصر الفاتورة من ListView مباشرة
            foreach (var item in listView.Items)
            {

                // Rows of any other type are skipped, and the cursor does not move for them.
                if (item is BayGoodes.ItemGood Itemg)
                {
             
                        var namePix = new FormattedText(Itemg.NameItem,
                            culture,
                            System.Windows.FlowDirection.RightToLeft,
                            ArialBold,
                            10,
                            Brushes.Black,
                            pixelsPerDip);
                        drawingContext.DrawText(namePix, new Point(receiptWidth - 5, y));
                        y += 16;

                        var qtyPix = new FormattedText("عدد:" + Itemg.Quaintity,
                            culture,
                            System.Windows.FlowDirection.RightToLeft,
                            ArialBold,
                            10,
                            Brushes.Black,
                            pixelsPerDip);
                        drawingContext.DrawText(qtyPix, new Point(receiptWidth - 5, y));

                        var PricePix = new FormattedText("سعر:" + Itemg.Priece,
                            culture,
                            System.Windows.FlowDirection.RightToLeft,
                            ArialBold,
                            10,
                            Brushes.Black,
                            pixelsPerDip);
                        drawingContext.DrawText(PricePix, new Point(130, y));

                        // Quaintity and Priece are strings here, parsed with the current culture.
                        // Text that is not a number makes double.Parse throw, which ends drawing
                        // partway through the receipt. Example: "2" and "1500" give 3000, printed
                        // as 3,000.
                        double totalItem = double.Parse(Itemg.Quaintity) * double.Parse(Itemg.Priece);
                        var priecePix = new FormattedText("إجمالي:" + totalItem.ToString("#,0"),
                            culture,
                            System.Windows.FlowDirection.RightToLeft,
                            ArialBold,
                            10,
                            Brushes.Black,
                            pixelsPerDip);
                        drawingContext.DrawText(priecePix, new Point(65, y));
                        y += 22;

                }
            }

            y += 5;
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;


            // ===== تنسيق المبلغ الإجمالي بفواصل =====
            string cleaned = new string(Total.Where(c => char.IsDigit(c) || c == ',' || c == '.').ToArray());
            // Same cleaning and formatting of the total as the sale receipt drawn from the panel.
            if (decimal.TryParse(cleaned, out decimal value))
            {
                Total = value.ToString("#,0") + " د.ع";
            }


            var totalText = new FormattedText("المجموع: " + Total,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                11,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(totalText, new Point(receiptWidth - 5, y));
            y += 30;


            // نص تحت الفاتورة
            var thanks = new FormattedText("نشكركم على زيارتكم",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            drawingContext.DrawText(thanks, new Point(receiptWidth / 2, y));
            y += 18;

            var footer = new FormattedText(DateTime.Now.ToString("yyyy-MM-dd HH:mm tt"),
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            drawingContext.DrawText(footer, new Point(receiptWidth / 2, y));


        }


        /// <summary>
        /// Draws a return receipt. It has the same layout, title and thank-you text as the sale
        /// receipts, takes items from ListView rows of returned-item records, and prints the total
        /// with a leading minus. The date is the caller's string and the time comes from the clock.
        /// </summary>
        public void PrintListView57Back(
        DrawingContext drawingContext,
        string Id,
        string Total,
        System.Windows.Controls.ListView listView,
        string date)
        {
            var culture = CultureInfo.GetCultureInfo("ar-IQ");
            double y = 10;
            double receiptWidth = 185;
            double pixelsPerDip = VisualTreeHelper.GetDpi(listView).PixelsPerDip;

            // الشعار
            if (logoImage != null)
            {
                double logoWidth = 170;
                double logoHeight = 50;

                drawingContext.DrawImage(logoImage, new Rect(5, 1, logoWidth, logoHeight));
                y += logoHeight + 15;
            }
            else
            {
                y += 10;
            }

            // العنوان
            var titleText = new FormattedText("فاتورة مبيعات",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                13,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            drawingContext.DrawText(titleText, new Point(receiptWidth / 2, y));
            y += 25;

            var idText = new FormattedText("رقم الوصل: " + Id,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(idText, new Point(receiptWidth - 5, y));
            y += 18;

            var dateText = new FormattedText("التاريخ: " + date,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(dateText, new Point(receiptWidth - 5, y));
            y += 15;

            var timeText = new FormattedText("الوقت: " + DateTime.Now.ToString("hh:mm tt"),
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(timeText, new Point(receiptWidth - 5, y));
            y += 15;

            var line = new FormattedText(new string('-', 62),
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                10,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;

            var itemHeader = new FormattedText("المادة",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(itemHeader, new Point(receiptWidth - 5, y));
            y += 15;
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;

            // عناصر الفاتورة من ListView مباشرة
            foreach (var item in listView.Items)
            {
                // Quantity and Price are numeric on these records, so no text parsing is needed.
                // Rows of other types are skipped.
                if (item is ProSale.Formes.ReturnItemTmp Itemg)
                {
                    var namePix = new FormattedText(Itemg.Name,
                        culture,
                        System.Windows.FlowDirection.RightToLeft,
                        ArialBold,
                        10,
                        Brushes.Black,
                        pixelsPerDip);
                    drawingContext.DrawText(namePix, new Point(receiptWidth - 5, y));
                    y += 16;

                    var qtyPix = new FormattedText("عدد:" + Itemg.Quantity.ToString(),
                        culture,
                        System.Windows.FlowDirection.RightToLeft,
                        ArialBold,
                        10,
                        Brushes.Black,
                        pixelsPerDip);
                    drawingContext.DrawText(qtyPix, new Point(receiptWidth - 5, y));

                    var PricePix = new FormattedText("سعر:" + Itemg.Price.ToString(),
                        culture,
                        System.Windows.FlowDirection.RightToLeft,
                        ArialBold,
                        10,
                        Brushes.Black,
                        pixelsPerDip);
                    drawingContext.DrawText(PricePix, new Point(130, y));

                    // Example: Quantity 2 and Price 1250 give 2500, printed as 2,500. Each line
                    // total is shown without a sign; only the grand total carries the minus.
                    double totalItem = Itemg.Quantity * Itemg.Price;
                    var priecePix = new FormattedText("إجمالي:" + totalItem.ToString("#,0"),
                        culture,
                        System.Windows.FlowDirection.RightToLeft,
                        ArialBold,
                        10,
                        Brushes.Black,
                        pixelsPerDip);
                    drawingContext.DrawText(priecePix, new Point(65, y));
                    y += 22;

                }
            }

            y += 5;
            drawingContext.DrawText(line, new Point(5, y));
            y += 15;


            // ===== تنسيق المبلغ الإجمالي بفواصل =====
            string cleaned = new string(Total.Where(c => char.IsDigit(c) || c == ',' || c == '.').ToArray());
            // Same cleaning as the sale receipts: only digits, commas and points are kept. A parse
            // failure leaves Total as passed, so the printed amount is "-" followed by the raw text.
            if (decimal.TryParse(cleaned, out decimal value))
            {
                Total = value.ToString("#,0") + " د.ع";
            }


            // The minus is literal text before the amount. When parsing succeeds the cleaning has
            // already dropped any "-" from Total, so "-5000" still prints as a single minus before
            // 5,000 and the suffix.
            var totalText = new FormattedText("المجموع: -" + Total,
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                11,
                Brushes.Black,
                pixelsPerDip);
            drawingContext.DrawText(totalText, new Point(receiptWidth - 5, y));
            y += 30;


            // نص تحت الفاتورة
            var thanks = new FormattedText("نشكركم على زيارتكم",
                culture,
                System.Windows.FlowDirection.RightToLeft,
                ArialBold,
                10,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            drawingContext.DrawText(thanks, new Point(receiptWidth / 2, y));
            y += 18;

            // The footer stamp uses the same format as the sale receipts, taken from the clock at
            // drawing time.
            var footer = new FormattedText(DateTime.Now.ToString("yyyy-MM-dd HH:mm tt"),
                culture,
                System.Windows.FlowDirection.LeftToRight,
                ArialRegular,
                9,
                Brushes.Black,
                pixelsPerDip)
            {
                TextAlignment = System.Windows.TextAlignment.Center
            };
            drawingContext.DrawText(footer, new Point(receiptWidth / 2, y));


        }
    }
}
