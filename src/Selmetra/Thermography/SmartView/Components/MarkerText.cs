/*
 * Draws a text label beside its parent marker, gives it a one-pixel rim in the border colour, and
 * records where it landed for hit testing. RenderMe moves the graphics origin to the marker centre
 * and rotates by the marker angle. It then measures the text and asks CalcTextMarkerLocation for a
 * box in one of nine ContentAlignment positions around a marker-sized rectangle centred on that
 * origin. With a MarkerLine parent the box is moved along a ray from the centre and shifted by the
 * line's slope; with any other parent, another alignment is tried if clamping to the clip pushes
 * the box onto the marker. The final box, shifted back by the marker centre, is stored in
 * LocationAbs, which Hit, GetLocation, Location and GetDrawLocation all return, so they reflect
 * the most recent render.
 */
namespace Selmetra.Thermography.SmartView.Components {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Per-instance state is the text, its alignment and a pixel buffer; the font field is static,
    /// so it is shared by every instance.
    /// </summary>
    public class MarkerText : Marker {
        /// <summary>
        /// Static, so setting Font on any one instance changes the value that every instance reads
        /// back.
        /// </summary>
        private static Font font = SystemFonts.DefaultFont;
        /// <summary>
        /// Holds MakeCanonical's result for the rectangle most recently passed to GetDrawLocation.
        /// </summary>
        private Rectangle parentRect;
        /// <summary>
        /// Null until Text is assigned; the value goes unchanged to MeasureString and DrawString.
        /// </summary>
        private string text;
        /// <summary>
        /// Picks which of the nine positions around the marker CalcTextMarkerLocation uses; the
        /// default TopCenter puts the label above the marker.
        /// </summary>
        private ContentAlignment textAlignment = ContentAlignment.TopCenter;
        // Extra pixels around the text itself so it shows a little better
        private Size textBufferPixels = new Size(4, 2);

        // Location of line origination point used for calculation of
        // text marker orientation relative to the line
        private enum LineOrignLocation
        {
            LowerLeft,
            UpperLeft,
            LowerRight,
            UpperRight
        };

        /// <summary>
        /// Chains to the point constructor with relative point (0, 0.5), which is also where every
        /// instance from NewTypeOfThis starts.
        /// </summary>
        public MarkerText() : this(new PointF(0.0f, 0.5f)) {
        }

        /// <summary>
        /// Stores the point as a zero-sized relative rectangle in the inherited location object;
        /// the absolute box is filled in only when RenderMe calls SaveIsiImageLocation.
        /// </summary>
        public MarkerText(PointF point) {
            this.isiImageLocation.LocationRel = new RectangleF(point, new SizeF(0,0));
        }

        /// <summary>
        /// Returns a fresh instance from the parameterless constructor, which carries none of this
        /// marker's text, alignment or buffer.
        /// </summary>
        public override IsiImage NewTypeOfThis() {
            return new MarkerText();
        }
        /// <summary>
        /// Base properties are copied first. The text-specific values follow only when the target
        /// really is a MarkerText; a target of any other type gets just what the base copies.
        /// </summary>
        public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar) {
            base.CopyPropertiesTo(newImage, showProgressBar);
            MarkerText mText = newImage as MarkerText;
            if (mText != null) {
                // Assigned through the property, so the copy raises its change event here and
                // again for Text below.
                mText.TextAlignment = this.TextAlignment;
                // A marker whose text was never set copies no text.
                mText.Text = this.Text == null ? null : string.Copy(this.Text);
                // Written straight to the field, so this assignment raises no change event.
                mText.textBufferPixels = this.textBufferPixels;

                // Assign this marker's locations
                mText.Location = this.Location;
            }
        }

        /// <summary>
        /// Reads and writes the static font field, so a change made through one instance is seen by
        /// all of them.
        /// </summary>
        public Font Font {
            get { return MarkerText.font; }
            set { MarkerText.font = value; }
        }

        /// <summary>
        /// The setter raises the image-changed event on every assignment, even when the new string
        /// equals the old one.
        /// </summary>
        public string Text {
            get {
                return this.text;
            }
            set {
                this.text = value;
                this.RaiseImageChangedEvent();
            }
        }

        /// <summary>
        /// Setting this raises the change event; the new alignment only affects placement at the
        /// next RenderMe, when the text box is computed again.
        /// </summary>
        public ContentAlignment TextAlignment {
            get {
                return textAlignment;
            }
            set {
                this.textAlignment = value;
                this.RaiseImageChangedEvent();
            }
        }

        /// <summary>
        /// Delegates to GetLocation, which returns the stored location object without using its
        /// arguments, so the 320x240 size has no effect on the result.
        /// </summary>
        public override IsiImageLocation Location {
            get {
                return GetLocation(new Size(320,240), false);
            }
        }

        /// <summary>
        /// Builds a new sans-serif font on each call; both callers dispose it through a using
        /// block. On screen the size is the system default font's point size. For printing it is
        /// picked by the surface width band, for example width 160 gives 6.4 pt, 320 gives 8.25 pt,
        /// 640 gives 20 pt, 1000 gives 35 pt and 2000 gives 24 pt.
        /// </summary>
        private static Font GetFont(Size drawingSurfaceSize, bool forPrinting) {
            float size = SystemFonts.DefaultFont.SizeInPoints;
            if (forPrinting) {
                if (drawingSurfaceSize.Width <= 160) {
                    size = 6.4F;
                } else if (drawingSurfaceSize.Width <= 320) {
                    size = 16.5F / 2;
                } else if (drawingSurfaceSize.Width <= 640) {
                    size = 20;
                } else if (drawingSurfaceSize.Width <= 1280) {
                    size = 35;
                } else {
                    size = 24;
                }
            }

            return new Font(FontFamily.GenericSansSerif, size, FontStyle.Regular);
        }

