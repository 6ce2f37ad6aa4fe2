<%@ Page Language="C#" MasterPageFile="~/Site1.Master" Inherits="WebAuditConfig.LFDS" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <p><input id="winRadio" runat="server" type="radio" name="signin" /> <label for="winRadio">Windows accounts</label>
     <input id="lfdsRadio" runat="server" type="radio" name="signin" /> <label for="lfdsRadio">Directory server</label></p>
  <p>STS <input id="LfdsUrl" runat="server" type="text" /></p>
  <p>Database <input id="LfdsDatabase" runat="server" type="text" /></p>
  <p>Organization <input id="LfdsOrganization" runat="server" type="text" /></p>
  <p>Audit Trail <input id="AtUrl" runat="server" type="text" /></p>
  <p><input id="AtWinAuth" runat="server" type="radio" name="auth" /> <%= WinAuthLabel %>
     <input id="AtPwAuth" runat="server" type="radio" name="auth" /> User name and password</p>
  <p><input id="LfdsUsername" runat="server" type="text" /> <input id="LfdsPassword" runat="server" type="password" /></p>
  <asp:Button ID="SaveButton" runat="server" Text="<%$ Resources:Strings, SAVE %>" OnClick="Save_Click" />
</asp:Content>
