<%@ Control Language="C#" Inherits="WebAuditReport.TipBox" %>
<asp:PlaceHolder ID="ChildPlaceHolder" runat="server" />
