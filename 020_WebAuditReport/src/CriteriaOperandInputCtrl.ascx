<%@ Control Language="C#" Inherits="WebAuditReport.CriteriaOperandInputCtrl" %>
<%@ Register TagPrefix="uc" TagName="DateRangePickerCtrl" Src="DateRangePickerCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="FlagSelectionCtrl" Src="FlagSelectionCtrl.ascx" %>
<asp:DropDownList ID="BooleanDropDown" runat="server" />
<asp:TextBox ID="StringTextBox" runat="server" />
<asp:TextBox ID="NumberTextBox" runat="server" />
<asp:DropDownList ID="AnnotationTypeDropDown" runat="server" />
<asp:DropDownList ID="FieldTypeDropDown" runat="server" />
<asp:DropDownList ID="PagePartTypeDropDown" runat="server" />
<uc:DateRangePickerCtrl ID="DateRangePickerCtrl1" runat="server" />
<asp:Panel ID="TrusteePickerChoice" runat="server"></asp:Panel>
<asp:Panel ID="TrByPicker" runat="server"></asp:Panel>
<asp:Panel ID="TrByString" runat="server"></asp:Panel>
<asp:TextBox ID="TrusteeTB" runat="server" />
<uc:FlagSelectionCtrl ID="flagSelectCtrl" runat="server" />
