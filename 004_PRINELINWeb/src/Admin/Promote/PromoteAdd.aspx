<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Promote.PromoteAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑促销活动</title>
</head>
<body>
    <h1>编辑促销活动</h1>
    <p><a href="Main.aspx">促销活动</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>类型：<asp:DropDownList ID="type" runat="server">
        <asp:ListItem Value="1">1 免运费</asp:ListItem>
        <asp:ListItem Value="2">2 打折（优惠内容为1-100的百分比）</asp:ListItem>
        <asp:ListItem Value="3">3 减价</asp:ListItem>
        <asp:ListItem Value="4">4 送积分</asp:ListItem>
        <asp:ListItem Value="5">5 送赠品</asp:ListItem>
    </asp:DropDownList></p>
    <p>标题：<input type="text" id="title" runat="server" /></p>
    <p>满（元）：<input type="text" id="sum" runat="server" value="0" /> 优惠内容：<input type="text" id="num" runat="server" value="0" /></p>
    <p><label><input type="checkbox" id="enable" runat="server" value="1" checked="checked" />启用</label>
        <label><input type="checkbox" id="recom" runat="server" value="1" />推荐</label></p>
    <p><label><input type="checkbox" id="istime" runat="server" value="1" />限时</label>
        开始：<input type="text" id="starttime" runat="server" /> 结束：<input type="text" id="endtime" runat="server" /></p>
    <p>备注：<br /><textarea id="remarks" runat="server" rows="3" cols="60"></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
