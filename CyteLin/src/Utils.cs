/*
 * Builds strings for the pages' grids and forms from texts fetched through L.LBL. Some are
 * value:label lists joined by semicolons, the format jqGrid select columns take. Others are raw
 * HTML select, option and hidden input elements. Each call rebuilds its string, so the labels
 * follow whatever L.LBL returns at that moment.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CyteLin.Globals;
using CyteLin.Objects;
using CyteLin.Business;


namespace CyteLin
{
    public class Utils
    {
        //jqGrid Utils

        public static string jqGridYesNoCombo { get { return "False:" + L.LBL("LblGENNo") + ";True:" + L.LBL("LblGENYes"); } }
        /// <summary>
        /// Example shape: "1:&lt;LblFDKSTSADiario text&gt;;2:&lt;...&gt;;3:&lt;...&gt;", with
        /// values 1 to 3 in that order.
        /// </summary>
        public static string cbRegAlojConceptosTipos { get { return "1:" + L.LBL("LblFDKSTSADiario") + ";2:" + L.LBL("LblFDKSPrimeraNoche") + ";3:" + L.LBL("LblFDKSUltimaNoche"); } }
        /// <summary>
        /// Already wrapped in the value:"..." form, unlike the bare lists of the properties around
        /// it.
        /// </summary>
        public static string cbDummy = @"value:""0:Foobar""";
        public static string cbDiscrepEstado { get { return "1:" + L.LBL("LblFDKEHLibre") + ";2:" + L.LBL("LblFDKEHOcupada") + ";3:" + L.LBL("LblFDKEHFueraOrden"); } }
 
        /// <summary>
        /// sellink is placed unchanged inside the double-quoted onchange attribute, so a double
        /// quote in it would end the attribute. Values 1 to 6 follow the key order shown, which
        /// differs from SaldoOpsCombo.
        /// </summary>
        public static string DateOpsCombo(string sellink)
        {
            return "<select id=\"cbDateOps\" name=\"cbDateOps\" onchange=\"" + sellink + "\" style=\"width: 120px;\" >" +                
                "<option value=\"1\">" + L.LBL("OPSIgual") + "</option>" +
                "<option value=\"2\">" + L.LBL("OPSMenor") + "</option>" +
                "<option value=\"3\">" + L.LBL("OPSMenorIgual") + "</option>" +
                "<option value=\"4\">" + L.LBL("OPSMayor") + "</option>" +
                "<option value=\"5\">" + L.LBL("OPSMayorIgual") + "</option>" +
                "<option value=\"6\">" + L.LBL("OPSEntre") + "</option>" +
                "</select>";
        }
        /// <summary>
        /// Here value 1 is OPSMayor and 5 is OPSIgual, the reverse of DateOpsCombo, so code reading
        /// cbSaldoOps cannot reuse DateOpsCombo's numbering.
        /// </summary>
        public static string SaldoOpsCombo(string sellink)
        {
            return "<select id=\"cbSaldoOps\" name=\"cbSaldoOps\" onchange=\"" + sellink + "\" style=\"width: 120px;\" >" +
                "<option value=\"1\">" + L.LBL("OPSMayor") + "</option>" +
                "<option value=\"2\">" + L.LBL("OPSMayorIgual") + "</option>" +
                "<option value=\"3\">" + L.LBL("OPSMenor") + "</option>" +
                "<option value=\"4\">" + L.LBL("OPSMenorIgual") + "</option>" +
                "<option value=\"5\">" + L.LBL("OPSIgual") + "</option>" +
                "</select>";
        }
        public static string MonthCombo()
        {
            return "<select id=\"cbMonth\" name=\"cbMonth\" >" +
                "<option value=\"1\">01</option>" +
                "<option value=\"2\">02</option>" +
                "<option value=\"3\">03</option>" +
                "<option value=\"4\">04</option>" +
                "<option value=\"5\">05</option>" +
                "<option value=\"6\">06</option>" +
                "<option value=\"7\">07</option>" +
                "<option value=\"8\">08</option>" +
                "<option value=\"9\">09</option>" +
                "<option value=\"10\">10</option>" +
                "<option value=\"11\">11</option>" +
                "<option value=\"12\">12</option>" +
                "</select>";
        }
        /// <summary>
        /// Lists 26 years: a current year Y gives options Y through Y+25, each with its year as
        /// value.
        /// </summary>
        public static string YearCombo()
        {
            int Actual = DateTime.Now.Year;
            int Ultimo = Actual + 25;
            string Combo = "<select id=\"cbYear\" name=\"cbYear\" >";

            while (Actual <= Ultimo)
            {
                Combo += "<option value=\"" + Actual + "\">" + Actual + "</option>";
                Actual++;
            }
            Combo += "</select>";

            return Combo;
        }

        /// <summary>
        /// OPSMayorIgual and OPSMenorIgual are replaced before OPSMayor and OPSMenor, since the
        /// shorter keys are their prefixes and would otherwise split them. An empty filter returns
        /// "AAA", and a null one throws.
        /// </summary>
        public static string FiltroLocalize(string Filtro)
        {
            if (Filtro.Length > 0)
                return Filtro.Replace("OPSMayorIgual", L.LBL("OPSMayorIgual")).Replace("OPSMenorIgual", L.LBL("OPSMenorIgual")).Replace("OPSMayor", L.LBL("OPSMayor")).Replace("OPSMenor", L.LBL("OPSMenor")).Replace("OPSIgual", L.LBL("OPSIgual")).Replace("OPSEntre", L.LBL("OPSEntre")).Replace("LblGENAll", L.LBL("LblGENAll")) ;
            else
                return "AAA";
        }
        /// <summary>
        /// Adds selected="selected" only when selected is true; id and value are inserted as given.
        /// </summary>
        public static string GetSelectOption(string id, string value,bool selected)
        {
            return "<option value=\"" + id + "\"" + ((selected)?" selected=\"selected\"":"") + " >" + value + "</option>";
        }
        /// <summary>
        /// Level "1" appends the LblGENMyMenu text and closing tags to descripcion. Levels "2" and
        /// "3" return it unchanged, and any other level gives an empty string.
        /// </summary>
        public static string GetMenuOption(string descripcion, string nivel)
        {
            if (nivel == "1")
                return descripcion + L.LBL("LblGENMyMenu") + " </td></tr></table></a></li>";

            if (nivel == "2")
                return descripcion;

            if (nivel == "3")
                return descripcion;

            return "";
        }
        
        public static string GetHiddenField(string id, string value)
        {
            return "<input type=\"hidden\" id=\"" + id + "\" value=\"" + value + "\" />";
        }

        /// <summary>
        /// Codes 0 to 3 pair with the four LblGEN keys in the same value:label;... format.
        /// </summary>
        public static string cbTipoImpresoras()
        {
            return "0:" + L.LBL("LblGENCheque") + ";1:" + L.LBL("LblGENFactura") + ";2:" + L.LBL("LblGENRecibo") + ";3:" + L.LBL("LblGENDocumento");
            
        }

        
    }
}
