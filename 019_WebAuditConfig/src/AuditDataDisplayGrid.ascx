<%@ Control Language="C#" Inherits="WebAuditConfig.AuditDataDisplayGrid" %>
<%@ Register Src="DateRangePickerDialog.ascx" TagName="DateRangePickerDialog" TagPrefix="uc" %>
<asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
<asp:ScriptManagerProxy ID="ScriptManagerProxy2" runat="server" />
<table class="AuditDataGrid"><tbody id="mygrid" runat="server"></tbody></table>
<uc:DateRangePickerDialog ID="DateRangePickerDlg1" runat="server" />
