using System;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace ElneLor.WorkFlowRegex
{
  public sealed class VBString
  {
    public static readonly CompareInfo m_InvariantCompareInfo;

    /// <summary>
    /// Treats a null array and a zero-length array alike as empty.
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
    /// Runs crElneLor.Startup() on first use of this VBString.
    /// </summary>
    static VBString()
    {
      crElneLor.Startup();
    }

  }
}
