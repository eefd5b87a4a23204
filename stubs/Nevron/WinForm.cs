// Stand-in for the chart library's Windows Forms control (namespace Nevron.Chart.WinForm). It keeps
// the charts, labels, tools and styles that are set, and draws each line series as a plain polyline,
// each bar series as plain bars and each triangulated surface flat as seen from above (a cell of
// each point's colour at its X and Z) over the background colour, and nothing more (no 3D
// projection, lighting, axes, walls, labels or legends). ImageExporter.RenderToBitmap draws the
// same into a bitmap.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Nevron.GraphicsCore;

namespace Nevron.Chart.WinForm
{
    /// <summary>Saved designer state of the control, read from the form's resources.</summary>
    [Serializable]
    public class NState { }

    public class NSettings
    {
        public ShapeRenderingMode ShapeRenderingMode { get; set; }
        public TextRenderingHint TextRenderingHint { get; set; }
    }

    public class NBackgroundStyle
    {
        public NFillStyle FillStyle { get; set; }
        public NFrameStyle FrameStyle { get; set; } = new NStandardFrameStyle();
    }

    public class NImageExporter
    {
        readonly NChartControl control;

        internal NImageExporter(NChartControl control) { this.control = control; }

        /// <summary>Draws the control's content over the whole bitmap.</summary>
        public void RenderToBitmap(Bitmap bitmap, bool showProgress) {
            using (Graphics graphics = Graphics.FromImage(bitmap)) {
                control.Render(graphics, new Rectangle(Point.Empty, bitmap.Size));
            }
        }
    }

    public class NChartControl : Control
    {
        Point? dragStart;

        public NChartControl() {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            ImageExporter = new NImageExporter(this);
            Clear();
        }

        public List<NChart> Charts { get; } = new List<NChart>();
        public NLabelCollection Labels { get; } = new NLabelCollection();
        public List<NLegend> Legends { get; } = new List<NLegend>();
        public NController Controller { get; private set; }
        public NSettings Settings { get; } = new NSettings();
        public NBackgroundStyle BackgroundStyle { get; } = new NBackgroundStyle();
        public NImageExporter ImageExporter { get; }
        public NState State { get; set; }
        public bool AutoRefresh { get; set; }
        public Keys[] InputKeys { get; set; } = new Keys[0];

        /// <summary>Back to one new chart with one legend, no labels and no tools.</summary>
        public void Clear() {
            Charts.Clear();
            Charts.Add(new NChart());
            Labels.Clear();
            Legends.Clear();
            Legends.Add(new NLegend());
            Controller = new NController();
        }

        protected override void OnPaint(PaintEventArgs e) {
            Render(e.Graphics, ClientRectangle);
            base.OnPaint(e);
        }

