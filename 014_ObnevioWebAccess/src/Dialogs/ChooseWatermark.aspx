<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.ChooseWatermark" %>
<%@ Register TagPrefix="uc" TagName="WatermarkSelection" Src="~/Controls91/WatermarkSelection.ascx" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="ErrorMessage" runat="server"></div>
    <div id="MainForm" runat="server"></div>
    <uc:WatermarkSelection ID="Watermarks" runat="server" />
</asp:Content>
