/*
 * Looks up localized strings in the application's global resource files, with one pair of static
 * methods per resource class. In each pair, one overload uses the current UI culture and the other
 * takes an explicit culture name. Both return the resource text or, when the lookup fails for any
 * reason, the key wrapped in square brackets, such as [lblNombre] for a missing label. ERR also
 * reduces long error text to a single key before the lookup.
 */
using System;
using System.Linq;
using System.Web;
using System.Globalization;
using CyteLin.Globals;

namespace CyteLin
{
    public class L
    {
        #region Constantes

        /// <summary>
        /// Resource class names; the lookup methods below pass the same names as string literals
        /// rather than these constants.
        /// </summary>
        public const string GLOBAL_ERR_RESX = "GlobalErr";
        public const string GLOBAL_LBL_RESX = "GlobalLbl";
        public const string GLOBAL_MSG_RESX = "GlobalMsg";
        public const string GLOBAL_TIT_RESX = "GlobalTit";
        public const string GLOBAL_REP_RESX = "GlobalRep";
        public const string GLOBAL_LFA_RESX = "FoliosAbiertos";
        public const string GLOBAL_GEN_RESX = "ParametrosGenerales";

        #endregion

        #region Errores

        /// <summary>
        /// Text containing a space and either ERR or MESS is treated as a full error message and
        /// cut down to its first word, which is then looked up as the key.
        /// </summary>
        public static String ERR(String Key)
        {
            try
            {
                // Filtrar por caso de error superior a 1 caracter
                if (Key.Contains(" "))
                {
                    if (Key.Contains("ERR") || Key.Contains("MESS"))
                    {
                        try
                        {
                            // The text is cleaned by CrazyGenie.JSONPurifier, literal backslash-r
                            // and backslash-n sequences become spaces, and the first
                            // space-separated word becomes the key. Example: cleaned text
                            // ERR_SAVE\r\nduplicate yields the key ERR_SAVE. If this step throws,
                            // the original Key is kept.
                            Key = CrazyGenie.JSONPurifier(Key).Replace("\\r", " ").Replace("\\n", " ").Split(' ')[0];
                        }
                        catch { }
                    }
                }
                // A missing key returns null, and ToString on it throws into the catch, which
                // brackets the possibly shortened key. A null Key fails at Contains and yields [].
                return HttpContext.GetGlobalResourceObject("GlobalErr", Key).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        /// <summary>
        /// An invalid LangCode makes new CultureInfo throw, so the bracketed key is returned rather
        /// than text from another culture.
        /// </summary>
        public static String ERR(String Key, String LangCode)
        {
            try
            {
                // Filtrar por caso de error superior a 1 caracter
                if (Key.Contains(" "))
                {
                    if (Key.Contains("ERR") || Key.Contains("MESS"))
                    {
                        try
                        {
                            Key = CrazyGenie.JSONPurifier(Key).Replace("\\r", " ").Replace("\\n", " ").Split(' ')[0];
                        }
                        catch { }
                    }
                }
                return HttpContext.GetGlobalResourceObject("GlobalErr", Key, new CultureInfo(LangCode)).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        #endregion

        #region Labels

        /// <summary>
        /// Same bracketed-key fallback as the other helpers, for the GlobalLbl resource class.
        /// </summary>
        public static String LBL(String Key)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("GlobalLbl", Key).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        /// <summary>
        /// A culture name that CultureInfo rejects ends in the bracketed key, just like a missing
        /// entry.
        /// </summary>
        public static String LBL(String Key, String LangCode)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("GlobalLbl", Key, new CultureInfo(LangCode)).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        #endregion

        #region Mensajes

        public static String MSG(String Key)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("GlobalMsg", Key).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        public static String MSG(String Key, String LangCode)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("GlobalMsg", Key, new CultureInfo(LangCode)).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        #endregion

        #region Títulos

        public static String TIT(String Key)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("GlobalTit", Key).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        public static String TIT(String Key, String LangCode)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("GlobalTit", Key, new CultureInfo(LangCode)).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        #endregion

        #region Reportes

        public static String REP(String Key)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("GlobalRep", Key).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        public static String REP(String Key, String LangCode)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("GlobalRep", Key, new CultureInfo(LangCode)).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        #endregion

        #region Personalizadas

        /// <summary>
        /// Uses the FoliosAbiertos resource class; failures return the key in brackets.
        /// </summary>
        public static string LFA(String Key)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("FoliosAbiertos", Key).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        public static string LFA(String Key, String LangCode)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("FoliosAbiertos", Key, new CultureInfo(LangCode)).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        /// <summary>
        /// Uses the ParametrosGenerales resource class; failures return the key in brackets.
        /// </summary>
        public static string GEN(String Key)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("ParametrosGenerales", Key).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }

        public static string GEN(String Key, String LangCode)
        {
            try
            {
                return HttpContext.GetGlobalResourceObject("ParametrosGenerales", Key, new CultureInfo(LangCode)).ToString();
            }
            catch
            {
                return "[" + Key + "]";
            }
        }
        
        #endregion
    }
}
