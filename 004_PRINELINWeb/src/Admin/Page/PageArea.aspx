<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Page.PageArea" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>页面区域</title>
    <style type="text/css">.red { color: red; }</style>
</head>
<body>
    <form id="form1" runat="server">
    <h1>页面区域：<%= HttpUtility.HtmlEncode(CurrPage) %></h1>
    <p><a href="Default.aspx">页面管理</a> | <a href="PageArea.aspx?page=index&amp;model=0">首页</a>
        <asp:Repeater ID="models" runat="server">
            <ItemTemplate> | <a href="PageArea.aspx?page=<%# HttpUtility.UrlEncode(CurrPage) %>&amp;model=<%# Eval("id") %>"><%# HttpUtility.HtmlEncode(Eval("name")) %></a></ItemTemplate>
        </asp:Repeater>
    </p>
    <asp:Literal ID="literalView" runat="server" />
    </form>
    <div id="areaBox" style="display:none">
        <h3>区域</h3>
        <input type="hidden" id="area_id" />
        <p>名称：<input type="text" id="area_name" /> 排序：<input type="text" id="area_sort" value="0" size="4" /></p>
        <p><input type="button" value="保存" onclick="saveArea()" /> <input type="button" value="删除" id="area_dele" onclick="deleArea()" /> <input type="button" value="取消" onclick="hide()" /></p>
    </div>
    <div id="itemBox" style="display:none">
        <h3>条目</h3>
        <input type="hidden" id="item_id" /><input type="hidden" id="item_area" /><input type="hidden" id="item_istitle" />
        <p>文字或图片地址：<input type="text" id="item_text" /> 链接：<input type="text" id="item_href" /> 排序：<input type="text" id="item_sort" value="0" size="4" /></p>
        <p><label><input type="checkbox" id="item_isimg" />图片</label> <label><input type="checkbox" id="item_isred" />红色</label> <label><input type="checkbox" id="item_isbr" />换行</label></p>
        <p><input type="button" value="保存" onclick="saveItem()" /> <input type="button" value="删除" id="item_dele" onclick="deleItem()" /> <input type="button" value="取消" onclick="hide()" /></p>
    </div>
    <script type="text/javascript">
        var page = "<%= HttpUtility.JavaScriptStringEncode(CurrPage) %>", model = <%= modelId %>;
        function $(id) { return document.getElementById(id); }
        function call(action, query, body, done) {
            var x = new XMLHttpRequest();
            x.open(body ? "POST" : "GET", "Action.aspx?action=" + action + (query ? "&" + query : ""));
            if (body) x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            x.onload = function () { done(x.responseText); };
            x.send(body ? new URLSearchParams(body).toString() : null);
        }
        function reloadOr(r) { if (r === "-") alert("请填写完整！"); else if (r === "-1") alert("已经存在！"); else location.reload(); }
        function hide() { $("areaBox").style.display = $("itemBox").style.display = "none"; }
        function areaOf(a) { var d = a; while (d && !(d.tagName === "DIV" && /^\d+$/.test(d.id))) d = d.parentNode; return d ? d.id : 0; }
        function showArea(id, name, sort) {
            hide(); $("area_id").value = id; $("area_name").value = name; $("area_sort").value = sort;
            $("area_dele").style.display = id > 0 ? "" : "none"; $("areaBox").style.display = "";
        }
        function aarea(a) { showArea(0, "", 0); }
        function earea(a) { showArea(a.parentNode.id, a.textContent, (a.title.match(/排序：(-?\d+)/) || [0, 0])[1]); }
        function saveArea() {
            call("editarea", "", { page: page, model: model, id: $("area_id").value, name: $("area_name").value, sort: $("area_sort").value }, reloadOr);
        }
        function deleArea() {
            if (!confirm("删除此区域？")) return;
            call("delearea", "id=" + $("area_id").value, null, function (r) { if (r === "-1") alert("区域中还有条目，不能删除！"); else location.reload(); });
        }
        function showItem(o) {
            hide(); $("item_id").value = o.id; $("item_area").value = o.area; $("item_istitle").value = o.istitle;
            $("item_text").value = o.text; $("item_href").value = o.href; $("item_sort").value = o.sort;
            $("item_isimg").checked = o.isimg == 1; $("item_isred").checked = o.isred == 1; $("item_isbr").checked = o.isbr == 1;
            $("item_dele").style.display = o.id > 0 ? "" : "none"; $("itemBox").style.display = "";
        }
        function aitem(a) {
            showItem({ id: 0, area: areaOf(a), istitle: a.parentNode.tagName === "DIV" ? 1 : 0, text: "", href: "", sort: 0, isimg: 0, isred: 0, isbr: 0 });
        }
        function eitem(a) {
            var area = areaOf(a);
            call("getitem", "id=" + a.id + "&area=" + area, null, function (r) {
                var o = r === "-" ? null : JSON.parse(r);
                if (!o) { alert("条目不存在！"); return; }
                o.area = area; showItem(o);
            });
        }
        function saveItem() {
            call("edititem", "", {
                area: $("item_area").value, id: $("item_id").value, istitle: $("item_istitle").value,
                isimg: $("item_isimg").checked ? 1 : 0, text: $("item_text").value, href: $("item_href").value,
                sort: $("item_sort").value, isred: $("item_isred").checked ? 1 : 0, isbr: $("item_isbr").checked ? 1 : 0
            }, reloadOr);
        }
        function deleItem() {
            if (!confirm("删除此条目？")) return;
            call("deleitem", "id=" + $("item_id").value, null, function () { location.reload(); });
        }
    </script>
</body>
</html>
