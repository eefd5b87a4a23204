#region Using_Directives
using System.Web;
using System.Data.SqlClient;

using log4net;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET Download
  /// </summary>
  public class Download {

    private static readonly ILog log = LogManager.GetLogger("Download");

    static Download() {
      // Runs crElneLor.Startup() before any download is served.
      crElneLor.Startup();
    }
  }
}
