/*
 * Master page with no session check. Page_Load sets the language code through Localize and makes
 * sure COOKIE_MOD holds an integer, resetting it to "0" for a year otherwise. FechaHotelera and
 * HayOpcionesUsr keep their initial values, since nothing here sets them.
 */
using System;
using System.Configuration;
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
    public partial class ModelDMZ : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Replaced by Localize with the DefaultLang setting or the language cookie value.
        /// </summary>
        public string LangCodeMaster = "es-NI";
        public DateTime FechaHotelera = new DateTime(2000, 1, 1);
        public bool HayOpcionesUsr = false;

        protected ContentPlaceHolder cpHeader;
        protected HtmlForm form1;
        protected ContentPlaceHolder cpPrincipal;

        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load, so the language code follows the current cookie.
            Localize();
             
            try
            {
                // The parse only checks the cookie; a missing or non-integer value is replaced by
                // "0" with an expiry one year from now.
                int Temp = int.Parse(Request.Cookies[Parametros.COOKIE_MOD].Value);
            }
            catch
            {
                Response.Cookies[Parametros.COOKIE_MOD].Value = "0";
                Response.Cookies[Parametros.COOKIE_MOD].Expires = DateTime.Now.AddYears(1);
            }
        }

        
        /// <summary>
        /// DefaultLang comes first, then the cookie value if present. A null cookie's exception is
        /// swallowed, and a missing setting is logged to LogGenie and to the database through
        /// Logica.
        /// </summary>
        public void Localize()
        {
            try
            {
                HttpCookie reqCookies = Request.Cookies[Parametros.COOKIE_LAN];

                LangCodeMaster = System.Configuration.ConfigurationManager.AppSettings["DefaultLang"].ToString();

                try
                {
                    LangCodeMaster = reqCookies.Value;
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
