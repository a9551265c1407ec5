/*
 * Builds the HTML of a select listing every printer installed where this code runs, with the
 * default printer preselected. Picking an option calls the page's SetImpresora script with that
 * printer's name.
 */
using System;
using System.Drawing.Printing;
using System.Web;

namespace CyteLin.Printing
{
    public class Tools
    {
        /// <summary>
        /// Lista de las impresoras instaladas en el servidor; la predeterminada queda elegida.
        /// </summary>
        public static string ImpresorasCombo()
        {
            string Predeterminada = new PrinterSettings().PrinterName;
            string Combo = "<select id=\"cbImpresora\" name=\"cbImpresora\" onchange=\"SetImpresora(this.value);\" >";

            foreach (string Impresora in PrinterSettings.InstalledPrinters)
            {
                // Each name is encoded for where it lands: attribute-encoded inside value,
                // HTML-encoded as the option's visible text.
                Combo += "<option value=\"" + HttpUtility.HtmlAttributeEncode(Impresora) + "\"" + ((Impresora == Predeterminada) ? " selected=\"selected\"" : "") + " >" + HttpUtility.HtmlEncode(Impresora) + "</option>";
            }
            Combo += "</select>";

            return Combo;
        }
    }
}
