#region Using_Directives
using System.Data;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET MyTableCache: the desk modules of the MyTable table (ElneLor.sql), loaded once and
  /// kept in the ASP.NET cache.
  /// </summary>
  public class MyTableCache {

    public static DataTable GetObject() {
      return (DataTable)TableCache.Get("ElneLor.MyTable", () => TableCache.Load("SELECT ModuleId, ModuleName, ModuleFile FROM MyTable ORDER BY ModuleId"));
    }
  }
}
