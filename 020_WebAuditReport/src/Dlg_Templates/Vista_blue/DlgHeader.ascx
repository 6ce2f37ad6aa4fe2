<%@ Control Language="C#" Inherits="Dlg_Templates.Vista_blue.DlgHeader" %>
<div class="DlgHeader">#TITLE#</div>
