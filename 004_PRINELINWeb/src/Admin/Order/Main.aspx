<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.Main" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>订单列表</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>订单列表</h1>
    <p><a href="Default.aspx">订单管理</a></p>
    <table border="1">
        <tr><th>ID</th><th>订单号</th><th>收货人</th><th>会员手机</th><th>金额</th><th>付款</th><th>状态</th><th>配送方式</th><th>下单时间</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><a href="OrderEdit.aspx?no=<%# Eval("no") %>"><%# Eval("no") %></a></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("mobile")) %></td>
            <td><%# Eval("total") %></td>
            <td><%# Convert.ToInt32(Eval("ispay")) == 1 ? "是" : "否" %></td>
            <td><%# OrderState(Convert.ToInt32(Eval("state"))) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("delivery")) %></td>
            <td><%# Eval("datetime") %></td>
            <td><a href="OrderEdit.aspx?no=<%# Eval("no") %>">查看</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
