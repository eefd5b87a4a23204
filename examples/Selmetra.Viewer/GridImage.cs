using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.SmartView.Components;

namespace Selmetra.Viewer
{
    /// <summary>
    /// The host's image: a temperature grid (°C, one row a line) read from a text file, offered to
    /// the library's controls through the interfaces they are handed.
    /// </summary>
    public partial class GridImage : IsiImage, IRadiometric, IMarkers, IRadiometricPalette, IHistogram, IImageInfo, IEmissivity
    {
        private readonly string fileName;
        // One grid a frame, [row, column] in °C as read from the file.
        private readonly List<double[,]> frames = new List<double[,]>();
        private readonly int width, height;

        private readonly Emissivity emissivity = new Emissivity(1.00m);
        private readonly Temperature backgroundTemp = new Temperature(TemperatureUnit.Celsius, 20);
        private readonly TemperatureRange backgroundTempLimits = new TemperatureRange(TemperatureUnit.Celsius, -50, 150);
        private readonly Transmission transmission = new Transmission(false);
        private readonly TemperatureRange calRange;
        private readonly Palette palette = new Palette();
        private readonly Dictionary<int, PaletteColorScheme> colorSchemes = new Dictionary<int, PaletteColorScheme>();
        private Color[] paletteColors;

        private TemperatureRange tempRange;
        private Temperature averageTemp;
        private double stdev;
        private Point hotPoint, coldPoint;

        private readonly List<Marker> markers = new List<Marker>();
        private bool showMarkers = true;
        private Marker selectedMarker, deltaTRefMarker;
        private bool updatingMarker;

        private readonly Dictionary<string, string> presentationSettings = new Dictionary<string, string>();
        private string comments = string.Empty, severity = string.Empty, imageHeader = string.Empty, graphConfiguration = string.Empty;

        public event EventHandler RadiometryChanged;
        public event EventHandler MarkerAdded;
        public event EventHandler MarkerModified;
        public event EventHandler MarkerRemoved;
        public event EventHandler ShowMarkersChanged;
        public event EventHandler HistogramValuesChanged;
        public event ImageInfoChangedEventHandler ImageInfoChanged;

        public GridImage(string fileName)
        {
            this.fileName = fileName;
            ReadFrames(File.ReadAllLines(fileName));
            height = frames[0].GetLength(0);
            width = frames[0].GetLength(1);
            ImageType = frames.Count > 1 ? ImageTypes.MeasureIR : ImageTypes.RADIOMETRIC_IMAGE;

            Calculate();
            // Calibration range: the bounds of all frames in whole degrees, 10 °C wider on each side.
            double low = double.MaxValue, high = double.MinValue;
            foreach (double[,] frame in frames)
            {
                foreach (double t in frame)
                {
                    low = Math.Min(low, t);
                    high = Math.Max(high, t);
                }
            }
            calRange = new TemperatureRange(TemperatureUnit.Celsius, Math.Floor(low) - 10, Math.Ceiling(high) + 10);

            PaletteColorScheme iron = new PaletteColorScheme();
            iron.title = "Iron";
            iron.key = 0;
            iron.paletteColorsImage = MakeSchemeImage(Color.White, Color.Yellow, Color.Orange, Color.Red, Color.Purple, Color.Navy, Color.Black);
            iron.standardSatHighColor = Color.White;
            iron.standardSatLowColor = Color.Black;
            colorSchemes.Add(iron.key, iron);
            palette.ColorScheme = iron;
            palette.Range.SetMinMaxValues(tempRange);
            palette.PaletteChanged += new Palette.PaletteChangedHandler(Palette_Changed);
            Colorize();

            emissivity.EmissivityChanged += new EventHandler(Radiometry_Changed);
            backgroundTemp.TemperatureChanged += new EventHandler(Radiometry_Changed);
        }

