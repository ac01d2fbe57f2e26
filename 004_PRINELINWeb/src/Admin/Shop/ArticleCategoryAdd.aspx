<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.ArticleCategoryAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑文章分类</title>
</head>
<body>
    <h1>编辑文章分类</h1>
    <p><a href="ArticleCategory.aspx">返回文章分类</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>排序：<input type="text" id="sort" runat="server" /></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
