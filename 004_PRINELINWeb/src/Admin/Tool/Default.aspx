<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Tool.Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>工具</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>工具</h1>
    <p><a href="../Index.aspx">后台首页</a> | <a href="../FileManager/Default.aspx?target=file">文件管理</a></p>
    </form>
</body>
</html>
