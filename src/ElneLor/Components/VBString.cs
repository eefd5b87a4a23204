using System;
using System.Globalization;

namespace ElneLor.Components
{
  public sealed class VBString
  {
    internal static readonly CompareInfo m_InvariantCompareInfo;

    /// <summary>
    /// A null array and a zero-length array both count as empty.
    /// </summary>
    private static bool IsArrayEmpty(Array array)
    {
      if (array == null)
      {
        return true;
      }
      return (array.Length == 0);
    }

    /// <summary>
    /// Runs crElneLor.Startup() on first use of this class.
    /// </summary>
    static VBString()
    {
      crElneLor.Startup();
    }

  }
}
