/*
 * Holds one sampled pixel: its coordinates, an optional temperature and its display color, with no
 * events or logic of its own.
 */
namespace Selmetra.Thermography.SmartView.Components
{
    using System.Drawing;

    public class SensorTemperaturePoint
    {
        private int x;
        private int y;
        private Temperature temperatureValue;
        private Color pixelColor;
        /// <summary>
        /// Takes a private copy of tvalParam, so later changes to the caller's Temperature do not
        /// reach this point; tvalParam must not be null, since the copy reads its Celsius value.
        /// </summary>
        public SensorTemperaturePoint(int xParam, int yParam, Temperature tvalParam, Color c)
        {
            this.x = xParam;
            this.y = yParam;
            this.temperatureValue = new Temperature(tvalParam);
            this.pixelColor = c;
        }

        /// <summary>
        /// Leaves the temperature null and the color black, so readers of TemperatureValue must
        /// handle null.
        /// </summary>
        public SensorTemperaturePoint(int xParam, int yParam)
        {
            this.x = xParam;
            this.y = yParam;
            this.temperatureValue = null;
            this.pixelColor = Color.Black;
        }

        public int X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        public int Y
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }

        public Temperature TemperatureValue
        {
            get
            {
                return this.temperatureValue;
            }
            // Unlike the first constructor, this stores the given reference without copying it.
            set
            {
                this.temperatureValue = value;
            }
        }

        public Color PixelColor
        {
            get
            {
                return this.pixelColor;
            }
            set
            {
                this.pixelColor = value;
            }
        }
    }
}
