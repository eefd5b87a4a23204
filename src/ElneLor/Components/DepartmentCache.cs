#region Using_Directives
using System.Data;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET DepartmentCache: the Department table (ElneLor.sql), loaded once and kept in the ASP.NET cache.
  /// </summary>
  public class DepartmentCache {

    public static DataTable GetObject() {
      return (DataTable)TableCache.Get("ElneLor.Department", () => TableCache.Load("SELECT DeptId, DeptName, DeptParent FROM Department ORDER BY DeptId"));
    }
  }
}
