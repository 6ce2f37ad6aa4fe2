<%@ Control Language="C#" Inherits="WebAuditConfig.AddAuditDataDialog" %>
<%@ Register Src="DateRangePicker.ascx" TagName="DateRangePicker" TagPrefix="uc" %>
<asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
<ComponentArt:Dialog ID="Dialog1" runat="server">
  <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Strings, CHOOSE_DATE_RANGE %>" /></h2>
  <uc:DateRangePicker ID="SampleDateRangePicker" runat="server" />
  <button id="SelectButton" runat="server" type="button">OK</button>
  <button id="CancelButton" runat="server" type="button">Cancel</button>
</ComponentArt:Dialog>
