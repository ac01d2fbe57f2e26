<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.Link" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>链接</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>链接</h1>
    <p><a href="Default.aspx">页面管理</a></p>
    </form>
</body>
</html>
