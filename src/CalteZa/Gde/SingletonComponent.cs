using System;
using System.Xml.Serialization;
using System.Collections;

namespace CalteZa.Gde
{
    /************************************************************************************
     *                        SINGLETON COMPONENT                                       *
     ************************************************************************************/

    /* The SingletonComponent class represents the list of singletons required by the system
     * singletonList ---- list of SingletonItem objects, each holding the information pertaining to one singleton
     * name ------------- name of the Singleton
     * singleType ------- type of singleton required (ie: required singleton or optional singleton)
     */

    [Serializable, XmlRoot]
    public class SingletonComponent
    {
        /// <summary>
        /// Holds SingletonItem entries only; the XmlArrayItem type below is what lets an untyped
        /// ArrayList serialize.
        /// </summary>
        ArrayList singletonList;

        public SingletonComponent()
        {
            singletonList = new ArrayList();
        }

        [XmlArray("singleton_list"), XmlArrayItem("singleton", typeof(SingletonItem))]
        public ArrayList SingletonList
        {
            get { return singletonList; }
            set { singletonList = value; }
        }
    }

    /// <summary>
    /// One required or optional singleton by name.
    /// </summary>
    [Serializable]
    public class SingletonItem
    {
        private string name;

        // SING_REQ: SingType.Required, SING_OPT: SingType.Optional
        public enum SingletonType { Required, Optional }
        private SingletonType singleType;

        //bool attribute is not used anymore. But kept back for compatibility.
        private bool value;

        public SingletonItem()
        {
            value = false;
        }

        [XmlElement("name")]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        [XmlElement("type")]
        public SingletonType SingleType
        {
            get { return this.singleType; }
            set { this.singleType = value; }
        }

        [XmlElement("value")]
        public bool Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
