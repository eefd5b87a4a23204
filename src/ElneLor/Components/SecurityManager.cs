#region Using_Directives
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Security.Cryptography;
using log4net;
using System.Web;
using System.Web.Security;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET SecurityManager
  /// </summary>
  public class SecurityManager {

    /// <summary>
    /// Runs crElneLor.Startup() once per AppDomain, before the first instance or static member of
    /// this class is used.
    /// </summary>
    static SecurityManager() {
      crElneLor.Startup();
    }

    public SecurityManager() {
    }

  }
}
