// Stand-in for the company's search web service, which can't be had here: the proxy's WsPais and
// a client whose one call reads the countries from paises.txt (id;name lines) beside this assembly.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RALVAVEX.GRSalas.BC.WSRalvavexBuscador
{
    public class WsPais
    {
        public int ID_PAIS { get; set; }
        public string DESC_PAIS { get; set; }
    }

    public class WSBuscador
    {
        public WsPais[] GetPaises()
        {
            string carpeta = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            return File.ReadAllLines(Path.Combine(carpeta, "paises.txt"))
                .Select(l => l.Split(';'))
                .Select(c => new WsPais { ID_PAIS = int.Parse(c[0]), DESC_PAIS = c[1] }).ToArray();
        }
    }
}
