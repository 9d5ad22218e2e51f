<%@ Application Inherits="EAD_Project.MvcApplication" Language="C#" %>
