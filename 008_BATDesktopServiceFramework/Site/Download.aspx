<%@ Page Language="C#" Inherits="BATDesktopServiceFramework.Web.Pages.DownloadPageBase" %>
