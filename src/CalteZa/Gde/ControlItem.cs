/*
 * Describes one control in a component's popup layout: its kind, the property it names, its label
 * and whether it starts a new row. Size and position are kept in memory only. XmlIgnore keeps them
 * out of the XML, so they read back as zero after deserialization.
 */
using System;
using System.Xml.Serialization;

namespace CalteZa.Gde
{
    [Serializable]
    public class ControlItem
    {
        
        #region members
        #region enum
        /// <summary>
        /// Serialized by member name. None is what a control gets when its XML has no &lt;type&gt;
        /// element, because the constructor sets it before the serializer fills the fields.
        /// </summary>
        public enum ControlType
        {
            Slider,
            Spin,
            Check,
            None
        }
        private ControlType ctrlType;
        #endregion

        private string propName;
        private string labelName;
        private bool newRow;
        private int height;
        private int width;
        private int x;
        private int y;

        #endregion

        #region public

        public ControlItem()
        {
            ctrlType = ControlType.None;
        }
        
   
        [XmlElement("type")]
        public ControlType CtrlType
        {
            get { return ctrlType; }
            set { ctrlType = value; }
        }

        [XmlElement("property")]
        public string PropName
        {
            get { return propName; }
            set { propName = value; }
        }

        [XmlElement("label")]
        public string LabelName
        {
            get { return labelName;}
            set { labelName = value;}
        }

        /// <summary>
        /// A missing &lt;new_row&gt; element leaves the default false.
        /// </summary>
        [XmlElement("new_row")]
        public bool NewRow
        {
            get { return newRow; }
            set { newRow = value; }
        }

        [XmlIgnore]
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        [XmlIgnore]
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        
        [XmlIgnore]
        public int X
        {
            get { return x; }
            set { x = value; }
        }

        [XmlIgnore]
        public int Y
        {
            get { return y; }
            set { y = value; }
        }
        #endregion
    }
}
