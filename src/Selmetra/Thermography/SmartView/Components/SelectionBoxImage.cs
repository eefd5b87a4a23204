/*
 * Draws a small square handle around a point of its parent as a black outline with a white outline
 * just inside it. The constructors store the centre as a zero-size relative rectangle in Location,
 * plus absolute pixel offsets for the handle's edges. GetDrawLocation scales the relative part by
 * the parent rectangle and adds the offsets, and RenderMe draws the result. PointNumber tags which
 * marker this handle is; NewTypeOfThis and CopyPropertiesTo carry it over when the image is
 * copied.
 */
using System;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Summary description for SelectionBoxImage.
	/// </summary>
	public class SelectionBoxImage : IsiImage
	{
		/// <summary>
		/// Negative values name the corners and All; zero and above number individual points.
		/// </summary>
		public enum MarkerPoint
		{
			All = -5,
			TopLeft = -4,
			TopRight = -3,
			BottomLeft = -2,
			BottomRight = -1,
			Point0 = 0,
			Point1 = 1,
			Point2 = 2,
		}

		protected static readonly Color color = Color.White;
		protected static readonly Color borderColor = Color.Black;
		private static readonly PointF defaultCenter = new PointF(0,0);
		/// <summary>
		/// Its edges are Left -3, Top -3, Right 3, Bottom 3, so a default handle spans 6 by 6
		/// pixels around the centre.
		/// </summary>
		private static readonly Rectangle defaultOffset = new Rectangle(-3,-3,6,6);
		private const MarkerPoint defaultDragPointMode = MarkerPoint.All;

		private SelectionBoxImage() : this(defaultCenter, MarkerPoint.All, defaultOffset) {}
		private SelectionBoxImage(PointF center) : this(center, MarkerPoint.All, defaultOffset) {}
		public SelectionBoxImage(PointF center, MarkerPoint ptNumber) : this(center, ptNumber, defaultOffset) {}
		/// <summary>
		/// The rectangle's edges are passed on, not its width and height.
		/// </summary>
		public SelectionBoxImage(PointF center, MarkerPoint ptNumber, Rectangle offset) : this(center, ptNumber, offset.Left, offset.Top, offset.Right, offset.Bottom) {}

		protected MarkerPoint _nPoint = MarkerPoint.All;

		public SelectionBoxImage(PointF center, MarkerPoint ptNumber, int offsetL, int offsetT, int offsetR, int offsetB)
		{
			Location = new IsiImageLocation(
				new RectangleF(center.X, center.Y, 0, 0),
				offsetL, offsetT, offsetR, offsetB);

			PointNumber = ptNumber;
		}
		
		public MarkerPoint PointNumber
		{
			get {return _nPoint;}
			set {_nPoint = value;}
		}

		protected override void RenderMe(Graphics g, Rectangle rectParent, Size topLevelDrawingSurfaceSize, bool forPrinting, IsiImage parentImage)
		{
			Rectangle drawLoc = GetDrawLocation(rectParent, topLevelDrawingSurfaceSize, forPrinting);
			// Min and Abs keep the rectangle valid if the offsets flip it. A 1-pixel pen covers
			// width+1 pixels, hence the -1; for a width of 6, the black outline covers 0..5 and
			// the white one covers 1..4.
			g.DrawRectangle(new Pen(borderColor, 1), System.Math.Min(drawLoc.Left, drawLoc.Right), System.Math.Min(drawLoc.Top, drawLoc.Bottom),
				System.Math.Abs(drawLoc.Size.Width) - 1, System.Math.Abs(drawLoc.Size.Height) - 1);
			g.DrawRectangle(new Pen(color, 1), System.Math.Min(drawLoc.Left, drawLoc.Right) + 1, System.Math.Min(drawLoc.Top, drawLoc.Bottom) + 1,
				System.Math.Abs(drawLoc.Size.Width) - 3, System.Math.Abs(drawLoc.Size.Height) - 3);
		}


		protected override Rectangle GetDrawLocation(Rectangle parentRect, Size topLevelDrawingSurfaceSize, bool forPrinting) 
		{
			IsiImageLocation drawLoc = Location;
			// A positive surface width means the base class's GetLocation supplies the location;
			// otherwise the stored Location is used as it is.
			if (topLevelDrawingSurfaceSize.Width > 0)
			{
				drawLoc = GetLocation(topLevelDrawingSurfaceSize, forPrinting);
			}
				
			float l = drawLoc.LocationRel.Left * parentRect.Size.Width  + parentRect.Left + drawLoc.LocationAbs.Left;
			float r = drawLoc.LocationRel.Right * parentRect.Size.Width  + parentRect.Left + drawLoc.LocationAbs.Right;
			float t = drawLoc.LocationRel.Top * parentRect.Size.Height + parentRect.Top + drawLoc.LocationAbs.Top;
			float b = drawLoc.LocationRel.Bottom * parentRect.Size.Height + parentRect.Top + drawLoc.LocationAbs.Bottom;

			// Example: with the parent at (10,20) and 200x100, a centre of 0.5,0.5 and the default
			// offsets give l=107, r=113, t=67, b=73, which is Rectangle(107,67,6,6).
			return new Rectangle((int)l, (int)t, (int)(r-l), (int)(b-t));
		}

		public override IsiImage NewTypeOfThis()
		{
			return new SelectionBoxImage();
		}

		public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
		{
			// The base class copies the shared properties; PointNumber is added only when the
			// target is a SelectionBoxImage.
			base.CopyPropertiesTo (newImage, showProgressBar);

			SelectionBoxImage bi = newImage as SelectionBoxImage;
			if (bi != null)
			{
				bi.PointNumber = PointNumber;
			}
		}
	}
}
