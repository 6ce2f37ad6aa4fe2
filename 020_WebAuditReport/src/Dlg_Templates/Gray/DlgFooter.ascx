<%@ Control Language="C#" Inherits="Dlg_Templates.Gray.DlgFooter" %>
