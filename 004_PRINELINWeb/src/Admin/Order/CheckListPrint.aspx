<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.CheckListPrint" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>拣货单打印</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>拣货单打印</h1>
    <p><a href="Default.aspx">订单管理</a></p>
    </form>
</body>
</html>