        // Adjusts rectangle if outside dimensions of bounding rect parent
        protected Rectangle KeepWithinRect(Rectangle rectParent, Rectangle adjLocation) {
            // A box already inside the parent comes back unchanged. Otherwise it is moved, never
            // resized, with at most one correction per axis, so a box wider or taller than the
            // parent ends with one edge aligned and the other still outside. Example: parent
            // (0,0,100,100) and box (-10,90,30,20) give dx 10 and dy -10, returning (0,80,30,20).
            if (rectParent.Contains(adjLocation)) { return adjLocation; }

            int dx = 0; int dy = 0;

            // X adjustment
            if (adjLocation.Left < rectParent.Left) { dx = rectParent.Left - adjLocation.Left; }
            else if (adjLocation.Right > rectParent.Right) { dx = rectParent.Right - adjLocation.Right; }

            // Y adjustment
            if (adjLocation.Top < rectParent.Top) { dy = rectParent.Top - adjLocation.Top; }
            else if (adjLocation.Bottom > rectParent.Bottom) { dy = rectParent.Bottom - adjLocation.Bottom; }

            // Rectangle is a value type, so this moves the local copy only and leaves the caller's
            // rectangle untouched.
            adjLocation.Offset(dx, dy);
            return adjLocation;
        }

        /// <summary>
        /// Draws the text in a coordinate system centred on the marker and rotated by its angle,
        /// then puts the caller's transform and clip back. The order matters. The line origin and
        /// clip are worked out from the uncanonical rectParent, whose width and height signs carry
        /// the line direction. The clip and transform are set before GetLocationOfTextBox, because
        /// that method reads g.ClipBounds in the transformed space as its clamp rectangle.
        /// </summary>
        protected override void RenderMe(Graphics g,
                                         Rectangle rectParent,
                                         Size topLevelDrawingSurfaceSize,
                                         bool forPrinting,
                                         IsiImage parentImage) {

            // Get graphics object origin offset value for future calculations
            Point originalGraphicLocation = new Point((int)g.ClipBounds.X,
                                                      (int)g.ClipBounds.Y);

            // Get location of line origination point
            LineOrignLocation lineOriginLocation = getLineOriginLocation(rectParent,
                                                                         parentImage);

            // Adjust the rectangle
            Rectangle rectMarker = MakeCanonical(rectParent);

            // The marker's center - this point is also the Origin of the
            // rotation and translate calls below
            Point markerCenter
                = new Point(rectMarker.X + rectMarker.Width / 2,
                            rectMarker.Y + rectMarker.Height / 2);

            // Computed before the clip or transform change, so it is in the caller's coordinates;
            // it is built from rectParent, not the canonical rectMarker.
            RectangleF clipBounds = getClipBounds(g, topLevelDrawingSurfaceSize,
                                                  rectParent, parentImage);

            // Saved so the caller's clip can be restored at the end; the clip origin captured
            // above came from these same unmodified bounds.
            RectangleF lastGraphicsClipBounds = g.ClipBounds;
            g.SetClip(clipBounds);

            // Translate first, then rotate about the new origin: from here on (0,0) is the marker
            // centre and the axes are turned by -Angle, so every box computed below is relative to
            // the centre.
            g.TranslateTransform(markerCenter.X, markerCenter.Y);
            g.RotateTransform(-Angle);

            // Returns the box in the rotated, centre-based coordinates used by the DrawString
            // calls, and also stores the absolute box used for hit testing.
            Rectangle adjLocation
                = GetLocationOfTextBox(g, originalGraphicLocation,
                                       topLevelDrawingSurfaceSize, rectMarker,
                                       markerCenter, lineOriginLocation,
                                       forPrinting, parentImage);

            // Near on both axes starts the text at the box's top-left corner, which is the corner
            // the placement code computes.
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;

            // Change color of background text to border color
            Brush borderBrush = new SolidBrush(this.BorderColor);
            Brush textBrush = new SolidBrush(this.Color);

            // The four copies shifted one pixel left, right, up and down are drawn in the border
            // colour before the text itself, so the border colour shows as a thin rim around each
            // glyph.
            Rectangle adjLocationBorder1 = new Rectangle(adjLocation.Left - 1,
                                                         adjLocation.Top,
                                                         adjLocation.Size.Width,
                                                         adjLocation.Size.Height);

            Rectangle adjLocationBorder2 = new Rectangle(adjLocation.Left + 1,
                                                         adjLocation.Top,
                                                         adjLocation.Size.Width,
                                                         adjLocation.Size.Height);

            Rectangle adjLocationBorder3 = new Rectangle(adjLocation.Left,
                                                         adjLocation.Top - 1,
                                                         adjLocation.Size.Width,
                                                         adjLocation.Size.Height);

            Rectangle adjLocationBorder4 = new Rectangle(adjLocation.Left,
                                                         adjLocation.Top + 1,
                                                         adjLocation.Size.Width,
                                                         adjLocation.Size.Height);

            // One font serves all five draws and is disposed after them; every copy uses the same
            // StringFormat, so the copies differ only by their one-pixel offsets.
            using (Font font = GetFont(topLevelDrawingSurfaceSize, forPrinting)) {
                g.DrawString(this.Text, font, borderBrush, adjLocationBorder1, format);
                g.DrawString(this.Text, font, borderBrush, adjLocationBorder2, format);
                g.DrawString(this.Text, font, borderBrush, adjLocationBorder3, format);
                g.DrawString(this.Text, font, borderBrush, adjLocationBorder4, format);
                // Drawn last so the text colour covers the middle of the rim.
                g.DrawString(this.Text, font, textBrush, adjLocation, format);
            }

            // Both brushes were created in this call and are released before returning.
            borderBrush.Dispose();
            textBrush.Dispose();

            // Restore graphics transformations and clip bounds
            g.RotateTransform(Angle);
            // Undoes the rotation and then the translation, the reverse of the order they were
            // applied, which returns the matrix to its earlier value. Without this the caller's
            // later drawing would stay rotated and offset.
            g.TranslateTransform(-markerCenter.X, -markerCenter.Y);
            // Restored after the transform is back to normal, so the saved rectangle is read in
            // the caller's coordinates.
            g.SetClip(lastGraphicsClipBounds);
        }

