<%@ Control Language="C#" Inherits="WebAuditReport.CriteriaModifyDlg.CriteriaModifyDlg" %>
<ComponentArt:Dialog ID="CriteriaDlg" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <button id="OKButton" runat="server" type="button"></button>
  <button id="CancelButton" runat="server" type="button"></button>
</ComponentArt:Dialog>

