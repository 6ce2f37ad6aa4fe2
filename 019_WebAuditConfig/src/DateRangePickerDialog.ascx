<%@ Control Language="C#" Inherits="WebAuditConfig.DateRangePickerDialog" %>
<%@ Register Src="DateRangePicker.ascx" TagName="DateRangePicker" TagPrefix="uc" %>
<asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
<ComponentArt:Dialog ID="Dialog1" runat="server">
  <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Strings, CHOOSE_DATE_RANGE %>" /></h2>
  <uc:DateRangePicker ID="EditDateRangePicker" runat="server" />
  <button id="SelectButton2" runat="server" type="button">OK</button>
  <button id="CancelButton2" runat="server" type="button">Cancel</button>
</ComponentArt:Dialog>
