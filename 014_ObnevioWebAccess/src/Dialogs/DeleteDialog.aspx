<%@ Page Language="C#" MasterPageFile="~/Dialogs/AngularMasterDialog.Master" Inherits="Obnevio.WebAccess.Dialogs.DeleteDialog" %>
<%@ Register TagPrefix="uc" TagName="ProgressBar" Src="~/ProgressBar.ascx" %>
<asp:Content ContentPlaceHolderID="BodyPlaceHolder" runat="server">
    <uc:ProgressBar ID="progressBar" runat="server" />
</asp:Content>
