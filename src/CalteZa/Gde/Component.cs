using System;
using System.Collections.Generic;
namespace CalteZa.Gde
{
    /// <summary>
    /// Defines properties associated with the Devices properties Component
    /// </summary>
    /// 
    [Serializable]
    [System.Xml.Serialization.XmlRoot("component")]
    public class Component
    {

        /// <summary>
        /// Default CCS Component constructor
        /// </summary>
        public Component()
        {
            // Every list starts empty so a file that omits one of these sections deserializes to
            // an empty list, not null, and callers can iterate without a null check.
            designProperties = new List<Property>();
            runtimeProperties = new List<Property>();
            i2cProperties = new List<Property>();
            connectors = new List<Connector>();
            recipes = new List<InstantiationRecipe>();
            includedFiles = new List<string>();
            targetTypes = new List<string>();
            controlList = new List<ControlItem>();
            // Revision starts at 0; a file without a revision element keeps this value.
            revision = 0;
         }

        /// <summary>
        /// Internal id of the Property used by CCS
        /// </summary>
        private string componentId;
        /// <summary>
        /// The XML element names below form the file format on disk; renaming one makes existing
        /// component files load with that field left at its default.
        /// </summary>
        [System.Xml.Serialization.XmlElement("component_id")]
        [System.ComponentModel.Browsable(false)]
        public string ComponentId
        {
            get { return componentId; }
            set { componentId = value; }
        }

        // Component Name used for GUI display and Component ID for CCS
        private string componentName;
        [System.Xml.Serialization.XmlElement("component_name")]
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }

        private string componentDescription;
        [System.Xml.Serialization.XmlElement("component_description")]
        public string ComponentDescription
        {
            get { return componentDescription; }
            set { componentDescription = value; }
        }

