#region Using_Directives
using System;
using System.Text;
#endregion

namespace ElneLor.WorkFlowRegex {
  /// <summary>
  /// 流程图控件
  /// </summary>
  public class VmlControl {
    /// <summary>
    /// 编号
    /// </summary>
    private int id;
    /// <summary>
    /// 步骤
    /// </summary>
    private int prcsId;
    /// <summary>
    /// 下一个步骤
    /// </summary>
    private int nextPrcsId;
    /// <summary>
    /// 步骤名称
    /// </summary>
    private string prcsName;
    /// <summary>
    /// 步骤主办人
    /// </summary>
    private string prcsTo;
    /// <summary>
    /// 控件左边定位
    /// </summary>
    private int setLeft;
    /// <summary>
    /// 控件上边定位
    /// </summary>
    private int setTop;
    /// <summary>
    /// 索引
    /// </summary>
    private int index;
    /// <summary>
    /// 步骤编号列表
    /// </summary>
    private int prcsCount;
    /// <summary>
    /// 是否只读
    /// </summary>
    private bool isView;
    /// <summary>
    /// 是否子流程
    /// </summary>
    private bool isChildFlow;
    /// <summary>
    /// 控件样式
    /// </summary>
    private StringBuilder source = new StringBuilder();

    /// <summary>
    /// 编号
    /// </summary>
    public int Id {
      // Id, PrcsId and NextPrcsId are plain ints with no range checks. Zero is their unset
      // default.
      get { return id; }
      set { id = value; }
    }
    /// <summary>
    /// 步骤
    /// </summary>
    public int PrcsId {
      get { return prcsId; }
      set { prcsId = value; }
    }
    /// <summary>
    /// 下一个步骤
    /// </summary>
    public int NextPrcsId {
      get { return nextPrcsId; }
      set { nextPrcsId = value; }
    }
    /// <summary>
    /// 步骤名称
    /// </summary>
    public string PrcsName {
      get { return prcsName; }
      set { prcsName = value; }
    }
    /// <summary>
    /// 步骤主办人
    /// </summary>
    public string PrcsTo {
      get { return prcsTo; }
      set { prcsTo = value; }
    }
    /// <summary>
    /// 控件左边定位
    /// </summary>
    public int SetLeft {
      // SetLeft and SetTop are the pixel-free integer offsets for placing this step's shape. They
      // stay 0 until they are set.
      get { return setLeft; }
      set { setLeft = value; }
    }
    /// <summary>
    /// 控件上边定位
    /// </summary>
    public int SetTop {
      get { return setTop; }
      set { setTop = value; }
    }
    /// <summary>
    /// 索引
    /// </summary>
    public int Index {
      get { return index; }
      set { index = value; }
    }
    /// <summary>
    /// 步骤编号列表
    /// </summary>
    public int PrcsCount {
      get { return prcsCount; }
      set { prcsCount = value; }
    }
    /// <summary>
    /// 是否只读
    /// </summary>
    public bool IsView {
      get { return isView; }
      set { isView = value; }
    }
    /// <summary>
    /// 是否子流程
    /// </summary>
    public bool IsChildFlow {
      get { return isChildFlow; }
      set { isChildFlow = value; }
    }

    /// <summary>
    /// Runs crElneLor.Startup() before any flow-chart step is built.
    /// </summary>
    static VmlControl() {
      crElneLor.Startup();
    }
  }
}
