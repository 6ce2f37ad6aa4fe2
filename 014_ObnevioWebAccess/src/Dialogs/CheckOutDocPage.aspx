<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.CheckOutDocPage" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <div id="IconAndName" runat="server"></div>
    <div id="EditingPrompt" runat="server"></div>
    <div id="CheckoutInstructions" runat="server"></div>
</asp:Content>
