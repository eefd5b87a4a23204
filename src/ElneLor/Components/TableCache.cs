#region Using_Directives
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// Loads a table once through SqlClient with ConfigManager.ConnectionString and keeps it in the
  /// ASP.NET cache; shared by SysFunctionCache, MyTableCache and DepartmentCache.
  /// </summary>
  internal static class TableCache {

    private static readonly object loadLock = new object();

    /// <summary>
    /// Returns the cached object, loading it on first use.
    /// </summary>
    internal static object Get(string cacheKey, Func<object> load) {
      lock (loadLock) {
        object value = HttpRuntime.Cache[cacheKey];
        if (value == null) {
          value = load();
          HttpRuntime.Cache.Insert(cacheKey, value, null, Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration);
        }
        return value;
      }
    }

    internal static DataTable Load(string selectText) {
      DataTable table = new DataTable();
      using (SqlDataAdapter adapter = new SqlDataAdapter(selectText, ConfigManager.ConnectionString)) {
        adapter.Fill(table);
      }
      return table;
    }
  }
}
