/*
 * Holds the drawing-wide settings for XML save and load: the page bounds, six header and footer
 * texts (left, center and right for each), the edit and run colors as strings, the current sample
 * rate and one on/off flag per specific rate. Each field sits behind a get/set pair with no
 * checks. Nothing ties the current rate to the flags, so any combination is stored and read back
 * unchanged.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace CalteZa.Gde
{

    [Serializable, XmlRoot("model")]
    public class StructureModel
    {
        private RectangleF bounds;
        private string headerLeft;
        private string headerCenter;
        private string headerRight;
        private string footerLeft;
        private string footerCenter;
        private string footerRight;
        private string editColor;
        private string runColor;
		/// <summary>
		/// This starts as RateAll, the first member of Property.SampleRate, because the constructor
		/// sets nothing; it is written as the member name.
		/// </summary>
		private Property.SampleRate currentRate;
        /// <summary>
        /// The seven flags match the seven SampleRate members other than RateAll one to one, and
        /// RateAll has no flag. All of them start false.
        /// </summary>
        private bool rate32;
        private bool rate44;
        private bool rate48;
        private bool rate88;
        private bool rate96;
        private bool rate176;
        private bool rate192;

        /// <summary>
        /// This parameterless constructor is what XmlSerializer calls. All strings start null and
        /// are left out when written.
        /// </summary>
        public StructureModel() { }

        [XmlElement("bounds", typeof(RectangleF))]
        public RectangleF Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }

        [XmlElement("header_left")]
        public string HeaderLeft
        {
            get { return headerLeft; }
            set { headerLeft = value; }
        }

        [XmlElement("header_center")]
        public string HeaderCenter
        {
            get { return headerCenter; }
            set { headerCenter = value; }
        }

        [XmlElement("header_right")]
        public string HeaderRight
        {
            get { return headerRight; }
            set { headerRight = value; }
        }

        [XmlElement("footer_left")]
        public string FooterLeft
        {
            get { return footerLeft; }
            set { footerLeft = value; }
        }

        [XmlElement("footer_center")]
        public string FooterCenter
        {
            get { return footerCenter; }
            set { footerCenter = value; }
        }

        [XmlElement("footer_right")]
        public string FooterRight
        {
            get { return footerRight; }
            set { footerRight = value; }
        }

        [XmlElement("edit_color")]
        public string EditColor
        {
            get { return editColor; }
            set { editColor = value; }
        }

        [XmlElement("run_color")]
        public string RunColor
        {
            get { return runColor; }
            set { runColor = value; }
        }

        /// <summary>
        /// A sample_rate text that is not a SampleRate member name makes loading fail, because the
        /// serializer parses the text against the enum.
        /// </summary>
        [XmlElement("sample_rate")]
        public Property.SampleRate CurrentRate
        {
            get { return currentRate; }
            set { currentRate = value; }
        }

        /// <summary>
        /// Rate32 through Rate192 only record which rates are switched on, and nothing checks that
        /// CurrentRate is one of them.
        /// </summary>
        [XmlElement("rate32")]
        public bool Rate32
        {
            get { return rate32; }
            set { rate32 = value; }
        }

        [XmlElement("rate44")]
        public bool Rate44
        {
            get { return rate44; }
            set { rate44 = value; }
        }

        [XmlElement("rate48")]
        public bool Rate48
        {
            get { return rate48; }
            set { rate48 = value; }
        }

        [XmlElement("rate88")]
        public bool Rate88
        {
            get { return rate88; }
            set { rate88 = value; }
        }

        [XmlElement("rate96")]
        public bool Rate96
        {
            get { return rate96; }
            set { rate96 = value; }
        }

        [XmlElement("rate176")]
        public bool Rate176
        {
            get { return rate176; }
            set { rate176 = value; }
        }

        [XmlElement("rate192")]
        public bool Rate192
        {
            get { return rate192; }
            set { rate192 = value; }
        }
    }
}
