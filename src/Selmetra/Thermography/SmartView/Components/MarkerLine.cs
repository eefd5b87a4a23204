using System;
using System.Drawing;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Drawing2D;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Summary description for MarkerLine object - a line marker
    /// </summary>
    public class MarkerLine : MarkerShape
    {
        /// <summary>
        /// The parameterless constructor is a blank prototype for NewTypeOfThis; its ranges stay
        /// null until properties are copied in.
        /// </summary>
        protected MarkerLine() : this(null, null, null, TemperatureUnit.Celsius, new RectangleF(0, 0, 0, 0), new RectangleF(0, 0, 0, 0))
        {
        }

        #region constructors
        public MarkerLine(TemperatureRange cal,
			TemperatureRange display,
			TemperatureRange calTable,
			TemperatureUnit unit,
			RectangleF absoluteArea,
			RectangleF relativeArea)
			: base(cal, display, calTable, unit)
		{
            // marker dimensions are expressed as extreme top-left & bottom-right corners
            Location = new IsiImageLocation(relativeArea,
                (int)absoluteArea.Left, (int)absoluteArea.Top, (int)absoluteArea.Right, (int)absoluteArea.Bottom);

            // set up the default label location.  It is at the middle of the line.
            IsiImageLocation newLabelLoc = new IsiImageLocation(new RectangleF(.5f, .5f, 0f, 0f), 0, 0, 0, 0);
            // The label sits at relative (0.5, 0.5) of the line box, which is the midpoint of the
            // line.
            this.Label.Location = newLabelLoc;

        }
        #endregion


        #region implementation of virtual methods
        public override IsiImage NewTypeOfThis()
        {
            return new MarkerLine();
        }

        public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
        {
            base.CopyPropertiesTo(newImage, showProgressBar);
        }


        /// <summary>
        /// Unlike other markers, line marker should keep direction if it is in a weird direction
        /// </summary>
		public override void Canonize()
        {
        }


        protected override void SetLabelAlignment()
        {
            if (this.Label != null)
            {
                if (this.LabelAlignment == ContentAlignment.MiddleCenter)
                {
                    // this gets set to middle center when the user switches from spot to area marker.
                    // but the Language class doesn't recognize it as valid text alignment so the text
                    // doesn't move with showing Area Measures for the first time.
                    // note that the label text is TopCenter aligned
                    this.Label.TextAlignment = ContentAlignment.TopCenter;
                    IsiImageLocation newLabelLoc = new IsiImageLocation(new RectangleF(.5f, .5f, 0f, 0f), 0, 0, 0, 0);
                    this.Label.Location = newLabelLoc;
                }
                else
                {
                    // we're ok here
                    base.SetLabelAlignment();

                    IsiImageLocation location = this.Location;
                    // For a line drawn right to left, the label's relative X is mirrored (0.2
                    // becomes 0.8), so it stays at the same place on the line.
                    if (location.LocationRel.Width < 0)						// left x > right x
                    {
                        this.Label.Location = new IsiImageLocation(new RectangleF(1 - this.Label.Location.LocationRel.X, this.Label.Location.LocationRel.Y, 0, 0), 0, 0, 0, 0);
                    }
                    // For a line drawn bottom to top, the label's relative Y is mirrored in the
                    // same way.
                    if (location.LocationRel.Height < 0)					// top y > bottom y
                    {
                        this.Label.Location = new IsiImageLocation(new RectangleF(this.Label.Location.LocationRel.X, 1 - this.Label.Location.LocationRel.Y, 0, 0), 0, 0, 0, 0);
                    }
                }
            }
        }

        protected override void AddSelectionBoxes()
        {
            // A line has only two handles, one on each endpoint, rather than the four corner
            // boxes.
            ChildImages.Add(new SelectionBoxImage(new PointF(0, 0), SelectionBoxImage.MarkerPoint.TopLeft));
            ChildImages.Add(new SelectionBoxImage(new PointF(1, 1), SelectionBoxImage.MarkerPoint.BottomRight));
        }

        protected override void RenderMe(Graphics g,
                            Rectangle rectParent,
                            Size topLevelDrawingSurfaceSize,
                            Boolean forPrinting, IsiImage parentImage)
        {
            int nLineWidth = GetLineWidth(topLevelDrawingSurfaceSize, forPrinting);
            Rectangle drawRect = GetDrawLocation(rectParent, topLevelDrawingSurfaceSize, forPrinting);
            // The +3/+2 offset here is the reverse of MarkerEllipse's (+2/+3), so the two shapes
            // are not aligned in the same way.
            Rectangle offsetRect = new Rectangle(drawRect.Left + 3, drawRect.Top + 2,
                drawRect.Width, drawRect.Height);

            Rectangle drawRectAdjustedLeft = new Rectangle(offsetRect.Left - 1, offsetRect.Top,
                offsetRect.Size.Width, offsetRect.Size.Height);
            Rectangle drawRectAdjustedRight = new Rectangle(offsetRect.Left + 1, offsetRect.Top,
                offsetRect.Size.Width, offsetRect.Size.Height);
            Rectangle drawRectAdjustedUp = new Rectangle(offsetRect.Left, offsetRect.Top - 1,
                offsetRect.Size.Width, offsetRect.Size.Height);
            Rectangle drawRectAdjustedDown = new Rectangle(offsetRect.Left, offsetRect.Top + 1,
                offsetRect.Size.Width, offsetRect.Size.Height);

            Pen borderPen = new Pen(this.BorderColor, (float)nLineWidth);
            // Four strokes shifted by one pixel form the border, and the coloured stroke on top
            // comes last.
            g.DrawLine(borderPen, drawRectAdjustedLeft.Left, drawRectAdjustedLeft.Top, drawRectAdjustedLeft.Right, drawRectAdjustedLeft.Bottom);
            g.DrawLine(borderPen, drawRectAdjustedRight.Left, drawRectAdjustedRight.Top, drawRectAdjustedRight.Right, drawRectAdjustedRight.Bottom);
            g.DrawLine(borderPen, drawRectAdjustedUp.Left, drawRectAdjustedUp.Top, drawRectAdjustedUp.Right, drawRectAdjustedUp.Bottom);
            g.DrawLine(borderPen, drawRectAdjustedDown.Left, drawRectAdjustedDown.Top, drawRectAdjustedDown.Right, drawRectAdjustedDown.Bottom);
            g.DrawLine(new Pen(this.Color, (float)nLineWidth), offsetRect.Left, offsetRect.Top, offsetRect.Right, offsetRect.Bottom);
        }

        protected override Rectangle GetDrawLocation(Rectangle parentRect,
                            Size topLevelDrawingSurfaceSize,
                            Boolean forPrinting)
        {
            IsiImageLocation loc = Location;
            if (topLevelDrawingSurfaceSize.Width > 0)
            {
                loc = GetLocation(topLevelDrawingSurfaceSize, forPrinting);
            }

            float left = loc.LocationRel.Left * parentRect.Size.Width + parentRect.X;
            float right = loc.LocationRel.Right * parentRect.Size.Width + parentRect.X;
            float top = loc.LocationRel.Top * parentRect.Size.Height + parentRect.Y;
            float bottom = loc.LocationRel.Bottom * parentRect.Size.Height + parentRect.Y;

            // set vicintiy of click as +/- 3
            int nsearchClick = 3;
            // The returned width and height can be negative, and they carry the line direction on
            // to Hit and GetAllSensorPoints.
            int xLoc = (int)left - nsearchClick;
            int yLoc = (int)top - nsearchClick;
            int width = (int)(right - left);
            int height = (int)(bottom - top);
            return new Rectangle(xLoc, yLoc, width, height);
        }

        protected override Boolean Hit(Point pt, Rectangle childDrawRect)
        {
            Boolean bRet = false;
            // The hit test accepts points within 2 pixels above or below the line, and within 2
            // pixels outside the bounding box of the endpoints.
            int ntolerance = 2;

            // determine the two end points of the line, based on the rectangle defining its location
            PointF point1 = new PointF(0, 0);
            PointF point2 = new PointF(0, 0);

            getLineEndPoints(childDrawRect, ref point1, ref point2);

            // round trip this calc to get the y coordinate for a point presumably on the line.
            float newY = ((point1.Y - point2.Y) / (point1.X - point2.X)) * (pt.X - point1.X) + point1.Y;

            // a vertical line has no slope, so its horizontal distance is tested instead
            if ((point1.X == point2.X) ? Math.Abs(pt.X - point1.X) <= ntolerance
                : (pt.Y >= (newY - ntolerance) && pt.Y <= (newY + ntolerance)))
            {
                // it's within some vertical tolerance of the line. Check for being 'clearly' between the endpoints.
                float left = Math.Min(childDrawRect.Left, childDrawRect.Right);
                float right = Math.Max(childDrawRect.Left, childDrawRect.Right);
                float top = Math.Min(childDrawRect.Top, childDrawRect.Bottom);
                float bottom = Math.Max(childDrawRect.Top, childDrawRect.Bottom);

                if (pt.X >= (left - ntolerance) && pt.X <= (right + ntolerance) &&
                    pt.Y >= (top - ntolerance) && pt.Y <= (bottom + ntolerance))
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Defines a drawable line in the right orientation as derived from the (possibly skewed) markerLocation rectangle
        /// It returns the "true" endpoints in the two PointF arguments.
        /// </summary>
        /// <param name="markerLocation"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        private void getLineEndPoints(RectangleF markerLocation, ref PointF point1, ref PointF point2)
        {
            point1.X = markerLocation.X;
            point1.Y = markerLocation.Y;
            point2.X = markerLocation.Right;
            point2.Y = markerLocation.Bottom;
        }


        internal override string GetMarkerTemperaturesDelimited(int frameIndex, char tempDelimiter, TemperatureUnit tu, int columnIdx)
        {
            StringBuilder sb = new StringBuilder(4096);
            // The leading delimiters place each value in column columnIdx; for example, columnIdx
            // 2 with ',' gives ",,".
            string temp = String.Empty.PadRight(columnIdx, tempDelimiter);
            Int32 countofValidTemps = 0;
            // When the delimiter is itself a comma, the decimal separator in values has to be
            // replaced so that the columns stay separable.
            bool replaceDecimalSeparator = !MarkerRadiometric.IsCommaAllowedAsDecimalSeparator(tempDelimiter);

            sb.AppendLine(); // start a new line

            // need to write out a line for each point along the line marker

            IMarkers iMarkers = this.ParentImage as IMarkers;
            if (iMarkers != null)
            {
                Size sensorSize;
                // Values are read through the parent's IMarkers. If the parent is not IMarkers,
                // the result is a single newline.
                IEnumerable<SensorTemperaturePoint> sPoints = iMarkers.GetAllSensorTemperatures(frameIndex, this, out sensorSize);
                foreach (SensorTemperaturePoint point in sPoints)
                {
                    sb.Append(temp);
                    sb.AppendLine(MarkerRadiometric.FormatTemperatureForExport(point.TemperatureValue, tu, replaceDecimalSeparator));
                    countofValidTemps++;
                }

                // The blank line separates this marker's column block from the next one in the
                // export.
                sb.AppendLine(); // add an extra blank line after every marker listing
            }


            return sb.ToString();
        }


        /// <summary>
        /// Gets the temperatures of the sensor points along the line; the points are calculated
        /// with Bresenham's algorithm (see GetLinePoints)
        /// </summary>
        /// <param name="frameIndex"></param>
        /// <param name="sensorSize"></param>
        /// <returns></returns>
        public override IEnumerable<SensorTemperaturePoint> GetTemperaturesFromMarkerPositionOnSensor(int frameIndex, out Size sensorSize)
        {
            List<SensorTemperaturePoint> lineTemps = new List<SensorTemperaturePoint>();

            Rectangle rasterBounds = RadiometricArea; // area in which the spot or line lies
            IRadiometric raster = this.ParentImage as IRadiometric;
            IEnumerable<System.Drawing.Point> pts = GetAllSensorPoints(out sensorSize);

            foreach (Point point in pts)
            {
                SensorTemperaturePoint newPoint = new SensorTemperaturePoint(point.X, point.Y);

                // this value (which is relative to main image) is used for line markers as well as main image markers
                // so we need to adjust here!
                newPoint.X -= rasterBounds.Left;
                newPoint.Y -= rasterBounds.Top;
                if (newPoint.X >= 0 && newPoint.X < rasterBounds.Width &&
                    newPoint.Y >= 0 && newPoint.Y < rasterBounds.Height)
                {
                    int xPos = newPoint.X;
                    int yPos = newPoint.Y;

                    Temperature t = raster.GetSensorTemperature(frameIndex, xPos, yPos, (double)this.Emissivity.Value, this.BackgroundTemp.Celsius);
                    if (t != null)
                    {
                        newPoint.TemperatureValue = new Temperature(t);
                    }
                    else
                    {
                        // -274 °C is below absolute zero, so it can never be a real reading and
                        // marks a point with no temperature.
                        newPoint.TemperatureValue = new Temperature(TemperatureUnit.Celsius, -274d);
                    }

                    lineTemps.Add(newPoint);
                }
            }

            return lineTemps;
        }

        void swap(ref int a, ref int b)
        {
            int temp = a;
            a = b;
            b = temp;
        }

        /// <summary>
        /// For a line marker, this is the list of all points along the line as it intersects
        /// the main image, when displayed currently at full scale.
        /// </summary>
        /// <param name="sensorSize"></param>
        /// <returns></returns>
        public override IEnumerable<System.Drawing.Point> GetAllSensorPoints(out Size sensorSize)
        {
            Rectangle imgRect = new Rectangle(0, 0, this.ParentImage.MainImage.Size.Width, this.ParentImage.MainImage.Size.Height);
            // Passing a zero surface size keeps Location unscaled, so the line is measured against
            // the main image at full scale.
            Rectangle pointRect = GetDrawLocation(imgRect, new Size(0, 0), false);

            List<Point> outlinePoints = GetLinePoints(pointRect.Left, // start x 
                                    pointRect.Top, // start y
                                    pointRect.Right, // end x
                                    pointRect.Bottom, // end y
                                    imgRect.Width,
                                    imgRect.Height);

            // sensorSize is the main image size, not RadiometricArea.
            sensorSize = imgRect.Size;
            return outlinePoints;
        }

        /// <summary>
        /// The input value won't be out of range on exit.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        private int ForceToWithinRange(int value, int minValue, int maxValue)
        {
            if (value < minValue) 
                value = minValue; 
            if (value > maxValue) 
                value = maxValue;

            return value;
        }

        /// <summary>
        /// Determines the points between (x0, y0) and (x1, y1) based on the Bresenham line algorithm
        /// adapted specifically for the spot and line markers in SmartView.
        /// </summary>
        /// <param name="x0"></param>
        /// <param name="y0"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="canvasColumns">width</param>
        /// <param name="canvasRows">height</param>
        /// <returns></returns>
        public List<Point> GetLinePoints(int x0, int y0, int x1, int y1, int canvasColumns, int canvasRows)
        {
            List<Point> points = new List<Point>();

            Rectangle rect = new Rectangle(0, 0, canvasColumns, canvasRows);

            // Endpoints are clamped into the canvas before tracing, so a line running off the
            // image is cut at the border. For a canvas 0 wide, the max is -1 and the value clamps
            // to -1.
            x0 = ForceToWithinRange(x0, 0, canvasColumns - 1);
            y0 = ForceToWithinRange(y0, 0, canvasRows - 1);
            x1 = ForceToWithinRange(x1, 0, canvasColumns - 1);
            y1 = ForceToWithinRange(y1, 0, canvasRows - 1);

            // For a steep line, x and y are swapped so the loop steps along the longer axis and
            // leaves no gaps; points are swapped back when they are stored.
            bool steep = (Math.Abs(y1 - y0) > Math.Abs(x1 - x0));
            if (steep)
            {
                swap(ref x0, ref y0);
                swap(ref x1, ref y1);
            }
            // The endpoints are ordered so the loop always runs with increasing x; because of
            // this, the output order can be the reverse of the drawn direction.
            if (x0 > x1)
            {
                swap(ref x0, ref x1);
                swap(ref y0, ref y1);
            }

            int deltax = x1 - x0;
            int deltay = Math.Abs(y1 - y0);
            double error = 0;

            double deltaerr;
            // When both endpoints are equal, deltax is 0 and the single point is emitted once.
            if (deltax == 0)
            {
                // avoid division by zero
                deltaerr = 0;
            }
            else
            {
                // note that this division needs to be done in a way that preserves the fractional part
                // in order to represent this (otherwise weighted average) using a boolean switch
                // that represents integral values in the next lines
                deltaerr = (double)deltay / (double)deltax;    // cast to doubles for rounding
            }
            int ystep;
            int y = y0;

            if (y0 < y1)
            {
                ystep = 1; 
            }
            else
            {
                ystep = -1;
            }
            for (int x = x0; x <= x1; x++)
            {
                Point pt;

                if (steep) 
                {
                    pt = new Point(y, x);
                    if (rect.Contains(pt))
                        points.Add(pt);
                }
                else 
                {
                    pt = new Point(x, y);
                    if (rect.Contains(pt))
                        points.Add(pt);
                }

                // The error builds up by the slope, and y moves one step each time it reaches 0.5.
                // For example, with slope 0.4, y steps at the 2nd, 4th and so on x positions.
                error = error + deltaerr;
                if (error >= 0.5)
                {
                    y = y + ystep;
                    error = error - 1.0;
                }
            }

            return points;
        }
        #endregion

    }
}
