<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Export.ImageExportPickerPage" %>
<%@ Register TagPrefix="uc" TagName="WatermarkSelection" Src="~/Controls91/WatermarkSelection.ascx" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="ErrorMessage" runat="server"></div>
    <div id="MainForm" runat="server"></div>
    <div id="WatermarkPanel" runat="server"></div>
    <uc:WatermarkSelection ID="Watermarks" runat="server" />
    <div id="PasswordSection" runat="server"></div>
    <asp:HiddenField ID="PageCount" runat="server" />
</asp:Content>
