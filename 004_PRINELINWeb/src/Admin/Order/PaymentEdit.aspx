<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.PaymentEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑支付方式</title>
</head>
<body>
    <h1>编辑支付方式</h1>
    <p><a href="Payment.aspx">支付方式</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>类型标识：<input type="text" id="type" runat="server" /></p>
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>手续费：<input type="text" id="fees" runat="server" value="0" /></p>
    <p><label><input type="checkbox" id="isdef" runat="server" value="1" />默认</label></p>
    <p>排序：<input type="text" id="sort" runat="server" value="0" /></p>
    <p>说明：<br /><textarea id="remarks" runat="server" rows="3" cols="60"></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
