<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.Payment" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>支付方式</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>支付方式</h1>
    <p><a href="Default.aspx">订单管理</a> | <a href="PaymentEdit.aspx">添加支付方式</a></p>
    <table border="1">
        <tr><th>ID</th><th>标识</th><th>名称</th><th>默认</th><th>手续费</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("type")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# Convert.ToInt32(Eval("isdef")) == 1 ? "是" : "否" %></td>
            <td><%# Eval("fees") %></td>
            <td><%# Eval("sort") %></td>
            <td><a href="PaymentEdit.aspx?id=<%# Eval("id") %>">编辑</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
