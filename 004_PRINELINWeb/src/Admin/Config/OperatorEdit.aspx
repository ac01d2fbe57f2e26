<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Config.OperatorEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑管理员</title>
</head>
<body>
    <h1>编辑管理员</h1>
    <p><a href="Operator.aspx">管理员</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>用户名：<asp:TextBox ID="username" runat="server" /></p>
    <p>密码：<input type="password" id="userpass" runat="server" />（修改时不改请留空）</p>
    <p>确认密码：<input type="password" id="confirm" runat="server" /></p>
    <p>类型：<label><input type="radio" id="super_n" name="super" value="0" runat="server" checked="true" />操作员</label>
        <label><input type="radio" id="super_s" name="super" value="1" runat="server" />超级管理员</label></p>
    <p>权限（操作员）：
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate><label><input type="checkbox" name="auth" value="<%# Eval("id") %>" /><%# HttpUtility.HtmlEncode(Eval("name")) %></label> </ItemTemplate>
        </asp:Repeater></p>
    <p><label><input type="checkbox" id="islock" runat="server" value="1" />锁定</label></p>
    <p>称呼：<input type="text" id="nick" runat="server" /></p>
    <p>工号：<input type="text" id="operno" runat="server" /></p>
    <p>部门：<input type="text" id="depart" runat="server" /></p>
    <p>备注：<br /><textarea id="remarks" runat="server" rows="3" cols="60"></textarea></p>
    <p>添加时间：<asp:Label ID="addtime" runat="server" />
        最后登录：<asp:Label ID="logintime" runat="server" />
        登录IP：<asp:Label ID="loginip" runat="server" />
        登录次数：<asp:Label ID="logins" runat="server" /></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
