/*
 * Exposes three shared lookups, a Hashtable and two DataTables, as static properties that forward
 * to the GetObject method of a matching cache class. The static constructor runs
 * crElneLor.Startup() before the first of them is read.
 */
#region Using_Directives
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Collections;
using log4net;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET ApplicationCache
  /// </summary>
  public class ApplicationCache {

    private static ILog log = LogManager.GetLogger("ApplicationCache");

    /// <summary>
    /// Each read calls GetObject again, because ApplicationCache keeps no field of its own for
    /// these values.
    /// </summary>
    public static Hashtable SysFunction {
      get { return SysFunctionCache.GetObject(); }
    }
    public static DataTable MyTable {
      get { return MyTableCache.GetObject(); }
    }
    public static DataTable Department {
      get { return DepartmentCache.GetObject(); }
    }

    /// <summary>
    /// Runs crElneLor.Startup() before any cached table is read.
    /// </summary>
    static ApplicationCache() {
      crElneLor.Startup();
    }

  }

}
