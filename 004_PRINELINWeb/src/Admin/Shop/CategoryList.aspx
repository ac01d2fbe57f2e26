<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.CategoryList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>商品分类</title>
    <script>function del(a) { if (confirm("确定删除？")) { var x = new XMLHttpRequest(); x.open("GET", a.href); x.onload = function () { location.reload(); }; x.send(); } return false; }</script>
</head>
<body>
    <form id="form1" runat="server">
    <h1>商品分类</h1>
    <p><a href="../Index.aspx">后台首页</a> | <a href="CategoryAdd.aspx">添加分类</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>上级</th><th>模型</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("name") %></td>
            <td><%# Eval("parent_id") %></td>
            <td><%# Eval("model_id") %></td>
            <td><%# Eval("sort") %></td>
            <td><a href="CategoryAdd.aspx?pid=<%# Eval("id") %>&amp;mid=<%# Eval("model_id") %>">添加子分类</a> <a href="CategoryAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="Action.aspx?action=categorydelete&amp;id=<%# Eval("id") %>" onclick="return del(this)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    </form>
</body>
</html>
