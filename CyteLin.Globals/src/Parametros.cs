using System.Configuration;

namespace CyteLin.Globals
{
    /// <summary>
    /// Estado compartido del proceso.
    /// </summary>
    public static class Memoria
    {
        /// <summary>Texto del ultimo error, que muestran las paginas de error.</summary>
        public static string Error = "";
        /// <summary>Uso de captcha en el acceso, segun la configuracion guardada.</summary>
        public static bool CAPTCHA;
    }

    public static class Parametros
    {
        public const string COOKIE_USR = "CyteLinUsr";
        public const string COOKIE_NOM = "CyteLinNom";
        public const string COOKIE_DAT = "CyteLinDat";
        public const string COOKIE_LAN = "CyteLinLan";
        public const string COOKIE_MOD = "CyteLinMod";

        /// <summary>
        /// Codigo de idioma: 1 espanol, 2 ingles; otro numero da el idioma por defecto (DefaultLang).
        /// </summary>
        public static string GetLanguage(int Language)
        {
            switch (Language)
            {
                case 1: return "es-NI";
                case 2: return "en-US";
                default: return ConfigurationManager.AppSettings["DefaultLang"];
            }
        }
    }

    public class Constantes
    {
        public enum ESTADO_REGISTRO { ACTIVO = 1 }
        public enum TIPOLOGIN { LOGINTER = 1 }
        public enum PRIORIDAD { CRITICA = 4 }
    }

    /// <summary>Codigos de opcion de los catalogos (los que verifica el permiso y anota el log).</summary>
    public enum CatalogCodes { Empresa = 940001 }

    public enum CategoriesLogErrors { Service = 2 }

    public enum TraceLogPriority { Exception = 3 }

    public enum LogEvents { AppErrors = 1 }

    public static class Priority
    {
        public const int Error = 16;
    }

    public static class MssgTrace
    {
        /// <summary>{0} metodo, {1} excepcion</summary>
        public const string Trace_Message_Error = "Error en el metodo {0}: {1}";
        /// <summary>{0} hora, {1} modulo, {2} tipo, {3} metodo, {4} texto</summary>
        public const string Trace_Message = "{0:yyyy-MM-dd HH:mm:ss.fff} | {1} | {2} | {3} | {4}";
        public const string Trace_First_Line = "--------------------------------------------------------------------------------";
    }
}
