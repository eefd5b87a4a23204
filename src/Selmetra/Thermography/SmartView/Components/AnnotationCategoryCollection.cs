#region Using directives

using System;

#endregion

namespace Selmetra.Thermography.SmartView.Components {
    /// <summary>
    /// The categories of an Annotations object, in file order.
    /// </summary>
    [Serializable]
    public class AnnotationCategoryCollection : AnnotationCollection<AnnotationCategory> {
        /// <summary>
        /// Raised with the added category as sender.
        /// </summary>
        public event EventHandler CategoryAdded {
            add { this.Added += value; }
            remove { this.Added -= value; }
        }

        /// <summary>
        /// Raised with the removed category as sender.
        /// </summary>
        public event EventHandler CategoryRemoved {
            add { this.Removed += value; }
            remove { this.Removed -= value; }
        }

        public void Add(AnnotationCategory category) {
            this.Insert(this.Count, category);
        }
    }
}
