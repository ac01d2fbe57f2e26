<%@ Application Inherits="PRINELIN.Web.Global" Language="C#" %>
