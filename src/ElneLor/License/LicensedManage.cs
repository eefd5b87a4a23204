/*
 * Exposes licence details as get-only properties over private fields: holder, serial number,
 * edition, licence type, user limits, permitted modules, machine key, and agreement and trial
 * flags. The static constructor runs crElneLor.Startup() before any of them is read.
 */
#region Using_Directives
using System;
using log4net;
#endregion

namespace ElneLor.License {
  public class LicensedManage {
    ///<summary>
    /// Initialize Log4Net logging component
    ///</summary>
    private static ILog log = LogManager.GetLogger("LicensedManage");
    private string key;
    private string symkey;
    private string companyname;
    private string sn;
    private string versionname;
    private string ModuleNameS;
    private string modulenames;
    private string expiredate;
    private string machinekey;
    private int number;
    private int concurrent;
    private int license_type;
    private int trialdays;
    private bool isAgreementOk;
    private bool isUsersMore;
    private DateTime StrartTime;
    private int trialRemainDays;

    /// <summary>
    /// No member of this class writes the backing fields, so a new instance gives null strings, 0
    /// counts and false flags.
    /// </summary>
    public string MachineKey { get { return machinekey; } }
    public bool IsAgreementOk {
      get {
        return this.isAgreementOk;
      }
    }
    #region 公司名称

    /// <summary>
    /// 公司名称
    /// </summary>
    public string CompanyName { get { return companyname; } }
    #endregion

    #region 授权号

    /// <summary>
    /// 授权号
    /// </summary>
    public string SerialNumber { get { return sn; } }
    #endregion

    #region 版本类型

    /// <summary>
    /// 版本类型
    /// </summary>
    public string EditionName { get { return versionname; } }
    #endregion

    #region 许可类型（0:未知、1:正式、2:试用）

    //licence类型（0:未知、1:正式、2:试用）

    /// <summary>
    /// 许可类型（0:未知、1:正式、2:试用）
    /// </summary>
    public int LicenseType {
      // Nothing here assigns license_type, so a new instance reports 0.
      get { return license_type; }
    }
    #endregion

    #region 允许授权人数

    /// <summary>
    /// 允许授权人数
    /// </summary>
    public int UsersNumber {
      // UsersNumber reads number and OnlineNumber reads concurrent, so the total user limit and
      // the concurrent user limit are two separate values.
      get { return number; }
    }
    #endregion

    #region 允许最大并发人数

    /// <summary>
    /// 允许最大并发人数
    /// </summary>
    public int OnlineNumber {
      get { return concurrent; }
    }
    #endregion

    #region 允许模块

    /// <summary>
    /// 允许模块
    /// </summary>
    public string Modules {
      // Modules reads ModuleNameS, while ModuleNames reads modulenames. The two fields are
      // distinct even though their names differ only in letter case.
      get { return this.ModuleNameS; }
    }
    #endregion

    #region 允许模块名称

    /// <summary>
    /// 允许模块名称
    /// </summary>
    public string ModuleNames {
      get { return this.modulenames; }
    }
    #endregion

    #region 是否已超出许可

    //是否已超出许可
    /// <summary>
    /// 是否已超出许可
    /// </summary>
    public bool UsersMore {
      // This returns the stored isUsersMore flag as it is and does no comparison of user counts
      // here.
      get { return this.isUsersMore; }
    }
    #endregion

    #region 试用剩余天数

    /// <summary>
    /// 试用剩余天数
    /// </summary>
    public int TrialRemainDays {
      // Returns trialRemainDays as stored, with no date arithmetic in this getter.
      get { return this.trialRemainDays; }
    }
    #endregion

    /// <summary>
    /// Runs crElneLor.Startup() before any licence member is read.
    /// </summary>
    static LicensedManage() {
      crElneLor.Startup();
    }
  }
}
