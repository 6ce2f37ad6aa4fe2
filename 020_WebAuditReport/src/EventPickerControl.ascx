<%@ Control Language="C#" Inherits="WebAuditReport.EventPicker.EventPickerControl" %>
<ComponentArt:TreeView ID="ReportSetupEvents" runat="server" />
