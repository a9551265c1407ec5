using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace CyteLin.Globals
{
    /// <summary>
    /// Datos de un error que se guarda en el log.
    /// </summary>
    public class Excepcion
    {
        public int EventID { get; set; }
        public int Priority { get; set; }
        public TraceEventType Severity { get; set; }
        public string Title { get; set; }
        public DateTime Timestamp { get; set; }
        public string MachineName { get; set; }
        public string AppDomainName { get; set; }
        public string ProcessID { get; set; }
        public string ProcessName { get; set; }
        public string ThreadName { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Escritura del log de errores (setting log_error) y del archivo de traza.
    /// Nunca lanza: se llama desde bloques catch.
    /// </summary>
    public static class LogGenie
    {
        public enum LOG_FROM { BUSINESS = 3 }

        private static readonly object Candado = new object();

        private static void Agregar(string Ruta, string Texto)
        {
            try
            {
                lock (Candado)
                    File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Ruta), Texto + Environment.NewLine);
            }
            catch { }
        }

        public static void ErrorLogSave(string Message, int Priority, string Trace, TraceEventType Severity)
        {
            Agregar(ConfigurationManager.AppSettings["log_error"],
                string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] Prioridad {2}: {3}{4}{5}", DateTime.Now, Severity, Priority, Message, Environment.NewLine, Trace));
        }

        public static void ErrorLogSave(Excepcion Error)
        {
            Agregar(ConfigurationManager.AppSettings["log_error"],
                string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] Prioridad {2}: {3}{4}{5}", Error.Timestamp, Error.Severity, Error.Priority, Error.Title, Environment.NewLine, ObjectGenie.ObjectToString(Error)));
        }

        public static void LogIntoFile(string Text, string Path, bool Enabled)
        {
            if (Enabled)
                Agregar(Path, Text);
        }
    }

    public static class ObjectGenie
    {
        /// <summary>Las propiedades publicas del objeto como "nombre=valor", separadas por coma.</summary>
        public static string ObjectToString(object Objeto)
        {
            if (Objeto == null)
                return "";
            return string.Join(", ", Objeto.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + p.GetValue(Objeto, null)));
        }
    }

    public static class CrazyGenie
    {
        /// <summary>
        /// Quita las comillas, llaves y el nombre de propiedad JSON de un texto de error,
        /// para que su primera palabra sea la clave.
        /// </summary>
        public static string JSONPurifier(string Texto)
        {
            string limpio = Texto.Replace("\\\"", "").Replace("\"", "").Replace("\\/", "/").Trim('{', '}', '[', ']', ' ');
            return Regex.Replace(limpio, @"^\w+:", "");
        }
    }
}
