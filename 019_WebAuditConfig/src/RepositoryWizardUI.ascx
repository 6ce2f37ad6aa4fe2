<%@ Control Language="C#" Inherits="WebAuditConfig.RepositoryWizardUI" %>
<%@ Register Src="ServerFolderDialog.ascx" TagName="ServerFolderDialog" TagPrefix="uc" %>
<%@ Register Src="AddAuditDataDialog.ascx" TagName="AddAuditDataDialog" TagPrefix="uc" %>
<%@ Register Src="DomainUserPickerDlg.ascx" TagName="DomainUserPickerDlg" TagPrefix="uc" %>
<asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
<asp:Literal ID="ScriptPlaceHolder" runat="server" />
<ComponentArt:CallBack ID="Callback1" runat="server">
<ComponentArt:MultiPage ID="MultiPage1" runat="server">
  <ComponentArt:PageView ID="PageView1" runat="server">
    <h2>Repository</h2>
    <asp:Literal ID="WinAuthUserName" runat="server" />
  </ComponentArt:PageView>
  <ComponentArt:PageView ID="PageView3" runat="server">
    <h2>Folders</h2>
    <ComponentArt:Grid ID="Grid1" runat="server" />
    <asp:Button ID="BttnAddFolder" runat="server" Text="Add folder" UseSubmitBehavior="false" />
  </ComponentArt:PageView>
  <ComponentArt:PageView ID="PageView4" runat="server">
    <asp:Panel ID="databaseConfigPanel" runat="server">
      <h2>Audit database</h2>
      <asp:DropDownList ID="ddlDBType" runat="server">
        <asp:ListItem Value="SQLS">SQL Server</asp:ListItem>
        <asp:ListItem Value="SQLE">SQL Server Express</asp:ListItem>
        <asp:ListItem Value="ORACLE">Oracle</asp:ListItem>
      </asp:DropDownList>
      <asp:DropDownList ID="ddlOracleODBCDriver" runat="server" />
      <asp:TextBox ID="txtServerName" runat="server" />
      <asp:DropDownList ID="ddlAuthenticationType" runat="server">
        <asp:ListItem Value="winAuth">Windows</asp:ListItem>
        <asp:ListItem Value="dbAuth">Database</asp:ListItem>
      </asp:DropDownList>
      <asp:TextBox ID="txtUserName" runat="server" />
      <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
    </asp:Panel>
  </ComponentArt:PageView>
  <ComponentArt:PageView ID="PageView5" runat="server">
    <asp:Table ID="auditDBTable" runat="server">
      <asp:TableRow runat="server">
        <asp:TableCell ID="mssqlAuditDBHeader" runat="server">Audit database</asp:TableCell>
        <asp:TableCell ID="oracleUserNameHeader" runat="server">User name</asp:TableCell>
        <asp:TableCell ID="oraclePasswordHeader" runat="server">Password</asp:TableCell>
      </asp:TableRow>
      <asp:TableRow runat="server">
        <asp:TableCell ID="mssqlAuditDB" runat="server"><asp:TextBox ID="newDBTextBox" runat="server" /><asp:DropDownList ID="auditDBList" runat="server" /></asp:TableCell>
        <asp:TableCell ID="oracleUserNameColumn" runat="server" />
        <asp:TableCell ID="oraclePasswordColumn" runat="server" />
      </asp:TableRow>
    </asp:Table>
  </ComponentArt:PageView>
  <ComponentArt:PageView ID="PageView6" runat="server">
    <h2>Date ranges</h2>
    <ComponentArt:Grid ID="Grid2" runat="server" />
    <asp:Button ID="BttnAddDateRange" runat="server" Text="Add date range" UseSubmitBehavior="false" />
  </ComponentArt:PageView>
  <ComponentArt:PageView ID="PageView7" runat="server">
    <h2>Permissions</h2>
    <ComponentArt:Grid ID="Grid3" runat="server" />
    <asp:Button ID="BttnAddPermission" runat="server" Text="Add permission" UseSubmitBehavior="false" />
  </ComponentArt:PageView>
</ComponentArt:MultiPage>
</ComponentArt:CallBack>
<uc:ServerFolderDialog ID="FolderTreeDialog" runat="server" />
<uc:AddAuditDataDialog ID="AddAuditDataDlg1" runat="server" />
<uc:DomainUserPickerDlg ID="pickerDialog" runat="server" />
