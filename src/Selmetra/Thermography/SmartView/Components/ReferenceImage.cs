/*
 * Wraps reference images of three kinds: an embedded reference image of a parent infrared image
 * picked by index, an image file on disk, and the visible-light image of a parent fusion object. A
 * shared base holds the label, the description and a change event, and writes or reads a
 * Description child element. Each subclass adds its own element or marker attribute, and a static
 * CanDeserialize test picks the kind that fits a node. IsiImage getters load lazily through
 * ImageLoader, cache the result and fall back to a ReferenceImageNotFound placeholder. Static
 * helpers in the fusion class write three lists of reference images to one XML string and rebuild
 * lists from it, restoring only nodes that carry a FileName element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Drawing;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{

    /// <summary>
    /// Base class for reference images that are not permanent (in the flir image file), not
    /// from fusion, and not embedded images.
    /// </summary>
    public abstract class ReferenceImageBase : IReferenceImage
    {
        /// <summary>
        /// Element name used by both Serialize and Deserialize, so the written and read
        /// descriptions stay matched.
        /// </summary>
        private const string descriptionNodeName = "Description";

        /// <summary>
        /// Raised through FireReferenceImageChangedEvent; in this class only the Description setter
        /// fires it, so changing Label notifies nobody.
        /// </summary>
        public event EventHandler ReferenceImageChanged;

        private string description = String.Empty;
        
        /// <summary>
        /// Cached loaded image shared with subclasses; null means not loaded yet, and their
        /// IsiImage getters fill it on first access.
        /// </summary>
        protected IsiImage image;
        /// <summary>
        /// Display label; subclasses build it either from the translated REFERENCE string plus an
        /// index or from a file name.
        /// </summary>
        protected string _label = String.Empty;

        /// <summary>
        /// Every override shown here returns either a loaded image or a placeholder, never null.
        /// </summary>
        public abstract IsiImage IsiImage { get; }
        public abstract bool Permanent { get; }

        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                // Fires on every assignment, including the one made by Deserialize, even when the
                // new text equals the old.
                FireReferenceImageChangedEvent();
            }
        }

        /// <summary>
        /// A null node writes nothing. The node and doc must belong together, because
        /// XmlNode.AppendChild rejects a child created by a different XmlDocument.
        /// </summary>
        public virtual void Serialize(XmlDocument doc, XmlNode referenceImageNode)
        {
            if (referenceImageNode != null)
            {
                XmlNode descriptionNode = doc.CreateNode(XmlNodeType.Element, descriptionNodeName, String.Empty);
                descriptionNode.InnerText = Description;
                referenceImageNode.AppendChild(descriptionNode);
            }
        }

        /// <summary>
        /// Only rejects a null node; each subclass hides this static method with its own version
        /// that also looks for its marker.
        /// </summary>
        public static bool CanDeserialize(XmlNode referenceImageNode)
        {
            return (referenceImageNode != null);
        }

        /// <summary>
        /// The node must not be null, since SelectSingleNode is called on it directly; a missing
        /// Description element leaves the current description unchanged and fires no event.
        /// </summary>
        public virtual void Deserialize(XmlNode referenceImageNode)
        {
            XmlNode descriptionNode = referenceImageNode.SelectSingleNode(descriptionNodeName);
            if (descriptionNode != null)
            {
                Description = descriptionNode.InnerText;
            }
        }
        
        /// <summary>
        /// Listeners receive this instance and an empty EventArgs; with no subscribers nothing
        /// happens.
        /// </summary>
        protected void FireReferenceImageChangedEvent()
        {
            if (ReferenceImageChanged != null)
            {
                ReferenceImageChanged(this, new EventArgs());
            }
        }
    }


    /// <summary>
    /// Reference image from image file.  Reference image could be permanent (in the flir image file)
    /// or not.
    /// </summary>
    public class ReferenceImageFromImage : ReferenceImageBase, IDisposable
    {

        /// <summary>
        /// Keeps instances from being created without an image source.
        /// </summary>
        private ReferenceImageFromImage()
        {
        }

        /// <summary>
        /// The label joins the translated REFERENCE string and the index, so index 2 gives that
        /// string followed by "_2". The image is loaded right away rather than on first IsiImage
        /// access.
        /// </summary>
        public ReferenceImageFromImage(Image img, int index, bool permanent)
        {
            _srcImg = img;
            _srcImgIndex = index;
            _permanent = permanent;
            string refString = LanguageLookup.GetString("REFERENCE");
            _label = refString + "_" + _srcImgIndex.ToString();
            image = ImageLoader.LoadImage(_srcImg, null, true);
        }

        /// <summary>
        /// Reads the description and index from the node first, then fetches the embedded reference
        /// image with that index from list 0 of the parent. Exceptions from Deserialize are
        /// swallowed, so a bad index element leaves the index at its default of 0.
        /// </summary>
        public ReferenceImageFromImage(IRImg parentImage, XmlNode referenceImageNode, bool permanent)
        {
            IRImg srcImg = parentImage;
            if (srcImg != null)
            {
                try 
                {
                    Deserialize(referenceImageNode);
                }
                catch
                {
                }

                Image newImage = null;
                ReferenceImages refImages = srcImg.ReferenceImagesList;

                // Stays 0 when the parent has no reference image list, which makes the guard below
                // fail for every index.
                int refCount = 0;
                if (refImages != null)
                {
                    refCount = refImages.GetReferenceImageCount(0);
                }

                // Bounds check on the stored index: with 2 embedded images, indexes 0 and 1 are
                // fetched and index 2 is skipped.
                if (refCount > _srcImgIndex)
                {
                    ReferenceImage refImage = refImages.GetReferenceImageByIndex(0, _srcImgIndex);
                    if (refImage != null)
                    {
                        newImage = refImage.GetImage();
                    }
                }

                // When no image was found, the source, the permanent flag and the label keep their
                // defaults; the permanent argument is applied only on success.
                if (newImage != null)
                {
                    _srcImg = newImage;
                    _permanent = permanent;
                    image = ImageLoader.LoadImage(_srcImg, null, true);
                    string refString = LanguageLookup.GetString("REFERENCE");
                    _label = refString + "_" + _srcImgIndex.ToString();
                }
            }
        }

        
        /// <summary>
        /// Finalizer releases ImageLoader's hold on the source image when one was ever set and
        /// drops the cached image.
        /// </summary>
        ~ReferenceImageFromImage()
        {
            if (_srcImg != null)
            {
                ImageLoader.UnloadImage(_srcImg);
                image = null;
            }
        }

        
        /// <summary>
        /// Looks up the loader cache using this class's Filename value and, if an entry is there,
        /// unloads it and disposes it when it implements IDisposable; this instance's own fields
        /// are left untouched.
        /// </summary>
        public virtual void Dispose()
        {
            // this is a sleazy way to get this object to go away (in terms of resources, not distruction) if 
            // it is still in the cache.  
            object temp = ImageLoader.Cache.Peek(Filename);
            if (temp != null)
            {
                ImageLoader.UnloadImage(temp);
                IDisposable disposable = temp as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Loading is retried on each access while image is null, and load exceptions are
        /// swallowed. Once the placeholder is stored, image is no longer null, so later calls keep
        /// returning the placeholder instead of retrying.
        /// </summary>
        public override IsiImage IsiImage
        {
            get
            {
                if (image == null)
                {
                    try
                    {
                        image = ImageLoader.LoadImage(_srcImg, null, true);
                    }
                    catch
                    {
                    }
                }

                if (image == null)
                {
                    image = new ReferenceImageNotFound();
                }
 
                return image;
            }
        }

        /// <summary>
        /// Filename of the image from which this reference image was loaded.
        /// </summary>
        public string Filename
        {
            // Return this empty string for images being counted is appropriate.
            // This type of reference image does not need such a counting mechanism
            // since it can be delete by hand when the filename property is changed.
            // 
            get
            {
                // This getter returns the same constant for every instance, whatever the source
                // image is.
                return String.Empty;
            }
        }

        public override bool Permanent
        {
            get
            {
                return _permanent;
            }
        }
        
        /// <summary>
        /// Adds a valueless marker attribute and an EmbeddedImageIndex element after the
        /// description, giving for index 3 something like &lt;node
        /// FusionVisibleReference_Internal=""&gt;&lt;Description&gt;...&lt;/Description&gt;&lt;EmbeddedImageIndex&gt;3&lt;/EmbeddedImageIndex&gt;&lt;/node&gt;.
        /// </summary>
        public override void Serialize(System.Xml.XmlDocument doc, System.Xml.XmlNode referenceImageNode)
        {
            base.Serialize(doc, referenceImageNode);
            if (referenceImageNode != null)
            {
                XmlAttribute attr = doc.CreateAttribute(fusionAttributeName);
                referenceImageNode.Attributes.Append(attr);

                XmlNode indexNode = doc.CreateNode(XmlNodeType.Element, imageIndexNodeName, String.Empty);
                indexNode.InnerText = this._srcImgIndex.ToString();
                referenceImageNode.AppendChild(indexNode);
            }
        }

        /// <summary>
        /// True only for a non-null node carrying the marker attribute; the index element itself is
        /// not checked here.
        /// </summary>
        public static bool CanDeserialize(XmlNode referenceImageNode)
        {
            bool canDeserialize = false;

            if (ReferenceImageBase.CanDeserialize(referenceImageNode))
            {
                canDeserialize = (referenceImageNode.Attributes[fusionAttributeName] != null);
            }

            return canDeserialize;
        }

        /// <summary>
        /// Int32.Parse throws on text such as "abc" or a number past Int32 range; the catch then
        /// keeps the previous index and label. On success the label is rebuilt from the new index.
        /// </summary>
        public override void Deserialize(XmlNode referenceImageNode)
        {
            base.Deserialize(referenceImageNode);
            if (referenceImageNode != null)
            {
                XmlNode indexNode = referenceImageNode.SelectSingleNode(imageIndexNodeName);
                if (indexNode != null)
                {
                    try
                    {
                        _srcImgIndex = Int32.Parse(indexNode.InnerText);
                        string refString = LanguageLookup.GetString("REFERENCE");
                        _label = refString + "_" + _srcImgIndex.ToString();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Attribute names are matched exactly, so this marker and the fusion class's
        /// FusionVisibleReference marker are told apart by their CanDeserialize tests.
        /// </summary>
        private const string fusionAttributeName = "FusionVisibleReference_Internal";
        private const string imageIndexNodeName = "EmbeddedImageIndex";
        /// <summary>
        /// Source image handed to ImageLoader; the finalizer unloads it.
        /// </summary>
        private Image _srcImg;
        private int _srcImgIndex;
        private bool _permanent;
    }


    /// <summary>
    /// Reference image from image file.
    /// </summary>
    public class ReferenceImageFromFile : ReferenceImageBase, IDisposable
    {
        /// <summary>
        /// Child element holding the path; also the marker tested by this class's CanDeserialize.
        /// </summary>
        private const string fileNameNodeName = "FileName";
        private string fileName;

        /// <summary>
        /// Keeps instances from being created without going through the path constructor.
        /// </summary>
        private ReferenceImageFromFile()
        {
        }

        /// <summary>
        /// The label becomes the name part of the path, so "C:\\data\\ref.jpg" gives "ref.jpg". A
        /// path FileInfo rejects throws into the catch and leaves the label empty; a null or empty
        /// path skips this step entirely.
        /// </summary>
        public ReferenceImageFromFile(string initFileName)
        {
            fileName = initFileName;
            if (!String.IsNullOrEmpty(fileName))
            {
                try
                {
                    FileInfo fi = new FileInfo(fileName);
                    if (fi != null)
                    {
                        Label = fi.Name;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finalizer hands the work to Dispose, so the same cleanup runs whether the object is
        /// disposed explicitly or collected.
        /// </summary>
        ~ReferenceImageFromFile()
        {
            Dispose();
        }

        
        /// <summary>
        /// Unloads the cache entry keyed by the file name when one exists, then clears the path,
        /// the cached image and the label.
        /// </summary>
        public virtual void Dispose()
        {
            // this is a sleazy way to get this object to go away (in terms of resources, not distruction) if 
            // it is still in the cache.  
            object temp = ImageLoader.Cache.Peek(Filename);
            if (temp != null)
            {
                ImageLoader.UnloadImage(Filename);
            }
            fileName = null;
            image = null;
            _label = null;
        }
        
        /// <summary>
        /// Same lazy pattern as the embedded kind, keyed by the file path; a missing or unreadable
        /// file ends in the placeholder, which is then cached.
        /// </summary>
        public override IsiImage IsiImage
        {
            get
            {
                if (image == null)
                {
                    try
                    {
                        image = ImageLoader.LoadImage(fileName, null, true);
                    }
                    catch
                    {
                    }
                }

                if (image == null)
                {
                    image = new ReferenceImageNotFound();
                }

                return image;
            }
        }

        /// <summary>
        /// Filename of the image from which this reference image was loaded.
        /// </summary>
        public string Filename
        {
            get
            {
                return fileName;
            }
        }

        /// <summary>
        /// File-based images are never stored in the image file, so this is always false.
        /// </summary>
        public override bool Permanent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the full path as given, not just the name shown in the label.
        /// </summary>
        public override void Serialize(System.Xml.XmlDocument doc, System.Xml.XmlNode referenceImageNode)
        {
            base.Serialize(doc, referenceImageNode);
            if (referenceImageNode != null)
            {
                XmlNode filenameNode = doc.CreateNode(XmlNodeType.Element, fileNameNodeName, String.Empty);
                filenameNode.InnerText = this.fileName;
                referenceImageNode.AppendChild(filenameNode);
            }
        }

        /// <summary>
        /// Requires a non-null node with a FileName child element; the element's text is not
        /// checked.
        /// </summary>
        public static bool CanDeserialize(XmlNode referenceImageNode)
        {
            bool canDeserialize = false;

            if (ReferenceImageBase.CanDeserialize(referenceImageNode))
            {
                if (referenceImageNode != null)
                {
                    canDeserialize = (referenceImageNode.SelectSingleNode(fileNameNodeName) != null);
                }
            }

            return canDeserialize;
        }

        /// <summary>
        /// The label is first set to the full path text and then narrowed to its name part; if
        /// FileInfo throws, the full text remains as the label.
        /// </summary>
        public override void Deserialize(XmlNode referenceImageNode)
        {
            base.Deserialize(referenceImageNode);
            if (referenceImageNode != null)
            {
                XmlNode filenameNode = referenceImageNode.SelectSingleNode(fileNameNodeName);
                if (filenameNode != null)
                {
                    fileName = filenameNode.InnerText;
                    _label = fileName;
                    if (fileName != null)
                    {
                        try
                        {
                            FileInfo fi = new FileInfo(fileName);
                            if (fi != null)
                            {
                                _label = fi.Name;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Reference image from fusion.
    /// </summary>
    public class ReferenceImageFromFusion : ReferenceImageBase, IFusion
    {
        /// <summary>
        /// Valueless marker attribute written by Serialize and tested by CanDeserialize.
        /// </summary>
        private const string fusionAttributeName = "FusionVisibleReference";

        public event EventHandler AlphaLevelChanged;
        public event EventHandler DisplayModeChanged;

        /// <summary>
        /// Supplies the visible image and receives every IFusion call; IsiImage checks it for null,
        /// the IFusion members use it directly.
        /// </summary>
        private IFusion parentFusion;

        private ReferenceImageFromFusion()
        {
        }

        /// <summary>
        /// Label comes from a fixed translation key rather than an index or file name.
        /// </summary>
        public ReferenceImageFromFusion(IFusion initParentFusion)
        {
            parentFusion = initParentFusion;
            _label = LanguageLookup.GetString("IR_FUSION_LIGHT_REFERENCE_IMAGE");
        }


        /// <summary>
        /// Finalizer unloads the generated image through ImageLoader when one was built.
        /// </summary>
        ~ReferenceImageFromFusion()
        {
            if (image != null)
            {
                ImageLoader.UnloadImage(image);
                image = null;
            }
        }
        
        /// <summary>
        /// Builds the image once: a new IsiImage whose MainImage is the parent's visible-light
        /// image at index 0, complete crop, with a Size of (-1, -1) passed as the requested size.
        /// Without a parent the placeholder is cached instead.
        /// </summary>
        public override IsiImage IsiImage
        {
            get
            {
                if ((image == null) && (parentFusion != null))
                {
                    image = new IsiImage();
                    Size size = new Size(-1, -1);
                    image.MainImage = parentFusion.GetVisibleLightImage(size, CropSize.Complete, 0);
                }

                if (image == null)
                {
                    image = new ReferenceImageNotFound();
                }

                return image;
            }
        }

        /// <summary>
        /// Always true for this kind, unlike file-based images.
        /// </summary>
        public override bool Permanent
        {
            get
            {
                return true;
            }
        }

        #region IFusion Members

        /// <summary>
        /// Reads forward to the parent while assignments are discarded, so the alpha cannot be
        /// changed through this object.
        /// </summary>
        int IFusion.Alpha
        {
            get
            {
                return parentFusion.Alpha;
            }
            set
            {
            }
        }

        int IFusion.FullInfraredAlpha
        {
            get { return parentFusion.FullInfraredAlpha; }
        }

        int IFusion.FullVisibleAlpha
        {
            get { return parentFusion.FullVisibleAlpha; }
        }
        
        FusionDisplayMode IFusion.DisplayMode
        {
            get
            {
                return parentFusion.DisplayMode;
            }
            set
            {
            }
        }

        /// <summary>
        /// Assignments are discarded, so a shift applied through IFusion.ImageOffset, as
        /// ParallaxAdjustmentCtrl.ShiftImageBy does, leaves the parent's offset as it was.
        /// </summary>
        Point IFusion.ImageOffset
        {
            get
            {
                return parentFusion.ImageOffset;
            }
            set
            {
            }
        }

        /// <summary>
        /// Delta for one step comes from the parent, so step sizes match those of the parent
        /// fusion.
        /// </summary>
        public Point GetImageOffsetDelta(FusionAdjustmentDirection direction)
        {
            return parentFusion.GetImageOffsetDelta(direction);
        }

        /// <summary>
        /// Unlike the offset setter, a reset does reach the parent and changes its offset.
        /// </summary>
        void IFusion.ResetImageOffset()
        {
            parentFusion.ResetImageOffset();
        }

        Rectangle IFusion.ImageOffsetLimits
        {
            get
            {
                return parentFusion.ImageOffsetLimits;
            }
        }

        TemperatureAlarm IFusion.ColorAlarm
        {
            get
            {
                return parentFusion.ColorAlarm;
            }
        }

        TemperatureRange IFusion.AlarmLimits
        {
            get
            {
                return parentFusion.AlarmLimits;
            }
        }
 
        Image IFusion.GetViewSettingsImage()
        {
            return parentFusion.GetViewSettingsImage();
        }

        Image IFusion.GetViewSettingsImage(Size size)
        {
            return parentFusion.GetViewSettingsImage(size);
        }

        Image IFusion.GetInfraredImage()
        {
            return parentFusion.GetInfraredImage();
        }

        int IFusion.GetVLReferenceImageCount()
        {
            return parentFusion.GetVLReferenceImageCount();
        }

        Image IFusion.GetVisibleLightImage(Size requestedSize, CropSize cropping, int index)
        {
            return parentFusion.GetVisibleLightImage(requestedSize, cropping, index);
        }
        #endregion

        /// <summary>
        /// Writes only the description and the marker attribute; nothing identifying the parent
        /// fusion goes into the XML.
        /// </summary>
        public override void Serialize(System.Xml.XmlDocument doc, System.Xml.XmlNode referenceImageNode)
        {
            base.Serialize(doc, referenceImageNode);
            if (referenceImageNode != null)
            {
                XmlAttribute attr = doc.CreateAttribute(fusionAttributeName);
                referenceImageNode.Attributes.Append(attr);
            }
        }

        /// <summary>
        /// True only for a non-null node carrying this class's marker attribute.
        /// </summary>
        public static bool CanDeserialize(XmlNode referenceImageNode)
        {
            bool canDeserialize = false;

            if (ReferenceImageBase.CanDeserialize(referenceImageNode))
            {
                canDeserialize = (referenceImageNode.Attributes[fusionAttributeName] != null);
            }

            return canDeserialize;
        }

        /// <summary>
        /// Only nodes with a FileName child become objects, built with an empty path and then
        /// filled by Deserialize; any other node, including fusion or embedded ones, gives null.
        /// </summary>
        private static IReferenceImage CreateReferenceImage(XmlNode referenceImageNode)
        {
            IReferenceImage referenceImage = null;

            if (ReferenceImageFromFile.CanDeserialize(referenceImageNode))
            {
                ReferenceImageFromFile fileReferenceImage = new ReferenceImageFromFile(String.Empty);
                fileReferenceImage.Deserialize(referenceImageNode);
                referenceImage = fileReferenceImage;
            }
            
            return referenceImage;
        }

        /// <summary>
        /// The element is created before the null check, but for a null image it is never appended,
        /// so nothing is written for it.
        /// </summary>
        private static void serializeImageList(ref XmlDocument doc, XmlNode rootNode, string referenceNodeName, IReferenceImage im)
        {
            XmlNode imageNode = doc.CreateNode(XmlNodeType.Element, referenceNodeName, String.Empty);
            if (im != null)
            {
                im.Serialize(doc, imageNode);
                rootNode.AppendChild(imageNode);
            }
        }

        /// <summary>
        /// Infrared images are written under referenceImageNodeNames[1], visible under [2] and
        /// others under [0], so the array needs at least three names. Returns the document's
        /// InnerXml, which carries no XML declaration since none is added.
        /// </summary>
        public static string GetReferenceImagesXml(
            string referenceImagesRootNodeName,
            string[] referenceImageNodeNames,
            List<IReferenceImage> infraredReferenceImages,
            List<IReferenceImage> visibleReferenceImages,
            List<IReferenceImage> otherReferenceImages)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, referenceImagesRootNodeName, String.Empty);
            doc.AppendChild(rootNode);


            foreach (IReferenceImage im in infraredReferenceImages)
            {
                serializeImageList(ref doc, rootNode, referenceImageNodeNames[1], im);
            }

            foreach (IReferenceImage im in visibleReferenceImages)
            {
                serializeImageList(ref doc, rootNode, referenceImageNodeNames[2], im);
            }

            foreach (IReferenceImage im in otherReferenceImages)
            {
                serializeImageList(ref doc, rootNode, referenceImageNodeNames[0], im);
            }

            return doc.InnerXml;

        }

        /// <summary>
        /// All three lists are reset to null first, so empty XML or XML with no matching nodes
        /// yields three nulls. As soon as any name matches, all three lists are created. LoadXml
        /// throws XmlException on malformed text.
        /// </summary>
        static internal void LoadReferenceImagesFromXml(
            string referenceImagesRootNodeName,
            string[] referenceImageNodeNames,
            string referenceImagesXml, 
            ref List<IReferenceImage> infraredReferenceImages, 
            ref List<IReferenceImage> visibleReferenceImages, 
            ref List<IReferenceImage> otherReferenceImages)
        {
            infraredReferenceImages = null;
            visibleReferenceImages = null;
            otherReferenceImages = null;

            if (!String.IsNullOrEmpty(referenceImagesXml))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(referenceImagesXml);

                // Index 0 reads the "other" nodes, 1 the infrared ones and 2 the visible ones,
                // mirroring the name order used by GetReferenceImagesXml.
                for (int imListIdx = 0; imListIdx < 3; imListIdx++)
                {
                    // With root "Refs" and name "Ir" this gives the absolute path "/Refs/Ir", so
                    // only direct children of the root element match.
                    string nodePath = @"/" + referenceImagesRootNodeName + "/" + referenceImageNodeNames[imListIdx];
                    XmlNodeList imageNodeList = doc.SelectNodes(nodePath);

                    if (imageNodeList != null && imageNodeList.Count > 0)
                    {
                        if (infraredReferenceImages == null)
                        {
                            infraredReferenceImages = new List<IReferenceImage>();
                        }
                        if (visibleReferenceImages == null)
                        {
                            visibleReferenceImages = new List<IReferenceImage>();
                        }
                        if (otherReferenceImages == null)
                        {
                            otherReferenceImages = new List<IReferenceImage>();
                        }

                        foreach (XmlNode refImageNode in imageNodeList)
                        {
                            // Every node goes through the file-based factory, so nodes without a
                            // FileName element come back as null.
                            IReferenceImage refImage = ReferenceImageFromFusion.CreateReferenceImage(refImageNode);
                            switch (imListIdx)
                            {
                                // Entries under the "other" name are sorted by the loaded image's
                                // type, so reading IsiImage here loads each image or produces its
                                // placeholder. Null entries are skipped in this case only.
                                case 0:
                                    if (refImage != null)
                                    {
                                        if (refImage.IsiImage is IInfraredImage)
                                        {
                                            infraredReferenceImages.Add(refImage);
                                        }
                                        else if (!(refImage.IsiImage is IInfraredImage))
                                        {
                                            visibleReferenceImages.Add(refImage);
                                        }
                                        else
                                        {
                                            otherReferenceImages.Add(refImage);
                                        }
                                    }
                                    break;

                                // Entries are added without a null check, so these lists can hold
                                // null for nodes lacking a FileName element.
                                case 1:
                                    infraredReferenceImages.Add(refImage);
                                    break;

                                case 2:
                                    visibleReferenceImages.Add(refImage);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always true for this kind.
        /// </summary>
        public bool SupportsFusion { get { return true; }}

    }

    /// <summary>
    /// Placeholder image used when the requested image is not found.
    /// </summary>
    class ReferenceImageNotFound : IsiImage
    {
        /// <summary>
        /// Each read builds a new bitmap from the system error icon, so callers get a separate
        /// Bitmap every time.
        /// </summary>
        public override Image MainImage
        {
            get
            {
                return SystemIcons.Error.ToBitmap();
            }
        }
    }

}
