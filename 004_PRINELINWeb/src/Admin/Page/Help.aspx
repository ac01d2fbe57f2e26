<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.Help" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>帮助</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>帮助</h1>
    <p><a href="Default.aspx">页面管理</a> | <a href="HelpAdd.aspx">添加帮助</a> | <a href="HelpCategory.aspx">帮助分类</a> | <a href="Help.aspx">全部</a></p>
    <table border="1">
        <tr><th>ID</th><th>标题</th><th>分类</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("title")) %></td>
            <td><a href="Help.aspx?category=<%# Eval("category_id") %>"><%# HttpUtility.HtmlEncode(Eval("category_name")) %></a></td>
            <td><%# Eval("sort") %></td>
            <td><a href="HelpAdd.aspx?id=<%# Eval("id") %>">编辑</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
