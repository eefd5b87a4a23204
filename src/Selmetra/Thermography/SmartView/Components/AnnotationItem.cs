#region Using directives

using System;
using System.Xml;

#endregion

namespace Selmetra.Thermography.SmartView.Components {
    /// <summary>
    /// One annotation of a category. Its XML form is an ann element holding the text, with a
    /// checked attribute: &lt;ann checked="true"&gt;Sunny&lt;/ann&gt;.
    /// </summary>
    [Serializable]
    public class AnnotationItem {
        internal const string xmlNodeName = "ann";
        private const string checkedAttributeName = "checked";

        private string text = string.Empty;
        private bool isChecked;
        private string internalNodeName;

        /// <summary>
        /// Raised on a change of Text or IsChecked; the owning category passes it on as ItemChanged.
        /// </summary>
        [field: NonSerialized]
        internal event EventHandler Changed;

        public string Text {
            get { return this.text; }
            set {
                if (this.text != value) {
                    this.text = value ?? string.Empty;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// The text on one line, as a tree node shows it.
        /// </summary>
        public string DisplayText {
            get { return this.text.Replace("\r\n", " ").Replace('\n', ' '); }
        }

        public bool IsChecked {
            get { return this.isChecked; }
            set {
                if (this.isChecked != value) {
                    this.isChecked = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Name of the tree node that shows this item; it is not written to XML.
        /// </summary>
        public string InternalNodeName {
            get { return this.internalNodeName; }
            set { this.internalNodeName = value; }
        }

        public AnnotationItem Clone {
            get {
                AnnotationItem item = new AnnotationItem();
                item.text = this.text;
                item.isChecked = this.isChecked;
                item.internalNodeName = this.internalNodeName;
                return item;
            }
        }

        public AnnotationItem() {
        }

        internal XmlNode ToXmlNode(XmlDocument doc) {
            XmlElement node = doc.CreateElement(xmlNodeName);
            node.SetAttribute(checkedAttributeName, this.isChecked ? "true" : "false");
            node.InnerText = this.text;
            return node;
        }

        internal void FromXmlNode(XmlNode node) {
            this.Text = node.InnerText;
            XmlAttribute attr = node.Attributes[checkedAttributeName];
            this.IsChecked = (attr != null) && (attr.Value == "true");
        }

        private void OnChanged() {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
