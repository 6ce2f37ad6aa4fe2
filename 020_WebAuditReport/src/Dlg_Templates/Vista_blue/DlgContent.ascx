<%@ Control Language="C#" Inherits="Dlg_Templates.Vista_blue.DlgContent" %>
<div class="DlgContent">#CONTENT#</div>
