<%@ Control Language="C#" Inherits="WebAuditReport.TimezonePickerCtrl.TimezonePickerCtrl" %>
<asp:DropDownList ID="TimezoneList" runat="server" />
