<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Promote.GiftAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑赠品</title>
</head>
<body>
    <h1>编辑赠品</h1>
    <p><a href="Gift.aspx">赠品</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>图片：<input type="text" id="cover" runat="server" /></p>
    <p><label><input type="checkbox" id="enable" runat="server" value="1" checked="checked" />启用</label></p>
    <p>排序：<input type="text" id="sort" runat="server" value="0" /></p>
    <p>赠送数量：<input type="text" id="num" runat="server" value="1" /></p>
    <p>库存：<input type="text" id="store" runat="server" value="0" /></p>
    <p>重量：<input type="text" id="weight" runat="server" value="0" /></p>
    <p><label><input type="checkbox" id="istime" runat="server" value="1" />限时</label>
        开始：<input type="text" id="starttime" runat="server" /> 结束：<input type="text" id="endtime" runat="server" /></p>
    <p>备注：<br /><textarea id="remarks" runat="server" rows="3" cols="60"></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
