<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.Spec" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>规格</title>
    <script>function del(a) { if (confirm("确定删除？")) { var x = new XMLHttpRequest(); x.open("GET", a.href); x.onload = function () { location.reload(); }; x.send(); } return false; }</script>
</head>
<body>
    <form id="form1" runat="server">
    <h1>规格</h1>
    <p><a href="../Index.aspx">后台首页</a> | <a href="SpecAdd.aspx">添加规格</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>备注</th><th>显示</th><th>类型</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("name") %></td>
            <td><%# Eval("note") %></td>
            <td><%# Convert.ToInt32(Eval("icon")) == 1 ? "图片" : "文字" %></td>
            <td><%# Convert.ToInt32(Eval("color")) == 1 ? "颜色" : "尺寸" %></td>
            <td><a href="SpecAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="Action.aspx?action=specdelete&amp;id=<%# Eval("id") %>" onclick="return del(this)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    </form>
</body>
</html>
