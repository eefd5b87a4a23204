/*
 * Keeps a most-recent-first list of distinct items, capped at a depth that is ten unless changed.
 * Adding an item that is already present moves it to the front instead of storing a duplicate.
 * Every add or depth change trims the oldest entries beyond the depth. The non-generic IHistory
 * members forward to the generic ones, and disposing the history disposes each item that
 * implements IDisposable.
 */
using System;
using System.Collections.Generic;

namespace Selmetra.Thermography.SmartView.Components
{
   ///
   /// Generic implementation of IHistory
   ///
   [Serializable]
   public class History<T> : IHistory<T>, IDisposable
   {
      /// The history item containee
      public List<T> items = new List<T>();

      /// The depth of the history records
      public int historyDepth = 10;
      #region Constructors
      public History()
      {
      }
      /// <summary>
      /// Goes through the HistoryDepth property so that truncation runs just as for any later
      /// change of depth.
      /// </summary>
      public History(int depth)
      {
         ((IHistory)this).HistoryDepth = depth;
      }
      #endregion
      #region IHistory accessors and methods
      /// <summary>
      /// Index 0 is the newest item; an index at or beyond Count throws from the underlying list.
      /// </summary>
      object IHistory.this[int n]
      {
         get { return items[n]; }
      }
      T IHistory<T>.this[int n]
      {
         get { return items[n]; }
      }
      int IHistory.HistoryDepth
      {
         get { return historyDepth; }
         set
         {
            historyDepth = value;
            // Lowering the depth drops entries at once: five items with depth set to 3 keep only
            // the newest three, and depth 0 empties the list.
            TruncateItems();
         }
      }
      int IHistory.Count
      {
         get { return items.Count; }
      }
      T IHistory<T>.LastItem
      {
         get
         {
            T result = default(T);
            if (items.Count > 0)
            {
               // The front of the list is the most recently added item; with no items the default
               // of T is returned, which is null for reference types.
               result = items[0];
            }
            return (result);
         }
      }
      void IHistory<T>.AddItem(T item)
      {
         var itemAsString = item as string;
         // Null items and empty strings are never recorded.
         bool isEmptyString = ((itemAsString != null) && (String.IsNullOrEmpty(itemAsString)));
         if ((item != null) && (!isEmptyString))
         {
            // Remove uses the item's equality, so adding b to [c, b, a] gives [b, c, a]; with
            // depth 3, adding d to [b, c, a] gives [d, b, c, a], and truncation then drops a.
            items.Remove(item);
            items.Insert(0, item);
            TruncateItems();
         }
      }
      object IHistory.LastItem
      {
         get { return ((IHistory<T>)this).LastItem; }
      }
      void IHistory.AddItem(Object item)
      {
         // Objects that are not a T, including null, are ignored without error.
         if (item is T)
         {
            (this as IHistory<T>).AddItem((T)item);
         }
      }
      #endregion
      #region IEnumerable
      #region IEnumerable<T>
      System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator()
      {
         // Enumerates from newest to oldest.
         return (System.Collections.Generic.IEnumerator<T>)items.GetEnumerator();
      }
      #endregion ;
      #region IEnumerable
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return items.GetEnumerator();
      }
      #endregion
      #endregion
      #region Support methods
      private void TruncateItems()
      {
         if (items.Count > historyDepth)
         {
            // Removes everything from index historyDepth onward, which are the oldest items.
            items.RemoveRange(historyDepth, items.Count - historyDepth);
         }
      }
      #endregion
      /// <summary>
      /// Items are disposed but remain in the list afterwards.
      /// </summary>
      void IDisposable.Dispose()
      {
         foreach (T item in items)
         {
            if (item is IDisposable)
            {
               (item as IDisposable).Dispose();
            }
         }
      }

   }
}
