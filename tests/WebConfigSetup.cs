using System;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace CyteLin.Tests
{
    internal static class WebConfigSetup
    {
        /// <summary>
        /// Once System.Web is used, Mono reads appSettings through the web configuration, which
        /// outside a web server has none of App.config's settings: load System.Web first, then put
        /// App.config's settings back.
        /// </summary>
        [ModuleInitializer]
        internal static void Iniciar()
        {
            var propias = ConfigurationManager.AppSettings;
            string[] claves = propias.AllKeys;
            string[] valores = Array.ConvertAll(claves, k => propias[k]);
            System.Web.HttpUtility.HtmlEncode("");
            for (int i = 0; i < claves.Length; i++)
                ConfigurationManager.AppSettings.Set(claves[i], valores[i]);
        }
    }
}
