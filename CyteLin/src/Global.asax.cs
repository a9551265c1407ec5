/*
 * Registers page routes at start-up. Before each request, it sets the thread's UI and formatting
 * cultures from the language cookie, or from the DefaultLang setting when the cookie is missing or
 * invalid.
 */
using System;
using System.Configuration;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Routing;

namespace CyteLin
{
	public class Global: System.Web.HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
            RegisterRoutes(RouteTable.Routes);
           
		}

		protected void Session_Start(object sender, EventArgs e)
		{
		}

		protected void Application_BeginRequest(object sender, EventArgs e)
		{
            // reqCookies is null when no language cookie was sent. The exception this causes
            // below, like an unknown culture name, is swallowed, so LangCode stays at DefaultLang.
            HttpCookie reqCookies = Request.Cookies[CyteLin.Globals.Parametros.COOKIE_LAN];

            string LangCode = System.Configuration.ConfigurationManager.AppSettings["DefaultLang"].ToString();

            try
            {
                // GetCultureInfo rejects a value that names no culture and normalises the name,
                // e.g. "es-ni" becomes "es-NI".
                LangCode = System.Globalization.CultureInfo.GetCultureInfo(reqCookies.Value).Name;
            }
            catch (Exception)
            {
            }

            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(LangCode);
            // CreateSpecificCulture turns a neutral code such as "es" into a specific culture
            // (es-ES) for number and date formatting.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(LangCode);
		}

		protected void Application_AuthenticateRequest(object sender, EventArgs e)
		{

		}

		protected void Application_Error(object sender, EventArgs e)
		{

		}

		protected void Session_End(object sender, EventArgs e)
		{
		}

		protected void Application_End(object sender, EventArgs e)
		{

		}

        public static void RegisterRoutes(RouteCollection routes)
        {
            // The URLs Empresas, Companies and Entreprises all serve ~/Empresas.aspx, each
            // registered with an empty route name.
            routes.MapPageRoute("", "Empresas", "~/Empresas.aspx");
            routes.MapPageRoute("", "Companies", "~/Empresas.aspx");
            routes.MapPageRoute("", "Entreprises", "~/Empresas.aspx");
        }
	}
}
