/*
 * Shows the error page without any session check. A gl query value becomes a language cookie and a
 * redirect, and Localize picks the language code. ErrorMsg takes the text that other pages' catch
 * blocks stored in Memoria.Error. Unlike those pages, this Page_Load has no catch of its own.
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
    public partial class Error : System.Web.UI.Page
    {
        public bool Editando;
        public bool CorrectoIns;
        public bool CorrectoMod;
        public bool CorrectoEli;

        protected void Page_Load(object sender, EventArgs e)
        {
            String Key = Enigma.Encriptar("0");
            
            // A non-numeric gl throws in int.Parse and is ignored; otherwise SetLanguage sets the
            // cookie and queues a redirect to the URL without its query.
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
            Localize();

            CorrectoIns = false;
            // ErrorMsg is read from Memoria.Error on every load, whatever the m value in the
            // query.
            ErrorMsg = Memoria.Error;
        }

        public string LangCode = "es-NI";
        public string ErrorMsg = "";

        /// <summary>
        /// Example: Error.aspx?m=1&amp;gl=2 stores the chosen language and redirects to Error.aspx,
        /// dropping m with the rest of the query.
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
        /// DefaultLang comes first, then the cookie value if the cookie exists. A null cookie's
        /// exception is swallowed, and a missing setting is logged by the outer catch.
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
