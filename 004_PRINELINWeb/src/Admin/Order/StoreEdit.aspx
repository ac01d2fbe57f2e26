<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.StoreEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑仓库</title>
</head>
<body>
    <h1>编辑仓库</h1>
    <p><a href="Store.aspx">仓库</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>仓储名称：<input type="text" id="alias" runat="server" /></p>
    <p>联系人：<input type="text" id="name" runat="server" /></p>
    <p>地址：<input type="text" id="address" runat="server" /></p>
    <p>邮编：<input type="text" id="zip" runat="server" /></p>
    <p>手机：<input type="text" id="mobile" runat="server" /></p>
    <p>电话：<input type="text" id="phone" runat="server" /></p>
    <p><label><input type="checkbox" id="isdef" runat="server" value="1" />默认</label></p>
    <p>备注：<br /><textarea id="remarks" runat="server" rows="3" cols="60"></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
