/*
 * Builds one report in a ReportViewer from query-string values and can also send that report
 * straight to a printer. Page_Load checks the security state and rebuilds the identity from three
 * encrypted cookies, refreshing their expiry. It then applies language and filter values and picks
 * an RDLC layout, data tables and localized label parameters by the numeric "r" code. When "pri"
 * is 1, Export renders every page to in-memory EMF streams held in m_streams, and DirectPrint then
 * feeds them page by page through PrintPage using the shared m_currentPageIndex, so Export must
 * run before DirectPrint. Failures are written to LogGenie and to the database log, and the user
 * is redirected away.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.UI;
using Microsoft.Reporting.WebForms;
using CyteLin.Business;
using CyteLin.Globals;
using CyteLin.Objects;
using CyteLin.Printing;
using System.Configuration;
using System.Diagnostics;
using System.Linq;

namespace CyteLin
{
    /// <summary>
    /// Public fields are filled during Page_Load and read after it; the two protected fields are
    /// the page's ScriptManager and ReportViewer controls.
    /// </summary>
    public class Informe : System.Web.UI.Page
    {
        // Múltiples idiomas
        public string LangCode = "es-NI";
        /// <summary>
        /// Reset to an empty string at the start of every Page_Load.
        /// </summary>
        public string MensajeError = "";
        /// <summary>
        /// Localized title of the chosen report, set by each case of the report switch.
        /// </summary>
        public string Titulo = "";
        /// <summary>
        /// Name of the .aspx page tied to the chosen report, set alongside Titulo in each case.
        /// </summary>
        public string Pagina = "";
        /// <summary>
        /// Set to 0, 1 or 2 by the report cases: 1 for the basic catalog cases from 110 to 180, 2
        /// for 200 to 230, and 0 for the security log (1000).
        /// </summary>
        public int AccordionOpcion;
        public DateTime fecha_hotelera;
        /// <summary>
        /// Holds an HTML paragraph with the direct-print result: a success message on the pri=2
        /// request, or an error message when printing throws.
        /// </summary>
        public string DirectPrintMsg = "";
        /// <summary>
        /// Starts as TipoReporte.Documentos and is passed to Logica.GetImpresora and
        /// Logica.GetPapeles to pick the default printer and paper for direct printing.
        /// </summary>
        public int id_repo = (int)TipoReporte.Documentos;
        /// <summary>
        /// Filled from Tools.ImpresorasCombo on each request that passes the security check.
        /// </summary>
        public string cbImpresora = "";

        /// <summary>
        /// Index into m_streams of the next page to draw. DirectPrint sets it to 0 before printing
        /// and PrintPage moves it forward once per page.
        /// </summary>
        private int m_currentPageIndex;
        /// <summary>
        /// One MemoryStream per rendered page, in page order. It stays null until Export creates
        /// the list, and DirectPrint rejects a null or empty list.
        /// </summary>
        private IList<Stream> m_streams;

        protected ScriptManager ScriptManager1;
        /// <summary>
        /// Each report case sets ReportPath, data sources and parameters on this viewer's
        /// LocalReport, and direct printing renders that same LocalReport.
        /// </summary>
        protected ReportViewer rpvReporte;

        /// <summary>
        /// Numeric report kinds; on this page only Documentos is referenced, as the starting value
        /// of id_repo.
        /// </summary>
        public enum TipoReporte
        {
            Factura = 1,
            Recibo = 2,
            Cheque = 3,
            Folio = 4,
            Factura_Empresa = 5,
            Proforma = 6,
            Deposito_Adelantado_EF = 7,
            Deposito_Adelantado_TJ = 8,
            Canje_Divisas = 9,
            Prepagos = 10,
            Notas = 11,
            Reservas = 12,
            Rooming_List = 13,
            Tarjeta_Registro = 14,
            Documentos = 15
        }

        /// <summary>
        /// Runs only when Seguridad.CargarConfiguracionManagement reports SEGURIDAD_LIBERADA and
        /// sends every other state to Error.aspx?m=1. Any exception outside the report block, such
        /// as a cookie value that does not decrypt to a number, ends in logging and a redirect to
        /// Principal.aspx?m=1.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Each cookie value defaults to an empty string, so an absent cookie means the
                // empty string is what gets decrypted below.
                string cok_usr = "";
                string cok_nom = "";
                string cok_dat = "";

                MensajeError = "";
                if (Request.Cookies[Parametros.COOKIE_USR] != null) cok_usr = Request.Cookies[Parametros.COOKIE_USR].Value;
                if (Request.Cookies[Parametros.COOKIE_NOM] != null) cok_nom = Request.Cookies[Parametros.COOKIE_NOM].Value;
                if (Request.Cookies[Parametros.COOKIE_DAT] != null) cok_dat = Request.Cookies[Parametros.COOKIE_DAT].Value;

                // The remote address comes from the REMOTE_ADDR server variable and is also stored
                // in the Identidad built below.
                Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);

                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    // int.Parse throws a FormatException if the decrypted user or data cookie is
                    // not a whole number; the outer catch handles it, logs it and redirects.
                    Identidad iden = new Identidad(int.Parse(Enigma.Desencriptar(cok_usr)), Enigma.Desencriptar(cok_nom), int.Parse(Enigma.Desencriptar(cok_dat)), Request.ServerVariables["REMOTE_ADDR"]);
                    // The same encrypted values are written back unchanged; only their expiry
                    // changes, to Seguridad.TiempoSesion(iden), so each request that passes this
                    // check renews all three cookies together.
                    Response.Cookies[Parametros.COOKIE_USR].Value = cok_usr;
                    Response.Cookies[Parametros.COOKIE_NOM].Value = cok_nom;
                    Response.Cookies[Parametros.COOKIE_DAT].Value = cok_dat;
                    Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(iden);
                    Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(iden);
                    Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(iden);

                    // Fetched on every request that passes the security check, including
                    // postbacks.
                    cbImpresora = Tools.ImpresorasCombo();

                    #region Multi Idioma
                    // A numeric "gl" makes SetLanguage store the language cookie and issue a
                    // redirect. Because that redirect does not end the response, the rest of
                    // Page_Load still runs on this request. A non-numeric value is ignored.
                    if (!string.IsNullOrEmpty(Request.QueryString["gl"]))
                    {
                        try
                        {
                            int gl = int.Parse(Request.QueryString["gl"]);
                            SetLanguage(gl);
                        }
                        catch { }
                    }
                    #endregion

                    // "e" equal to 1 becomes the true argument that several Rep* calls receive; a
                    // missing or non-numeric value leaves 0 (false).
                    int excel = 0;
                    if (!string.IsNullOrEmpty(Request.QueryString["e"])) { try { excel = int.Parse(Request.QueryString["e"]); } catch { } }

                    string strsucu = "";
                    // Joins the comma-separated integers in "s" with "|", for example "3,7,12"
                    // becomes "3|7|12". Parsing stops at the first piece that is not an integer,
                    // and the text built so far is kept, so "3,x,7" yields "3".
                    if (!string.IsNullOrEmpty(Request.QueryString["s"]))
                    {
                        try
                        {
                            string[] Sucursales = Request.QueryString["s"].Split(',');
                            // True only before the first piece is appended, so the separator goes
                            // between pieces and never in front of the first one.
                            bool sep = true;
                            foreach (string suc in Sucursales)
                            {
                                if (sep == false)
                                    strsucu += "|";
                                else
                                    sep = false;
                                strsucu += int.Parse(suc);
                            }
                        }
                        catch { }
                    }

                    // Sets the thread culture from the language cookie before the report switch,
                    // which is where every title and label is fetched and where dates are turned
                    // into text.
                    Localize();
                    // The switch runs only on the first load and only when "r" is present.
                    // int.Parse sits outside the inner try, so a non-numeric "r" reaches the outer
                    // catch.
                    if (!IsPostBack && !string.IsNullOrEmpty(Request.QueryString["r"]))
                    {
                        int rep = int.Parse(Request.QueryString["r"]);
                        try
                        {
                            // A code with no matching case leaves the viewer without a report
                            // path, and execution still goes on to the direct-print step below.
                            switch (rep)
                            {
                                #region Catalogos Basicos
                                // Module list: one data source, "Modulos", plus the localized
                                // column labels as report parameters.
                                case 110:
                                    Titulo = L.TIT("Modulos");
                                    Pagina = "Modulos.aspx";
                                    AccordionOpcion = 1;
                                    DataTable tabmod = Logica.RepModulos(iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\modulos.rdlc";
                                    ReportDataSource rdsmod = new ReportDataSource("Modulos", tabmod);
                                    rpvReporte.LocalReport.DataSources.Add(rdsmod);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("Modulos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Modulo", L.LBL("LblBSModulo")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Aplicacion", L.LBL("LblBSAplicacion")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Opciones", L.LBL("LblGENOpciones")));
                                    break;

                                // Access list for one option: only the "o" value, in opc, is
                                // passed to Logica.RepModulosAcceso.
                                case 115:
                                    Titulo = L.TIT("Modulos");
                                    Pagina = "Modulos.aspx";
                                    AccordionOpcion = 1;
                                    CyteLin.Objects.Modulo modulo = new CyteLin.Objects.Modulo();
                                    CyteLin.Objects.Aplicacion apli = new CyteLin.Objects.Aplicacion();
                                    CyteLin.Objects.Opcion opc = new CyteLin.Objects.Opcion();
                                    // "m", "a" and "o" each fall back to 0 when absent or not an
                                    // integer.
                                    try { modulo.id_modulo = int.Parse(Request.QueryString["m"]); } catch { modulo.id_modulo = 0; }
                                    try { apli.id_app = int.Parse(Request.QueryString["a"]); } catch { apli.id_app = 0; }
                                    try { opc.id_opc = int.Parse(Request.QueryString["o"]); } catch { opc.id_opc = 0; }
                                    DataTable tabmodacce = Logica.RepModulosAcceso(opc, iden);
                                    // the heading is read from the first row; with no rows it stays empty
                                    DataRow encabezado = tabmodacce.Rows.Count > 0 ? tabmodacce.Rows[0] : tabmodacce.NewRow();
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\modulosacceso.rdlc";
                                    ReportDataSource rdsmodacce = new ReportDataSource("Accesos", tabmodacce);
                                    rpvReporte.LocalReport.DataSources.Add(rdsmodacce);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.LBL("LblMANMODAccesosOpcion")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Usuario", L.LBL("LblGENUser")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Descripcion", L.LBL("LblGENDescription")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("UltimoAcceso", L.LBL("LblMANUSUUltimoAcceso")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Modulo", L.LBL("LblBSModulo")));
                                    // The header parameters are taken from positions 3, 4 and 5 of
                                    // the first row, so a change in the column order returned by
                                    // RepModulosAcceso would move the wrong values into Id_Modulo,
                                    // Id_Apli and Id_Opc.
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Id_Modulo", encabezado[3].ToString()));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("GrupoOpciones", L.LBL("LblMANMODGrupoOpciones")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Id_Apli", encabezado[4].ToString()));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Opcion", L.LBL("LblBSOpcion")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Id_Opc", encabezado[5].ToString()));
                                    break;

                                // Entities catalog. As in the other catalog cases, the excel flag
                                // is turned into a bool for the Logica call and the labels are
                                // passed as report parameters.
                                case 120:
                                    Titulo = L.TIT("Entidades");
                                    Pagina = "Entidades.aspx";
                                    AccordionOpcion = 1;
                                    // The Entidad built here is passed to RepEntidades as its
                                    // first argument.
                                    DataTable tabent = Logica.RepEntidades(new Entidad(0, "", false, false, 0), (excel == 1) ? true : false, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\entidades.rdlc";
                                    // The name given to ReportDataSource must match the dataset
                                    // name inside the RDLC file, otherwise the report has no data
                                    // bound to that dataset.
                                    ReportDataSource rdsent = new ReportDataSource("Entidades", tabent);
                                    rpvReporte.LocalReport.DataSources.Add(rdsent);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("Entidades")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Entidad", L.LBL("LblGENEntity")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Bitacora", L.LBL("LblMANBitacora")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("BaseDatos", L.LBL("LblBSDatos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("OrigenDatos", L.LBL("LblGENOrigenDatos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Descripcion", L.LBL("LblGENDescription")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Servidor", L.LBL("LblMANSERServidor")));
                                    break;

                                // Templates catalog, built from a new Plantilla instance and the
                                // excel flag.
                                case 130:
                                    Titulo = L.TIT("Plantillas");
                                    Pagina = "Plantillas.aspx";
                                    AccordionOpcion = 1;
                                    DataTable tabpla = Logica.RepPlantillas(new Plantilla(), (excel == 1) ? true : false, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\plantillas.rdlc";
                                    ReportDataSource rdspla = new ReportDataSource("Plantillas", tabpla);
                                    rpvReporte.LocalReport.DataSources.Add(rdspla);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("Plantillas")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Nombre", L.LBL("LblGENName")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Descripcion", L.LBL("LblGENDescription")));
                                    break;

                                // Permissions of one template. "id" selects the template (0 when
                                // invalid), and "ca" is shown as the Plantilla parameter exactly
                                // as received.
                                case 140:
                                    Titulo = L.TIT("PermisosPlantillas");
                                    Pagina = "PermisosPlantillas.aspx";
                                    AccordionOpcion = 1;
                                    int idpla = 0; string cols = "";
                                    try { idpla = int.Parse(Request.QueryString["id"]); } catch { idpla = 0; }
                                    cols = (string.IsNullOrEmpty(Request.QueryString["ca"])) ? "" : Request.QueryString["ca"];
                                    // Two tables, data permissions and option permissions, are
                                    // bound as two separate datasets of the same layout.
                                    DataTable tabperprodat = Logica.RepPermisosDatosPlantilla(idpla, iden);
                                    DataTable tabperprofra = Logica.RepPermisosOpcionesPlantilla(idpla, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\permisosplantillas.rdlc";
                                    ReportDataSource rdsperprodat = new ReportDataSource("DatosPlantillas", tabperprodat);
                                    rpvReporte.LocalReport.DataSources.Add(rdsperprodat);
                                    ReportDataSource rdsperprofra = new ReportDataSource("OpcionesPlantillas", tabperprofra);
                                    rpvReporte.LocalReport.DataSources.Add(rdsperprofra);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("PermisosPlantillas")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Plantilla", cols));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("DescripcionBD", L.LBL("LblMANPERDescripcionDato")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("BaseDatos", L.LBL("LblBSDatos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Modulo", L.LBL("LblBSModulo")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Aplicacion", L.LBL("LblBSAplicacion")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Opciones", L.LBL("LblGENOpciones")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("AccesoDatos", L.LBL("LblMANPERAccesoDatos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("AccesoOpciones", L.LBL("LblMANPERAccesoOpciones")));
                                    break;

                                // Users list. "cbu" turns the active filter on and "ru" chooses
                                // active (0) or inactive (1); "cbc" turns the password filter on
                                // and "rc" chooses not expired (0) or expired (1). Each value
                                // defaults to 0 when invalid.
                                case 150:
                                    Titulo = L.TIT("Usuarios");
                                    Pagina = "Usuarios.aspx";
                                    AccordionOpcion = 1;
                                    int opcu = 0; try { opcu = int.Parse(Request.QueryString["cbu"]); } catch { opcu = 0; }
                                    int opcc = 0; try { opcc = int.Parse(Request.QueryString["cbc"]); } catch { opcc = 0; }
                                    int opnu = 0; try { opnu = int.Parse(Request.QueryString["ru"]); } catch { opnu = 0; }
                                    int opnc = 0; try { opnc = int.Parse(Request.QueryString["rc"]); } catch { opnc = 0; }
                                    DataTable tabusu = Logica.RepUsuario(opcu, opcc, opnu, opnc);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\usuarios.rdlc";
                                    ReportDataSource rdsusu = new ReportDataSource("Usuarios", tabusu);
                                    rpvReporte.LocalReport.DataSources.Add(rdsusu);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("Usuarios")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Nombre", L.LBL("LblGENName")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Descripcion", L.LBL("LblGENDescription")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("FCreacion", L.LBL("LblGENFechaRegistro")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Activo", L.LBL("LblGENActivo")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("FAcceso", L.LBL("LblMANUSUFechaAcceso")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Admin", L.LBL("LblMANUSUAdmin")));
                                    // SubTitulo is picked from the four flags. For example cbu=1,
                                    // cbc=1, ru=0, rc=1 takes the branch that joins
                                    // LblMANUSUUsuarios, LblMANUSUActivos, LblMANUSUClave and
                                    // LblMANUSUVencida. Flag values other than 0 or 1, such as
                                    // cbu=2, match no branch, so SubTitulo is never set.
                                    if (opcu == 0 && opcc == 0)
                                    {
                                        rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios")));
                                    }
                                    // Only the active filter is on, so "ru" alone decides between
                                    // the active and inactive wording.
                                    if (opcu == 1 && opcc == 0)
                                    {
                                        if (opnu == 0)
                                            rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios") + " " + L.LBL("LblMANUSUActivos")));
                                        else
                                            rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios") + " " + L.LBL("LblMANUSUNoActivos")));
                                    }
                                    // Only the password filter is on, so "rc" alone decides
                                    // between the not-expired and expired wording.
                                    if (opcu == 0 && opcc == 1)
                                    {
                                        if (opnc == 0)
                                            rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios") + " - " + L.LBL("LblMANUSUClave") + " " + L.LBL("LblMANUSUNoVencida")));
                                        else
                                            rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios") + " - " + L.LBL("LblMANUSUClave") + " " + L.LBL("LblMANUSUVencida")));
                                    }
                                    // Both filters are on; each of the four ru/rc combinations has
                                    // its own branch, and exactly one of them matches when both
                                    // values are 0 or 1.
                                    if (opcu == 1 && opcc == 1)
                                    {
                                        if (opnu == 0 && opnc == 0)
                                            rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios") + " " + L.LBL("LblMANUSUActivos") + " - " + L.LBL("LblMANUSUClave") + " " + L.LBL("LblMANUSUNoVencida")));
                                        if (opnu == 0 && opnc == 1)
                                            rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios") + " " + L.LBL("LblMANUSUActivos") + " - " + L.LBL("LblMANUSUClave") + " " + L.LBL("LblMANUSUVencida")));
                                        if (opnu == 1 && opnc == 0)
                                            rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios") + " " + L.LBL("LblMANUSUNoActivos") + " - " + L.LBL("LblMANUSUClave") + " " + L.LBL("LblMANUSUNoVencida")));
                                        if (opnu == 1 && opnc == 1)
                                            rpvReporte.LocalReport.SetParameters(new ReportParameter("SubTitulo", L.LBL("LblMANUSUUsuarios") + " " + L.LBL("LblMANUSUNoActivos") + " - " + L.LBL("LblMANUSUClave") + " " + L.LBL("LblMANUSUVencida")));
                                    }
                                    break;

                                // Permissions of one user, laid out the same way as case 140: "id"
                                // selects the user and "cu" is shown verbatim as the Plantilla
                                // parameter.
                                case 160:
                                    Titulo = L.TIT("PermisosUsuarios");
                                    Pagina = "PermisosUsuarios.aspx";
                                    AccordionOpcion = 1;
                                    int idu = 0;
                                    string colu = "";
                                    try { idu = int.Parse(Request.QueryString["id"]); } catch { idu = 0; }
                                    colu = (string.IsNullOrEmpty(Request.QueryString["cu"])) ? "" : Request.QueryString["cu"];
                                    DataTable tabperusudat = Logica.RepPermisosDatosUsuario(idu, iden);
                                    DataTable tabperusufra = Logica.RepPermisosOpcionesUsuario(idu, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\permisosusuarios.rdlc";
                                    ReportDataSource rdsperusudat = new ReportDataSource("DatosUsuarios", tabperusudat);
                                    rpvReporte.LocalReport.DataSources.Add(rdsperusudat);
                                    ReportDataSource rdsperusufra = new ReportDataSource("OpcionesUsuarios", tabperusufra);
                                    rpvReporte.LocalReport.DataSources.Add(rdsperusufra);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("PermisosUsuarios")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Plantilla", colu));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("DescripcionBD", L.LBL("LblMANPERDescripcionDato")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("BaseDatos", L.LBL("LblBSDatos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Modulo", L.LBL("LblBSModulo")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Aplicacion", L.LBL("LblBSAplicacion")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Opciones", L.LBL("LblGENOpciones")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("AccesoDatos", L.LBL("LblMANPERAccesoDatos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("AccesoOpciones", L.LBL("LblMANPERAccesoOpciones")));
                                    break;

                                // Terminals catalog; the only label passed is Nombre.
                                case 170:
                                    Titulo = L.TIT("Terminales");
                                    Pagina = "Terminales.aspx";
                                    AccordionOpcion = 1;
                                    DataTable tabter = Logica.RepTerminales(new Terminal(), (excel == 1) ? true : false, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\terminales.rdlc";
                                    ReportDataSource rdster = new ReportDataSource("Terminales", tabter);
                                    rpvReporte.LocalReport.DataSources.Add(rdster);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("Terminales")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Nombre", L.LBL("LblGENName")));
                                    break;

                                // Links between modules, with origin and destination labels.
                                case 180:
                                    Titulo = L.TIT("EnlacesModulos");
                                    Pagina = "Enlaces.aspx";
                                    AccordionOpcion = 1;
                                    DataTable tabenl = Logica.RepEnlace(new Enlace(), (excel == 1) ? true : false, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\enlaces.rdlc";
                                    ReportDataSource rdsenl = new ReportDataSource("Enlaces", tabenl);
                                    rpvReporte.LocalReport.DataSources.Add(rdsenl);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("EnlacesModulos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Origen", L.LBL("LblGENOrigen")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Destino", L.LBL("LblGENDestino")));
                                    break;

                                // Currencies catalog, the first case under accordion group 2.
                                case 200:
                                    Titulo = L.TIT("Monedas");
                                    Pagina = "Monedas.aspx";
                                    AccordionOpcion = 2;
                                    DataTable tabmon = Logica.RepMonedas(new CyteLin.Objects.Moneda(), (excel == 1) ? true : false, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\monedas.rdlc";
                                    ReportDataSource rdsmon = new ReportDataSource("Monedas", tabmon);
                                    rpvReporte.LocalReport.DataSources.Add(rdsmon);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("Monedas")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Codigo", L.LBL("LblGENCode")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Descripcion", L.LBL("LblGENDescription")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Tasa", L.LBL("LblGENRate")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Comision", L.LBL("LblGENCommission")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Decimales", L.LBL("LblGENDecimals")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Convertible", L.LBL("LblGENConvertible")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Facturable", L.LBL("LblGENFacturable")));
                                    break;

                                // Nationalities catalog, with code and description labels.
                                case 210:
                                    Titulo = L.TIT("Nacionalidades");
                                    Pagina = "Nacionalidades.aspx";
                                    AccordionOpcion = 2;
                                    DataTable tabnac = Logica.RepNacionalidades(new CyteLin.Objects.Nacionalidad(), (excel == 1) ? true : false, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\nacionalidades.rdlc";
                                    ReportDataSource rdsnac = new ReportDataSource("Nacionalidades", tabnac);
                                    rpvReporte.LocalReport.DataSources.Add(rdsnac);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("Nacionalidades")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Codigo", L.LBL("LblGENCode")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Descripcion", L.LBL("LblGENDescription")));
                                    break;

                                // Taxes catalog. The parameter name "Cange" must match the name
                                // declared in impuestos.rdlc.
                                case 220:
                                    Titulo = L.TIT("Impuestos");
                                    Pagina = "Impuestos.aspx";
                                    AccordionOpcion = 2;
                                    DataTable tabimp = Logica.RepImpuestos(new Impuesto(), (excel == 1) ? true : false, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\impuestos.rdlc";
                                    ReportDataSource rdsimp = new ReportDataSource("Impuestos", tabimp);
                                    rpvReporte.LocalReport.DataSources.Add(rdsimp);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("Impuestos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Descripcion", L.LBL("LblGENDescription")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Porciento", L.LBL("LblGENPorciento")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Cange", L.LBL("LblGENCanje")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Nivel", L.LBL("LblGENLevel")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("ApSup", L.LBL("LblGENApliSup")));
                                    break;

                                // Servers and services catalog; it sets eight label parameters
                                // besides Local.
                                case 230:
                                    Titulo = L.TIT("ServidoresServicios");
                                    Pagina = "ServidoresServicios.aspx";
                                    AccordionOpcion = 2;
                                    DataTable tabser = Logica.RepServidorServicio(new ServidorServicio(), (excel == 1) ? true : false, iden);
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Rapidos\\servidoresservicios.rdlc";
                                    ReportDataSource rdsser = new ReportDataSource("ServidoresServicios", tabser);
                                    rpvReporte.LocalReport.DataSources.Add(rdsser);
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("ServidoresServicios")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Servidor", L.LBL("LblMANSERServidor")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Descripcion", L.LBL("LblGENDescription")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Terminales", L.LBL("LblMANSERTerminales")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("PuertoRemoto", L.LBL("LblMANSERPuertoRemoto")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Servicios", L.LBL("LblMANSERServicio")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Automatico", L.LBL("LblMANSERAutomatico")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Manual", L.LBL("LblMANSERManual")));
                                    break;
                                #endregion
                                #region Modulo Seguridad
                                // Security log. Filters come from the query string: in this case
                                // "s" is read as the start date, "f" the end date, "u", "m", "a",
                                // "d" and "o" the ids, and "t" a free-text filter. They are stored
                                // on the cache object that MainCache.GetCache returns for this
                                // user.
                                case 1000:
                                    Titulo = L.TIT("BitacoraSeguridad");
                                    Pagina = "BitacoraSeguridad.aspx";
                                    AccordionOpcion = 0;
                                    Cache cache = MainCache.GetCache(iden.U);
                                    // A missing or unparsable date becomes today, so with no dates
                                    // at all the range covers only today.
                                    try { cache.inicio = DateTime.Parse(Request.QueryString["s"]); } catch (Exception) { cache.inicio = DateTime.Today; }
                                    try { cache.final = DateTime.Parse(Request.QueryString["f"]); } catch (Exception) { cache.final = DateTime.Today; }
                                    // When the start is later than the end, the start is moved to
                                    // the end, leaving a one-point range instead of an inverted
                                    // one.
                                    if (cache.inicio > cache.final) cache.inicio = cache.final;
                                    try { cache.id_oper = int.Parse(Request.QueryString["u"]); } catch (Exception) { cache.id_oper = 0; }
                                    try { cache.id_modulo = int.Parse(Request.QueryString["m"]); } catch (Exception) { cache.id_modulo = 0; }
                                    try { cache.id_app = int.Parse(Request.QueryString["a"]); } catch (Exception) { cache.id_app = 0; }
                                    try { cache.id_datos = int.Parse(Request.QueryString["d"]); } catch (Exception) { cache.id_datos = 0; }
                                    try { cache.id_opc = int.Parse(Request.QueryString["o"]); } catch (Exception) { cache.id_opc = 0; }
                                    cache.filtro = (string.IsNullOrEmpty(Request.QueryString["t"])) ? "" : Request.QueryString["t"];

                                    // The filter values are copied from the cache into the
                                    // Bitacora object that Logica.GetBitacora receives.
                                    Bitacora bst = new Bitacora();
                                    bst.id_oper = cache.id_oper;
                                    bst.fec_ini = cache.inicio;
                                    bst.fec_fin = cache.final;
                                    bst.id_modulo = cache.id_modulo;
                                    bst.id_app = cache.id_app;
                                    bst.id_datos = cache.id_datos;
                                    bst.id_opc = cache.id_opc;
                                    bst.filtro = cache.filtro;
                                    // Table 0 is read as a single filter-description row and table
                                    // 1 as the log entries. Rows[0] throws an
                                    // IndexOutOfRangeException if table 0 comes back empty, which
                                    // sends the request to the inner catch and its redirect.
                                    DataSet dsbit = Logica.GetBitacora(bst);
                                    // Every cell of the filter row is replaced by its
                                    // Utils.FiltroLocalize result before binding, so the report
                                    // shows that text rather than the raw value.
                                    for (int i = 0; i < dsbit.Tables[0].Columns.Count; i++)
                                    {
                                        dsbit.Tables[0].Rows[0][i] = Utils.FiltroLocalize(dsbit.Tables[0].Rows[0][i].ToString());
                                    }
                                    rpvReporte.LocalReport.ReportPath = "Informes\\Auditoria\\bitacora_seguridad.rdlc";
                                    ReportDataSource rdsbi = new ReportDataSource("BitacoraFiltro", dsbit.Tables[0]);
                                    rpvReporte.LocalReport.DataSources.Add(rdsbi);
                                    rdsbi = new ReportDataSource("Bitacora", dsbit.Tables[1]);
                                    rpvReporte.LocalReport.DataSources.Add(rdsbi);
                                    // The dates are converted to text with the thread culture that
                                    // Localize set, so their format follows the user's language.
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("fec_ini", bst.fec_ini.ToString()));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("fec_fin", bst.fec_fin.ToString()));
                                    // An empty text filter is sent as the fixed value "AA", so the
                                    // parameter never receives an empty string.
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("filtro", (string.IsNullOrEmpty(bst.filtro) ? "AA" : bst.filtro)));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("Local", L.TIT("BitacoraSeguridad")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblGENUser", L.LBL("LblGENUser")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblGENStart", L.LBL("LblGENStart")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblGENEnd", L.LBL("LblGENEnd")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblBSModulo", L.LBL("LblBSModulo")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblBSAplicacion", L.LBL("LblBSAplicacion")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblBSDatos", L.LBL("LblBSDatos")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblBSOpcion", L.LBL("LblBSOpcion")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblBSPalabraClave", L.LBL("LblBSPalabraClave")));
                                    rpvReporte.LocalReport.SetParameters(new ReportParameter("LblBSFechaEvento", L.LBL("LblBSFechaEvento")));
                                    break;
                                #endregion
                            }

                            //Imprimir directamente
                            DirectPrintMsg = "";
                            // Two-step direct print. With pri=1 the report is rendered, sent to
                            // the printer, and the browser is redirected to the same URL with
                            // "&pri=1" changed to "&pri=2". On that second request the report is
                            // built again without printing and only the success message is set.
                            if (!string.IsNullOrEmpty(Request.QueryString["pri"]))
                            {
                                try
                                {
                                    if (int.Parse(Request.QueryString["pri"]) == 1)
                                    {
                                        // Export has to come first, because DirectPrint reads the
                                        // page streams it fills.
                                        Export(rpvReporte.LocalReport);
                                        // The printer name comes from "prnt" (DirectPrint falls
                                        // back to the configured printer when it is empty), and
                                        // the orientation comes from the report's own default page
                                        // settings.
                                        DirectPrint(Request.QueryString["prnt"], rpvReporte.LocalReport.GetDefaultPageSettings().IsLandscape, iden);
                                        string url = HttpContext.Current.Request.Url.ToString().Replace("&pri=1", "&pri=2");
                                        // With false the response is not ended, so the page still
                                        // finishes rendering while the browser is told to follow
                                        // the redirect.
                                        Response.Redirect(url, false);
                                    }
                                    if (int.Parse(Request.QueryString["pri"]) == 2)
                                    {
                                            DirectPrintMsg = "<p class=\"SevenMsgExito\"><b>" + L.MSG("ImpresionDirectaEnviado") + "</b></p>";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // For DirectPrint's own failures, ex.Message is one of the
                                    // ERR_PRT_* codes it throws. The code is passed through L.ERR
                                    // and square brackets are removed from the result. A print
                                    // failure stays inside this catch, so the report is still
                                    // shown with the error message.
                                    DirectPrintMsg = "<p class=\"SevenMsgError\"><b>" + L.ERR("ERR_PRT_GEN") + ":</b></br> " + L.ERR(ex.Message).Replace("[", "").Replace("]", "") + "</p>";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while building the report is recorded in Memoria.Error and
                            // LogGenie, then in the database log through Logica.DataBaseLogError.
                            Memoria.Error = ex.Message;
                            string metodo = MethodBase.GetCurrentMethod().Name;
                            string mensaje = string.Format(MssgTrace.Trace_Message_Error, metodo, ex);
                            LogGenie.ErrorLogSave(ex.Message, Priority.Error, mensaje, TraceEventType.Error);
                            // Errors from the database log are swallowed, so the redirect below
                            // still happens even when that logging fails.
                            try
                            {
                                Excepcion excep = new Excepcion();
                                excep.EventID = 0;
                                excep.Priority = Priority.Error;
                                excep.Severity = System.Diagnostics.TraceEventType.Error;
                                excep.Title = ex.Message;
                                excep.Timestamp = DateTime.Now;
                                excep.MachineName = System.Environment.MachineName;
                                excep.AppDomainName = System.Environment.UserDomainName;
                                excep.ProcessID = string.Empty;
                                excep.ProcessName = System.Environment.CommandLine;
                                excep.ThreadName = string.Empty;
                                excep.Message = ex.ToString();
                                new Logica().DataBaseLogError(excep);
                            }
                            catch { }
                            // The user is sent to Principal.aspx?m=1 instead of a page with a
                            // half-configured report.
                            Response.Redirect("Principal.aspx?m=1", false);
                        }
                    }
                }
                else
                {
                    // Any security state other than SEGURIDAD_LIBERADA ends here, before any
                    // cookie is read as an identity.
                    Response.Redirect("Error.aspx?m=1", false);
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the report block, such as cookie values that
                // fail int.Parse, and handles it the same way as the inner catch.
                Memoria.Error = ex.Message;
                string metodo = MethodBase.GetCurrentMethod().Name;
                string mensaje = string.Format(MssgTrace.Trace_Message_Error, metodo, ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, mensaje, TraceEventType.Error);
                try
                {
                    Excepcion excep = new Excepcion();
                    excep.EventID = 0;
                    excep.Priority = Priority.Error;
                    excep.Severity = System.Diagnostics.TraceEventType.Error;
                    excep.Title = ex.Message;
                    excep.Timestamp = DateTime.Now;
                    excep.MachineName = System.Environment.MachineName;
                    excep.AppDomainName = System.Environment.UserDomainName;
                    excep.ProcessID = string.Empty;
                    excep.ProcessName = System.Environment.CommandLine;
                    excep.ThreadName = string.Empty;
                    excep.Message = ex.ToString();
                    new Logica().DataBaseLogError(excep);
                }
                catch { }
                Response.Redirect("Principal.aspx?m=1", false);
            }
        }



        /// <summary>
        /// Renders the whole report as EMF images whose page size and margins match the report's
        /// default page settings. Those values are in hundredths of an inch, so they are divided by
        /// 100. For example, Letter 850x1100 in portrait gives PageWidth 8.50in and PageHeight
        /// 11.00in; in landscape the two are swapped, and a margin of 50 becomes 0.50in. The {0:N2}
        /// format uses the thread's current culture.
        /// </summary>
        private void Export(Microsoft.Reporting.WebForms.LocalReport report)
        {
            Microsoft.Reporting.WebForms.ReportPageSettings ps = report.GetDefaultPageSettings();
            string deviceInfo =
              "<DeviceInfo>" +
              "<OutputFormat>EMF</OutputFormat>" +
              "<PageWidth>" + string.Format("{0:N2}", (ps.IsLandscape ? ps.PaperSize.Height : ps.PaperSize.Width) / 100.00) + "in</PageWidth>" +
              "<PageHeight>" + string.Format("{0:N2}", (ps.IsLandscape ? ps.PaperSize.Width : ps.PaperSize.Height) / 100.00) + "in</PageHeight>" +
              "<MarginTop>" + string.Format("{0:N2}", ps.Margins.Top / 100.00) + "in</MarginTop>" +
              "<MarginLeft>" + string.Format("{0:N2}", ps.Margins.Left / 100.00) + "in</MarginLeft>" +
              "<MarginRight>" + string.Format("{0:N2}", ps.Margins.Right / 100.00) + "in</MarginRight>" +
              "<MarginBottom>" + string.Format("{0:N2}", ps.Margins.Bottom / 100.00) + "in</MarginBottom>" +
              "</DeviceInfo>";
            // A new list is made on every call, so pages from an earlier render are not kept.
            m_streams = new List<Stream>();
            Warning[] warnings;
            // The "Image" renderer calls CreateStream once for each page it produces, which fills
            // m_streams in page order.
            report.Render("Image", deviceInfo, CreateStream, out warnings);
            // Each stream is left at its end after writing; it is rewound so the Metafile in
            // PrintPage reads it from the first byte.
            foreach (Stream stream in m_streams)
                stream.Position = 0;
        }

        /// <summary>
        /// Stream factory that Render uses: each new MemoryStream is added to m_streams before it
        /// is returned, so the list order is the page order. The name, extension, encoding, MIME
        /// type and seek flag are not used.
        /// </summary>
        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            Stream stream = new MemoryStream();
            m_streams.Add(stream);
            return stream;
        }

        /// <summary>
        /// Sends the pages in m_streams to a printer. It throws an Exception whose message is an
        /// error code (ERR_PRT_NO_DOC, ERR_PRT_NO_CON, ERR_PRT_WRONG), which the caller passes to
        /// L.ERR. The printer named in prnt wins; when prnt is empty, the printer configured for
        /// id_repo is used.
        /// </summary>
        private void DirectPrint(string prnt, bool Landscape, CyteLin.Objects.Identidad iden)
        {
            if (m_streams == null || m_streams.Count == 0)
                throw new Exception("ERR_PRT_NO_DOC");

            PrintDocument printDoc = new PrintDocument();
            string impresora = (string.IsNullOrEmpty(prnt)) ? Logica.GetImpresora(id_repo, iden) : prnt;
            if (string.IsNullOrEmpty(impresora))
                throw new Exception("ERR_PRT_NO_CON");

            printDoc.PrinterSettings.PrinterName = impresora;
            printDoc.DefaultPageSettings.Landscape = Landscape;
            // Cast is lazy, so the printer's paper list is only enumerated when First runs below.
            IEnumerable<PaperSize> paperSizes = printDoc.PrinterSettings.PaperSizes.Cast<PaperSize>();
            // Paper comes from Logica.GetPapeles. When either dimension is 0, descripcion is read
            // as a PaperKind name, for example "A4" selects the printer's A4 entry. Enum.Parse is
            // case-sensitive here, so "a4" throws and falls back to Letter. A missing kind also
            // falls back, because First throws when nothing matches.
            Papel papel = Logica.GetPapeles(id_repo, iden);
            PaperSize paperSize;
            if (papel.ancho == 0 || papel.largo == 0)
            {
                try
                {
                    paperSize = paperSizes.First<PaperSize>(size => size.Kind == (System.Drawing.Printing.PaperKind)Enum.Parse(typeof(System.Drawing.Printing.PaperKind), papel.descripcion));
                }
                catch
                {
                    try
                    {
                        paperSize = paperSizes.First<PaperSize>(size => size.Kind == System.Drawing.Printing.PaperKind.Letter);
                    }
                    catch
                    {
                        // Used when the printer lists no Letter size: 850 by 1100 hundredths of an
                        // inch, that is 8.5 by 11 inches.
                        paperSize = new PaperSize("LetterDef", 850, 1100);
                    }
                }
            }
            else
            {
                // Custom size in hundredths of an inch, named by descripcion, used when both
                // dimensions are non-zero.
                paperSize = new PaperSize(papel.descripcion, papel.ancho, papel.largo);
            }
            printDoc.DefaultPageSettings.PaperSize = paperSize;

            // IsValid is false when PrinterName does not match an installed printer, so a wrong
            // name fails here before anything is sent.
            if (!printDoc.PrinterSettings.IsValid)
                throw new Exception("ERR_PRT_WRONG");

            // Print raises PrintPage once per page on this thread, so the index must be reset just
            // before the call.
            printDoc.PrintPage += new PrintPageEventHandler(PrintPage);
            m_currentPageIndex = 0;
            printDoc.Print();
        }

        /// <summary>
        /// Draws one page per call. The page at m_currentPageIndex is loaded as a Metafile, drawn
        /// over a white background, and the index is advanced. HasMorePages stays true while pages
        /// remain; with three streams, the third call moves the index to 3, which equals Count, so
        /// printing stops.
        /// </summary>
        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            Metafile pageImage = new Metafile(m_streams[m_currentPageIndex]);

            // The rectangle is shifted left and up by the hard margins because drawing starts at
            // the printable area, not at the paper edge. With HardMarginX = 25, the image starts
            // at x = -25 and so lines up with the sheet's left edge.
            ev.Graphics.FillRectangle(System.Drawing.Brushes.White, new System.Drawing.Rectangle(ev.PageBounds.Left - (int)ev.PageSettings.HardMarginX, ev.PageBounds.Top - (int)ev.PageSettings.HardMarginY, ev.PageBounds.Width, ev.PageBounds.Height));
            ev.Graphics.DrawImage(pageImage, new System.Drawing.Rectangle(ev.PageBounds.Left - (int)ev.PageSettings.HardMarginX, ev.PageBounds.Top - (int)ev.PageSettings.HardMarginY, ev.PageBounds.Width, ev.PageBounds.Height));
            // Disposing each page image as soon as it is drawn keeps only one metafile open at a
            // time.
            pageImage.Dispose();

            m_currentPageIndex++;
            ev.HasMorePages = (m_currentPageIndex < m_streams.Count);
        }

        /// <summary>
        /// Stores the language cookie for code Language and redirects to the same URL without the
        /// "gl" value, so the next request does not change the language again. For example
        /// ".../Informe.aspx?r=110&amp;gl=2" becomes ".../Informe.aspx?r=110". Only "&amp;gl=1" to
        /// "&amp;gl=9" are removed.
        /// </summary>
        public void SetLanguage(int Language)
        {
            HttpCookie cook_lang = new HttpCookie(Parametros.COOKIE_LAN);
            cook_lang.Value = Parametros.GetLanguage(Language);
            Response.SetCookie(cook_lang);
            string redir = HttpContext.Current.Request.Url.ToString();
            // The query string is cut off and rebuilt from Request.QueryString, which keeps every
            // parameter until the gl entries are removed below.
            if (redir.Contains("?"))
                redir = redir.Substring(0, redir.IndexOf("?"));
            redir = redir + "?" + Request.QueryString;
            for (int i = 1; i < 10; i++)
                redir = redir.Replace("&gl=" + i, "");
            // Does not end the response, so the calling Page_Load keeps running after this
            // returns.
            Response.Redirect(redir, false);
        }

        /// <summary>
        /// Sets the thread cultures from the language cookie, or from the DefaultLang app setting
        /// when the cookie is absent. If the cookie is null, reading Value throws, the empty catch
        /// swallows it, and the default stays. GetCultureInfo sets the UI culture as named, while
        /// CreateSpecificCulture turns a neutral name such as "es" into a specific culture for
        /// number and date formatting.
        /// </summary>
        public void Localize()
        {
            try
            {
                HttpCookie cook_lang = Request.Cookies[Parametros.COOKIE_LAN];
                // LangCode is overwritten here, so its initial "es-NI" value stays only when this
                // line throws, for example when DefaultLang is missing and ToString is called on
                // null.
                LangCode = ConfigurationManager.AppSettings["DefaultLang"].ToString();
                try { LangCode = cook_lang.Value; }
                catch (Exception) { }
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(LangCode);
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(LangCode);
            }
            catch (Exception ex)
            {
                string metodo = MethodBase.GetCurrentMethod().Name;
                string mensaje = string.Format(MssgTrace.Trace_Message_Error, metodo, ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, mensaje, TraceEventType.Error);
                // A failure while writing the database log is swallowed, so Localize itself never
                // throws.
                try
                {
                    Excepcion excep = new Excepcion();
                    excep.EventID = 0;
                    excep.Priority = Priority.Error;
                    excep.Severity = System.Diagnostics.TraceEventType.Error;
                    excep.Title = ex.Message;
                    excep.Timestamp = DateTime.Now;
                    excep.MachineName = System.Environment.MachineName;
                    excep.AppDomainName = System.Environment.UserDomainName;
                    excep.ProcessID = string.Empty;
                    excep.ProcessName = System.Environment.CommandLine;
                    excep.ThreadName = string.Empty;
                    excep.Message = ex.ToString();
                    new Logica().DataBaseLogError(excep);
                }
                catch { }
            }
        }
    }
}
