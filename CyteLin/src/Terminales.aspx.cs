/*
 * Applies the same cookie session gate as the other pages: it validates the session cookies,
 * extends their expiry, and reads "gl" and "m" from the query into language and status state for
 * the response. Page_Load drives the whole flow, calling SetLanguage when "gl" is present, then
 * Localize, then resetting and setting the flags from "m". A failed check redirects to
 * Principal.aspx?m=3, unreleased security redirects to Error.aspx?m=1, and exceptions are logged
 * and redirect to Principal.aspx?m=1.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Reflection;
using System.Configuration;
using System.Diagnostics;

using CyteLin.Business;
using CyteLin.Globals;
using CyteLin.Objects;

namespace CyteLin
{
    public class Terminales : System.Web.UI.Page
    {
        /// <summary>
        /// Remains "es-NI" whenever Localize leaves without assigning a value.
        /// </summary>
        public string LangCode = "es-NI";
        public string ErrorMsg = "";

        /// <summary>
        /// These flags start false on each successful request; only specific "m" values turn one of
        /// them on.
        /// </summary>
        public bool Editando;
        public bool CorrectoIns;
        public bool CorrectoMod;
        public bool CorrectoEli;

        #region _PAGE_EVENTS

        /// <summary>
        /// The nested checks mean the language and flag handling never run for a session that is
        /// unverified or whose security is not released.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Absent cookies are passed on as empty strings.
                string cookieUsr = "";
                string cookieNom = "";
                string cookieDat = "";

                //INICIO TRATAR DE GUARDAR USUARIO Y CONTRASEÑA EN COOKIES 
                if (Request.Cookies[Parametros.COOKIE_USR] != null)
                {
                    cookieUsr = Request.Cookies[Parametros.COOKIE_USR].Value;
                }

                if (Request.Cookies[Parametros.COOKIE_NOM] != null)
                {
                    cookieNom = Request.Cookies[Parametros.COOKIE_NOM].Value;
                }

                if (Request.Cookies[Parametros.COOKIE_DAT] != null)
                {
                    cookieDat = Request.Cookies[Parametros.COOKIE_DAT].Value;
                }

                // The encrypted address is only for the session check; Identidad gets the raw
                // REMOTE_ADDR.
                string remoteIP = Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);
                //INICIO SEGURIDAD
                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {

                    if (Seguridad.VerificarSesion(cookieUsr, cookieNom, (int)Constantes.TIPOLOGIN.LOGINTER, cookieDat, remoteIP))
                    {
                        // If the decrypted user or data value is not an integer, the exception
                        // goes to the catch block, which logs it and redirects to
                        // Principal.aspx?m=1.
                        Identidad usuario = new Identidad(int.Parse(Enigma.Desencriptar(cookieUsr)), Enigma.Desencriptar(cookieNom), int.Parse(Enigma.Desencriptar(cookieDat)), Request.ServerVariables["REMOTE_ADDR"]);

                        // The cookies are reissued with unchanged values, so each valid request
                        // pushes their expiry forward to TiempoSesion.
                        Response.Cookies[Parametros.COOKIE_USR].Value = cookieUsr;
                        Response.Cookies[Parametros.COOKIE_NOM].Value = cookieNom;
                        Response.Cookies[Parametros.COOKIE_DAT].Value = cookieDat;



                        Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(usuario);
                        Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(usuario);
                        Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(usuario);

                        // Parse failures for "gl" are ignored, so a bad value leaves the language
                        // as it was.
                        if (!string.IsNullOrEmpty(Request.QueryString["gl"]))
                        {
                            try
                            {
                                int Language = int.Parse(Request.QueryString["gl"]);
                                SetLanguage(Language);
                            }
                            catch { }


                        }

                        // SetLanguage only queues a redirect, so this call and the flag setup
                        // still run in the same request.
                        Localize();
                        Editando = false;
                        CorrectoIns = false;
                        CorrectoEli = false;
                        CorrectoMod = false;
                        ErrorMsg = "";

                        // For example, "m=2" sets CorrectoMod; "m=6" leaves CorrectoMod false and
                        // fills ErrorMsg from Memoria.Error; "m=4" changes nothing.
                        if (!string.IsNullOrEmpty(Request.QueryString["m"]))
                        {
                            if (int.Parse(Request.QueryString["m"]) == 1)
                                CorrectoEli = true;
                            if (int.Parse(Request.QueryString["m"]) == 2)
                                CorrectoMod = true;
                            if (int.Parse(Request.QueryString["m"]) == 3)
                                CorrectoIns = true;
                            if (int.Parse(Request.QueryString["m"]) == 5)
                            {
                                CorrectoEli = false;
                                ErrorMsg = Memoria.Error;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 6)
                            {
                                CorrectoMod = false;
                                ErrorMsg = Memoria.Error;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 7)
                            {
                                CorrectoIns = false;
                                ErrorMsg = Memoria.Error;
                            }

                        }
                    }
                    else
                    {
                        // Hiding the page together with a non-ending redirect stops its controls
                        // from rendering.
                        Response.Redirect("Principal.aspx?m=3", false);
                        Visible = false;
                    }
                }
                else
                {
                    Response.Redirect("Error.aspx?m=1", false);
                }

            }
            catch (Exception ex)
            {
                // The exception text is saved in Memoria.Error, where the "m" values 5 to 7 read
                // it back as ErrorMsg.
                Memoria.Error = ex.Message;
                string currentMethodName = MethodBase.GetCurrentMethod().Name;
                string loggingMessage = string.Format(MssgTrace.Trace_Message_Error, currentMethodName, ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, loggingMessage, TraceEventType.Error);
                // Errors from database logging are swallowed, so the redirect still happens.
                try {

                    Excepcion excepcion = new Excepcion
                    {
                        EventID = 0,
                        Priority = Priority.Error,
                        Severity = TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = string.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = string.Empty,
                        Message = ex.ToString()
                    };

                    new Logica().DataBaseLogError(excepcion);

                     
                }
                catch { }
                Response.Redirect("Principal.aspx?m=1", false);
            }
        }

        #endregion

        #region _METHODS

        /// <summary>
        /// Writes the language cookie from Parametros.GetLanguage, then redirects to the current
        /// URL without its query string, so the next request no longer carries "gl".
        /// </summary>
        public void SetLanguage(int Language)
        {
            HttpCookie languageCookie = new HttpCookie(Parametros.COOKIE_LAN)
            {
                Value = Parametros.GetLanguage(Language),
            };

            Response.SetCookie(languageCookie);

            // Everything from the first "?" onward is cut, including any "m" status value.
            string currentUrl = HttpContext.Current.Request.Url.ToString();
            if (currentUrl.Contains("?"))
            {
                currentUrl = currentUrl.Substring(0, currentUrl.IndexOf("?"));
            }


            Response.Redirect(currentUrl, false);
        }

        /// <summary>
        /// The config default is read before the cookie, so the cookie wins whenever it is present.
        /// </summary>
        public void Localize()
        {
            try
            {
                HttpCookie languageCookie = Request.Cookies[CyteLin.Globals.Parametros.COOKIE_LAN];
                LangCode = ConfigurationManager.AppSettings["DefaultLang"].ToString();

                try
                {
                    // A missing language cookie makes this line throw; the empty catch keeps the
                    // DefaultLang value.
                    LangCode = languageCookie.Value;
                }
                catch (Exception)
                {

                }

            }
            catch (Exception ex)
            {
                // Reached when reading DefaultLang fails; the failure is logged in both places and
                // LangCode keeps its earlier value.
                string currentMethodName = MethodBase.GetCurrentMethod().Name;
                string loggingMessage = string.Format(MssgTrace.Trace_Message_Error, currentMethodName, ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, loggingMessage, TraceEventType.Error);
                try {

                    Excepcion excepcion = new Excepcion
                    {
                        EventID = 0,
                        Priority = Priority.Error,
                        Severity = TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = DateTime.Now,
                        MachineName = Environment.MachineName,
                        AppDomainName = Environment.UserDomainName,
                        ProcessID = string.Empty,
                        ProcessName = Environment.CommandLine,
                        ThreadName = string.Empty,
                        Message = ex.ToString()
                    };

                     
                    new Logica().DataBaseLogError(excepcion); 
                }
                catch { }
            }
        }

        #endregion
    } 

}
