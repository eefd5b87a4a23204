// Stand-in for the chart library's series (namespace Nevron.Chart): line, bar and surface series
// that keep their values, styles and settings. A triangulated surface is drawn flat by the control;
// grid surfaces hold their data and are not drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using Nevron.GraphicsCore;

namespace Nevron.Chart
{
    public enum SeriesType { Line, Bar, Surface, Triangulated }
    public enum SeriesLegendMode { None, Series, SeriesTitle }
    public enum LineSegmentShape { Line }
    public enum PointShape { Circle }
    public enum SurfaceFillMode { Solid, Hypsometric }
    public enum SurfaceFrameMode { None }
    public enum SurfaceFrameColorMode { Area }
    public enum ShadingMode { Smooth, Flat }

    public class NSeriesCollection : List<NSeries>
    {
        public NSeries Add(SeriesType type) {
            NSeries series;
            switch (type) {
                case SeriesType.Line: series = new NLineSeries(); break;
                case SeriesType.Bar: series = new NBarSeries(); break;
                case SeriesType.Surface: series = new NGridSurfaceSeries(); break;
                default: series = new NTriangulatedSurfaceSeries(); break;
            }
            Add(series);
            return series;
        }
    }

    public class NDataPoint
    {
        public NDataPoint(double value, double xValue) { Value = value; XValue = xValue; }
        public NDataPoint(double value, string label) { Value = value; Label = label; }

        public double Value { get; set; }
        public double XValue { get; set; }
        public string Label { get; set; }
    }

    public class NSeriesLegend
    {
        public SeriesLegendMode Mode { get; set; } = SeriesLegendMode.Series;
    }

    public class NDataLabelStyle
    {
        public bool Visible { get; set; } = true;
        public NTextStyle TextStyle { get; } = new NTextStyle();
    }

    public class NMarkerStyle
    {
        public bool Visible { get; set; }
        public PointShape PointShape { get; set; }
        public NFillStyle FillStyle { get; set; }
        public NLength Width { get; set; }
        public NLength Height { get; set; }
    }

    public class NValueFormatter
    {
        public string FormatSpecifier { get; set; } = string.Empty;
    }

    public abstract class NSeries
    {
        public object Tag { get; set; }
        public string Name { get; set; } = string.Empty;
        public NSeriesLegend Legend { get; } = new NSeriesLegend();
        public NStrokeStyle BorderStyle { get; } = new NStrokeStyle();
        public NDataLabelStyle DataLabelStyle { get; } = new NDataLabelStyle();
        public NShadowStyle ShadowStyle { get; } = new NShadowStyle();
        public List<double> Values { get; } = new List<double>();
        /// <summary>Numbers or text; numbers are used as X positions when UseXValues is set.</summary>
        public List<object> XValues { get; } = new List<object>();
        /// <summary>Text of each data point, as added with AddDataPoint.</summary>
        public List<string> Labels { get; } = new List<string>();
        public bool UseXValues { get; set; }

        public virtual void ClearDataPoints() {
            Values.Clear();
            XValues.Clear();
            Labels.Clear();
        }

        public void AddDataPoint(NDataPoint point) {
            Values.Add(point.Value);
            XValues.Add(point.XValue);
            Labels.Add(point.Label);
        }
    }

    public class NLineSeries : NSeries
    {
        public LineSegmentShape LineSegmentShape { get; set; }
        public NLength LineSize { get; set; } = new NLength(1);
        public NFillStyle FillStyle { get; set; }
        public NMarkerStyle MarkerStyle { get; } = new NMarkerStyle();
    }

    /// <summary>Fill styles by data point index; an index never set has none.</summary>
    public class NFillStyleCollection
    {
        readonly Dictionary<int, NFillStyle> styles = new Dictionary<int, NFillStyle>();

        public NFillStyle this[int index] {
            get { NFillStyle style; return styles.TryGetValue(index, out style) ? style : null; }
            set { styles[index] = value; }
        }
    }

    public class NBarSeries : NSeries
    {
        public NFillStyleCollection FillStyles { get; } = new NFillStyleCollection();
    }

    public abstract class NSurfaceSeries : NSeries
    {
        public SurfaceFillMode FillMode { get; set; }
        public bool SyncPaletteWithAxisScale { get; set; } = true;
        public bool SmoothPalette { get; set; }
        public bool AutomaticPalette { get; set; } = true;
        public bool DrawFlat { get; set; }
        public ShadingMode ShadingMode { get; set; }
        public NValueFormatter ValueFormatter { get; } = new NValueFormatter();
    }

    public class NPalette
    {
        public List<KeyValuePair<double, Color>> Entries { get; } = new List<KeyValuePair<double, Color>>();

        public void Add(double value, Color color) { Entries.Add(new KeyValuePair<double, Color>(value, color)); }
    }

    /// <summary>Grid values by X and Z index; a value is a number or DBNull for a gap.</summary>
    public class NGridSurfaceData
    {
        object[,] values = new object[0, 0];

        public int GridSizeX { get { return values.GetLength(0); } }
        public int GridSizeZ { get { return values.GetLength(1); } }

        public void SetGridSize(int sizeX, int sizeZ) { values = new object[sizeX, sizeZ]; }
        public void SetValue(int x, int z, object value) { values[x, z] = value; }
        public object GetValue(int x, int z) { return values[x, z]; }
    }

    public class NGridSurfaceSeries : NSurfaceSeries
    {
        public double PositionValue { get; set; }
        public NGridSurfaceData Data { get; } = new NGridSurfaceData();
        public int PaletteSteps { get; set; }
        public NPalette Palette { get; set; }
    }

    public class NTriangulatedSurfaceSeries : NSurfaceSeries
    {
        public SurfaceFrameMode FrameMode { get; set; }
        public SurfaceFrameColorMode FrameColorMode { get; set; }
        public bool UsePreciseGeometry { get; set; }
        public List<double> ZValues { get; } = new List<double>();
        public List<Color> Colors { get; } = new List<Color>();

        public override void ClearDataPoints() {
            base.ClearDataPoints();
            ZValues.Clear();
            Colors.Clear();
        }
    }
}
