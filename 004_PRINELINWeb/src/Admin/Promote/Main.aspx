<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Promote.Main" %>
<%@ Register TagPrefix="cc" Namespace="PRINELIN.Common" Assembly="PRINELIN.Common" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>促销活动</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>促销活动</h1>
    <p><a href="Default.aspx">促销管理</a> | <a href="PromoteAdd.aspx">添加促销活动</a></p>
    <table border="1">
        <tr><th>ID</th><th>类型</th><th>标题</th><th>满（元）</th><th>优惠内容</th><th>启用</th><th>推荐</th><th>活动时间</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><%# Eval("id") %></td>
            <td><%# Eval("type") %></td>
            <td><%# HttpUtility.HtmlEncode(Eval("title")) %></td>
            <td><%# Eval("sum") %></td>
            <td><%# Eval("num") %></td>
            <td><%# Eval("enable") %></td>
            <td><%# Eval("recom") %></td>
            <td><%# Convert.ToInt32(Eval("istime")) == 1 ? Eval("starttime") + " - " + Eval("endtime") : "不限" %></td>
            <td><a href="PromoteAdd.aspx?id=<%# Eval("id") %>">编辑</a> <a href="javascript:;" onclick="dele('eventdelete', <%# Eval("id") %>)">删除</a></td>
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
