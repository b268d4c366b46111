<%@ Application Codebehind="Global.asax.cs" Inherits="Scrum.Web.MvcApplication" Language="C#" %>
