#region Using_Directives
using System.Collections.Specialized;
using System.Configuration;
using System.Xml;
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
    /// Builds the ConfigManager from the section's &lt;add key="..." value="..."/&gt; entries.
    /// </summary>
    public object Create(object parent, object configContext, XmlNode section) {
      NameValueCollection settings = (NameValueCollection)new NameValueSectionHandler().Create(null, configContext, section);
      return new ConfigManager(settings);
    }

    /// <summary>
    /// Runs crElneLor.Startup() before the configuration section is handled.
    /// </summary>
    static ElneLorConfigHandler() {
      crElneLor.Startup();
    }
  }
}
