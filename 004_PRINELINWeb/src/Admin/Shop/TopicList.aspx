<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.TopicList" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>专题</title>
    <script>function del(a) { if (confirm("确定删除？")) { var x = new XMLHttpRequest(); x.open("GET", a.href); x.onload = function () { location.reload(); }; x.send(); } return false; }</script>
</head>
<body>
    <form id="form1" runat="server">
    <h1>专题</h1>
    <p><a href="../Index.aspx">后台首页</a> | <a href="TopicAdd.aspx">添加专题</a></p>
    <table border="1">
        <tr><th>ID</th><th>标签</th><th>名称</th><th>推荐</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("tag") %></td>
            <td><%# Eval("name") %></td>
            <td><%# Eval("isrecom") %></td>
            <td><%# Eval("sort") %></td>
            <td><a href="TopicAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="Action.aspx?action=topicdelete&amp;id=<%# Eval("id") %>" onclick="return del(this)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
</body>
</html>
