<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.Main" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>页面</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>页面</h1>
    <ul>
        <li><a href="PageArea.aspx?page=index&amp;model=0">首页区域</a></li>
        <li><a href="Analyze.aspx">生成模板</a></li>
    </ul>
    </form>
</body>
</html>
