<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.GenerateReportDialog" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <asp:Label ID="lblMsg" runat="server" />
</asp:Content>
