<%@ Control Language="C#" Inherits="Includes_DatePickerJQ" %>
<asp:TextBox ID="txtFecha" runat="server" placeholder="dd/mm/aaaa" />
