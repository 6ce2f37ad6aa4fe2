<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.TextExtract" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
</asp:Content>
