<%@ Control Language="C#" Inherits="ProgressBar" %>
<div class="progressBar" style="width:<%= Width %>px;height:<%= Height %>px;background-color:<%= BackgroundColor %>">
    <div class="progressBarFill" style="float:<%= hDirection %>;width:0;height:100%;background-color:<%= ForegroundColor %>"></div>
    <div class="progressBarText" style="height:<%= TextHeight %>px;color:<%= TextColor %>"></div>
</div>
