<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.CategoryAdd" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>编辑分类</title>
</head>
<body>
    <h1>编辑分类</h1>
    <p><a href="CategoryList.aspx">返回分类列表</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>上级分类：<select name="parentid"><option value="0">顶级分类</option><%= CategorySelectList %></select></p>
    <p>模型：<select name="modelid"><option value="0">请选择模型</option><%= ModelSelectList %></select></p>
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>排序：<input type="text" id="sort" runat="server" /></p>
    <h3>品牌</h3>
    <p id="brands">
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate><label><input type="checkbox" name="brand" value="<%# Eval("id") %>" /><%# Eval("name") %></label> </ItemTemplate>
        </asp:Repeater>
    </p>
    <h3>属性</h3>
    <table border="1" id="attrs">
        <tr><th>名称</th><th>类型</th><th>可选值（用|分隔）</th><th>搜索</th><th>排序</th><th></th></tr>
    </table>
    <p><input type="button" value="添加属性" onclick="addAttr()" /></p>
    <h3>规格</h3>
    <p id="specs"></p>
    <div id="specList"></div>
    <h3>SEO</h3>
    <p>标题：<input type="text" id="title" runat="server" /></p>
    <p>关键字：<input type="text" id="keywords" runat="server" /></p>
    <p>描述：<textarea id="description" runat="server"></textarea></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
    <script>
        var cid = <%= PRINELIN.Common.RequestHelper.QueryInt("id") %>;
        function get(action, done) {
            var x = new XMLHttpRequest();
            x.open("GET", "Action.aspx?action=" + action);
            x.onload = function () { done(x.responseText); };
            x.send();
        }
        function list(text) { return text.charAt(0) == "[" ? JSON.parse(text) : []; }
        function addAttr(a) {
            a = a || { id: 0, name: "", type: 1, search: 1, sort: 0, values: [] };
            var tr = document.getElementById("attrs").insertRow(-1);
            tr.innerHTML = '<td><input type="hidden" name="attrId" /><input type="text" name="attrName" /></td>'
                + '<td><select name="attrType"><option value="1">单选</option><option value="2">多选</option></select></td>'
                + '<td><input type="text" name="attrValue" /></td>'
                + '<td><select name="attrSearch"><option value="1">是</option><option value="0">否</option></select></td>'
                + '<td><input type="text" name="attrSort" /></td><td><a href="#">删除</a></td>';
            var f = tr.querySelectorAll("input, select");
            f[0].value = a.id; f[1].value = a.name; f[2].value = a.type;
            f[3].value = a.values.map(function (v) { return v.value; }).join("|");
            f[4].value = a.search; f[5].value = a.sort;
            tr.getElementsByTagName("a")[0].onclick = function () {
                if (!confirm("确定删除？")) return false;
                if (a.id > 0) get("attrdelete&id=" + a.id, function () { });
                tr.parentNode.removeChild(tr);
                return false;
            };
        }
        function showSpec(id, text, saved) {
            if (document.getElementById("spec_" + id)) return;
            var span = document.createElement("span");
            span.id = "spec_" + id;
            span.innerHTML = '<input type="hidden" name="spec" /><span></span> <a href="#">移除</a> ';
            span.firstChild.value = id;
            span.childNodes[1].textContent = text;
            span.getElementsByTagName("a")[0].onclick = function () {
                if (saved) get("categoryspecdelete&id=" + cid + "&sid=" + id, function () { });
                span.parentNode.removeChild(span);
                return false;
            };
            document.getElementById("specs").appendChild(span);
        }
        // The button of the loadspec table calls addSpec().
        function addSpec() {
            var boxes = document.querySelectorAll("#specList input[type=checkbox]");
            for (var i = 0; i < boxes.length; i++) {
                if (boxes[i].checked) showSpec(boxes[i].value, document.querySelector('label[for="' + boxes[i].id + '"]').textContent, false);
            }
        }
        get("loadspec", function (html) { document.getElementById("specList").innerHTML = html; });
        if (cid > 0) {
            get("categorybrands&id=" + cid, function (text) {
                list(text).forEach(function (b) {
                    var box = document.querySelector('#brands input[value="' + b.id + '"]');
                    if (box) box.checked = true;
                });
            });
            get("getattrsbycategoryid&id=" + cid, function (text) { list(text).forEach(addAttr); });
            get("categoryspecs&id=" + cid, function (text) {
                list(text).forEach(function (s) { showSpec(s.id, s.name + "[" + s.note + "]", true); });
            });
        }
    </script>
</body>
</html>
