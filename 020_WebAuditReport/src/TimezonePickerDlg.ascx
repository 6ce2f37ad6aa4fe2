<%@ Control Language="C#" Inherits="WebAuditReport.TimezonePickerDlg.TimezonePickerDlg" %>
<%@ Register TagPrefix="uc" TagName="TimezonePickerCtrl" Src="TimezonePickerCtrl.ascx" %>
<ComponentArt:Dialog ID="tzDlg" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <uc:TimezonePickerCtrl ID="timePicker" runat="server" />
  <button id="OkButton" runat="server" type="button"></button>
  <button id="CancelButton" runat="server" type="button"></button>
</ComponentArt:Dialog>

