/*
 * Protects a page with a cookie-based session and sets the state its display depends on. Page_Load
 * reads three encrypted cookies, requires the security configuration to be released and the
 * session to verify, then re-sends the cookies with a new expiry. After that it handles an
 * optional gl language switch, resolves LangCode through Localize and maps the m query value onto
 * result flags or an error message. Any exception on that path ends in a catch that stores the
 * message in Memoria.Error, writes trace and database logs and redirects to Principal.aspx?m=1.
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
    public class Monedas : System.Web.UI.Page
    {
        /// <summary>
        /// Reset to false on every verified load.
        /// </summary>
        public bool Editando;
        /// <summary>
        /// Initial value; Localize overwrites it with DefaultLang and then the language cookie, so
        /// es-NI only remains if reading DefaultLang fails.
        /// </summary>
        public string LangCode = "es-NI";
        /// <summary>
        /// Filled from Memoria.Error only for m values 5, 6 and 7; otherwise empty.
        /// </summary>
        public string ErrorMsg = "";

        /// <summary>
        /// Success flags read from m: 1 sets CorrectoEli, 2 CorrectoMod and 3 CorrectoIns; each
        /// verified load clears all three first.
        /// </summary>
        public bool CorrectoIns;
        public bool CorrectoMod;
        public bool CorrectoEli;

        #region Funciones
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Absent cookies leave empty strings, which still go to VerificarSesion as they
                // are.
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
                // Only the session check receives the encrypted address; Identidad is built with
                // the plain REMOTE_ADDR.
                ipmaquina = Globals.Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);

                // Any state other than SEGURIDAD_LIBERADA redirects to Error.aspx?m=1 without
                // checking the session.
                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    // The login type is passed as the literal 980001; a failed check sends the
                    // user to Principal.aspx?m=3.
                    if (Seguridad.VerificarSesion(usr, nom, 980001, dat, ipmaquina))
                    {
                        // int.Parse throws if a decrypted cookie is not numeric. The catch below
                        // then logs it and redirects to Principal.aspx?m=1.
                        Identidad identidad = new Identidad(int.Parse(Globals.Enigma.Desencriptar(usr)), Globals.Enigma.Desencriptar(nom), int.Parse(Globals.Enigma.Desencriptar(dat)), Request.ServerVariables["REMOTE_ADDR"]);
                        // Each verified request writes the same encrypted values back with an
                        // expiry taken from Seguridad.TiempoSesion for the current identity.
                        Response.Cookies[Parametros.COOKIE_USR].Value = usr;
                        Response.Cookies[Parametros.COOKIE_NOM].Value = nom;
                        Response.Cookies[Parametros.COOKIE_DAT].Value = dat;
                        Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(identidad);
                        Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(identidad);
                        Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(identidad);

                        //Lenguaje
                        if (!string.IsNullOrEmpty(Request.QueryString["gl"]))
                        {
                            // The empty catch absorbs both a non-numeric gl and any exception from
                            // SetLanguage, leaving the language unchanged.
                            try
                            {
                                int Language = int.Parse(Request.QueryString["gl"]);
                                SetLanguage(Language);
                            }
                            catch
                            {

                            }
                        }

                        // Still runs after SetLanguage, since that redirect lets the request
                        // continue.
                        Localize();

                        Editando = false;

                        //Mostrar mensajes de exito en accion
                        CorrectoIns = false;
                        CorrectoMod = false;
                        CorrectoEli = false;
                        ErrorMsg = "";
                        // Only one comparison can be true; numbers outside 1 to 3 and 5 to 7
                        // change nothing, and non-numeric text makes int.Parse throw into the
                        // outer catch.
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

                            // Values 5, 6 and 7 mark a failed delete, update or insert and show
                            // the text currently in Memoria.Error, such as one set by the catch
                            // below.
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
                        // Because Redirect is called with false, Visible=false prevents the page
                        // content from being rendered while the redirect is sent.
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
                // Stored so later loads that receive m=5, 6 or 7 can display it.
                Memoria.Error = ex.Message;

                //Razón por la cual la aplicación se ha detenido o se ha cerrado
                String MetodoError = System.Reflection.MethodBase.GetCurrentMethod().Name;
                String TraceMessageError = String.Format(MssgTrace.Trace_Message_Error,MetodoError,ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, TraceMessageError, System.Diagnostics.TraceEventType.Error);

                // The database log is a second, optional record; if it throws, the trace log entry
                // already exists and the redirect still runs.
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

                // Single exit for every failure in Page_Load, such as a non-numeric decrypted
                // cookie or m value.
                Response.Redirect("Principal.aspx?m=1", false);
            }
        }

        /// <summary>
        /// Writes the language cookie from Parametros.GetLanguage and redirects to the same URL cut
        /// at the first '?', so for Monedas.aspx?gl=1&amp;m=2 the target is Monedas.aspx and both
        /// gl and m are dropped.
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

            // false means the current request is not ended, so control returns to Page_Load.
            Response.Redirect(url, false);
        }

        /// <summary>
        /// LangCode comes first from the DefaultLang app setting and then from the language cookie
        /// when the browser sent one.
        /// </summary>
        public void Localize()
        {
            var cookie = Request.Cookies[Parametros.COOKIE_LAN];

            try
            {
                // A missing DefaultLang setting makes ToString throw on null; the outer catch logs
                // it and LangCode keeps its previous value.
                LangCode = System.Configuration.ConfigurationManager.AppSettings["DefaultLang"].ToString();

                try
                {
                    // A null cookie throws here and the empty catch keeps the DefaultLang value.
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

                // Database logging failures are swallowed, so Localize never rethrows or
                // redirects.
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