        /// <summary>
        /// Only a MarkerLine parent changes the result; any other parent, or an angle other than 0,
        /// 90, 180 or 270, gives UpperLeft. The signs of rectParent's width and height select the
        /// starting corner at angle 0. Each further 90 degrees steps that corner through the same
        /// cycle UpperLeft, UpperRight, LowerRight, LowerLeft. Example: both negative gives
        /// LowerRight at 0 and LowerLeft at 90.
        /// </summary>
        private LineOrignLocation getLineOriginLocation(Rectangle rectParent,
                                                        IsiImage parentImage) {
            LineOrignLocation lineOriginLocation = LineOrignLocation.UpperLeft;

            if (parentImage is MarkerLine) {
                // A zero width or height falls into the matching >= 0 branch, so a flat or upright
                // line is treated as running in the positive direction on that axis.
                if ((rectParent.Width < 0) && (rectParent.Height < 0)) {        // Negative x & negative y
                    if (Angle == 0) {
                        lineOriginLocation = LineOrignLocation.LowerRight;
                    } else if (Angle == 90) {
                        lineOriginLocation = LineOrignLocation.LowerLeft;
                    } else if (Angle == 180) {
                        lineOriginLocation = LineOrignLocation.UpperLeft;
                    } else if (Angle == 270) {
                        lineOriginLocation = LineOrignLocation.UpperRight;
                    }
                } else if ((rectParent.Width < 0) && (rectParent.Height >= 0)) {      // Negative x & positive y
                    if (Angle == 0) {
                        lineOriginLocation = LineOrignLocation.UpperRight;
                    } else if (Angle == 90) {
                        lineOriginLocation = LineOrignLocation.LowerRight;
                    } else if (Angle == 180) {
                        lineOriginLocation = LineOrignLocation.LowerLeft;
                    } else if (Angle == 270) {
                        lineOriginLocation = LineOrignLocation.UpperLeft;
                    }
                } else if ((rectParent.Width >= 0) && (rectParent.Height < 0)) {      // Positive x & negative y
                    if (Angle == 0) {
                        lineOriginLocation = LineOrignLocation.LowerLeft;
                    } else if (Angle == 90) {
                        lineOriginLocation = LineOrignLocation.UpperLeft;
                    } else if (Angle == 180) {
                        lineOriginLocation = LineOrignLocation.UpperRight;
                    } else if (Angle == 270) {
                        lineOriginLocation = LineOrignLocation.LowerRight;
                    }
                } else {
                    if (Angle == 0) {                                            // Positive x & positive y
                        lineOriginLocation = LineOrignLocation.UpperLeft;
                    } else if (Angle == 90) {
                        lineOriginLocation = LineOrignLocation.UpperRight;
                    } else if (Angle == 180) {
                        lineOriginLocation = LineOrignLocation.LowerRight;
                    } else if (Angle == 270) {
                        lineOriginLocation = LineOrignLocation.LowerLeft;
                    }
                }
            }

            return lineOriginLocation;
        }

        /// <summary>
        /// Builds a clip the size of the parent image on the top-level surface, with width and
        /// height swapped unless the parent's angle is 0 or 180. It is placed back from the marker
        /// corner by the parent's relative offset. Example: surface 640x480, parent angle 90,
        /// relative offset (0.25, 0.5) and rectMarker at (200,100) give size 480x640 and origin
        /// (200 - 120, 100 - 320) = (80, -220).
        /// </summary>
        private RectangleF getClipBounds(Graphics g, Size topLevelDrawingSurfaceSize,
                                         Rectangle rectMarker, IsiImage parentImage) {

            RectangleF clipBounds = new RectangleF(g.ClipBounds.X,
                                                   g.ClipBounds.Y,
                                                   g.ClipBounds.Width,
                                                   g.ClipBounds.Height);
            Size parentImgSize = new Size(0, 0);
            // Any parent angle other than exactly 0 or 180, not only 90 or 270, takes the swapped
            // branch.
            if (parentImage.Angle == 0 || parentImage.Angle == 180) {
                parentImgSize.Width = topLevelDrawingSurfaceSize.Width;
                parentImgSize.Height = topLevelDrawingSurfaceSize.Height;
            } else {
                parentImgSize.Width = topLevelDrawingSurfaceSize.Height;
                parentImgSize.Height = topLevelDrawingSurfaceSize.Width;
            }
            clipBounds.X = (rectMarker.X - ((float)parentImgSize.Width * parentImage.Location.LocationRel.X));
            clipBounds.Y = (rectMarker.Y - ((float)parentImgSize.Height * parentImage.Location.LocationRel.Y));
            clipBounds.Width = (int)parentImgSize.Width;
            clipBounds.Height = (int)parentImgSize.Height;

            return clipBounds;
        }

