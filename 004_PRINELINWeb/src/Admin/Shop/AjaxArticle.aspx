<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.AjaxArticle" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>选择文章</title>
</head>
<body>
    <form id="form1" runat="server">
    <p>
        <select name="category"><option value="0">全部分类</option><%= CategoryList %></select>
        <input type="text" id="keyword" runat="server" />
        <input type="submit" value="搜索" />
    </p>
    <table border="1">
        <tr><th>ID</th><th>标题</th><th>别名</th><th>颜色</th><th>点击</th><th>推荐</th></tr>
        <asp:Repeater ID="repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("title") %></td>
            <td><%# Eval("alias") %></td>
            <td><%# Eval("color") %></td>
            <td><%# Eval("hits") %></td>
            <td><%# Eval("isrecom") %></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
