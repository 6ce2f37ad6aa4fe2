<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.InsertPagePicker" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="MessageDiv" runat="server"></div>
    <asp:Label ID="MessageLbl" runat="server" />
    <div id="PageLocationPicker" runat="server"></div>
</asp:Content>
