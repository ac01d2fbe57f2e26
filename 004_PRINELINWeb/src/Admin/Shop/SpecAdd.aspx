<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Shop.SpecAdd" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>编辑规格</title>
</head>
<body>
    <h1>编辑规格</h1>
    <p><a href="Spec.aspx">返回规格列表</a></p>
    <form id="form1" runat="server" target="hidden_frame">
    <p>名称：<input type="text" id="name" runat="server" /></p>
    <p>备注：<input type="text" id="note" runat="server" /></p>
    <p>显示：<label><input type="radio" id="text" name="show" value="0" checked runat="server" />文字</label>
        <label><input type="radio" id="image" name="show" value="1" runat="server" />图片</label></p>
    <p>类型：<label><input type="radio" id="size" name="type" value="0" checked runat="server" />尺寸</label>
        <label><input type="radio" id="color" name="type" value="1" runat="server" />颜色</label></p>
    <table border="1" id="values">
        <tr><th>规格值</th><th>图片地址</th><th></th></tr>
    </table>
    <p><input type="button" value="添加规格值" onclick="addValue({ id: 0, text: '', icon: '' })" /></p>
    <p><input type="submit" value="保存" /></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
    <script>
        function addValue(v) {
            var tr = document.getElementById("values").insertRow(-1);
            tr.innerHTML = '<td><input type="hidden" name="id" /><input type="text" name="text" /></td><td><input type="text" name="icon" /></td><td><a href="#">删除</a></td>';
            var inputs = tr.getElementsByTagName("input");
            inputs[0].value = v.id; inputs[1].value = v.text; inputs[2].value = v.icon;
            tr.getElementsByTagName("a")[0].onclick = function () {
                if (!confirm("确定删除？")) return false;
                if (v.id > 0) {
                    var x = new XMLHttpRequest();
                    x.open("GET", "Action.aspx?action=specvaluedelete&id=" + v.id);
                    x.send();
                }
                tr.parentNode.removeChild(tr);
                return false;
            };
        }
        (<%= string.IsNullOrEmpty(ValueList) ? "[]" : ValueList %>).forEach(addValue);
    </script>
</body>
</html>
