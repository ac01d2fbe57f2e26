<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Config.Auth" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>权限</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>权限</h1>
    <p><a href="Default.aspx">系统设置</a> | <a href="AuthEdit.aspx">添加权限</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>目录</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("folder")) %></td>
            <td><a href="AuthEdit.aspx?id=<%# Eval("id") %>">编辑</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
