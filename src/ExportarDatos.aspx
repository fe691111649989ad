<%@ Page Language="C#" Src="ExportarDatos.aspx.cs" Inherits="ExportarDatos" %>
<%@ Register TagPrefix="uc" TagName="Toolbar" Src="~/Includes/Toolbar.ascx" %>
<%@ Register TagPrefix="uc" TagName="DatePickerJQ" Src="~/Includes/DatePickerJQ.ascx" %>
<asp:Content ContentPlaceHolderID="Contenido" runat="server">
    <uc:Toolbar ID="ToolbarBusqueda" runat="server" />
    <p>Desde <uc:DatePickerJQ ID="dpFechaInicio" runat="server" /> Hasta <uc:DatePickerJQ ID="dpFechaFin" runat="server" /></p>
    <asp:Button ID="btnExcel" runat="server" Text="Excel" OnClick="Excel_Click" />
    <asp:Button ID="btnSalir" runat="server" Text="Salir" OnClick="Salir_Click" />
</asp:Content>
