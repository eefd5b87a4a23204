namespace Selmetra.Thermography.SmartView.Components
{
    using System.Collections.Generic;

    /// <summary>
    /// Treats sensor points with the same Y as equal, so Distinct keeps one point per row.
    /// </summary>
    public class YCompare : IEqualityComparer<SensorTemperaturePoint>
    {
        public bool Equals(SensorTemperaturePoint a, SensorTemperaturePoint b)
        {
            return a.Y == b.Y;
        }

        public int GetHashCode(SensorTemperaturePoint point)
        {
            return point.Y;
        }
    }
}
