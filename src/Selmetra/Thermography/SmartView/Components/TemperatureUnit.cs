using System;
using System.Linq;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Enumerates the supported temperature units.
    /// </summary>
    [Serializable]
    public enum TemperatureUnit : byte
    {
        /// <summary>
        /// Degrees Celsius.
        /// </summary>
        Celsius,
        /// <summary>
        /// Degrees Fahrenheit.
        /// </summary>
        Fahrenheit,
        /// <summary>
        /// Kelvin.
        /// </summary>
        Kelvin,
        /// <summary>
        /// No unit (a value shown without one).
        /// </summary>
        None,
        /// <summary>
        /// Unit not known.
        /// </summary>
        Unknown,
        /// <summary>
        /// The unit of the palette's level and span.
        /// </summary>
        LEVEL_SPAN
    };

    /// <summary>
    /// Enumerates the supported SI temperature units starting from 0.
    /// </summary>
    public enum TemperatureUnit_SIOnly : byte
    {
        /// <summary>
        /// Degrees Celsius.
        /// </summary>
        Celsius,
        /// <summary>
        /// Kelvin.
        /// </summary>
        Kelvin
    };
}