        private string displayName;
        [System.Xml.Serialization.XmlElement("display_name")]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
         }

        /// <summary>
        /// A missing schema_version element leaves this at 0.
        /// </summary>
        private int schemaVersion;
        [System.ComponentModel.Description("Schema version of the component"), System.Xml.Serialization.XmlElement("schema_version")]
        public int SchemaVersion
        {
            get { return schemaVersion; }
            set { schemaVersion = value; }
        }

        // Some details on the vendor to give credit
        private string vendor;
        [System.Xml.Serialization.XmlElement("vendor")]
        public string Vendor
        {
            get { return vendor; }
            set { vendor = value; }
        }

        // A DSP may have input and output connectors that represent a jack to acquire data from or send data to
        // A DSP may have input connectors that represent a command and control communications
        // In GUIComposer the connector is either an RTSC stream or a simple http connection
        private List<Connector> connectors;
        /// <summary>
        /// Connectors has only a getter, so XmlSerializer fills the list built in the constructor
        /// in place; the list must stay non-null for loading to work.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlArray("connectors")]
        [System.Xml.Serialization.XmlArrayItem("connector", typeof(Connector))]
        public List<Connector> Connectors
        {
            get { return connectors; }
        }

        // Current version of the Component
        private string version;
        [System.Xml.Serialization.XmlElement("version")]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        // URL and name of help file
        private string helpFile;
        [System.Xml.Serialization.XmlElement("help_file")]
        public string HelpFile
        {
            get { return helpFile; }
            set { helpFile = value; }
        }

        // Dll and text of popup at design time
        private string popupDLL;
        [System.Xml.Serialization.XmlElement("popup_dll_file")]
        public string PopupDll
        {
            get { return popupDLL; }
            set { popupDLL = value; }
        }

        // Dll and text of popup at design time
        private string popupText;
        [System.Xml.Serialization.XmlElement("popup_text")]
        public string PopupText
        {
            get { return popupText;  }
            set { popupText = value; }
        }

        private string pfcDLL;
        [System.Xml.Serialization.XmlElement("pfc_dll_file")]
        public string PfcDll
        {
            get { return pfcDLL; }
            set { pfcDLL = value; }
        }

        // List of build recipes
        private List<InstantiationRecipe> recipes;
        [System.Xml.Serialization.XmlArray("recipes")]
        [System.Xml.Serialization.XmlArrayItem("recipe", typeof(InstantiationRecipe))]
        public List<InstantiationRecipe> Recipes
        {
            get { return recipes; }
            set { recipes = value; }
        }
 
        // List of Properties of the device that are set at design time
        private List<Property> designProperties;
        [System.Xml.Serialization.XmlArray("design_properties")]
        [System.Xml.Serialization.XmlArrayItem("design_property", typeof(Property))]
        public List<Property> DesignProperties
        {
            get { return designProperties; }
            set { designProperties = value; }
        }

        // List of Properties of the device that are set at runtime
        private List<Property> runtimeProperties;
        /// <summary>
        /// RuntimeProperties has no setter, so XmlSerializer adds items to the constructor's list;
        /// replacing that field with null would make loading fail for this section.
        /// </summary>
        [System.Xml.Serialization.XmlArray("runtime_properties")]
        [System.Xml.Serialization.XmlArrayItem("runtime_property", typeof(Property))]
        public List<Property> RuntimeProperties
        {
            get { return runtimeProperties; }
        }

        // List of Properties of the device that are set via I2C commands
        private List<Property> i2cProperties;
        [System.Xml.Serialization.XmlArray("i2c_properties")]
        [System.Xml.Serialization.XmlArrayItem("i2c_property", typeof(Property))]
        public List<Property> I2CProperties
        {
            get { return i2cProperties; }
            set { i2cProperties = value; }
        }
 
        // Determines if only one instance of the Component is allowed per design
        private string singleton;
        /// <summary>
        /// Singleton is stored as text, not bool, so any value in the file is kept as written.
        /// </summary>
        [System.Xml.Serialization.XmlElement("singleton")]
        public string Singleton
        {
            get { return singleton; }
            set { singleton = value; }
        }

        // Determines if the Component can be resized
        private bool resizable;
        [System.Xml.Serialization.XmlElement("resizable")]
        public bool Resizable
        {
            get { return resizable; }
            set { resizable = value; }
        }

        // Determines if Component is a custom code
        private bool custom;
        [System.Xml.Serialization.XmlElement("custom")]
        public bool Custom
        {
            get { return custom; }
            set { custom = value; }
        }

        // Parent palette in the GUI
        private string palette;
        [System.Xml.Serialization.XmlElement("palette")]
        public string Palette
        {
            get { return palette; }
            set { palette = value; }
        }

        // URL and name of the Component's Large Icon
        private string largeIcon;
        [System.Xml.Serialization.XmlElement("large_icon")]
        public string LargeIcon
        {
            get { return largeIcon; }
            set { largeIcon = value; }
        }

        // URL and name of the Component's graphic
        private string graphic;
        [System.Xml.Serialization.XmlElement("graphic")]
        public string Graphic
        {
            get { return graphic; }
            set { graphic = value; }
        }

        /// <summary>
        /// The colour is kept as the raw text from the file and is not parsed here.
        /// </summary>
        private string fillColor;
        [System.Xml.Serialization.XmlElement("fill_color")]
        public string FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        // Files included in Component
        private List<string> includedFiles;
        [System.Xml.Serialization.XmlArray("included_files")]
        [System.Xml.Serialization.XmlArrayItem("file", typeof(string))]
        public List<string> IncludedFiles
        {
            get { return includedFiles; }
            set { includedFiles = value; }
        }

        // Height the Component
        private int height;
        [System.Xml.Serialization.XmlElement("height")]
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        // Width the Component
        private int width;
        [System.Xml.Serialization.XmlElement("width")]
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        // Types of target this Component is compatible with
        private List<string> targetTypes;
        [System.Xml.Serialization.XmlArray("target_types")]
        [System.Xml.Serialization.XmlArrayItem("target_type", typeof(string))]
        public List<string> TargetTypes
        {
            get { return targetTypes; }
            set { targetTypes = value; }
        }

        // Implements the popup dialog layout
        private List<ControlItem> controlList;
        [System.Xml.Serialization.XmlArray("control_list")]
        [System.Xml.Serialization.XmlArrayItem("control", typeof(ControlItem))]
        public List<ControlItem> ControlList
        {
            get { return controlList; }
            set { controlList = value; }
        }

        // Is obsolete?
        private bool obsolete;
        [System.Xml.Serialization.XmlElement("obsolete")]
        public bool Obsolete
        {
            get { return obsolete; }
            set { obsolete = value; }
        }

        // Is symmetric?
        private bool symmetric;
        [System.Xml.Serialization.XmlElement("symmetric")]
        public bool Symmetric
        {
            get { return symmetric; }
            set { symmetric = value; }
        }

        // Revision of the Component
        private int revision;
        /// <summary>
        /// Unlike Version, which is free text, Revision must parse as an integer or loading fails.
        /// </summary>
        [System.Xml.Serialization.XmlElement("revision")]
        public int Revision
        {
            get { return revision; }
            set { revision = value; }
        }
    }
}
