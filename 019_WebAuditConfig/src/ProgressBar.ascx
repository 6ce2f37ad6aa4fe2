<%@ Control Language="C#" Inherits="WebAuditConfig.ProgressBar" %>
<div class="ProgressBar" style="width:<%= Width %>px;height:<%= Height %>px;background-color:<%= BackgroundColor %>;color:<%= TextColor %>;font-size:<%= TextHeight %>px"></div>
