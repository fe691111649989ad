/*
 * The page base sends a visitor with no non-empty USUARIO_SESION in session to Default.aspx, and
 * its other helpers read strings from the Global resources and values from session.
 */
using System.Web.UI;

namespace RALVAVEX_GRSalas.UI
{
    public class PageBase : Page
    {
        public void CompruebaUsuario()
        {
            if (string.IsNullOrEmpty(Session["USUARIO_SESION"] as string)) Response.Redirect("Default.aspx");
        }

        public string rmGlobal(string key)
        {
            return (string)GetGlobalResourceObject("Global", key);
        }

        public object GetSessionObject(string key)
        {
            return Session[key];
        }
    }
}
