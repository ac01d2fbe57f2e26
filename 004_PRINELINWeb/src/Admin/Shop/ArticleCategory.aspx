<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.ArticleCategory" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>文章分类</title>
    <script>function del(a) { if (confirm("确定删除？")) { var x = new XMLHttpRequest(); x.open("GET", a.href); x.onload = function () { location.reload(); }; x.send(); } return false; }</script>
</head>
<body>
    <form id="form1" runat="server">
    <h1>文章分类</h1>
    <p><a href="../Index.aspx">后台首页</a> | <a href="ArticleCategoryAdd.aspx">添加文章分类</a> | <a href="Article.aspx">文章</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><a href="Article.aspx?category=<%# Eval("id") %>"><%# Eval("name") %></a></td>
            <td><%# Eval("sort") %></td>
            <td><a href="ArticleCategoryAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="Action.aspx?action=articlecategorydelete&amp;id=<%# Eval("id") %>" onclick="return del(this)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    </form>
</body>
</html>
