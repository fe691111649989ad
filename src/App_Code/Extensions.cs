using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Extensions
{
    public static class ListExtensions
    {
        // An HTML table: a header row of T's property names, then one row per item, values encoded.
        public static string ToHtmlTable<T>(this IEnumerable<T> lista)
        {
            var propiedades = typeof(T).GetProperties();
            var tabla = new StringBuilder("<table><tr>");
            foreach (var p in propiedades) tabla.Append("<th>" + p.Name + "</th>");
            foreach (T item in lista)
            {
                tabla.Append("</tr><tr>");
                foreach (var p in propiedades) tabla.Append("<td>" + HttpUtility.HtmlEncode(p.GetValue(item, null)) + "</td>");
            }
            return tabla.Append("</tr></table>").ToString();
        }
    }
}
