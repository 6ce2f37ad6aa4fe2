<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.AuditReasonPage" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <select id="ReasonDD" runat="server"></select>
</asp:Content>
