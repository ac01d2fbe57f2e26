<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.Print" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>快递单模板</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>快递单模板</h1>
    <p><a href="Default.aspx">订单管理</a> | <a href="PrintEdit.aspx">添加快递单模板</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>启用</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# Convert.ToInt32(Eval("enable")) == 1 ? "是" : "否" %></td>
            <td><a href="PrintEdit.aspx?id=<%# Eval("id") %>">编辑</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
