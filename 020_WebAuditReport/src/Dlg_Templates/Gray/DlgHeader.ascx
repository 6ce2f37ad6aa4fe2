<%@ Control Language="C#" Inherits="Dlg_Templates.Gray.DlgHeader" %>
<div class="DlgHeader">#TITLE#</div>
