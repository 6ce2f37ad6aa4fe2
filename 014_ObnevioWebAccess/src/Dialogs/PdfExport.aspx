<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.PdfExport" %>
<%@ Register TagPrefix="uc" TagName="WatermarkSelection" Src="~/Controls91/WatermarkSelection.ascx" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="ErrorMessage" runat="server"></div>
    <div id="MainForm" runat="server"></div>
    <div id="WatermarkPanel" runat="server"></div>
    <uc:WatermarkSelection ID="WatermarksCtrl" runat="server" />
    <asp:Panel ID="SelectPagesPanel" runat="server" />
    <asp:Panel ID="DocumentSecurityPanel" runat="server" />
</asp:Content>
