<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Order.PrintEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑快递单模板</title>
</head>
<body>
    <h1>编辑快递单模板</h1>
    <p><a href="Print.aspx">快递单模板</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>快递公司：<asp:DropDownList ID="express" runat="server" /></p>
    <p><label><input type="checkbox" id="enable" runat="server" value="1" />启用</label></p>
    <p>打印别名：<input type="text" id="name" runat="server" /></p>
    <p>宽度：<input type="text" id="width" runat="server" value="0" /></p>
    <p>高度：<input type="text" id="height" runat="server" value="0" /></p>
    <p>背景图片：<input type="text" id="bgimage" runat="server" /></p>
    <p>打印项布局：<br /><textarea name="flashData" rows="6" cols="60"><%= HttpUtility.HtmlEncode(ItemContent) %></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
