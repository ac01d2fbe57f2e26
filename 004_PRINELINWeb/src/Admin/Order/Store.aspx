<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.Store" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>仓库</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>仓库</h1>
    <p><a href="Default.aspx">订单管理</a> | <a href="StoreEdit.aspx">添加仓库</a></p>
    <table border="1">
        <tr><th>ID</th><th>仓储名称</th><th>联系人</th><th>地址</th><th>邮编</th><th>手机</th><th>电话</th><th>备注</th><th>默认</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("alias")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("address")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("zip")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("mobile")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("phone")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("remarks")) %></td>
            <td><%# Convert.ToInt32(Eval("isdef")) == 1 ? "是" : "否" %></td>
            <td><a href="StoreEdit.aspx?id=<%# Eval("id") %>">编辑</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
