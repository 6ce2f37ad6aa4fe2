<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Export.PrintDocument" %>
<%@ Register TagPrefix="uc" TagName="WatermarkSelection" Src="~/Controls91/WatermarkSelection.ascx" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="MainForm" runat="server"></div>
    <uc:WatermarkSelection ID="Watermarks" runat="server" />
</asp:Content>
