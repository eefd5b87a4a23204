/*
 * Describes a named connector of a component as a direction plus a data type, in a form
 * XmlSerializer reads and writes. The serializer uses the parameterless constructor; the
 * three-argument one sets all fields from code.
 */
using System;
using System.Xml.Serialization;

namespace CalteZa.Gde
{
   /// <summary>
    /// Connector is a structure that defines RTSC streams to connect to the DSP
    /// </summary>
    [Serializable]
    public class Connector
    {
        #region enums

        /// <summary>
        /// XmlSerializer writes these by member name, so renaming a member changes the text
        /// expected in stored XML.
        /// </summary>
        public enum ConnectorDirection
        {
            In,
            Out,
            Debug
        }

        /// <summary>
        /// With a single member, a connector whose &lt;type&gt; element is absent still reads back
        /// as Audio, the zero default.
        /// </summary>
        public enum ConnectorType
        {
            Audio
        }
        #endregion

        public Connector()
        {
        }

        public Connector(string name, ConnectorDirection dir, ConnectorType type)
        {
            this.name = name;
            this.direction = dir;
            this.type = type;
        }

        #region properties
        private string name;
        [System.Xml.Serialization.XmlElement("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private ConnectorDirection direction;
        [System.Xml.Serialization.XmlElement("direction")]
        public ConnectorDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        private ConnectorType type;
        [System.Xml.Serialization.XmlElement("type")]
        public ConnectorType Type
        {
            get { return type; }
            set { type = value; }
        }
        #endregion
    }
}
