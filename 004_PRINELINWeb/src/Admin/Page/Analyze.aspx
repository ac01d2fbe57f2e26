<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.Analyze" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>生成模板</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>生成模板</h1>
    <p><a href="Default.aspx">页面管理</a></p>
    <div><%= Result %></div>
    </form>
</body>
</html>
