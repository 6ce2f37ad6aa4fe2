<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.About" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="accountID" runat="server"></div>
    <div id="userName" runat="server"></div>
    <div id="hostName" runat="server"></div>
</asp:Content>
