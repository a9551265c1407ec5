/*
 * Sets up the state for a page that only a user with a verified session may see. Page_Load
 * requires a released security configuration, then validates the session cookies against the
 * encrypted client address and re-issues them with a fresh expiry. It then handles an optional gl
 * language change, sets LangCode through Localize, and maps the m query value to status flags or
 * an error message. Last, it builds cbTerminales as a jqGrid combo string. Any exception is logged
 * to file and database, and the user is redirected to Principal.aspx?m=1.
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
using System.Web.Compilation;
using System.Reflection;
using System.Diagnostics;

using CyteLin.Globals;
using CyteLin.Business;
using CyteLin.Objects;

namespace CyteLin
{
    /// <summary>
    /// Each request gets a new page instance, so the public fields below hold only what Page_Load
    /// sets during that request.
    /// </summary>
    public class ServidoresServicios : System.Web.UI.Page
    {
        /// <summary>
        /// Localize overwrites this with the DefaultLang setting and then the language cookie, so
        /// the initial value remains only when reading the setting throws.
        /// </summary>
        public string LangCode = "es-NI";

        //Messages
        public string ErrorMsg = "";

        public bool Editando;

        //Comboboxes
        public string cbTerminales = "";

        /// <summary>
        /// Page_Load derives these from m: 1 sets CorrectoEli, 2 sets CorrectoMod and 3 sets
        /// CorrectoIns.
        /// </summary>
        public Boolean CorrectoIns;
        public Boolean CorrectoMod;
        public Boolean CorrectoEli;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // An absent cookie leaves its variable empty rather than null when passed to
                // VerificarSesion.
                String cookieUser = "";
                String cookieName = "";
                String cookieData = "";
                String remoteIP = "";

                if (Request.Cookies[Parametros.COOKIE_USR] != null)
                    cookieUser = Request.Cookies[Parametros.COOKIE_USR].Value;
                if (Request.Cookies[Parametros.COOKIE_NOM] != null)
                    cookieName = Request.Cookies[Parametros.COOKIE_NOM].Value;
                if (Request.Cookies[Parametros.COOKIE_DAT] != null)
                    cookieData = Request.Cookies[Parametros.COOKIE_DAT].Value;

                // The session check is given the encrypted client address, while the Identidad
                // built below gets the plain one.
                remoteIP = Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);

                // Any state other than SEGURIDAD_LIBERADA sends the user to Error.aspx?m=1 without
                // checking the session.
                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    // If the check with login type LOGINTER fails, the user is redirected to
                    // Principal.aspx?m=3 and the page is hidden by setting Visible to false.
                    if(Seguridad.VerificarSesion(cookieUser, cookieName, (int)Constantes.TIPOLOGIN.LOGINTER, cookieData, remoteIP))
                    {
                        // The decrypted id and data must be integers, or int.Parse throws and the
                        // catch redirects to Principal.aspx?m=1.
                        Identidad identidad = new Identidad(int.Parse(Enigma.Desencriptar(cookieUser)), Enigma.Desencriptar(cookieName), int.Parse(Enigma.Desencriptar(cookieData)), Request.ServerVariables["REMOTE_ADDR"]);
                        // The same values are written back so the three response cookies carry the
                        // expiry that Seguridad.TiempoSesion computes for this identity.
                        Response.Cookies[Parametros.COOKIE_USR].Value = cookieUser;
                        Response.Cookies[Parametros.COOKIE_NOM].Value = cookieName;
                        Response.Cookies[Parametros.COOKIE_DAT].Value = cookieData;
                        Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(identidad);
                        Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(identidad);
                        Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(identidad);
      
                        // Parse errors in gl and any exception from SetLanguage are swallowed.
                        // SetLanguage does not end the response, so the code after this block
                        // still runs.
                        if (!string.IsNullOrEmpty(Request.QueryString["gl"]))
                        {
                            try
                            {
                                int cambiarLenguaje = int.Parse(Request.QueryString["gl"]);
                                SetLanguage(cambiarLenguaje);
                            }
                            catch
                            {
                            }
                        }
                        // Runs after any language change, so LangCode is set on every verified
                        // load.
                        Localize();
                        Editando = false;
                        CorrectoIns = false;
                        CorrectoMod = false;
                        CorrectoEli = false;
                        ErrorMsg = "";

                        // m is parsed again for every comparison. Non-numeric text throws
                        // FormatException and ends in the outer catch with a redirect to
                        // Principal.aspx?m=1. Unhandled numbers such as 4 leave every flag false
                        // and ErrorMsg empty.
                        if (!String.IsNullOrEmpty(Request.QueryString["m"]))
                        {
                            if (int.Parse(Request.QueryString["m"]) == 1) //eliminado
                            {
                                CorrectoEli = true;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 2) //actualizado
                            {
                                CorrectoMod = true;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 3) //insertado
                            {
                                CorrectoIns = true;
                            }
                            if(int.Parse(Request.QueryString["m"]) == 5)
                            {
                                CorrectoEli = false;
                                // Codes 5, 6 and 7 show the message last saved in Memoria.Error,
                                // which this method's catch block also writes. They differ only in
                                // which flag stays false.
                                ErrorMsg = Memoria.Error;
                            }
                            if(int.Parse(Request.QueryString["m"]) == 6)
                            {
                                CorrectoMod = false;
                                ErrorMsg = Memoria.Error;
                            }
                            if(int.Parse(Request.QueryString["m"]) == 7)
                            {
                                CorrectoIns = false;
                                ErrorMsg = Memoria.Error;
                            }
                        }

                        // Converts the list returned by HTMLSelects.Get_TerminalCombo_JQ into a
                        // jqGrid select string. It is filled only after the session check passes.
                        cbTerminales = jqGridGenie.DataTableToJQGridCombo(HTMLSelects.Get_TerminalCombo_JQ());
                    }
                    else { Response.Redirect("Principal.aspx?m=3", false); Visible = false; }
                }
                else Response.Redirect("Error.aspx?m=1", false);
            }
            catch (Exception ex)
            {
                // Saved first so that a later load with m=5, 6 or 7 can display it.
                Memoria.Error = ex.Message;
                //Grabar error en archivo de registro
                string MethodName = MethodInfo.GetCurrentMethod().Name;
                // The MssgTrace format combines the method name with the full exception. The file
                // log is written before the database log.
                String MsgError = string.Format(MssgTrace.Trace_Message_Error, MethodName, ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, MsgError, TraceEventType.Error);

                //Grabar error en base de datos
                try
                {
                    // The database record uses the message as its title and the full exception
                    // text as its message, with ProcessID and ThreadName left empty.
                    Excepcion excepcion = new Excepcion
                    {
                        EventID = 0,
                        Priority = Priority.Error,
                        Severity = TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = System.Environment.MachineName,
                        AppDomainName = System.Environment.UserDomainName,
                        ProcessID = string.Empty,
                        ProcessName = System.Environment.CommandLine,
                        ThreadName = string.Empty,
                        Message = ex.ToString()
                    };
                    // If the database write fails, the error is ignored so the redirect below
                    // still runs.
                    new Logica().DataBaseLogError(excepcion);
                }
                catch
                {
                    //Ignorar error de grabado en tabla 
                }

                // endResponse false avoids aborting the request, so no ThreadAbortException is
                // raised.
                Response.Redirect("Principal.aspx?m=1", false);
            }
        }
        /// <summary>
        /// Stores the language that Parametros.GetLanguage gives for this number in the language
        /// cookie, then redirects to the current URL minus its query string. For example,
        /// ServidoresServicios.aspx?gl=1&amp;m=3 redirects to ServidoresServicios.aspx, so gl is
        /// not reapplied and the m status is dropped.
        /// </summary>
        public void SetLanguage(int Language)
        {
            HttpCookie idioma = new HttpCookie(Parametros.COOKIE_LAN);
            idioma.Value = Parametros.GetLanguage(Language);
            Response.SetCookie(idioma);
            string origen = HttpContext.Current.Request.Url.ToString();
            if (origen.Contains("?"))
            {
                origen = origen.Substring(0, origen.IndexOf("?"));
            }
            // Because endResponse is false, execution returns to Page_Load and the response keeps
            // being built.
            Response.Redirect(origen, false);
        }
        /// <summary>
        /// First takes the DefaultLang app setting, then the language cookie value. With no cookie,
        /// idioma is null and the inner catch keeps the setting. If DefaultLang is absent, ToString
        /// throws, the outer catch logs it, and LangCode keeps its earlier value.
        /// </summary>
        public void Localize()
        {
            try
            {
                HttpCookie idioma = Request.Cookies[Parametros.COOKIE_LAN];
                LangCode = System.Configuration.ConfigurationManager.AppSettings["DefaultLang"].ToString();
                try
                {
                    LangCode = idioma.Value;
                }
                catch (Exception)
                {

                }
            }
            catch (Exception ex)
            {
                // Logged like Page_Load, but without setting Memoria.Error or redirecting, so page
                // processing continues.
                string MethodName = MethodInfo.GetCurrentMethod().Name;
                String MsgError = string.Format(MssgTrace.Trace_Message_Error, MethodName, ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, MsgError, TraceEventType.Error);
                //Grabar error en base de datos
                try
                {
                    Excepcion excepcion = new Excepcion
                    {
                        EventID = 0,
                        Priority = Priority.Error,
                        Severity = TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = System.Environment.MachineName,
                        AppDomainName = System.Environment.UserDomainName,
                        ProcessID = string.Empty,
                        ProcessName = System.Environment.CommandLine,
                        ThreadName = string.Empty,
                        Message = ex.ToString()
                    };
                    new Logica().DataBaseLogError(excepcion);
                }
                catch
                {
                    //Igorar error de grabado en tabla 
                }
            }
        }
    }
}
