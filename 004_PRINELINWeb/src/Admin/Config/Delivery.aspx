<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Config.Delivery" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>配送方式</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>配送方式</h1>
    <p><a href="Default.aspx">系统设置</a> | <a href="Express.aspx">快递公司</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>快递公司</th><th>排序</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("express")) %></td>
            <td><%# Eval("sort") %></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
