/*
 * Models a drawable image in a tree: each image holds an optional bitmap, a relative location
 * inside its parent, a rotation angle and a list of child images that are drawn inside it. Draw
 * renders the image through RenderMe and then asks each visible, non-hidden child to draw inside
 * this image's draw rectangle, which GetDrawLocation works out from the relative location, the
 * parent's size and the angle. Hit testing with GetChildrenFromPoint and bitmap export with
 * GetCompositeBitmap reuse the same rectangle maths, so all three stay in step. When the concrete
 * type implements IImageInfo, angle, fusion offset, brightness and sharpness are read from and
 * written to presentation settings stored as strings. Cloning goes through NewTypeOfThis and
 * CopyPropertiesTo, which derived types override to build and fill an instance of their own type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.OAImageImplementation;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
    
    /// <summary>
    /// Disposable, because it owns MainImage and may own a disposable LoadableObject. Changes to
    /// the bitmap, location, visibility, child display and hidden child types raise
    /// IsiImageChanged.
    /// </summary>
    public class IsiImage : IDisposable
    {
        /// <summary>
        /// Backing value for Angle. It is used only when the type doesn't implement IImageInfo, or
        /// when reading the presentation setting fails.
        /// </summary>
        private float angle;
        private ImageTypes type;
        private Image mainImage;
        /// <summary>
        /// Only meaningful for movie images. The MovieFrameIndex setter ignores writes for any
        /// other ImageType.
        /// </summary>
        private int movieFrameIndex = 0;
        /// <summary>
        /// Backing value for ShowChildImages. For IMarkers images it is overwritten from
        /// ShowMarkers on every read.
        /// </summary>
        private bool showChildImages = false;
        private bool isVisible = true;
        /// <summary>
        /// These capability flags all default to true and are copied one by one in
        /// CopyPropertiesTo.
        /// </summary>
        private bool isReportable = true;
        private bool isExportable = true;
        private bool isEditable = true;
        private bool isImageInfoAvailable = true;
        private bool isCopyable = true;
        private bool isGraphAvailable = true;
        private bool isDataAvailable = true;
        private bool isPhotoNotesAvailable = true;
        /////////////////////////
        // CTORs
        /////////////////////////
        protected IsiImageLocation isiImageLocation = new IsiImageLocation(new RectangleF(0.0f, 0.0f, 1.0f, 1.0f), 0, 0, 0, 0);
        public IsiImage()
        {
            // ChildImages has a private setter, so this list instance lives for the object's whole
            // lifetime; callers change its contents, never the reference.
            this.ChildImages = new List<IsiImage>();
            this.DrawnSize = new Size(0, 0);
        }

        ~IsiImage()
        {
            // On the finalizer path disposing is false, so managed objects such as MainImage are
            // not touched here.
            Dispose(false);
        }

        public event EventHandler IsiImageChanged;
        #region IDisposable Members
        void IDisposable.Dispose()
        {
            Dispose(true);
            // Suppressing finalization after a full dispose keeps the finalizer from running
            // Dispose(false) again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases owned resources only when disposing is true. Both references are set to null,
        /// so a second call finds nothing left to dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose image!!
                if (mainImage != null)
                {
                    mainImage.Dispose();
                    mainImage = null;
                }
                if (LoadableObject != null)
                {
                    // LoadableObject is cleared through its virtual setter before disposal, and is
                    // disposed only if the object implements IDisposable.
                    IDisposable tmp = LoadableObject as IDisposable;
                    LoadableObject = null;

                    if (tmp != null)
                    {
                        tmp.Dispose();
                    }
                }
            }
        }
        #endregion
        ////////////////////////
        // PROPERTIES
        ////////////////////////
        public virtual Image MainImage
        {
            get
            {
                return mainImage;
            }
            set
            {
                // The image is stored as given, not copied. The caller hands ownership to this
                // object, and Dispose will dispose it.
                mainImage = value;
                RaiseImageChangedEvent();
            }
        }

        public virtual ImageTypes ImageType
        {
            get
            {
                return type;
            }
            set
            {
                // Unlike most setters here, changing the type raises no IsiImageChanged event.
                type = value;
            }
        }

        protected IRLoadable _loadableObject;
        /// <summary>
        /// Returns an Object that will load an image from our file.
        /// The object is set initially from the constructor that loads from file.
        /// </summary>
        public virtual IRLoadable LoadableObject
        {
            get { return _loadableObject; }
            set { _loadableObject = value; }
        }

        public virtual IsiImageLocation Location
        {
            get
            {
                return isiImageLocation;
            }
            set
            {
                // IsiImageLocation is a struct, so the value is copied and later changes to the
                // caller's variable don't affect this image.
                isiImageLocation = value;
                RaiseImageChangedEvent();
            }
        }

        public int MovieFrameIndex
        {
            get
            {
                return movieFrameIndex;
            }
            set
            {
                // For any type other than Movie the assignment is dropped silently and the index
                // stays as it was.
                if (this.ImageType == ImageTypes.Movie)
                {
                    int tmp = movieFrameIndex;
                    // Negative values and Int32.MaxValue both reset the index to 0; for example,
                    // setting -1 stores 0.
                    if ((value < 0) || (value == Int32.MaxValue))
                    {
                        movieFrameIndex = 0;
                    }
                    else
                    {
                        movieFrameIndex = value;
                    }

                    // Radiometry is invalidated only on a real change, so setting the same frame
                    // again costs nothing.
                    if (tmp != movieFrameIndex)
                    {
                        InvalidateRadiometry();
                    }
                }
            }
        }

        /// <summary>
        /// Hook with an empty base body. Derived types override it to discard data tied to the
        /// current movie frame.
        /// </summary>
        public virtual void InvalidateRadiometry()
        {
        }

        public bool Visible
        {
            get
            {
                return isVisible;
            }
            set
            {
                // Draw skips invisible images completely, children included, and
                // GetChildrenFromPoint skips invisible children.
                isVisible = value;
                RaiseImageChangedEvent();
            }
        }

        /// <summary>
        /// Reportable and the flags that follow are plain stored values; unlike Visible, setting
        /// them raises no change event.
        /// </summary>
        public bool Reportable
        {
            get
            {
                return isReportable;
            }
            set
            {
                isReportable = value;
            }
        }

        public bool Exportable
        {
            get
            {
                return isExportable;
            }
            set
            {
                isExportable = value;
            }
        }

        public bool Editable
        {
            get
            {
                return isEditable;
            }
            set
            {
                isEditable = value;
            }
        }

        public bool GraphAvailable
        {
            get
            {
                return isGraphAvailable;
            }
            set
            {
                isGraphAvailable = value;
            }
        }

        public bool DataAvailable
        {
            get
            {
                return isDataAvailable;
            }
            set
            {
                isDataAvailable = value;
            }
        }

        public bool PhotoNotesAvailable
        {
            get
            {
                return isPhotoNotesAvailable;
            }
            set
            {
                isPhotoNotesAvailable = value;
            }
        }

        public bool ImageInfoAvailable
        {
            get
            {
                return isImageInfoAvailable;
            }
            set
            {
                isImageInfoAvailable = value;
            }
        }

        public bool Copyable
        {
            get
            {
                return isCopyable;
            }
            set
            {
                isCopyable = value;
            }
        }

        public List<IsiImage> ChildImages
        {
            get;
            private set;
        }
       
        public bool ShowChildImages
        {
            get
            {
                // For marker-capable images the marker setting always wins. A value set through
                // the setter is replaced by ShowMarkers the next time this is read.
                if (this is IMarkers)
                {
                    showChildImages = ((IMarkers)this).ShowMarkers;
                }
                return showChildImages;
            }
            set
            {
                showChildImages = value;
                RaiseImageChangedEvent();
            }
        }

        /// <summary>
        /// Builds the copy through the virtual NewTypeOfThis and CopyPropertiesTo pair, so a
        /// derived type yields an instance of itself. The base CopyPropertiesTo doesn't copy
        /// LoadableObject, so the reader close below only acts when a derived override sets it on
        /// the copy.
        /// </summary>
        public IsiImage Clone
        {
            get
            {
                IsiImage newImage = NewTypeOfThis();
                this.CopyPropertiesTo(newImage, false);

                if (newImage.LoadableObject != null &&
                    newImage.LoadableObject.File != null)
                {
                    IRFileExObject irFileEx = newImage.LoadableObject.File as IRFileExObject;
                    if (irFileEx != null)
                    {
                        // Closes the IS3 reader on the copy's file object once copying is
                        // finished.
                        irFileEx.CloseIS3Reader();
                    }
                }
                return newImage;
            }
        }
        /// <summary>
        /// Gets or sets the rotation angle for this image. 
        /// </summary>
        public float Angle
        {
            get
            {
                // SEE IF WE CAN OVERRIDE
                if (this is IImageInfo)
                {
                    IImageInfo ii = this as IImageInfo;

                    try
                    {
                        string rotationSetting = string.Empty;
                        rotationSetting = ii.GetPresentationSetting("RotationAngle");

                        if (string.IsNullOrEmpty(rotationSetting))
                        {
                            return (0);
                        }
                        else
                        {
                            // A successful parse also refreshes the field, so later reads that
                            // fail fall back to the last value parsed.
                            angle = float.Parse(rotationSetting);
                            return (angle);
                        }
                    }
                    catch
                    {
                    }
                }

                return (angle);
            }

            set
            {
                // Negative right angles are mapped to their positive equivalents: -90 becomes 270,
                // -180 becomes 180, -270 becomes 90, and 360 becomes 0. Any other value, such as
                // 450 or 45, passes through unchanged.
                if (value == -90)
                {
                    value = 270;
                }
                else if (value == -180)
                {
                    value = 180;
                }
                else if (value == -270)
                {
                    value = 90;
                }
                else if (value == 360)
                {
                    value = 0;
                }

                // Nothing happens when the normalised value equals the stored field, so children
                // are not revisited on repeated sets of the same angle.
                if (angle != value)
                {
                    // SEE IF WE CAN OVERRIDE
                    if (this is IImageInfo)
                    {
                        IImageInfo ii = this as IImageInfo;

                        try
                        {
                            // The flag stops a nested write of the setting while one is already in
                            // progress. Either way, the field and children are updated below.
                            if (!_setAngleInProgress)
                            {
                                _setAngleInProgress = true;
                                ii.SetPresentationSetting("RotationAngle", value.ToString());
                                // Writing a presentation setting marks the image as changed for
                                // saving.
                                Dirty = true;
                                _setAngleInProgress = false;
                            }
                        }
                        catch (Exception)
                        {
                            // we just couldn't change the angle
                        }
                    }

                    // IF WE HAVEN'T OVERRIDEN, THEN DO THIS.
                    angle = value;
                    // The new angle is pushed to each child recursively, so a whole tree shares
                    // one rotation.
                    foreach (IsiImage child in this.ChildImages)
                    {
                        child.Angle = value;
                    }
                }
            }
        }

        public Point OriginalFusionOffset
        {
            get
            {
                Point pt = new Point(0, 0);

                // SEE IF WE CAN OVERRIDE
                if (this is IImageInfo)
                {
                    IImageInfo ii = this as IImageInfo;

                    try
                    {
                        string origOffsetSetting = string.Empty;
                        // The setting is stored as "x@y"; for example "12@-5" gives Point(12, -5).
                        origOffsetSetting = ii.GetPresentationSetting("OriginalFusionOffset");

                        if (string.IsNullOrEmpty(origOffsetSetting))
                        {
                            return (pt);
                        }

                        int x, y;
                        x = y = 0;
                        string[] xy = origOffsetSetting.Split('@');
                        // A string that doesn't split into exactly two parts yields (0,0). If
                        // parsing throws, pt hasn't been assigned yet, so the result is also
                        // (0,0).
                        if (2 == xy.Length)
                        {
                            x = int.Parse(xy[0]);
                            y = int.Parse(xy[1]);
                        }

                        pt = new Point(x, y);
                    }
                    catch (Exception)
                    {
                    }
                }

                return (pt);
            }
        }

        public double VisualLightBrightnessLevel
        {
            get
            {
                // Returned when the type has no IImageInfo, when the setting is empty, or when it
                // fails to parse.
                double brightness = 1.0; // Set the default value to 1.0 to match the hardware
                // SEE IF WE CAN OVERRIDE
                if (this is IImageInfo)
                {
                    IImageInfo ii = this as IImageInfo;

                    try
                    {
                        string brightnessSetting = string.Empty;
                        brightnessSetting = ii.GetPresentationSetting("VisualLightBrightnessLevel");

                        if (string.IsNullOrEmpty(brightnessSetting))
                        {
                            return (brightness);
                        }

                        brightness = double.Parse(brightnessSetting);
                    }
                    catch (Exception)
                    {
                    }
                }

                return (brightness);
            }

            set
            {
                // SEE IF WE CAN OVERRIDE
                if (this is IImageInfo)
                {
                    IImageInfo ii = this as IImageInfo;

                    try
                    {
                        string brightnessSetting = value.ToString();
                        ii.SetPresentationSetting("VisualLightBrightnessLevel", brightnessSetting);
                        Dirty = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public double VisualLightImageSharpnessLevel
        {
            get
            {
                double sharpnessLevel = 0.0; // Set the default value to 0.0 to match the hardware

                // SEE IF WE CAN OVERRIDE
                if (this is IImageInfo)
                {
                    IImageInfo ii = this as IImageInfo;

                    try
                    {
                        string sharpnessSetting = string.Empty;
                        // The setting key differs from the property name; the getter and setter
                        // both use "VisualLightSharpnessLevel", so they stay consistent.
                        sharpnessSetting = ii.GetPresentationSetting("VisualLightSharpnessLevel");

                        if (string.IsNullOrEmpty(sharpnessSetting))
                        {
                            return (sharpnessLevel);
                        }

                        sharpnessLevel = double.Parse(sharpnessSetting);
                    }
                    catch (Exception)
                    {
                    }
                }

                return (sharpnessLevel);
            }

            set
            {
                // SEE IF WE CAN OVERRIDE
                if (this is IImageInfo)
                {
                    IImageInfo ii = this as IImageInfo;

                    try
                    {
                        string sharpnessLevel = value.ToString();
                            ii.SetPresentationSetting("VisualLightSharpnessLevel", sharpnessLevel);
                        Dirty = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// This is the size of the image being drawn.
        /// If you were using an IRAttribute object set to Centigrade/Celcius then
        /// this is the size of the IRAttribute.Image.
        /// Private Set as this is an implementation detail and not supposed to be overriden.
        /// </summary>
        public Size DrawnSize
        {
            get
            {
                if (MainImage != null)
                {
                    // The size is taken from the bitmap on each read, not stored. At 90 or 270
                    // degrees width and height swap, so a 320x240 image reports 240x320.
                    Size imgSize = MainImage.Size;
                    float rotateAngle = Angle;
                    if ((rotateAngle == 90.0F) || (270.0F == rotateAngle))
                    {
                        imgSize = new Size(imgSize.Height, imgSize.Width);
                    }
                    else if (0.0F != rotateAngle)
                    {
                        // Rotating by odd angle so just keep going with original MainImage.Size
                    }
                    return imgSize;
                }

                // Without a bitmap the drawn size is empty, which later callers divide by, for
                // example in GetCompositeBitmap's aspect ratio.
                return (new Size(0, 0));
            }
            private set
            {
            }
        }

        public virtual FusionImageDrawingAttributes FusionAttributes
        {
            // Null in the base class; only fusion-capable derived types return drawing attributes.
            get { return null; }
        }
        
        /// <summary>
        /// Accessor used for AllowDirtyChanges functionality.
        /// </summary>
        public virtual bool Dirty { get; set; }

        /// <summary>
        /// Accessor used for AllowDirtyChanges functionality.
        /// </summary>
        public virtual bool AllowDirtyChanges { get; set; }

        /////////////////////////
        // METHODS
        /////////////////////////
        // Used to "Get" the location of the image.
        // It may seem wierd with virtual Location property above.
        // however, we need to "expose" this as a function since some classes
        // will need to wait upon this being called before Location property is valid
        // a perfect example is FusionImage
        public virtual IsiImageLocation GetLocation(Size topLevelDrawingSurfaceSize, bool forPrinting)
        {
            /// Derived classes can override!!!
            return (Location);
        }

        /// <summary>
        /// Override this to draw the actual image.  
        /// Again, you should override if you want to draw something different as an image.
        /// </summary>
        /// <param name="rectParent"></param>
        protected virtual void RenderMe(Graphics g, Rectangle rectParent, Size topLevelDrawingSurfaceSize, bool forPrinting, IsiImage parentImage)
        {
            if (MainImage != null)
            {
                // Draws MainImage stretched into the rectangle from GetDrawLocation. Derived types
                // that draw something else override this method instead of Draw.
                float middleOfParentX = rectParent.Width / 2F;
                float middleOfParentY = rectParent.Height / 2F;

                Rectangle drawLocation = GetDrawLocation(rectParent, topLevelDrawingSurfaceSize, forPrinting);
                g.DrawImage(MainImage, drawLocation);
            }
        }
        
        /// <summary>
        /// Draws this image onto a graphics object within the passed in Rectangle coordinates
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rectParent"></param>
        public void Draw(Graphics g, Rectangle rectParent, Size topLevelDrawingSurfaceSize, bool forPrinting, float angle, IsiImage parentImage)
        {
            // A null Graphics or a hidden image draws nothing, children included.
            if ((Visible) && (g != null))
            {
                // The draw angle is written through the Angle setter each time, which also pushes
                // it to every child before any drawing happens.
                Angle = angle;

                // DRAW THIS FIRST
                RenderMe(g, rectParent, topLevelDrawingSurfaceSize, forPrinting, parentImage);

                // Children are positioned inside this image's own draw rectangle rather than the
                // original parent rectangle, so nested locations compose level by level.
                if (ShowChildImages)
                {
                    Rectangle drawLocation = GetDrawLocation(rectParent, topLevelDrawingSurfaceSize, forPrinting);
                    // Alert the children to redraw themselves within the given parent rect
                    foreach (IsiImage child in ChildImages)
                    {
                        // Types registered through HideChildrenOfType, and their subclasses, are
                        // skipped here.
                        if (!IsChildOfHiddenType(child))
                        {
                            // The same angle is passed down and this image becomes the child's
                            // parentImage.
                            child.Draw(g, drawLocation, topLevelDrawingSurfaceSize, forPrinting, angle, this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The one ring to rule them all.
        /// Basically in draw, every image tells its children to figure out where they should be drawing
        /// themselves within a rectangle based on the parent's "effective" rectangle.  Ugh.. 
        /// Effective rectangles are important, unlike what you'd think at first.
        /// Example: A FusionImage that has a 2:1 aspect will have an effective draw rectangle in the correct proportions.
        /// The IRImage only has the effective rectangle of (0,0,width,height) and when we are asked to draw the image
        /// we have to find the correct place to do so.
        /// The only properties used below are the parentRect and topLevelDrawingSurfaceSize parameters, the others
        /// are given for reuse in some of the derived classes
        /// </summary>
        /// <param name="parentRect"></param>
        /// <param name="topLevelDrawingSurfaceSize"></param>
        /// <param name="forPrinting"></param>
        /// <returns></returns>
        protected virtual Rectangle GetDrawLocation(Rectangle parentRect, Size topLevelDrawingSurfaceSize, bool forPrinting)
        {
            // Scales the relative location by the parent's width and height only. parentRect's own
            // X and Y are not added, so the result is relative to the parent's origin. For a
            // 400x300 parent and LocationRel (0.25,0,0.5,1) the result is (100,0,200,300).
            Rectangle rectResult = parentRect;
            IsiImageLocation myLocation = Location;

            // A zero-width surface, as passed by hit testing and composite sizing, uses the stored
            // Location; a real surface size lets a derived GetLocation compute it first.
            if (topLevelDrawingSurfaceSize.Width > 0)
            {
                myLocation = GetLocation(topLevelDrawingSurfaceSize, forPrinting);
            }

            float left = myLocation.LocationRel.Left * (parentRect.Size.Width);
            float right = myLocation.LocationRel.Right * (parentRect.Size.Width);
            float top = myLocation.LocationRel.Top * (parentRect.Size.Height);
            float bottom = myLocation.LocationRel.Bottom * (parentRect.Size.Height);

            rectResult = new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top));

            double angleOfImage = Angle;
            // At 90 or 270 degrees the relative location is replaced by a rectangle with the
            // parent's width and height swapped, centred on (width/2, height/2). For a 400x300
            // parent: x = 200-150 = 50, y = 150-200 = -50, giving (50,-50,300,400).
            if ((angleOfImage == 90.0) || (angleOfImage == 270.0))
            {
                //We need to swap the height and width. Take the image and center it around the image center
                // Take the image upper left corner and center it around the parent upper left corner
                int x = parentRect.Width / 2 - parentRect.Height / 2;
                int y = parentRect.Height / 2 - parentRect.Width / 2;
                rectResult = new Rectangle(x, y, parentRect.Height, parentRect.Width);
            }
            return (rectResult);
        }

        /// <summary>
        /// Turns a point relative to parentRect into fractions of the parent size, 0 to 1, undoing
        /// the rotation. At 90 degrees with a 400x300 parent, the point (100,60) gives (60/300,
        /// (400-100)/400) = (0.2, 0.75). Only exact 90, 180 and 270 are treated as rotations.
        /// </summary>
        public PointF GetImagePointFromMousePoint(Point mousePoint, Rectangle parentRect)
        {
            PointF pt;
            if (this.Angle == 90.0F)
            {
                pt = new PointF(mousePoint.Y / (float)parentRect.Size.Height,
                    ((float)parentRect.Size.Width - mousePoint.X) / (float)parentRect.Size.Width);
            }
            else if (this.Angle == 180.0F)
            {
                pt = new PointF(((float)parentRect.Size.Width - mousePoint.X) / (float)parentRect.Size.Width,
                    ((float)parentRect.Size.Height - mousePoint.Y) / (float)parentRect.Size.Height);
            }
            else if (this.Angle == 270.0F)
            {
                pt = new PointF(((float)parentRect.Size.Height - mousePoint.Y) / (float)parentRect.Size.Height,
                    (mousePoint.X) / (float)parentRect.Size.Width);
            }
            else
            {
                pt = new PointF((float)mousePoint.X / (float)parentRect.Size.Width,
                    (float)mousePoint.Y / (float)parentRect.Size.Height);
            }
            return (pt);
        }

        /// <summary>
        /// SortByZOrder keeps the hits in ChildImages order; the other modes reorder them by
        /// geometry around the query point.
        /// </summary>
        public enum SortMode
        {
            SortByZOrder,
            SortByDistanceFromCenter,
            SortByDistanceFromEdge
        }

        public List<IsiImage> GetChildrenFromPoint(Point pt, Rectangle parentRect, SortMode mode)
        {
            List<IsiImage> result = new List<IsiImage>();
            // When children aren't shown, nothing can be hit and an empty list is returned.
            if (ShowChildImages)
            {
                foreach (IsiImage child in ChildImages)
                {
                    if (child.Visible)
                    {
                        //Check if the point hit within the non rotated parent image
                        Rectangle childRect = child.GetDrawLocation(GetDrawLocation(parentRect, new Size(0, 0), false), new Size(0, 0), false);
                        bool hit = child.Hit(pt, childRect);
                        if (!hit)
                        {
                            //Check if the point hit within the rotated parent image. The rotate will move the image bounding rectangle
                            childRect = child.GetDrawLocation(parentRect, parentRect.Size, false);
                            hit = child.Hit(pt, childRect);
                        }
                        if (!hit)
                        {
                            child.GetChildrenFromPoint(pt, parentRect, mode);
                            // A child that isn't hit itself still counts when one of its own
                            // children is hit inside its last computed rectangle. Only direct
                            // children end up in the result.
                            hit = child.GetChildrenFromPoint(pt, childRect, mode).Count > 0;
                        }
                        if (hit)
                        {
                            result.Add(child);
                        }
                    }
                }
                switch (mode)
                {
                    case SortMode.SortByZOrder:
                        break;
                    case SortMode.SortByDistanceFromCenter:
                        // Sorting is only needed with two or more hits.
                        if (result.Count > 1)
                        {
                            result = SortByDistanceFromCenter(result, pt, parentRect);
                        }
                        break;
                    case SortMode.SortByDistanceFromEdge:
                        if (result.Count > 1)
                        {
                            result = SortByDistanceFromEdge(result, pt, parentRect);
                        }
                        break;
                    default:
                        break;
                }
            }
            return (result);
        }

        protected virtual bool Hit(Point pt, Rectangle childDrawRect)
        {
            // The rectangle is widened by one pixel on each side, inclusive at the low edge and
            // exclusive at the high edge. Min and Max also accept rectangles with negative width
            // or height. For (10,10,20,20), X must lie in [9,31).
            return pt.X >= Math.Min(childDrawRect.Left - 1, childDrawRect.Right + 1) &&
                pt.X < Math.Max(childDrawRect.Left - 1, childDrawRect.Right + 1) &&
                pt.Y >= Math.Min(childDrawRect.Top - 1, childDrawRect.Bottom + 1) &&
                pt.Y < Math.Max(childDrawRect.Top - 1, childDrawRect.Bottom + 1);
        }

        /// <summary>
        /// A selection sort that is O(n²) in the number of hits. It empties the list passed in, so
        /// callers must use the returned list. Distances are squared, from pt to each child's
        /// centre, and a tie keeps the earlier child.
        /// </summary>
        protected List<IsiImage> SortByDistanceFromCenter(List<IsiImage> list, Point pt, Rectangle parentRect)
        {
            //Prity hideous but it works...
            List<IsiImage> result = new List<IsiImage>();
            while (list.Count > 0)
            {
                Int32 minDist = int.MaxValue;
                IsiImage minChild = null;
                foreach (IsiImage child in list)
                {
                    // Child rectangles are rebuilt the same way as the first hit test, with no
                    // surface size, so the ordering matches the unrotated layout.
                    Rectangle childRect = child.GetDrawLocation(GetDrawLocation(parentRect, new Size(0, 0), false), new Size(0, 0), false);
                    Int32 midX = ((childRect.Left) + (childRect.Right)) / 2;
                    Int32 midY = ((childRect.Top) + (childRect.Bottom)) / 2;
                    Int32 dist = (pt.X - midX) * (pt.X - midX) + (pt.Y - midY) * (pt.Y - midY);
                    if (dist < minDist)
                    {
                        minDist = dist;
                        minChild = child;
                    }
                }
                result.Add(minChild);
                list.Remove(minChild);
            }
            return (result);
        }

        /// <summary>
        /// Also empties the list passed in. Each child scores the smallest distance from pt to any
        /// of its four edge coordinates; for a point (5,50) and a rectangle with left 0, right 100,
        /// top 40 and bottom 60, the score is min(5,95,10,10) = 5.
        /// </summary>
        protected List<IsiImage> SortByDistanceFromEdge(List<IsiImage> list, Point pt, Rectangle parentRect)
        {
            //Prity hideous but it works...
            List<IsiImage> result = new List<IsiImage>();
            while (list.Count > 0)
            {
                Int32 minDist = int.MaxValue;
                IsiImage minChild = null;
                foreach (IsiImage child in list)
                {
                    Rectangle childRect = child.GetDrawLocation(GetDrawLocation(parentRect, new Size(0, 0), false), new Size(0, 0), false);
                    int distL = Math.Abs(pt.X - childRect.Left);
                    int distR = Math.Abs(pt.X - childRect.Right);
                    int distT = Math.Abs(pt.Y - childRect.Top);
                    int distB = Math.Abs(pt.Y - childRect.Bottom);
                    int mindist = Math.Min(distL, distR);
                    mindist = Math.Min(mindist, distT);
                    mindist = Math.Min(mindist, distB);
                    if (mindist < minDist)
                    {
                        minDist = mindist;
                        minChild = child;
                    }
                }
                result.Add(minChild);
                list.Remove(minChild);
            }
            return (result);
        }

        /// <summary>
        /// Child types to skip while drawing. Kept as an array without duplicates, with a new array
        /// built on every change.
        /// </summary>
        private Type[] hideChildImageTypes = new Type[0];

        /// <summary>
        /// Exact type match only; compare IsChildOfHiddenType, which also matches subclasses.
        /// </summary>
        public bool IsChildTypeHidden(Type t)
        {
            bool hidden = false;
            foreach (Type hiddenType in hideChildImageTypes)
            {
                if (t == hiddenType)
                {
                    hidden = true;
                    break;
                }
            }
            return(hidden);
        }

        public bool IsChildOfHiddenType(IsiImage child)
        {
            bool hidden = false;
            Type t = child.GetType();
            foreach (Type hiddenType in hideChildImageTypes)
            {
                // Subclasses count as hidden too, so hiding a base marker type hides all of its
                // derived types.
                if (t == hiddenType || t.IsSubclassOf(hiddenType))
                {
                    hidden = true;
                    break;
                }
            }
            return (hidden);
        }

        public void HideChildrenOfType(Type t)
        {
            // Adding a type that is already present changes nothing and raises no event.
            if (!IsChildTypeHidden(t))
            {
                int newLen = hideChildImageTypes.Length + 1;
                Type[] newArr = new Type[newLen];
                for(int i = 0; i < newLen - 1; i++)
                {
                    newArr[i] = this.hideChildImageTypes[i];
                }
                newArr[newLen - 1] = t;
                hideChildImageTypes = newArr;
                RaiseImageChangedEvent();
            }
        }

        public void UnhideChildrenOfType(Type t)
        {
            if (IsChildTypeHidden(t))
            {
                // Because HideChildrenOfType never stores duplicates, exactly one entry is removed
                // and the new array is one shorter.
                int newLen = hideChildImageTypes.Length - 1;
                Type[] newArr = new Type[newLen];
                int newIndex = 0;
                for (int oldIndex = 0; oldIndex < hideChildImageTypes.Length; oldIndex++)
                {
                    if (t != hideChildImageTypes[oldIndex] && newIndex < newLen)
                    {
                        newArr[newIndex++] = hideChildImageTypes[oldIndex];
                    }
                }
                hideChildImageTypes = newArr;
                RaiseImageChangedEvent();
            }
        }

        /// <summary>
        /// Derived types override this to return an empty instance of their own type, which Clone
        /// then fills through CopyPropertiesTo.
        /// </summary>
        public virtual IsiImage NewTypeOfThis()
        {
            return( new IsiImage() );
        }

        public virtual void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
        {
            if (MainImage != null)
            {
                // The bitmap is cloned rather than shared, so disposing either image leaves the
                // other's bitmap intact.
                newImage.MainImage = (Image)(MainImage.Clone());
            }
            else
            {
                newImage.MainImage = null;
            }

            newImage.Location = Location;

            newImage.ShowChildImages = this.ShowChildImages;
            newImage.Visible = this.Visible;
            // Goes through the Angle setter, which also writes the presentation setting on
            // IImageInfo types and pushes the angle to newImage's current children.
            newImage.Angle = this.Angle;

            // Written straight to the field, bypassing the virtual ImageType setter.
            newImage.type = this.type;

            newImage.Reportable = this.Reportable;
            newImage.Exportable = this.Exportable;
            newImage.Editable = this.Editable;
            newImage.GraphAvailable = this.GraphAvailable;
            newImage.DataAvailable = this.DataAvailable;
            newImage.PhotoNotesAvailable = this.PhotoNotesAvailable;
            newImage.ImageInfoAvailable = this.ImageInfoAvailable;
            newImage.Copyable = this.Copyable;

            // new location for embedded files that may have moved within the file
            // only embedded markers have non -1 values for IndexInFile, so skip anything
            // that isn't a marker with a valid IndexInFile value
            foreach (IsiImage oldImage in ChildImages)
            {
                // Reads children already present on newImage, so this has to run before they are
                // cleared below. It writes back into this image's marker, taking IndexInFile from
                // the first new marker of the same name and exact type.
                Marker oldMarker = oldImage as Marker;
                if (oldMarker != null && oldMarker.IndexInFile != -1)
                {
                    foreach (IsiImage newChild in newImage.ChildImages)
                    {
                        Marker newMarker = newChild as Marker;
                        if (newMarker != null)
                        {
                            Type newType = newChild.GetType();
                            Type oldType = oldImage.GetType();
                            if (oldMarker.Name == newMarker.Name && newType == oldType)
                            {
                                oldMarker.IndexInFile = newMarker.IndexInFile;
                                break;
                            }
                        }
                    }
                }
            }

            // Children are then deep-cloned through the recursive Clone property, so the copy
            // shares no child objects with the original.
            newImage.ChildImages.Clear();
            foreach (IsiImage child in ChildImages)
            {
                newImage.ChildImages.Add(child.Clone);
            }

            // A fresh array, so later hiding or unhiding on either image doesn't affect the other.
            newImage.hideChildImageTypes = new Type[this.hideChildImageTypes.Length];
            int idx = 0;
            foreach (Type t in this.hideChildImageTypes)
            {
                newImage.hideChildImageTypes[idx++] = t;
            }
        }

        /// <summary>
        /// Gets the locations of all ISI images that compose this image, 
        /// or at least the ones that would draw within the rectangle they have.
        /// </summary>
        /// <returns>The composite location</returns>
        public Rectangle GetCompositeLocation(Rectangle parentRect)
        {
            // Uses the stored locations, since the surface size is zero. Only direct children are
            // included, each placed inside this image's rectangle.
            Rectangle rectResult = GetDrawLocation(parentRect, new Size(0, 0), false);

            Rectangle compositeRect = rectResult;
            foreach (IsiImage child in ChildImages)
            {
                Rectangle childRect = child.GetDrawLocation(rectResult, new Size(0, 0), false);
                compositeRect = Rectangle.Union(compositeRect, childRect);
            }

            return compositeRect;
        }

        /// <summary>
        /// Gets a System.Drawing.Bitmap containing this ISI image, 
        /// scaled to 320x240.
        /// </summary>
        public Bitmap GetCompositeBitmap()
        {
            // 320x240 is an upper bound; the overload below shrinks one side to keep the drawn
            // aspect ratio.
            return GetCompositeBitmap(new Size(320, 240));
        }

        /// <summary>
        /// Gets a System.Drawing.Bitmap containing this ISI image, 
        /// scaled by a zoom factor.
        /// </summary>
        /// <param name="zoom">The zoom factor</param>
        public Bitmap GetCompositeBitmap(int zoom)
        {
            // Scales the drawn size, so a 320x240 image at zoom 2 requests 640x480, and one
            // rotated to 90 degrees requests 480x640.
            return GetCompositeBitmap(new Size(DrawnSize.Width * zoom, DrawnSize.Height * zoom));
        }

        /// <summary>
        /// Gets a System.Drawing.Bitmap containing this ISI image, 
        /// fitted into a given size
        /// </summary>
        /// <param name="bmpSize">The requested size of the bitmap.  The aspect ratio of the image is kept.</param>
        /// <returns></returns>
        public virtual Bitmap GetCompositeBitmap(Size bmpSize)
        {
            //make sure the bitmap is the proper aspect ratio
            float bmpWidth = bmpSize.Width;
            float bmpHeight = bmpSize.Height;
            // Fits the requested box to the drawn aspect ratio. A 320x240 image in a 640x640 box
            // gives 640x480; a 240x320 image in a 400x400 box gives 300x400.
            float aspectRatio = (float)DrawnSize.Width / (float)DrawnSize.Height;
            if (aspectRatio >= 1)
            {
                bmpHeight = bmpWidth / aspectRatio;
            }
            else
            {
                bmpWidth = aspectRatio * bmpHeight;
            }
            Size correctBmpSize = new Size((int)bmpWidth, (int)bmpHeight);

            Bitmap compositeBmp = new Bitmap(correctBmpSize.Width, correctBmpSize.Height);
            using (Graphics g = Graphics.FromImage(compositeBmp))
            {
                Rectangle rect = new Rectangle(new Point(0, 0), correctBmpSize);
                // Clipping to the bitmap keeps children that extend past the image from drawing
                // outside it.
                g.Clip = new Region(rect);

                // Resize the image to the bitmap
                float x = rect.Width / 2F;
                float y = rect.Height / 2F;
                try
                {
                    // Rotates the whole drawing about the bitmap's centre before Draw runs.
                    g.TranslateTransform(x, y);
                    g.RotateTransform(Angle);
                    g.TranslateTransform(-x, -y);
                    // forPrinting is true and the surface size is the bitmap size, so derived
                    // GetLocation overrides lay out for this output.
                    Draw(g, rect, correctBmpSize, true, angle, null);
                }
                catch
                {
                }
            }

            // The caller owns the returned bitmap. If drawing throws, the exception is swallowed
            // and a bitmap with whatever was drawn so far is still returned.
            return compositeBmp;
        }

        /// <summary>
        /// Determines whether the given image is considered a radiometric image.
        /// </summary>
        /// <returns></returns>
        public static bool IsRadiometric(IsiImage image)
        {
            // Images that don't implement IRadiometric are never radiometric. For those that do,
            // each branch below sets true, including when LoadableObject is null.
            bool isRadiometric = false;
            IRadiometric rad = image as IRadiometric;
            if (rad != null)
            {
                if (image.LoadableObject != null && ImageTypes.Radar == image.LoadableObject.ImageType)
                {
                    isRadiometric = true;
                }
                else
                {
                    IRImage_Implementation icr = image.LoadableObject as IRImage_Implementation;
                    if (icr != null)
                    {
                        isRadiometric = true;
                    }
                    else
                    {
                        isRadiometric = true; // ICR lab sets the LoadableObject to null. We need to return true in this case.
                    }
                }
            }
            return(isRadiometric);
        }

        public static bool HasPalette(IsiImage image)
        {
            // True when either palette interface is implemented.
            return ((image is ISimplePalette) || (image is IRadiometricPalette));
        }

        public static bool HasImageInfo(IsiImage image)
        {
            return (image is IImageInfo);
        }

        public static IImageInfo GetImageInfo(IsiImage image)
        {
            return image as IImageInfo;
        }

        public static bool HasControlImage(IsiImage image)
        {
            return (image is IFusion);
        }

        public virtual bool SupportsControlImage
        {
            // Fusion-capable types report a control image; derived types may override.
            get { return (this is IFusion); }
        }

        public virtual bool Supports3DGraph
        {
            get { return false; }
        }

        public static bool PixelFieldIsExportable(IsiImage image)
        {
            // An explicit ICapabilities answer wins; otherwise any radiometric type counts as
            // exportable.
            ICapabilities capabilities = image as ICapabilities;
            if (capabilities != null)
            {
                return capabilities.PixelFieldIsExportable;
            }
            return (image is IRadiometric);
        }

        protected static string LocalizedCenterPoint
        {
            // Localized display names, looked up by key each time they are read.
            get { return LanguageLookup.GetString("CENTERPOINT"); }
        }
        protected static string LocalizedCenterBox
        {
            get { return LanguageLookup.GetString("CENTERBOX"); }
        }
        protected static string LocalizedHot
        {
            get { return LanguageLookup.GetString("HOT"); }
        }
        protected static string LocalizedCold
        {
            get { return LanguageLookup.GetString("COLD"); }
        }

        public void RotateImageTo(float rotateToAngle)
        {
            float angle1 = this.Angle;
            float angle2 = rotateToAngle;
            // The Angle setter raises no event itself, so this method raises IsiImageChanged, and
            // only when the angle read before the set differs from the target.
            this.Angle = angle2;
            if (angle1 != angle2)
            {
                RaiseImageChangedEvent();
            }
        }

        protected void RaiseImageChangedEvent()
        {
            // With no subscribers nothing happens. Each handler receives this image and empty
            // event arguments.
            if (IsiImageChanged != null)
            {
                IsiImageChanged(this, new EventArgs());
            }
        }

        public virtual IMAGE_SHARPENING_MODE ImageSharpeningMode
        {
            // The base class reports hardware sharpening, no support for other modes and no
            // settings; its setters ignore the value.
            get { return IMAGE_SHARPENING_MODE.MODE_HARDWARE; }
            set {}
        }

        public virtual bool IsImageSharpeningModeSupported
        {
            get { return false; }
        }

        public virtual string ImageSharpeningModeSettings
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Re-entry guard for the presentation-setting write in the Angle setter.
        /// </summary>
        private bool _setAngleInProgress;
    }

    /// <summary>
    /// Pairs a location relative to the parent, as fractions of its size, with an absolute pixel
    /// rectangle. GetDrawLocation reads only LocationRel.
    /// </summary>
    public struct IsiImageLocation
    {
        public Rectangle LocationAbs;
        public RectangleF LocationRel;
        public IsiImageLocation(RectangleF location, int left, int top, int right, int bottom)
        {
            LocationRel = new RectangleF(location.Location, location.Size);
            // Builds the absolute rectangle from edge coordinates: left 10, top 20, right 110 and
            // bottom 70 give (10,20,100,50).
            LocationAbs = new Rectangle(left, top, right - left, bottom - top);
        }
        public IsiImageLocation(RectangleF locationRel, Rectangle locationAbs)
        {
            LocationRel = new RectangleF(locationRel.Location, locationRel.Size);
            LocationAbs = new Rectangle(locationAbs.Location, locationAbs.Size);
        }
        public IsiImageLocation(RectangleF locationRel, RectangleF locationAbs)
        {
            LocationRel = new RectangleF(locationRel.Location, locationRel.Size);
            // Float coordinates are truncated toward zero, so 10.7 becomes 10.
            LocationAbs = new Rectangle(new Point((int)locationAbs.Location.X, (int)locationAbs.Location.Y), 
                new System.Drawing.Size((int)locationAbs.Size.Width, (int)locationAbs.Size.Height));
        }
    }
}
