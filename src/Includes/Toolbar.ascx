<%@ Control Language="C#" Inherits="Includes_Toolbar" %>
<h2 class="toolbar"><%= Titulo %></h2>
