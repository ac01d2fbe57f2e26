<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.Caches" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>缓存</title>
</head>
<body>
    <form id="form1" runat="server">
    <p><a href="Default.aspx">页面管理</a></p>
    </form>
</body>
</html>
