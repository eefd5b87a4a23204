<%@ Page Language="C#" Inherits="ElneLor.Components.ModulePage" ValidateRequest="false" %>
<%@ Import Namespace="System.Collections.Specialized" %>
<%@ Import Namespace="ElneLor.WorkFlowRegex" %>
<script runat="server">
  // The page takes form HTML as input: it reads the unvalidated values, and has no postback state,
  // so it does not let the validated query or form be read for one.
  protected override NameValueCollection DeterminePostBackMode() {
    return null;
  }
</script>
<%
  // Form HTML and a calculated control's expression, posted or in the query.
  string html = Request.Unvalidated["html"];
  string expression = Request.Unvalidated["expression"];
  FormRegex form = new FormRegex();
  form.HtmlSource = html;
  form.FormName = Request.Unvalidated["formName"];
  form.RunId = Convert.ToInt32(Request.Unvalidated["runId"]);
  form.RunName = Request.Unvalidated["runName"];
  form.RunDateTime = DateTime.Now;
%>
<html>
<head><title>表单解析</title></head>
<body>
<form method="post" action="FormAnalyze.aspx">
表单HTML<br><textarea name="html" rows="8" cols="80"><%= HttpUtility.HtmlEncode(html) %></textarea><br>
计算表达式 <input name="expression" value="<%= HttpUtility.HtmlAttributeEncode(expression) %>">
<input type="submit" value="解析">
</form>
<% if (!string.IsNullOrEmpty(html)) { %>
<h2>填写表单</h2>
<div id="analyze"><%= form.GetHtmlAnalyze() %><%= form.HiddenItem %></div>
<p>宏控件: <%= HttpUtility.HtmlEncode(form.ProcessItem) %>; 自动计算: <%= HttpUtility.HtmlEncode(form.AutoItem) %></p>
<h2>表单显示</h2>
<div id="view"><%= form.GetHtmlView() %></div>
<h2>控件标题</h2>
<ol id="titles"><% foreach (string title in form.GetTitleValue()) { %><li><%= HttpUtility.HtmlEncode(title) %></li><% } %></ol>
<% } %>
<% if (!string.IsNullOrEmpty(expression)) { %>
<h2>计算结果</h2>
<p id="result"><%= HttpUtility.HtmlEncode(expression) %> = <%= HttpUtility.HtmlEncode(new Evaluator().EvaluateString("Convert.ToString(" + expression + ")")) %></p>
<% } %>
</body>
</html>
