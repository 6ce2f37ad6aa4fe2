<%@ Control Language="C#" Inherits="WebAuditConfig.LMUserPicker" %>
<span id="LblSearch" runat="server">Search</span> <asp:TextBox ID="TextBoxSearch" runat="server" />
<asp:Button ID="BttnSearch" runat="server" Text="Search" UseSubmitBehavior="false" />
<asp:CheckBox ID="cbIncludeUsers" runat="server" Text="Users" Checked="true" />
<asp:CheckBox ID="cbIncludeGroups" runat="server" Text="Groups" Checked="true" />
<span id="LblSearchDomain" runat="server">Domain</span> <asp:DropDownList ID="DDSearchDomain" runat="server" />
<ComponentArt:CallBack ID="userGridCallback" runat="server">
  <ComponentArt:Grid ID="userGrid" runat="server" />
</ComponentArt:CallBack>
