<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Config.AuthEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑权限</title>
</head>
<body>
    <h1>编辑权限</h1>
    <p><a href="Auth.aspx">权限</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>目录：<input type="text" id="folder" runat="server" /></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
