// Stand-in for the company's search web service, which can't be had here: the proxy's WsPais.

namespace RALVAVEX.GRSalas.BC.WSRalvavexBuscador
{
    public class WsPais
    {
        public int ID_PAIS { get; set; }
        public string DESC_PAIS { get; set; }
    }
}
