/*
 * Guards a page behind a cookie-based session and prepares its display state on each load.
 * Page_Load reads three encrypted session cookies, checks the security configuration and then the
 * session, and re-issues the cookies with a fresh expiry. It then applies an optional language
 * switch, sets LangCode through Localize, turns the m query value into result flags or an error
 * text, and fills cbBasesFront with a jqGrid combo string. Any exception on that path is stored in
 * Memoria.Error, logged to the trace log and to the database, and answered with a redirect to
 * Principal.aspx?m=1.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CyteLin.Business;
using CyteLin.Objects;
using CyteLin.Globals;
using System.Resources;



namespace CyteLin
{
    public class Entidades : System.Web.UI.Page
    {
        /// <summary>
        /// Set to false on every verified load.
        /// </summary>
        public bool Editando;
        /// <summary>
        /// Starts as es-NI; Localize replaces it with the DefaultLang setting and then the language
        /// cookie, so this value only survives if reading DefaultLang throws.
        /// </summary>
        public string LangCode = "es-NI";
        /// <summary>
        /// Empty unless m is 5, 6 or 7, in which case it takes whatever text Memoria.Error holds at
        /// that moment.
        /// </summary>
        public string ErrorMsg = "";

        /// <summary>
        /// Result flags driven by the m query value: 1 sets CorrectoEli, 2 CorrectoMod, 3
        /// CorrectoIns; all three are reset to false on each verified load.
        /// </summary>
        public bool CorrectoIns;
        public bool CorrectoMod;
        public bool CorrectoEli;

        /// <summary>
        /// jqGrid combo text; stays empty when the session check fails or an exception is thrown
        /// before it is built.
        /// </summary>
        public String cbBasesFront = "";

        #region Funciones
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Missing cookies leave these as empty strings, which are passed unchanged to
                // VerificarSesion.
                String usr = "";
                String nom = "";
                String dat = "";
                String ipmaquina = "";
                if (Request.Cookies[Parametros.COOKIE_USR] != null)
                {
                    usr = Request.Cookies[Parametros.COOKIE_USR].Value;
                }
                if (Request.Cookies[Parametros.COOKIE_NOM] != null)
                {
                    nom = Request.Cookies[Parametros.COOKIE_NOM].Value;
                }
                if (Request.Cookies[Parametros.COOKIE_DAT] != null)
                {
                    dat = Request.Cookies[Parametros.COOKIE_DAT].Value;
                }
                // The client address is encrypted for the session check, while Identidad below
                // receives it unencrypted.
                ipmaquina = Globals.Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);

                // Only the SEGURIDAD_LIBERADA state lets the page proceed; any other state sends
                // the user to Error.aspx?m=1.
                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    // The session must match the cookie values, the LOGINTER login type and the
                    // encrypted address; otherwise the user goes to Principal.aspx?m=3.
                    if (Seguridad.VerificarSesion(usr, nom, (int)Constantes.TIPOLOGIN.LOGINTER, dat, ipmaquina))
                    {
                        // A decrypted cookie that is not numeric makes int.Parse throw, which
                        // leads to the logging catch and Principal.aspx?m=1.
                        Identidad identidad = new Identidad(int.Parse(Globals.Enigma.Desencriptar(usr)), Globals.Enigma.Desencriptar(nom), int.Parse(Globals.Enigma.Desencriptar(dat)), Request.ServerVariables["REMOTE_ADDR"]);
                        // The cookies go back with their encrypted values unchanged and an expiry
                        // recomputed from Seguridad.TiempoSesion for this identity, on every
                        // verified request.
                        Response.Cookies[Parametros.COOKIE_USR].Value = usr;
                        Response.Cookies[Parametros.COOKIE_NOM].Value = nom;
                        Response.Cookies[Parametros.COOKIE_DAT].Value = dat;
                        Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(identidad);
                        Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(identidad);
                        Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(identidad);

                        //Lenguaje
                        if (!string.IsNullOrEmpty(Request.QueryString["gl"]))
                        {
                            // A non-numeric gl makes int.Parse throw; the empty catch swallows
                            // that and any failure inside SetLanguage, so the load continues
                            // without a language change.
                            try
                            {
                                int Language = int.Parse(Request.QueryString["gl"]);
                                SetLanguage(Language);
                            }
                            catch
                            {

                            }
                        }

                        // Runs even after SetLanguage, because its redirect does not end the
                        // request.
                        Localize();

                        Editando = false;

                        //Mostrar mensajes de exito en accion
                        CorrectoIns = false;
                        CorrectoMod = false;
                        CorrectoEli = false;
                        ErrorMsg = "";
                        // At most one comparison can match; m=4 or any other number leaves all
                        // flags false and ErrorMsg empty, while a non-numeric m throws from
                        // int.Parse and ends in the outer catch.
                        if (!string.IsNullOrEmpty(Request.QueryString["m"]))
                        {
                            if (int.Parse(Request.QueryString["m"]) == 1)
                            {
                                CorrectoEli = true;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 2)
                            {
                                CorrectoMod = true;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 3)
                            {
                                CorrectoIns = true;
                            }

                            // Values 5 to 7 report a failed delete, update or insert using the
                            // text in Memoria.Error, such as one written by this method's catch
                            // block.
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

                        // Built only after a verified session, from the data table that
                        // HTMLSelects returns.
                        cbBasesFront = Globals.jqGridGenie.DataTableToJQGridCombo(HTMLSelects.Get_BasesFrontCombo_JQ());

                    }
                    else
                    {
                        // Redirect with false does not end the request, so Visible=false stops the
                        // page's controls from rendering along with the redirect.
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
                // Kept in Memoria.Error so that code reading it, such as the m=5 to 7 branches,
                // can show the message.
                Memoria.Error = ex.Message;

                //Razón por la cual la aplicación se ha detenido o se ha cerrado
                String MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                String TraceMessageError = String.Format(MssgTrace.Trace_Message_Error,MetodoError,ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, TraceMessageError, System.Diagnostics.TraceEventType.Error);

                // Database logging comes after the trace log, and its failure is swallowed so the
                // redirect below still happens.
                try
                {
                    Globals.Excepcion DataBaseLog = new Globals.Excepcion();
                    DataBaseLog.EventID = 0;
                    DataBaseLog.Priority = Priority.Error;
                    DataBaseLog.Severity = System.Diagnostics.TraceEventType.Error;
                    DataBaseLog.Title = ex.Message;
                    DataBaseLog.Timestamp = DateTime.Now;
                    DataBaseLog.MachineName = System.Environment.MachineName;
                    DataBaseLog.AppDomainName = System.Environment.UserDomainName;
                    DataBaseLog.ProcessID = String.Empty;
                    DataBaseLog.ProcessName = System.Environment.CommandLine;
                    DataBaseLog.ThreadName = String.Empty;
                    DataBaseLog.Message = ex.ToString();
                    new Logica().DataBaseLogError(DataBaseLog);
                }
                catch
                {
                }

                // Reached for any failure in the path, including non-numeric decrypted cookies, a
                // non-numeric m or an error while building the combo.
                Response.Redirect("Principal.aspx?m=1", false);
            }
        }

        /// <summary>
        /// Saves the language name from Parametros.GetLanguage in the language cookie and redirects
        /// to the current URL without its query string, so gl is not applied again; for example
        /// Entidades.aspx?gl=2&amp;m=3 becomes Entidades.aspx and the m message is dropped.
        /// </summary>
        public void SetLanguage(int Language)
        {
            HttpCookie cookie = new HttpCookie(Parametros.COOKIE_LAN)
            {
                Value = Parametros.GetLanguage(Language)
            };

            Response.SetCookie(cookie);
            string url = HttpContext.Current.Request.Url.ToString();

            if (url.Contains("?"))
            {
                url = url.Substring(0, url.IndexOf("?"));
            }

            // Passing false keeps this request running, so Page_Load continues after this call
            // returns.
            Response.Redirect(url, false);
        }

        /// <summary>
        /// Chooses LangCode in two steps: the DefaultLang app setting first, then the language
        /// cookie if one was sent.
        /// </summary>
        public void Localize()
        {
            var cookie = Request.Cookies[Parametros.COOKIE_LAN];

            try
            {
                // If DefaultLang is missing, ToString on null throws, the outer catch logs it and
                // LangCode keeps its earlier value.
                LangCode = System.Configuration.ConfigurationManager.AppSettings["DefaultLang"].ToString();

                try
                {
                    // With no language cookie, cookie is null and the exception is swallowed here,
                    // leaving the DefaultLang value in place.
                    LangCode = cookie.Value;
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                //Razón por la cual la aplicación se ha detenido o se ha cerrado
                String MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                String TraceMessageError = String.Format(MssgTrace.Trace_Message_Error, MetodoError, ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, TraceMessageError, System.Diagnostics.TraceEventType.Error);

                // As in Page_Load, a failure to log to the database is ignored; Localize never
                // redirects or rethrows.
                try
                {
                    Globals.Excepcion DataBaseLog = new Globals.Excepcion();
                    DataBaseLog.EventID = 0;
                    DataBaseLog.Priority = Priority.Error;
                    DataBaseLog.Severity = System.Diagnostics.TraceEventType.Error;
                    DataBaseLog.Title = ex.Message;
                    DataBaseLog.Timestamp = DateTime.Now;
                    DataBaseLog.MachineName = System.Environment.MachineName;
                    DataBaseLog.AppDomainName = System.Environment.UserDomainName;
                    DataBaseLog.ProcessID = String.Empty;
                    DataBaseLog.ProcessName = System.Environment.CommandLine;
                    DataBaseLog.ThreadName = String.Empty;
                    DataBaseLog.Message = ex.ToString();
                    new Logica().DataBaseLogError(DataBaseLog);
                }
                catch
                {
                }
            }
        }
        #endregion
    }
}