        /// <summary>
        /// Works entirely in marker-centred coordinates. The marker is a rectangle of its own size
        /// centred on (0,0), and the text box is placed around it and clamped into the current clip
        /// bounds. For parents that are not lines, the box is moved to another alignment if
        /// clamping pushed it onto the marker. The result is both returned for drawing and saved,
        /// shifted by the marker centre, for hit testing.
        /// </summary>
        private Rectangle GetLocationOfTextBox(Graphics g,
                                               Point originalGraphicLocation,
                                               Size topLevelDrawingSurfaceSize,
                                               Rectangle rectMarker,
                                               Point markerCenter,
                                               LineOrignLocation lineOriginLocation,
                                               bool forPrinting,
                                               IsiImage parentImage) {

            // Get size of text using GDI graphics object
            SizeF textSizeF;
            // Measuring on a separate 1x1 bitmap keeps the result free of the rotation and clip
            // set on g; the font comes from GetFont with the same arguments used for drawing.
            using (Graphics gra = Graphics.FromImage(new Bitmap(1, 1))) {
                using (Font font = GetFont(topLevelDrawingSurfaceSize, forPrinting)) {
                    textSizeF = gra.MeasureString(this.Text, font);
                }
            }
            // Rounded up so the integer box is at least the measured size; for example 37.2 x 11.6
            // becomes 38 x 12.
            Size textSize = new Size((int)Math.Ceiling(textSizeF.Width),
                                     (int)Math.Ceiling(textSizeF.Height));

            Size markerSize = new Size(rectMarker.Width, rectMarker.Height);
            // At 90 or 270 degrees the marker lies sideways in the rotated frame, so its width and
            // height swap; the text size does not swap, because the text is drawn in that same
            // rotated frame.
            if (Angle == 90 || Angle == 270) {
                markerSize.Width = rectMarker.Height;
                markerSize.Height = rectMarker.Width;
            }

            // Set unadjusted location of marker, maintaining marker centering
            // presently yielded by its draw calls
            Rectangle unadjustedMarkerLocation
                = new Rectangle(-markerSize.Width / 2,
                                -markerSize.Height / 2,
                                markerSize.Width,
                                markerSize.Height);

            // Set relative location of text box
            Rectangle unadjustedTextLocation
                     = CalcTextMarkerLocation(textSize, markerSize, this.textAlignment);

            // Adjust text box position for overlap against marked line when
            // text is parented with line
            if (parentImage is MarkerLine) {
                // A line label is moved by CalcTextMarkerLocationForLine from the box just
                // computed, and it keeps that place even if it later touches the marker box.
                unadjustedTextLocation
                    = CalcTextMarkerLocationForLine(
                        unadjustedTextLocation, 
                        unadjustedMarkerLocation, 
                        lineOriginLocation, 
                        this.textAlignment);
            }

            // Keep the text within the bounds of the parent rectangle and
            // away from marker bounds
            Rectangle parentRectFinal
                = new Rectangle((int)g.ClipBounds.X,
                                (int)g.ClipBounds.Y,
                                (int)g.ClipBounds.Width,
                                (int)g.ClipBounds.Height);

            // --> This is the point where the text ends up being placed in
            // the illustrated bounding rectangle. <--
            Rectangle adjLocation = KeepWithinRect(parentRectFinal,
                                                   unadjustedTextLocation);

            // Check if text is no longer contained by bounding rectangle and
            // search through all locations on outside of marker
            if (!(parentImage is MarkerLine)) {
                // The search runs only when clamping has left the box overlapping the marker
                // rectangle.
                if (adjLocation.IntersectsWith(unadjustedMarkerLocation)) {
                    bool foundAlignment = false;
                    Rectangle tempAdjLocation = adjLocation;
                    // Enum.GetValues yields the alignments in ascending value order, TopLeft first
                    // and BottomRight last, including the current alignment. The first clamped box
                    // that misses the marker wins; if none does, the original clamped box is kept.
                    foreach (ContentAlignment alignment 
                             in Enum.GetValues(typeof(ContentAlignment))) {
                        unadjustedTextLocation
                            = CalcTextMarkerLocation(textSize, markerSize, alignment);

                        tempAdjLocation
                            = KeepWithinRect(parentRectFinal, unadjustedTextLocation);

                        // IntersectsWith is false for rectangles that only share an edge, so a box
                        // ending exactly at the marker border counts as clear.
                        if (!tempAdjLocation.IntersectsWith(unadjustedMarkerLocation)) {
                            foundAlignment = true;
                            break;
                        }
                    }
                    if (foundAlignment) { adjLocation = tempAdjLocation; }
                }
            }

            // Save adjusted absolute bounding rectangle in image location object
            SaveIsiImageLocation(adjLocation, markerCenter, originalGraphicLocation);
            // The same box is returned for drawing in the rotated frame that was stored,
            // translated, as the absolute location.
            return adjLocation;
        }

        /// <summary>
        /// Adds the marker centre back and subtracts the clip origin captured at the start of
        /// RenderMe; only this translation is applied, not the rotation. Example: box
        /// (-20,-30,40,12), centre (100,80) and clip origin (10,5) give LocationAbs (70,45,40,12).
        /// </summary>
        private void SaveIsiImageLocation(Rectangle adjLocation,
                                          Point markerCenter,
                                          Point originalGraphicLocation) {

            Rectangle rectImageLocation = adjLocation;
            this.isiImageLocation.LocationAbs.X
                = rectImageLocation.X + markerCenter.X - originalGraphicLocation.X;
            this.isiImageLocation.LocationAbs.Y
                = rectImageLocation.Y + markerCenter.Y - originalGraphicLocation.Y;
            this.isiImageLocation.LocationAbs.Width = rectImageLocation.Width;
            this.isiImageLocation.LocationAbs.Height = rectImageLocation.Height;
        }

