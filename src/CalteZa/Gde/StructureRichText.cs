/*
 * Holds the saved state of a rich-text item for XML serialization: formatted RTF next to its plain
 * text, placement, size, colours, border settings and a name. Each property only stores and
 * returns its backing field, with no checks, so XmlSerializer fills and reads it through the
 * public accessors under the element names given.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace CalteZa.Gde
{
    public class StructureRichText
    {
        private string rtf;

        [XmlElement("rtf")]
        public string Rtf
        {
            set { rtf = value; }
            get { return rtf; }
        }

        private string text;

        [XmlElement("text")]
        public string Text
        {
            set { text = value; }
            get { return text; }
        }

        /// <summary>
        /// RectangleF is a struct, so an item never given bounds keeps an all-zero rectangle rather
        /// than null.
        /// </summary>
        private RectangleF bounds;

        [XmlElement("bounds", typeof(RectangleF))]
        public RectangleF Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }

        /// <summary>
        /// Colours are kept as strings rather than Color, so parsing them is left to the caller.
        /// </summary>
        private string backgroundColor;

        [XmlElement("background_color")]
        public string BackgroundColor
        {
            set { backgroundColor = value; }
            get { return backgroundColor; }
        }

        private SizeF size;

        [XmlElement("size", typeof(SizeF))]
        public SizeF Size
        {
            get { return size; }
            set { size = value; }
        }

        private string borderColor;

        [XmlElement("border_color")]
        public string BorderColor
        {
            set { borderColor = value; }
            get { return borderColor; }
        }

        /// <summary>
        /// No range check is made; zero or negative widths are stored as given.
        /// </summary>
        private int borderWidth;

        [XmlElement("border_width")]
        public int BorderWidth
        {
            set { borderWidth = value; }
            get { return borderWidth; }
        }

        /// <summary>
        /// Kept apart from BorderWidth, so a width survives while the border is hidden.
        /// </summary>
        private bool showBorder;

        [XmlElement("show_border")]
        public bool ShowBorder
        {
            set { showBorder = value; }
            get { return showBorder; }
        }

        private string name;

        [XmlElement("name")]
        public string Name
        {
            set { name = value; }
            get { return name; }
        }
    }
}
