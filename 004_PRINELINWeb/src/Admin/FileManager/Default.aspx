<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.FileManager.Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>文件管理</title>
</head>
<body>
    <h1>文件管理</h1>
    <p>当前目录：<%= HttpUtility.HtmlEncode(current) %>（<%= DirCount %>个文件夹，<%= FileCount %>个文件）
        <a href="Default.aspx?target=<%= HttpUtility.UrlEncode(Totarget) %>&amp;path=<%= HttpUtility.UrlEncode(parent) %>">上级目录</a></p>
    <form id="form1" runat="server" enctype="multipart/form-data" target="hidden_frame">
    <table border="1">
        <tr><th></th><th>名称</th><th>大小</th><th>创建时间</th><th>修改时间</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
        <tr>
            <td><input type="checkbox" name="<%# (int)Eval("Type") == 0 ? "folder" : "file" %>" value="<%# HttpUtility.HtmlAttributeEncode((string)Eval("Name")) %>" /></td>
            <td><%# (int)Eval("Type") == 0
                ? "<a href=\"Default.aspx?target=" + HttpUtility.UrlEncode(Totarget) + "&amp;path=" + HttpUtility.UrlEncode(current + Eval("Name")) + "\">[" + HttpUtility.HtmlEncode(Eval("Name")) + "]</a>"
                : "<a href=\"" + HttpUtility.HtmlAttributeEncode(current + Eval("Name")) + "\" target=\"_blank\">" + HttpUtility.HtmlEncode(Eval("Name")) + "</a>" %></td>
            <td><%# (int)Eval("Type") == 0 ? "" : Eval("Length").ToString() %></td>
            <td><%# Eval("CreationTime") %></td>
            <td><%# Eval("LastWriteTime") %></td>
        </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <p><button type="submit" name="action" value="delete">删除所选</button></p>
    <p>新文件夹：<input type="text" name="name" /> <button type="submit" name="action" value="create">创建</button></p>
    <p>上传：<input type="file" id="fileup" runat="server" />
        <label><input type="checkbox" name="rename" value="1" />重命名</label>
        <button type="submit" name="action" value="upload">上传</button></p>
    </form>
    <iframe name="hidden_frame" style="display:none"></iframe>
</body>
</html>
