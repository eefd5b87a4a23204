/*
 * Carries the text, image and size values used to brand the interface, each exposed as a get-only
 * property over a private field. The static constructor runs crElneLor.Startup() before first use.
 */
#region Using_Directives
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Web;
using log4net;
using log4net.Config;
using log4net.Repository;
#endregion

namespace ElneLor.Components {
  public class InterfaceCache {

    private static ILog log = LogManager.GetLogger("InterfaceCache");

    public string IeTitle
    {
      get { return this.strIeTitle; }
    }
    public string StatusText
    {
      get { return this.strStatusText; }
    }
    public string BannerText
    {
      get { return this.strBannerText; }
    }
    public string BannerFont
    {
      get { return this.strBannerFont; }
    }
    public string LogoImg
    {
      get { return this.strLogoImg; }
    }
    public Int32 LogoWidth
    {
      get { return this.intLogoWidth; }
    }
    public Int32 LogoHeight
    {
      get { return this.intLogoHeight; }
    }
    public string LoginImg
    {
      get { return this.strLoginImg; }
    }

    /// <summary>
    /// No constructor or setter writes these fields, so a new instance returns null for every
    /// string and 0 for LogoWidth and LogoHeight.
    /// </summary>
    private string strIeTitle;
    private string strStatusText;
    private string strBannerText;
    private string strBannerFont;
    private string strLogoImg;
    private int intLogoWidth;
    private int intLogoHeight;
    private string strLoginImg;

    /// <summary>
    /// Runs crElneLor.Startup() before any branding value is read.
    /// </summary>
    static InterfaceCache() {
      crElneLor.Startup();
    }
  }
}
