<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.ExpressEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑快递公司</title>
</head>
<body>
    <h1>编辑快递公司</h1>
    <p><a href="Express.aspx">快递公司</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>网址：<input type="text" id="website" runat="server" /></p>
    <p>排序：<input type="text" id="sort" runat="server" value="0" /></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
