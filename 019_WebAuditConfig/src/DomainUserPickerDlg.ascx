<%@ Control Language="C#" Inherits="WebAuditConfig.DomainUserPickerDlg" %>
<%@ Register Src="DomainUserPicker.ascx" TagName="UserPicker" TagPrefix="uc" %>
<ComponentArt:Dialog ID="Dialog1" runat="server">
  <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Strings, ADD_PERMISSION %>" /></h2>
  <uc:UserPicker ID="userPicker" runat="server" />
  <button id="SelectButton2" runat="server" type="button">OK</button>
  <button id="CancelButton2" runat="server" type="button">Cancel</button>
</ComponentArt:Dialog>
