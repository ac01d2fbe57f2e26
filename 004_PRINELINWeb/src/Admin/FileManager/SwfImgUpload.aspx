<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.FileManager.SwfImgUpload" %>
