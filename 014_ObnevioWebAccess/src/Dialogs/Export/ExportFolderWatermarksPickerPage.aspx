<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Export.ExportFolderWatermarksPickerPage" %>
<%@ Register TagPrefix="uc" TagName="WatermarkSelection" Src="~/Controls91/WatermarkSelection.ascx" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="ErrorMessage" runat="server"></div>
    <img id="EntryIcon" runat="server" alt="" />
    <div id="tbEntryPath" runat="server"></div>
    <asp:TextBox ID="tbEntryPathTextBox" runat="server" />
    <div id="MainForm" runat="server"></div>
    <div id="WatermarkPanel" runat="server"></div>
    <uc:WatermarkSelection ID="WatermarksCtrl" runat="server" />
</asp:Content>
