/*
 * Runs the user-permissions page. Each load requires a released security configuration and a
 * session whose three cookies verify against the caller's encrypted address. After that it extends
 * the cookie expiry, handles an optional gl language switch, resolves LangCode, maps the m result
 * code to status flags and loads two lists, cbPlanillas and cbUsuarios. SetLanguage sets the
 * language cookie and reloads the page without its query string, and Localize reads that cookie
 * back over the configured default. Exceptions in Page_Load end in Memoria.Error, the trace and
 * database logs, and a redirect to Principal.aspx?m=1.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CyteLin.Business;
using CyteLin.Globals;
using CyteLin.Objects;

namespace CyteLin
{
    public class PermisosUsuarios : System.Web.UI.Page
    {
        /// <summary>
        /// Initial value until Localize sets it from DefaultLang or the language cookie; if
        /// Localize throws first, es-NI remains.
        /// </summary>
        public String LangCode = "es-NI";
        /// <summary>
        /// Cleared on every verified load.
        /// </summary>
        public bool Editando;
        /// <summary>
        /// The three success flags start false on each verified load and only m codes 3, 2 and 1
        /// set them.
        /// </summary>
        public bool CorrectoIns;
        public bool CorrectoMod;
        public bool CorrectoEli;
        /// <summary>
        /// Filled from Memoria.Error only for m codes 5, 6 and 7; otherwise it stays empty.
        /// </summary>
        public String ErrorMsg = "";
        /// <summary>
        /// Both list tables are assigned only on a verified load that reaches its end, so on a
        /// redirect or an exception they stay null.
        /// </summary>
        public DataTable cbPlanillas;
        public DataTable cbUsuarios;

        /// <summary>
        /// The cookies get a new expiry only after VerificarSesion succeeds, so a session that
        /// fails the check is not extended.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Cookies that are absent leave empty strings, not null, for VerificarSesion.
                String cookieUsr = "", cookieNom = "", cookieDat = "", remoteIP = "";

                if (Request.Cookies[Parametros.COOKIE_USR] != null)
                    cookieUsr = Request.Cookies[Parametros.COOKIE_USR].Value;
                if (Request.Cookies[Parametros.COOKIE_NOM] != null)
                    cookieNom = Request.Cookies[Parametros.COOKIE_NOM].Value;
                if (Request.Cookies[Parametros.COOKIE_DAT] != null)
                    cookieDat = Request.Cookies[Parametros.COOKIE_DAT].Value;
                // The address goes to VerificarSesion encrypted, while Identidad gets it in plain
                // form.
                remoteIP = Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);

                // If the security state is anything but SEGURIDAD_LIBERADA, the session is not
                // checked and the user is sent to Error.aspx?m=1.
                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    if (Seguridad.VerificarSesion(cookieUsr, cookieNom, (int)Constantes.TIPOLOGIN.LOGINTER, cookieDat, remoteIP))
                    {
                        // Decrypting and parsing the user and DAT cookies as Int32 must succeed;
                        // text that does not parse throws into the outer catch.
                        Identidad identidad = new Identidad(Int32.Parse(Enigma.Desencriptar(cookieUsr)), Enigma.Desencriptar(cookieNom), Int32.Parse(Enigma.Desencriptar(cookieDat)), Request.ServerVariables["REMOTE_ADDR"]);
                        // Writing the same values back with a fresh Expires from TiempoSesion
                        // slides the session end forward on each verified request.
                        Response.Cookies[Parametros.COOKIE_USR].Value = cookieUsr;
                        Response.Cookies[Parametros.COOKIE_NOM].Value = cookieNom;
                        Response.Cookies[Parametros.COOKIE_DAT].Value = cookieDat;
                        Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(identidad);
                        Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(identidad);
                        Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(identidad);

                        // SetLanguage's redirect does not end the response, so the lists below
                        // still load on that request. A non-numeric or overflowing gl is swallowed
                        // and the language does not change.
                        if (!String.IsNullOrEmpty(Request.QueryString["gl"]))
                        {
                            try
                            {
                                Int32 gl;
                                gl = Int32.Parse(Request.QueryString["gl"]);
                                this.SetLanguage(gl);
                            }
                            catch
                            {
                                ;
                            }
                        }

                        // Called after any gl handling so LangCode is set on every verified load.
                        Localize();

                        // Because everything is cleared first, a request without m carries no
                        // status.
                        Editando = false;
                        CorrectoIns = false;
                        CorrectoMod = false;
                        CorrectoEli = false;
                        ErrorMsg = "";
                        if (!String.IsNullOrEmpty(Request.QueryString["m"]))
                        {
                            // m is parsed again on each test, and a non-numeric m throws into the
                            // outer catch, which redirects to Principal.aspx?m=1 before the lists are
                            // loaded. Codes 1, 2 and 3 flag a delete, update or insert success,
                            // and 5, 6 and 7 the matching failure. Other numbers leave every flag
                            // false.
                            if (Int32.Parse(Request.QueryString["m"]) == 1)
                                CorrectoEli = true;
                            if (Int32.Parse(Request.QueryString["m"]) == 2)
                                CorrectoMod = true;
                            if (Int32.Parse(Request.QueryString["m"]) == 3)
                                CorrectoIns = true;
                            if (Int32.Parse(Request.QueryString["m"]) == 5)
                            {
                                CorrectoEli = false;
                                ErrorMsg = Memoria.Error;
                            }
                            if (Int32.Parse(Request.QueryString["m"]) == 6)
                            {
                                CorrectoMod = false;
                                ErrorMsg = Memoria.Error;
                            }
                            if (Int32.Parse(Request.QueryString["m"]) == 7)
                            {
                                CorrectoIns = false;
                                ErrorMsg = Memoria.Error;
                            }
                        }

                        cbPlanillas = new DataTable();
                        cbUsuarios = new DataTable();
                        // Each table is whatever the HTMLSelects call returns.
                        cbPlanillas = HTMLSelects.Get_PlantillasCombo_JQ();
                        cbUsuarios = HTMLSelects.Get_UsuariosCombo_JQ();
                    }
                    else
                    {
                        // Visible = false suppresses the page's rendering while this redirect is
                        // sent, since the false argument leaves the response open.
                        Response.Redirect("Principal.aspx?m=3", false);
                        Visible = false;
                    }
                }
                else
                    Response.Redirect("Error.aspx?m=1", false);
            }
            catch (Exception err)
            {
                // This is the value that a later load with m set to 5, 6 or 7 shows as ErrorMsg.
                Memoria.Error = err.Message;
                String Metodo;
                // GetCurrentMethod yields the enclosing method, Page_Load, for the trace message.
                Metodo = System.Reflection.MethodBase.GetCurrentMethod().Name;
                String LogErrorMsg = String.Format(MssgTrace.Trace_Message_Error, Metodo, err);
                LogGenie.ErrorLogSave(err.Message, (Int32)TraceLogPriority.Exception, LogErrorMsg, TraceEventType.Error);

                // The database log is written in its own try so that a failure there cannot stop
                // the redirect.
                try
                {
                    Excepcion EXC = new Excepcion();
                    EXC.EventID = (Int32)LogEvents.AppErrors;
                    EXC.Priority = (Int32)TraceLogPriority.Exception;
                    EXC.Severity = TraceEventType.Error;
                    EXC.Title = err.Message;
                    EXC.Timestamp = DateTime.Now;
                    EXC.MachineName = System.Environment.MachineName;
                    EXC.AppDomainName = System.Environment.UserDomainName;
                    EXC.ProcessID = String.Empty;
                    EXC.ProcessName = System.Environment.CommandLine;
                    EXC.ThreadName = String.Empty;
                    EXC.Message = err.ToString();
                    new Logica().DataBaseLogError(EXC);
                }
                catch
                {
                    ;
                }
                // With false the response is not ended, and the rest of the page lifecycle still
                // runs.
                Response.Redirect("Principal.aspx?m=1", false);
            }
        }

        /// <summary>
        /// Puts the language string that Parametros.GetLanguage returns for the number into the
        /// language cookie, then redirects to the current URL up to the first question mark. For
        /// example, a URL ending in PermisosUsuarios.aspx?gl=1&amp;m=2 is redirected to the same
        /// address ending at PermisosUsuarios.aspx, so the m status is not shown.
        /// </summary>
        public void SetLanguage(Int32 Language)
        {
            HttpCookie cookie = new HttpCookie(Parametros.COOKIE_LAN);
            cookie.Value = Parametros.GetLanguage(Language);

            Response.SetCookie(cookie);
            String url;
            url = System.Web.HttpContext.Current.Request.Url.ToString();
            if (url.Contains("?"))
                url = url.Substring(0, url.IndexOf("?"));

            Response.Redirect(url, false);
        }

        /// <summary>
        /// Resolves LangCode in two steps: the DefaultLang app setting first, then the language
        /// cookie's value when that cookie exists.
        /// </summary>
        public void Localize()
        {
            try
            {
                HttpCookie cookieIdiomas = Request.Cookies[Parametros.COOKIE_LAN];
                LangCode = ConfigurationManager.AppSettings["DefaultLang"].ToString();
                try
                {
                    // A request without the language cookie makes cookieIdiomas null; the
                    // exception from reading Value is swallowed and the default stays.
                    LangCode = cookieIdiomas.Value;
                }
                catch (Exception)
                {
                    ;
                }
            }
            catch (Exception err)
            {
                // Reached when DefaultLang is missing and ToString throws; LangCode keeps its
                // prior value and, with no redirect, Page_Load continues.
                String Metodo;
                Metodo = System.Reflection.MethodBase.GetCurrentMethod().Name;
                String LogErrorMsg = String.Format(MssgTrace.Trace_Message_Error, Metodo, err);
                LogGenie.ErrorLogSave(err.Message, (Int32)TraceLogPriority.Exception, LogErrorMsg, TraceEventType.Error);

                // A failure to write the database log is discarded here.
                try
                {
                    Excepcion EXC = new Excepcion();
                    EXC.EventID = (Int32)LogEvents.AppErrors;
                    EXC.Priority = (Int32)TraceLogPriority.Exception;
                    EXC.Severity = TraceEventType.Error;
                    EXC.Title = err.Message;
                    EXC.Timestamp = DateTime.Now;
                    EXC.MachineName = System.Environment.MachineName;
                    EXC.AppDomainName = System.Environment.UserDomainName;
                    EXC.ProcessID = String.Empty;
                    EXC.ProcessName = System.Environment.CommandLine;
                    EXC.ThreadName = String.Empty;
                    EXC.Message = err.ToString();
                    new Logica().DataBaseLogError(EXC);
                }
                catch
                {
                    ;
                }
            }
        }
    }
}