        /// <summary>
        /// One row of °C values a line, separated by blanks, tabs, ';' or ','; all rows as long as the first.
        /// </summary>
        public static double[,] ReadGrid(IEnumerable<string> lines)
        {
            List<double[]> rows = new List<double[]>();
            int lineNumber = 0;
            foreach (string line in lines)
            {
                lineNumber++;
                string[] cells = line.Split(new char[] { ' ', '\t', ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (cells.Length == 0)
                {
                    continue;
                }
                double[] row = new double[cells.Length];
                for (int i = 0; i < cells.Length; i++)
                {
                    if (!double.TryParse(cells[i], NumberStyles.Float, CultureInfo.InvariantCulture, out row[i]))
                    {
                        throw new FormatException(string.Format("Line {0}: '{1}' is not a temperature.", lineNumber, cells[i]));
                    }
                }
                if (rows.Count > 0 && row.Length != rows[0].Length)
                {
                    throw new FormatException(string.Format("Line {0}: {1} values, the first row has {2}.", lineNumber, row.Length, rows[0].Length));
                }
                rows.Add(row);
            }
            if (rows.Count == 0)
            {
                throw new FormatException("The file holds no temperatures.");
            }
            double[,] grid = new double[rows.Count, rows[0].Length];
            for (int y = 0; y < rows.Count; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    grid[y, x] = rows[y][x];
                }
            }
            return grid;
        }

        private static Bitmap MakeSchemeImage(params Color[] hotToCold)
        {
            Bitmap bmp = new Bitmap(16, 256);
            using (Graphics g = Graphics.FromImage(bmp))
            using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, 16, 256), hotToCold[0], hotToCold[hotToCold.Length - 1], 90f))
            {
                ColorBlend blend = new ColorBlend(hotToCold.Length);
                blend.Colors = hotToCold;
                for (int i = 0; i < hotToCold.Length; i++)
                {
                    blend.Positions[i] = i / (float)(hotToCold.Length - 1);
                }
                brush.InterpolationColors = blend;
                g.FillRectangle(brush, 0, 0, 16, 256);
            }
            return bmp;
        }

        #region Radiometry

        /// <summary>
        /// Object temperature from the grid's apparent temperature for a grey body of the given
        /// emissivity in front of a background (Stefan-Boltzmann, in kelvin); emissivity 1 gives the grid.
        /// </summary>
        private static double ObjectCelsius(double apparentC, double emiss, double bgC)
        {
            double tApp = apparentC + 273.15, tBg = bgC + 273.15;
            double t4 = (Math.Pow(tApp, 4) - (1 - emiss) * Math.Pow(tBg, 4)) / emiss;
            return Math.Pow(Math.Max(t4, 0), 0.25) - 273.15;
        }

        private int FrameIndex(int frameIndex)
        {
            return (frameIndex >= 0 && frameIndex < frames.Count) ? frameIndex : 0;
        }

        public Rectangle RadiometricArea
        {
            get { return new Rectangle(0, 0, width, height); }
        }

        public Temperature GetTemperature(int frameIndex, int x, int y)
        {
            return GetTemperature(frameIndex, x, y, (double)emissivity.Value, backgroundTemp.Celsius);
        }

        public Temperature GetTemperature(int frameIndex, int x, int y, double emiss, double bgTemp)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return null;
            }
            return new Temperature(TemperatureUnit.Celsius, ObjectCelsius(frames[FrameIndex(frameIndex)][y, x], emiss, bgTemp));
        }

        // The grid is the whole sensor, so sensor and image coordinates are the same.
        public Temperature GetSensorTemperature(int frameIndex, int x, int y)
        {
            return GetTemperature(frameIndex, x, y);
        }

        public Temperature GetSensorTemperature(int frameIndex, int x, int y, double emiss, double bgTemp)
        {
            return GetTemperature(frameIndex, x, y, emiss, bgTemp);
        }

        public Color GetColor(int frameIndex, int x, int y)
        {
            Temperature t = GetTemperature(frameIndex, x, y);
            return t == null ? Color.Black : GetColorFromTemp(t);
        }

        public IEnumerable<Temperature> GetAllTemperatures(int frameIndex, out Size sensorSize)
        {
            List<Temperature> temps = new List<Temperature>();
            foreach (Point p in GetAllSensorPoints(out sensorSize))
            {
                temps.Add(GetTemperature(frameIndex, p.X, p.Y));
            }
            return temps;
        }

        public IEnumerable<SensorTemperaturePoint> GetAllSensorTemperatures(int frameIndex, out Size sensorSize)
        {
            List<SensorTemperaturePoint> points = new List<SensorTemperaturePoint>();
            foreach (Point p in GetAllSensorPoints(out sensorSize))
            {
                Temperature t = GetTemperature(frameIndex, p.X, p.Y);
                points.Add(new SensorTemperaturePoint(p.X, p.Y, t, GetColorFromTemp(t)));
            }
            return points;
        }

        public IEnumerable<Point> GetAllSensorPoints(out Size sensorSize)
        {
            sensorSize = new Size(width, height);
            List<Point> points = new List<Point>(width * height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    points.Add(new Point(x, y));
                }
            }
            return points;
        }

        public TemperatureRange TempRange { get { return tempRange; } }
        public Temperature AverageTemp { get { return averageTemp; } }
        public double Stdev { get { return stdev; } }
        public Point ColdPoint { get { return coldPoint; } }
        public Point HotPoint { get { return hotPoint; } }
        public TemperatureRange AccurateRange { get { return calRange; } }
        public TemperatureRange ApproximateRange { get { return calRange; } }
        public TemperatureRange CalculationsRange { get { return calRange; } }

        /// <summary>
        /// The frames and the markers' pixels, for the statistics over the frames.
        /// </summary>
        public MarkersCollection GetMarkersCollection()
        {
            float[][] data = new float[frames.Count][];
            for (int f = 0; f < frames.Count; f++)
            {
                data[f] = new float[width * height];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        data[f][y * width + x] = (float)GetTemperature(f, x, y).Celsius;
                    }
                }
            }
            List<IRMarker> irMarkers = new List<IRMarker>();
            foreach (Marker marker in markers)
            {
                MarkerRadiometric radiometric = marker as MarkerRadiometric;
                if (radiometric != null)
                {
                    Size sensorSize;
                    List<Point> pixels = new List<Point>();
                    foreach (SensorTemperaturePoint point in GetAllSensorTemperatures(0, radiometric, out sensorSize))
                    {
                        pixels.Add(new Point(point.X, point.Y));
                    }
                    irMarkers.Add(new IRMarker(MarkerType(marker), marker.IndexInFile, pixels.ToArray()));
                }
            }
            return new MarkersCollection(width, data, irMarkers);
        }

        private static IR_MARKER_TYPE MarkerType(Marker marker)
        {
            if (marker is MarkerCenterPoint) return IR_MARKER_TYPE.IR_CENTER;
            if (marker is MarkerCenterBox) return IR_MARKER_TYPE.IR_BOX;
            if (marker is MarkerHot) return IR_MARKER_TYPE.IR_HOT;
            if (marker is MarkerCold) return IR_MARKER_TYPE.IR_COLD;
            if (marker is MarkerPoint) return IR_MARKER_TYPE.IR_POINT;
            if (marker is MarkerLine) return IR_MARKER_TYPE.IR_LINE;
            if (marker is MarkerRectangle) return IR_MARKER_TYPE.IR_QUIT;
            if (marker is MarkerEllipse) return IR_MARKER_TYPE.IR_ELLI;
            if (marker is MarkerPolygon) return IR_MARKER_TYPE.IR_POLY;
            return IR_MARKER_TYPE.IR_UNCERTAINTY;
        }

        /// <summary>
        /// Image statistics with the library's StatisticsCalculator, plus the hottest and coldest pixels.
        /// </summary>
        private void Calculate()
        {
            StatisticsCalculator calc = new StatisticsCalculator();
            double hot = double.MinValue, cold = double.MaxValue;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double t = GetTemperature(MovieFrameIndex, x, y).Celsius;
                    calc.AddDatum(t);
                    if (t > hot) { hot = t; hotPoint = new Point(x, y); }
                    if (t < cold) { cold = t; coldPoint = new Point(x, y); }
                }
            }
            tempRange = new TemperatureRange(TemperatureUnit.Celsius, calc.Min, calc.Max);
            averageTemp = new Temperature(TemperatureUnit.Celsius, calc.Avg);
            stdev = calc.Stdev;
        }

        private void Radiometry_Changed(object sender, EventArgs e)
        {
            Calculate();
            Colorize();
            foreach (Marker marker in markers)
            {
                MarkerRadiometric radiometric = marker as MarkerRadiometric;
                if (radiometric != null)
                {
                    radiometric.Emissivity.Value = emissivity.Value;
                    radiometric.BackgroundTemp.CopyFrom(backgroundTemp);
                }
                if (marker is MarkerHot || marker is MarkerCold)
                {
                    PlaceAt((MarkerPoint)marker, marker is MarkerHot ? hotPoint : coldPoint);
                }
                UpdateMarker(marker);
            }
            if (RadiometryChanged != null) RadiometryChanged(this, EventArgs.Empty);
            if (HistogramValuesChanged != null) HistogramValuesChanged(this, EventArgs.Empty);
            RaiseImageInfoChanged(ImageInfoTypes.Emissivity | ImageInfoTypes.BackgroundTemp | ImageInfoTypes.ImageRange | ImageInfoTypes.AverageTemp);
        }

        #endregion

        #region Palette

        /// <summary>
        /// Colours MainImage through the palette: its range and the colours of its scheme.
        /// </summary>
        private void Colorize()
        {
            Bitmap scheme = palette.ColorScheme.paletteColorsImage;
            paletteColors = new Color[scheme.Height];
            for (int i = 0; i < scheme.Height; i++)
            {
                paletteColors[i] = scheme.GetPixel(scheme.Width / 2, i);
            }
            Bitmap bmp = new Bitmap(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    bmp.SetPixel(x, y, GetColor(MovieFrameIndex, x, y));
                }
            }
            Image old = MainImage;
            MainImage = bmp;
            if (old != null) old.Dispose();
        }

        private void Palette_Changed(object sender, PaletteChangedHint e)
        {
            Colorize();
        }

        public Color GetColorFromTemp(Temperature t)
        {
            double min = palette.Range.Min.Celsius, max = palette.Range.Max.Celsius;
            double fraction = max > min ? (t.Celsius - min) / (max - min) : 0.5;
            fraction = Math.Max(0, Math.Min(1, fraction));
            // The scheme image runs from hot at the top to cold at the bottom.
            return paletteColors[(int)Math.Round((1 - fraction) * (paletteColors.Length - 1))];
        }

        public Palette Palette { get { return palette; } }
        public TemperatureRange AutoScaleRange { get { return tempRange; } }
        public TemperatureRange PaletteLimits { get { return calRange; } }
        public bool SupportsIsotherm { get { return false; } }
        public bool SupportsUltracontrast { get { return false; } }
        public bool UltraContrastRequired { get { return false; } }
        public bool SupportsAlphaBlendingAdjustment { get { return false; } }
        public bool SupportsLevelSpan { get { return true; } }
        public bool SupportsColorAlarm { get { return true; } }
        public PaletteSaturationType AllowedSaturationColorTypes { get { return PaletteSaturationType.None; } }
        public bool IsFixedImage { get; set; }
        public Dictionary<int, PaletteColorScheme> AllowedColorSchemes { get { return colorSchemes; } }

        public PaletteColorScheme ColorScheme
        {
            get { return palette.ColorScheme; }
            set { palette.ColorScheme = value; }
        }

        public bool UltraContrastEnabled
        {
            get { return palette.UltraContrastEnabled; }
            set { palette.UltraContrastEnabled = value; }
        }

        public Image GetPaletteScaleImage()
        {
            return PaletteScaleCtrl.GetImage(this, TemperatureUnit.Celsius);
        }

        public Image GetPaletteScaleImage(TemperatureUnit unit)
        {
            return PaletteScaleCtrl.GetImage(this, unit);
        }

        public Image GetPaletteScaleImage(TemperatureUnit unit, Size sz)
        {
            return PaletteScaleCtrl.GetImage(this, unit, sz);
        }

        public bool SelectImage(IsiImage image)
        {
            return image == this;
        }

        #endregion

        #region Markers

        public MarkerTypes SupportedMarkerTypes
        {
            get
            {
                return MarkerTypes.Select | MarkerTypes.Point | MarkerTypes.Line | MarkerTypes.Rectangle | MarkerTypes.Ellipse
                    | MarkerTypes.Polygon | MarkerTypes.Hot | MarkerTypes.Cold | MarkerTypes.CenterPoint | MarkerTypes.CenterBox;
            }
        }

        public List<Marker> Markers { get { return markers; } }

        public List<IPointMarker> PointMarkersForReport
        {
            get { return markers.FindAll(m => m is IPointMarker).ConvertAll(m => (IPointMarker)m); }
        }

        public List<IShapeMarker> ShapeMarkersForReport
        {
            get { return markers.FindAll(m => m is IShapeMarker).ConvertAll(m => (IShapeMarker)m); }
        }

        public bool ShowMarkers
        {
            get { return showMarkers; }
            set
            {
                if (showMarkers != value)
                {
                    showMarkers = value;
                    RaiseImageChangedEvent();
                    if (ShowMarkersChanged != null) ShowMarkersChanged(this, EventArgs.Empty);
                }
            }
        }

        public Marker SelectedMarker
        {
            get { return selectedMarker; }
            set
            {
                if (selectedMarker != null) selectedMarker.Selected = false;
                selectedMarker = value;
                if (selectedMarker != null) selectedMarker.Selected = true;
            }
        }

        public Marker DeltaTRefMarker
        {
            get { return deltaTRefMarker; }
            set { deltaTRefMarker = value; }
        }

        public void AddMarker(Marker marker)
        {
            marker.ParentImage = this;
            MarkerRadiometric radiometric = marker as MarkerRadiometric;
            if (radiometric != null)
            {
                radiometric.Emissivity = emissivity.Clone;
                radiometric.BackgroundTemp = backgroundTemp.Clone;
                radiometric.Transmission = transmission.Clone;
            }
            // The marker was placed before it had a parent; placing it again maps it onto the grid.
            marker.Location = marker.Location;
            markers.Add(marker);
            ChildImages.Add(marker);
            Calculate(marker);
            marker.IsiImageChanged += new EventHandler(Marker_Changed);
            if (MarkerAdded != null) MarkerAdded(marker, EventArgs.Empty);
        }

        private static PointF RelativeCenter(Point p, int w, int h)
        {
            return new PointF((p.X + 0.5f) / w, (p.Y + 0.5f) / h);
        }

        public void AddCenterPointMarker()
        {
            Point center = new Point(width / 2, height / 2);
            AddMarker(new MarkerCenterPoint(calRange, calRange, calRange, TemperatureUnit.Celsius, center, RelativeCenter(center, width, height)));
        }

        public void AddCenterBoxMarker()
        {
            RectangleF relative = new RectangleF(0.4f, 0.4f, 0.2f, 0.2f);
            RectangleF absolute = new RectangleF(relative.X * width, relative.Y * height, relative.Width * width, relative.Height * height);
            AddMarker(new MarkerCenterBox(calRange, calRange, calRange, TemperatureUnit.Celsius, absolute, relative, this));
        }

        public void AddHotMarker()
        {
            AddMarker(new MarkerHot(calRange, calRange, calRange, TemperatureUnit.Celsius, hotPoint, RelativeCenter(hotPoint, width, height)));
        }

        public void AddColdMarker()
        {
            AddMarker(new MarkerCold(calRange, calRange, calRange, TemperatureUnit.Celsius, coldPoint, RelativeCenter(coldPoint, width, height)));
        }

        private void PlaceAt(MarkerPoint marker, Point p)
        {
            marker.UpdateLocationFromSensorCoordinate(p, RelativeCenter(p, width, height));
        }

        public void RemoveMarker(Marker marker)
        {
            if (markers.Remove(marker))
            {
                ChildImages.Remove(marker);
                marker.IsiImageChanged -= new EventHandler(Marker_Changed);
                if (selectedMarker == marker) selectedMarker = null;
                if (deltaTRefMarker == marker) deltaTRefMarker = null;
                if (MarkerRemoved != null) MarkerRemoved(marker, EventArgs.Empty);
            }
        }

        public void RemoveAllMarkers()
        {
            foreach (Marker marker in markers.ToArray())
            {
                RemoveMarker(marker);
            }
        }

        public void GetMarkers(TemperatureUnit displayUnits)
        {
            SetTemperatureUnit(displayUnits);
            foreach (Marker marker in markers)
            {
                UpdateMarker(marker);
            }
        }

        public void SetTemperatureUnit(TemperatureUnit unit)
        {
            foreach (Marker marker in markers)
            {
                MarkerRadiometric radiometric = marker as MarkerRadiometric;
                if (radiometric != null) radiometric.TemperatureUnit = unit;
            }
        }

        private void Marker_Changed(object sender, EventArgs e)
        {
            UpdateMarker((Marker)sender);
        }

        /// <summary>
        /// Recomputes a marker's readings and tells the controls; the marker's own change events
        /// raised meanwhile are not handled again.
        /// </summary>
        private void UpdateMarker(Marker marker)
        {
            if (updatingMarker) return;
            updatingMarker = true;
            try
            {
                Calculate(marker);
            }
            finally
            {
                updatingMarker = false;
            }
            if (MarkerModified != null) MarkerModified(marker, EventArgs.Empty);
        }

        /// <summary>
        /// A marker's min, max, average and deviation over its pixels, with the library's StatisticsCalculator.
        /// </summary>
        private void Calculate(Marker marker)
        {
            MarkerRadiometric radiometric = marker as MarkerRadiometric;
            if (radiometric == null) return;
            StatisticsCalculator calc = new StatisticsCalculator();
            int count = 0;
            Size sensorSize;
            foreach (SensorTemperaturePoint point in GetAllSensorTemperatures(MovieFrameIndex, radiometric, out sensorSize))
            {
                if (point.TemperatureValue != null)
                {
                    calc.AddDatum(point.TemperatureValue.Celsius);
                    count++;
                }
            }
            if (count == 0) return;
            radiometric.TempRange = new TemperatureRange(TemperatureUnit.Celsius, calc.Min, calc.Max);
            radiometric.AverageTemp = new Temperature(TemperatureUnit.Celsius, calc.Avg);
            radiometric.Stdev = calc.Stdev;
        }

        /// <summary>
        /// The grid pixels under a marker: a point's pixel, the pixels along a line, the cells inside
        /// an ellipse or polygon, and for rectangles the pixels the marker itself reports.
        /// </summary>
        public IEnumerable<SensorTemperaturePoint> GetAllSensorTemperatures(int frameIndex, MarkerRadiometric marker, out Size sensorSize)
        {
            if (marker is MarkerPoint || marker is MarkerLine || marker is MarkerEllipse || marker is MarkerPolygon)
            {
                List<SensorTemperaturePoint> points = new List<SensorTemperaturePoint>();
                double emiss = (double)marker.Emissivity.Value, bg = marker.BackgroundTemp.Celsius;
                foreach (Point p in GetAllSensorPoints(marker, out sensorSize))
                {
                    Temperature t = GetTemperature(frameIndex, p.X, p.Y, emiss, bg);
                    points.Add(new SensorTemperaturePoint(p.X, p.Y, t, GetColorFromTemp(t)));
                }
                return points;
            }
            List<SensorTemperaturePoint> inside = new List<SensorTemperaturePoint>();
            foreach (SensorTemperaturePoint point in marker.GetAllSensorTemperatures(frameIndex, out sensorSize))
            {
                if (RadiometricArea.Contains(point.X, point.Y)) inside.Add(point);
            }
            return inside;
        }

        public IEnumerable<Point> GetAllSensorPoints(MarkerRadiometric marker, out Size sensorSize)
        {
            sensorSize = new Size(width, height);
            RectangleF rel = marker.Location.LocationRel;
            MarkerLine line = marker as MarkerLine;
            if (line != null)
            {
                return line.GetLinePoints((int)(rel.Left * width), (int)(rel.Top * height),
                    (int)(rel.Right * width), (int)(rel.Bottom * height), width, height);
            }
            if (marker is MarkerPoint)
            {
                Point p = new Point((int)(rel.X * width), (int)(rel.Y * height));
                return RadiometricArea.Contains(p) ? new List<Point> { p } : new List<Point>();
            }
            if (marker is MarkerEllipse || marker is MarkerPolygon)
            {
                return CellsInside(marker);
            }
            return marker.GetAllSensorPoints(out sensorSize);
        }

        /// <summary>
        /// The grid cells whose centre lies inside an ellipse, or inside a polygon (even-odd rule).
        /// </summary>
        private List<Point> CellsInside(MarkerRadiometric marker)
        {
            MarkerPolygon polygon = marker as MarkerPolygon;
            List<PointF> corners = new List<PointF>();
            if (polygon != null)
            {
                foreach (PointF corner in polygon.Points)
                {
                    corners.Add(new PointF(corner.X * width, corner.Y * height));
                }
            }
            RectangleF rel = marker.Location.LocationRel;
            double a = rel.Width * width / 2, b = rel.Height * height / 2, cx = rel.X * width + a, cy = rel.Y * height + b;
            List<Point> cells = new List<Point>();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double px = x + 0.5, py = y + 0.5;
                    bool inside = polygon == null && a > 0 && b > 0 && Math.Pow((px - cx) / a, 2) + Math.Pow((py - cy) / b, 2) <= 1;
                    for (int i = 0, j = corners.Count - 1; i < corners.Count; j = i++)
                    {
                        PointF p = corners[i], q = corners[j];
                        if ((p.Y > py) != (q.Y > py) && px < (q.X - p.X) * (py - p.Y) / (q.Y - p.Y) + p.X)
                        {
                            inside = !inside;
                        }
                    }
                    if (inside) cells.Add(new Point(x, y));
                }
            }
            return cells;
        }

        public float[][] GetAllSensorTemperatureValues(int frameIndex, MarkerRadiometric marker, TemperatureUnit units, out Size sensorSize)
        {
            float[][] values = new float[height][];
            for (int y = 0; y < height; y++)
            {
                values[y] = new float[width];
                for (int x = 0; x < width; x++) values[y][x] = float.NaN;
            }
            foreach (SensorTemperaturePoint point in GetAllSensorTemperatures(frameIndex, marker, out sensorSize))
            {
                values[point.Y][point.X] = (float)point.TemperatureValue.GetAs(units);
            }
            sensorSize = new Size(width, height);
            return values;
        }

        #endregion

        #region Histogram

        public bool SupportsHistogram { get { return true; } }
        // ProfileCtrl offers the Surface graph over the grid's values.
        public override bool Supports3DGraph { get { return true; } }
        public XAxisRangeMode XAxisRangeMode { get; set; }
        public TemperatureRange XAxisRange { get; set; }
        public BinCountMode BinCountMode { get; set; }
        public int BinCount { get; set; }
        public bool ShowXAxis { get; set; }
        public bool ShowUnits { get; set; }
        public YAxisRangeMode YAxisRangeMode { get; set; }
        public int YAxisMin { get; set; }
        public int YAxisMax { get; set; }
        public YTickCountMode YTickCountMode { get; set; }
        public int YTickCount { get; set; }
        public bool ShowYAxis { get; set; }
        public HistogramColorMode HistogramColorMode { get; set; }
        public Color BarColor { get; set; }
        public Color BarBorderColor { get; set; }
        public Color BackColor { get; set; }
        public TemperatureRange CalRange { get { return calRange; } }
        public TemperatureRange DisplayRange { get { return calRange; } }
        IRadiometricPalette IHistogram.Palette { get { return this; } }

        /// <summary>
        /// Every pixel's temperature in the unit asked for; the histogram control bins them.
        /// </summary>
        public double[] GetValues(int frameIndex, TemperatureUnit unit)
        {
            double[] values = new double[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    values[y * width + x] = GetTemperature(frameIndex, x, y).GetAs(unit);
                }
            }
            return values;
        }

        public Image GetHistogramImage(int frameIndex, TemperatureUnit unit)
        {
            return GetHistogramImage(frameIndex, unit, new Size(320, 240));
        }

        public Image GetHistogramImage(int frameIndex, TemperatureUnit unit, Size size)
        {
            return ProfileCtrl.GetImage(this, frameIndex, unit, size, true, ProfileCtrl.ChartTypes.Histogram);
        }

        #endregion

        #region Image information

        private void RaiseImageInfoChanged(ImageInfoTypes types)
        {
            if (ImageInfoChanged != null) ImageInfoChanged(this, new ImageInfoChangedEventArgs(types));
        }

        public string FileName { get { return fileName; } }
        public DateTime ImageTime { get { return File.GetLastWriteTime(fileName); } }
        public Emissivity Emissivity { get { return emissivity; } }
        public string GetFormattedEmissivity() { return emissivity.ToString(); }
        public Temperature BackgroundTemp { get { return backgroundTemp; } }
        public string GetFormattedBackgroundTemp(TemperatureUnit unit) { return backgroundTemp.ToString(unit); }
        public TemperatureRange BackgroundTempLimits { get { return backgroundTempLimits; } }
        public bool EBTEditable { get { return true; } }
        public string GetFormattedTempRange(TemperatureUnit unit) { return tempRange.ToString(unit); }
        public string GetFormattedAverageTemp(TemperatureUnit unit) { return averageTemp.ToString(unit); }
        public string Model { get { return "Temperature grid"; } }
        public Size DisplayableIRSize { get { return new Size(width, height); } }
        public string Manufacturer { get { return string.Empty; } }
        public string GetFormattedCalRange(TemperatureUnit unit) { return calRange.ToString(unit); }
        public string GetFormattedDisplayRange(TemperatureUnit unit) { return calRange.ToString(unit); }
        public string CameraSerialNum { get { return string.Empty; } }
        public string LensDescription { get { return string.Empty; } }
        public string LensSerialNum { get { return string.Empty; } }
        public IRLens_Type LensType { get { return IRLens_Type.INVALID_IRLENS_TYPE; } }
        public Version DspVersion { get { return null; } }
        public string DspVersionLabel { get { return null; } }
        public Version OcaVersion { get { return null; } }
        public Transmission Transmission { get { return transmission; } }
        // The grid file carries no humidity data.
        public HumidityCompensation HumidityCompensation { get { return null; } }

        public string Comments
        {
            get { return comments; }
            set { comments = value; Dirty = true; RaiseImageInfoChanged(ImageInfoTypes.Comments); }
        }

        public string Severity
        {
            get { return severity; }
            set { severity = value; Dirty = true; RaiseImageInfoChanged(ImageInfoTypes.Severity); }
        }

        public string ImageHeader
        {
            get { return imageHeader; }
            set { imageHeader = value; Dirty = true; RaiseImageInfoChanged(ImageInfoTypes.ImageHeader); }
        }

        public string GraphConfiguration
        {
            get { return graphConfiguration; }
            set { graphConfiguration = value; RaiseImageInfoChanged(ImageInfoTypes.GraphConfiguration); }
        }

        public void SetPresentationSetting(string key, string value)
        {
            presentationSettings[key] = value;
            RaiseImageInfoChanged(ImageInfoTypes.PresentationSettings);
        }

        public string GetPresentationSetting(string key)
        {
            string value;
            return presentationSettings.TryGetValue(key, out value) ? value : null;
        }

        // The grid file carries no compass, GPS, weather or distance readings.
        public bool GetCompassReadingValid(int frameIndex) { return false; }
        public double GetCompassBearing(int frameIndex) { return 0; }
        public double GetCompassPitch(int frameIndex) { return 0; }
        public string GetCompassBearingString(int frameIndex) { return string.Empty; }
        public string GetCompassPitchString(int frameIndex) { return string.Empty; }
        public bool GetGPSReadingValid(int frameIndex) { return false; }
        public string GetGPSReading(int frameIndex) { return string.Empty; }
        public string GetGPSReadingString(int frameIndex) { return string.Empty; }
        public double GetAirTemperature() { return double.NaN; }
        public double SetAirTemperature(double value) { return double.NaN; }
        public string GetAirTemperatureString() { return string.Empty; }
        public double GetRelativeHumidity() { return double.NaN; }
        public double SetRelativeHumidity(double value) { return double.NaN; }
        public string GetRelativeHumidityString() { return string.Empty; }
        public double GetDewpoint() { return double.NaN; }
        public bool GetDistanceMeasurementValid(int frameIndex) { return false; }
        public double GetDistanceMeasurementInMillimeters(int frameIndex) { return 0; }
        public string GetDistanceMeasurementInMillimetersString(int frameIndex, MeasurementUnitSystem? units) { return string.Empty; }
        public string GetAssetTagString(int frameIndex) { return string.Empty; }
        public string GetAssetFlagString(int frameIndex) { return string.Empty; }

        #endregion
    }
}