        /// <summary>
        /// Returns the text box relative to the marker centre for one alignment. Left and right
        /// positions sit textBuffer pixels beyond the marker's half width, top and bottom ones
        /// beyond its half height, and centre positions are centred on that axis; integer division
        /// halves odd sizes downward. Example: text 40x12, marker 20x10 and TopCenter give
        /// (-20,-19,40,12), whose bottom at -7 is 2 pixels above the marker top at -5.
        /// </summary>
        private Rectangle CalcTextMarkerLocation(Size textSize,
                                                 Size markerSize,
                                                 ContentAlignment alignment) {
            Rectangle location = new Rectangle();

            // Text buffer is the spacing that goes around the text box - it
            // nudges it farther away from the marker since the marker is centered
            // about its origin, which is also the origin of the text box
            Size textBuffer = new Size(2, 2);

            // A value outside the nine named alignments matches no case and returns the empty
            // default rectangle.
            switch (alignment) {
                case ContentAlignment.TopLeft:
                    location = new Rectangle(-(markerSize.Width / 2 + textSize.Width + textBuffer.Width),
                                             -(markerSize.Height / 2 + textSize.Height + textBuffer.Height),
                                             textSize.Width,
                                             textSize.Height);
                    break;
                case ContentAlignment.TopCenter:
                    location = new Rectangle(-textSize.Width / 2,
                                             -(markerSize.Height / 2 + textSize.Height + textBuffer.Height),
                                             textSize.Width,
                                             textSize.Height);
                    break;
                case ContentAlignment.TopRight:
                    location = new Rectangle( markerSize.Width / 2 + textBuffer.Width,
                                             -(markerSize.Height / 2 + textSize.Height + textBuffer.Height),
                                             textSize.Width,
                                             textSize.Height);
                    break;
                case ContentAlignment.MiddleLeft:
                    location = new Rectangle(-(markerSize.Width / 2 + textSize.Width + textBuffer.Width),
                                             -textSize.Height / 2,
                                             textSize.Width,
                                             textSize.Height);
                    break;
                case ContentAlignment.MiddleCenter:
                    location = new Rectangle(-textSize.Width / 2,
                                             -textSize.Height / 2,
                                             textSize.Width,
                                             textSize.Height);
                    break;
                case ContentAlignment.MiddleRight:
                    location = new Rectangle( markerSize.Width / 2 + textBuffer.Width,
                                             -textSize.Height / 2,
                                             textSize.Width,
                                             textSize.Height);
                    break;
                case ContentAlignment.BottomLeft:
                    location = new Rectangle(-(markerSize.Width / 2 + textSize.Width + textBuffer.Width),
                                              markerSize.Height / 2 + textBuffer.Height,
                                              textSize.Width,
                                              textSize.Height);
                    break;
                case ContentAlignment.BottomCenter:
                    location = new Rectangle(-textSize.Width / 2,
                                              markerSize.Height / 2 + textBuffer.Height,
                                              textSize.Width,
                                              textSize.Height);
                    break;
                case ContentAlignment.BottomRight:
                    location = new Rectangle( markerSize.Width / 2 + textBuffer.Width,
                                              markerSize.Height / 2 + textBuffer.Height,
                                              textSize.Width,
                                              textSize.Height);
                    break;
            }

            return location;
        }

        // Calculate the location of the text box if it is located along a line (instead of a rectangle)
        // Note:  unadjustedTextLocation is a rectangle representing the bounding box of the text
        // and transformedMarkerLocation is the bounding box of the marker (not a rectangle but a line)
        // transformedMarkerLocation is the defining line where the line origin point is adjusted as necessary based on rotation and translation
        private Rectangle CalcTextMarkerLocationForLine(RectangleF unadjustedTextLocation,
                                                        RectangleF transformedMarkerLocation,
                                                        LineOrignLocation lineOriginLocation,
                                                        ContentAlignment alignment) {

            // Slope of line (determines orientation of text box along line)
            PointF point1 = new PointF(0,0), point2 = new PointF(0,0);
            // The endpoints are opposite corners of the marker box, chosen by the line's start
            // corner, so the slope's sign follows the line's direction; with y growing downward, a
            // line from UpperLeft to LowerRight has a positive slope.
            getLineEndPoints(transformedMarkerLocation, lineOriginLocation, ref point1, ref point2);

            // A vertical line keeps Single.MaxValue, which lies beyond every boundary tested in
            // adjustLocationForLineOverlap. Example: marker box (-10,-5,20,10) starting UpperLeft
            // gives points (-10,-5) and (10,5) and slope 0.5.
            float markerLineSlope = Single.MaxValue;
            if ((point1.X - point2.X) != 0) {
                markerLineSlope = ((point1.Y - point2.Y) / (point1.X - point2.X));
            }

            // All coordinates currently are adjusted about the origin
            // which was translated to the center of the marker line
            PointF textCenter = new PointF();
            // Both points are in marker-centred coordinates, so textCenter is also the vector from
            // the marker centre to the text's centre.
            textCenter.X = unadjustedTextLocation.X + unadjustedTextLocation.Width / 2f;
            textCenter.Y = unadjustedTextLocation.Y + unadjustedTextLocation.Height / 2f;
            PointF textCorner = new PointF();
            textCorner.X = unadjustedTextLocation.Right;
            textCorner.Y = unadjustedTextLocation.Bottom;

            // Scale the text center by the ratio of the center-to-corner distance
            // to the center-to-origin distance
            float cornerDistance = (float)
                             Math.Sqrt(Math.Pow(textCenter.X - textCorner.X, 2) + Math.Pow(textCenter.Y - textCorner.Y, 2));
            // cornerDistance is half the text box's diagonal and originDistance is how far the
            // box's centre lies from the marker centre. Scaling by their ratio gives a point on
            // the same ray from the origin at half-diagonal distance, pulling a far box in and
            // pushing a near one out. A box centred on the origin, as with MiddleCenter, avoids
            // the division and keeps its centre.
            float originDistance = (float)
                             Math.Sqrt(Math.Pow(textCenter.X, 2) + Math.Pow(textCenter.Y, 2));
            RectangleF newLocationF = new Rectangle();
            newLocationF.Width = unadjustedTextLocation.Width;
            newLocationF.Height = unadjustedTextLocation.Height;
            // The scaled point is stored as the top-left, and adjustLocationForLineOverlap then
            // shifts it. Example: unadjusted (-20,-19,40,12) has centre (0,-13) and corner
            // (20,-7), so cornerDistance is about 20.88, originDistance is 13, and the point
            // becomes (0,-20.88).
            newLocationF.X = originDistance == 0 ? textCenter.X : textCenter.X * cornerDistance / originDistance;
            newLocationF.Y = originDistance == 0 ? textCenter.Y : textCenter.Y * cornerDistance / originDistance;

            // Calculate text box alignment for position based on slope and
            // adjust text as appropriate for all 9 cases
            newLocationF = adjustLocationForLineOverlap(unadjustedTextLocation,
                                                        newLocationF,
                                                        markerLineSlope,
                                                        alignment);
            // Casting truncates toward zero, so -28.88 becomes -28 rather than -29.
            return new Rectangle((int)newLocationF.X, (int)newLocationF.Y,
                                 (int)newLocationF.Width, (int)newLocationF.Height);
        }

