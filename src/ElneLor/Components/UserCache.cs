/*
 * Holds one user's profile values as get-only properties over private fields: identity,
 * department, privilege, menu and layout choices, mailbox limits and state numbers. UserId is the
 * only one that can be set from outside. IsAdministrator is the only computed member: it takes the
 * administrator privilege id from ConfigManager.ConfigAppSettings and looks for it among the
 * comma-separated entries of FuncIdStr. The static constructor runs crElneLor.Startup() before
 * first use.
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
  /// <summary>
  /// ElneLor.NET UserCache
  /// </summary>
  public class UserCache {

    private static ILog log = LogManager.GetLogger("UserCache");

    /// <summary>
    /// This is the only setter. The other fields have no writer in this class, so on a new instance
    /// they hold null, 0 or false.
    /// </summary>
    public string UserId
    {
      set { this.__UserId = value; }
      get { return __UserId; }
    }
    public string UserId2
    {
      get { return __UserId2; }
    }
    public string UserName
    {
      get { return __UserName; }
    }
    public int DeptId
    {
      get { return __DeptId; }
    }
    public string DeptId2
    {
      get { return __DeptId2; }
    }
    public string DeptName
    {
      get { return this.__DeptName; }
    }
    public int PrivId
    {
      get { return __PrivId; }
    }
    public string PrivId2
    {
      get { return __PrivId2; }
    }
    public string PrivName
    {
      get { return this.__PrivName; }
    }
    public string PostPriv
    {
      get { return this.__PostPriv; }
    }
    public string PostDept
    {
      get { return this.__PostDept; }
    }
    public string FuncIdStr
    {
      get { return this.__FuncIdStr; }
    }
    public string NickName
    {
      get { return this.__NickName; }
    }
    public int Avatar
    {
      get { return this.__Avatar; }
    }
    public bool MenuType
    {
      get { return this.__MenuType; }
    }
    public bool MenuHide
    {
      get { return this.__MenuHide; }
    }
    public bool SmsOn
    {
      get { return this.__SmsOn; }
    }
    public int CallSound
    {
      get { return this.__CallSound; }
    }
    public int Theme
    {
      get { return this.__Theme; }
    }
    public string MytableLeft
    {
      get { return this.__MytableLeft; }
    }
    public string MytableRight
    {
      get { return this.__MytableRight; }
    }

    public int EmailCapacity
    {
      get { return this.__EmailCapacity; }
    }
    public int FolderCapacity
    {
      get { return this.__FolderCapacity; }
    }

    public int State
    {
      get { return this.__State; }
    }
    public int NotUser
    {
      get { return this.__NotUser; }
    }
    public int NotTable
    {
      get { return this.__NotTable; }
    }
    public string DefaultMenu
    {
      get { return this.__DefaultMenu; }
    }
    public string TablePhoto
    {
      get { return this.__TablePhoto; }
    }
    public int WebmailNum
    {
      get { return this.__WebmailNum; }
    }
    public int WebmailCapacity
    {
      get { return this.__WebmailCapacity; }
    }

    public bool IsAdministrator
    {
      get {
        // The configuration is read again on every call. If the "ElneLor" section is absent,
        // ConfigAppSettings is null and this line throws NullReferenceException.
        int privId = ConfigManager.ConfigAppSettings.AdministratorPrivId;
        // A null FuncIdStr makes Split throw NullReferenceException. For example, "3,12,7" gives
        // {"3","12","7"}, while an empty string gives one empty entry rather than an empty array.
        string[] FuncIds = this.FuncIdStr.Split(',');
        if ((FuncIds == null) || (FuncIds.Length == 0)) {
          return false;
        } else {
          // Each entry must match the id text exactly. With AdministratorPrivId 12, "3,12,7"
          // returns true at the second entry. "3, 12" returns false because " 12" keeps its
          // leading space, and "012" also returns false.
          for (int i = 0; i < FuncIds.Length; i++) {
            if (String.Compare(FuncIds[i], privId.ToString()) == 0) {
              return true;
            }
          }
          return false;
        }
      }
    }

    /// <summary>
    /// Backing fields for the properties above. Only __UserId is written in this class.
    /// </summary>
    private string __UserId;
    private string __UserId2;
    private string __UserName;
    private int __DeptId;
    private string __DeptId2;
    private string __DeptName;
    private int __PrivId;
    private string __PrivId2;
    private string __PrivName;
    private string __PostPriv;
    private string __PostDept;
    private string __FuncIdStr;
    private string __NickName;
    private int __Avatar;
    private bool __MenuType;
    private bool __MenuHide;
    private bool __SmsOn;
    private int __CallSound;
    private int __Theme;
    private string __MytableLeft;
    private string __MytableRight;
    private int __EmailCapacity;
    private int __FolderCapacity;
    private int __State;
    private int __NotUser;
    private int __NotTable;
    private string __DefaultMenu;
    private string __TablePhoto;
    private int __WebmailNum;
    private int __WebmailCapacity;

    /// <summary>
    /// Runs crElneLor.Startup() before any UserCache member is first used.
    /// </summary>
    static UserCache() {
      crElneLor.Startup();
    }
  }

}
