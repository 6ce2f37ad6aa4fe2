<%@ Page Language="C#" MasterPageFile="~/Site1.Master" Inherits="WebAuditConfig.ConfigureDatabase" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Literal ID="ScriptPlaceHolder" runat="server" />
  <table>
    <tr id="ErrorRow" runat="server"><td><asp:Label ID="ErrorMessage" runat="server" CssClass="ErrorMessage" /></td></tr>
  </table>
  <p><asp:Literal runat="server" Text="<%$ Resources:Strings, CONFIGUREDATABASE_DBMSTYPE %>" />
    <asp:DropDownList ID="ddlDBType" runat="server">
      <asp:ListItem Value="SQL-S">SQL Server</asp:ListItem>
      <asp:ListItem Value="SQL-E">SQL Server Express</asp:ListItem>
      <asp:ListItem Value="ORACLE">Oracle</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="ddlOracleODBCDriver" runat="server" /></p>
  <p><asp:Literal runat="server" Text="<%$ Resources:Strings, CONFIGUREDATABASE_SERVERNAME %>" /> <asp:TextBox ID="txtServerName" runat="server" /></p>
  <p><asp:Literal runat="server" Text="<%$ Resources:Strings, CONFIGUREDATABASE_AUTHENTICATION %>" />
    <asp:DropDownList ID="ddlAuthenticationType" runat="server">
      <asp:ListItem Value="winAuth">Windows</asp:ListItem>
      <asp:ListItem Value="dbAuth">Database</asp:ListItem>
    </asp:DropDownList></p>
  <p><asp:TextBox ID="txtUserName" runat="server" Enabled="false" /> <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" Enabled="false" /></p>
  <asp:Table ID="tblConfigTable" runat="server" />
  <asp:Table ID="mssqlConfigTable" runat="server" />
  <asp:Button ID="btnUpdate" runat="server" Text="<%$ Resources:Strings, UPDATE %>" OnClick="btnUpdate_Click" />
  <script type="text/javascript"><%= GetPasswordJavascript() %></script>
</asp:Content>
