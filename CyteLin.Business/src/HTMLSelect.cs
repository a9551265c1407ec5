using System;
using System.Data;
using System.Text;
using System.Web;

namespace Maestro
{
    /// <summary>
    /// Builds HTML drop-downs from a two-column table: the value in column "columna", the text in
    /// the one after it. Every caller passes columna = 0 and seleccionMultiple = false.
    /// </summary>
    public class HTMLSelect
    {
        public static String Generar(DataTable tabla, int columna, bool seleccionMultiple, String id, String onchange, int elegir, int ancho)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<select id=\"" + id + "\" name=\"" + id + "\"");
            if (onchange != "")
                sb.Append(" onchange=\"" + onchange + "\"");
            if (ancho > 0)
                sb.Append(" style=\"width:" + ancho + "px\"");
            sb.Append(">");
            sb.Append(GenerarOptions(tabla, columna, seleccionMultiple, id, onchange, elegir, ancho));
            sb.Append("</select>");
            return sb.ToString();
        }

        /// <summary>
        /// Only the option tags, for a list that a script refills.
        /// </summary>
        public static String GenerarOptions(DataTable tabla, int columna, bool seleccionMultiple, String id, String onchange, int elegir, int ancho)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow fila in tabla.Rows)
            {
                string valor = fila[columna].ToString();
                sb.Append("<option value=\"" + HttpUtility.HtmlAttributeEncode(valor) + "\"");
                if (valor == elegir.ToString())
                    sb.Append(" selected=\"selected\"");
                sb.Append(">" + HttpUtility.HtmlEncode(fila[columna + 1].ToString()) + "</option>");
            }
            return sb.ToString();
        }
    }
}
