<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.BrandList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>品牌</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>品牌</h1>
    <p><a href="../Index.aspx">后台首页</a> | <a href="BrandAdd.aspx">添加品牌</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>别名</th><th>Logo</th><th>网址</th><th>介绍</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("name") %></td>
            <td><%# Eval("alias") %></td>
            <td><%# Eval("logo") %></td>
            <td><%# Eval("url") %></td>
            <td><%# Eval("description") %></td>
            <td><%# Eval("sort") %></td>
            <td><a href="BrandAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="BrandAdd.aspx?action=dele&amp;id=<%# Eval("id") %>" target="hidden_frame" onclick="return confirm('确定删除？')">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
