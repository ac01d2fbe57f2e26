<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.TopicAdd" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>编辑专题</title>
</head>
<body>
    <h1>编辑专题</h1>
    <p><a href="TopicList.aspx">返回专题列表</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>频道：<asp:DropDownList ID="model_id" runat="server" /></p>
    <p>标签：<input type="text" id="tag" runat="server" /></p>
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>封面：<input type="text" id="cover" runat="server" /></p>
    <p>简介：<input type="text" id="intro" runat="server" /></p>
    <p>排序：<input type="text" id="sort" runat="server" /></p>
    <p><label><input type="checkbox" id="recom" value="1" runat="server" />推荐</label></p>
    <h3>专题商品</h3>
    <table border="1" id="items">
        <tr><th>商品ID</th><th>标题</th><th>封面</th><th>简介</th><th>排序</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><input type="hidden" name="itemid" value="<%# Eval("id") %>" /><input type="text" name="itemGid" value="<%# Eval("goods_id") %>" readonly="readonly" /></td>
            <td><input type="text" name="itemTitle" value="<%# HttpUtility.HtmlAttributeEncode(Eval("title").ToString()) %>" /></td>
            <td><input type="text" name="itemCover" value="<%# HttpUtility.HtmlAttributeEncode(Eval("cover").ToString()) %>" /></td>
            <td><input type="text" name="itemIntro" value="<%# HttpUtility.HtmlAttributeEncode(Eval("intro").ToString()) %>" /></td>
            <td><input type="text" name="itemSort" value="<%# Eval("sort") %>" /></td>
            <td><a href="Action.aspx?action=goodstopicdelete&amp;id=<%# Eval("goods_id") %>&amp;topic=<%# PRINELIN.Common.RequestHelper.QueryInt("id") %>" onclick="return delItem(this)">删除</a></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <p><input type="button" value="添加商品" onclick="addItem()" /></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
    <script>
        function addItem() {
            var tr = document.getElementById("items").insertRow(-1);
            tr.innerHTML = '<td><input type="hidden" name="itemid" value="0" /><input type="text" name="itemGid" /></td><td><input type="text" name="itemTitle" /></td><td><input type="text" name="itemCover" /></td><td><input type="text" name="itemIntro" /></td><td><input type="text" name="itemSort" value="0" /></td><td><a href="#" onclick="var tr = this.parentNode.parentNode; tr.parentNode.removeChild(tr); return false;">删除</a></td>';
        }
        function delItem(a) {
            if (confirm("确定删除？")) {
                var x = new XMLHttpRequest();
                x.open("GET", a.href);
                x.onload = function () { var tr = a.parentNode.parentNode; tr.parentNode.removeChild(tr); };
                x.send();
            }
            return false;
        }
    </script>
</body>
</html>
