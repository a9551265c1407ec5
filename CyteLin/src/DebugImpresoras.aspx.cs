/*
 * Runs the page's load sequence. First, Seguridad must report released security. Then the session
 * in three cookies is verified against the encrypted client address, and on success the cookies
 * are re-issued with a lifetime from Seguridad.TiempoSesion. A gl query value becomes a language
 * cookie plus a redirect to the same URL without its query, and Localize picks the language code.
 * The m query value sets the public flags and ErrorMsg, with failure codes taking the text from
 * Memoria.Error. Any exception is stored in Memoria.Error, logged twice, and sends the user to
 * Principal.aspx?m=1.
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
    public partial class DebugImpresoras : System.Web.UI.Page
    {
        /// <summary>
        /// Page_Load resets all four to false on every verified request, and the m query value then
        /// sets at most one of them to true; Editando is never set true here.
        /// </summary>
        public bool Editando;
        public bool CorrectoIns;
        public bool CorrectoMod;
        public bool CorrectoEli;

        protected void Page_Load(object sender, EventArgs e)
        {

            try
            {
                // A missing cookie leaves its variable empty, and the empty string is passed to
                // VerificarSesion as is.
                String Usr = "";
                String Nom = "";
                String Dat = "";
                String remoteIP = "";

                if (Request.Cookies[Parametros.COOKIE_USR] != null)
                    Usr = Request.Cookies[Parametros.COOKIE_USR].Value;
                if (Request.Cookies[Parametros.COOKIE_NOM] != null)
                    Nom = Request.Cookies[Parametros.COOKIE_NOM].Value;
                if (Request.Cookies[Parametros.COOKIE_DAT] != null)
                    Dat = Request.Cookies[Parametros.COOKIE_DAT].Value;
                
                // VerificarSesion gets the client address encrypted by Enigma.Encriptar, while
                // Identidad below receives it in plain form.
                remoteIP = Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);
                // Only the SEGURIDAD_LIBERADA state lets the page go on; any other result
                // redirects to Error.aspx?m=1.
                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    
                    if (Seguridad.VerificarSesion(Usr, Nom, (int)Constantes.TIPOLOGIN.LOGINTER, Dat, remoteIP))
                    {

                        // The cookie values are decrypted and two of them parsed as integers; a
                        // value that does not parse throws into the catch below, which redirects
                        // to Principal.aspx?m=1.
                        Identidad Id = new Identidad(int.Parse(Enigma.Desencriptar(Usr)), Enigma.Desencriptar(Nom), int.Parse(Enigma.Desencriptar(Dat)), Request.ServerVariables["REMOTE_ADDR"]);
                        // Writing the same values back with a new Expires slides the session: each
                        // verified request moves the expiry to what TiempoSesion returns for this
                        // identity.
                        Response.Cookies[Parametros.COOKIE_USR].Value = Usr;
                        Response.Cookies[Parametros.COOKIE_NOM].Value = Nom;
                        Response.Cookies[Parametros.COOKIE_DAT].Value = Dat;

                        Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(Id);
                        Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(Id);
                        Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(Id);
              
                        // A non-numeric gl throws in int.Parse and is ignored, leaving the
                        // language cookie unchanged.
                        if (!string.IsNullOrEmpty(Request.QueryString["gl"]))
                        {
                            try
                            {
                                int Language = int.Parse(Request.QueryString["gl"]);
                                SetLanguage(Language);
                            }
                            catch
                            {
                            }
                        }
                        // Localize still runs when SetLanguage has queued a redirect, because
                        // Redirect with false does not end the request.
                        Localize();

                        Editando = false;
                        CorrectoIns = false;
                        CorrectoMod = false;
                        CorrectoEli = false;
                        ErrorMsg = "";

                        // Codes 1, 2 and 3 set CorrectoEli, CorrectoMod and CorrectoIns, and codes
                        // 5, 6 and 7 clear the same flags and show Memoria.Error. Any other number
                        // changes nothing, and a non-numeric m throws into the catch below.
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
                        // Redirect with false lets the lifecycle continue, so Visible = false
                        // keeps the page body from rendering.
                        Response.Redirect("Principal.aspx?m=3", false);
                        Visible = false;
                    }
                }
                else
                {
                    Response.Redirect("Error.aspx?m=1", false);

                }

            }
            catch (Exception Err)
            {
                // The message is kept in Memoria.Error so the page reached by redirect can show
                // it, as Error's Page_Load does.
                Memoria.Error = Err.Message;

                string method = System.Reflection.MethodBase.GetCurrentMethod().Name;
                // The error goes first to LogGenie, then as an Excepcion record to the database
                // through Logica. A failure of the database write is swallowed, so the redirect
                // below still happens.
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
                Response.Redirect("Principal.aspx?m=1", false);

            }
        }

        

        /// <summary>
        /// Initial code; Localize replaces it with the DefaultLang setting or the language cookie.
        /// </summary>
        public string LangCode = "es-NI";
        /// <summary>
        /// Set from Memoria.Error only for m codes 5, 6 and 7; otherwise empty.
        /// </summary>
        public string ErrorMsg = "";

        /// <summary>
        /// Stores Parametros.GetLanguage(Language) in the language cookie and redirects to the
        /// current URL cut at its first "?", so gl and m are not seen on the next load. Example:
        /// .../DebugImpresoras.aspx?gl=1&amp;m=2 redirects to .../DebugImpresoras.aspx.
        /// </summary>
        public void SetLanguage(int Language)
        {
            HttpCookie langCookie = new HttpCookie(Parametros.COOKIE_LAN);
            langCookie.Value = Parametros.GetLanguage(Language);
            Response.SetCookie(langCookie);

            string returnUrl = HttpContext.Current.Request.Url.ToString();

            if (returnUrl.Contains("?"))
                returnUrl = returnUrl.Substring(0, returnUrl.IndexOf("?"));

            Response.Redirect(returnUrl, false);
        }
        /// <summary>
        /// LangCode first becomes the DefaultLang setting, then the cookie value when the cookie
        /// exists. A missing cookie makes reqCookies null, and its NullReferenceException is caught
        /// so DefaultLang stays. A missing setting throws in ToString, and the outer catch logs it,
        /// leaving LangCode as it was.
        /// </summary>
        public void Localize()
        {
            try
            {
                HttpCookie reqCookies = Request.Cookies[Parametros.COOKIE_LAN];

                LangCode = System.Configuration.ConfigurationManager.AppSettings["DefaultLang"].ToString();

                try
                {
                    LangCode = reqCookies.Value;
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
