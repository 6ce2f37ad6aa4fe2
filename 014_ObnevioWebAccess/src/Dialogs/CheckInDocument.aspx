<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.CheckInDocument" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <asp:Label ID="LFFilePathValue" runat="server" />
    <asp:Label ID="ErrorLabel" runat="server" />
</asp:Content>
