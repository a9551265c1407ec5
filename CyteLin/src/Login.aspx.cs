/*
 * Page_Load first applies an optional language change from gl, then reads the configuration state.
 * In the expected state it fills Juegos and, on postback, authenticates the user against the
 * chosen database. A success writes three Enigma-encrypted cookies (operator id, name, database
 * id) with one shared expiry and redirects to Principal.aspx. Any exception is logged to the error
 * file, then to the database if that works, and the request goes to Error.aspx?m=1. The redirects
 * here pass false, so the page lifecycle goes on after them.
 */
using System;
using System.Web;
using System.Web.UI;
using CyteLin.Globals;
using CyteLin.Objects;
using CyteLin.Business;

namespace CyteLin
{
    /// <summary>
    /// Login page: the entity and database lists, user and password. A right login writes the
    /// session cookies and goes on to Principal.aspx; a wrong one, or m=3, shows the
    /// unauthorized-user message.
    /// </summary>
    public class Login : System.Web.UI.Page
    {
        public string ErrorMsg = "";
        public string Juegos = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // A gl value that is not a number is ignored by the empty catch.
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

                // Any other configuration state sends the request to Error.aspx?m=1.
                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    Juegos = HTMLSelects.JuegosDatos();

                    if ("3".Equals(Request.QueryString["m"]))
                    {
                        ErrorMsg = L.ERR("LblGENUnauthorizedUser");
                    }

                    if (IsPostBack)
                    {
                        string Usuario = Request.Form["txtUsuario"];
                        int IdDatos = 0;
                        // A missing or non-numeric cbDatos leaves IdDatos at 0.
                        int.TryParse(Request.Form["cbDatos"], out IdDatos);

                        int IdOperador = Autenticar(Usuario, Request.Form["txtPassword"], IdDatos);

                        if (IdOperador > 0)
                        {
                            Identidad Usr = new Identidad(IdOperador, Usuario, IdDatos, Request.ServerVariables["REMOTE_ADDR"]);

                            // Each cookie value is encrypted with a fresh IV and signed, so a
                            // changed value fails Enigma.Desencriptar.
                            Response.Cookies[Parametros.COOKIE_USR].Value = Enigma.Encriptar(IdOperador.ToString());
                            Response.Cookies[Parametros.COOKIE_NOM].Value = Enigma.Encriptar(Usuario);
                            Response.Cookies[Parametros.COOKIE_DAT].Value = Enigma.Encriptar(IdDatos.ToString());
                            Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(Usr);
                            Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(Usr);
                            Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(Usr);

                            // With false there is no ThreadAbortException; the request still
                            // finishes the page lifecycle.
                            Response.Redirect("Principal.aspx", false);
                        }
                        else
                        {
                            ErrorMsg = L.ERR("LblGENUnauthorizedUser");
                        }
                    }
                }
                else
                {
                    Response.Redirect("Error.aspx?m=1", false);
                }
            }
            catch (Exception ex)
            {
                // Memoria.Error is static, so it holds the message of the last error from any
                // request.
                Memoria.Error = ex.Message;

                string method = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string MensajeError = string.Format(MssgTrace.Trace_Message_Error, method, ex.ToString());
                // The file log is written first, and LogGenie catches its own write errors. The
                // database log is wrapped in its own try so that a failure there does not stop the
                // redirect.
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, MensajeError, System.Diagnostics.TraceEventType.Error);

                try
                {
                    Excepcion XLog = new Excepcion();
                    XLog.EventID = 0;
                    XLog.Priority = Priority.Error;
                    XLog.Severity = System.Diagnostics.TraceEventType.Error;
                    XLog.Title = ex.Message;
                    XLog.Timestamp = DateTime.Now;
                    XLog.MachineName = System.Environment.MachineName;
                    XLog.AppDomainName = System.Environment.UserDomainName;
                    XLog.ProcessID = string.Empty;
                    XLog.ProcessName = System.Environment.CommandLine;
                    XLog.ThreadName = string.Empty;
                    XLog.Message = ex.ToString();

                    new Logica().DataBaseLogError(XLog);
                }
                catch { }

                Response.Redirect("Error.aspx?m=1", false);
            }
        }

        /// <summary>
        /// The operator's id when user and password are right and the operator may use the
        /// database IdDatos; otherwise 0.
        /// </summary>
        public static int Autenticar(string Usuario, string Pass, int IdDatos)
        {
            // the operator of that name whose password this is (names may repeat)
            int IdOperador = CyteLin.Data.Seguridad.IdOperador(Usuario, Pass);
            // The database check runs only once the name and password have matched an operator.
            return IdOperador > 0 && Seguridad.AutorizarAccesoDatos(IdOperador, IdDatos) ? IdOperador : 0;
        }

        /// <summary>
        /// Stores the chosen culture code in the language cookie, then redirects to the same URL
        /// without its query string, so gl does not trigger the change again.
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
    }
}
