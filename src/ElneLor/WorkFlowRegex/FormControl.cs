#region Using_Directives
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Web;
using log4net;
#endregion

namespace ElneLor.WorkFlowRegex {
  /// <summary>
  /// 控件解析类
  /// </summary>
  public partial class FormControl {
    /// <summary>
    /// Log提醒
    /// </summary>
    private static ILog log = LogManager.GetLogger("FormControl");

    #region Private Variable
    private string html;
    /// <summary>
    /// 表单原始HTML
    /// </summary>
    private string source;
    /// <summary>
    /// 表单输出HTML
    /// </summary>
    private string result;
    /// <summary>
    /// HTML标识
    /// </summary>
    private string tag;
    /// <summary>
    /// 控件名称
    /// </summary>
    private string name;
    /// <summary>
    /// 控件标题
    /// </summary>
    private string title;
    /// <summary>
    /// 控件类型
    /// </summary>
    private string type;
    /// <summary>
    /// 控件样式
    /// </summary>
    private string pubclass;
    /// <summary>
    /// DataList宏控件的数据
    ///格式：DataFrom/SqlText/数据库名/数据库登录名/密码/SQL语句[/SQL语句内的连接符#号替换为/]
    /// </summary>
    private string dataFld;
    /// <summary>
    /// DataList宏控件的数据源
    /// 指定是自定义表单数据还是从SQL语句中来
    ///（格式：DataFrom/SqlText/数据库名/数据库登录名/密码/SQL语句[/SQL语句内的连接符#号替换为/]）
    /// </summary>
    private string dataSrc;
    /// <summary>
    /// DataList宏控件以@数据库字符分割以便后面的格式化输出
    /// </summary>
    private string lvTitle;
    /// <summary>
    /// DataList宏控件以@数据库字符分割的字符串，为了判断是否是DataList控件，以便格式化输出
    /// </summary>
    private string lvSize;
    /// <summary>
    /// 控件值
    /// </summary>
    private string value;
    /// <summary>
    /// 控件是否只读
    /// </summary>
    private bool readOnly;
    /// <summary>
    /// 控件值
    /// </summary>
    private string setValue;
    /// <summary>
    /// 控件类型
    /// </summary>
    private ControlType controlType;
    /// <summary>
    /// 控件序列
    /// </summary>
    private int sequence;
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
    /// <summary>
    /// 是否自动计算值
    /// </summary>
    private bool autoMacro;
    /// <summary>
    /// 是否隐藏
    /// </summary>
    private bool hidden;
    /// <summary>
    /// This field is captured from HttpContext.Current when the object is constructed. Constructing
    /// a FormControl outside a request therefore throws NullReferenceException.
    /// </summary>
    private HttpResponse outPut = HttpContext.Current.Response;
    #endregion

    #region Public Properties
    /// <summary>
    /// 表单原始HTML
    /// </summary>
    public string Source {
      get { return source; }
      set { source = value; }
    }
    /// <summary>
    /// 表单输出HTML
    /// </summary>
    public string Result {
      get { return result; }
      set { result = value; }
    }
    /// <summary>
    /// HTML标识
    /// </summary>
    public string Tag {
      get { return tag; }
      set { tag = value; }
    }
    /// <summary>
    /// 控件名称
    /// </summary>
    public string Name {
      get { return name; }
      set { name = value; }
    }
    /// <summary>
    /// 控件标题
    /// </summary>
    public string Title {
      get { return title; }
      set { title = value; }
    }
    /// <summary>
    /// 控件类型
    /// </summary>
    public string Type {
      get { return type; }
      set { type = value; }
    }
    /// <summary>
    /// 控件样式
    /// </summary>
    public string Class {
      get { return pubclass; }
      set { pubclass = value; }
    }
    /// <summary>
    /// 数据项目（宏控件会用到）
    /// </summary>
    public string DataFld {
      // The format is DataFrom/SqlText/database/login/password/SQL, with any # inside the SQL
      // standing in for /.
      get { return dataFld; }
      set { dataFld = value; }
    }
    /// <summary>
    /// 数据来源（宏控件会用到）
    /// </summary>
    public string DataSrc {
      get { return dataSrc; }
      set { dataSrc = value; }
    }
    /// <summary>
    /// DataList的标题分隔
    /// </summary>
    public string LvTitle {
      get { return lvTitle; }
      set { lvTitle = value; }
    }
    /// <summary>
    /// DataList的大小
    /// </summary>
    public string LvSize {
      get { return lvSize; }
      set { lvSize = value; }
    }
    /// <summary>
    /// 已保存的值
    /// </summary>
    public string Value {
      get { return this.value; }
      set { this.value = value; }
    }
    /// <summary>
    /// 只读属性
    /// </summary>
    public bool ReadOnly {
      get { return readOnly; }
      set { readOnly = value; }
    }
    /// <summary>
    /// 要设定的值（当宏控件的值需要用到SQL语句取时）
    /// 只有宏控件会用到（如果是宏控件，会同时设定Name与DataFld的值，而setValue则取代Value）
    /// （如果是非宏控件，则是根据SQL语句查出值来，然后设定它及表单对应的控件）
    /// </summary>
    public string SetValue {
      // For macro controls, SetValue replaces Value; for other controls it holds a value taken by
      // SQL and written back to the form control.
      get { return setValue; }
      set { setValue = value; }
    }
    /// <summary>
    /// 控件类型
    /// </summary>
    public ControlType ControlType {
      get { return controlType; }
      set { controlType = value; }
    }
    /// <summary>
    /// 控件序列
    /// </summary>
    public int Sequence {
      get { return sequence; }
      set { sequence = value; }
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
    /// 是否自动计算值
    /// </summary>
    public bool AutoMacro {
      get { return autoMacro; }
      set { autoMacro = value; }
    }
    /// <summary>
    /// 是否隐藏
    /// </summary>
    public bool Hidden {
      get { return hidden; }
      set { hidden = value; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// 基本属性分析
    /// </summary>
    public void BaseAttributeAnalyze() {
      // The name and type are analysed before the title, so that order is kept here.
      NameTyteAnalyze();
      TitleAnalyze();
    }
    #endregion

    #region Construct
    /// <summary>
    /// 构造函数
    /// </summary>
    static FormControl() {
      // Runs crElneLor.Startup() before any control is parsed.
      crElneLor.Startup();
    }
    #endregion
  }
}
