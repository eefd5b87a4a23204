/*
 * A polygon marker whose shape is the list of points in Points, stored as fractions of the parent
 * rectangle (ConvertPointF scales them by its width and height). Location is derived from those
 * points as their bounding box, and setting it shifts every point by the move of the box's corner.
 * Each point gets one selection box whose enum value is its index, and MovePoint uses that index
 * to replace the point. Any change to Points raises an event that, while the marker is selected,
 * rebuilds the selection boxes. Edges are drawn between consecutive points, and the closing edge
 * appears only once CompletePolygon is true.
 */
namespace Selmetra.Thermography.SmartView.Components
{
  using System;
  using System.Drawing;

  using Selmetra.Thermography.IRAccess;
  using Selmetra.Thermography.IRAccess.Language;

  /// <summary>
  /// MarkerPolygon
  /// </summary>
  public class MarkerPolygon : MarkerShape
  {
    /// <summary>
    /// Initializes a new instance of the MarkerPolygon class.
    /// </summary>
    protected MarkerPolygon()
      : this(null, null, null, TemperatureUnit.Celsius)
    {
    }

    /// <summary>
    /// List of points that defines the polygon
    /// </summary>
    protected PointFCollection _points = new PointFCollection();

    /// <summary>
    /// While false, RenderMe leaves out the edge from the last point back to the first.
    /// </summary>
    protected bool completePolygon = false;

    /// <summary>
    /// Initializes a new instance of the MarkerPolygon class.
    /// </summary>
    public MarkerPolygon(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable, TemperatureUnit unit)
      : base(cal, display, calTable, unit)
    {
      // Any add, remove, replace or clear of a point then refreshes the selection boxes of a
      // selected marker.
      this.Points.PointFCollectionChanged += new PointFCollection.ChangeDelegate(Points_PointFCollectionChanged);
      this.DisplayNameOnLabel = true;
      this.DisplayMaxOnLabel = false;
      this.DisplayAverageOnLabel = false;
      this.DisplayMinOnLabel = false;
    }

    public override IsiImageLocation Location
    {
      get
      {
        // With no points the stored location is returned unchanged. Otherwise the bounding box is
        // rebuilt on every read, e.g. points (0.1,0.2) and (0.4,0.6) give a rectangle at (0.1,0.2)
        // of size 0.3 by 0.4.
        if (Points.Count > 0)
        {
          PointF firstPoint = Points.Item(0);
          float minX = firstPoint.X;
          float maxX = firstPoint.X;
          float minY = firstPoint.Y;
          float maxY = firstPoint.Y;
          foreach (PointF pt in Points)
          {
            minX = Math.Min(minX, pt.X);
            maxX = Math.Max(maxX, pt.X);
            minY = Math.Min(minY, pt.Y);
            maxY = Math.Max(maxY, pt.Y);
          }
          isiImageLocation.LocationRel = new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }
        return isiImageLocation;
      }
      set
      {
        // The offset is taken against the stored location, which the getter updates each time it
        // is read.
        PointF deltaPoint = new PointF(value.LocationRel.X - isiImageLocation.LocationRel.X,
                                       value.LocationRel.Y - isiImageLocation.LocationRel.Y);
        // The moved points are collected first, because Points is cleared and refilled below and a
        // collection cannot change while it is being enumerated.
        PointFCollection newPoints = new PointFCollection();
        foreach (PointF pt in Points)
        {
          newPoints.Add(new PointF(pt.X + deltaPoint.X, pt.Y + deltaPoint.Y));
        }
        // Unsubscribing keeps the Clear and each Add from rebuilding the selection boxes for every
        // intermediate state of the point list.
        Points.PointFCollectionChanged -= new PointFCollection.ChangeDelegate(Points_PointFCollectionChanged);
        Points.Clear();
        foreach (PointF pt in newPoints)
        {
          Points.Add(pt);
        }
        Points.PointFCollectionChanged += new PointFCollection.ChangeDelegate(Points_PointFCollectionChanged);
        base.Location = value;
      }
    }

    /// <summary>
    /// List of points that defines the polygon [RO].
    /// </summary>
    public PointFCollection Points { get { return _points; } }

    public bool CompletePolygon
    {
      get { return this.completePolygon; }
      set
      {
        // Defaults are applied only when the polygon goes from open to complete, not when it is
        // set complete again.
        if (!this.completePolygon && value)
        {
          this.SetDefaultProperties();
        }
        this.completePolygon = value;
      }
    }

    public override IsiImage NewTypeOfThis()
    {
      // Returns an empty polygon with no temperature ranges and Celsius units; CopyPropertiesTo
      // then fills it in.
      return new MarkerPolygon();
    }

    public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
    {
      base.CopyPropertiesTo(newImage, showProgressBar);
      MarkerPolygon marker = newImage as MarkerPolygon;
      if (marker != null)
      {
        marker.CompletePolygon = this.CompletePolygon;
        marker.LabelAlignment = this.LabelAlignment;
        marker.Color = this.Color;
        // The target's old points are cleared so that it ends up with exactly this polygon's
        // points, in the same order.
        marker.Points.Clear();
        foreach (PointF pt in Points)
        {
          marker.Points.Add(new PointF(pt.X, pt.Y));
        }
      }
    }

