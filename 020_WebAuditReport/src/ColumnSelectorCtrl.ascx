<%@ Control Language="C#" Inherits="WebAuditReport.ColumnSelectorCtrl" %>
<asp:DropDownList ID="_columnSelectionDropDown" runat="server" />
