<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>订单管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>订单管理</h1>
    <p><a href="../Index.aspx">后台首页</a></p>
    <ul>
        <li><a href="Main.aspx">订单列表</a></li>
        <li><a href="Refund.aspx">退货</a></li>
        <li><a href="Delivery.aspx">配送方式</a></li>
        <li><a href="Express.aspx">快递公司</a></li>
        <li><a href="Payment.aspx">支付方式</a></li>
        <li><a href="Store.aspx">仓库</a></li>
        <li><a href="Print.aspx">快递单模板</a></li>
        <li><a href="OrderPrint.aspx">打印订单</a></li>
        <li><a href="WayBillPrint.aspx">打印快递单</a></li>
        <li><a href="CheckListPrint.aspx">打印拣货单</a></li>
    </ul>
    </form>
</body>
</html>
