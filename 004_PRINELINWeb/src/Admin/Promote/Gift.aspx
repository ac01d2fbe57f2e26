<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Promote.Gift" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>赠品</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>赠品</h1>
    <p><a href="Default.aspx">促销管理</a> | <a href="GiftAdd.aspx">添加赠品</a></p>
    <table border="1">
        <tr><th>ID</th><th>名称</th><th>启用</th><th>排序</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# Eval("enable") %></td>
            <td><%# Eval("sort") %></td>
            <td><a href="GiftAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="javascript:;" onclick="dele('giftdelete', <%# Eval("id") %>)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <cc:Pager ID="Pager1" runat="server" />
    </form>
    <script type="text/javascript">
        function dele(action, id) {
            if (!confirm("确定删除？")) return;
            var x = new XMLHttpRequest();
            x.open("GET", "Action.aspx?action=" + action + "&id=" + id);
            x.onload = function () { location.reload(); };
            x.send();
        }
    </script>
</body>
</html>
