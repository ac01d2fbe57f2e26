<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Report.Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>报表</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>报表</h1>
    <p><a href="../Index.aspx">后台首页</a></p>
    </form>
</body>
</html>
