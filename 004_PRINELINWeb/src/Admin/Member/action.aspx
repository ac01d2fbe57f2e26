<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Member.Action" %>
