<%@ Control Language="C#" Inherits="WebAuditReport.DateTimePickerCtrl" %>
<ComponentArt:Calendar ID="PickerCalendar" runat="server" />
<asp:TextBox ID="TimePicker1" runat="server" />
<ajaxToolkit:MaskedEditExtender ID="MaskedTimePicker1" runat="server" TargetControlID="TimePicker1" Mask="99:99:99" MaskType="Time" />
<ajaxToolkit:MaskedEditValidator ID="TimePicker1Validator" runat="server" ControlToValidate="TimePicker1" ControlExtender="MaskedTimePicker1" />
<ComponentArt:Calendar ID="DisplayCalendar" runat="server" />
