/*
 * Holds one drawn connection between two symbols for XML save and load: the symbol and port at
 * each end, the bend points, the line color and width, and four drawing flags. Every member is a
 * plain field behind a get/set pair with no checks, so the serializer can set and read them in any
 * order and every value is kept exactly as given.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace CalteZa.Gde
{
    /************************************************************************************
     *                        STRUCTURE COMPONENT LINKS/CONNECTIONS                     *
     ************************************************************************************/

    /* StructureLink represents a link component entered in the viewport and displayed.
     * 
     * <link>
     *  <from_symbol>$blah</from_symbol>
     *  <to_symbol>$foo</to_symbol>
     *  <from_port>out</from_port>
     *  <to_port>in</to_port>
     *  <points>0x1.0p2, 0x1.0p4</points>
     *  <line_color>Black</line_color>
     *  <line_width type="float">0x1.0p4</line_width>
     *  <draw_start_port>false</draw_start_port>
     *  <draw_end_port>false</draw_end_port>
     *  <draw_start_symbol>true</draw_start_symbol>
     *  <draw_end_symbol>true</draw_end_symbol>
     * </link>
     *
     */
    [Serializable, XmlRoot("link")]
    public class StructureLink
    {
        /// <summary>
        /// The symbol names at the two ends are plain text, and nothing here checks that a symbol
        /// with that name exists.
        /// </summary>
        private string fromSymbol;
        private string toSymbol;
        private string fromPort;
        private string toPort;
        /// <summary>
        /// The four draw flags are strings rather than bools, so text such as "true" or "false" is
        /// stored and written back as-is without being parsed, and a null flag is left out of the
        /// XML.
        /// </summary>
        private string drawStartPort;
        private string drawEndPort;
        private string drawStartSymbol;
        private string drawEndSymbol;
        private PointF[] points;
        private string lineColor;
        private float lineWidth;

        /// <summary>
        /// Nothing is set here, so the strings and the point array start null and the width starts
        /// at 0.
        /// </summary>
        public StructureLink() { }

        [XmlElement("from_symbol")]
        public string FromSymbol
        {
            get { return fromSymbol; }
            set { fromSymbol = value; }
        }

        [XmlElement("to_symbol")]
        public string ToSymbol
        {
            get { return toSymbol; }
            set { toSymbol = value; }
        }

        [XmlElement("from_port")]
        public string FromPort
        {
            get { return fromPort; }
            set { fromPort = value; }
        }

        [XmlElement("to_port")]
        public string ToPort
        {
            get { return toPort; }
            set { toPort = value; }
        }

        /// <summary>
        /// Because XmlElement sits on an array, each point is written as its own repeated points
        /// element directly inside the link, with no wrapping list element; an empty or null array
        /// writes none.
        /// </summary>
        [XmlElement("points")]
        public System.Drawing.PointF[] Points
        {
            get { return points; }
            set { points = value; }
        }

        [XmlElement("line_color")]
        public string LineColor
        {
            get { return lineColor; }
            set { lineColor = value; }
        }

        /// <summary>
        /// The width is a plain float with no lower limit, and a link loaded without this element
        /// keeps 0.
        /// </summary>
        [XmlElement("line_width")]
        public float LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        [XmlElement("draw_start_port")]
        public string DrawStartPort
        {
            get { return drawStartPort; }
            set { drawStartPort = value; }
        }

        [XmlElement("draw_end_port")]
        public string DrawEndPort
        {
            get { return drawEndPort; }
            set { drawEndPort = value; }
        }

        [XmlElement("draw_start_symbol")]
        public string DrawStartSymbol
        {
            get { return drawStartSymbol; }
            set { drawStartSymbol = value; }
        }

        [XmlElement("draw_end_symbol")]
        public string DrawEndSymbol
        {
            get { return drawEndSymbol; }
            set { drawEndSymbol = value; }
        }
    }
}