        /// <summary>
        /// point1 is the line's start corner and point2 the diagonally opposite one; Top is the
        /// smaller y, so UpperLeft pairs the minimum corner with the maximum.
        /// </summary>
        private void getLineEndPoints(RectangleF transformedMarkerLocation,
                                      LineOrignLocation lineOriginLocation,
                                      ref PointF point1, ref PointF point2) {
            switch (lineOriginLocation) {
                case LineOrignLocation.UpperLeft:
                    point1.X = transformedMarkerLocation.Left;
                    point1.Y = transformedMarkerLocation.Top;
                    point2.X = transformedMarkerLocation.Right;
                    point2.Y = transformedMarkerLocation.Bottom;
                    break;
                case LineOrignLocation.UpperRight:
                    point1.X = transformedMarkerLocation.Right;
                    point1.Y = transformedMarkerLocation.Top;
                    point2.X = transformedMarkerLocation.Left;
                    point2.Y = transformedMarkerLocation.Bottom;
                    break;
                case LineOrignLocation.LowerLeft:
                    point1.X = transformedMarkerLocation.Left;
                    point1.Y = transformedMarkerLocation.Bottom;
                    point2.X = transformedMarkerLocation.Right;
                    point2.Y = transformedMarkerLocation.Top;
                    break;
                case LineOrignLocation.LowerRight:
                    point1.X = transformedMarkerLocation.Right;
                    point1.Y = transformedMarkerLocation.Bottom;
                    point2.X = transformedMarkerLocation.Left;
                    point2.Y = transformedMarkerLocation.Top;
                    break;
            }
        }

        /// <summary>
        /// Starts from a shift that moves the scaled point from the top-left to the box centre,
        /// less the 2-pixel buffer. Each alignment then does one of three things by slope. It may
        /// return the unshifted box from CalcTextMarkerLocation. For other slopes it may add a
        /// second step on one or both axes, or keep the single shift. Corner alignments use cutoffs
        /// 0.30 and 2.50, the others 0.66 and 1.66.
        /// </summary>
        private RectangleF adjustLocationForLineOverlap(RectangleF unadjustedTextLocation,
                                                        RectangleF newLocationF,
                                                        float markerLineSlope,
                                                        ContentAlignment alignment) {

            PointF textLocationAdj = new PointF(0, 0);
            SizeF textBuffer = new SizeF(2, 2);

            // Absolute boundary values to delineate adjustment cutoff points on line
            float boundary_1 = 0.66f, boundary_2 = 1.66f;

            // Special boundary values for adjusting corner textbox alignments
            // forward as opposed to backward on the line
            float cornerBoundary_1 = 0.30f, cornerBoundary_2 = 2.50f;

            // Example: a 40x12 box gives a start shift of (-22,-8); for TopCenter with slope 0.5
            // no extra step applies, so the point (0,-20.88) becomes (-22,-28.88).
            textLocationAdj.X = -(unadjustedTextLocation.Width / 2 + textBuffer.Width);
            textLocationAdj.Y = -(unadjustedTextLocation.Height / 2 + textBuffer.Height);

            switch (alignment) {
                case ContentAlignment.TopLeft:
                    // Slopes from -0.30 to 2.50 return the original box; beyond ±2.50, including a
                    // vertical line, a second step left and up is added; between -2.50 and -0.30
                    // the single shift stays.
                    if ((markerLineSlope >= -cornerBoundary_1) && 
                        (markerLineSlope <= cornerBoundary_2)) { return unadjustedTextLocation; }
                    if ((markerLineSlope < -cornerBoundary_2) || 
                        (markerLineSlope > cornerBoundary_2)) {
                        textLocationAdj.X += -(unadjustedTextLocation.Width / 2 + textBuffer.Width);
                        textLocationAdj.Y += -(unadjustedTextLocation.Height / 2 + textBuffer.Height);
                    }
                    break;
                case ContentAlignment.TopCenter:
                    // Slopes steeper than ±1.66 return the original box; slopes above 0.66 up to
                    // 1.66, or above -1.66 up to -0.66, add a second step upward; flatter slopes
                    // keep the single shift.
                    if ((markerLineSlope > boundary_2) || 
                        (markerLineSlope < -boundary_2)) { return unadjustedTextLocation; }
                    if (((markerLineSlope > boundary_1) && (markerLineSlope <= boundary_2)) 
                       || ((markerLineSlope > -boundary_2) && (markerLineSlope <= -boundary_1))) {
                        textLocationAdj.Y += -(unadjustedTextLocation.Height / 2 + textBuffer.Height);
                    }
                    break;
                case ContentAlignment.TopRight:
                    // Slopes from -2.50 to 0.30 return the original box. Beyond ±2.50 the
                    // horizontal steps cancel, leaving the left edge at the scaled point while the
                    // box moves a second step up.
                    if ((markerLineSlope <= cornerBoundary_1) && 
                        (markerLineSlope >= -cornerBoundary_2)) { return unadjustedTextLocation; }
                    if (((markerLineSlope < -cornerBoundary_2) || 
                         (markerLineSlope > cornerBoundary_2))) {
                        textLocationAdj.X += unadjustedTextLocation.Width / 2 + textBuffer.Width;
                        textLocationAdj.Y += -(unadjustedTextLocation.Height / 2 + textBuffer.Height);
                    }
                    break;
                case ContentAlignment.MiddleLeft:
                    // Slopes strictly between -0.66 and 0.66 return the original box; the 0.66 to
                    // 1.66 bands of either sign add a second step left; steeper slopes keep the
                    // single shift.
                    if ((markerLineSlope > -boundary_1) && 
                        (markerLineSlope < boundary_1)) { return unadjustedTextLocation; }
                    if (((markerLineSlope > boundary_1) && (markerLineSlope <= boundary_2))
                        || ((markerLineSlope > -boundary_2) && (markerLineSlope <= -boundary_1))) {
                        textLocationAdj.X += -(unadjustedTextLocation.Width / 2 + textBuffer.Width);
                    }
                    break;
                case ContentAlignment.MiddleCenter:
                    // Adds nothing for any slope, so the box's centre lands 2 pixels up and left
                    // of the scaled point.
                    textLocationAdj.X += +0;
                    textLocationAdj.Y += +0;
                    break;
                case ContentAlignment.MiddleRight:
                    // In the 0.66 to 1.66 bands the horizontal steps cancel, leaving the box's
                    // left edge at the scaled point.
                    if ((markerLineSlope > -boundary_1) && 
                        (markerLineSlope < boundary_1)) { return unadjustedTextLocation; }
                    if (((markerLineSlope > boundary_1) && (markerLineSlope <= boundary_2))
                        || ((markerLineSlope > -boundary_2) && (markerLineSlope <= -boundary_1))) {
                        textLocationAdj.X += unadjustedTextLocation.Width / 2 + textBuffer.Width;
                    }
                    break;
                case ContentAlignment.BottomLeft:
                    // Slopes from -2.50 to 0.30 return the original box; beyond ±2.50 the box
                    // takes a second step left while the vertical steps cancel, leaving its top at
                    // the scaled point.
                    if ((markerLineSlope <= cornerBoundary_1) && 
                        (markerLineSlope >= -cornerBoundary_2)) { return unadjustedTextLocation; }
                    if ((markerLineSlope < -cornerBoundary_2)
                        || (markerLineSlope > cornerBoundary_2)) {
                        textLocationAdj.X += -(unadjustedTextLocation.Width / 2 + textBuffer.Width);
                        textLocationAdj.Y += unadjustedTextLocation.Height / 2 + textBuffer.Height;
                    }
                    break;
                case ContentAlignment.BottomCenter:
                    // In the 0.66 to 1.66 bands the vertical steps cancel, leaving the box's top
                    // at the scaled point.
                    if ((markerLineSlope > boundary_2) || 
                        (markerLineSlope < -boundary_2)) { return unadjustedTextLocation; }
                    if (((markerLineSlope > boundary_1) && (markerLineSlope <= boundary_2))
                        || ((markerLineSlope > -boundary_2) && (markerLineSlope <= -boundary_1))) {
                        textLocationAdj.Y += unadjustedTextLocation.Height / 2 + textBuffer.Height;
                    }
                    break;
                case ContentAlignment.BottomRight:
                    // Slopes from -0.30 to 2.50 return the original box; beyond ±2.50 both
                    // additions cancel the start shift, putting the box's top-left exactly at the
                    // scaled point.
                    if ((markerLineSlope >= -cornerBoundary_1) && 
                        (markerLineSlope <= cornerBoundary_2)) { return unadjustedTextLocation; }
                    if ((markerLineSlope < -cornerBoundary_2) || 
                        (markerLineSlope > cornerBoundary_2)) {
                        textLocationAdj.X += unadjustedTextLocation.Width / 2 + textBuffer.Width;
                        textLocationAdj.Y += unadjustedTextLocation.Height / 2 + textBuffer.Height;
                    }
                    break;
            }

            newLocationF.X += textLocationAdj.X;
            newLocationF.Y += textLocationAdj.Y;

            return newLocationF;
        }

