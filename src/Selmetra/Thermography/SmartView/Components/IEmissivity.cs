/*
 * Read-only emissivity, background temperature with its limits, transmission and humidity
 * compensation settings, plus an EBTEditable flag.
 */
namespace Selmetra.Thermography.SmartView.Components
{
    public interface IEmissivity
    {
        bool EBTEditable { get; }

        Emissivity Emissivity { get; }

        Temperature BackgroundTemp { get; }

        TemperatureRange BackgroundTempLimits { get; }

        Transmission Transmission { get; }

        HumidityCompensation HumidityCompensation { get; }
    }
}
