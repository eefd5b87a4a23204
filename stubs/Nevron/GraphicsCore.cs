// Stand-in for the chart library's graphics core (namespace Nevron.GraphicsCore): lengths, points,
// colours and the fill, stroke, text and frame styles. Each keeps the values set; none renders.
using System;
using System.Drawing;

namespace Nevron.GraphicsCore
{
    public enum NRelativeUnit { ParentPercentage }
    public enum NGraphicsUnit { Pixel }
    public enum ShadowType { None, Outer }
    public enum LinePattern { Solid, Dot }
    public enum ShapeRenderingMode { Fast, HighQuality }

    /// <summary>A length in pixels (the default unit) or relative to the parent.</summary>
    public struct NLength
    {
        public NLength(float value) : this(value, NGraphicsUnit.Pixel) { }
        public NLength(float value, NGraphicsUnit unit) { Value = value; Unit = unit; }
        public NLength(float value, NRelativeUnit unit) { Value = value; Unit = unit; }

        public float Value { get; }
        public Enum Unit { get; }
    }

    public struct NPointL
    {
        public NPointL(NLength x, NLength y) { X = x; Y = y; }

        public NLength X { get; }
        public NLength Y { get; }
    }

    /// <summary>A colour given as alpha, red, green and blue; converts to a Color.</summary>
    public struct NArgbColorValue
    {
        public NArgbColorValue(byte a, byte r, byte g, byte b) { Color = Color.FromArgb(a, r, g, b); }

        public Color Color { get; }

        public static implicit operator Color(NArgbColorValue value) { return value.Color; }
    }

    public abstract class NFillStyle { }

    public class NColorFillStyle : NFillStyle
    {
        public NColorFillStyle(Color color) { Color = color; }

        public Color Color { get; }
    }

    public class NImageFillStyle : NFillStyle
    {
        public NImageFillStyle(Bitmap image) { Image = image; }

        public Bitmap Image { get; }
    }

    public class NStrokeStyle
    {
        public NLength Width { get; set; } = new NLength(1);
        public Color Color { get; set; } = Color.Black;
        public LinePattern Pattern { get; set; }
    }

    public class NShadowStyle
    {
        public ShadowType Type { get; set; }
        public Color Color { get; set; }
        public NLength FadeLength { get; set; }
    }

    public class NFontStyle
    {
        public NFontStyle(string name, float emSize) : this(name, emSize, System.Drawing.FontStyle.Regular) { }
        public NFontStyle(string name, float emSize, FontStyle style) { Name = name; EmSize = emSize; Style = style; }
        public NFontStyle(Font font) : this(font.Name, font.Size, font.Style) { }

        public string Name { get; }
        public float EmSize { get; }
        public FontStyle Style { get; }
    }

    public class NTextStyle
    {
        public NFontStyle FontStyle { get; set; } = new NFontStyle("Arial", 9);
        public NFillStyle FillStyle { get; set; } = new NColorFillStyle(Color.Black);
        public NShadowStyle ShadowStyle { get; } = new NShadowStyle();
        public float Orientation { get; set; }
    }

    public abstract class NFrameStyle { }

    public class NStandardFrameStyle : NFrameStyle
    {
        public NLength InnerBorderWidth { get; set; }
    }
}