        /// <summary>
        /// Tests the point against the absolute box last saved by SaveIsiImageLocation; Contains
        /// includes the top and left edges but excludes the right and bottom ones.
        /// </summary>
        protected override bool Hit(Point pt, Rectangle childDrawRect) {
            Point ptAbs = pt;
            Rectangle rect = this.isiImageLocation.LocationAbs;
            return rect.Contains(ptAbs);
        }

        /// <summary>
        /// Returns the stored location object whatever size or printing flag is passed; its
        /// absolute box changes only when RenderMe runs.
        /// </summary>
        public override IsiImageLocation GetLocation(Size topLevelDrawingSurfaceSize, bool forPrinting) {
            return this.isiImageLocation;
        }

        /// <summary>
        /// Gives the text's top-left relative to the parent rectangle's corner, with
        /// textBufferPixels as the gap, for angles 0, 90, 180 and 270; any other angle returns
        /// (0,0). At 0 degrees, parent 100x50, text 40x12, buffer (4,2) and TopCenter give X = 50 -
        /// 20 = 30 and Y = -12 - 2 = -14, just above the parent.
        /// </summary>
        protected Point GetTextDrawingLocation(ContentAlignment textAlignment,
                                               Rectangle parentRect,
                                               Size textSize,
                                               Size textBufferPixels) {
            Point drawLocation = new Point(0, 0);

            if (this.Angle == 0) {

                switch (textAlignment) {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        drawLocation.X = parentRect.Width / 2 - textSize.Width / 2;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        drawLocation.X = -textSize.Width - textBufferPixels.Width;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        drawLocation.X = parentRect.Width + textBufferPixels.Width;
                        break;
                }

                switch (textAlignment) {
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        drawLocation.Y = parentRect.Height + textBufferPixels.Height;
                        break;
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        drawLocation.Y = parentRect.Height / 2 - textSize.Height / 2;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        drawLocation.Y = 0 - textSize.Height - textBufferPixels.Height;
                        break;
                }
            } else if (this.Angle == 90) {
                // At 90 and 270 degrees the parent's height drives X and its width drives Y.
                // Example at 90 degrees with BottomCenter, parent 100x50, text 40x12 and buffer
                // (4,2): X = -20 + 50 + 6 + 2 = 38.
                switch (textAlignment) {
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        drawLocation.X = -textSize.Width / 2 + parentRect.Height + textSize.Height / 2 + textBufferPixels.Height;
                        break;
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        drawLocation.X = parentRect.Height / 2 - textSize.Width / 2;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        drawLocation.X = -textSize.Width / 2 - textSize.Height / 2 - textBufferPixels.Height;
                        break;
                }

                switch (textAlignment) {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        drawLocation.Y = 0 - textSize.Height / 2 + parentRect.Width / 2;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        drawLocation.Y = 0 - textSize.Height / 2 + parentRect.Width + textSize.Width / 2 + textBufferPixels.Width;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        drawLocation.Y = -textSize.Height / 2 - textSize.Width / 2 - textBufferPixels.Width;
                        break;
                }
            } else if (this.Angle == 180) {
                // At 180 degrees the 0-degree sides swap: left alignments go to the right of the
                // parent and top alignments below it.
                switch (textAlignment) {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        drawLocation.X = -textSize.Width / 2 + parentRect.Width / 2;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        drawLocation.X = parentRect.Width + textBufferPixels.Width;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        drawLocation.X = -textSize.Width - textBufferPixels.Width;
                        break;
                }

                switch (textAlignment) {
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        drawLocation.Y = -textSize.Height - textBufferPixels.Height;
                        break;
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        drawLocation.Y = parentRect.Height / 2 - textSize.Height / 2;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        drawLocation.Y = parentRect.Height + textBufferPixels.Height;
                        break;
                }
            } else if (this.Angle == 270) {
                // At 270 degrees the 90-degree formulas trade places between opposite alignments:
                // Bottom uses the 90-degree Top X and Top the Bottom X, and Left and Right swap
                // their Y formulas the same way.
                switch (textAlignment) {
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        drawLocation.X = -textSize.Width / 2 - textSize.Height / 2 - textBufferPixels.Height;
                        break;
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        drawLocation.X = -textSize.Width / 2 + parentRect.Height / 2;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        drawLocation.X = -textSize.Width / 2 + parentRect.Height + textSize.Height / 2 + textBufferPixels.Height;
                        break;
                }

                switch (textAlignment) {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        drawLocation.Y = -textSize.Height / 2 + parentRect.Width / 2;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        drawLocation.Y = -textSize.Height / 2 - textSize.Width / 2 - textBufferPixels.Width;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        drawLocation.Y = -textSize.Height / 2 + parentRect.Width + textSize.Width / 2 + textBufferPixels.Width;
                        break;
                }
            }

            // Stays (0,0) on an axis only when the angle matched none of the four branches.
            return drawLocation;
        }

