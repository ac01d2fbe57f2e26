<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Member.GroupAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑会员组</title>
</head>
<body>
    <h1>编辑会员组</h1>
    <p><a href="Group.aspx">会员组</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>折扣（1-10）：<input type="text" id="discount" runat="server" value="10" /></p>
    <p>积分：<input type="text" id="score" runat="server" value="0" /></p>
    <p><label><input type="checkbox" id="isdef" runat="server" value="1" />默认</label></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
