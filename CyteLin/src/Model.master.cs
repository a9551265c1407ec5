/*
 * Master page that rebuilds the menu for a verified user. It handles the gl language link, picks
 * the language code, and checks security and the session cookies like the content pages. It then
 * saves each posted accordion state through Logica.PutAccordionUser before fetching the general
 * and the user's accordion HTML with that language. It also loads FechaHotelera and makes sure
 * COOKIE_MOD holds an integer. A failed session goes to Login.aspx?m=3 and ends the request, and
 * Page_Load catches no exceptions.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CyteLin.Globals;
using CyteLin.Objects;
using CyteLin.Business;
using System.Reflection;

namespace CyteLin
{
    public partial class Model : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Initial code; Localize replaces it before GetAccordion receives it.
        /// </summary>
        public string LangCodeMaster = "es-NI";
        /// <summary>
        /// Acco comes from GetAccordion with user 0, and AccoUsr from the same call with Id.U.
        /// </summary>
        public string Acco = "";
        public string AccoUsr = "";
        /// <summary>
        /// Placeholder date until GetFechaHotelera sets it for a verified user.
        /// </summary>
        public DateTime FechaHotelera = new DateTime(2000, 1, 1);
        /// <summary>
        /// True only when the user's accordion HTML contained the $HAYOPCIONES$ marker.
        /// </summary>
        public bool HayOpcionesUsr = false;

        protected ContentPlaceHolder cpHeader;
        protected HtmlForm form1;
        protected ContentPlaceHolder cpPrincipal;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The language links of the pages that leave gl alone (the page's own Load, before
            // this one, has not redirected): the language cookie, then the page again without gl
            int gl;
            if (Response.RedirectLocation == null && int.TryParse(Request.QueryString["gl"], out gl))
            {
                Response.SetCookie(new HttpCookie(Parametros.COOKIE_LAN) { Value = Parametros.GetLanguage(gl) });
                Response.Redirect(Request.Path, false);
            }
             
            // Localize must run before GetAccordion, which receives LangCodeMaster.
            Localize();

            string Usr = "";
            string Nom = "";
            string Dat = "";
            string remoteIP = "";

            if (Request.Cookies[Parametros.COOKIE_USR] != null)
                Usr = Request.Cookies[Parametros.COOKIE_USR].Value;
            if (Request.Cookies[Parametros.COOKIE_NOM] != null)
                Nom = Request.Cookies[Parametros.COOKIE_NOM].Value;
            if (Request.Cookies[Parametros.COOKIE_DAT] != null)
                Dat = Request.Cookies[Parametros.COOKIE_DAT].Value;

            remoteIP = Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);
           if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
            {
                if (Seguridad.VerificarSesion(Usr, Nom, (int)Constantes.TIPOLOGIN.LOGINTER, Dat, remoteIP))
                {
                    // Decrypting and parsing throw on a malformed cookie, and nothing in this
                    // method catches it.
                    CyteLin.Objects.Identidad Id = new CyteLin.Objects.Identidad(int.Parse(Enigma.Desencriptar(Usr)), Enigma.Desencriptar(Nom), int.Parse(Enigma.Desencriptar(Dat)), Request.ServerVariables["REMOTE_ADDR"]);

                    System.Collections.Specialized.NameValueCollection Variables = Request.Form;

                    // Posted rows are numbered from 0, and the loop stops at the first empty
                    // hidAcco, so a gap in the numbering ends it. Example: hidAcco0=3, selAcco0=7
                    // and cbAcco0 present save Accordion 3, ID 7, Opened 1 for Id.U. A missing or
                    // non-numeric selAcco throws.
                    if (!string.IsNullOrEmpty(Variables["hidAcco0"]))
                    {
                        for (int i = 0; !string.IsNullOrEmpty(Variables["hidAcco" + i]) ; i++)
                        {
                            int Accordion = int.Parse(Variables["hidAcco" + i]);
                            int ID = int.Parse(Variables["selAcco" + i]);
                            int Opened = 0;
                            // A checkbox field is posted only when checked, so its presence alone
                            // gives Opened = 1.
                            if (!string.IsNullOrEmpty(Variables["cbAcco" + i]))
                                Opened = 1;

                            Logica.PutAccordionUser(Id.U, Accordion, ID, Opened, Id);
                        }
                    }
                    

                    // In the general copy the marker is simply removed; the user's copy keeps it
                    // long enough to set HayOpcionesUsr.
                    Acco = Logica.GetAccordion(0, 0, LangCodeMaster, Id).Replace("$HAYOPCIONES$", "");
                    // Replaces the LblGENMyMenu key with L.LBL's value and renames the text
                    // SevenMenuAccordionPrimer. Since Replace works on substrings, longer names
                    // starting with it are renamed too.
                    AccoUsr = Logica.GetAccordion(0, Id.U, LangCodeMaster, Id).Replace("LblGENMyMenu", L.LBL("LblGENMyMenu")).Replace("SevenMenuAccordionPrimer", "SevenMenuAccordionPrimerUser");

                    if (AccoUsr.Contains("$HAYOPCIONES$"))
                    {
                        HayOpcionesUsr = true;
                        AccoUsr = AccoUsr.Replace("$HAYOPCIONES$", "");
                    }

                    FechaHotelera = Logica.GetFechaHotelera(Id);

                    // The parse only checks the cookie; a missing or non-integer value is replaced
                    // by "0" with a one-year expiry.
                    try
                    {
                        int Temp = int.Parse(Request.Cookies[Parametros.COOKIE_MOD].Value);
                    }
                    catch
                    {
                        Response.Cookies[Parametros.COOKIE_MOD].Value = "0";
                        Response.Cookies[Parametros.COOKIE_MOD].Expires = DateTime.Now.AddYears(1);
                    }
                }
                else
                {
                    // Passing true ends the request at once, unlike the other redirects in this
                    // file.
                    Response.Redirect("Login.aspx?m=3", true);
                    return;
                }
            }
            else
            {
                // Redirect with false lets the page continue, with Acco, AccoUsr and FechaHotelera
                // left at their initial values.
                Response.Redirect("Error.aspx?m=1", false);
            }
        }

        /// <summary>
        /// Uses DefaultLang when the language cookie is absent, because its null reference
        /// exception is swallowed; a missing setting is logged through LogGenie and Logica.
        /// </summary>
        public void Localize()
        {
            try
            {
                HttpCookie reqCookies = Request.Cookies[Parametros.COOKIE_LAN];

                LangCodeMaster = System.Configuration.ConfigurationManager.AppSettings["DefaultLang"].ToString();

                try
                {
                    LangCodeMaster = reqCookies.Value;
                }
                catch (Exception)
                {
                }
            }
            catch (Exception Err)
            {
                string method = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = string.Format(MssgTrace.Trace_Message_Error, method, Err.ToString());
                LogGenie.ErrorLogSave(Err.Message, Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);

                try
                {
                    Excepcion XLog = new Excepcion();
                    XLog.EventID = 0;
                    XLog.Priority = Priority.Error;
                    XLog.Severity = System.Diagnostics.TraceEventType.Error;
                    XLog.Title = Err.Message;
                    XLog.Timestamp = DateTime.Now;
                    XLog.MachineName = System.Environment.MachineName;
                    XLog.AppDomainName = System.Environment.UserDomainName;
                    XLog.ProcessID = string.Empty;
                    XLog.ProcessName = System.Environment.CommandLine;
                    XLog.ThreadName = string.Empty;
                    XLog.Message = Err.ToString();

                    new Logica().DataBaseLogError(XLog);


                }
                catch { }
            }

        }

    }
}