        /// <summary>
        /// Stores the canonical parent rectangle in parentRect, then returns the absolute box saved
        /// by the last render; the size and printing arguments do not change that box.
        /// </summary>
        protected override Rectangle GetDrawLocation(Rectangle parentRect,
                                                     Size topLevelDrawingSurfaceSize,
                                                     bool forPrinting) {
            this.parentRect = MakeCanonical(parentRect);
            return GetLocation(topLevelDrawingSurfaceSize, forPrinting).LocationAbs;
        }

        /// <summary>
        /// Maps an alignment to the one it becomes when turned by the marker angle. At 180 each
        /// position swaps with its opposite through the centre. At 90 every outer position moves a
        /// quarter turn counter-clockwise around the grid, for example TopCenter to MiddleLeft and
        /// TopLeft to BottomLeft, and 270 undoes that. MiddleCenter maps to itself at every angle.
        /// </summary>
        private ContentAlignment RotateTextAlignment(ContentAlignment value) {
            if (Angle == 90) {
                switch (value) {
                    case ContentAlignment.BottomCenter:
                        return ContentAlignment.MiddleRight;
                    case ContentAlignment.BottomLeft:
                        return ContentAlignment.BottomRight;
                    case ContentAlignment.BottomRight:
                        return ContentAlignment.TopRight;
                    case ContentAlignment.MiddleCenter:
                        return ContentAlignment.MiddleCenter;
                    case ContentAlignment.MiddleLeft:
                        return ContentAlignment.BottomCenter;
                    case ContentAlignment.MiddleRight:
                        return ContentAlignment.TopCenter;
                    case ContentAlignment.TopCenter:
                        return ContentAlignment.MiddleLeft;
                    case ContentAlignment.TopLeft:
                        return ContentAlignment.BottomLeft;
                    case ContentAlignment.TopRight:
                        return ContentAlignment.TopLeft;
                }
            } else if (Angle == 180) {
                switch (value) {
                    case ContentAlignment.BottomCenter:
                        return ContentAlignment.TopCenter;
                    case ContentAlignment.BottomLeft:
                        return ContentAlignment.TopRight;
                    case ContentAlignment.BottomRight:
                        return ContentAlignment.TopLeft;
                    case ContentAlignment.MiddleCenter:
                        return ContentAlignment.MiddleCenter;
                    case ContentAlignment.MiddleLeft:
                        return ContentAlignment.MiddleRight;
                    case ContentAlignment.MiddleRight:
                        return ContentAlignment.MiddleLeft;
                    case ContentAlignment.TopCenter:
                        return ContentAlignment.BottomCenter;
                    case ContentAlignment.TopLeft:
                        return ContentAlignment.BottomRight;
                    case ContentAlignment.TopRight:
                        return ContentAlignment.BottomLeft;
                }
            } else if (Angle == 270) {
                switch (value) {
                    case ContentAlignment.BottomCenter:
                        return ContentAlignment.MiddleLeft;
                    case ContentAlignment.BottomLeft:
                        return ContentAlignment.TopLeft;
                    case ContentAlignment.BottomRight:
                        return ContentAlignment.BottomLeft;
                    case ContentAlignment.MiddleCenter:
                        return ContentAlignment.MiddleCenter;
                    case ContentAlignment.MiddleLeft:
                        return ContentAlignment.TopCenter;
                    case ContentAlignment.MiddleRight:
                        return ContentAlignment.BottomCenter;
                    case ContentAlignment.TopCenter:
                        return ContentAlignment.MiddleRight;
                    case ContentAlignment.TopLeft:
                        return ContentAlignment.TopRight;
                    case ContentAlignment.TopRight:
                        return ContentAlignment.BottomRight;
                }
            }
            // Angle 0, or any angle other than 90, 180 or 270, returns the input unchanged.
            return value;
        }
    }
}
