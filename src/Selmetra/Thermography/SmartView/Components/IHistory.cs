/*
 * A history of items with indexed access, a count, a settable HistoryDepth and the last item. The
 * generic form adds typed access and enumeration.
 */
using System.Collections.Generic;

namespace Selmetra.Thermography.SmartView.Components
{
    public interface IHistory
    {
        object this[int n] { get;}
        int HistoryDepth { get; set; }
        int Count { get; }
        object LastItem { get; }
        void AddItem(object item);

    }

    public interface IHistory<T> : IHistory, IEnumerable<T>
    {
        /// <summary>
        /// new hides the object-typed indexer, so a caller holding only IHistory still gets object.
        /// </summary>
        new T this[int n] { get; }
        new T LastItem { get; }
        void AddItem(T item);

    }
}
