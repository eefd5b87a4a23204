/*
 * Holds one build recipe of a component as three strings, read from and written to the
 * <arguments>, <instantiator> and <output> elements. An element missing from the XML leaves its
 * string null.
 */
using System;
using System.Xml.Serialization;


namespace CalteZa.Gde
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot("recipe")]
    public class InstantiationRecipe
    {
        private string output;
        private string arguments;
        private string instantiator;

        [System.Xml.Serialization.XmlElement("arguments")]
        public string Arguments
        {
            get { return arguments; }
            set { arguments = value; }
        }

        [System.Xml.Serialization.XmlElement("instantiator")]
        public string Instantiator
        {
            get { return instantiator; }
            set { instantiator = value; }
        }

        [System.Xml.Serialization.XmlElement("output")]
        public string Output
        {
            get { return output; }
            set { output = value; }
        }
  }
}
