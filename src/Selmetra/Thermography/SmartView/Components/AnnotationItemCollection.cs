#region Using directives

using System;

#endregion

namespace Selmetra.Thermography.SmartView.Components {
    /// <summary>
    /// The annotations of one category, in file order. Added and Removed carry the item as sender.
    /// </summary>
    [Serializable]
    public class AnnotationItemCollection : AnnotationCollection<AnnotationItem> {
    }
}
