<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Config.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>系统设置</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>系统设置</h1>
    <p><a href="../Index.aspx">后台首页</a></p>
    <ul>
        <li><a href="Auth.aspx">权限</a></li>
        <li><a href="Operator.aspx">管理员</a></li>
        <li><a href="Express.aspx">快递公司</a></li>
        <li><a href="Delivery.aspx">配送方式</a></li>
        <li><a href="Main.aspx">支付方式</a></li>
    </ul>
    </form>
</body>
</html>