    protected override void AddSelectionBoxes()
    {
      int markerPoint = 0;
      IsiImageLocation imageLocation = Location;
      float left = imageLocation.LocationRel.Left;
      float top = imageLocation.LocationRel.Top;
      float deltaX = imageLocation.LocationRel.Size.Width;
      float deltaY = imageLocation.LocationRel.Size.Height;
      foreach (PointF pt in Points)
      {
        // Point i gets the enum value i, which MovePoint later turns back into the index to
        // replace.
        SelectionBoxImage.MarkerPoint typeOfPoint = (SelectionBoxImage.MarkerPoint)markerPoint++;
        // Each point is placed relative to the bounding box, e.g. left 0.1 and width 0.3 put x 0.4
        // at 1.0. A zero width or height divides by 1 instead, so that every point gets 0 on that
        // axis.
        PointF ptRel = new PointF((pt.X - left) / (deltaX == 0 ? 1 : deltaX), (pt.Y - top) / (deltaY == 0 ? 1 : deltaY));
        ChildImages.Add(new SelectionBoxImage(ptRel, typeOfPoint));
      }
    }

    public override void MovePoint(SelectionBoxImage.MarkerPoint pointToMove, PointF pt, PointF ptDragOffset)
    {
      if (pointToMove == SelectionBoxImage.MarkerPoint.All)
      {
        base.MovePoint(pointToMove, pt, ptDragOffset);
        return;
      }
      // The enum value is used as the index into Points, and ReplaceAt raises the change event.
      int pointToChange = (int)pointToMove;
      Points.ReplaceAt(pointToChange, pt);
    }

    protected override void RenderMe(Graphics g, Rectangle rectParent, Size topLevelDrawingSurfaceSize, bool forPrinting, IsiImage parentImage)
    {
      int lineWidth = GetLineWidth(topLevelDrawingSurfaceSize, forPrinting);
      Pen pen = new Pen(Color, lineWidth);
      int numPoints = Points.Count;
      // A single point or an empty list draws nothing, and two points draw one segment.
      if (numPoints > 1)
      {
        if (numPoints == 2)
        {
          DrawPolygonLine(g, pen, ConvertPointF(Points.Item(0), rectParent), ConvertPointF(Points.Item(1), rectParent), lineWidth);
        }
        else
        {
          PointF pointAPrevious = Points.Item(0);
          foreach (PointF pointA in Points)
          {
            // A point equal to the one before it draws no edge, which also skips the first pass,
            // where both are item 0.
            if (pointAPrevious != pointA)
            {
              DrawPolygonLine(g, pen, ConvertPointF(pointAPrevious, rectParent), ConvertPointF(pointA, rectParent), lineWidth);
            }
            pointAPrevious = pointA;
          }
          if (CompletePolygon)
          {
            DrawPolygonLine(g, pen, ConvertPointF(Points.Item(0), rectParent), ConvertPointF(Points.Item(Points.Count - 1), rectParent), lineWidth);
          }
        }
      }
    }

    protected override Rectangle GetDrawLocation(Rectangle parentRect, Size topLevelDrawingSurfaceSize, bool forPrinting)
    {
      IsiImageLocation imageLocation = Location;
      if (topLevelDrawingSurfaceSize.Width > 0)
      {
        imageLocation = GetLocation(topLevelDrawingSurfaceSize, forPrinting);
      }
      // The relative box is scaled to pixels of the parent rectangle, and the result's left and
      // top are then shifted up and left by 3.
      float locationLeft = imageLocation.LocationRel.Left * parentRect.Size.Width + parentRect.X;
      float locationRight = imageLocation.LocationRel.Right * parentRect.Size.Width + parentRect.X;
      float locationTop = imageLocation.LocationRel.Top * parentRect.Size.Height + parentRect.Y;
      float locationBottom = imageLocation.LocationRel.Bottom * parentRect.Size.Height + parentRect.Y;
      int left = (int)locationLeft - 3;
      int top = (int)locationTop - 3;
      int width = (int)(locationRight - locationLeft);
      int height = (int)(locationBottom - locationTop);
      return new Rectangle(left, top, width, height);
    }

    protected void DrawPolygonLine(Graphics g, Pen pen, Point p1, Point p2, int lineWidth)
    {
      // The four border lines, each offset by one pixel, lie under the main line drawn last,
      // giving it an outline in BorderColor.
      Pen borderPen = new Pen(BorderColor, lineWidth);
      g.DrawLine(borderPen, p1.X - 1, p1.Y, p2.X - 1, p2.Y);
      g.DrawLine(borderPen, p1.X + 1, p1.Y, p2.X + 1, p2.Y);
      g.DrawLine(borderPen, p1.X, p1.Y - 1, p2.X, p2.Y - 1);
      g.DrawLine(borderPen, p1.X, p1.Y + 1, p2.X, p2.Y + 1);
      g.DrawLine(pen, p1, p2);
    }

    protected static Point ConvertPointF(PointF pt, Rectangle parentRect)
    {
      // For example, (0.5, 0.25) in a rectangle at (10, 20) of size 200 by 100 gives (110, 45).
      // The cast to int truncates fractions.
      float x = pt.X * parentRect.Size.Width + parentRect.Left;
      float y = pt.Y * parentRect.Size.Height + parentRect.Top;
      return new Point((int)x, (int)y);
    }

    private void Points_PointFCollectionChanged()
    {
      // The check keeps an unselected marker from being selected by a point change.
      if (Selected)
      {
        Selected = true;     // reset selection boxes
      }
    }
  }
}
