<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Member.Main" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>会员列表</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>会员列表</h1>
    <p><a href="Default.aspx">会员管理</a> | <a href="Main.aspx">全部会员</a> | <a href="Group.aspx">按会员组</a></p>
    <table border="1">
        <tr><th>ID</th><th>姓名</th><th>手机</th><th>积分</th><th>金币</th><th>余额</th><th>邮箱</th><th>性别</th><th>QQ</th><th>注册时间</th><th>状态</th><th>会员组</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("name")) %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("mobile")) %></td>
            <td><%# Eval("score") %></td>
            <td><%# Eval("gold") %></td>
            <td><%# Eval("money") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("email")) %></td>
            <td><%# Eval("sex") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("qq")) %></td>
            <td><%# Eval("regtime") %></td>
            <td><%# Eval("islock") %></td>
            <td><a href="Main.aspx?category=<%# Eval("group_id") %>"><%# HttpUtility.HtmlEncode(Eval("group_name")) %></a></td>
            <td><a href="javascript:;" onclick="dele('userdelete', <%# Eval("id") %>)">删除</a></td>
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
            x.open("GET", "action.aspx?action=" + action + "&id=" + id);
            x.onload = function () { location.reload(); };
            x.send();
        }
    </script>
</body>
</html>
