/*
 * Reads one control's HTML (tag) into fields. It takes the element name and the start-tag
 * attributes with quote-aware regexes, picks a value by control kind, and chooses a ControlType
 * through a fixed order of tests. TagAttributes is the shared reader, and FormRegex also uses
 * elementRegex, attributeRegex and optionRegex directly to rebuild and display controls.
 * TitleAnalyze falls back to the name field, so it relies on NameTyteAnalyze having set it.
 */
#region Using_Directives
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Web;
#endregion

namespace ElneLor.WorkFlowRegex {
  /// <summary>
  /// 控件解析类：从Tag（一个控件的HTML）读出名称、类型、标题及各属性
  /// </summary>
  public partial class FormControl {
    /// <summary>
    /// 开始标记：元素名称与属性部分（引号内的&gt;不结束标记）
    /// </summary>
    internal static readonly Regex elementRegex = new Regex(@"^\s*<\s*(\w+)((?:[^>""']|""[^""]*""|'[^']*')*)", RegexOptions.IgnoreCase);
    /// <summary>
    /// 属性：name="..."、name='...'、name=... 或无值属性（readonly、checked、hidden）
    /// </summary>
    internal static readonly Regex attributeRegex = new Regex(@"([\w:-]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s""'>]+)))?", RegexOptions.IgnoreCase);
    /// <summary>
    /// textarea的内容
    /// </summary>
    private static readonly Regex textAreaRegex = new Regex(@"<textarea\b[^>]*>(.*?)</textarea\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    /// <summary>
    /// select的选项
    /// </summary>
    internal static readonly Regex optionRegex = new Regex(@"<option\b([^>]*)>([^<]*)", RegexOptions.IgnoreCase);

    /// <summary>
    /// 名称与类型分析：读出Name、Type、ControlType及Class、DataFld、DataSrc、LvTitle、LvSize、Value、ReadOnly、Hidden
    /// </summary>
    private void NameTyteAnalyze() {
      Hashtable attributes = TagAttributes(tag);
      // A null tag is read as empty text, which gives element name "" and an empty attribute
      // table, so name is null and type is "".
      Match element = elementRegex.Match(tag ?? "");
      string elementName = element.Success ? element.Groups[1].Value.ToLower() : "";

      name = (string)attributes["name"];
      // Without a type attribute the element name is used instead, so a textarea gets type
      // "textarea" and a select gets "select".
      type = attributes.ContainsKey("type") ? ((string)attributes["type"]).ToLower() : elementName;
      pubclass = (string)attributes["class"];
      dataFld = (string)attributes["datafld"];
      dataSrc = (string)attributes["datasrc"];
      lvTitle = (string)attributes["lv_title"];
      lvSize = (string)attributes["lv_size"];
      readOnly = attributes.ContainsKey("readonly");
      hidden = attributes.ContainsKey("hidden") || type == "hidden";

      if (elementName == "textarea") {
        // This takes the decoded text between the tags; a tag with no closing </textarea> gives
        // "", because the group of a failed match is empty.
        value = HttpUtility.HtmlDecode(textAreaRegex.Match(tag).Groups[1].Value);
      } else if (elementName == "select") {
        value = "";
        foreach (Match option in optionRegex.Matches(tag)) {
          // The option's attribute text is wrapped back into a start tag so that TagAttributes can
          // read it.
          Hashtable optionAttributes = TagAttributes("<option " + option.Groups[1].Value + ">");
          if (optionAttributes.ContainsKey("selected")) {
            // The loop does not stop at the first selected option, so the last selected option
            // wins; with none selected the value stays "".
            value = optionAttributes.ContainsKey("value") ? (string)optionAttributes["value"] : option.Groups[2].Value.Trim();
          }
        }
      } else if (type == "checkbox") {
        value = attributes.ContainsKey("checked") ? "on" : "";
      } else {
        value = (string)attributes["value"];
      }

      // DataList（以lv_title/lv_size判断）、计算控件（class=CALC）、宏控件（有datafld），其余按元素类型
      if (lvTitle != null || lvSize != null) {
        // Any lv_title or lv_size attribute makes a ListView, even an empty one, because its value
        // is then "" and not null. The tests run in this order, so <input class="CALC"
        // datafld="x"> becomes Calculate, not a macro.
        controlType = ControlType.ListView;
      } else if (string.Equals(pubclass, "CALC", StringComparison.OrdinalIgnoreCase)) {
        controlType = ControlType.Calculate;
      } else if (!string.IsNullOrEmpty(dataFld)) {
        controlType = elementName == "select" ? ControlType.MacroSelect : ControlType.MacroInput;
      } else if (elementName == "textarea") {
        controlType = ControlType.TextArea;
      } else if (elementName == "select") {
        controlType = ControlType.Select;
      } else if (type == "checkbox") {
        controlType = ControlType.Checkbox;
      } else if (elementName == "input") {
        controlType = ControlType.Input;
      } else {
        controlType = ControlType.Default;
      }
      // Only Calculate controls set autoMacro; FormRegex lists them in AutoItem.
      autoMacro = controlType == ControlType.Calculate;
    }

    /// <summary>
    /// 标题分析：读出title，没有title时以控件名称为标题
    /// </summary>
    private void TitleAnalyze() {
      title = (string)TagAttributes(tag)["title"] ?? name;
    }

    /// <summary>
    /// 读出Tag开始标记内的属性（名称不分大小写，值已HTML解码）
    /// </summary>
    internal static Hashtable TagAttributes(string html) {
      // Keys ignore case, so NAME= and name= are the same attribute.
      Hashtable attributes = new Hashtable(StringComparer.OrdinalIgnoreCase);
      Match element = elementRegex.Match(html ?? "");
      if (!element.Success) {
        return attributes;
      }
      // Group 2 runs from the element name to the first unquoted >, so a quoted value holding > or
      // = stays inside one attribute.
      foreach (Match attribute in attributeRegex.Matches(element.Groups[2].Value)) {
        string key = attribute.Groups[1].Value;
        // Only the first occurrence of a name is kept. A valueless attribute such as readonly is
        // stored as "", which ContainsKey still finds.
        if (!attributes.ContainsKey(key)) {
          // At most one of the three value groups is non-empty: double-quoted, single-quoted or
          // bare.
          attributes[key] = HttpUtility.HtmlDecode(attribute.Groups[2].Value + attribute.Groups[3].Value + attribute.Groups[4].Value);
        }
      }
      return attributes;
    }
  }
}
