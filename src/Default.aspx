<%-- Stand-in for the sign-in, which lies outside this code: the name typed becomes the session's user. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Entrar_Click(object sender, EventArgs e)
    {
        Session["USUARIO_SESION"] = txtUsuario.Text;
    }
</script>
<html>
<head><title>Reserva de salas</title></head>
<body>
    <form runat="server">
        Usuario <asp:TextBox ID="txtUsuario" runat="server" />
        <asp:Button ID="btnEntrar" runat="server" Text="Entrar" OnClick="Entrar_Click" />
    </form>
    <a href="ExportarDatos.aspx">Exportar datos</a>
</body>
</html>
