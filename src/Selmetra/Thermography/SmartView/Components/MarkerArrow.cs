/*
 * Represents a straight-line marker between a head point and a tail point, stored as a relative
 * location rectangle anchored at the head. Setting either end rebuilds that location. Rendering
 * draws the segment four times in the border color, each copy shifted by one pixel, then once more
 * in the marker color on top, so the line looks outlined.
 */
using System.Drawing;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Uses the inherited parameterless base constructor, so this marker gets no text label.
    /// </summary>
    class MarkerArrow : Marker
    {
        #region "Properties"
        private PointF tail;

        public PointF Tail
        {
            get
            {
                return tail;
            }
            private set
            {
                tail = value;
                this.SetLocation();
            }
        }

        private PointF head;

        public PointF Head
        {
            get
            {
                return head;
            }
            private set
            {
                head = value;
                this.SetLocation();
            }
        }

        #endregion

        #region Constructors
        public MarkerArrow(PointF initTail, PointF initHead)
        {
            // Tail is set first, so the first SetLocation call runs while the head is still (0,0);
            // the call made by the Head setter produces the final rectangle.
            this.Tail = initTail;
            this.Head = initHead;
        }

        #endregion

        #region Render me
        protected override void RenderMe(
            Graphics g,
            Rectangle rectParent,
            Size topLevelDrawingSurfaceSize,
            bool forPrinting, IsiImage parentImage)
        {
            Rectangle imageRect;

            imageRect = GetDrawLocation(rectParent,
                topLevelDrawingSurfaceSize, forPrinting);

            Rectangle blackLeft = new Rectangle(imageRect.Left - 1, imageRect.Top,
                imageRect.Size.Width, imageRect.Size.Height);
            Rectangle blackRight = new Rectangle(imageRect.Left + 1, imageRect.Top,
                imageRect.Size.Width, imageRect.Size.Height);
            Rectangle blackBottom = new Rectangle(imageRect.Left, imageRect.Top - 1,
                imageRect.Size.Width, imageRect.Size.Height);
            Rectangle blackTop = new Rectangle(imageRect.Left, imageRect.Top + 1,
                imageRect.Size.Width, imageRect.Size.Height);

            // Copies shifted one pixel left, right, up and down form an outline around the line
            // drawn afterwards in Color.
            Pen penBlack = new Pen(BorderColor, 1.0f);
            g.DrawLine(penBlack, blackLeft.Left, blackLeft.Top, blackLeft.Right, blackLeft.Bottom);
            g.DrawLine(penBlack, blackRight.Left, blackRight.Top, blackRight.Right, blackRight.Bottom);
            g.DrawLine(penBlack, blackBottom.Left, blackBottom.Top, blackBottom.Right, blackBottom.Bottom);
            g.DrawLine(penBlack, blackTop.Left, blackTop.Top, blackTop.Right, blackTop.Bottom);

            Pen pen = new Pen(Color, 1.0f);
            g.DrawLine(pen, imageRect.Left, imageRect.Top, imageRect.Right, imageRect.Bottom);
        }
        #endregion

        #region Location setting        
        void SetLocation()
        {
            // The size is tail minus head and may be negative, so the rectangle's Right and Bottom
            // fall on the tail: head (10,20) and tail (4,30) give size (-6,10), Right 4 and Bottom
            // 30.
            SizeF imageSizeRel = new SizeF(tail.X - head.X, tail.Y - head.Y);
            RectangleF locationRel = new RectangleF(head, imageSizeRel);
            // The Marker Location setter only applies this while Moveable or Updatable is true.
            this.Location = new IsiImageLocation(locationRel, 0, 0, 0, 0);
        }
        #endregion
    }
}
