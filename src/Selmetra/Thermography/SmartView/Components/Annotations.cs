/*
 * Keeps a collection of annotation categories and converts it to and from an XML tree whose root
 * is "annotations", with one "anncat" element per category. Categories can also be saved to a
 * file, optionally rewritten into the old syntax first. The constructor subscribes to the
 * collection's add and remove events. Those handlers re-raise the events and wire each category's
 * own change events into CategoryChanged, so one subscription to this object reports edits
 * anywhere in the tree. The handlers expect the category itself as the event sender.
 */
#region Using directives

using System;
using System.Xml;
using System.Text;
using Selmetra.Thermography.IRAccess.Utilities;

#endregion

namespace Selmetra.Thermography.SmartView.Components {
    public class Annotations {
        private const string rootNodeName = "annotations";

        public event EventHandler CategoryAdded;
        public event EventHandler CategoryRemoved;
        public event EventHandler CategoryChanged;

        /// <summary>
        /// Only stored here; Save takes its own saveAsOldXmlSyntax argument and does not read this
        /// flag.
        /// </summary>
        private bool _isOldSyntaxXml;
        public bool IsOldSyntaxXml {
            get { return this._isOldSyntaxXml; }
            set { this._isOldSyntaxXml = value; }
        }

        private AnnotationCategoryCollection categories = new AnnotationCategoryCollection();
        public AnnotationCategoryCollection Categories {
            get { return this.categories; }
        }

        /// <summary>
        /// The setter replaces all categories, but LoadXml throws on malformed text before
        /// FromXmlDocument runs, so bad input leaves the current categories in place.
        /// </summary>
        public string Xml {
            get {
                return this.ToXmlDocument().InnerXml;
            }
            set {
                //parse input into XmlDocument and process as normal
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(value);
                this.FromXmlDocument(doc);
                doc = null;
            }
        }
        /// <summary>
        /// Linear, case-sensitive match on Name; with duplicate names the first in collection order
        /// wins, and an unknown name returns null.
        /// </summary>
        public AnnotationCategory this[string categoryName] {
            get {
                foreach (AnnotationCategory category in this.Categories) {
                    if (category.Name == categoryName)
                        return category;
                }
                return null;
            }
        }

        public Annotations() {
            this.categories.CategoryAdded += new EventHandler(categories_CategoryAdded);
            this.categories.CategoryRemoved += new EventHandler(categories_CategoryRemoved);
        }

        /// <summary>
        /// Each category builds its node with this document, so the nodes can be appended to it;
        /// the root gets an empty namespace.
        /// </summary>
        public XmlDocument ToXmlDocument() {
            XmlDocument doc = new XmlDocument();
            if (doc != null) {
                XmlNode root = doc.CreateNode(XmlNodeType.Element, rootNodeName, string.Empty);
                doc.AppendChild(root);
                foreach (AnnotationCategory category in this.Categories) {
                    root.AppendChild(category.ToXmlNode(doc));
                }
            }
            doc.PreserveWhitespace = true;
            return doc;
        }

        /// <summary>
        /// Old syntax is produced by a string round trip: serialize, convert, then reload into the
        /// same document. The file is written indented, as ASCII or as UTF-16 (Encoding.Unicode).
        /// </summary>
        public void Save(string fileName, bool useAsciiEncoding, bool saveAsOldXmlSyntax) {
            XmlDocument doc = this.ToXmlDocument();
            if (saveAsOldXmlSyntax) {
                string docWithOldSyntax = AnnotationUtils.ConvertNewAnnotationSyntaxToOld(doc.OuterXml.ToString());
                doc.LoadXml(docWithOldSyntax);
            }
            using (XmlTextWriter xw = new XmlTextWriter(fileName, useAsciiEncoding ? Encoding.ASCII : Encoding.Unicode)) {
                xw.Formatting = System.Xml.Formatting.Indented;
                doc.WriteContentTo(xw);
                xw.Flush();
                xw.Close();
            }
        }

        /// <summary>
        /// A null document changes nothing, but any other document clears first. A document whose
        /// root is not "annotations", or that has no "anncat" children, therefore leaves the
        /// collection empty.
        /// </summary>
        public void FromXmlDocument(XmlDocument doc) {
            if (doc != null) {
                this.categories.Clear();
                string path = "/annotations/anncat";
                foreach (XmlNode node in doc.SelectNodes(path)) {
                    AnnotationCategory category = new AnnotationCategory();
                    category.FromXmlNode(node);
                    this.Categories.Add(category);
                }
            }
        }

        #region Event handling methods

        /// <summary>
        /// Forwards first, then subscribes; a sender that is not an AnnotationCategory is forwarded
        /// but never hooked.
        /// </summary>
        private void categories_CategoryAdded(object sender, EventArgs e) {
            if (CategoryAdded != null)
                CategoryAdded(sender, e);

            AnnotationCategory category = sender as AnnotationCategory;
            if (category != null) {
                category.NameChanged += new EventHandler(category_Changed);
                category.CategoryTypeChanged += new EventHandler(category_Changed);
                category.ItemAdded += new EventHandler(category_Changed);
                category.ItemRemoved += new EventHandler(category_Changed);
                category.ItemChanged += new EventHandler(category_Changed);
            }
        }

        /// <summary>
        /// Removing with freshly created delegates works because delegate equality compares target
        /// and method, so the same handlers added on insert are detached.
        /// </summary>
        private void categories_CategoryRemoved(object sender, EventArgs e) {
            if (CategoryRemoved != null)
                CategoryRemoved(sender, e);

            AnnotationCategory category = sender as AnnotationCategory;
            if (category != null) {
                category.NameChanged -= new EventHandler(category_Changed);
                category.CategoryTypeChanged -= new EventHandler(category_Changed);
                category.ItemAdded -= new EventHandler(category_Changed);
                category.ItemRemoved -= new EventHandler(category_Changed);
                category.ItemChanged -= new EventHandler(category_Changed);
            }
        }

        /// <summary>
        /// Passes the original sender through, so subscribers see which category raised the change
        /// rather than this object.
        /// </summary>
        private void category_Changed(object sender, EventArgs e) {
            if (CategoryChanged != null)
                CategoryChanged(sender, e);
        }
        #endregion
    }
}
