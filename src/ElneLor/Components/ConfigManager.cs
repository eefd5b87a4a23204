/*
 * Holds the settings of the web.config section "ElneLor". ElneLorConfigHandler hands the section's
 * key/value pairs to the internal constructor, which converts each pair into a typed private field
 * exposed through a get-only property, and callers reach that instance through the static
 * ConfigAppSettings. The connection string, Cp and OcKey are never stored: each of their static
 * getters builds a new crElneLor.CApplication and asks it on every read. The two product names are
 * fixed strings, and Version and VersionName are public static fields that this class never
 * assigns.
 */
#region Using_Directives
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Web;
using log4net;
using System.Web.Security;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET ConfigManager
  /// </summary>
  public class ConfigManager {

    private static readonly ILog log = LogManager.GetLogger("ConfigManager");

    /// <summary>
    /// Each read builds a new crElneLor.CApplication and asks it again for the connection string.
    /// Nothing here caches the value.
    /// </summary>
    public static string ConnectionString
    {
      get {
        crElneLor.CApplication tCrElneLor = new crElneLor.CApplication();
        return tCrElneLor.ConnectionString();
      }
    }

    /// <summary>
    /// The settings of the web.config section "ElneLor", built by ElneLorConfigHandler.
    /// </summary>
    public static ConfigManager ConfigAppSettings
    {
      // GetSection returns null when no "ElneLor" section exists, so callers then get null. The
      // cast throws InvalidCastException if the section's handler returns anything other than a
      // ConfigManager.
      get { return (ConfigManager)ConfigurationManager.GetSection("ElneLor"); }
    }

    /// <summary>
    /// One entry per setting; an entry left out keeps 0, false or null.
    /// </summary>
    internal ConfigManager(NameValueCollection settings) {
      // Convert.ToInt32 throws FormatException for text that is not a whole number, for example
      // "20.5" or "abc". Any failed conversion makes the constructor throw, so no ConfigManager is
      // built at all.
      this.__AdministratorPrivId = Convert.ToInt32(settings["AdministratorPrivId"]);
      this.__AjaxInterval = Convert.ToInt32(settings["AjaxInterval"]);
      this.__AttachMaxSize = Convert.ToInt32(settings["AttachMaxSize"]);
      this.__ImageUploadMaxSize = Convert.ToInt32(settings["ImageUploadMaxSize"]);
      this.__PageSize = Convert.ToInt32(settings["PageSize"]);
      // Convert.ToBoolean accepts only "true" or "false" in any letter case, with surrounding
      // white space allowed. Values such as "1", "yes" or "on" throw FormatException.
      this.__SecurityVerifyCode = Convert.ToBoolean(settings["SecurityVerifyCode"]);
      this.__SecurityRember = Convert.ToBoolean(settings["SecurityRember"]);
      // String settings are stored exactly as written, with no trimming or checking.
      this.__MobileTypePriv = settings["MobileTypePriv"];
      this.__MobileRemindPriv = settings["MobileRemindPriv"];
      this.__MobileOutPriv = settings["MobileOutPriv"];
      this.__RtxEnabled = Convert.ToBoolean(settings["RtxEnabled"]);
      this.__SkypeButtonEnabled = Convert.ToBoolean(settings["SkypeButtonEnabled"]);
      this.__LoginKey = Convert.ToBoolean(settings["LoginKey"]);
      this.__WebSign = Convert.ToBoolean(settings["WebSign"]);
      this.__WebSignButton = settings["WebSignButton"];
      this.__OcMark = Convert.ToBoolean(settings["OcMark"]);
      this.__OAHelp = Convert.ToBoolean(settings["OAHelp"]);
      this.__Theme = settings["Theme"];
    }

    /// <summary>
    /// UserCache.IsAdministrator compares this id, as text, with each comma-separated entry of a
    /// user's FuncIdStr.
    /// </summary>
    public int AdministratorPrivId
    {
      get { return this.__AdministratorPrivId; }
    }

    public int AjaxInterval
    {
      get { return this.__AjaxInterval; }
    }

    public int AttachMaxSize
    {
      get { return this.__AttachMaxSize; }
    }
    public int ImageUploadMaxSize
    {
      get { return this.__ImageUploadMaxSize; }
    }
    public int PageSize
    {
      get { return this.__PageSize; }
    }

    public bool SecurityVerifyCode
    {
      get { return this.__SecurityVerifyCode; }
    }
    public bool SecurityRember
    {
      get { return this.__SecurityRember; }
    }

    /// <summary>
    /// These names are constants in code and do not depend on the configuration section.
    /// </summary>
    public static string ApplicationName
    {
      get { return "ElneLor.Net协同办公系统 2010"; }
    }

    public static string ApplicationShortName
    {
      get { return "ElneLor 2010"; }
    }

    /// <summary>
    /// This class never assigns these fields, so they read null until some caller sets them.
    /// </summary>
    public static string Version;
    public static string VersionName;

    public string MobileTypePriv
    {
      get { return this.__MobileTypePriv; }
    }
    public string MobileRemindPriv
    {
      get { return this.__MobileRemindPriv; }
    }
    public string MobileOutPriv
    {
      get { return this.__MobileOutPriv; }
    }

    public bool RtxEnabled
    {
      get { return this.__RtxEnabled; }
    }
    public bool SkypeButtonEnabled
    {
      get { return this.__SkypeButtonEnabled; }
    }

    public bool LoginKey
    {
      get { return this.__LoginKey; }
    }
    public bool WebSign
    {
      get { return this.__WebSign; }
    }
    public string WebSignButton
    {
      get { return this.__WebSignButton; }
    }
    public bool OcMark
    {
      get { return this.__OcMark; }
    }
    public bool OAHelp
    {
      get { return this.__OAHelp; }
    }
    public string Theme
    {
      get { return this.__Theme; }
    }

    /// <summary>
    /// This works like ConnectionString: every read builds a new crElneLor.CApplication, so two
    /// reads make two objects and two calls.
    /// </summary>
    public static string Cp
    {
      get {
        crElneLor.CApplication tCrElneLor = new crElneLor.CApplication();
        return tCrElneLor.Cp();
      }
    }
    public static string OcKey
    {
      get {
        crElneLor.CApplication tCrElneLor = new crElneLor.CApplication();
        return tCrElneLor.OcKey();
      }
    }

    /// <summary>
    /// Only the constructor writes these fields, and no member changes them afterwards, so an
    /// instance cannot change once built.
    /// </summary>
    private int __AdministratorPrivId;
    private int __AjaxInterval;
    private int __AttachMaxSize;
    private int __ImageUploadMaxSize;
    private int __PageSize;
    private bool __SecurityVerifyCode;
    private bool __SecurityRember;
    private string __MobileTypePriv;
    private string __MobileRemindPriv;
    private string __MobileOutPriv;
    private bool __RtxEnabled;
    private bool __SkypeButtonEnabled;
    private bool __LoginKey;
    private bool __WebSign;
    private string __WebSignButton;
    private bool __OcMark;
    private bool __OAHelp;
    private string __Theme;

    /// <summary>
    /// Runs crElneLor.Startup() before the first use of ConfigManager, including the static
    /// ConnectionString, Cp and OcKey.
    /// </summary>
    static ConfigManager() {
      crElneLor.Startup();
    }
  }
}
