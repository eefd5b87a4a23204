/*
 * Loads one component description from an XML file on disk into a Component object, which callers
 * then read through the Component property. The constructor sets the root folder. Build then opens
 * FactoryPath\<id>\<id>.xml, deserializes it with XmlSerializer and replaces any earlier result.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CalteZa.Gde
{
    public class ComponentFactory
    {
        #region Member Variables
        private Component component;
        /// <summary>
        /// The only constructor assigns FactoryPath, so every instance replaces this initial value.
        /// </summary>
        private string path = @"ComponentCache\";
        #endregion

        #region Constructors
        public ComponentFactory(string path)
        {
            FactoryPath = path;
        }
        #endregion

        #region Methods
        #region Public
        #region Properties
        public string FactoryPath
        {
            get { return path; }
            set { path = value; }
        }
        public Component Component
        {
            get { return component; }
            set { component = value; }
        }
        #endregion

        public void Build(string componentId)
        {
            // Deserialize the XML into a Component Class
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Component));
            FileStream fs;
            string componentFile;
            string paletteDir;

            // Example: FactoryPath "Cache" and id "Mixer" open Cache\Mixer\Mixer.xml.
            // ChangeExtension replaces an existing extension, so id "a.b" looks for a.xml.
            paletteDir = Path.Combine(FactoryPath, componentId);
            componentFile = Path.ChangeExtension(componentId, ".xml");

            // FileMode.Open throws if the file is missing, and the previously built Component
            // stays unchanged.
            fs = new FileStream(Path.Combine(paletteDir, componentFile), FileMode.Open, FileAccess.Read);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(fs, settings);
            component = (Component)xmlSerializer.Deserialize(reader);
            reader.Close();
            fs.Close();
        }
        #endregion
        #endregion


    }
}
