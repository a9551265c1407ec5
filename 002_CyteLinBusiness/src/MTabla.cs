using System;
using System.Data;
using System.Text;
using System.Web;

namespace Maestro
{
    /// <summary>
    /// An HTML table of Datos with a pager. NombreCols holds label keys that the caller replaces,
    /// AnchoCols the column widths in percent. The pager and the action cells call the page's
    /// functions named after Nombre: NombrePagina(n), NombreEditar(id), NombreEliminar(id),
    /// NombreImprimir(id), the id being the first column.
    /// </summary>
    public class MTabla
    {
        public DataTable Datos { get; set; }
        public string[] NombreCols { get; set; }
        public int[] AnchoCols { get; set; }
        public bool Edita { get; set; }
        public bool Elimina { get; set; }
        public bool Imprime { get; set; }
        public int Pagina { get; set; }
        public int MaxPags { get; set; }
        public string Nombre { get; set; }
        public bool MostrarPrimaria { get; set; }

        public string Generar()
        {
            int primera = MostrarPrimaria ? 0 : 1;
            StringBuilder sb = new StringBuilder();
            sb.Append("<table id=\"" + Nombre + "\" class=\"MTabla\" style=\"width:100%\"><thead><tr>");
            for (int c = primera; c < Datos.Columns.Count; c++)
                sb.Append("<th style=\"width:" + AnchoCols[c] + "%\">" + NombreCols[c] + "</th>");
            sb.Append("</tr></thead><tbody>");
            foreach (DataRow fila in Datos.Rows)
            {
                string id = HttpUtility.JavaScriptStringEncode(fila[0].ToString());
                sb.Append("<tr>");
                for (int c = primera; c < Datos.Columns.Count; c++)
                    sb.Append("<td>" + fila[c] + "</td>");
                if (Edita)
                    sb.Append("<td><a href=\"javascript:" + Nombre + "Editar('" + id + "');\">[*]</a></td>");
                if (Elimina)
                    sb.Append("<td><a href=\"javascript:" + Nombre + "Eliminar('" + id + "');\">[x]</a></td>");
                if (Imprime)
                    sb.Append("<td><a href=\"javascript:" + Nombre + "Imprimir('" + id + "');\">[#]</a></td>");
                sb.Append("</tr>");
            }
            sb.Append("</tbody></table><div class=\"MTablaPager\">");
            if (Pagina > 1)
                sb.Append("<a href=\"javascript:" + Nombre + "Pagina(" + (Pagina - 1) + ");\">&lt;</a> ");
            sb.Append("Página " + Pagina + " / " + MaxPags);
            if (Pagina < MaxPags)
                sb.Append(" <a href=\"javascript:" + Nombre + "Pagina(" + (Pagina + 1) + ");\">&gt;</a>");
            sb.Append("</div>");
            return sb.ToString();
        }
    }
}
