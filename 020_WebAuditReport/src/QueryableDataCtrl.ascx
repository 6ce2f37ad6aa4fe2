<%@ Control Language="C#" Inherits="WebAuditReport.QueryableDataCtrl.QueryableDataCtrl" %>
<ComponentArt:Dialog ID="DateRangeDlg" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <button id="OkButton" runat="server" type="button"></button>
</ComponentArt:Dialog>
<div id="ListOfItems" runat="server"></div>
<div id="extendedInfo" runat="server"></div>
