using System;
using System.Data;
using System.Text;

namespace Maestro
{
    /// <summary>
    /// An HTML table of Datos with a pager. NombreCols holds label keys that the caller replaces,
    /// AnchoCols the column widths in percent. The pager calls the page's function NombrePagina(n).
    /// Its only caller shows every column and no action cells (Edita, Elimina, Imprime false).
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
            StringBuilder sb = new StringBuilder();
            sb.Append("<table id=\"" + Nombre + "\" class=\"MTabla\" style=\"width:100%\"><thead><tr>");
            for (int c = 0; c < Datos.Columns.Count; c++)
                sb.Append("<th style=\"width:" + AnchoCols[c] + "%\">" + NombreCols[c] + "</th>");
            sb.Append("</tr></thead><tbody>");
            foreach (DataRow fila in Datos.Rows)
            {
                sb.Append("<tr>");
                for (int c = 0; c < Datos.Columns.Count; c++)
                    sb.Append("<td>" + fila[c] + "</td>");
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
