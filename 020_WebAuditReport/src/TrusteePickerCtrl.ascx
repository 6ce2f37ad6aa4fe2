<%@ Control Language="C#" Inherits="WebAuditReport.TrusteePickerCtrl.TrusteePickerCtrl" %>
<div id="LblSearch" runat="server"></div>
<asp:TextBox ID="TextBoxSearch" runat="server" />
<asp:Button ID="BttnSearch" runat="server" />
<div id="checkboxDiv" runat="server"></div>
<asp:CheckBox ID="cbIncludeLFUsers" runat="server" />
<asp:CheckBox ID="cbIncludeUsers" runat="server" />
<asp:CheckBox ID="cbIncludeGroups" runat="server" />
<div id="LblSearchDomain" runat="server"></div>
<select id="DDSearchDomain" runat="server"></select>
<ComponentArt:CallBack ID="userGridCallback" runat="server"><ComponentArt:Grid ID="userGrid" runat="server" /></ComponentArt:CallBack>
