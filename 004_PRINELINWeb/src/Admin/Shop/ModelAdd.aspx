<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.ModelAdd" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>编辑模型</title>
</head>
<body>
    <h1>编辑模型</h1>
    <p><a href="Model.aspx">返回模型列表</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>Logo：<input type="text" id="logo" runat="server" /></p>
    <p><label><input type="checkbox" id="islink" value="1" runat="server" />外链</label> 链接：<input type="text" id="link" runat="server" /></p>
    <p><label><input type="checkbox" id="isbr" value="1" runat="server" />换行</label></p>
    <p><label><input type="checkbox" id="enable" value="1" runat="server" />启用</label></p>
    <p>排序：<input type="text" id="sort" runat="server" /></p>
    <p><input type="submit" id="btnSave" value="保存" runat="server" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
