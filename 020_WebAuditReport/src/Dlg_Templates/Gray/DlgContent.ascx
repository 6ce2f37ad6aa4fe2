<%@ Control Language="C#" Inherits="Dlg_Templates.Gray.DlgContent" %>
<div class="DlgContent">#CONTENT#</div>
