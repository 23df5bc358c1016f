<%@ Application Codebehind="Global.asax.cs" Inherits="Praktikum.MvcApplication" Language="C#" %>
