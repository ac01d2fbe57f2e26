<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.Model" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>模型</title>
    <script>function del(a) { if (confirm("确定删除？")) { var x = new XMLHttpRequest(); x.open("GET", a.href); x.onload = function () { location.reload(); }; x.send(); } return false; }</script>
</head>
<body>
    <form id="form1" runat="server">
    <h1>模型</h1>
    <p><a href="../Index.aspx">后台首页</a> | <a href="ModelAdd.aspx">添加模型</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>Logo</th><th>外链</th><th>链接</th><th>启用</th><th>换行</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("name") %></td>
            <td><%# Eval("logo") %></td>
            <td><%# Eval("islink") %></td>
            <td><%# Eval("link") %></td>
            <td><%# Eval("enable") %></td>
            <td><%# Eval("isbr") %></td>
            <td><%# Eval("sort") %></td>
            <td><a href="ModelAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="Action.aspx?action=modeldelete&amp;id=<%# Eval("id") %>" onclick="return del(this)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    </form>
</body>
</html>
