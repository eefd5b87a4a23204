#region Using_Directives
using System.Web;
using System.Data.SqlClient;
using System.Data.SqlTypes;
#endregion

namespace ElneLor.Components {
  /// <summary>
  /// ElneLor.NET SysLog
  /// </summary>
  public class SysLog {
    /// <summary>
    /// These numbers are the stored log type codes, so existing values must not be renumbered.
    /// </summary>
    public enum LogType : int {
      //登录
      Login = 1,
      //登录密码错误
      LoginPasswordError = 2,
      //增加部门
      DeptAdd = 3,
      //编辑部门
      DeptEdit = 4,
      //删除部门
      DeptDelete = 5,
      //增加用户
      UserAdd = 6,
      //编辑用户
      UserEdit = 7,
      //删除用户
      UserDelete = 8,
      //非法IP
      IpError = 9,
      //非法用户
      UserIdError = 10,
      //管理员重置密码
      AdminResetPassword = 11,
      //回撤短信
      SystemResCallBack = 12,
      //写考勤备注
      Attendance = 13,
      //修改密码
      ChangePassword = 14,
      //退出系统
      Logoff = 15,
      //非法禁用，系统自动退出
      LogDisabled = 16,
      //UsbKey错误
      UKeyError = 17
    }

    /// <summary>
    /// Runs crElneLor.Startup() before any log entry is written.
    /// </summary>
    static SysLog() {
      crElneLor.Startup();
    }

  }

}
