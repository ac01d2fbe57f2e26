<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.WayBillPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>快递单打印</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>快递单打印</h1>
    <p><a href="Default.aspx">订单管理</a></p>
    </form>
</body>
</html>
