<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Member.GBook" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>留言</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>留言</h1>
    <p><a href="Default.aspx">会员管理</a></p>
    </form>
</body>
</html>
