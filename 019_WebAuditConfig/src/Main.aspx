<%@ Page Language="C#" MasterPageFile="~/Site1.Master" Inherits="WebAuditConfig.Main" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Literal ID="RepositoryOverviewTitle" runat="server" />
  <asp:Panel ID="overviewList" runat="server" />
  <asp:Literal ID="FoldersOverviewTitle" runat="server" />
  <asp:Panel ID="foldersList" runat="server" />
</asp:Content>
