using System;
using System.Collections.Generic;
using System.Text;
using Selmetra.Thermography.IRAccess;
using System.Drawing;
using System.IO;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// The base class for all the markers which support radiometry
    /// </summary>
    [Serializable]
    public abstract class MarkerRadiometric : Marker, IRadiometric, IEmissivity
    {
        #region Events...
        /// <summary>
        /// Event fired when the radiometry has changed
        /// </summary>
        [field: NonSerialized]
        public event System.EventHandler RadiometryChanged;
        #endregion

        ///<summary> Private variable representing the location and size of the marker in the image
        ///</summary>
        /// <remarks>
        ///   <para>Note, container relative values are relative to the image dimensions, NOT the <b>view controls's area</b></para>
        /// </remarks>
        private Rectangle radiometricArea;

        /// <summary>
        /// Only the setter is overridden; the pixel rectangle is recomputed from the relative
        /// location each time, so it stays stale while ParentImage is null and is only refreshed by
        /// the next assignment.
        /// </summary>
        public override IsiImageLocation  Location
        {
            set
            {
                base.Location = value;
                if (ParentImage != null)
                {
                    Image mainImage = ParentImage.MainImage;

                    // Relative coordinates are fractions of the main image size and are truncated
                    // toward zero, e.g. 0.25 of a 640-wide image gives column 160.
                    int left = (int)(value.LocationRel.Left * mainImage.Width);
                    int top = (int)(value.LocationRel.Top * mainImage.Height);
                    int right = (int)(value.LocationRel.Right * mainImage.Width);
                    int bottom = (int)(value.LocationRel.Bottom * mainImage.Height);

                    // A marker dragged right-to-left or bottom-to-top yields reversed edges;
                    // swapping keeps Rectangle width and height non-negative.
                    if (left > right)
                    {
                        int temp = left;
                        left = right;
                        right = temp;
                    }

                    if (top > bottom)
                    {
                        int temp = top;
                        top = bottom;
                        bottom = temp;
                    }

                    // The +1 makes both edges inclusive: left 160 and right 169 give a width of 10
                    // pixels.
                    radiometricArea = new Rectangle(left, top, (right - left) + 1, (bottom - top) + 1);
                }
            }
        }

        public bool EBTEditable
        {
            get
            {
                return false;
            }
        }

        #region Properties...
        /// <summary>
        /// Gets or sets emissivity
        /// </summary>
        public Emissivity Emissivity
        {
            get
            {
                return emissivity;
            }
            set
            {
                // Unhook from the old instance before replacing it so a detached Emissivity no
                // longer triggers redraws of this marker.
                if (this.Emissivity != null)
                {
                    this.Emissivity.EmissivityChanged -= new EventHandler(MarkerChanged);
                }

                emissivity = value;

                if (this.Emissivity != null)
                {
                    // Edits made inside the Emissivity object, not just replacement, refresh the
                    // label and raise the image change event.
                    this.Emissivity.EmissivityChanged += new EventHandler(MarkerChanged);
                }
                RaiseImageChangedEvent();
            }
        }

        private Emissivity emissivity;

        /// <summary>
        /// Gets or sets the background temperature
        /// </summary>
        public Temperature BackgroundTemp
        {
            get
            {
                return backgroundTemp;
            }
            set
            {
                // Same detach, assign, attach pattern as Emissivity; a null value is accepted and
                // leaves the marker unsubscribed.
                if (BackgroundTemp != null)
                {
                    BackgroundTemp.TemperatureChanged -= new EventHandler(MarkerChanged);
                }

                backgroundTemp = value;

                if (BackgroundTemp != null)
                {
                    BackgroundTemp.TemperatureChanged += new EventHandler(MarkerChanged);
                }
                RaiseImageChangedEvent();
            }
        }

        private Temperature backgroundTemp;

        /// <summary>
        /// Gets or sets the transmision
        /// </summary>
        public Transmission Transmission
        {
            get
            {
                return transmission;
            }
            set
            {
                if (this.Transmission != null)
                {
                    this.Transmission.TransmissionChanged -= new EventHandler(MarkerChanged);
                }

                transmission = value;

                if (this.Transmission != null)
                {
                    this.Transmission.TransmissionChanged += new EventHandler(MarkerChanged);
                }
                RaiseImageChangedEvent();
            }
        }

        private Transmission transmission;

        /// <summary>
        /// Gets or sets the HumidityCompensation
        /// </summary>
        public HumidityCompensation HumidityCompensation
        {
            get
            {
                return humidityCompensation;
            }
            set
            {
                if (this.HumidityCompensation != null)
                {
                    this.HumidityCompensation.HumidityCompensationChanged -= new EventHandler(MarkerChanged);
                }

                humidityCompensation = value;

                if (this.HumidityCompensation != null)
                {
                    this.HumidityCompensation.HumidityCompensationChanged += new EventHandler(MarkerChanged);
                }
                RaiseImageChangedEvent();
            }
        }

        private HumidityCompensation humidityCompensation;

        /// <summary>
        /// Gets the background temp limits...used for setting up background temp numeric ups dialog
        /// </summary>
        public TemperatureRange BackgroundTempLimits
        {
            get
            {
                // Limits come from the parent image when it exposes emissivity settings; otherwise
                // they fall back to the calibration table range, which may be null.
                IEmissivity em = ParentImage as IEmissivity;

                if (em != null)
                {
                    return em.BackgroundTempLimits;
                }
                else
                {
                    return calTableRange;
                }
            }
        }

        /// <summary>
        /// Gets or sets the TemperatureUnit
        /// </summary>
        public TemperatureUnit TemperatureUnit
        {
            get
            {
                return unit;
            }
            set
            {
                // The label is rebuilt only on a real change, so assigning the same unit is cheap.
                if (unit != value)
                {
                    unit = value;
                    SetLabelText();
                }
            }
        }

        private TemperatureUnit unit = TemperatureUnit.Fahrenheit;

        /// <summary>
        /// Gets the area on the image the marker accounts for
        /// </summary>
        public Rectangle RadiometricArea
        {
            get
            {
                return radiometricArea;
            }
        }

        /// <summary>
        /// Gets or Sets the temperature range
        /// </summary>
        public TemperatureRange TempRange
        {
            get
            {
                return range;
            }
            set
            {
                if (TempRange != null)
                {
                    TempRange.TemperatureRangeChanged -= new EventHandler(MarkerChanged);
                }

                // SetLabelText runs after the field is assigned so the label reflects the new
                // range, and before subscribing, so it is not triggered by the new object's
                // events.
                range = value;
                SetLabelText();

                if (TempRange != null)
                {
                    TempRange.TemperatureRangeChanged += new EventHandler(MarkerChanged);
                }
                RaiseImageChangedEvent();
            }
        }

        private TemperatureRange range;

        /// <summary>
        /// Gets or Sets the average temperature.
        /// </summary>
        public Temperature AverageTemp
        {
            get
            {
                return average;
            }
            set
            {
                if (AverageTemp != null)
                {
                    AverageTemp.TemperatureChanged -= new EventHandler(MarkerChanged);
                }

                // Label text is rebuilt from the new average before the change event is raised.
                average = value;
                SetLabelText();

                if (AverageTemp != null)
                {
                    AverageTemp.TemperatureChanged += new EventHandler(MarkerChanged);
                }
                RaiseImageChangedEvent();
            }
        }

        private Temperature average;

        /// <summary>
        /// Gets or Sets the standard deviation
        /// </summary>
        public double Stdev
        {
            get
            {
                return stdev;
            }
            set
            {
                stdev = value;
                RaiseImageChangedEvent();
            }
        }

        private double stdev;

        /// <summary>
        /// Gets the Exact range (in current temperature units).  It's the range used for creating the image mask and
        /// this range is ensured to be close to the measured Temp Range.  This is used when doing temperature calculations
        /// on the Temperature here.
        /// </summary>
        /// <returns>The current (unmodified) calibration range</returns>
        public TemperatureRange AccurateRange
        {
            get { return calRange; }
        }

        // IRadiometric calcRange (internal to library)
        private TemperatureRange calRange;

        /// <summary>
        /// Gets the Approximate range (in current temperature units).  This is an approximation of the maximum temperature
        /// range we can measure.  Use this range to display combobox range options to the users that would avoid temperature
        /// out-of-range errors.
        /// </summary>
        public TemperatureRange ApproximateRange
        {
            get { return displayRange; }
        }
  
        // IRadiometric displayRange (internal to library)
        private TemperatureRange displayRange;
        
        /// <summary>
        /// Gets the CalculationsRange (in current temperature units).  This is a range held over an extended set of sub-frames.
        /// </summary>
        public TemperatureRange CalculationsRange
        {
            get { return calTableRange; }
        }

        // IRadiometric calTableRange (internal to library)
        private TemperatureRange calTableRange;
  
        /// <summary>
        /// Gets the point on the marker that is the coldest
        /// </summary>
        public Point ColdPoint
        {
            get
            {
                return new Point();
            }
        }

        /// <summary>
        /// Gets the point on the marker that is the hottest
        /// </summary>
        public Point HotPoint
        {
            get
            {
                return new Point();
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        protected MarkerRadiometric()
            : this(null, null, null, TemperatureUnit.Celsius)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cal">The calibration range</param>
        /// <param name="display">The display range</param>
        /// <param name="calTable">The calibration table range</param>
        /// <param name="tu">The temperature unit</param>
        protected MarkerRadiometric(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable, TemperatureUnit tu)
            : base(true)
        {
            // These ranges are held as given and may be null, as the parameterless constructor
            // passes; CopyPropertiesTo checks each for null.
            calRange = cal;
            displayRange = display;
            calTableRange = calTable;

            // Assigned through the property so the label is built once with the initial unit; the
            // field starts as Fahrenheit, so passing Celsius always triggers SetLabelText.
            TemperatureUnit = tu;
        }

        #region Sensor Image Data

        /// <summary>
        /// Get temperature on a curtain pixel of the sensor image.  Instead of throwing an exception if 
        /// temperature is outside calculation range, this function should set the temperature to the range limit
        /// that is outside of the temperature (i.e. too cool -> set to low limit of range)
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="x">Sensor relative coordinate X of pixel</param>
        /// <param name="y">Sensor relative coordinate Y of pixel</param>
        /// <returns>Temperature of the pixel or null if (x,y) is not a valid address on the sensor</returns>
        public virtual Temperature GetTemperature(int frameIndex, int x, int y)
        {
            // Dereferences Emissivity and BackgroundTemp, so both must be set before this overload
            // is used; the same holds for every overload that takes no explicit values.
            return GetTemperature(frameIndex, x, y, false, (double)Emissivity.Value, BackgroundTemp.Celsius);
        }

        /// <summary>
        /// Get temperature on a curtain pixel of the sensor image.  Instead of throwing an exception if 
        /// temperature is outside calculation range, this function should set the temperature to the range limit
        /// that is outside of the temperature (i.e. too cool -> set to low limit of range)
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="x">Sensor relative coordinate X of pixel</param>
        /// <param name="y">Sensor relative coordinate Y of pixel</param>
        /// <param name="emiss">which emissivity value to use (default for library is 0.95)</param>
        /// <param name="bgTemp">background temperature which is used for dealing with convection</param>
        /// <returns>Temperature of the pixel or null if (x,y) is not a valid address on the sensor</returns>
        public virtual Temperature GetTemperature(int frameIndex, int x, int y, double emiss, double bgTemp)
        {
            return GetTemperature(frameIndex, x, y, false, emiss, bgTemp);
        }

        /// <summary>
        /// Get temperature on a curtain pixel of the sensor image.  Instead of throwing an exception if 
        /// temperature is outside calculation range, this function should set the temperature to the range limit
        /// that is outside of the temperature (i.e. too cool -> set to low limit of range)
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="x">Sensor relative coordinate X of pixel</param>
        /// <param name="y">Sensor relative coordinate Y of pixel</param>
        /// <param name="sensorP">if this is true, the x and y values passed here are assumed to refer to sensor locations and calculations will not test that MarkerRadiometric area contains that location and will not check color.</param>
        /// <param name="emiss">which emissivity value to use (default for library is 0.95)</param>
        /// <param name="bgTemp">background temperature which is used for dealing with convection</param>
        /// <returns>Temperature of the pixel or null if (x,y) is not a valid address on the sensor</returns>
        public virtual Temperature GetTemperature(int frameIndex, int x, int y, bool sensorP, double emiss, double bgTemp)
        {
            Temperature temp = null;

            // The image's radiometric interface does the actual conversion; this class only
            // decides whether the pixel belongs to the marker.
            IRadiometric rad = ParentImage as IRadiometric;
            if (!sensorP)
            {
                // Bounds use < against the image size, so x must lie below the width;
                // the RadiometricArea check below also limits the point.
                bool isInSensor = (ParentImage != null && x >= 0 && y >= 0
                    && x < ParentImage.MainImage.Size.Width
                    && y < ParentImage.MainImage.Size.Height);
                bool containsTestPoint = RadiometricArea.Contains(x, y);
                if (ParentImage != null && containsTestPoint && isInSensor)
                {
                    // A full-image marker bitmap is rendered for every call, so per-pixel calls in
                    // a loop are expensive.
                    Color pixel;
                    using (Bitmap markerBmp = GetMarkerBitmap())
                    {
                        pixel = markerBmp.GetPixel(x, y);
                    }

                    // A pixel belongs to the marker only when its ARGB exactly matches the marker
                    // Color; the bitmap background is BorderColor, so anything else is outside the
                    // shape.
                    if (pixel.A == Color.A
                        && pixel.R == Color.R
                        && pixel.G == Color.G
                        && pixel.B == Color.B)
                    {
                        temp = rad.GetTemperature(frameIndex, x, y, emiss, bgTemp);
                    }
                }
            }
            else
            {
                // Sensor coordinates skip both the area test and the colour mask and go straight
                // to the image.
                temp = rad.GetSensorTemperature(frameIndex, x, y, emiss, bgTemp);
            }

            return temp;
        }

        /// <summary>
        /// Get temperature on a curtain pixel of the sensor image.  Instead of throwing an exception if 
        /// temperature is outside calculation range, this function should set the temperature to the range limit
        /// that is outside of the temperature (i.e. too cool -> set to low limit of range)
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="x">Sensor relative coordinate X of pixel</param>
        /// <param name="y">Sensor relative coordinate Y of pixel</param>
        /// <returns>Temperature of the pixel or null if (x,y) is not a valid address on the sensor</returns>
        public Temperature GetSensorTemperature(int frameIndex, int x, int y)
        {
            return GetTemperature(frameIndex, x, y, true, (double)Emissivity.Value, BackgroundTemp.Celsius);
        }

        /// <summary>
        /// Get temperature on a curtain pixel of the sensor image.  Instead of throwing an exception if 
        /// temperature is outside calculation range, this function should set the temperature to the range limit
        /// that is outside of the temperature (i.e. too cool -> set to low limit of range)
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="x">Sensor relative coordinate X of pixel</param>
        /// <param name="y">Sensor relative coordinate Y of pixel</param>
        /// <param name="emiss">which emissivity value to use (default for library is 0.95)</param>
        /// <param name="bgTemp">background temperature which is used for dealing with convection</param>
        /// <returns>Temperature of the pixel or null if (x,y) is not a valid address on the sensor</returns>
        public Temperature GetSensorTemperature(int frameIndex, int x, int y, double emiss, double bgTemp)
        {
            return GetTemperature(frameIndex, x, y, true, emiss, bgTemp);
        }


        /// <summary>
        /// Gets the color of a pixel on the sensor.  If the x,y is not covered by the MarkerRadiometric,
        /// Color.Black is returned.
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="x">Sensor relative coordinate X of pixel</param>
        /// <param name="y">Sensor relative coordinate Y of pixel</param>
        /// <returns>A System.Drawing.Color object</returns>
        public Color GetColor(int frameIndex, int x, int y)
        {
            // Same membership rule as GetTemperature: inside RadiometricArea, within the image,
            // and painted in the marker Color.
            bool isInSensor = (ParentImage != null && x >= 0 && y >= 0
                && x < ParentImage.MainImage.Size.Width
                && y < ParentImage.MainImage.Size.Height);
            bool containsTestPoint = RadiometricArea.Contains(x, y);
            if (ParentImage != null && containsTestPoint && isInSensor)
            {
                Color pixel;
                using (Bitmap markerBmp = GetMarkerBitmap())
                {
                    pixel = markerBmp.GetPixel(x, y);
                }

                if (pixel.A == Color.A
                    && pixel.R == Color.R
                    && pixel.G == Color.G
                    && pixel.B == Color.B)
                {
                    return pixel;
                }
            }
            // Black is returned for every point not on the marker, so a black result cannot be
            // told apart from a genuinely black marker pixel.
            return System.Drawing.Color.Black;
        }
        #endregion Sensor Image Data

        #region Temperatures on the marker...
        /// <summary>
        /// Gets all the temperatures on this marker from the marker's bitmap.  Note that, especially for large markers,
        /// this function will perform very slow for on-the-fly temperature calculations due to the amount of items in
        /// the list causing slowness in many threads.  Please be discerning about when you call this function and when
        /// you expect your response time to be.  Small markers should not have an issue, though.
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="sensorSize">the resulting size of the sensor</param>
        /// <returns>IEnumerable (usually a List) of Temperature objects (Temperature objects may not be unique, this set may contain duplicates, use
        /// .ToSortedSet<Temperature>() to get unique objects.</returns>
        public virtual IEnumerable<Temperature> GetAllTemperatures(int frameIndex, out Size sensorSize)
        {
            List<Temperature> tempList = new List<Temperature>();

            Bitmap markerbmp = GetMarkerBitmap();

            // Scan bounds are clipped to the bitmap, so a marker partly off the image only scans
            // the visible part; Bottom and Right are exclusive in Rectangle.
            int first_row = Math.Max(RadiometricArea.Top, 0);
            int last_row = Math.Min(RadiometricArea.Bottom, markerbmp.Size.Height);
            int first_candidate_column = Math.Max(RadiometricArea.Left, 0);
            int last_candidate_column = Math.Min(RadiometricArea.Right, markerbmp.Size.Width);

            // Reports the clipped scan box, not the count of matching pixels; e.g. area 10x10 at
            // x=-3 gives width 7.
            sensorSize = new Size(last_candidate_column - first_candidate_column, last_row - first_row);

            // Read once so the comparison does not go through the property for every pixel.
            Color markerC = Color;

            for (int y = first_row; y < last_row; y++)
            {
                for (int x = first_candidate_column; x < last_candidate_column; x++)
                {
                    Color c = markerbmp.GetPixel(x, y);

                    if (c.A == markerC.A && c.R == markerC.R && c.G == markerC.G && c.B == markerC.B)
                    {
                        // Null temperatures are dropped, so the list can be shorter than the
                        // number of marker pixels.
                        Temperature newTemp = (ParentImage as IRadiometric).GetTemperature(frameIndex, x, y, (double)Emissivity.Value, BackgroundTemp.Celsius);

                        if (newTemp != null)
                        {
                            tempList.Add(newTemp);
                        }
                    }
                }
            }

            markerbmp.Dispose();
            return tempList;
        }

        /// <summary>
        /// Gets all temperatures on the sensor that have valid values and SensorTemperature points associated with them.
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="sensorSize">the resulting size of the sensor</param>
        /// <returns>IEnumerable (usually a List) of SensorTemperaturePoint objects for each one on the marker, not guaranteed to be in a reliable order.</returns>
        public virtual IEnumerable<SensorTemperaturePoint> GetAllSensorTemperatures(int frameIndex, out Size sensorSize)
        {
            return GetTemperaturesFromMarkerPositionOnSensor(frameIndex, out sensorSize);
        }

        /// <summary>
        /// Gets all the temperatures on this marker from the marker's bitmap plus the sensor pixel location which backs that data.
        /// Note that, especially for large markers, this function will perform very slow for on-the-fly temperature calculations
        /// due to the amount of items in the list causing slowness in many threads.  Please be discerning about when you call
        /// this function and when you expect your response time to be.  Small markers should not have an issue, though.
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="sensorSize">the resulting size of the sensor</param>
        /// <returns>IEnumerable (usually a List) of SensorTemperaturePoint objects for each one on the marker, not guaranteed to be in a reliable order.</returns>
        public virtual IEnumerable<SensorTemperaturePoint> GetTemperaturesFromMarkerPositionOnSensor(int frameIndex, out Size sensorSize)
        {
            List<SensorTemperaturePoint> tempList = new List<SensorTemperaturePoint>();

            IEnumerable<Point> sensorList = GetAllSensorPoints(out sensorSize);
            IRadiometric imageradiommetric = ParentImage as IRadiometric;

            // With no radiometric parent or no points, an empty list is returned rather than null.
            if (imageradiommetric == null || sensorList == null)
            {
                return tempList;
            }

            Color markerC = Color;

            foreach (Point p in sensorList)
            {
                // Points come from GetAllSensorPoints and are already relative to the image's
                // radiometric area, hence the sensor variant of the lookup.
                Temperature newTemp = imageradiommetric.GetSensorTemperature(frameIndex, p.X, p.Y, (double)Emissivity.Value, BackgroundTemp.Celsius);
                Color pixel = imageradiommetric.GetColor(frameIndex, p.X, p.Y);

                if (newTemp != null)
                {
                    SensorTemperaturePoint tempPoint = new SensorTemperaturePoint(p.X, p.Y, newTemp, pixel);

                    tempList.Add(tempPoint);
                }
            }

            return tempList;
        }

        /// <summary>
        /// Gets all the sensor points which are represented by pixels on this marker.
        /// </summary>
        /// <param name="sensorSize">the resulting size of the sensor</param>
        /// <returns>IEnumerable (usually a List) of Points for each point which exists on the marker, not guaranteed to be in a reliable order.</returns>
        public virtual IEnumerable<System.Drawing.Point> GetAllSensorPoints(out Size sensorSize)
        {
            List<System.Drawing.Point> sensorList = new List<System.Drawing.Point>();

            // Preset so the out value is assigned even on the early return below.
            sensorSize = this.RadiometricArea.Size;

            IRadiometric imageradiommetric = ParentImage as IRadiometric;

            if (imageradiommetric == null)
            {
                return sensorList;
            }
            // The image's radiometric area, not the marker's, defines the scan box and the origin
            // for the returned points.
            Rectangle imageradiometricrectangle = imageradiommetric.RadiometricArea;

            int markerleft, markertop;
            markerleft = imageradiometricrectangle.Left;
            markertop = imageradiometricrectangle.Top;


            Bitmap markerbmp = this.GetMarkerBitmap();

            int first_row = Math.Max(imageradiometricrectangle.Top, 0);
            int last_row = Math.Min(imageradiometricrectangle.Bottom, markerbmp.Size.Height);
            int first_candidate_column = Math.Max(markerleft, 0);
            int last_candidate_column = Math.Min(imageradiometricrectangle.Right, markerbmp.Size.Width);

            sensorSize = new Size(last_candidate_column - first_candidate_column, last_row - first_row);

            Color markerC = this.Color;

            for (int y = first_row; y < last_row; y++)
            {
                for (int x = first_candidate_column; x < last_candidate_column; x++)
                {
                    Color c = markerbmp.GetPixel(x, y);

                    if (c.A == markerC.A && c.R == markerC.R && c.G == markerC.G && c.B == markerC.B)
                    {
                        // Points are shifted by the image area's top-left so they address the
                        // sensor rather than the displayed image.
                        System.Drawing.Point p = new System.Drawing.Point(x - markerleft, y - markertop);

                        sensorList.Add(p);
                    }
                }
            }

            markerbmp.Dispose();
            return sensorList;
        }

        #endregion

        /// <summary>
        /// Gets the current marker bitmap
        /// </summary>
        /// <returns>The marker bitmap</returns>
        protected Bitmap GetMarkerBitmap()
        {
            // Uses the main image size so bitmap pixels line up with image coordinates used
            // elsewhere.
            int width = ParentImage.MainImage.Size.Width;
            int height = ParentImage.MainImage.Size.Height;
            return GetMarkerBitmap(width, height);
        }

        /// <summary>
        /// Gets the current marker bitmap
        /// </summary>
        /// <returns>The marker bitmap</returns>
        public Bitmap GetMarkerBitmap(int width, int height)
        {
            Bitmap newImage = new Bitmap(width, height);
            // Draw onto the new image
            using (Graphics g = Graphics.FromImage(newImage))
            {
                // The background is filled with BorderColor so that only pixels painted by
                // RenderMe in the marker Color match the membership test.
                using (SolidBrush br = new SolidBrush(BorderColor))
                {
                    g.FillRectangle(br, 0, 0, width, height);
                }

                Rectangle dest = new Rectangle(new Point(0, 0), newImage.Size);

                // Rendering onto the full-size bitmap keeps the marker in its image position.
                RenderMe(g, dest, newImage.Size, false, null);
            }

            return (newImage);
        }

        /// <summary>
        /// Edit the properties
        /// </summary>
        public override void EditProperties(TemperatureUnit unit)
        {
            // The dialog is modal; edits act on this marker directly through the Marker property.
            MarkerRadiometricProperties props = new MarkerRadiometricProperties(unit);
            props.Marker = this;

            props.ShowDialog();
        }

        /// <summary>
        /// Copy properties of this object to those of another
        /// </summary>
        /// <param name="newImage">The image containing the marker to be changed</param>
        public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
        {
            // The target is cast from an image to a marker; when that cast fails only the base
            // properties are copied.
            MarkerRadiometric marker = newImage as MarkerRadiometric;

            base.CopyPropertiesTo(newImage, showProgressBar);

            if (marker != null)
            {
                // Emissivity
                if (this.Emissivity == null)
                {
                    marker.Emissivity = null;
                }
                else
                {
                    // Values are copied into the target's existing objects where possible, so
                    // subscribers on those objects keep their handlers.
                    if (marker.Emissivity == null)
                    {
                        marker.Emissivity = new Emissivity();
                    }
                    marker.Emissivity.Value = this.Emissivity.Value;
                }
                // Background temp
                if (this.BackgroundTemp == null)
                {
                    marker.BackgroundTemp = null;
                }
                else
                {
                    if (marker.BackgroundTemp == null)
                    {
                        marker.BackgroundTemp = new Temperature();
                    }
                    marker.BackgroundTemp.CopyFrom(BackgroundTemp);
                }

                // Location
                marker.radiometricArea = this.radiometricArea;

                // cal temp range
                if (this.calRange == null)
                {
                    marker.calRange = null;
                }
                else
                {
                    if (marker.calRange == null)
                    {
                        marker.calRange = new TemperatureRange();
                    }
                    marker.calRange.CopyFrom(this.calRange);
                }

                // display range
                if (this.displayRange == null)
                {
                    marker.displayRange = null;
                }
                else
                {
                    if (marker.displayRange == null)
                    {
                        marker.displayRange = new TemperatureRange();
                    }
                    marker.displayRange.CopyFrom(this.displayRange);
                }

                // calc table range
                if (this.calTableRange == null)
                {
                    marker.calTableRange = null;
                }
                else
                {
                    if (marker.calTableRange == null)
                    {
                        marker.calTableRange = new TemperatureRange();
                    }
                    marker.calTableRange.CopyFrom(this.calTableRange);
                }

                // TempRange
                if (this.TempRange == null)
                {
                    marker.TempRange = null;
                }
                else
                {
                    if (marker.TempRange == null)
                    {
                        marker.TempRange = new TemperatureRange();
                    }
                    marker.TempRange.CopyFrom(this.TempRange);
                }

                // Average
                if (this.AverageTemp == null)
                {
                    marker.AverageTemp = null;
                }
                else
                {
                    if (marker.AverageTemp == null)
                    {
                        marker.AverageTemp = new Temperature();
                    }
                    marker.AverageTemp.CopyFrom(this.AverageTemp);
                }

                // Standard deviation
                marker.stdev = this.stdev;

                // Temp Unit
                marker.TemperatureUnit = this.TemperatureUnit;
            }
        }

        /// <summary>
        /// Tells the image its changed (if we have one)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MarkerChanged(object sender, System.EventArgs e)
        {
            SetLabelText();
            RaiseImageChangedEvent();
        }

        /// <summary>
        /// Gets the delimiterd temperatures from the marker
        /// </summary>
        /// <param name="frameIndex">Index to a frame of video to base the calculation on, only passed to non-looping functions</param>
        /// <param name="tempDelimiter">the delimiter placed between the values</param>
        /// <param name="tu">the temperature unit of the values</param>
        /// <param name="columnIdx">the number of columns each row is indented by</param>
        internal virtual string GetMarkerTemperaturesDelimited(int frameIndex, char tempDelimiter, TemperatureUnit tu, int columnIdx)
        {
            StringBuilder sb = new StringBuilder(4096);
            StringBuilder preRows = new StringBuilder(4096);

            // The indent is columnIdx delimiters, so the grid starts under the column where the
            // points header sits.
            string indentString = string.Empty.PadRight(columnIdx, tempDelimiter);
            if (!(ParentImage is IRadiometric))
            {
                return string.Empty;
            }

            System.Drawing.Size sensorSize;
            IMarkers parentImageMarkers = ParentImage as IMarkers;
            float[][] markerPixelTemps = null;
            if (parentImageMarkers != null)
            {
                // Pixels outside the marker are NaN in this array; FindOutline uses that to find
                // the occupied box.
                markerPixelTemps = parentImageMarkers.GetAllSensorTemperatureValues(frameIndex, this, tu, out sensorSize);
                int numColumns = markerPixelTemps[0].GetLength(0);
                int numRows = markerPixelTemps.GetLength(0);
            }

            int width = 0;
            int height = 0;
            int left = 10000, top = 10000, bottom = -10000, right = -10000;

            // FindOutline sets all four edges itself; the initial values are replaced. When no
            // parent marker collection exists, the array is null and nothing is exported.
            if (!FindOutline(markerPixelTemps, out left, out top, out bottom, out right))
            {
                return string.Empty;
            }

            width = right - left + 1;
            height = bottom - top + 1;

            if (width * height == 0)
            {
                return string.Empty;
            }

            bool verticalL = false;

            // A grid wider than 256 columns minus the indent and two label columns, but whose
            // height fits, is written transposed so the line stays within that column limit; e.g.
            // with columnIdx 4, widths over 250 switch to vertical output.
            if (width > 256 - (columnIdx + 2) && height <= 256 - (columnIdx + 2))
            {
                verticalL = true;

                // The leading newline ends the header data line before the grid's own header row.
                preRows.AppendLine();

                preRows.Append(indentString);
                preRows.Append(tempDelimiter);

                // Header labels run 1..n with the last written without a trailing delimiter.
                for (int i = 1; i < height; i++)
                {
                    preRows.Append(string.Format("R{0:d}{1}", i, tempDelimiter));
                }
                preRows.Append(string.Format("R{0:d}", height));
                preRows.AppendLine();
            }
            else
            {
                preRows.AppendLine();

                preRows.Append(indentString);
                preRows.Append(tempDelimiter);

                for (int i = 1; i < width; i++)
                {
                    preRows.Append(string.Format("C{0:d}{1}", i, tempDelimiter));
                }
                preRows.Append(string.Format("C{0:d}", width));
                preRows.AppendLine();
            }

            int numRowsOut = 0;

            bool beginningwasinserted = false;

            // Comma-delimited output must not use comma decimals, so it is formatted with
            // invariant culture.
            bool exportNeedsToUseCommaDecimalSeperator = !IsCommaAllowedAsDecimalSeparator(tempDelimiter);

            if (verticalL)
            {
                int curColumnIdx = width;

                // In vertical layout columns are emitted from right to left, labelled from
                // C{width} down to C1.
                for (int i = width - 1; i >= 0; i--)
                {
                    for (int j = 0; j < height; j++)
                    {
                        if (!beginningwasinserted)
                        {
                            if (numRowsOut == 0)
                            {
                                sb.Append(preRows.ToString());
                            }
                            sb.Append(indentString);
                            sb.Append(string.Format("C{0:d}{1}", curColumnIdx, tempDelimiter));
                            curColumnIdx--;

                            numRowsOut++;

                            beginningwasinserted = true;
                        }

                        // NaN cells are written as empty fields so the grid keeps its shape.
                        if (!float.IsNaN(markerPixelTemps[top + j][left + i]))
                        {
                            sb.Append(FormatTemperatureForExport(markerPixelTemps[top + j][left + i], exportNeedsToUseCommaDecimalSeperator));
                        }

                        if (j + 1 < height)
                        {
                            sb.Append(tempDelimiter);
                        }
                    }

                    if (beginningwasinserted)
                    {
                        sb.AppendLine();
                    }

                    beginningwasinserted = false;
                }
            }
            else
            {// output each row
                int curRowIdx = 1;
                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        if (!beginningwasinserted)
                        {
                            if (numRowsOut == 0)
                            {
                                sb.Append(preRows.ToString());
                            }
                            sb.Append(indentString);
                            sb.Append(string.Format("R{0:d}{1}", curRowIdx, tempDelimiter));
                            curRowIdx++;

                            numRowsOut++;

                            beginningwasinserted = true;
                        }
                        if (!float.IsNaN(markerPixelTemps[top + j][left + i]))
                        {
                            sb.Append(FormatTemperatureForExport(markerPixelTemps[top + j][left + i], exportNeedsToUseCommaDecimalSeperator));
                        }

                        if (i + 1 < width)
                        {
                            sb.Append(tempDelimiter);
                        }
                    }

                    if (beginningwasinserted)
                    {
                        sb.AppendLine();
                    }

                    beginningwasinserted = false;
                }
            }

            if (numRowsOut == 0)
            {
                return string.Empty;
            }
            else
            {
                return sb.ToString();

            }
        }

        /// <summary>
        /// Exports the marker data (temperatures, for the complete marker to a file.
        /// </summary>
        /// <param name="delimiter">either ',' or '\t'</param>
        /// <param name="exportUnit">the temperature unit to use for exporting</param>
        /// <param name="exportStream">the stream to write the data out to</param>
        /// <param name="fileNameColumn">the column title (header)</param>
        /// <param name="fileName">value of the row</param>
        /// <param name="labelColumn">the column title (header)</param>
        /// <param name="emissivityColumn">the column title (header)</param>
        /// <param name="bgTempColumn">the column title (header)</param>
        /// <param name="avgTempColumn">the column title (header)</param>
        /// <param name="minTempColumn">the column title (header)</param>
        /// <param name="maxTempColumn">the column title (header)</param>
        /// <param name="pointsTempColumn">the column title (header)</param>
        public void ExportData(char delimiter, TemperatureUnit exportUnit, StreamWriter exportStream,
            string fileNameColumn, string fileName, string labelColumn,
            string emissivityColumn, string bgTempColumn, string avgTempColumn,
            string minTempColumn, string maxTempColumn, string pointsTempColumn)
        {
            // Only tab and comma delimiters are supported; anything else, or a missing stream,
            // writes nothing.
            if (delimiter != '\t' && delimiter != ',' || exportStream == null)
            {
                return;
            }
            bool exportNeedsToUseCommaDecimalSeperator = !(IsCommaAllowedAsDecimalSeparator(delimiter));
            StringBuilder sb = new StringBuilder(512);
            StringBuilder dsb = new StringBuilder(4096);

            int numColumns = 0;

            if (fileNameColumn != null && fileNameColumn.Length > 0 && fileName != null && fileName.Length > 0)
            {
                numColumns++;
                // Each optional column adds a delimiter only after something was written, so the
                // header and data lines stay aligned.
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }

                if (dsb.Length > 0)
                {
                    dsb.Append(delimiter);
                }

                sb.Append(fileNameColumn);
                dsb.Append(fileName);
            }

            if (labelColumn != null && labelColumn.Length > 0)
            {
                numColumns++;
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }

                if (dsb.Length > 0)
                {
                    dsb.Append(delimiter);
                }

                sb.Append(labelColumn);
                dsb.Append(Name);
            }

            if (emissivityColumn != null && emissivityColumn.Length > 0)
            {
                numColumns++;
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }

                if (dsb.Length > 0)
                {
                    dsb.Append(delimiter);
                }

                sb.Append(emissivityColumn);
                // With a comma delimiter, the invariant culture keeps the decimal point out of
                // conflict with the field separator.
                if (delimiter == ',')
                {
                    dsb.Append(string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0:F2}", Emissivity.Value));
                }
                else
                {
                    dsb.Append(string.Format("{0:F2}", Emissivity.Value));
                }
            }

            if (bgTempColumn != null && bgTempColumn.Length > 0)
            {
                numColumns++;
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }

                if (dsb.Length > 0)
                {
                    dsb.Append(delimiter);
                }

                sb.Append(bgTempColumn);
                dsb.Append(FormatTemperatureForExport(BackgroundTemp, exportUnit, exportNeedsToUseCommaDecimalSeperator));
            }

            if (avgTempColumn != null && avgTempColumn.Length > 0)
            {
                numColumns++;
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }

                if (dsb.Length > 0)
                {
                    dsb.Append(delimiter);
                }

                sb.Append(avgTempColumn);
                Temperature average = AverageTemp;
                // A missing average writes an empty field followed by an extra delimiter.
                if (average == null)
                {
                    dsb.Append(string.Empty);
                    dsb.Append(delimiter);
                }
                else
                {
                    dsb.Append(FormatTemperatureForExport(average, exportUnit, exportNeedsToUseCommaDecimalSeperator));
                }
            }

            if (minTempColumn != null && minTempColumn.Length > 0)
            {
                numColumns++;
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }

                if (dsb.Length > 0)
                {
                    dsb.Append(delimiter);
                }

                sb.Append(minTempColumn);
                if (TempRange == null)
                {
                    dsb.Append(string.Empty);
                    dsb.Append(delimiter);
                }
                else
                {
                    dsb.Append(FormatTemperatureForExport(TempRange.Min, exportUnit, exportNeedsToUseCommaDecimalSeperator));
                }
            }

            if (maxTempColumn != null && maxTempColumn.Length > 0)
            {
                numColumns++;
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }

                if (dsb.Length > 0)
                {
                    dsb.Append(delimiter);
                }

                sb.Append(maxTempColumn);
                if (TempRange == null)
                {
                    dsb.Append(string.Empty);
                    dsb.Append(delimiter);
                }
                else
                {
                    dsb.Append(FormatTemperatureForExport(TempRange.Max, exportUnit, exportNeedsToUseCommaDecimalSeperator));
                }
            }

            if (pointsTempColumn != null && pointsTempColumn.Length > 0)
            {
                numColumns++;
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }

                if (dsb.Length > 0)
                {
                    dsb.Append(delimiter);
                }

                sb.Append(pointsTempColumn);
                // The indent is one less than the number of columns so far, placing the grid under
                // the points column.
                dsb.Append(GetMarkerTemperaturesDelimited(
                    RadiometricConstants.DEFAULT_SINGLE_FRAME_INDEX, delimiter, exportUnit, numColumns - 1));

            }
            if (numColumns == 0)
            {
                return;
            }

            // Two blank lines separate this marker's block from the next one in the file.
            dsb.AppendLine();
            dsb.AppendLine();

            exportStream.WriteLine();/// ends the last line of marker header
            exportStream.WriteLine(sb.ToString());/// writes the header line
            exportStream.WriteLine(dsb.ToString());/// writes the data line

        }

        internal static bool IsCommaAllowedAsDecimalSeparator(char exportDelimiter)
        {
            // Comma decimals are allowed unless the delimiter itself is a comma.
            return (exportDelimiter != ',');
        }

        internal static string FormatTemperatureForExport(Temperature temp, TemperatureUnit tu, bool doNotUseComma)
        {
            string tempFormat = "{0:" + Temperature.DisplayPrecisionFormatString + "}";
            if (doNotUseComma)
            {
                // Invariant formatting forces a point decimal regardless of the current culture.
                return String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, tempFormat, temp.GetAs(tu));
            }
            return String.Format(tempFormat, temp.GetAs(tu));
        }

        internal static string FormatTemperatureForExport(float temp, bool doNotUseComma)
        {
            string tempFormat = "{0:" + Temperature.DisplayPrecisionFormatString + "}";
            if (doNotUseComma)
            {
                return String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, tempFormat, temp);
            }
            return String.Format(tempFormat, temp);
        }


        /// <summary>
        /// Finds the outline of the values in the temperature array, using NaN as the filler.
        /// </summary>
        public static bool FindOutline(float[][] dataArray, out int left, out int top, out int bottom, out int right)
        {
            // The sentinel is below any valid index, so finding row 0 or column 0 is
            // distinguishable from not found.
            const int NOTFOUND = -100000;
            left = top = bottom = right = NOTFOUND;
            int height = 0;
            int width = 0;
            if (dataArray != null)
            {
                // Width is taken from row 0, so every row is assumed to be at least that long; an
                // empty outer array would throw here.
                width = dataArray[0].GetLength(0);
                height = dataArray.GetLength(0);
            }

            for (int row = 0; row < height; row++)
            {
                float[] curRow = dataArray[row];
                for (int col = 0; col < width; col++)
                {
                    if (!float.IsNaN(curRow[col]))
                    {
                        top = row;
                        break;
                    }
                }
                if (top != NOTFOUND)
                {
                    break;
                }
            }
            // Each edge is searched only after the previous one is found; an all-NaN array returns
            // false.
            if (top != NOTFOUND)
            {
                for (int row = height - 1; row >= 0; row--)
                {
                    float[] curRow = dataArray[row];
                    for (int col = 0; col < width; col++)
                    {
                        if (!float.IsNaN(curRow[col]))
                        {
                            bottom = row;
                            break;
                        }
                    }
                    if (bottom != NOTFOUND)
                    {
                        break;
                    }
                }

                if (bottom != NOTFOUND)
                {
                    for (int col = 0; col < width; col++)
                    {
                        // Column scans start at the top row already found, since rows above it
                        // hold only NaN.
                        for (int row = top; row < height; row++)
                        {
                            if (!float.IsNaN(dataArray[row][col]))
                            {
                                left = col;
                                break;
                            }
                        }

                        if (left != NOTFOUND)
                        {
                            break;
                        }
                    }

                    if (left != NOTFOUND)
                    {
                        for (int col = width - 1; col >= 0; col--)
                        {
                            for (int row = top; row < height; row++)
                            {
                                if (!float.IsNaN(dataArray[row][col]))
                                {
                                    right = col;
                                    break;
                                }
                            }

                            if (right != NOTFOUND)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return (top != NOTFOUND && bottom != NOTFOUND && left != NOTFOUND && right != NOTFOUND);
        }

        /// <summary>
        /// Gets the markers collection this marker resides on
        /// </summary>
        /// <returns></returns>
        public MarkersCollection GetMarkersCollection()
        {
            // Returning null keeps the image from drawing this marker a second time.
            return null;// returning a null value prevent drawrectangle on image which might cause double drawing
        }

    }//END of MarkerRadiometric Class
}//END of Namespace...
