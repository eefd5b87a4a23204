// Stand-in for the thermal-image SDK's enumerations and marker interfaces (namespace IRAccess),
// with the values that the Components library uses.
using System;

namespace Selmetra.Thermography.IRAccess
{
    /// <summary>Kind of a loaded image or movie; IS1, IS2, IS3 and PJPEG are combined as file-type flags.</summary>
    [Flags]
    public enum ImageTypes
    {
        None = 0,
        IS1 = 0x1,
        IS2 = 0x2,
        IS3 = 0x4,
        PJPEG = 0x8,
        Movie = 0x10,
        Modified = 0x20,
        MultipleImage = 0x40,
        MeasureIR = 0x80,
        RADIOMETRIC_IMAGE = 0x100,
        SNAPSHOT_IMAGE = 0x200,
        THERMAL_JPEG = 0x400,
        Radar = 0x800
    }

    public interface IDebuggingLogger
    {
    }

    public enum MeasurementUnitSystem
    {
        Metric,
        Imperial
    }

    public enum FusionAdjustmentDirection
    {
        Up,
        Right,
        Down,
        Left
    }

    public enum ColorAlarmMode
    {
        Disabled,
        Isotherm,
        Range
    }

    public enum ColorAlarmRangeSelection
    {
        ColorUpperFixed,
        ColorLowerFixed,
        ColorAboveFixed,
        NoColor,
        ColorBelowFixed,
        // The palette scale's names for the same selections: the hot limit only, the cold limit
        // only, both limits outside, and the second cold-only entry.
        Above = NoColor,
        Below = ColorAboveFixed,
        Between = ColorLowerFixed,
        Visible = ColorBelowFixed,
        Hot,
        Cold,
        Inside,
        Outside,
        AlarmAboveThreshold,
        AlarmBelowThreshold,
        AlarmInsideRange,
        AlarmOutsideRange
    }

    public enum MarkerStatisticType
    {
        Average,
        Min,
        Max,
        CurrentValue,
        Point
    }

    public enum IR_MARKER_TYPE
    {
        IR_UNCERTAINTY,
        IR_TEXT,
        IR_POINT,
        IR_CENTER,
        IR_COLD,
        IR_HOT,
        IR_BOX,
        IR_ELLI,
        IR_LINE,
        IR_POLY,
        IR_QUIT
    }

    public enum IMAGE_SHARPENING_MODE
    {
        MODE_NONE,
        MODE_HARDWARE
    }
}