        internal void Render(Graphics graphics, Rectangle bounds) {
            NColorFillStyle background = BackgroundStyle.FillStyle as NColorFillStyle;
            using (Brush brush = new SolidBrush(background != null ? background.Color : BackColor)) {
                graphics.FillRectangle(brush, bounds);
            }
            Rectangle plot = Rectangle.Inflate(bounds, -bounds.Width / 10, -bounds.Height / 10);
            foreach (NChart chart in Charts) {
                List<NLineSeries> lines = chart.Series.OfType<NLineSeries>().ToList();
                double xMin, xMax, yMin, yMax;
                GetRange(chart.Axis(StandardAxis.PrimaryX), lines.SelectMany(s => Enumerable.Range(0, s.Values.Count).Select(i => XValue(s, i))), out xMin, out xMax);
                GetRange(chart.Axis(StandardAxis.PrimaryY), lines.SelectMany(s => s.Values), out yMin, out yMax);
                foreach (NLineSeries series in lines) {
                    PointF[] points = Enumerable.Range(0, series.Values.Count)
                        .Select(i => new PointF(Scale(XValue(series, i), xMin, xMax, plot.Left, plot.Width), Scale(series.Values[i], yMin, yMax, plot.Bottom, -plot.Height)))
                        .ToArray();
                    if (points.Length > 1) {
                        using (Pen pen = new Pen(series.BorderStyle.Color, Math.Max(1, series.BorderStyle.Width.Value))) {
                            graphics.DrawLines(pen, points);
                        }
                    }
                }
                foreach (NBarSeries series in chart.Series.OfType<NBarSeries>()) {
                    GetRange(chart.Axis(StandardAxis.PrimaryY), series.Values.Concat(new double[] { 0 }), out yMin, out yMax);
                    float width = plot.Width / (float)Math.Max(1, series.Values.Count);
                    float zero = Scale(0, yMin, yMax, plot.Bottom, -plot.Height);
                    for (int i = 0; i < series.Values.Count; i++) {
                        float top = Scale(series.Values[i], yMin, yMax, plot.Bottom, -plot.Height);
                        NColorFillStyle fill = series.FillStyles[i] as NColorFillStyle;
                        using (Brush brush = new SolidBrush(fill != null ? fill.Color : Color.SteelBlue)) {
                            graphics.FillRectangle(brush, plot.Left + i * width, Math.Min(top, zero), width, Math.Abs(zero - top));
                        }
                    }
                }
                // A triangulated surface is drawn flat, as seen from above: one cell at each
                // point's X and Z, filled with the point's colour (Z = 0 at the top).
                foreach (NTriangulatedSurfaceSeries series in chart.Series.OfType<NTriangulatedSurfaceSeries>()) {
                    double zMin, zMax;
                    List<double> xs = series.XValues.Select(x => Convert.ToDouble(x, CultureInfo.InvariantCulture)).ToList();
                    GetRange(chart.Axis(StandardAxis.PrimaryX), xs, out xMin, out xMax);
                    GetRange(chart.Axis(StandardAxis.Depth), series.ZValues, out zMin, out zMax);
                    float width = Math.Abs(Scale(xMin + Step(xs), xMin, xMax, 0, plot.Width));
                    float height = Math.Abs(Scale(zMin + Step(series.ZValues), zMin, zMax, 0, plot.Height));
                    for (int i = 0; i < Math.Min(xs.Count, Math.Min(series.ZValues.Count, series.Colors.Count)); i++) {
                        using (Brush brush = new SolidBrush(series.Colors[i])) {
                            graphics.FillRectangle(brush, Scale(xs[i], xMin, xMax, plot.Left, plot.Width), Scale(series.ZValues[i], zMin, zMax, plot.Bottom, -plot.Height), width, height);
                        }
                    }
                }
            }
        }

        static double XValue(NSeries series, int index) {
            if (series.UseXValues && index < series.XValues.Count) {
                return Convert.ToDouble(series.XValues[index], CultureInfo.InvariantCulture);
            }
            return index;
        }

        /// <summary>The smallest gap between two of the values, or 1.</summary>
        static double Step(IEnumerable<double> values) {
            List<double> sorted = values.Distinct().OrderBy(v => v).ToList();
            return sorted.Count > 1 ? Enumerable.Range(1, sorted.Count - 1).Min(i => sorted[i] - sorted[i - 1]) : 1;
        }

        /// <summary>The axis view's range if one is set, else the span of the data.</summary>
        static void GetRange(NAxis axis, IEnumerable<double> data, out double min, out double max) {
            NRangeAxisView view = axis.View as NRangeAxisView;
            if (view != null) {
                min = view.Range.Begin;
                max = view.Range.End;
                return;
            }
            List<double> values = data.ToList();
            min = values.Count > 0 ? values.Min() : 0;
            max = values.Count > 0 ? values.Max() : 1;
        }

        static float Scale(double value, double min, double max, float start, float length) {
            double span = max - min == 0 ? 1 : max - min;
            return (float)Math.Max(-1e5, Math.Min(1e5, start + (value - min) / span * length));
        }

        // The trackball tool: dragging turns the selected charts' projection (left-right the
        // rotation, up-down the elevation); releasing the mouse ends the drag.
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && Controller.Tools.OfType<NTrackballTool>().Any()) {
                dragStart = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (dragStart.HasValue) {
                foreach (NChart chart in Controller.Selection) {
                    chart.Projection.Rotation += (e.X - dragStart.Value.X) / 2f;
                    chart.Projection.Elevation += (e.Y - dragStart.Value.Y) / 2f;
                }
                dragStart = e.Location;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            if (dragStart.HasValue) {
                dragStart = null;
                foreach (NTrackballTool tool in Controller.Tools.OfType<NTrackballTool>().ToList()) {
                    tool.OnEndDrag();
                }
            }
        }
    }
}
