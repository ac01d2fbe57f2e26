<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.Article" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>文章</title>
    <script>function del(a) { if (confirm("确定删除？")) { var x = new XMLHttpRequest(); x.open("GET", a.href); x.onload = function () { location.reload(); }; x.send(); } return false; }</script>
</head>
<body>
    <form id="form1" runat="server">
    <h1>文章</h1>
    <p><a href="../Index.aspx">后台首页</a> | <a href="ArticleAdd.aspx">添加文章</a> | <a href="ArticleCategory.aspx">文章分类</a> | <a href="Article.aspx">全部文章</a></p>
    <table border="1">
        <tr><th>ID</th><th>标题</th><th>别名</th><th>颜色</th><th>分类</th><th>推荐</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("title") %></td>
            <td><%# Eval("alias") %></td>
            <td><%# Eval("color") %></td>
            <td><a href="Article.aspx?category=<%# Eval("category_id") %>"><%# Eval("category_name") %></a></td>
            <td><%# Eval("isrecom") %></td>
            <td><%# Eval("sort") %></td>
            <td><a href="ArticleAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="Action.aspx?action=articledelete&amp;id=<%# Eval("id") %>" onclick="return del(this)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
