/*
 * Tests for ElneLor.WorkFlowRegex. FormRegex parses a form's input, textarea and select controls
 * into titles, attribute rows, a filled form, a plain-text view and a query table. FormControl
 * classifies single tags, and Evaluator computes expressions. Form and Control set
 * HttpContext.Current before each construction. The last test drives the same classes through the
 * example page.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Web;
using ElneLor.WorkFlowRegex;
using Xunit;

namespace ElneLor.Tests {
  public class WorkFlowRegexTests {

    /// <summary>
    /// Four controls, DATA_1 to DATA_4: a text input, a textarea holding an escaped '&lt;', a
    /// select whose second option is selected, and an input bound by datafld to RunId with saved
    /// value 7.
    /// </summary>
    const string Html = "申请人<input name=\"DATA_1\" title=\"申请人\" type=\"text\" value=\"张三\">"
      + "事由<textarea name=\"DATA_2\" title=\"事由\">病假&lt;3天</textarea>"
      + "类型<select name=\"DATA_3\" title=\"类型\"><option value=\"1\">事假</option><option value=\"2\" selected>病假</option></select>"
      + "流水号<input name=\"DATA_4\" title=\"流水号\" datafld=\"RunId\" value=\"7\">";

    // FormControl reads HttpContext.Current when it is constructed.
    static void InRequest() {
      // A minimal request for localhost with an empty query. The response writes to a StringWriter
      // nobody reads.
      HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
    }

    static FormRegex Form(string html) {
      InRequest();
      // RunId and RunName are the run context that macro controls bound by datafld take their
      // values from.
      return new FormRegex { HtmlSource = html, FormName = "请假单", RunId = 12, RunName = "请假-1" };
    }

    static FormControl Control(string tag) {
      InRequest();
      FormControl control = new FormControl { Tag = tag };
      control.BaseAttributeAnalyze();
      return control;
    }

    [Fact]
    public void TitlesAttributeRowsAndSavedMacroValuesFollowTheDocument() {
      FormRegex form = Form(Html);

      // Titles come in document order; GetOriginalValue holds only the macro control's saved
      // value.
      Assert.Equal(new ArrayList { "申请人", "事由", "类型", "流水号" }, form.GetTitleValue());
      Assert.Equal(new ArrayList { "7" }, form.GetOriginalValue());
      DataTable rows = form.GetControlBaseAttribute();
      Assert.Equal(4, rows.Rows.Count);
      // The first five columns are a 1-based index, name, title, type attribute and control kind.
      Assert.Equal(new object[] { 1, "DATA_1", "申请人", "text", "Input" }, new ArraySegment<object>(rows.Rows[0].ItemArray, 0, 5));
      // The textarea's Value is HTML-decoded: &lt; becomes <.
      Assert.Equal(new object[] { "DATA_2", "TextArea", "病假<3天" }, new[] { rows.Rows[1]["Name"], rows.Rows[1]["ControlType"], rows.Rows[1]["Value"] });
      // A select's Value is that of its option marked selected.
      Assert.Equal(new object[] { "Select", "2" }, new[] { rows.Rows[2]["ControlType"], rows.Rows[2]["Value"] });
      Assert.Equal(new object[] { "MacroInput", "RunId" }, new[] { rows.Rows[3]["ControlType"], rows.Rows[3]["DataFld"] });
    }

    [Fact]
    public void FilledFormKeepsSavedValuesAndGivesMacrosTheRunContext() {
      FormRegex form = Form(Html);

      string result = form.GetHtmlAnalyze();

      // The filled HTML is kept in HtmlResult and the same string instance is returned.
      Assert.Same(result, form.HtmlResult);
      Assert.StartsWith("申请人<input name=\"DATA_1\" title=\"申请人\" type=\"text\" value=\"张三\">事由<textarea", result);
      Assert.Contains("<option value=\"2\" selected>病假</option>", result);
      // Ordinary controls keep their saved values, but the RunId macro's 7 is replaced by the
      // run's 12.
      Assert.EndsWith("流水号<input name=\"DATA_4\" title=\"流水号\" datafld=\"RunId\" value=\"12\">", result);
      Assert.Equal("DATA_4", form.ProcessItem);
      // The macro's old value is carried in a hidden input named after the control plus _ORIGINAL.
      Assert.Equal("<input type=\"hidden\" name=\"DATA_4_ORIGINAL\" value=\"7\">", form.HiddenItem);
      // On a textarea bound to RunName, the content between the tags is replaced by the run name.
      Assert.Equal("备注<textarea name=\"DATA_5\" datafld=\"RunName\">请假-1</textarea>后",
        Form("备注<textarea name=\"DATA_5\" datafld=\"RunName\">旧</textarea>后").GetHtmlAnalyze());
    }

    [Fact]
    public void ViewReplacesEachControlWithItsValue() {
      // Each control becomes its shown text: the input value, the textarea content still escaped,
      // the selected option's text and the run id 12. The second case expects an input without a
      // value attribute to vanish.
      Assert.Equal("申请人张三事由病假&lt;3天类型病假流水号12", Form(Html).GetHtmlView());
      Assert.Equal("金额元", Form("金额<input name=\"DATA_9\" title=\"金额\">元").GetHtmlView());
    }

    [Fact]
    public void QueryTableHasAColumnPerFieldAndTheShownValues() {
      DataTable table = Form(Html).GetHtmlQuery();

      Assert.Equal("类型", table.Columns["DATA_3"].Caption);
      // One row per form. Unlike the view, the textarea text is decoded, and the select shows its
      // option text rather than its value "2".
      Assert.Equal(new object[] { "张三", "病假<3天", "病假", "12" }, table.Rows[0].ItemArray);
    }

    [Fact]
    public void EvaluateCompilesIntStringAndBoolExpressions() {
      Evaluator evaluator = new Evaluator();

      // Operator precedence is expected: 1+2*3 gives 7, not 9.
      Assert.Equal(7, evaluator.EvaluateInt("1+2*3"));
      Assert.Equal("ab", evaluator.EvaluateString("\"a\"+\"b\""));
      Assert.True(evaluator.EvaluateBool("3>2 && \"a\"==\"a\""));
    }

    [Fact]
    public void EvaluateOfAnotherTypeThrowsInvalidCast() {
      // A string result asked for as int throws InvalidCastException rather than being converted.
      Assert.Throws<InvalidCastException>(() => new Evaluator().EvaluateInt("\"x\""));
    }

    /// <summary>
    /// The kind follows the element and attributes. A checkbox type gives Checkbox, lv_title and
    /// lv_size give ListView, and class calc gives Calculate. A datafld naming RunName or PrcsUser1
    /// gives the macro kinds, and a plain element gives its tag kind.
    /// </summary>
    [Theory]
    [InlineData("<input name=\"a\">", ControlType.Input)]
    [InlineData("<textarea name=\"a\"></textarea>", ControlType.TextArea)]
    [InlineData("<select name=\"a\"></select>", ControlType.Select)]
    [InlineData("<input type=\"checkbox\" name=\"a\" checked>", ControlType.Checkbox)]
    [InlineData("<input name=\"a\" datafld=\"x\" lv_title=\"A@B\" lv_size=\"10@20\">", ControlType.ListView)]
    [InlineData("<input name=\"a\" class=\"calc\" datafld=\"x\">", ControlType.Calculate)]
    [InlineData("<input name=\"a\" datafld=\"RunName\">", ControlType.MacroInput)]
    [InlineData("<select name=\"a\" datafld=\"PrcsUser1\"></select>", ControlType.MacroSelect)]
    public void ControlKindFollowsElementTypeAndAttributes(string tag, ControlType kind) {
      Assert.Equal(kind, Control(tag).ControlType);
    }

    [Fact]
    public void TagWithoutTitleTakesItsNameAsTitle() {
      // Single quotes, bare readonly and hidden flags, and a '>' inside a quoted value must not
      // end the tag. With no title, the name is used.
      FormControl control = Control("<input name='DATA_9' readonly hidden value='a>b'>");

      Assert.Equal("DATA_9", control.Title);
      Assert.Equal("a>b", control.Value);
      Assert.True(control.ReadOnly);
      Assert.True(control.Hidden);
    }

    [Fact]
    public void PageShowsFormParsedViewedAndEvaluated() {
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      while (!File.Exists(Path.Combine(dir, "examples", "ElneLor.Web", "web.config"))) {
        dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
      }

      // The page takes runId, an expression and the form HTML from the URL-encoded query string.
      string html = ElneLor.Host.Program.Render(Path.Combine(dir, "examples", "ElneLor.Web"), "FormAnalyze.aspx",
        "runId=5&expression=" + HttpUtility.UrlEncode("2*21") + "&html=" + HttpUtility.UrlEncode("<input name=\"N\" title=\"编号\" datafld=\"RunId\">"));

      Assert.Contains("<div id=\"analyze\"><input name=\"N\" title=\"编号\" datafld=\"RunId\" value=\"5\">", html);
      Assert.Contains("<div id=\"view\">5</div>", html);
      Assert.Contains("<ol id=\"titles\"><li>编号</li></ol>", html);
      // 2*21 is evaluated on the page and shown as 42.
      Assert.Contains("<p id=\"result\">2*21 = 42</p>", html);
    }
  }
}
