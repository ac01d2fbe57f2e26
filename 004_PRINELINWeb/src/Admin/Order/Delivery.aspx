<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.Delivery" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>配送方式</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>配送方式</h1>
    <p><a href="Default.aspx">订单管理</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>启用</th><th>默认</th><th>首重</th><th>续重</th><th>保价</th><th>保价费率</th><th>最低保价费</th><th>首重价格</th><th>续重价格</th><th>排序</th><th>快递公司</th><th>支付方式</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# Convert.ToInt32(Eval("enable")) == 1 ? "是" : "否" %></td>
            <td><%# Convert.ToInt32(Eval("isdef")) == 1 ? "是" : "否" %></td>
            <td><%# Eval("firstunit") %></td>
            <td><%# Eval("addunit") %></td>
            <td><%# Convert.ToInt32(Eval("protect")) == 1 ? "是" : "否" %></td>
            <td><%# Eval("protrate") %></td>
            <td><%# Eval("protmin") %></td>
            <td><%# Eval("firstprice") %></td>
            <td><%# Eval("addprice") %></td>
            <td><%# Eval("sort") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("express")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("payment")) %></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
