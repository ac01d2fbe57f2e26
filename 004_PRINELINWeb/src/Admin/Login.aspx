<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Login" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>后台登录</title>
</head>
<body>
    <h1>后台登录</h1>
    <p style="color: red;"><%= HttpUtility.HtmlEncode(Message) %></p>
    <form method="post" action="Login.aspx">
        <p>用户名：<input type="text" name="username" /></p>
        <p>密　码：<input type="password" name="password" /></p>
        <p><input type="submit" value="登录" /></p>
    </form>
</body>
</html>
