/*
 * Bit flags for the image kinds present; combine Infrared and VisibleLight with OR.
 */
namespace Selmetra.Thermography.SmartView.Components
{
    using System;

    [Flags]
    public enum ImageTypes
    {
        None,
        Infrared,
        VisibleLight
    }
}
