/*
 * Draws one month of daily sales totals as a filled, smoothed curve on a canvas, with Y-axis value
 * labels, X-axis day labels, a total badge and a hover tooltip. Callers push data through the load
 * and clear methods. These replace any stored entry for the same calendar day, keep the shared
 * point list sorted by date, refresh the badge and redraw. Render rebuilds every shape from the
 * point list on each call, including every canvas resize. The mouse-move handler recomputes the
 * same month span as Render, so the point it picks lines up with the drawn dots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ProSale.BunifyClass
{
    public partial class MonthlyChart : UserControl
    {
        // ── Accent ───────────────────────────────────────────────
        private static readonly Color AccentColor = Color.FromRgb(0, 217, 181);
        private static readonly Color GridColor   = Color.FromRgb(30, 50, 69);
        private static readonly Color TextSecColor = Color.FromRgb(106, 143, 170);
        private static readonly Color BgColor     = Color.FromRgb(15, 25, 35);

        // ── Data ────────────────────────────────────────────────
        private readonly List<ChartPoint> _points = new List<ChartPoint>();
        ProSale.ItemClass.BayGoodes bay = new ProSale.ItemClass.BayGoodes();

        public MonthlyChart()
        {
            InitializeComponent();
            // Render returns early while the canvas has zero size, so the first real drawing comes
            // from this resize hook or from Loaded.
            ChartCanvas.SizeChanged += (_, _) => Render();
            ChartCanvas.MouseMove   += OnChartMouseMove;
            // Mouse-move only ever opens the popup, so leaving the canvas is the one place it is
            // closed.
            ChartCanvas.MouseLeave  += (_, _) => TooltipPopup.IsOpen = false;
        }

        // ── Loaded ───────────────────────────────────────────────
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Render();
        }

        // ── Public API ──────────────────────────────────────────

        /// <summary>تحميل يوم واحد</summary>
        public void LoadChartData(string date, decimal total)
        {
            // An ArgumentException from ParseDate leaves the list untouched.
            var dt = ParseDate(date);

            // استبدال قيمة اليوم لو موجودة
            _points.RemoveAll(p => p.Date == dt.Date);
            _points.Add(new ChartPoint { Date = dt.Date, Total = total });
            // Render joins consecutive points with curves and closes the fill from the first to
            // the last point, so the list must stay in date order.
            _points.Sort((a, b) => a.Date.CompareTo(b.Date));

            UpdateTotalBadge();
            Render();
        }

        /// <summary>تحميل مجموعة أيام دفعة واحدة</summary>
        public void LoadChartDataRange(IEnumerable<(string date, decimal total)> dataList)
        {
            // A repeated date within one batch replaces the earlier entry, so the last one wins.
            // If a date fails to parse, the entries before it stay added but are not sorted or
            // drawn.
            foreach (var (date, total) in dataList)
            {
                var dt = ParseDate(date);

                _points.RemoveAll(p => p.Date == dt.Date);
                _points.Add(new ChartPoint { Date = dt.Date, Total = total });
            }

            // Sorting, the badge update and the redraw happen once per batch rather than once per
            // entry.
            _points.Sort((a, b) => a.Date.CompareTo(b.Date));
            UpdateTotalBadge();
            Render();
        }

        public void ClearChartData()
        {
            _points.Clear();
            UpdateTotalBadge();
            Render();
        }

        /// <summary>
        /// When the subtitle is omitted, the default Arabic caption is shown.
        /// </summary>
        public void SetChartTitle(string title, string subtitle = "إجمالي المبيعات")
        {
            TitleText.Text    = title;
            SubtitleText.Text = subtitle;
        }

        // ── Render ───────────────────────────────────────────────

        private const string DATE_FORMAT = "yyyy-MM-dd";

        /// <summary>
        /// Clears all three canvases and draws every shape again from the sorted points, mapping
        /// dates to X across the month of the earliest point and totals to Y between the max and
        /// min totals.
        /// </summary>
        private void Render()
        {
            ChartCanvas.Children.Clear();
            YAxisCanvas.Children.Clear();
            XAxisCanvas.Children.Clear();

            // The empty-state label is drawn even when the canvas has zero size.
            if (_points.Count == 0)
            {
                DrawEmptyState();
                return;
            }

            double w = ChartCanvas.ActualWidth;
            double h = ChartCanvas.ActualHeight;
            if (w <= 0 || h <= 0) return;

            // شهر من أول يوم لآخر يوم
            var monthStart = new DateTime(_points.Min(p => p.Date).Year, _points.Min(p => p.Date).Month, 1);
            // The span always runs from the 1st to the last day of that month. For a 31-day month
            // totalDays is 30, so day 16 lands at X = 15/30 * w = w/2.
            var monthEnd   = monthStart.AddMonths(1).AddDays(-1);
            double totalDays = (monthEnd - monthStart).TotalDays;

            decimal maxVal = _points.Max(p => p.Total);
            decimal minVal = _points.Min(p => p.Total);
            decimal range  = maxVal - minVal;
            // When all totals are equal, range becomes 20% of the max, so all at 500 gives range
            // 100 and labels from 500 down to 400. When all totals are zero, range is 1. Either
            // way the Y mapping never divides by zero.
            if (range == 0) range = maxVal == 0 ? 1 : maxVal * 0.2M;

            // The plot keeps a 20px top margin and a 10px bottom margin.
            double chartH = h - 20 - 10;

            // ── خطوط الشبكة والمحاور ────────────────────────
            for (int i = 0; i <= 5; i++)
            {
                double pct = i / 5.0;
                double y   = 20 + pct * chartH;
                // There are six lines, from maxVal at the top to maxVal - range at the bottom.
                // With max 1000 and min 0 the labels read 1000, 800, 600, 400, 200, 0.
                decimal val = maxVal - (decimal)pct * range;

                ChartCanvas.Children.Add(new Line
                {
                    X1 = 0, X2 = w, Y1 = y, Y2 = y,
                    Stroke = new SolidColorBrush(GridColor),
                    StrokeThickness = 1,
                    StrokeDashArray = new DoubleCollection { 4, 4 }
                });

                // محور Y
                var yLbl = MakeLabel(FormatVal(val), 10, TextSecColor);
                // Labels are right-aligned against the plot and raised 8px so their text centres
                // on the grid line.
                Canvas.SetRight(yLbl, 0);
                Canvas.SetTop(yLbl, y - 8);
                YAxisCanvas.Children.Add(yLbl);
            }

            // ── نقاط الرسم ──────────────────────────────────
            var dataPoints = _points.Select(p => new
            {
                p.Date,
                p.Total,
                X = (p.Date - monthStart).TotalDays / totalDays * w,
                Y = 20 + (double)((maxVal - p.Total) / range) * chartH
            }).ToList();

            // ── منحنى مصمت ──────────────────────────────────
            var fill = new PathFigure { StartPoint = new Point(dataPoints[0].X, h) };
            // The fill rises from the canvas bottom to the first point without a stroke, follows
            // the curves, drops back to the bottom under the last point and closes. This gives an
            // area under the line.
            fill.Segments.Add(new LineSegment(new Point(dataPoints[0].X, dataPoints[0].Y), false));
            for (int i = 1; i < dataPoints.Count; i++)
            {
                // Both control points sit at the horizontal midpoint, one holding the previous Y
                // and one the next. The curve therefore leaves and enters each point horizontally,
                // giving a smooth line with flat peaks.
                double cp = (dataPoints[i - 1].X + dataPoints[i].X) / 2;
                fill.Segments.Add(new BezierSegment(
                    new Point(cp, dataPoints[i - 1].Y),
                    new Point(cp, dataPoints[i].Y),
                    new Point(dataPoints[i].X, dataPoints[i].Y), true));
            }
            // ^1 is the last projected point.
            fill.Segments.Add(new LineSegment(new Point(dataPoints[^1].X, h), true));
            fill.IsClosed = true;

            // The gradient fades from alpha 80 at the top to 5 at the bottom of the fill's bounds.
            ChartCanvas.Children.Add(new Path
            {
                Data = new PathGeometry(new[] { fill }),
                Fill = new LinearGradientBrush(
                    new GradientStopCollection
                    {
                        new GradientStop(Color.FromArgb(80, 0, 217, 181), 0),
                        new GradientStop(Color.FromArgb(5,  0, 217, 181), 1)
                    },
                    new Point(0, 0), new Point(0, 1))
            });

            // ── خط المنحنى ──────────────────────────────────
            var line = new PathFigure { StartPoint = new Point(dataPoints[0].X, dataPoints[0].Y) };
            // The same curves are built again as an open figure, so the stroke does not run down
            // the sides of the fill.
            for (int i = 1; i < dataPoints.Count; i++)
            {
                double cp = (dataPoints[i - 1].X + dataPoints[i].X) / 2;
                line.Segments.Add(new BezierSegment(
                    new Point(cp, dataPoints[i - 1].Y),
                    new Point(cp, dataPoints[i].Y),
                    new Point(dataPoints[i].X, dataPoints[i].Y), true));
            }

            ChartCanvas.Children.Add(new Path
            {
                Data            = new PathGeometry(new[] { line }),
                Stroke          = new SolidColorBrush(AccentColor),
                StrokeThickness = 2.5,
                StrokeLineJoin  = PenLineJoin.Round
            });

            // ── نقاط الـ Hover ───────────────────────────────
            foreach (var dp in dataPoints)
            {
                // Each dot is 8px and is offset by 4 so it centres on its point. Tag carries the
                // projected anonymous point.
                var dot = new Ellipse
                {
                    Width = 8, Height = 8,
                    Fill   = new SolidColorBrush(AccentColor),
                    Stroke = new SolidColorBrush(BgColor),
                    StrokeThickness = 2,
                    Tag = dp
                };
                Canvas.SetLeft(dot, dp.X - 4);
                Canvas.SetTop(dot,  dp.Y - 4);
                ChartCanvas.Children.Add(dot);
            }

            // ── محور X ──────────────────────────────────────
            DrawXAxisLabels(monthStart, monthEnd, w);
        }

        private void DrawXAxisLabels(DateTime start, DateTime end, double w)
        {
            double totalDays = (end - start).TotalDays;
            // Spans over 20 days get a label every 5 days, so a 31-day month labels days 1, 6, 11,
            // 16, 21, 26 and 31. Spans over 10 days get one every 3 days, and shorter spans label
            // each day.
            int step = totalDays > 20 ? 5 : totalDays > 10 ? 3 : 1;

            for (var d = start; d <= end; d = d.AddDays(step))
            {
                double x = (d - start).TotalDays / totalDays * w;
                var lbl  = MakeLabel(d.Day.ToString(), 10, TextSecColor);
                // Labels are shifted left 6px to roughly centre one or two digits on their X.
                Canvas.SetLeft(lbl, x - 6);
                Canvas.SetTop(lbl,  4);
                XAxisCanvas.Children.Add(lbl);
            }
        }

        private void DrawEmptyState()
        {
            var lbl = MakeLabel("لا توجد بيانات", 14, TextSecColor);
            // The label is centred using an assumed size of 80 by 20.
            Canvas.SetLeft(lbl, (ChartCanvas.ActualWidth - 80) / 2);
            Canvas.SetTop(lbl,  (ChartCanvas.ActualHeight - 20) / 2);
            ChartCanvas.Children.Add(lbl);
        }

        // ── Tooltip ──────────────────────────────────────────────

        private void OnChartMouseMove(object sender, MouseEventArgs e)
        {
            if (_points.Count == 0) return;

            double w        = ChartCanvas.ActualWidth;
            if (w <= 0) return;

            var    pos      = e.GetPosition(ChartCanvas);
            // This must match the month span used in Render, or the tooltip would name a point
            // other than the dot under the cursor.
            var monthStart = new DateTime(_points.Min(p => p.Date).Year, _points.Min(p => p.Date).Month, 1);
            var monthEnd   = monthStart.AddMonths(1).AddDays(-1);
            double days     = (monthEnd - monthStart).TotalDays;

            // Only horizontal distance counts. OrderBy is stable, so on a tie the earlier date
            // wins.
            var nearest = _points
                .OrderBy(p => Math.Abs((p.Date - monthStart).TotalDays / days * w - pos.X))
                .First();

            // The ar-SA culture formats with its own default calendar and Arabic month names, so
            // the text can differ from the Gregorian day numbers on the X axis.
            TooltipDate.Text  = nearest.Date.ToString("d MMM yyyy", new CultureInfo("ar-SA"));
            TooltipValue.Text = FormatVal(nearest.Total);
            TooltipPopup.IsOpen = true;
        }

        // ── Helpers ──────────────────────────────────────────────

        private void UpdateTotalBadge()
        {
            var total = _points.Sum(p => p.Total);
            TotalAmountText.Text = FormatVal(total);
        }

        private static DateTime ParseDate(string date)
        {
            // The match is exact and culture-invariant, so a single-digit month or day without a
            // leading zero is rejected.
            if (!DateTime.TryParseExact(
                    date,
                    DATE_FORMAT,
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out DateTime dt))
            {
                throw new ArgumentException(
                    $"صيغة التاريخ خاطئة — المطلوب: {DATE_FORMAT}  المُدخل: \"{date}\"", nameof(date));
            }
            return dt;
        }

        /// <summary>
        /// 1,250,000 gives "1.25M", 1,500 gives "1.5K" and 999.5 stays "999.5". Negative values
        /// always take the plain branch.
        /// </summary>
        private static string FormatVal(decimal v) =>
            v >= 1_000_000 ? $"{v / 1_000_000:0.##}M" :
            v >= 1_000     ? $"{v / 1_000:0.##}K"     :
                             $"{v:0.##}";

        /// <summary>
        /// Each label gets its own brush and font objects.
        /// </summary>
        private static TextBlock MakeLabel(string text, double size, Color color) => new()
        {
            Text       = text,
            FontSize   = size,
            Foreground = new SolidColorBrush(color),
            FontFamily = new FontFamily("Segoe UI")
        };

        // ── Inner class ──────────────────────────────────────────
        private sealed class ChartPoint
        {
            public DateTime Date  { get; init; }
            public decimal  Total { get; init; }
        }
    }
}
