<%@ Control Language="C#" Inherits="WebAuditReport.TrusteePickerDlg.TrusteePickerDlg" %>
<%@ Register TagPrefix="uc" TagName="TrusteePickerCtrl" Src="TrusteePickerCtrl.ascx" %>
<ComponentArt:Dialog ID="Dialog1" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <uc:TrusteePickerCtrl ID="trusteePicker" runat="server" />
  <button id="SelectButton2" runat="server" type="button"></button>
  <button id="CancelButton2" runat="server" type="button"></button>
</ComponentArt:Dialog>

