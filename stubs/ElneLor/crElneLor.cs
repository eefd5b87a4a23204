// Stand-in for crElneLor, the code-protection runtime injected into the original build (its code is not here).
// Startup() has nothing to unpack; CApplication reads its values from the web application's settings (web.config).
using System.Configuration;

public class crElneLor {

  public static void Startup() {
  }

  public class CApplication {

    public string ConnectionString() {
      ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["ElneLor"];
      return setting == null ? null : setting.ConnectionString;
    }

    public string Cp() {
      return ConfigurationManager.AppSettings["Cp"];
    }

    public string OcKey() {
      return ConfigurationManager.AppSettings["OcKey"];
    }
  }
}
