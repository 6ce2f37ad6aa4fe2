<%@ Control Language="C#" Inherits="WebAuditConfig.DateRangePicker" %>
<div class="DateRangePicker">
  From <ComponentArt:Calendar ID="PickerFrom" runat="server" /><asp:Image ID="calendar_from_button" runat="server" ImageUrl="~/images/calendar.gif" />
  to <ComponentArt:Calendar ID="PickerTo" runat="server" /><asp:Image ID="calendar_to_button" runat="server" ImageUrl="~/images/calendar.gif" />
  <ComponentArt:Calendar ID="CalendarFrom" runat="server" Visible="false" />
  <ComponentArt:Calendar ID="CalendarTo" runat="server" Visible="false" />
</div>
