<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.AjaxGoods" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>选择商品</title>
</head>
<body>
    <form id="form1" runat="server">
    <p>
        <select name="category"><option value="0">全部分类</option><%= categoryList %></select>
        <select name="tag">
            <option value="0">全部</option>
            <option value="1"<%= TagId == 1 ? " selected=\"selected\"" : "" %>>热卖</option>
            <option value="2"<%= TagId == 2 ? " selected=\"selected\"" : "" %>>推荐</option>
            <option value="3"<%= TagId == 3 ? " selected=\"selected\"" : "" %>>特价</option>
            <option value="4"<%= TagId == 4 ? " selected=\"selected\"" : "" %>>新品</option>
        </select>
        <input type="text" id="keyword" runat="server" />
        <input type="submit" value="搜索" />
    </p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>别名</th><th>点击</th><th>价格</th><th>成交</th><th>评论</th></tr>
        <asp:Repeater ID="repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("name") %></td>
            <td><%# Eval("alias") %></td>
            <td><%# Eval("hits") %></td>
            <td><%# Eval("price") %></td>
            <td><%# Eval("trades") %></td>
            <td><%# Eval("comments") %></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
