<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Promote.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>促销管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>促销管理</h1>
    <p><a href="../Index.aspx">后台首页</a></p>
    <ul>
        <li><a href="Main.aspx">促销活动</a></li>
        <li><a href="PromoteAdd.aspx">添加促销活动</a></li>
        <li><a href="Gift.aspx">赠品</a></li>
        <li><a href="GiftAdd.aspx">添加赠品</a></li>
    </ul>
    </form>
</body>
</html>
