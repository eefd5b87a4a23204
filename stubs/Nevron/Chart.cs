// Stand-in for the chart library's chart model (namespace Nevron.Chart): charts, axes, scales,
// projection, labels and tools. Each keeps the values set so that they can be read back; only the
// control in WinForm.cs draws, and only line and bar series.
using System;
using System.Collections.Generic;
using System.Drawing;
using Nevron.GraphicsCore;

namespace Nevron.Chart
{
    public enum StandardAxis { PrimaryX, PrimaryY, Depth }
    public enum ChartWallType { Back, Left, Floor }
    public enum PredefinedProjection { Orthogonal, Combined }
    public enum PredefinedLightModel { Light3 }
    public enum BoundsMode { Auto }
    public enum MajorTickMode { AutoMaxCount, RegularInterval }
    public enum LabelFitMode { NoRotationScroll, Hide }
    public enum ScaleLabelAngleMode { Angle }

    public class NProjection
    {
        public PredefinedProjection PredefinedProjection { get; private set; }
        public float Elevation { get; set; }
        public float PerspectiveAngle { get; set; }
        public float Rotation { get; set; }
        public float ViewerRotation { get; set; }
        public float XDepth { get; set; }
        public float YDepth { get; set; }
        public float Zoom { get; set; } = 100;

        public void SetPredefinedProjection(PredefinedProjection projection) { PredefinedProjection = projection; }
    }

    public class NLightModel
    {
        public PredefinedLightModel PredefinedLightModel { get; private set; }

        public void SetPredefinedLightModel(PredefinedLightModel model) { PredefinedLightModel = model; }
    }

    public class NChartWall
    {
        public float Width { get; set; } = 1;
        public NFillStyle FillStyle { get; set; }
    }

    public class NRange1DD
    {
        public NRange1DD(double begin, double end) { Begin = begin; End = end; }

        public double Begin { get; }
        public double End { get; }
    }

    public abstract class NAxisView { }

    /// <summary>Shows the axis over a fixed range.</summary>
    public class NRangeAxisView : NAxisView
    {
        public NRangeAxisView(NRange1DD range) { Range = range; }

        public NRange1DD Range { get; }
    }

    public class NScaleLabelAngle
    {
        public NScaleLabelAngle(float angle) : this(ScaleLabelAngleMode.Angle, angle, false) { }
        public NScaleLabelAngle(ScaleLabelAngleMode mode, float angle, bool allowTextFlip) { Mode = mode; Angle = angle; AllowTextFlip = allowTextFlip; }

        public ScaleLabelAngleMode Mode { get; }
        public float Angle { get; }
        public bool AllowTextFlip { get; }
    }

    public class NScaleLabelStyle
    {
        public NTextStyle TextStyle { get; } = new NTextStyle();
        public NScaleLabelAngle Angle { get; set; } = new NScaleLabelAngle(0);
    }

    public class NScaleTitle
    {
        public string Text { get; set; } = string.Empty;
        public NScaleLabelAngle Angle { get; set; } = new NScaleLabelAngle(0);
    }

    public class NScaleGridStyle
    {
        public ChartWallType[] ShowAtWalls { get; set; } = new ChartWallType[0];
        public NStrokeStyle LineStyle { get; } = new NStrokeStyle();

        public void SetShowAtWall(ChartWallType wall, bool show) {
            List<ChartWallType> walls = new List<ChartWallType>(ShowAtWalls);
            walls.Remove(wall);
            if (show) {
                walls.Add(wall);
            }
            ShowAtWalls = walls.ToArray();
        }
    }

    public abstract class NScaleConfigurator { }

    public class NStandardScaleConfigurator : NScaleConfigurator
    {
        public NScaleLabelStyle LabelStyle { get; } = new NScaleLabelStyle();
        public NScaleGridStyle MajorGridStyle { get; } = new NScaleGridStyle();
        public NScaleTitle Title { get; } = new NScaleTitle();
        public bool AutoLabels { get; set; } = true;
        public bool Invert { get; set; }
        public bool RoundToTickMax { get; set; } = true;
        public bool RoundToTickMin { get; set; } = true;
        public MajorTickMode MajorTickMode { get; set; }
        public LabelFitMode[] LabelFitModes { get; set; } = new LabelFitMode[0];
    }

    public class NLinearScaleConfigurator : NStandardScaleConfigurator { }

    /// <summary>A scale over the data point indices, with one label per index.</summary>
    public class NOrdinalScaleConfigurator : NStandardScaleConfigurator
    {
        public List<string> Labels { get; } = new List<string>();
    }

    public class NAxis
    {
        public NAxis(NScaleConfigurator scaleConfigurator) { ScaleConfigurator = scaleConfigurator; }

        public bool Visible { get; set; } = true;
        public NScaleConfigurator ScaleConfigurator { get; set; }
        /// <summary>Null until a view is set: the axis then spans the data.</summary>
        public NAxisView View { get; set; }
    }

    /// <summary>
    /// One chart of the control. A new chart has an ordinal X axis and linear Y and depth axes.
    /// </summary>
    public class NChart
    {
        readonly Dictionary<StandardAxis, NAxis> axes = new Dictionary<StandardAxis, NAxis>();
        readonly Dictionary<ChartWallType, NChartWall> walls = new Dictionary<ChartWallType, NChartWall>();

        public NChart() {
            axes[StandardAxis.PrimaryX] = new NAxis(new NOrdinalScaleConfigurator());
            axes[StandardAxis.PrimaryY] = new NAxis(new NLinearScaleConfigurator());
            axes[StandardAxis.Depth] = new NAxis(new NLinearScaleConfigurator());
            foreach (ChartWallType wall in Enum.GetValues(typeof(ChartWallType))) {
                walls[wall] = new NChartWall();
            }
        }

        public NSeriesCollection Series { get; } = new NSeriesCollection();
        public NProjection Projection { get; set; } = new NProjection();
        public NLightModel LightModel { get; } = new NLightModel();
        public bool Enable3D { get; set; }
        public float Width { get; set; } = 50;
        public float Height { get; set; } = 50;
        public float Depth { get; set; } = 50;
        public BoundsMode BoundsMode { get; set; }

        public NAxis Axis(StandardAxis axis) { return axes[axis]; }

        public NChartWall Wall(ChartWallType wall) { return walls[wall]; }
    }

    public class NLabel
    {
        public NLabel(string text) { Text = text; }

        public string Text { get; set; }
        public NTextStyle TextStyle { get; } = new NTextStyle();
        public ContentAlignment ContentAlignment { get; set; }
        public NPointL Location { get; set; }
        public bool Cache { get; set; }
    }

    public class NLabelCollection : List<NLabel>
    {
        public NLabel AddHeader(string text) {
            NLabel label = new NLabel(text);
            Add(label);
            return label;
        }
    }

    public class NLegend { }

    public abstract class NTool { }

    public class NSelectorTool : NTool { }

    /// <summary>Rotates the selected charts' projection while the mouse is dragged over the control.</summary>
    public class NTrackballTool : NTool
    {
        public event EventHandler EndDrag;

        internal void OnEndDrag() {
            EndDrag?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NController
    {
        public List<NChart> Selection { get; } = new List<NChart>();
        public List<NTool> Tools { get; } = new List<NTool>();
    }
}
