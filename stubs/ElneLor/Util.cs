// Stand-in for crmServices.Util, an outside library not available here; only the member ElneLor calls.
using System;

namespace crmServices {
  public static class Util {

    /// <summary>
    /// Hash that agrees with System.Collections.CaseInsensitiveComparer (current culture, ignore case).
    /// </summary>
    public static int GetHashCode(string s) {
      return StringComparer.CurrentCultureIgnoreCase.GetHashCode(s);
    }
  }
}
