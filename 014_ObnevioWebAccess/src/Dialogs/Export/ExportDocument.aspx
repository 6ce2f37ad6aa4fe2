<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.Export.ExportDocument" %>
<%@ Register TagPrefix="uc" TagName="WatermarkSelection" Src="~/Controls91/WatermarkSelection.ascx" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="MainForm" runat="server"></div>
    <uc:WatermarkSelection ID="Watermarks" runat="server" />
    <wa:Localizer ID="Localizer2" runat="server" />
    <wa:Localizer ID="Localizer5" runat="server" />
    <wa:Localizer ID="Localizer1" runat="server" />
</asp:Content>
