/*
 * Gives pages a common base: BasePage exposes a get-only Conn connection and ModulePage derives
 * from it. Both static constructors call crElneLor.Startup() before the type is first used.
 */
#region Using_Directives
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.UI;
using log4net;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET BasePage
  /// </summary>
  public class BasePage : Page {

    private SqlConnection _Conn;

    public SqlConnection Conn {
      get { return _Conn; }
    }

    static BasePage() {
      crElneLor.Startup();
    }

  }

  /// <summary>
  /// 所有模块页面需继承此类
  /// 任何未继承此类页面均无法直接访问
  /// </summary>
  public class ModulePage : BasePage {

    static ModulePage() {
      crElneLor.Startup();
    }
  }
}
