<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>页面管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>页面管理</h1>
    <p><a href="../Index.aspx">后台首页</a></p>
    <ul>
        <li><a href="Main.aspx">页面</a></li>
        <li><a href="PageArea.aspx?page=index&amp;model=0">页面区域</a></li>
        <li><a href="HelpCategory.aspx">帮助分类</a></li>
        <li><a href="Help.aspx">帮助</a></li>
        <li><a href="Link.aspx">链接</a></li>
        <li><a href="Analyze.aspx">生成模板</a></li>
        <li><a href="Caches.aspx">缓存</a></li>
    </ul>
    </form>
</body>
</html>
