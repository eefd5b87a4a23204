#region Using directives

using System;
using System.Xml;

#endregion

namespace Selmetra.Thermography.SmartView.Components {
    /// <summary>
    /// A named group of annotations. Its XML form is an anncat element with name and type
    /// attributes and one ann element per item. A category of type "one" lets at most one of its
    /// items be checked; any other type lets several be.
    /// </summary>
    [Serializable]
    public class AnnotationCategory {
        internal const string xmlNodeName = "anncat";
        private const string nameAttributeName = "name";
        private const string typeAttributeName = "type";
        internal const string SingleChoiceType = "one";
        internal const string MultipleChoiceType = "many";

        private string name = string.Empty;
        private string categoryType = MultipleChoiceType;
        private string internalNodeName;
        private AnnotationItemCollection annotationItems = new AnnotationItemCollection();

        [field: NonSerialized]
        public event EventHandler NameChanged;
        [field: NonSerialized]
        public event EventHandler CategoryTypeChanged;
        /// <summary>
        /// The item events carry the item as sender.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler ItemAdded;
        [field: NonSerialized]
        public event EventHandler ItemRemoved;
        [field: NonSerialized]
        public event EventHandler ItemChanged;

        public string Name {
            get { return this.name; }
            set {
                if (this.name != value) {
                    this.name = value ?? string.Empty;
                    if (NameChanged != null)
                        NameChanged(this, EventArgs.Empty);
                }
            }
        }

        public string DisplayText {
            get { return this.name; }
        }

        public string CategoryType {
            get { return this.categoryType; }
            set {
                if (this.categoryType != value) {
                    this.categoryType = value;
                    if (CategoryTypeChanged != null)
                        CategoryTypeChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Name of the tree node that shows this category; it is not written to XML.
        /// </summary>
        public string InternalNodeName {
            get { return this.internalNodeName; }
            set { this.internalNodeName = value; }
        }

        public AnnotationItemCollection AnnotationItems {
            get { return this.annotationItems; }
        }

        /// <summary>
        /// A copy with copies of all items.
        /// </summary>
        public AnnotationCategory Clone {
            get {
                AnnotationCategory category = this.CloneShallow;
                foreach (AnnotationItem item in this.annotationItems)
                    category.annotationItems.Insert(category.annotationItems.Count, item.Clone);
                return category;
            }
        }

        /// <summary>
        /// A copy of name and type without any item.
        /// </summary>
        public AnnotationCategory CloneShallow {
            get {
                AnnotationCategory category = new AnnotationCategory();
                category.name = this.name;
                category.categoryType = this.categoryType;
                category.internalNodeName = this.internalNodeName;
                return category;
            }
        }

        public AnnotationCategory() {
            this.annotationItems.Added += new EventHandler(items_Added);
            this.annotationItems.Removed += new EventHandler(items_Removed);
        }

        /// <summary>
        /// Categories are the same when their names are, so a category dragged or pasted from
        /// another list finds its counterpart.
        /// </summary>
        public override bool Equals(object obj) {
            AnnotationCategory other = obj as AnnotationCategory;
            return (other != null) && (other.name == this.name);
        }

        public override int GetHashCode() {
            return this.name.GetHashCode();
        }

        public XmlNode ToXmlNode(XmlDocument doc) {
            XmlElement node = doc.CreateElement(xmlNodeName);
            node.SetAttribute(nameAttributeName, this.name);
            node.SetAttribute(typeAttributeName, this.categoryType);
            foreach (AnnotationItem item in this.annotationItems)
                node.AppendChild(item.ToXmlNode(doc));
            return node;
        }

        /// <summary>
        /// Replaces name, type and items by those of the node. A missing type attribute gives a
        /// category of several choices.
        /// </summary>
        public void FromXmlNode(XmlNode node) {
            XmlAttribute nameAttr = node.Attributes[nameAttributeName];
            XmlAttribute typeAttr = node.Attributes[typeAttributeName];
            this.Name = (nameAttr != null) ? nameAttr.Value : string.Empty;
            this.CategoryType = (typeAttr != null) ? typeAttr.Value : MultipleChoiceType;
            this.annotationItems.Clear();
            foreach (XmlNode itemNode in node.SelectNodes(AnnotationItem.xmlNodeName)) {
                AnnotationItem item = new AnnotationItem();
                item.FromXmlNode(itemNode);
                this.annotationItems.Insert(this.annotationItems.Count, item);
            }
        }

        #region Event handling methods

        private void items_Added(object sender, EventArgs e) {
            ((AnnotationItem)sender).Changed += new EventHandler(item_Changed);
            if (ItemAdded != null)
                ItemAdded(sender, e);
        }

        private void items_Removed(object sender, EventArgs e) {
            ((AnnotationItem)sender).Changed -= new EventHandler(item_Changed);
            if (ItemRemoved != null)
                ItemRemoved(sender, e);
        }

        private void item_Changed(object sender, EventArgs e) {
            if (ItemChanged != null)
                ItemChanged(sender, e);
        }
        #endregion
    }
}
