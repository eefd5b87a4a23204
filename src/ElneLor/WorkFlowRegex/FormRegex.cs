#region Using_Directives
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Collections;
using log4net;
#endregion

namespace ElneLor.WorkFlowRegex {
  /// <summary>
  /// 表单解析
  /// 碰到转义字符：\转义为\\ ， "转义为\"
  /// </summary>
  public partial class FormRegex {
    /// <summary>
    /// Log提醒
    /// </summary>
    private static ILog log = LogManager.GetLogger("FormRegex");

    #region Private Member Variables
    /// <summary>
    /// 表单原始HTML
    /// </summary>
    private string formSource;
    /// <summary>
    /// 是否固定流程
    /// </summary>
    private bool isFixedFlow;
    /// <summary>
    /// 控制文件路径
    /// </summary>
    private string controlFilePath;
    /// <summary>
    /// 最终表单的html
    /// </summary>
    private string resultForm;
    /// <summary>
    /// 宏控件
    /// </summary>
    private string processItem;
    /// <summary>
    /// 隐藏域
    /// </summary>
    private string hiddenItem;
    /// <summary>
    /// autoItem
    /// </summary>
    private string autoItem;
    /// <summary>
    /// 宏控件的原始值(会传送给客户端后再接收回来)
    /// </summary>
    private ArrayList value = new ArrayList();
    /// <summary>
    /// 宏控件数据项目
    /// </summary>
    private ArrayList setValue = new ArrayList();
    /// <summary>
    /// 控件名称（title）
    /// </summary>
    private ArrayList title = new ArrayList();
    /// <summary>
    /// 表单名称
    /// </summary>
    private string formName;
    /// <summary>
    /// 流程实例ID
    /// </summary>
    private int runId;
    /// <summary>
    /// 流程实例名称
    /// </summary>
    private string runName;
    /// <summary>
    /// 流程创建时间
    /// </summary>
    private DateTime runDateTime;
    /// <summary>
    /// 经办人
    /// </summary>
    private Hashtable prcsUser1;
    /// <summary>
    /// 主办人
    /// </summary>
    private Hashtable prcsUser2;
    #endregion

    #region Public Properties
    /// <summary>
    /// 表单原始HTML
    /// </summary>
    public string HtmlSource {
      // The raw form HTML that the analysis methods read. Per the class note, a backslash is
      // escaped as \\ and a quote as \".
      get { return formSource; }
      set { formSource = value; }
    }
    /// <summary>
    /// 表单解析出后生成的HTML
    /// </summary>
    public string HtmlResult {
      get { return resultForm; }
      set { resultForm = value; }
    }
    /// <summary>
    /// 宏控件
    /// </summary>
    public string ProcessItem {
      get { return processItem; }
    }
    /// <summary>
    /// 隐藏域
    /// </summary>
    public string HiddenItem {
      get { return hiddenItem; }
    }
    /// <summary>
    /// autoItem
    /// </summary>
    public string AutoItem {
      get { return autoItem; }
    }
    /// <summary>
    /// 宏控件的原始值
    /// </summary>
    public ArrayList Value {
      // The setter replaces the list reference outright, so callers holding the old list will not
      // see later changes.
      get { return value; }
      set { this.value = value; }
    }
    /// <summary>
    /// 宏控件数据项目
    /// </summary>
    public ArrayList SetValue {
      get { return setValue; }
      set { setValue = value; }
    }
    /// <summary>
    /// 控件名称（title）
    /// </summary>
    public ArrayList Title {
      get { return title; }
      set { title = value; }
    }
    /// <summary>
    /// 表单名称
    /// </summary>
    public string FormName {
      get { return formName; }
      set { formName = value; }
    }
    /// <summary>
    /// 流程实例ID
    /// </summary>
    public int RunId {
      get { return runId; }
      set { runId = value; }
    }
    /// <summary>
    /// 流程实例名称
    /// </summary>
    public string RunName {
      get { return runName; }
      set { runName = value; }
    }
    /// <summary>
    /// 流程创建时间
    /// </summary>
    public DateTime RunDateTime {
      get { return runDateTime; }
      set { runDateTime = value; }
    }
    /// <summary>
    /// 经办人
    /// </summary>
    public Hashtable PrcsUser1 {
      // The handler and host tables are null by default; only the caller's setter fills them.
      get { return prcsUser1; }
      set { prcsUser1 = value; }
    }
    /// <summary>
    /// 主办人
    /// </summary>
    public Hashtable PrcsUser2 {
      get { return prcsUser2; }
      set { prcsUser2 = value; }
    }
    /// <summary>
    /// 固定流程1自由流程0
    /// </summary>
    public bool IsFixedFlow {
      // true means a fixed flow and false means a free flow.
      get { return isFixedFlow; }
      set { isFixedFlow = value; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// 获取表单显示结果HTML
    /// </summary>
    /// <returns>HTML</returns>
    public string GetHtmlView() {
      // Each public Get method only forwards to its Init counterpart, so all parsing work lives in
      // those private methods.
      return InitialHtmlView();
    }
    /// <summary>
    /// 解析表单规则
    /// </summary>
    /// <returns></returns>
    public string GetHtmlAnalyze() {
      return InitializeHtmlAnalyze();
    }
    /// <summary>
    /// 获取Html表单查询结果HTML表格
    /// </summary>
    /// <returns>表格</returns>
    public DataTable GetHtmlQuery() {
      return InitHtmlQuery();
    }
    /// <summary>
    /// 获取原始宏控件已保存的值
    /// </summary>
    /// <returns>值集合</returns>
    public ArrayList GetOriginalValue() {
      return InitOriginalValue();
    }
    /// <summary>
    /// 获取原始控件标题
    /// </summary>
    /// <returns>标题</returns>
    public ArrayList GetTitleValue() {
      return InitTitleValue();
    }
    /// <summary>
    /// 获取控件基本属性值
    /// </summary>
    /// <returns>基本属性表</returns>
    public DataTable GetControlBaseAttribute() {
      return InitControlBaseAttribute();
    }
    #endregion

    /// <summary>
    /// Runs crElneLor.Startup() before any form parsing.
    /// </summary>
    static FormRegex() {
      crElneLor.Startup();
    }
  }
}
