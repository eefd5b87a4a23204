#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Selmetra.Thermography.SmartView.Components {
    /// <summary>
    /// Ordered list shared by the category and item collections. Entries are found by reference,
    /// so two equal entries are still told apart. Added and Removed are raised with the entry as
    /// sender; moving an entry raises neither, so listeners hooked to it stay hooked.
    /// </summary>
    [Serializable]
    public class AnnotationCollection<T> : IEnumerable<T> where T : class {
        private List<T> list = new List<T>();

        [field: NonSerialized]
        public event EventHandler Added;
        [field: NonSerialized]
        public event EventHandler Removed;

        public int Count {
            get { return this.list.Count; }
        }

        /// <summary>
        /// An index past the end throws, as List.Insert does, and nothing is raised.
        /// </summary>
        public void Insert(int index, T entry) {
            this.list.Insert(index, entry);
            if (Added != null)
                Added(entry, EventArgs.Empty);
        }

        /// <summary>
        /// An entry that is not in the list is ignored and raises nothing.
        /// </summary>
        public void Remove(T entry) {
            int index = this.IndexOf(entry);
            if (index >= 0) {
                this.list.RemoveAt(index);
                if (Removed != null)
                    Removed(entry, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises Removed for every entry, so listeners unhook from each one.
        /// </summary>
        public void Clear() {
            List<T> removed = this.list;
            this.list = new List<T>();
            foreach (T entry in removed) {
                if (Removed != null)
                    Removed(entry, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The first entry, or one not in the list, stays where it is.
        /// </summary>
        public void MoveUp(T entry) {
            int index = this.IndexOf(entry);
            if (index > 0)
                this.Swap(index, index - 1);
        }

        /// <summary>
        /// The last entry, or one not in the list, stays where it is.
        /// </summary>
        public void MoveDown(T entry) {
            int index = this.IndexOf(entry);
            if (index >= 0 && index < this.list.Count - 1)
                this.Swap(index, index + 1);
        }

        private void Swap(int a, int b) {
            T entry = this.list[a];
            this.list[a] = this.list[b];
            this.list[b] = entry;
        }

        private int IndexOf(T entry) {
            for (int i = 0; i < this.list.Count; i++) {
                if (object.ReferenceEquals(this.list[i], entry))
                    return i;
            }
            return -1;
        }

        public IEnumerator<T> GetEnumerator() {
            return this.list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }
    }
}
