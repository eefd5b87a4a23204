using System.Drawing;
using System.Xml.Serialization;

namespace CalteZa.Gde
{
    /************************************************************************************
     *                        STRUCTURE COMPONENT IMAGES                                *
     ************************************************************************************/

    /* StructureImage represents a component entered in the viewport and displayed.  	   
     * It contains members that together describe the bitmap, position, size
     *
     * bitmapImage  -- converted string representation of a System.Bitmap
     * bounds -------- Drawing.RectangleF object with position of image and dimensions
     *
     */

    public class StructureImage
    {
        private string bitmapImage;
        private RectangleF bounds;

        public StructureImage() { }

        [XmlElement("image")]
        public string BitmapImage
        {
            get { return bitmapImage; }
            set { bitmapImage = value; }
        }

        /// <summary>
        /// RectangleF serializes through its public X, Y, Width and Height.
        /// </summary>
        [XmlElement("bounds", typeof(RectangleF))]
        public RectangleF Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }
    }
}
