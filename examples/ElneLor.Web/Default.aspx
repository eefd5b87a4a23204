<%@ Page Language="C#" Inherits="ElneLor.Components.ModulePage" %>
<%@ Import Namespace="System.Reflection" %>
<%@ Import Namespace="ElneLor.Components" %>
<html>
<head><title><%= ConfigManager.ApplicationName %></title></head>
<body>
<h1><%= ConfigManager.ApplicationName %></h1>
<table>
<% foreach (PropertyInfo setting in typeof(ConfigManager).GetProperties(BindingFlags.Public | BindingFlags.Instance)) { %>
<tr><td><%= setting.Name %></td><td><%= HttpUtility.HtmlEncode(setting.GetValue(ConfigManager.ConfigAppSettings, null)) %></td></tr>
<% } %>
</table>
</body>
</html>
