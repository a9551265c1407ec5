/*
 * Renders the page only when the management configuration is active and the user's session cookies
 * pass verification; otherwise it redirects to the login or error page. On success, Page_Load
 * rewrites the three session cookies with a new expiry and applies an optional language switch
 * from the "gl" query value. It then resolves the culture code and maps the "m" query value to an
 * error message. SetLanguage stores the chosen language in a cookie and redirects to the same
 * address without its query string, so the next request picks it up in Localize.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Configuration;

using CyteLin.Globals;
using CyteLin.Objects;
using CyteLin.Business;

namespace CyteLin
{
    public class Principal : System.Web.UI.Page
    {
        /// <summary>
        /// Starts as "es-NI" and is replaced by Localize with the configured default or the
        /// language cookie value.
        /// </summary>
        public string LangCode = "es-NI";

        /// <summary>
        /// Stays empty unless the "m" query value is "3" or "1".
        /// </summary>
        public string MensajeError = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            string InfoU = "";
            string InfoN = "";
            string InfoD = "";
            string IP = "";

            //Obteniendo la informacion almacenada en las cookies
            if (Request.Cookies[Parametros.COOKIE_USR] != null) { InfoU = Request.Cookies[Parametros.COOKIE_USR].Value; }
            if (Request.Cookies[Parametros.COOKIE_NOM] != null) { InfoN = Request.Cookies[Parametros.COOKIE_NOM].Value; }
            if (Request.Cookies[Parametros.COOKIE_DAT] != null) { InfoD = Request.Cookies[Parametros.COOKIE_DAT].Value; }

            // The encrypted client address is what VerificarSesion checks, while Identidad below
            // receives the plain address.
            IP = Enigma.Encriptar(Request.ServerVariables["REMOTE_ADDR"]);

            if (Seguridad.CargarConfiguracionManagement() == (int)Constantes.ESTADO_REGISTRO.ACTIVO)
            {
                if (Seguridad.VerificarSesion(InfoU, InfoN, (int)Constantes.TIPOLOGIN.LOGINTER, InfoD, IP))
                {
                    // The user and data cookies must decrypt to integer text, or int.Parse throws
                    // here.
                    Identidad Usr = new Identidad(int.Parse(Enigma.Desencriptar(InfoU)), Enigma.Desencriptar(InfoN), int.Parse(Enigma.Desencriptar(InfoD)), Request.ServerVariables["REMOTE_ADDR"]);

                    // Writing the same values back with a fresh expiry extends the session on
                    // every successful visit.
                    Response.Cookies[Parametros.COOKIE_USR].Value = InfoU;
                    Response.Cookies[Parametros.COOKIE_NOM].Value = InfoN;
                    Response.Cookies[Parametros.COOKIE_DAT].Value = InfoD;

                    Response.Cookies[Parametros.COOKIE_USR].Expires = Seguridad.TiempoSesion(Usr);
                    Response.Cookies[Parametros.COOKIE_NOM].Expires = Seguridad.TiempoSesion(Usr);
                    Response.Cookies[Parametros.COOKIE_DAT].Expires = Seguridad.TiempoSesion(Usr);

                    //Cambiar codigo de lenguaje si parametro es diferente
                    if (!string.IsNullOrEmpty(Request.QueryString["gl"]))
                    {
                        // A non-numeric "gl" makes int.Parse throw, which is swallowed, so the
                        // language stays unchanged. Because SetLanguage redirects with false,
                        // execution still continues to Localize below.
                        try
                        {
                            int lang = int.Parse(Request.QueryString["gl"]);
                            this.SetLanguage(lang);
                        }
                        catch { }
                    }

                    Localize();

                    //Validando los mensajes enviados por parametros
                    if (!string.IsNullOrEmpty((Request.QueryString["m"])))
                    {
                        // "3" yields the localized unauthorized-user text, "1" the text held in
                        // Memoria.Error, and any other value an empty message.
                        if (Request.QueryString["m"].Equals("3")) { MensajeError = L.ERR("LblGENUnauthorizedUser"); }
                        else if (Request.QueryString["m"].Equals("1")) { MensajeError = Memoria.Error; }
                        else { MensajeError = ""; }
                    }
                    else { MensajeError = ""; }
                }
                else
                {
                    // Passing false completes the redirect without aborting the rest of the
                    // request.
                    Response.Redirect("Login.aspx?m=3", false);//Identificacion incorrecta de usuario
                }

            }
            else
            {
                Response.Redirect("Error.aspx?m=1", false);//Pagina temporalmente caida - Configuracion management
            }
        }



        /// <summary>
        /// Configura una nueva cultura
        /// </summary>
        public void SetLanguage(int Language)
        {

            HttpCookie CookieLang = new HttpCookie(Parametros.COOKIE_LAN);
            CookieLang.Value = Parametros.GetLanguage(Language);
            Response.SetCookie(CookieLang);

            string url = HttpContext.Current.Request.Url.ToString();

            // The query string is cut off, so for example "Principal.aspx?gl=2&m=1" becomes
            // "Principal.aspx". This stops the reloaded page from applying the language switch
            // again.
            if (url.Contains("?"))
            { url = url.Substring(0, url.IndexOf("?")); }

            Response.Redirect(url,false);
        }

        public void Localize()
        {
            try
            {
                HttpCookie Hck = Request.Cookies[Parametros.COOKIE_LAN];

                //Asignar cultura inicial del parametro de configuracion
                LangCode = System.Configuration.ConfigurationManager.AppSettings["DefaultLang"].ToString();

                try
                {//Tratar de asignar cultura de cookie
                    // With no language cookie, Hck is null; the resulting exception is swallowed
                    // and the configured default stays.
                    LangCode = Hck.Value;
                }
                catch (Exception)
                { }

            }
            catch (Exception ex)
            {
                #region LOG ERROR

                string nameMethod = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string LogMsg = string.Format(MssgTrace.Trace_Message_Error, nameMethod, ex.ToString());

                // The error is written to the log first, then a database record is attempted.
                LogGenie.ErrorLogSave(ex.Message, (int)CyteLin.Globals.Constantes.PRIORIDAD.CRITICA, LogMsg, System.Diagnostics.TraceEventType.Error);

                try
                {
                    Excepcion Exc = new Excepcion();
                    Exc.EventID = 0;
                    Exc.Priority = (int)Constantes.PRIORIDAD.CRITICA;
                    Exc.Severity = System.Diagnostics.TraceEventType.Error;
                    Exc.Title = ex.Message;
                    Exc.Timestamp = DateTime.Now;
                    Exc.MachineName = Environment.MachineName;
                    Exc.AppDomainName = Environment.UserDomainName;
                    Exc.ProcessID = string.Empty;
                    Exc.ProcessName = Environment.CommandLine;
                    Exc.ThreadName = string.Empty;
                    Exc.Message = ex.ToString();

                    // A failure while saving to the database is swallowed, so Localize does not
                    // throw from its error handling.
                    new Logica().DataBaseLogError(Exc);
                }
                catch
                { }

                #endregion
            }
        }


    }
}
