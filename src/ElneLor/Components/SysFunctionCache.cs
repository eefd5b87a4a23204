#region Using_Directives
using System.Collections;
using System.Data;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET SysFunctionCache: the SysFunction table (ElneLor.sql), loaded once and kept in the
  /// ASP.NET cache; the Hashtable maps each FuncId to its row.
  /// </summary>
  public class SysFunctionCache {

    public static Hashtable GetObject() {
      return (Hashtable)TableCache.Get("ElneLor.SysFunction", () => {
        Hashtable functions = new Hashtable();
        foreach (DataRow row in TableCache.Load("SELECT FuncId, FuncName, FuncCode FROM SysFunction ORDER BY FuncId").Rows) {
          functions[row["FuncId"]] = row;
        }
        return functions;
      });
    }
  }
}
