/*
 * Shows and saves one configuration record, of which only the Captcha switch is changed here.
 * Page_Load validates the session from three encrypted cookies, refreshes their expiry, handles a
 * language switch through SetLanguage and sets LangCode through Localize. It then loads the
 * current record into elemento with Logica.GetConfiguracion and maps the m query value to the
 * Correcto flags and ErrorMsg. When the posted form carries rbCaptcha, it saves a new Config
 * through Logica.PutConfiguracion and redirects back here with m=3 on success or m=7 on failure,
 * keeping p and q, so the next request displays the result. Exceptions are logged to LogGenie and
 * the database before redirecting.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Configuration;
using System.Collections.Specialized;
using CyteLin.Business;
using CyteLin.Objects;
using CyteLin.Globals;

namespace CyteLin
{
    public partial class Configuracion : Page
    {
        #region "Variables"

        /// <summary>
        /// Public display state read by the page markup; reset on every valid request, then set
        /// from the m query value or from the outcome of a save.
        /// </summary>
        public bool Editando = false;
        public string ErrorMsg = "";
        public Boolean CorrectoIns = false;
        public Boolean CorrectoMod = false;
        public Boolean CorrectoEli = false;
        /// <summary>
        /// Placeholder record so the markup has an object to read when Page_Load returns before
        /// GetConfiguracion runs.
        /// </summary>
        public Config elemento = new Config(0, "", "", "", "", true);
        public String LangCode = "es-NI";

        #endregion

        #region "Eventos"

        /// <summary>
        /// All redirects pass false for endResponse, so code after each Response.Redirect call
        /// still executes; the invalid-session branch also sets Visible to false so nothing is
        /// rendered.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                #region Validacion de la sesion

                //Obtenemos los valores de las cookie de sesion" 
                string cIdentificacion = "";
                // Absent cookies leave empty strings, which VerificarSesion receives in place of
                // null values.
                string cNombre = "";
                string cDatos = "";
                string cIp = "";
                if (Request.Cookies[Parametros.COOKIE_USR] != null)
                {
                    cIdentificacion = Request.Cookies[Parametros.COOKIE_USR].Value;
                }

                if (Request.Cookies[Parametros.COOKIE_NOM] != null)
                {
                    cNombre = Request.Cookies[Parametros.COOKIE_NOM].Value;
                }

                if (Request.Cookies[Parametros.COOKIE_DAT] != null)
                {
                    cDatos = Request.Cookies[Parametros.COOKIE_DAT].Value;
                }

                // The client address is encrypted like the cookie values so the session check can
                // compare it with what was stored at login.
                cIp = Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);

                // When security is not in the released state, the session is not checked at all
                // and the user is sent to Error.aspx?m=1.
                if (Seguridad.CargarConfiguracionManagement() == (int)Seguridad.ESTADOS.SEGURIDAD_LIBERADA)
                {
                    //Se verifica si la sesion existe
                    if (Seguridad.VerificarSesion(cIdentificacion, cNombre, 980007, cDatos, cIp))
                    {
                        //Objeto para la identidad del usuario
                        Identidad Usuario = new Identidad(int.Parse(Enigma.Desencriptar(cIdentificacion)), Enigma.Desencriptar(cNombre), int.Parse(Enigma.Desencriptar(cDatos)), Request.ServerVariables["REMOTE_ADDR"]);

                        //Actualizar los datos de las cookies de sesion
                        Response.Cookies[Parametros.COOKIE_USR].Value = cIdentificacion;
                        Response.Cookies[Parametros.COOKIE_NOM].Value = cNombre;
                        Response.Cookies[Parametros.COOKIE_DAT].Value = cDatos;

                        // The three cookies keep their encrypted values but get a new expiry from
                        // TiempoSesion, so each valid request extends the session.
                        Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(Usuario);
                        Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(Usuario);
                        Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(Usuario);

                        //Establecer cookie de sesión para el lenguaje
                        if (!string.IsNullOrEmpty(Request.QueryString["gl"]))
                        {
                            // A non-numeric gl is swallowed and changes nothing. A numeric gl
                            // calls SetLanguage, whose redirect does not end this method, so the
                            // record load and any posted save below still run.
                            try
                            {
                                int Language = int.Parse(Request.QueryString["gl"]);
                                this.SetLanguage(Language);
                            }
                            catch
                            {
                                //Do nothing
                            }
                        }

                        //Obtener el lenguaje actual
                        this.Localize();

                        //Establecer variables por default
                        this.Editando = false;
                        this.CorrectoIns = false;
                        this.CorrectoMod = false;
                        this.CorrectoEli = false;
                        this.ErrorMsg = "";

                        // Loaded before the post is handled, so a plain GET shows the stored
                        // settings; when rbCaptcha is posted, this value is replaced below before
                        // saving.
                        elemento = Logica.GetConfiguracion(Usuario);

                        // Mensajes
                        if (!string.IsNullOrEmpty(Request.QueryString["m"]))
                        {
                            // 1, 2 and 3 set CorrectoEli, CorrectoMod and CorrectoIns. 5, 6 and 7
                            // keep the matching flag false and show Memoria.Error, which the
                            // failure paths below fill before redirecting with m=7. A non-numeric
                            // m throws into the outer catch, which redirects to
                            // Principal.aspx?m=1.
                            if (int.Parse(Request.QueryString["m"]) == 1)
                            {
                                this.CorrectoEli = true;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 2)
                            {
                                this.CorrectoMod = true;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 3)
                            {
                                this.CorrectoIns = true;
                            }

                            if (int.Parse(Request.QueryString["m"]) == 5)
                            {
                                this.CorrectoEli = false;
                                this.ErrorMsg = Memoria.Error;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 6)
                            {
                                this.CorrectoMod = false;
                                this.ErrorMsg = Memoria.Error;
                            }
                            if (int.Parse(Request.QueryString["m"]) == 7)
                            {
                                this.CorrectoIns = false;
                                this.ErrorMsg = Memoria.Error;
                            }
                        }

                        #region Operaciones de la pantalla

                        // Only a request whose form has a non-empty rbCaptcha field is treated as
                        // a save; any other request only displays elemento.
                        NameValueCollection FORM = Request.Form;
                        if (!string.IsNullOrEmpty(FORM["rbCaptcha"]))
                        {
                            try
                            {
                                // Starts negative, and the save's catch forces -1 again, so a save
                                // that throws is read as failure.
                                int iAccess = -1;

                                // A fresh Config replaces the record loaded above, and only
                                // Captcha is assigned before it goes to PutConfiguracion.
                                elemento = new Config();

                                // Only the value 1 turns Captcha on; any other number turns it
                                // off. Non-numeric text makes int.Parse throw into the outer catch
                                // of this block, which redirects with m=7.
                                if (int.Parse(FORM["rbCaptcha"]) == 1)
                                {
                                    elemento.Captcha = true;
                                }
                                else
                                {
                                    elemento.Captcha = false;
                                }

                                try
                                {
                                    // PutConfiguracion's return value decides the outcome: zero or
                                    // more counts as saved, anything negative as failed.
                                    iAccess = Logica.PutConfiguracion(elemento, Usuario);
                                }
                                catch (Exception ex)
                                {
                                    // Asignar memoria
                                    Memoria.Error = ex.Message;
                                    // Generar excepción de log de errores
                                    string sMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                                    // The save failure is logged to LogGenie and then to the
                                    // database. A failure of the database log is swallowed so the
                                    // redirect below still happens.
                                    string Message = string.Format(MssgTrace.Trace_Message_Error, sMethodName, ex);
                                    LogGenie.ErrorLogSave(ex.Message, (int)CategoriesLogErrors.Service, Message, System.Diagnostics.TraceEventType.Error);
                                    try
                                    {
                                        var oExcepcion = new Excepcion();
                                        oExcepcion.EventID = 0;
                                        oExcepcion.Priority = (int)CategoriesLogErrors.Service;
                                        oExcepcion.Severity = System.Diagnostics.TraceEventType.Error;
                                        oExcepcion.Title = ex.Message;
                                        oExcepcion.Timestamp = DateTime.Now;
                                        oExcepcion.MachineName = Environment.MachineName;
                                        oExcepcion.AppDomainName = Environment.UserDomainName;
                                        oExcepcion.ProcessID = string.Empty;
                                        oExcepcion.ProcessName = Environment.CommandLine;
                                        oExcepcion.ThreadName = string.Empty;
                                        oExcepcion.Message = ex.ToString();
                                        new Logica().DataBaseLogError(oExcepcion);
                                    }
                                    catch
                                    {
                                    }
                                    // Asignar resultado final de la operación
                                    iAccess = -1;
                                }

                                // Asignar banderas de dialogo
                                if (iAccess >= 0)
                                {
                                    // CorrectoIns carries the save result here; it is turned into
                                    // m=3 or m=7 for the next request, which turns it back into a
                                    // flag.
                                    this.CorrectoIns = true;
                                }
                                else
                                {
                                    this.CorrectoIns = false;
                                }
                                // Redireccionar a la pantalla correspondiente
                                string sQString = "";
                                if (!string.IsNullOrEmpty(Request.QueryString["p"]))
                                {
                                    // p and q are copied only when p is non-empty, and q is
                                    // appended even if it is absent. Example: a post to
                                    // Configuracion.aspx?p=4&q=9 whose save returns 1 redirects to
                                    // Configuracion.aspx?m=3&p=4&q=9.
                                    sQString = "&p=" + Request.QueryString["p"] + "&q=" + Request.QueryString["q"];
                                }
                                if (this.CorrectoIns == false)
                                {
                                    // Redirecting back to this page means a reload does not post
                                    // the form again; because endResponse is false, the method
                                    // still runs to its end.
                                    Response.Redirect("Configuracion.aspx?m=7" + sQString, false);
                                }
                                else
                                {
                                    Response.Redirect("Configuracion.aspx?m=3" + sQString, false);
                                }                                
                            }
                            catch (Exception ex)
                            {
                                // Asignar bandera de error
                                this.CorrectoIns = false;
                                // Asignar memoria
                                Memoria.Error = ex.Message;
                                // Generar excepción de log de errores
                                string sMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                                // Reached on a parse failure or on any other exception from
                                // building the record or redirecting. Memoria.Error keeps the
                                // message so the m=7 request can show it.
                                string Message = string.Format(MssgTrace.Trace_Message_Error, sMethodName, ex);
                                LogGenie.ErrorLogSave(ex.Message, (int)CategoriesLogErrors.Service, Message, System.Diagnostics.TraceEventType.Error);
                                try
                                {
                                    var oExcepcion = new Excepcion();
                                    oExcepcion.EventID = 0;
                                    oExcepcion.Priority = (int)CategoriesLogErrors.Service;
                                    oExcepcion.Severity = System.Diagnostics.TraceEventType.Error;
                                    oExcepcion.Title = ex.Message;
                                    oExcepcion.Timestamp = DateTime.Now;
                                    oExcepcion.MachineName = Environment.MachineName;
                                    oExcepcion.AppDomainName = Environment.UserDomainName;
                                    oExcepcion.ProcessID = string.Empty;
                                    oExcepcion.ProcessName = Environment.CommandLine;
                                    oExcepcion.ThreadName = string.Empty;
                                    oExcepcion.Message = ex.ToString();
                                    new Logica().DataBaseLogError(oExcepcion);
                                }
                                catch
                                {
                                }
                                // Redireccionar a la pantalla correspondiente
                                string sQString = "";
                                if (!string.IsNullOrEmpty(Request.QueryString["p"]))
                                {
                                    sQString = "&p=" + Request.QueryString["p"] + "&q=" + Request.QueryString["q"];
                                }
                                // Every failure reports m=7, with p and q kept by the same rule as
                                // the success path.
                                Response.Redirect("Configuracion.aspx?m=7" + sQString, false);
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        // Invalid session: redirect to Principal.aspx?m=3 and hide the page so no
                        // markup is produced.
                        Response.Redirect("Principal.aspx?m=3", false);
                        Visible = false;
                    }
                }
                else
                {
                    Response.Redirect("Error.aspx?m=1", false);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Asignar memoria
                Memoria.Error = ex.Message;
                // Generar excepción de log de errores
                string sMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                // Any exception not handled above is logged to LogGenie and the database, and the
                // user is sent to Principal.aspx?m=1; a failing database log does not block that
                // redirect.
                string Message = string.Format(MssgTrace.Trace_Message_Error, sMethodName, ex);
                LogGenie.ErrorLogSave(ex.Message, (int)CategoriesLogErrors.Service, Message, System.Diagnostics.TraceEventType.Error);
                try
                {
                    // The database log entry uses the exception text and process environment
                    // values; EventID is 0 and ProcessID and ThreadName stay empty.
                    var oExcepcion = new Excepcion();
                    oExcepcion.EventID = 0;
                    oExcepcion.Priority = (int)CategoriesLogErrors.Service;
                    oExcepcion.Severity = System.Diagnostics.TraceEventType.Error;
                    oExcepcion.Title = ex.Message;
                    oExcepcion.Timestamp = DateTime.Now;
                    oExcepcion.MachineName = Environment.MachineName;
                    oExcepcion.AppDomainName = Environment.UserDomainName;
                    oExcepcion.ProcessID = string.Empty;
                    oExcepcion.ProcessName = Environment.CommandLine;
                    oExcepcion.ThreadName = string.Empty;
                    oExcepcion.Message = ex.ToString();
                    new Logica().DataBaseLogError(oExcepcion);
                }
                catch
                {
                }
                // Mostrar pagina de error
                Response.Redirect("Principal.aspx?m=1", false);
            }
        }

        #endregion

        #region "Metodos"

        /// <summary>
        /// Saves the code that Parametros.GetLanguage returns for the id in the COOKIE_LAN cookie.
        /// It then redirects to the URL cut at its first '?', so gl, m, p and q are all dropped.
        /// Example: Configuracion.aspx?gl=1&amp;p=4 becomes Configuracion.aspx.
        /// </summary>
        public void SetLanguage(int Language)
        {
            //Crear nueva cookie
            HttpCookie cLanguage = new HttpCookie(Parametros.COOKIE_LAN);
            cLanguage.Value = Parametros.GetLanguage(Language);
            Response.SetCookie(cLanguage);

            // Eliminar parametros de la URL y redirigir
            string sURL = HttpContext.Current.Request.Url.ToString();
            if (sURL.Contains("?"))
            {
                sURL = sURL.Substring(0, sURL.IndexOf("?"));
            }
            Response.Redirect(sURL, false);
        }

        /// <summary>
        /// LangCode first takes the DefaultLang app setting and is then overwritten by the language
        /// cookie if one was sent. No cookie means the inner try throws and the default stays. A
        /// missing DefaultLang throws earlier, is logged, and leaves LangCode unchanged.
        /// </summary>
        public void Localize()
        {
            try
            {
                //Obtenemos el lenguaje actual del usuario
                HttpCookie cLanguage = Request.Cookies[Parametros.COOKIE_LAN];

                //Leemos el lenguaje por defecto del web.config
                this.LangCode = ConfigurationManager.AppSettings["DefaultLang"].ToString();
                try
                {
                    this.LangCode = cLanguage.Value;
                }
                catch (Exception)
                {
                    //Do nothing
                }
            }
            catch (Exception ex)
            {
                // Generar excepción de log de errores
                string sMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string Message = string.Format(MssgTrace.Trace_Message_Error, sMethodName, ex);
                LogGenie.ErrorLogSave(ex.Message, (int)CategoriesLogErrors.Service, Message, System.Diagnostics.TraceEventType.Error);
                try
                {
                    var oExcepcion = new Excepcion();
                    oExcepcion.EventID = 0;
                    oExcepcion.Priority = (int)CategoriesLogErrors.Service;
                    oExcepcion.Severity = System.Diagnostics.TraceEventType.Error;
                    oExcepcion.Title = ex.Message;
                    oExcepcion.Timestamp = DateTime.Now;
                    oExcepcion.MachineName = Environment.MachineName;
                    oExcepcion.AppDomainName = Environment.UserDomainName;
                    oExcepcion.ProcessID = string.Empty;
                    oExcepcion.ProcessName = Environment.CommandLine;
                    oExcepcion.ThreadName = string.Empty;
                    oExcepcion.Message = ex.ToString();
                    new Logica().DataBaseLogError(oExcepcion);
                }
                catch
                {
                }
            }
        }

        #endregion
    }
}
