<%@ Control Language="C#" Inherits="Dlg_Templates.Vista_blue.DlgFooter" %>
