#region Using_Directives
using System.Configuration;
using log4net;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET ElneLorConfigHandler
  /// </summary>
  public partial class ElneLorConfigHandler : IConfigurationSectionHandler {

    /// <summary>
    /// 日志生成器
    /// </summary>
    private static ILog log = LogManager.GetLogger("ElneLorConfigHandler");

    /// <summary>
    /// Runs crElneLor.Startup() before the configuration section is handled.
    /// </summary>
    static ElneLorConfigHandler() {
      crElneLor.Startup();
    }
  }
}
