<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.ArticleAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑文章</title>
</head>
<body>
    <h1>编辑文章</h1>
    <p><a href="Article.aspx">返回文章列表</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>分类：<asp:DropDownList ID="Category" runat="server" /></p>
    <p>标题：<input type="text" id="title" runat="server" /></p>
    <p>别名：<input type="text" id="alias" runat="server" /></p>
    <p>颜色：<asp:DropDownList ID="color" runat="server">
        <asp:ListItem Value="">默认</asp:ListItem>
        <asp:ListItem Value="red">红色</asp:ListItem>
        <asp:ListItem Value="blue">蓝色</asp:ListItem>
        <asp:ListItem Value="green">绿色</asp:ListItem>
        <asp:ListItem Value="orange">橙色</asp:ListItem>
    </asp:DropDownList></p>
    <p>排序：<input type="text" id="sort" runat="server" /></p>
    <p><label><input type="checkbox" id="recom" value="1" runat="server" />推荐</label></p>
    <p>内容：<br /><textarea id="content" rows="10" cols="80" runat="server"></textarea></p>
    <p>SEO标题：<input type="text" id="seoTitle" runat="server" /></p>
    <p>SEO关键字：<input type="text" id="seoKeywords" runat="server" /></p>
    <p>SEO描述：<textarea id="seoDesc" runat="server"></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
