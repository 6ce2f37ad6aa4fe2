<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.AddOptionalWatermark" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="ErrorMessage" runat="server"></div>
    <div id="MainForm" runat="server"></div>
</asp:Content>
