<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.AjaxEvent" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>选择赠品</title>
</head>
<body>
    <form id="form1" runat="server">
    <p>
        <input type="text" id="keyword" runat="server" />
        <input type="submit" value="搜索" />
    </p>
    <table border="1">
        <tr><th>ID</th><th>名称</th></tr>
        <asp:Repeater ID="repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("name") %></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
