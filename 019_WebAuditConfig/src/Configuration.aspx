<%@ Page Language="C#" MasterPageFile="~/Site1.Master" Inherits="WebAuditConfig.Configuration" %>
<%@ Register Src="AuditSourceListCtrl.ascx" TagName="AuditSourceListCtrl" TagPrefix="uc" %>
<%@ Register Src="RepoPickCtrl.ascx" TagName="RepoPickCtrl" TagPrefix="uc" %>
<%@ Register Src="ServerFolderDialog.ascx" TagName="ServerFolderDialog" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <uc:AuditSourceListCtrl ID="RepositoryGrid" runat="server" />
  <asp:Button ID="BttnAddRepo" runat="server" Text="<%$ Resources:Strings, Add %>" UseSubmitBehavior="false" />
  <asp:Button ID="BttnAddFolder" runat="server" Text="<%$ Resources:Strings, ADD_FOLDER %>" UseSubmitBehavior="false" />
  <uc:RepoPickCtrl ID="RepoPickDlg" runat="server" />
  <uc:ServerFolderDialog ID="FolderTreeDialog" runat="server" />
</asp:Content>
