<%@ Control Language="C#" Inherits="WebAuditConfig.HelpControl" %>
<asp:Literal ID="ScriptPlaceHolder" runat="server" />
<div class="HelpText"><%= HelpText %></div>
