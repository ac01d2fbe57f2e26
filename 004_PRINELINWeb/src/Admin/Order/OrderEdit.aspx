<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.OrderEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>订单</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>订单</h1>
    <p><a href="Main.aspx">订单列表</a></p>
    <% if (obj != null) { %>
    <p>订单号：<%= obj.no %></p>
    <p>状态：<%= OrderState(obj.state) %>，付款：<%= obj.ispay == 1 ? "是" : "否" %></p>
    <p>金额：<%= obj.total %>，下单时间：<%= obj.datetime %></p>
    <p>收货人：<%= HttpUtility.HtmlEncode(obj.addr.name) %>，手机：<%= HttpUtility.HtmlEncode(obj.addr.mobile) %>，电话：<%= HttpUtility.HtmlEncode(obj.addr.tele) %></p>
    <p>地址：<%= HttpUtility.HtmlEncode(obj.addr.addr) %>，邮编：<%= HttpUtility.HtmlEncode(obj.addr.zip) %></p>
    <table border="1">
        <tr><th>商品</th><th>货号</th><th>颜色</th><th>尺码</th><th>单价</th><th>数量</th></tr>
        <% foreach (var item in obj.items) { %>
        <tr><td><%= HttpUtility.HtmlEncode(item.Name) %></td><td><%= HttpUtility.HtmlEncode(item.SerialNo) %></td><td><%= HttpUtility.HtmlEncode(item.color) %></td><td><%= HttpUtility.HtmlEncode(item.Size) %></td><td><%= item.price %></td><td><%= item.Quantity %></td></tr>
        <% } %>
    </table>
    <% } %>
    <p>配送方式：<asp:DropDownList ID="delivery" runat="server" /></p>
    </form>
</body>
</html>
