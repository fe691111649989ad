<%@ Application Language="C#" %>
<script runat="server">
    void Session_Start(object sender, EventArgs e)
    {
        Session["PAISES_SESION"] = new RALVAVEX.GRSalas.BC.WSRalvavexBuscador.WSBuscador().GetPaises();
    }
</script>
