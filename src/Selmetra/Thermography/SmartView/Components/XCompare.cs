namespace Selmetra.Thermography.SmartView.Components
{
    using System.Collections.Generic;

    /// <summary>
    /// Treats sensor points with the same X as equal, so Distinct keeps one point per column.
    /// </summary>
    public class XCompare : IEqualityComparer<SensorTemperaturePoint>
    {
        public bool Equals(SensorTemperaturePoint a, SensorTemperaturePoint b)
        {
            return a.X == b.X;
        }

        public int GetHashCode(SensorTemperaturePoint point)
        {
            return point.X;
        }
    }
}
