using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ProSale.BunifyClass.CustomControls.RJControls
{
    public class DailyEntry
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public string Note { get; set; }
    }

    public partial class RJStatisticsChart : UserControl
    {
        private List<DailyEntry> _data = new List<DailyEntry>();
        private decimal maxStatic = 1000000m;

        public RJStatisticsChart()
        {
            InitializeComponent();
        }

        public void LoadData(List<DailyEntry> data)
        {
            // The result is a new sorted list; the caller's list order is untouched, but the entry
            // objects are shared. Null loads as empty.
            _data = data?.OrderBy(d => d.Date).ToList() ?? new List<DailyEntry>();
            UpdateChart();
        }

        public void AppendEntry(DailyEntry entry)
        {
            if (entry == null) return;

            // Entries match on calendar day only, ignoring time. A match keeps its Id, Note and
            // Date and takes only the new Amount.
            var existing = _data.FirstOrDefault(d => d.Date.Date == entry.Date.Date);
            if (existing != null)
                existing.Amount = entry.Amount;
            else
                _data.Add(entry);

            _data = _data.OrderBy(d => d.Date).ToList();
            UpdateChart();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateChart();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateChart();
        }

        private void UpdateChart()
        {
            // Axis and date labels are rebuilt from scratch on every redraw, so they are cleared
            // first to avoid stacking duplicates.
            BackgroundCanvas.Children.Clear();

            if (_data == null || _data.Count < 2)
            {
                txt_NoData.Visibility = Visibility.Visible;
                ChartPath.Data = null;
                GlowPath.Data = null;
                AreaPath.Data = null;
                return;
            }

            txt_NoData.Visibility = Visibility.Collapsed;

            double width = ChartCanvas.ActualWidth;
            double height = ChartCanvas.ActualHeight;
            // Before the first layout pass the canvas reports zero size. The SizeChanged handler
            // redraws once a real size exists.
            if (width <= 0 || height <= 0) return;

            // 1. Draw Grid and Labels
            decimal[] gridValues = { 0, 250000, 500000, 750000, 1000000 };
            foreach (var val in gridValues)
            {
                double y = height - (height * (double)(val / maxStatic));

                // Grid Line
                Line gridLine = new Line
                {
                    X1 = 0, Y1 = y, X2 = width, Y2 = y,
                    Stroke = new SolidColorBrush(Color.FromArgb(40, 255, 255, 255)),
                    StrokeThickness = 1,
                    StrokeDashArray = new DoubleCollection { 4, 4 }
                };
                BackgroundCanvas.Children.Add(gridLine);

                // Label
                TextBlock lbl = new TextBlock
                {
                    Text = val.ToString("N0"),
                    Foreground = new SolidColorBrush(Color.FromRgb(200, 200, 255)),
                    FontSize = 10,
                    FontFamily = new FontFamily("Segoe UI")
                };
                // The labels sit left of x = 0 in the 60-pixel left margin that the XAML reserves;
                // ClipToBounds is off so they stay visible.
                Canvas.SetLeft(lbl, -55);
                Canvas.SetTop(lbl, y - 8);
                BackgroundCanvas.Children.Add(lbl);
            }

            // 2. Prepare Points
            List<Point> points = new List<Point>();

            double stepX = width / (_data.Count - 1);
            for (int i = 0; i < _data.Count; i++)
            {
                double x = i * stepX;
                double val = (double)(_data[i].Amount / maxStatic);
                // Amounts above maxStatic are capped at the top edge instead of being drawn off
                // the canvas.
                if (val > 1) val = 1;
                double y = height - (val * height);

                points.Add(new Point(x, y));

                // Draw Date Labels sparsely
                int step = Math.Max(1, _data.Count / 5);
                if (i % step == 0 || i == _data.Count - 1)
                {
                    TextBlock dateLbl = new TextBlock
                    {
                        Text = _data[i].Date.ToString("yyyy/MM/dd"),
                        Foreground = new SolidColorBrush(Color.FromRgb(150, 150, 180)),
                        FontSize = 10,
                        FontFamily = new FontFamily("Segoe UI")
                    };
                    Canvas.SetLeft(dateLbl, x - 25);
                    // Date labels go below the plot, in the 30-pixel bottom margin.
                    Canvas.SetTop(dateLbl, height + 10);
                    BackgroundCanvas.Children.Add(dateLbl);
                }
            }

            // 3. Draw Smooth Curve and Gradient
            PathGeometry pathGeometry = BuildSmoothCurveGeometry(points);
            ChartPath.Data = pathGeometry;
            GlowPath.Data = pathGeometry;

            // Closed Path for Gradient under curve
            PathGeometry areaGeometry = pathGeometry.Clone();
            var lastFigure = areaGeometry.Figures[0];
            // These segments drop to the baseline and run back to the start. The fill closes the
            // figure implicitly, so IsClosed can stay false.
            lastFigure.Segments.Add(new LineSegment(new Point(points.Last().X, height), true));
            lastFigure.Segments.Add(new LineSegment(new Point(points.First().X, height), true));
            AreaPath.Data = areaGeometry;
        }

        private PathGeometry BuildSmoothCurveGeometry(List<Point> points)
        {
            PathGeometry geometry = new PathGeometry();
            PathFigure figure = new PathFigure { StartPoint = points[0], IsClosed = false };

            // Fewer than two entries shows "No data", because the x step below divides by Count -
            // 1.
            if (points.Count == 2)
            {
                figure.Segments.Add(new LineSegment(points[1], true));
            }
            else
            {
                for (int i = 0; i < points.Count - 1; i++)
                {
                    Point p0 = points[i];
                    Point p1 = points[i + 1];

                    double deltaX = p1.X - p0.X;
                    // Both control points sit halfway across, level with their own endpoint. The
                    // tangents are then flat at every point and the curve never overshoots between
                    // points. Example: (0,100) to (80,40) gives control points (40,100) and
                    // (40,40).
                    Point cp1 = new Point(p0.X + deltaX * 0.5, p0.Y);
                    Point cp2 = new Point(p1.X - deltaX * 0.5, p1.Y);

                    figure.Segments.Add(new BezierSegment(cp1, cp2, p1, true));
                }
            }

            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
