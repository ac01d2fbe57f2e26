<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.HelpAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑帮助</title>
</head>
<body>
    <h1>编辑帮助</h1>
    <p><a href="Help.aspx">帮助</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>分类：<asp:DropDownList ID="Category" runat="server" /></p>
    <p>标题：<input type="text" id="title" runat="server" /></p>
    <p>排序：<input type="text" id="sort" runat="server" value="0" /></p>
    <p>内容：<br /><textarea id="content" runat="server" rows="10" cols="60"></textarea></p>
    <p>SEO标题：<input type="text" id="seoTitle" runat="server" /></p>
    <p>SEO关键词：<input type="text" id="seoKeywords" runat="server" /></p>
    <p>SEO描述：<br /><textarea id="seoDesc" runat="server" rows="3" cols="60"></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
