<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.BrandAdd" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>编辑品牌</title>
</head>
<body>
    <h1>编辑品牌</h1>
    <p><a href="BrandList.aspx">返回品牌列表</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>别名：<input type="text" id="alias" runat="server" /></p>
    <p>网址：<input type="text" id="url" runat="server" /></p>
    <p>Logo：<input type="text" id="logo" runat="server" /></p>
    <p>排序：<input type="text" id="sort" runat="server" /></p>
    <p>介绍：<br /><textarea id="description" rows="5" cols="60" runat="server"></textarea></p>
    <p>SEO标题：<input type="text" id="seo_title" runat="server" /></p>
    <p>SEO关键字：<input type="text" id="seo_keywords" runat="server" /></p>
    <p>SEO描述：<textarea id="seo_description" runat="server"></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
