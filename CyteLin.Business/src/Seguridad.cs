using System;
using System.Diagnostics;
using System.Reflection;
using CyteLin.Globals;
using CyteLin.Data;
using CyteLin.Objects;



namespace CyteLin.Business
{
    public class Seguridad
    {
        /// <summary>
        /// What CargarConfiguracionManagement returns: SEGURIDAD_LIBERADA on success.
        /// </summary>
        public enum ESTADOS { SEGURIDAD_LIBERADA = 1 }

        #region Metodos de Seguridad

        /// <summary>
        /// Get login expired time
        /// </summary>
        /// <param name="iden"></param>
        /// <returns></returns>
        public static DateTime TiempoSesion(Identidad iden)
        {
            Cache cache = MainCache.GetCache(iden.U);
            return DateTime.Now.AddMinutes((cache.tiempo_sesion < 15 ? 15 : cache.tiempo_sesion));
        }
        /// <summary>
        /// Indica si un usuario esta registrado de manera correcta en Seven Press
        /// </summary>
        /// <param name="Usuario">Alias del usuario a autenticar</param>
        /// <param name="Pass">Password del usuario</param>
        /// <returns>Si los datos de usuario y password son correctos entonces la funcion retorna 1, de lo ontrario -1</returns>
        public static int AutenticarUsuario(string Usuario, string Pass)
        {
            return CyteLin.Data.Seguridad.AutenticarUsuario(Usuario, Pass);
        }
        /// <summary>
        /// Indica si un usuario administrador esta registrado de manera correcta en Seven Press
        /// </summary>
        /// <param name="Usuario">Alias del usuario a autenticar</param>
        /// <param name="Pass">Password del usuario</param>
        /// <returns>Si los datos de usuario y password son correctos entonces la funcion retorna 1, de lo ontrario -1</returns>
        public static int AutenticarAdmin(string Usuario, string Pass)
        {
            return CyteLin.Data.Seguridad.AutenticarAdmin(Usuario, Pass);
        }
        /// <summary>
        /// Verifica la autenticidad de la sesión
        /// </summary>
        /// <param name="Permiso">Indica el permiso que se deaea probar</param>
        /// <returns>Devuelve el estado de sesion.</returns>
        public static bool VerificarSesion(string CK_Usuario, string CK_Nombre, int Permiso, string CK_Datos, string CK_IP)
        {
            try
            {
                int Usuario = int.Parse(Enigma.Desencriptar(CK_Usuario));
                int Datos = int.Parse(Enigma.Desencriptar(CK_Datos));
                Cache cache = MainCache.GetCache(Usuario);
                cache.IdUsuario = Usuario;
                cache.UsrIP = Enigma.Desencriptar(CK_IP);
                cache.Nombre = Enigma.Desencriptar(CK_Nombre);
                return AutorizarPermisoUsuario(Usuario, Permiso, Datos);
            }
            catch { return false; }
        }
        /// <summary>
        /// Autoriza el acceso a un usuario a la aplicacion
        /// </summary>
        /// <param name="Usuario"></param>
        /// <param name="Permiso"></param>
        /// <param name="Datos"></param>
        /// <returns></returns>
        public static bool AutorizarPermisoUsuario(int Usuario, int Permiso, int Datos)
        {
            if (Permiso == (int)Constantes.TIPOLOGIN.LOGINTER)
            {
                if (CyteLin.Data.Seguridad.EstablecerConfiguracion(Usuario, Datos) == 1)
                {
                    return true;
                }
                else
                    return false;
            }
            else if (CyteLin.Data.Seguridad.VerificarPermiso(Usuario, Permiso) == 1)
            {
                if (CyteLin.Data.Seguridad.EstablecerConfiguracion(Usuario, Datos) == 1)
                {
                    return true;
                }
                else
                    return false;
            }
            else 
                return false;
        }
        /// <summary>
        /// Autoriza el acceso de un usuario a los datos
        /// </summary>
        /// <param name="Usuario"></param>
        /// <param name="Datos"></param>
        /// <returns></returns>
        public static bool AutorizarAccesoDatos(int Usuario, int Datos)
        {
            return CyteLin.Data.Seguridad.AutorizarAccesoDatos(Usuario, Datos);
        }
        /// <summary>
        /// Autoriza el acceso de un Terminal al Sistema Seven Press
        /// </summary>
        /// <param name="Terminal">Terminal a autorizar</param>
        /// <param name="IP">IP de la terminal a autorizar</param>
        /// <returns>Si la terminal cuenta con el permiso en el sistema, la función retorna true, de lo contrario false</returns>
        public static bool AutorizarTerminal(string Terminal, string IP)
        {
            return CyteLin.Data.Seguridad.AutorizarTerminal(Terminal, IP); ;
        }		
        /// <summary>
        /// Carga las configuraciones principales del Sistema
        /// </summary>
        /// <returns>Retorna el estado de la operación</returns>
        public static int CargarConfiguracionManagement()
        {
            try
            {
                CyteLin.Data.Seguridad.CargarConfiguracionManagement();
                return (int)ESTADOS.SEGURIDAD_LIBERADA;
            }
            catch (System.Exception ex)
            {
                Memoria.Error = ex.Message;
                string strMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                string strTrace = string.Format(MssgTrace.Trace_Message_Error, strMethodName, ex);
                LogGenie.ErrorLogSave(ex.Message, Priority.Error, strTrace, System.Diagnostics.TraceEventType.Error);
                try
                {
                    Excepcion excepcion = new Excepcion
                    {
                        EventID = 0,
                        Priority = Priority.Error,
                        Severity = System.Diagnostics.TraceEventType.Error,
                        Title = ex.Message,
                        Timestamp = System.DateTime.Now,
                        MachineName = System.Environment.MachineName,
                        AppDomainName = System.Environment.UserDomainName,
                        ProcessID = string.Empty,
                        ProcessName = System.Environment.CommandLine,
                        ThreadName = string.Empty,
                        Message = ex.ToString()
                    };
                    new Logica().DataBaseLogError(excepcion);
                }
                catch { }

                return -1;
            }
        }
        public static int EstablecerConfiguracion(int IdUsuario, int IdDatos)
        {
            return CyteLin.Data.Seguridad.EstablecerConfiguracion(IdUsuario, IdDatos);
        }

        public static void BorrarConfiguracion()
        {
            CyteLin.Data.Seguridad.BorrarConfiguracion();
        }
        #endregion

        #region Metodos Generales
        public static int ObtenerCookieIdUsuario(string CK_Usuario)
        {
            return int.Parse(Enigma.Desencriptar(CK_Usuario));
        }

        /// <summary>
        /// Cambia el password del usuario
        /// </summary>
        /// <param name="Usuario"></param>
        /// <param name="Password"></param>
        /// <param name="iden"></param>
        /// <returns></returns>
        public static int CambiarPassword(string Usuario, string Password, Identidad iden)
        {
            try
            {
                return CyteLin.Data.Seguridad.CambiarPassUsuario(Usuario, Password, iden);
            }
            catch { throw; }
        }

        /// <summary>
        /// Verifica si el usuario puede acceder a la opcion seleccionada
        /// </summary>
        /// <param name="IdUsuario"></param>
        /// <param name="Permiso"></param>
        /// <returns></returns>
        public static int VerificarPermiso(int IdUsuario, int Permiso)
        { 
            try
            {
                return CyteLin.Data.Seguridad.VerificarPermiso(IdUsuario, Permiso);
            }
            catch { throw; }
        }


        #endregion
    }
}
