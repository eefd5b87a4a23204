/*
 * Parses the form HTML (formSource) into FormControl objects and builds several views of it: the
 * fillable form with its bookkeeping strings, a read-only display, title and saved-value lists,
 * and two DataTables. AnalyzeControls finds each input, textarea and select, copies in the run
 * details, and for macro controls computes SetValue from MacroRows. MacroRows reads a workflow
 * field, a handler list or an SQL query written into DataFld. Replace runs the same regex over
 * formSource again and swaps the nth match for the render of the nth control. Each Init method
 * parses again, so macro SQL runs again on each call.
 */
#region Using_Directives
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using ElneLor.Components;
#endregion

namespace ElneLor.WorkFlowRegex {
  /// <summary>
  /// 表单解析：找出HtmlSource中的每个input、textarea、select并生成FormControl
  /// </summary>
  public partial class FormRegex {
    /// <summary>
    /// 表单控件
    /// </summary>
    private static readonly Regex controlRegex = new Regex(@"<input\b(?:[^>""']|""[^""]*""|'[^']*')*>|<textarea\b.*?</textarea\s*>|<select\b.*?</select\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    /// <summary>
    /// Gives the HTML that replaces one control's match in the form source.
    /// </summary>
    private delegate string ControlRender(FormControl control);

    /// <summary>
    /// 解析表单规则：生成要填写的表单（HtmlResult）及ProcessItem、HiddenItem、AutoItem
    /// </summary>
    private string InitializeHtmlAnalyze() {
      ArrayList controls = AnalyzeControls();
      StringBuilder process = new StringBuilder(), hiddens = new StringBuilder(), autos = new StringBuilder();
      // The value and setValue lists are filled in parallel, one entry per macro control in
      // document order.
      value.Clear();
      setValue.Clear();
      foreach (FormControl control in controls) {
        if (IsMacro(control)) {
          // For example, macro controls A and B give ProcessItem "A,B" and hidden fields
          // A_ORIGINAL and B_ORIGINAL that hold their values as parsed from the form.
          process.Append(process.Length > 0 ? "," : "").Append(control.Name);
          hiddens.AppendFormat("<input type=\"hidden\" name=\"{0}_ORIGINAL\" value=\"{1}\">", HttpUtility.HtmlAttributeEncode(control.Name), HttpUtility.HtmlAttributeEncode(control.Value));
          value.Add(control.Value);
          setValue.Add(control.SetValue);
        }
        if (control.AutoMacro) {
          autos.Append(autos.Length > 0 ? "," : "").Append(control.Name);
        }
      }
      processItem = process.ToString();
      hiddenItem = hiddens.ToString();
      autoItem = autos.ToString();
      // Rendering also stores each control's HTML in its Result.
      resultForm = Replace(controls, ControlHtml);
      return resultForm;
    }

    /// <summary>
    /// 表单显示结果：每个控件换成它的值
    /// </summary>
    private string InitialHtmlView() {
      return Replace(AnalyzeControls(), delegate(FormControl control) {
        // Hidden controls vanish from the display.
        if (control.Hidden) {
          return "";
        }
        if (control.ControlType == ControlType.ListView) {
          return ListViewTable(control);
        }
        // Encoding comes before the newline replacement, so the inserted <br> tags are not
        // escaped.
        return HttpUtility.HtmlEncode(DisplayText(control) ?? "").Replace("\n", "<br>");
      });
    }

    /// <summary>
    /// 控件标题（按文档顺序）
    /// </summary>
    private ArrayList InitTitleValue() {
      // Clearing first stops repeated calls from piling up entries.
      title.Clear();
      foreach (FormControl control in AnalyzeControls()) {
        title.Add(control.Title);
      }
      return title;
    }

    /// <summary>
    /// 宏控件已保存的值（按文档顺序）
    /// </summary>
    private ArrayList InitOriginalValue() {
      value.Clear();
      foreach (FormControl control in AnalyzeControls()) {
        if (IsMacro(control)) {
          value.Add(control.Value);
        }
      }
      return value;
    }

    /// <summary>
    /// 控件基本属性表：每个控件一行
    /// </summary>
    private DataTable InitControlBaseAttribute() {
      DataTable table = new DataTable("ControlBaseAttribute");
      table.Columns.Add("Sequence", typeof(int));
      // The column order must match the argument order in Rows.Add below: Sequence, then ten text
      // columns, then ReadOnly and Hidden.
      foreach (string column in new string[] { "Name", "Title", "Type", "ControlType", "Class", "DataFld", "DataSrc", "LvTitle", "LvSize", "Value" }) {
        table.Columns.Add(column, typeof(string));
      }
      table.Columns.Add("ReadOnly", typeof(bool));
      table.Columns.Add("Hidden", typeof(bool));
      foreach (FormControl control in AnalyzeControls()) {
        table.Rows.Add(control.Sequence, control.Name, control.Title, control.Type, control.ControlType.ToString(), control.Class,
          control.DataFld, control.DataSrc, control.LvTitle, control.LvSize, control.Value, control.ReadOnly, control.Hidden);
      }
      return table;
    }

    /// <summary>
    /// 表单查询结果表：每个控件一列（列名为控件名称，标题为控件标题），一行显示值
    /// </summary>
    private DataTable InitHtmlQuery() {
      DataTable table = new DataTable(formName);
      ArrayList controls = AnalyzeControls();
      ArrayList cells = new ArrayList();
      foreach (FormControl control in controls) {
        // Unnamed controls are skipped and a repeated name keeps its first control; cells grows in
        // step with the columns, so the single row lines up.
        if (!string.IsNullOrEmpty(control.Name) && !table.Columns.Contains(control.Name)) {
          table.Columns.Add(control.Name, typeof(string)).Caption = control.Title;
          cells.Add(DisplayText(control));
        }
      }
      table.Rows.Add(cells.ToArray());
      return table;
    }

    /// <summary>
    /// 找出表单中的控件，每个控件带上序号及流程实例信息并分析其属性；宏控件取得要设定的值
    /// </summary>
    private ArrayList AnalyzeControls() {
      ArrayList controls = new ArrayList();
      foreach (Match match in controlRegex.Matches(formSource ?? "")) {
        FormControl control = new FormControl();
        control.Source = formSource;
        control.Tag = match.Value;
        // The sequence is 1-based and follows document order.
        control.Sequence = controls.Count + 1;
        control.FormName = formName;
        control.RunId = runId;
        control.RunName = runName;
        control.RunDateTime = runDateTime;
        control.PrcsUser1 = prcsUser1;
        control.PrcsUser2 = prcsUser2;
        control.BaseAttributeAnalyze();
        if (IsMacro(control)) {
          ArrayList rows = MacroRows(control);
          // MacroInput shows the last column of every row, joined by commas: rows ["1","A"] and
          // ["2","B"] give "A,B", and no rows give "". When MacroRows returns null, SetValue is
          // not assigned here.
          if (rows != null && control.ControlType == ControlType.MacroInput) {
            ArrayList texts = new ArrayList();
            foreach (string[] row in rows) {
              texts.Add(row[row.Length - 1]);
            }
            control.SetValue = string.Join(",", (string[])texts.ToArray(typeof(string)));
          } else if (rows != null) {
            // MacroSelect keeps a non-empty saved value; otherwise the first row's first column is
            // preselected, e.g. rows ["3","X"], ["5","Y"] with an empty Value give "3". With no
            // rows, SetValue is Value.
            control.SetValue = !string.IsNullOrEmpty(control.Value) || rows.Count == 0 ? control.Value : ((string[])rows[0])[0];
          }
        }
        controls.Add(control);
      }
      return controls;
    }

    /// <summary>
    /// 以render的结果依次替换表单中的控件
    /// </summary>
    private string Replace(ArrayList controls, ControlRender render) {
      int index = 0;
      // The nth match is paired with controls[n], which holds only when controls came from this
      // same formSource through AnalyzeControls.
      return controlRegex.Replace(formSource ?? "", delegate(Match match) {
        FormControl control = (FormControl)controls[index++];
        control.Result = render(control);
        return control.Result;
      });
    }

    /// <summary>
    /// 要填写的表单中的控件：已保存的值留在原处，宏控件以SetValue取代Value，隐藏控件成为隐藏域
    /// </summary>
    private string ControlHtml(FormControl control) {
      // A hidden macro carries its computed value; other hidden controls carry their saved one.
      if (control.Hidden) {
        return string.Format("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", HttpUtility.HtmlAttributeEncode(control.Name), HttpUtility.HtmlAttributeEncode(control.SetValue ?? control.Value));
      }
      if (control.ControlType == ControlType.ListView) {
        return ListViewTable(control) + string.Format("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", HttpUtility.HtmlAttributeEncode(control.Name), HttpUtility.HtmlAttributeEncode(control.Value));
      }
      if (control.SetValue == null) {
        // A control without a SetValue is left exactly as written, keeping any value already in
        // the tag.
        return control.Tag;
      }
      // The start match ends before the closing >, which is why each branch appends ">".
      Match start = FormControl.elementRegex.Match(control.Tag);
      if (control.ControlType == ControlType.MacroInput && start.Groups[1].Value.Equals("textarea", StringComparison.OrdinalIgnoreCase)) {
        return start.Value + ">" + HttpUtility.HtmlEncode(control.SetValue) + "</textarea>";
      }
      if (control.ControlType == ControlType.MacroInput) {
        string attributes = FormControl.attributeRegex.Replace(start.Groups[2].Value, delegate(Match attribute) {
          return attribute.Groups[1].Value.Equals("value", StringComparison.OrdinalIgnoreCase) ? "" : attribute.Value;
        });
        // Example: <input name="a" value="x" /> with SetValue "y" loses value="x", the trailing "
        // /" is trimmed, and the result is <input name="a" value="y">.
        return string.Format("<{0}{1} value=\"{2}\">", start.Groups[1].Value, attributes.TrimEnd(' ', '/'), HttpUtility.HtmlAttributeEncode(control.SetValue));
      }
      // The remaining case rebuilds the select with one option per row.
      StringBuilder select = new StringBuilder(start.Value).Append(">");
      foreach (string[] row in MacroRows(control)) {
        // For a one-column row the value and the text are the same cell.
        select.AppendFormat("<option value=\"{0}\"{1}>{2}</option>", HttpUtility.HtmlAttributeEncode(row[0]), row[0] == control.SetValue ? " selected" : "", HttpUtility.HtmlEncode(row[row.Length - 1]));
      }
      return select.Append("</select>").ToString();
    }

    /// <summary>
    /// 控件显示的文字
    /// </summary>
    private string DisplayText(FormControl control) {
      switch (control.ControlType) {
        case ControlType.Checkbox:
          return control.Value == "on" ? "☑" : "☐";
        case ControlType.Select:
          foreach (Match option in FormControl.optionRegex.Matches(control.Tag)) {
            Hashtable attributes = FormControl.TagAttributes("<option " + option.Groups[1].Value + ">");
            string text = HttpUtility.HtmlDecode(option.Groups[2].Value.Trim());
            // The option's value attribute is compared, or its decoded text when it has none; if
            // nothing matches, the raw value is shown.
            if ((attributes.ContainsKey("value") ? (string)attributes["value"] : text) == control.Value) {
              return text;
            }
          }
          return control.Value;
        case ControlType.MacroSelect:
          ArrayList rows = MacroRows(control);
          if (rows != null) {
            foreach (string[] row in rows) {
              // The display text is the last column of the row whose first column equals SetValue.
              if (row[0] == control.SetValue) {
                return row[row.Length - 1];
              }
            }
          }
          return control.SetValue ?? control.Value;
        default:
          return control.SetValue ?? control.Value;
      }
    }

    /// <summary>
    /// DataList：以lv_title为表头、lv_size为列宽（均以@分割），行取自DataFld的SQL，否则取自已保存的值（行以换行、列以@分割）
    /// </summary>
    private string ListViewTable(FormControl control) {
      StringBuilder table = new StringBuilder("<table border=\"1\" cellspacing=\"0\"><tr>");
      // lv_title "Name@Qty" with lv_size "120" gives two headers, the second with an empty width.
      // A missing lv_title still yields one empty header.
      string[] titles = (control.LvTitle ?? "").Split('@');
      string[] sizes = (control.LvSize ?? "").Split('@');
      for (int i = 0; i < titles.Length; i++) {
        table.AppendFormat("<th width=\"{0}\">{1}</th>", i < sizes.Length ? HttpUtility.HtmlAttributeEncode(sizes[i]) : "", HttpUtility.HtmlEncode(titles[i]));
      }
      table.Append("</tr>");
      // A DataFld that MacroRows cannot read (null result) falls back to the saved value.
      ArrayList rows = string.IsNullOrEmpty(control.DataFld) ? null : MacroRows(control);
      if (rows == null) {
        rows = new ArrayList();
        // Value "a@1\r\nb@2" gives rows [a, 1] and [b, 2]; blank lines are dropped.
        foreach (string line in (control.Value ?? "").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
          rows.Add(line.Split('@'));
        }
      }
      foreach (string[] row in rows) {
        table.Append("<tr>");
        foreach (string cell in row) {
          table.AppendFormat("<td>{0}</td>", HttpUtility.HtmlEncode(cell));
        }
        table.Append("</tr>");
      }
      return table.Append("</table>").ToString();
    }

    private static bool IsMacro(FormControl control) {
      return control.ControlType == ControlType.MacroInput || control.ControlType == ControlType.MacroSelect;
    }

    /// <summary>
    /// 宏控件的数据：每行第一列为值、最后一列为显示文字。
    /// DataFld为FormName、RunId、RunName、RunDateTime、PrcsUser1、PrcsUser2时取流程实例信息；
    /// 为DataFrom/SqlText/数据库名/数据库登录名/密码/SQL语句时执行该SQL；其余返回null
    /// </summary>
    private ArrayList MacroRows(FormControl control) {
      ArrayList rows = new ArrayList();
      // The built-in fields give one-column rows, except the handler lists, which give [key, text]
      // rows.
      switch ((control.DataFld ?? "").ToLower()) {
        case "formname":
          rows.Add(new string[] { control.FormName });
          return rows;
        case "runid":
          rows.Add(new string[] { control.RunId.ToString() });
          return rows;
        case "runname":
          rows.Add(new string[] { control.RunName });
          return rows;
        case "rundatetime":
          rows.Add(new string[] { control.RunDateTime.ToString("yyyy-MM-dd HH:mm:ss") });
          return rows;
        case "prcsuser1":
          return UserRows(control.PrcsUser1);
        case "prcsuser2":
          return UserRows(control.PrcsUser2);
      }
      // Example: "src/SqlText/db/usr/pw/SELECT id, name FROM t" gives database "db", user "usr",
      // password "pw", and the SQL from part 5 on.
      string[] parts = control.DataFld.Split('/');
      if (parts.Length < 6 || !parts[1].Equals("SqlText", StringComparison.OrdinalIgnoreCase)) {
        return null;
      }
      // The configured connection string supplies the server; integrated security is turned off so
      // that the user and password from DataFld are used.
      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConfigManager.ConnectionString ?? "");
      builder.IntegratedSecurity = false;
      builder.InitialCatalog = parts[2];
      builder.UserID = parts[3];
      builder.Password = parts[4];
      DataTable table = new DataTable();
      try {
        // Parts from index 5 on are joined again with '/', so the SQL may hold '/' itself; every
        // '#' then becomes '/'.
        using (SqlDataAdapter adapter = new SqlDataAdapter(string.Join("/", parts, 5, parts.Length - 5).Replace('#', '/'), builder.ConnectionString)) {
          adapter.Fill(table);
        }
      } catch (SqlException e) {
        log.Error("宏控件" + control.Name + "的SQL执行失败", e);
        return null;
      }
      foreach (DataRow row in table.Rows) {
        rows.Add(Array.ConvertAll(row.ItemArray, Convert.ToString));
      }
      return rows;
    }

    /// <summary>
    /// 经办人/主办人：键为值、值为显示文字，按键排序
    /// </summary>
    private static ArrayList UserRows(Hashtable users) {
      ArrayList rows = new ArrayList();
      // A missing list gives an empty list, not null, so MacroInput then shows "" and MacroSelect
      // keeps its saved value.
      if (users == null) {
        return rows;
      }
      ArrayList keys = new ArrayList(users.Keys);
      // Sorting by key gives a stable order for the joined text and the select options.
      keys.Sort();
      foreach (object key in keys) {
        rows.Add(new string[] { Convert.ToString(key), Convert.ToString(users[key]) });
      }
      return rows;
    }
  }
}
