<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Config.Operator" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>管理员</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>管理员</h1>
    <p><a href="Default.aspx">系统设置</a> | <a href="OperatorEdit.aspx">添加管理员</a></p>
    <table border="1">
        <tr><th>ID</th><th>用户名</th><th>称呼</th><th>工号</th><th>部门</th><th>超级管理员</th><th>锁定</th><th>登录次数</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("username")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("usernick")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("number")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("department")) %></td>
            <td><%# Eval("super") %></td>
            <td><%# Eval("islock") %></td>
            <td><%# Eval("logins") %></td>
            <td><a href="OperatorEdit.aspx?id=<%# Eval("id") %>">编辑</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
