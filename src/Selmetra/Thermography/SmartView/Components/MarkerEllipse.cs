/*
 * Draws an elliptical marker over an image. The constructor stores the marker's area as a relative
 * rectangle plus integer pixel corners. GetDrawLocation scales that relative rectangle into the
 * parent's drawing rectangle. RenderMe then draws the ellipse there: first in the border color at
 * four one-pixel offsets, then in the marker color on top, which gives an outlined ring.
 * NewTypeOfThis supplies a blank instance that CopyPropertiesTo fills through the base class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;


namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Summary description for MarkerEllipse object - an ellipse marker
    /// </summary>
    public class MarkerEllipse : MarkerShape
    {
		/// <summary>
		/// Chains to the main constructor with null ranges and zero-size rectangles, so the marker
		/// starts with an empty location; NewTypeOfThis uses it before properties are copied in.
		/// </summary>
		protected MarkerEllipse():this(null,null,null,TemperatureUnit.Celsius,new RectangleF(0, 0, 0, 0), new RectangleF(0, 0, 0, 0))
		{
		}
		#region constructors
		/// <summary>
		/// The absolute area's edges are truncated to int for the pixel corners, so a Left of 10.9
		/// is stored as 10.
		/// </summary>
		public MarkerEllipse(TemperatureRange cal,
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
		}

		#endregion

		#region implementation of virtual methods
		public override IsiImage NewTypeOfThis()
		{
			return new MarkerEllipse();
		}

		public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
		{
			base.CopyPropertiesTo(newImage, showProgressBar);
		}

        protected override void RenderMe(Graphics g,
                            Rectangle rectParent,
                            Size topLevelDrawingSurfaceSize,
                            Boolean forPrinting, IsiImage parentImage)
        {
            int nLineWidth = GetLineWidth(topLevelDrawingSurfaceSize, forPrinting);
            Rectangle drawRect = GetDrawLocation(rectParent, topLevelDrawingSurfaceSize, forPrinting);
            // GetDrawLocation has already moved the corner 3 pixels up and left, so adding 2 and 3
            // here gives a net shift of -1 horizontally and 0 vertically from the scaled position.
            Rectangle offsetRect = new Rectangle(drawRect.Left + 2, drawRect.Top + 3,
                drawRect.Width, drawRect.Height);

            // Four copies, each shifted one pixel left, right, up or down, are stroked in the
            // border color to form a halo around the main ellipse.
            Rectangle drawRectAdjustedLeft = new Rectangle(offsetRect.Left - 1, offsetRect.Top,
                offsetRect.Size.Width, offsetRect.Size.Height);
            Rectangle drawRectAdjustedRight = new Rectangle(offsetRect.Left + 1, offsetRect.Top,
                offsetRect.Size.Width, offsetRect.Size.Height);
            Rectangle drawRectAdjustedUp = new Rectangle(offsetRect.Left, offsetRect.Top - 1,
                offsetRect.Size.Width, offsetRect.Size.Height);
            Rectangle drawRectAdjustedDown = new Rectangle(offsetRect.Left, offsetRect.Top + 1,
                offsetRect.Size.Width, offsetRect.Size.Height);

            Pen borderPen = new Pen(this.BorderColor, (float)nLineWidth);
            g.DrawEllipse(borderPen, drawRectAdjustedLeft);
            g.DrawEllipse(borderPen, drawRectAdjustedRight);
            g.DrawEllipse(borderPen, drawRectAdjustedUp);
            g.DrawEllipse(borderPen, drawRectAdjustedDown);
            // The marker-color ellipse is drawn last so it lies on top of the border strokes.
            g.DrawEllipse(new Pen(this.Color, (float)nLineWidth), offsetRect);
        }

        protected override Rectangle GetDrawLocation(Rectangle parentRect,
                            Size topLevelDrawingSurfaceSize,
                            Boolean forPrinting)
        {
            IsiImageLocation loc = Location;
            // A zero-width surface size means the stored Location is used as is; otherwise
            // GetLocation supplies the location for that surface and print mode.
            if (topLevelDrawingSurfaceSize.Width > 0)
            {
                loc = GetLocation(topLevelDrawingSurfaceSize, forPrinting);
            }

            // Example: a relative Left of 0.25 in a parent 400 wide at X 10 gives 0.25 * 400 + 10
            // = 110.
            float left = loc.LocationRel.Left * parentRect.Size.Width + parentRect.X;
            float right = loc.LocationRel.Right * parentRect.Size.Width + parentRect.X;
            float top = loc.LocationRel.Top * parentRect.Size.Height + parentRect.Y;
            float bottom = loc.LocationRel.Bottom * parentRect.Size.Height + parentRect.Y;

            // set vicintiy of click as +/- 3
            int nsearchClick = 3;
            // Subtracting 3 moves the corner up and left without changing width or height, so the
            // rectangle is shifted rather than enlarged.
            int xLoc = (int)left - nsearchClick;
            int yLoc = (int)top - nsearchClick;
            // Width and height come from the scaled edges and are negative when the relative
            // rectangle runs right-to-left or bottom-to-top.
            int width = (int)(right - left);
            int height = (int)(bottom - top);
            return new Rectangle(xLoc, yLoc, width, height);
        }

        #endregion

    }
}
