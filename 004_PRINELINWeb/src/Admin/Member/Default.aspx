<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Member.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>会员管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>会员管理</h1>
    <p><a href="../Index.aspx">后台首页</a></p>
    <ul>
        <li><a href="Main.aspx">会员列表</a></li>
        <li><a href="Group.aspx">会员组</a></li>
        <li><a href="GBook.aspx">留言</a></li>
    </ul>
    </form>
</body>
</html>
