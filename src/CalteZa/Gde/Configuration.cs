using System;
using System.Collections;
using System.Xml.Serialization;


namespace CalteZa.Gde
{
    /// <summary>
    /// Dictionary object to hold groups of properties that are set from a property file 
    /// </summary>
    [Serializable, System.Xml.Serialization.XmlInclude(typeof(Property))]
    public class Configuration
    {
        public Configuration()
        {
            // The list starts empty so a file without a properties section still gives a usable
            // list.
            propertyList = new ArrayList();
        }

        private string name;
        [XmlElement("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private ArrayList propertyList;
        /// <summary>
        /// ArrayList is untyped; only Property items are declared to the serializer, so adding
        /// anything else makes serialization fail.
        /// </summary>
        [XmlArray("properties"), XmlArrayItem("property", typeof(Property))]
        public ArrayList PropertyList
        {
            get { return propertyList; }
        }
    }
}
