/*
 * A list of PointF values that raises PointFCollectionChanged after each Add, Remove, RemoveAt,
 * ReplaceAt and Clear. Handlers get no arguments, and a single Clear raises it only once.
 */
namespace Selmetra.Thermography.SmartView.Components
{
  using System.Collections;
  using System.Drawing;

  public class PointFCollection : System.Collections.CollectionBase
  {
    #region Delegates and Events

    // 2.2.3 Delegates

    public delegate void ChangeDelegate();

    // 2.2.4 Events
    public event ChangeDelegate PointFCollectionChanged;

    #endregion Delegates and Events

    /// <summary>
    /// This hides the non-virtual CollectionBase.Clear, so a call made through a CollectionBase
    /// reference runs the base method and raises no event.
    /// </summary>
    public void Clear()
    {
      base.Clear();
      if (PointFCollectionChanged != null)
      {
        PointFCollectionChanged();
      }
    }

    public void Add(PointF addPointF)
    {
      List.Add(addPointF);
      if (PointFCollectionChanged != null)
      {
        PointFCollectionChanged();
      }
    }

    public void Remove(PointF remPointF)
    {
      List.Remove(remPointF);
      if (PointFCollectionChanged != null)
      {
        PointFCollectionChanged();
      }
    }

    public void RemoveAt(int index)
    {
      base.RemoveAt(index);
      if (PointFCollectionChanged != null)
      {
        PointFCollectionChanged();
      }
    }

    public void ReplaceAt(int index, PointF ptReplacement)
    {
      // An index out of range throws here, before any event is raised.
      List[index] = ptReplacement;
      if (PointFCollectionChanged != null)
      {
        PointFCollectionChanged();
      }
    }

    public PointF Item(int index)
    {
      return ((PointF)(List[index]));
    }
  }
}
