<%@ Page Language="C#" Inherits="BATDesktopServiceFramework.Web.Pages.ErrorLoggerPageBase" %>
