<%@ Control Language="C#" Inherits="WebAuditReport.DateRangePickerCtrl" %>
<%@ Register TagPrefix="uc" TagName="DateTimePickerCtrl" Src="DateTimePickerCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="DateTimePickerCtrl" Src="DateTimePickerCtrl.ascx" %>
<asp:Panel ID="OuterPanel" runat="server"></asp:Panel>
<asp:RadioButton ID="RadioRange" runat="server" GroupName="Range" />
<asp:RadioButton ID="RadioBeginning" runat="server" GroupName="Range" />
<asp:RadioButton ID="RadioEnding" runat="server" GroupName="Range" />
<asp:RadioButton ID="RadioAge" runat="server" GroupName="Range" />
<uc:DateTimePickerCtrl ID="DateTimePick1" runat="server" />
<uc:DateTimePickerCtrl ID="DateTimePick2" runat="server" />
<asp:TextBox ID="AgeTextBox" runat="server" />
