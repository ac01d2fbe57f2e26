<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Member.Group" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>会员组</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>会员组</h1>
    <p><a href="Default.aspx">会员管理</a> | <a href="GroupAdd.aspx">添加会员组</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>折扣</th><th>积分</th><th>默认</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><a href="Main.aspx?category=<%# Eval("id") %>"><%# HttpUtility.HtmlEncode(Eval("name")) %></a></td>
            <td><%# Eval("discount") %></td>
            <td><%# Eval("score") %></td>
            <td><%# Eval("isdef") %></td>
            <td><a href="GroupAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="javascript:;" onclick="dele('groupdelete', <%# Eval("id") %>)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    </form>
    <script type="text/javascript">
        function dele(action, id) {
            if (!confirm("确定删除？")) return;
            var x = new XMLHttpRequest();
            x.open("GET", "action.aspx?action=" + action + "&id=" + id);
            x.onload = function () { if (x.responseText == "0") alert("该会员组还有会员，不能删除"); else if (x.responseText == "-1") alert("不能删除"); location.reload(); };
            x.send();
        }
    </script>
</body>
</html>
