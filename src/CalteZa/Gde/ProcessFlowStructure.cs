/*
 * A serializable container for a process flow diagram under the <structure> root. It holds lists
 * of symbols, links, images and rich-text blocks, plus one model object and two version fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalteZa.Gde
{
    /// <summary>
    /// Create a Serializable structure to hold all the symbols and links in a process flow
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("structure")]
    public class ProcessFlowStructure  
    {
        #region ProcessFlowStructure members
        /// <summary>
        /// The four lists have no setters, so XmlSerializer adds deserialized items to the lists
        /// created here through their getters. Model is created here too, but a &lt;model&gt;
        /// element replaces it through its setter.
        /// </summary>
        public ProcessFlowStructure()
        {
            symbolNodes = new List<StructureNode>();
            linkNodes = new List<StructureLink>();
            imageNodes = new List<StructureImage>();
            textNodes = new List<StructureRichText>();
            Model = new StructureModel();
        }

        private List<StructureNode> symbolNodes;
        [XmlArray("symbol_nodes"), XmlArrayItem("symbol", typeof(StructureNode))]
        public List<StructureNode> SymbolNodes
        {
            get {return symbolNodes;}
        } 
        
        private List<StructureLink> linkNodes;
        [XmlArray("link_nodes"), XmlArrayItem("link", typeof(StructureLink))]
        public List<StructureLink> LinkNodes
        {
            get { return linkNodes; }
        }

        private List<StructureImage> imageNodes;
        [XmlArray("image_nodes"), XmlArrayItem("image", typeof(StructureImage))]
        public List<StructureImage> ImageNodes
        {
            get { return imageNodes; }
        }

        private List<StructureRichText> textNodes;
        [XmlArray("text_nodes"), XmlArrayItem("text", typeof(StructureRichText))]
        public List<StructureRichText> TextNodes
        {
            get { return textNodes; }
        }

        private StructureModel model;
        [XmlElement("model", typeof(StructureModel))]
        public StructureModel Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// A file without &lt;version&gt; keeps this default of 1, and a file that has one
        /// overwrites it.
        /// </summary>
        private int version = 1;
        [XmlElement("version")]
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Likewise, this default string is kept only when the XML has no &lt;version_number&gt;
        /// element. It is written out with every newly created structure.
        /// </summary>
        private string versionNumber = "001.045.000.000";
        [XmlElement("version_number")]
        public string VersionNumber
        {
            get { return versionNumber; }
            set { versionNumber = value; }
        }
        #endregion
    }
}
