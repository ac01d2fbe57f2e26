<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.HelpCategory" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>帮助分类</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>帮助分类</h1>
    <p><a href="Default.aspx">页面管理</a> | <a href="HelpCategoryAdd.aspx">添加帮助分类</a> | <a href="Help.aspx">帮助</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><a href="Help.aspx?category=<%# Eval("id") %>"><%# HttpUtility.HtmlEncode(Eval("name")) %></a></td>
            <td><%# Eval("sort") %></td>
            <td><a href="HelpCategoryAdd.aspx?id=<%# Eval("id") %>">编辑</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    </form>
</body>
</html>
