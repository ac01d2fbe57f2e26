<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.Refund" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>退货</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>退货</h1>
    <p><a href="Default.aspx">订单管理</a></p>
    <table border="1">
        <tr><th>订单号</th><th>状态</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("no") %></td>
            <td><%# OrderState(Convert.ToInt32(Eval("state"))) %></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
