<%@ Page Language="C#" MasterPageFile="~/Site1.Master" Inherits="WebAuditConfig.Permissions" %>
<%@ Register Src="PermissionsConfigCtrl.ascx" TagName="PermissionsConfigCtrl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server">
    <Services><asp:ServiceReference Path="~/ConfigurationService.asmx" /></Services>
  </asp:ScriptManager>
  <asp:DropDownList ID="RepositoryList" runat="server" />
  <div id="ErrorText" runat="server" class="ErrorMessage">No repositories are configured.</div>
  <ComponentArt:CallBack ID="PermissionsCallback" runat="server">
    <uc:PermissionsConfigCtrl ID="permCtrl" runat="server" />
  </ComponentArt:CallBack>
  <asp:Button ID="AddBttn" runat="server" Text="<%$ Resources:Strings, Add %>" UseSubmitBehavior="false" />
  <asp:Button ID="RemoveBttn" runat="server" Text="<%$ Resources:Strings, Remove %>" UseSubmitBehavior="false" />
  <div id="pickerDialogContainer" runat="server"></div>
</asp:Content>
