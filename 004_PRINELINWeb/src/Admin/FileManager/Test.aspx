<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.FileManager.Test" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>上传测试</title>
</head>
<body>
    <form id="form1" runat="server" action="SwfImgUpload.aspx" enctype="multipart/form-data">
    <p><asp:FileUpload ID="Filedata" runat="server" /> <input type="submit" value="上传" /></p>
    </form>
</body>
</html>
