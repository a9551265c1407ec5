/*
 * Forwards requests from callers to the data layer and, for single-record lookups, turns the first
 * returned row into a typed object. Most methods pass their arguments, including the caller's
 * Identidad, unchanged to Data.Access or Data.External, and return the resulting DataTable,
 * DataSet or int as received. Each single-record getter builds an object holding only its key,
 * passes that object as the filter, and then parses the row's columns onto the same object with
 * the framework Parse methods. Settings getters read either global configuration or a per-user
 * cache entry chosen by the identity's U value. The one instance method writes start and end trace
 * lines around saving an exception, using two values read from configuration when the instance is
 * created.
 */
using System;
using System.Diagnostics;
using System.Configuration;
using System.Data;
using Global = CyteLin.Objects;
using Management = CyteLin;


namespace CyteLin.Business
{
    /// <summary>
    /// Static members only relay calls to the data layer or map a row into an object. Only
    /// DataBaseLogError needs an instance, for the trace settings held in fields.
    /// </summary>
    public class Logica
    {
        /// <summary>
        /// Read once per instance from appSettings key log_patch. A missing key gives null, which
        /// is passed on to LogIntoFile as the trace path.
        /// </summary>
        private readonly string PATH_TRACE = ConfigurationManager.AppSettings["log_patch"];
        /// <summary>
        /// Convert.ToBoolean of a missing key (null) gives false, which turns tracing off. Any text
        /// other than "True" or "False" makes the constructor throw FormatException.
        /// </summary>
        private readonly bool TRACE_STATUS = Convert.ToBoolean(ConfigurationManager.AppSettings["EnableTrace"]);

        /// <summary>
        /// Passes the query text and the caller's identity straight to Data.Access.GetInfo.
        /// Consulta is not checked in this layer, so an empty or null query reaches the data layer
        /// as given. The single table that comes back is returned as is.
        /// </summary>
        public static System.Data.DataTable GetInfo(string Consulta, CyteLin.Objects.Identidad iden)
        {
            // Every try/catch in this class only rethrows with throw;, which keeps the original
            // stack trace. Exceptions from the data layer therefore reach the caller unchanged.
            try
            {
                return Management.Data.Access.GetInfo(Consulta, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same relay as GetInfo, but it returns the DataSet from Data.Access.GetInfoDS, which can
        /// hold several tables. The set is handed back without changes.
        /// </summary>
        public static System.Data.DataSet GetInfoDS(string Consulta, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetInfoDS(Consulta, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes no identity, so the entity name comes from Data.External rather than from any
        /// per-user source. The string is returned as received, with no trimming, unlike the cached
        /// getters further down.
        /// </summary>
        public static string GetConfigEmpresa()
        {
            try
            {
                return Data.External.GetSevenManNombreEntidad();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The sales-tax value arrives as a float from the data layer and is returned with no
        /// rounding and no range check.
        /// </summary>
        public static float GetImpVentas(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetConfigEmpresaImpVentas(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a Config object from the configuration table. GetConfiguracionDT makes the same
        /// data-layer call but returns the raw table instead.
        /// </summary>
        public static Global.Config GetConfiguracion(CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Starts from defaults and is returned with them if the table has no rows. With
                // several rows, each loop pass overwrites every field, so the last row wins.
                Global.Config x = new Global.Config(1, "", "", "", "", false);
                // The data-layer query runs once and its Rows collection is then walked. A null
                // table would throw NullReferenceException at this point, and the outer catch
                // would rethrow it.
                foreach (DataRow row in Data.Access.GetConfiguracion(iden).Rows)
                {
                    // IdConfiguracion must render as integer text. For example, a stored 3 becomes
                    // "3" and then 3, while a DBNull becomes "" and int.Parse throws
                    // FormatException.
                    x.IdConfiguracion = int.Parse(row["IdConfiguracion"].ToString());
                    // The printer columns are copied as text. A DBNull column becomes an empty
                    // string, not null, so callers can compare these values without a null check.
                    x.impresora_sys = row["impresora_sys"].ToString();
                    x.impresora_sys_cheq = row["impresora_sys_cheq"].ToString();
                    x.impresora_sys_fact = row["impresora_sys_fact"].ToString();
                    x.impresora_sys_rec = row["impresora_sys_rec"].ToString();
                    // Captcha comes from process memory, not the row. It is set only when at least
                    // one row exists, so an empty table keeps the constructor's default.
                    x.Captcha = CyteLin.Globals.Memoria.CAPTCHA;
                }
                // With zero rows, x still holds the values passed to the Config constructor above,
                // including IdConfiguracion 1.
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the same table that GetConfiguracion maps. A caller that needs every row, not
        /// just the values of the last one, uses this method.
        /// </summary>
        public static System.Data.DataTable GetConfiguracionDT(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetConfiguracion(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Forwards the Config object and the identity and returns the data layer's int unchanged.
        /// What that number means, such as a row count or a status code, is decided by
        /// Data.Access.PutConfiguracion.
        /// </summary>
        public static int PutConfiguracion(CyteLin.Objects.Config elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutConfiguracion(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Maps the per-user printer settings into a ConfigUsuario object. The companion
        /// PutConfiguracionUsuario writes the same object type back.
        /// </summary>
        public static Global.ConfigUsuario GetConfiguracionUsuario(CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.ConfigUsuario x = new Global.ConfigUsuario();
                // The table is fetched with nothing but the identity, so the data layer decides
                // from iden which operator's row comes back.
                DataTable dt = Data.Access.GetConfiguracionUsuario(iden);
                // Only the first row is read. An empty table throws IndexOutOfRangeException here,
                // before any field is set. A DBNull or non-numeric IdOperador makes int.Parse
                // throw FormatException.
                x.IdOperador = int.Parse(dt.Rows[0]["IdOperador"].ToString());
                // The four printer columns are copied as text. A DBNull becomes an empty string,
                // so an unset printer arrives as "" rather than null.
                x.impresora = dt.Rows[0]["impresora"].ToString();
                x.impresora_cheq = dt.Rows[0]["impresora_cheq"].ToString();
                x.impresora_fact = dt.Rows[0]["impresora_fact"].ToString();
                x.impresora_rec = dt.Rows[0]["impresora_rec"].ToString();
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays the ConfigUsuario object and identity to the data layer and returns its int
        /// result without interpreting it.
        /// </summary>
        public static int PutConfiguracionUsuario(CyteLin.Objects.ConfigUsuario elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutConfiguracionUsuario(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Inicio, Final and Pagina are forwarded unchanged. This layer does not check that Inicio
        /// comes before Final or that Pagina is positive, so any such rule lives in Data.External.
        /// </summary>
        public static System.Data.DataTable GetLogSheet(DateTime Inicio, DateTime Final, int Pagina, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Data.External.GetSevenManLogSheet(Inicio, Final, Pagina, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Metodo base para obtener el nombre de la DB dinamico
        /// </summary>
        public static string GetNombreDB(CyteLin.Objects.Identidad iden)
        {
            // The iden argument is not used. The name is global configuration, the same for every
            // user.
            return Data.Configuracion.SEVEN_MAN_DB;
        }

        /// <summary>
        /// Metodo base para obtener el nombre del servidor de SEVEN IPM
        /// </summary>
        public static string GetSevenServer()
        {
            // Like GetNombreDB, the server name is read from Data.Configuracion. It takes no
            // identity and is the same for every caller.
            return Data.Configuracion.DBMS;
        }

        /// <summary>
        /// Metodo para obtener el nombre de la DB de SEVEN IPM
        /// </summary>
        public static string GetSevenIPMDBName(CyteLin.Objects.Identidad iden)
        {
            // The value comes from the per-user cache keyed by iden.U. Trailing spaces are
            // trimmed, as from a fixed-width column. A null value would throw
            // NullReferenceException on TrimEnd.
            return Management.Objects.MainCache.GetCache(iden.U).SEVEN_IPM_DB.TrimEnd(' ');
        }

        /// <summary>
        /// Metodo para obtener el Usuario DB de SEVEN IPM
        /// </summary>
        public static string GetSevenIPMDBUser(CyteLin.Objects.Identidad iden)
        {
            // Follows the same path as GetSevenIPMDBName: a cache lookup by iden.U, then TrimEnd('
            // '). For example, "usr1   " becomes "usr1". Only space characters are removed, so a
            // trailing tab stays, and a null iden throws NullReferenceException on iden.U.
            return Management.Objects.MainCache.GetCache(iden.U).DB_USER_IPM.TrimEnd(' ');
        }

        /// <summary>
        /// Metodo para obtener el password DB de SEVEN IPM
        /// </summary>
        public static string GetSevenIPMDBPass(CyteLin.Objects.Identidad iden)
        {
            // The password is trimmed like the other cached values. Because only TrimEnd is used,
            // leading spaces are kept, and any trailing spaces that belong to the password are
            // removed.
            return Management.Objects.MainCache.GetCache(iden.U).DB_PASS_IPM.TrimEnd(' ');
        }

        /// <summary>
        /// Metodo para obtener el ODBC de SEVEN IPM
        /// </summary>
        public static string GetSevenIPMODBC(CyteLin.Objects.Identidad iden)
        {
            // The ODBC name is read from the same cache entry and trimmed the same way. Each of
            // these four getters calls GetCache again rather than reusing an earlier result.
            return Management.Objects.MainCache.GetCache(iden.U).ODBC_IPM.TrimEnd(' ');
        }      

        /// <summary>
        /// Metodo para obtener el string de conexion a SEVEN IPM
        /// </summary>
        public static string GetCSSevenIPM(CyteLin.Objects.Identidad iden)
        {
            // The iden argument is not used here either. The connection string comes from global
            // configuration rather than from the per-user cache read by the getters above.
            return Data.Configuracion.CONEXION_MAIN();
        }

        /// <summary>
        /// Unlike most methods here, this one has no try/catch block. The outcome is the same,
        /// because the other catch blocks only rethrow. An overload further down takes a Dato and
        /// returns a table instead of a DateTime.
        /// </summary>
        public static DateTime GetFechaHotelera(CyteLin.Objects.Identidad iden)
        {
            return Data.Access.GetFechaHotelera(iden);
        }

        /// <summary>
        /// Takes no identity, so the same list comes back for every caller. The table from
        /// Data.External is returned as is.
        /// </summary>
        public static System.Data.DataTable GetComboJuegosDatos()
        {
            try
            {
                return Data.External.GetSevenManJuegosDatos();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// IdJuego is forwarded unchanged and the returned table is passed back. An id with no
        /// match yields whatever Data.External returns for it, and no check is made here.
        /// </summary>
        public static System.Data.DataTable GetComboDatos(int IdJuego)
        {
            try
            {
                return Data.External.GetSevenManDatos(IdJuego);
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// Despite the name, this returns a DataTable, not a string. Callers read the operator name
        /// from its rows.
        /// </summary>
        public static System.Data.DataTable GetNombreOperador(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Data.External.GetNombreOperador(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// GetOperadoresCombo and GetOperadoresComboAll take the same identity but call different
        /// Data.External methods. Which rows each one includes is decided there.
        /// </summary>
        public static System.Data.DataTable GetOperadoresCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Data.External.GetOperadoresCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the table from Data.External.GetOperadoresComboAll unchanged. See
        /// GetOperadoresCombo for the narrower counterpart.
        /// </summary>
        public static System.Data.DataTable GetOperadoresComboAll(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Data.External.GetOperadoresComboAll(iden);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Metodo de error que llama al error y lo inserta en la tabla
        /// </summary>
        /// <param name="xExcepcion"></param>
        public void DataBaseLogError(Globals.Excepcion xExcepcion)
        {

            // Reflection here names DataBaseLogError itself, not the method that raised the error.
            // The trace lines therefore identify this logger.
            string xMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            // DeclaringType.Name here is the name of this class, so the type slot in every trace
            // line from this method holds Logica.
            string xTypeName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
            // Module.Name gives the file name of the module that holds this class, including its
            // extension, and fills the module slot of the trace format.
            string xModuleName = System.Reflection.MethodBase.GetCurrentMethod().Module.Name;
            //TRACE##################################################
            Globals.LogGenie.LogIntoFile(Globals.MssgTrace.Trace_First_Line, this.PATH_TRACE, this.TRACE_STATUS);
            // Trace_Message receives five arguments in this order: time, module, type, method and
            // detail. If the format refers to an index above 4, string.Format throws
            // FormatException before the save is attempted. The detail slot holds the exception
            // object serialized by ObjectToString.
            string TRACE_MESSAGE = string.Format(Globals.MssgTrace.Trace_Message, DateTime.Now, xModuleName, xTypeName, xMethodName, string.Format("INICIO -> Parametros:[{0}]", Globals.ObjectGenie.ObjectToString(xExcepcion)));
            // Two lines go to the trace file before the save: the fixed Trace_First_Line and this
            // INICIO line. Whether anything is actually written is left to LogIntoFile through the
            // TRACE_STATUS argument.
            Globals.LogGenie.LogIntoFile(TRACE_MESSAGE, this.PATH_TRACE, this.TRACE_STATUS);
            //######################################################
            try
            {
                // If saving the error fails, the failure is logged through the string overload and
                // written to the trace file, then rethrown, so the caller still sees the original
                // save failure.
                Globals.LogGenie.ErrorLogSave(xExcepcion);
            }
            catch (Exception ex)
            {
                // TRACE_MESSAGE is reused, with the whole exception object ex in the detail slot.
                // string.Format therefore calls ex.ToString(), so the line carries the exception
                // type, message and stack trace, not only ex.Message.
                TRACE_MESSAGE = string.Format(Globals.MssgTrace.Trace_Message, DateTime.Now, xModuleName, xTypeName, xMethodName, ex);
                // A second logging attempt takes place inside the catch. If it also throws, that
                // new exception replaces the one being rethrown, and the trace-file line below is
                // skipped.
                Globals.LogGenie.ErrorLogSave(ex.Message, (int)Globals.LogGenie.LOG_FROM.BUSINESS, TRACE_MESSAGE, TraceEventType.Error);
                //TRACE##################################################
                Globals.LogGenie.LogIntoFile(TRACE_MESSAGE, this.PATH_TRACE, this.TRACE_STATUS);
                //######################################################
                throw;
            }
            finally
            {
                //TRACE##################################################
                TRACE_MESSAGE = string.Format(Globals.MssgTrace.Trace_Message, DateTime.Now, xModuleName, xTypeName, xMethodName, string.Format("FIN -> Parametros:[{0}]", Globals.ObjectGenie.ObjectToString(xExcepcion)));
                // The FIN line runs on both success and failure, so every INICIO line in the trace
                // is followed by a FIN line.
                Globals.LogGenie.LogIntoFile(TRACE_MESSAGE, this.PATH_TRACE, this.TRACE_STATUS);
                //######################################################
            }
        }

        #region MENUS

        /// <summary>
        /// Returns the menu markup that Accordion.Generar builds. LangCode and iden go to every
        /// data call. For example, Modo 0 with IdUsuario 5 runs one query for user 5 and adds an
        /// empty table, while Modo 1 with IdUsuario 5 queries user 0 first and then user 5.
        /// </summary>
        public static string GetAccordion(int Modo, int IdUsuario, string LangCode, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Modo 0 builds the menu from the user's own options only. Any other value passes
                // the full option set, fetched with user id 0, together with the user's own set,
                // so Accordion.Generar can compare the two.
                if (Modo == 0)  //Valida si es del Menu o del Caminito
                {
                    // An empty table stands in for the second set so that Generar always receives
                    // two non-null tables.
                    return Accordion.Generar(Modo, Data.Access.GetAccordion(IdUsuario, LangCode, iden), new DataTable());
                }
                else
                {
                    // Two queries run in sequence. If the second one fails, the first result is
                    // discarded and the exception propagates.
                    return Accordion.Generar(Modo, Data.Access.GetAccordion(0, LangCode, iden), Data.Access.GetAccordion(IdUsuario, LangCode, iden));
                }
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable GetMenu(int Modo, int IdUsuario, string LangCode, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Modo is not used here. The raw rows for IdUsuario are returned without passing
                // through Accordion.Generar.
                return Management.Data.Access.GetAccordion(IdUsuario, LangCode, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// IdUsuario, IdOpcion, Orden and Activar are forwarded as given, and no range is checked
        /// here. Which Activar values turn an option on or off is decided by
        /// Data.Access.PutAccordionUser.
        /// </summary>
        public static int PutAccordionUser(int IdUsuario, int IdOpcion, int Orden, int Activar, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutAccordionUser(IdUsuario, IdOpcion, Orden, Activar, iden);
            }
            catch
            {
                throw;
            }
        }


        #endregion MENUS

        #region BITACORA

        /// <summary>
        /// The log-viewer lookups in this region go to Data.External and take no Identidad, so they
        /// do not depend on the caller's cache entry.
        /// </summary>
        public static System.Data.DataTable GetOperadores()
        {
            try
            {
                return Data.External.GetOperadores();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This parameterless GetModulos and the three-argument overload further down share a name.
        /// A call with no arguments reaches Data.External, while a call with an id, a flag and an
        /// identity reaches the Data.Access mapper.
        /// </summary>
        public static System.Data.DataTable GetModulos()
        {
            try
            {
                return Data.External.GetModulos();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// With one int argument this overload is chosen. GetAplicaciones(id, Eliminado, iden)
        /// instead returns a mapped Aplicacion object from Data.Access.
        /// </summary>
        public static System.Data.DataTable GetAplicaciones(int id_modulo)
        {
            try
            {
                return Data.External.GetAplicaciones(id_modulo);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// GetDatos(int) and GetDatos(int, Identidad) differ only in the second parameter. The
        /// one-argument form returns a table from Data.External for a module, and the two-argument
        /// form returns a Dato object for a game id.
        /// </summary>
        public static System.Data.DataTable GetDatos(int id_modulo)
        {
            try
            {
                return Data.External.GetDatos(id_modulo);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// One int selects this External lookup. GetOpciones with an id, a flag and an identity
        /// instead maps a single Opcion from Data.Access.
        /// </summary>
        public static System.Data.DataTable GetOpciones(int id_app)
        {
            try
            {
                return Data.External.GetOpciones(id_app);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The Bitacora object carries the search filters and is passed through unchanged. The
        /// result is a DataSet, so several tables can come back together.
        /// </summary>
        public static System.Data.DataSet GetBitacora(Global.Bitacora elemento)
        {
            try
            {
                return Data.External.GetBitacora(elemento);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region MANTENIMIENTOS

        #region Terminales

        /// <summary>
        /// Eliminado is forwarded with the filter object. Whether it includes or excludes deleted
        /// rows is decided in Data.Access.
        /// </summary>
        public static Global.Terminal GetTerminales(int id_terminal, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Terminal x = new Global.Terminal();
                    // Every single-record getter below follows the same pattern: fill the key,
                    // query, then read Rows[0]. An empty result throws IndexOutOfRangeException
                    // rather than returning null.
                    x.id_terminal = id_terminal;
                // The Terminal carrying only id_terminal serves as the filter. The row fields are
                // then copied onto that same instance, so the id passed in is kept.
                DataTable dt = Management.Data.Access.GetTerminales(x, Eliminado, iden);
                    // nombre is copied as text. A DBNull becomes an empty string, not null.
                    x.nombre = dt.Rows[0]["nombre"].ToString();
                    // Boolean.Parse accepts only "True" or "False", case-insensitively, which is
                    // what ToString gives for a bit column. A value of "1" or a DBNull throws.
                    x.activa = Boolean.Parse(dt.Rows[0]["activa"].ToString());
                // The returned object has id_terminal from the argument and nombre and activa from
                // the first row. Any other Terminal properties keep their defaults.
                return x;
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// This overload returns the whole table, so callers that need more than the first row, or
        /// that want to handle an empty result without an exception, use it.
        /// </summary>
        public static System.Data.DataTable GetTerminales(Global.Terminal elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetTerminales(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the same arguments as GetTerminales but calls a separate RepTerminales query. The
        /// columns and rows of the result are shaped by the data layer.
        /// </summary>
        public static System.Data.DataTable RepTerminales(Global.Terminal elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepTerminales(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Forwards the whole Terminal object. Which of its fields are written, and what the
        /// returned int means, is decided by Data.Access.PutTerminales.
        /// </summary>
        public static int PutTerminales(Global.Terminal elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutTerminales(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes only the identity and returns the table for a terminal list as received.
        /// </summary>
        public static System.Data.DataTable GetTerminalesCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetTerminalesCombo(iden);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Entidades

        /// <summary>
        /// Same fill-key, query, read-first-row pattern as GetTerminales, with id_juego as the key
        /// and descripcion and activo as the mapped columns.
        /// </summary>
        public static Global.Entidad GetEntidades(int id_juego, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Entidad x = new Global.Entidad();
                    x.id_juego = id_juego;
                // x holds only id_juego at this point, so every other Entidad property reaches the
                // data layer with its default value as part of the filter.
                DataTable dt = Management.Data.Access.GetEntidades(x, Eliminado, iden);
                    x.descripcion = dt.Rows[0]["descripcion"].ToString();
                    x.activo = Boolean.Parse(dt.Rows[0]["activo"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays a caller-built Entidad filter and the Eliminado flag, and returns every matching
        /// row unmapped.
        /// </summary>
        public static System.Data.DataTable GetEntidades(Global.Entidad elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetEntidades(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same arguments as the filtered GetEntidades, but it calls the separate RepEntidades
        /// query in the data layer.
        /// </summary>
        public static System.Data.DataTable RepEntidades(Global.Entidad elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepEntidades(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the data layer's int result for the Entidad write without interpreting it.
        /// </summary>
        public static int PutEntidades(Global.Entidad elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutEntidades(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes only the identity. The table for an entity list is returned as received.
        /// </summary>
        public static System.Data.DataTable GetEntidadesCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetEntidadesCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        #endregion


        #region Base de Datos

        /// <summary>
        /// Each Get_...Combo method in this class takes no Identidad, while the Get...Combo methods
        /// without the underscore take one and pass it on.
        /// </summary>
        public static System.Data.DataTable Get_BasesFrontCombo()
        {
            try
            {
                return Management.Data.Access.Get_BasesFrontCombo();
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Datos

        /// <summary>
        /// Maps a Dato by game id. This two-argument overload is distinct from GetDatos(int) in the
        /// log region, which queries Data.External by module.
        /// </summary>
        public static Global.Dato GetDatos(int id_juego, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Dato x = new Global.Dato();
                    x.id_juego = id_juego;
                // The filter object carries id_juego and default values for everything else.
                DataTable dt = Management.Data.Access.GetDatos(x, iden);
                    // Only descripcion is mapped. The id in the result is always the id_juego
                    // passed in.
                    x.descripcion = dt.Rows[0]["descripcion"].ToString();
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike the other entity getters, this one takes no Eliminado flag, while RepDatos below
        /// does.
        /// </summary>
        public static System.Data.DataTable GetDatos(Global.Dato elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetDatos(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Forwards the Dato filter, the Eliminado flag and the identity to the report query and
        /// returns its table.
        /// </summary>
        public static System.Data.DataTable RepDatos(Global.Dato elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepDatos(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the data layer's int for the Dato write unchanged.
        /// </summary>
        public static int PutDatos(Global.Dato elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutDatos(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        #region Fecha Hotelera
        /// <summary>
        /// Takes a Dato filter and returns a table. The overload taking only an identity returns a
        /// single DateTime instead.
        /// </summary>
        public static System.Data.DataTable GetFechaHotelera(Global.Dato elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetFechaHotelera(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Fecha is forwarded as given, including its time part and Kind. Nothing here truncates it
        /// to a date, so any time component reaches the data layer.
        /// </summary>
        public static int PutFechaHotelera(Global.Dato elemento, DateTime Fecha, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutFechaHotelera(elemento, Fecha, iden);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #endregion

        #region Empresa
        /// <summary>
        /// Maps an Empresa keyed by id_entidad. Eight columns are converted, several with
        /// culture-dependent or format-sensitive parsers.
        /// </summary>
        public static Global.Empresa GetEmpresas(int id_entidad, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Empresa x = new Global.Empresa();
                    x.id_entidad = id_entidad;
                DataTable dt = Management.Data.Access.GetEmpresas(x, iden);
                    // Columns are read in order. The first one that fails to convert stops the
                    // mapping and the exception propagates, so the caller never receives a partly
                    // filled Empresa.
                    x.nombre = dt.Rows[0]["nombre"].ToString();
                    // The logo column is stored as Base64 text. A DBNull value becomes an empty
                    // string and yields an empty byte array, while text that is not valid Base64
                    // throws FormatException.
                    x.logo = Convert.FromBase64String(dt.Rows[0]["logo"].ToString());
                    x.direccion1 = dt.Rows[0]["direccion1"].ToString();
                    x.telefonos = dt.Rows[0]["telefonos"].ToString();
                    x.fax = dt.Rows[0]["fax"].ToString();
                    x.e_mail = dt.Rows[0]["e_mail"].ToString();
                    // DateTime.Parse uses the current thread culture, so the same stored text can
                    // parse differently, or fail, under another regional setting.
                    x.fecha_entidad = DateTime.Parse(dt.Rows[0]["fecha_entidad"].ToString());
                    // juego_activo must render as integer text, so a DBNull or a value such as
                    // "True" throws FormatException.
                    x.juego_activo = int.Parse(dt.Rows[0]["juego_activo"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every row matching the Empresa filter as an unmapped table.
        /// </summary>
        public static System.Data.DataTable GetEmpresas(Global.Empresa elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetEmpresas(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Calls the separate RepEmpresas query. Unlike most Rep methods here, it takes no
        /// Eliminado flag.
        /// </summary>
        public static System.Data.DataTable RepEmpresas(Global.Empresa elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepEmpresas(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Forwards the whole Empresa object, including its logo bytes, and returns the data
        /// layer's int.
        /// </summary>
        public static int PutEmpresas(Global.Empresa elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutEmpresas(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes only the identity and returns the company list table unchanged.
        /// </summary>
        public static System.Data.DataTable GetEmpresasCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetEmpresasCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        #endregion
       
        #region Monedas
        /// <summary>
        /// Maps a Moneda with eleven converted columns. Each decimal, int, bool or date column can
        /// throw on a DBNull, because DBNull renders as an empty string.
        /// </summary>
        public static Global.Moneda GetMonedas(int id_mone, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Moneda x = new Global.Moneda();
                    x.id_mone = id_mone;
                DataTable dt = Management.Data.Access.GetMonedas(x, Eliminado, iden);
                    x.cod_mone = dt.Rows[0]["cod_mone"].ToString();
                    x.desc_mone = dt.Rows[0]["desc_mone"].ToString();
                    // decimal.Parse uses the current culture's decimal separator. A value rendered
                    // as "1.5" under one culture can be read as 15, or rejected, under another, so
                    // the thread culture must match the database text.
                    x.tasa = decimal.Parse(dt.Rows[0]["tasa"].ToString());
                    // comision goes through the same decimal.Parse as tasa. For example, "0.25"
                    // gives 0.25 under a culture whose decimal separator is a period.
                    x.comision = decimal.Parse(dt.Rows[0]["comision"].ToString());
                    // decimales must be integer text. For example, "2" becomes 2, while "2.0"
                    // throws FormatException.
                    x.decimales = int.Parse(dt.Rows[0]["decimales"].ToString());
                    x.convertible = Boolean.Parse(dt.Rows[0]["convertible"].ToString());
                    x.facturable = Boolean.Parse(dt.Rows[0]["facturable"].ToString());
                    x.fecha_ult = DateTime.Parse(dt.Rows[0]["fecha_ult"].ToString());
                    x.refer_mone = Boolean.Parse(dt.Rows[0]["refer_mone"].ToString());
                    x.eliminado = Boolean.Parse(dt.Rows[0]["eliminado"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the full Moneda table for the filter, with no row mapping.
        /// </summary>
        public static System.Data.DataTable GetMonedas(Global.Moneda elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetMonedas(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same arguments as GetMonedas, sent to the separate RepMonedas query.
        /// </summary>
        public static System.Data.DataTable RepMonedas(Global.Moneda elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepMonedas(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the data layer's int for the Moneda write without interpreting it.
        /// </summary>
        public static int PutMonedas(Global.Moneda elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutMonedas(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes only the identity and returns the currency list table unchanged.
        /// </summary>
        public static System.Data.DataTable GetMonedasCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetMonedasCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        #endregion

       
        #region Nacionalidades

        /// <summary>
        /// Maps a Nacionalidad keyed by id_naci. nacionalidad and desc_nac are copied as text, and
        /// eliminado is parsed as bool.
        /// </summary>
        public static Global.Nacionalidad GetNacionalidades(int id_naci, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Nacionalidad x = new Global.Nacionalidad();
                    x.id_naci = id_naci;
                DataTable dt = Management.Data.Access.GetNacionalidades(x, Eliminado, iden);
                    x.nacionalidad = dt.Rows[0]["nacionalidad"].ToString();
                    x.desc_nac = dt.Rows[0]["desc_nac"].ToString();
                    x.eliminado = Boolean.Parse(dt.Rows[0]["eliminado"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every matching Nacionalidad row unmapped, so an empty result arrives as an empty
        /// table rather than an exception.
        /// </summary>
        public static System.Data.DataTable GetNacionalidades(Global.Nacionalidad elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetNacionalidades(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same arguments as the filtered getter, sent to the separate RepNacionalidades query.
        /// </summary>
        public static System.Data.DataTable RepNacionalidades(Global.Nacionalidad elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepNacionalidades(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays the Nacionalidad write and returns its int.
        /// </summary>
        public static int PutNacionalidades(Global.Nacionalidad elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutNacionalidades(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes only the identity and returns the nationality list table.
        /// </summary>
        public static System.Data.DataTable GetNacionalidadesCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetNacionalidadesCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Impuestos
        /// <summary>
        /// Maps an Impuesto keyed by id_impu. porc_impu is parsed as decimal and nivel as int, so
        /// both must arrive as numeric text.
        /// </summary>
        public static Global.Impuesto GetImpuestos(int id_impu, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Impuesto x = new Global.Impuesto();
                    x.id_impu = id_impu;
                DataTable dt = Management.Data.Access.GetImpuestos(x, Eliminado, iden);
                    x.desc_impu = dt.Rows[0]["desc_impu"].ToString();
                    x.porc_impu = decimal.Parse(dt.Rows[0]["porc_impu"].ToString());
                    x.afecta_cange = Boolean.Parse(dt.Rows[0]["afecta_cange"].ToString());
                    // nivel goes through int.Parse. For example, "1" becomes 1, while an empty
                    // string from a DBNull throws FormatException.
                    x.nivel = int.Parse(dt.Rows[0]["nivel"].ToString());
                    x.apli_sup = Boolean.Parse(dt.Rows[0]["apli_sup"].ToString());
                    x.eliminado = Boolean.Parse(dt.Rows[0]["eliminado"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the unmapped Impuesto rows for the filter and flag.
        /// </summary>
        public static System.Data.DataTable GetImpuestos(Global.Impuesto elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetImpuestos(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same arguments as the filtered getter, sent to the separate RepImpuestos query.
        /// </summary>
        public static System.Data.DataTable RepImpuestos(Global.Impuesto elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepImpuestos(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the data layer's int for the Impuesto write unchanged.
        /// </summary>
        public static int PutImpuestos(Global.Impuesto elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutImpuestos(elemento, iden);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Takes only the identity and returns the tax list table.
        /// </summary>
        public static System.Data.DataTable GetImpuestosCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetImpuestosCombo(iden);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Modulos
        /// <summary>
        /// Maps a Modulo keyed by id_modulo. conexion and base_datos are copied as text, and activo
        /// is parsed as bool.
        /// </summary>
        public static Global.Modulo GetModulos(int id_modulo, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Modulo x = new Global.Modulo();
                    x.id_modulo = id_modulo;
                DataTable dt = Management.Data.Access.GetModulos(x, Eliminado, iden);
                    x.desc_modulo = dt.Rows[0]["desc_modulo"].ToString();
                    x.conexion = dt.Rows[0]["conexion"].ToString();
                    x.base_datos = dt.Rows[0]["base_datos"].ToString();
                    x.activo = Boolean.Parse(dt.Rows[0]["activo"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every matching Modulo row as a table, with no mapping.
        /// </summary>
        public static System.Data.DataTable GetModulos(Global.Modulo elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetModulos(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike the other Rep methods, this one takes no filter object and no Eliminado flag,
        /// only the identity.
        /// </summary>
        public static System.Data.DataTable RepModulos(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepModulos(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays the Modulo write and returns its int.
        /// </summary>
        public static int PutModulos(Global.Modulo elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutModulos(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the identity and forwards it. Get_ModulosCombo below calls a different data method
        /// and takes no identity.
        /// </summary>
        public static System.Data.DataTable GetModulosCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetModulosCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes no identity and returns the table from Data.Access.Get_ModulosCombo unchanged.
        /// </summary>
        public static System.Data.DataTable Get_ModulosCombo()
        {
            try
            {
                return Management.Data.Access.Get_ModulosCombo();
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Aplicaciones
        /// <summary>
        /// Keyed by id_app. id_modulo must be integer text, or int.Parse throws FormatException.
        /// </summary>
        public static Global.Aplicacion GetAplicaciones(int id_app, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Aplicacion x = new Global.Aplicacion();
                    x.id_app = id_app;
                DataTable dt = Management.Data.Access.GetAplicaciones(x, Eliminado, iden);
                    // Only id_modulo and desc_app are mapped. Other properties of Aplicacion keep
                    // their default values.
                    x.id_modulo = int.Parse(dt.Rows[0]["id_modulo"].ToString());
                    x.desc_app = dt.Rows[0]["desc_app"].ToString();
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every matching Aplicacion row unmapped.
        /// </summary>
        public static System.Data.DataTable GetAplicaciones(Global.Aplicacion elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetAplicaciones(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Relays the Aplicacion write and returns its int.
        /// </summary>
        public static int PutAplicaciones(Global.Aplicacion elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutAplicaciones(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes only the identity and returns the application list table.
        /// </summary>
        public static System.Data.DataTable GetAplicacionesCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetAplicacionesCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The module id is passed as a string here, unlike the int overloads, and is forwarded
        /// without any conversion.
        /// </summary>
        public static System.Data.DataTable Get_AplicacionesCombo(string id_modulo)
        {
            try
            {
                return Management.Data.Access.Get_AplicacionesCombo(id_modulo);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Opciones
        /// <summary>
        /// Maps an Opcion keyed by id_opc. id_app and id_parent are parsed as int, and the other
        /// flags as bool.
        /// </summary>
        public static Global.Opcion GetOpciones(int id_opc, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Opcion x = new Global.Opcion();
                    x.id_opc = id_opc;
                DataTable dt = Management.Data.Access.GetOpciones(x, Eliminado, iden);
                    // id_app must be integer text. For example, "12" becomes 12, while a DBNull
                    // throws.
                    x.id_app = int.Parse(dt.Rows[0]["id_app"].ToString());
                    x.desc_opc = dt.Rows[0]["desc_opc"].ToString();
                    x.va_log_sheet = Boolean.Parse(dt.Rows[0]["va_log_sheet"].ToString());
                    // id_parent must be numeric. A NULL parent becomes an empty string and makes
                    // int.Parse throw, so a top-level option needs a stored number.
                    x.id_parent = int.Parse(dt.Rows[0]["id_parent"].ToString());
                    x.historico = Boolean.Parse(dt.Rows[0]["historico"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every matching Opcion row as a table, with no mapping.
        /// </summary>
        public static System.Data.DataTable GetOpciones(Global.Opcion elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetOpciones(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays the Opcion write and returns its int.
        /// </summary>
        public static int PutOpciones(Global.Opcion elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutOpciones(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes only the identity and returns the option list table.
        /// </summary>
        public static System.Data.DataTable GetOpcionesCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetOpcionesCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// id_aplicacion is a string and is forwarded without conversion, like the module id in
        /// Get_AplicacionesCombo.
        /// </summary>
        public static System.Data.DataTable Get_OpcionesCombo(string id_aplicacion)
        {
            try
            {
                return Management.Data.Access.Get_OpcionesCombo(id_aplicacion);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Accesos
        /// <summary>
        /// Takes an Opcion as the filter and no Eliminado flag. The table comes back from
        /// Data.Access.GetAcceso as is.
        /// </summary>
        public static System.Data.DataTable GetAcceso(Global.Opcion elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetAcceso(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the same Opcion filter as GetAcceso but calls the separate RepModulosAcceso query.
        /// </summary>
        public static System.Data.DataTable RepModulosAcceso(Global.Opcion elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepModulosAcceso(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Enlaces
        /// <summary>
        /// Maps an Enlace. All four columns are parsed as int, so each must arrive as numeric text.
        /// </summary>
        public static Global.Enlace GetEnlace(int id_enla_datos, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Enlace x = new Global.Enlace();
                x.id_enla_datos = id_enla_datos;
                DataTable dt = Management.Data.Access.GetEnlace(x, Eliminado, iden);
                // The id is read back from the row, overwriting the value passed in, so the result
                // carries whatever id the data layer matched.
                x.id_enla_datos = int.Parse(dt.Rows[0]["id_enla_datos"].ToString());
                // The origin and destination ids are parsed the same way. For example, "4" and "9"
                // become 4 and 9.
                x.id_datos_origen = int.Parse(dt.Rows[0]["id_datos_origen"].ToString());
                x.id_datos_destino = int.Parse(dt.Rows[0]["id_datos_destino"].ToString());
                // Here eliminado is parsed as int rather than bool. A bit column rendered as
                // "True" or "False" by ToString would make int.Parse throw, so the column must
                // arrive as a number.
                x.eliminado = int.Parse(dt.Rows[0]["eliminado"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every matching Enlace row unmapped.
        /// </summary>
        public static System.Data.DataTable GetEnlace(Global.Enlace elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetEnlace(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same arguments as the filtered GetEnlace, sent to the separate RepEnlace query.
        /// </summary>
        public static System.Data.DataTable RepEnlace(Global.Enlace elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepEnlace(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays the Enlace write and returns its int.
        /// </summary>
        public static int PutEnlace(Global.Enlace elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutEnlace(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the same Enlace and identity as PutEnlace but calls a separate data method,
        /// PutEnlace_Entre_Bases. What that method writes differently is decided in the data layer.
        /// </summary>
        public static int PutEnlace_Entre_Bases(Global.Enlace elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutEnlace_Entre_Bases(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the identity and returns the link list table.
        /// </summary>
        public static System.Data.DataTable GetEnlaceCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetEnlaceCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes no identity and returns the database list used for links as received.
        /// </summary>
        public static System.Data.DataTable Get_BasesEnlaceCombo()
        {
            try
            {
                return Management.Data.Access.Get_BasesEnlaceCombo();
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Servidores de Servicios
        /// <summary>
        /// Maps a ServidorServicio keyed by id_server. id_terminal, remoteport and eliminado are
        /// parsed as int.
        /// </summary>
        public static Global.ServidorServicio GetServidorServicio(int id_server, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.ServidorServicio x = new Global.ServidorServicio();
                x.id_server = id_server;
                DataTable dt = Management.Data.Access.GetServidorServicio(x, Eliminado, iden);
                x.id_terminal = int.Parse(dt.Rows[0]["id_terminal"].ToString());
                x.descripcion = dt.Rows[0]["descripcion"].ToString();
                // remoteport is parsed without a range check. For example, "8080" becomes 8080,
                // and a value above 65535 would also pass unchanged.
                x.remoteport = int.Parse(dt.Rows[0]["remoteport"].ToString());
                // As with Enlace, eliminado is parsed as int. Text such as "True" throws
                // FormatException.
                x.eliminado = int.Parse(dt.Rows[0]["eliminado"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every matching ServidorServicio row unmapped.
        /// </summary>
        public static System.Data.DataTable GetServidorServicio(Global.ServidorServicio elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetServidorServicio(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same arguments as the filtered getter, sent to the separate RepServidorServicio query.
        /// </summary>
        public static System.Data.DataTable RepServidorServicio(Global.ServidorServicio elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepServidorServicio(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays the ServidorServicio write and returns its int.
        /// </summary>
        public static int PutServidorServicio(Global.ServidorServicio elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutServidorServicio(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the identity and returns the server list table.
        /// </summary>
        public static System.Data.DataTable GetServidorServicioCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetServidorServicioCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes no identity and returns the terminal list from Data.Access.Get_TerminalCombo
        /// unchanged.
        /// </summary>
        public static System.Data.DataTable Get_TerminalCombo()
        {
            try
            {
                return Management.Data.Access.Get_TerminalCombo();
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Servicios
        /// <summary>
        /// GetServidor and GetServicios take the same Servicio filter and flag but call different
        /// data methods. There is no single-record mapper for Servicio.
        /// </summary>
        public static System.Data.DataTable GetServidor(Global.Servicio elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetServidor(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the table from Data.Access.GetServicios as received.
        /// </summary>
        public static System.Data.DataTable GetServicios(Global.Servicio elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetServicios(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays the Servicio write and returns its int.
        /// </summary>
        public static int PutServicios(Global.Servicio elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutServicios(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Operadores

        /// <summary>
        /// Maps a Usuario from nineteen columns. Usuario, Activo, Clave and Vence are only
        /// forwarded as query flags and are not applied in this layer.
        /// </summary>
        public static Global.Usuario GetUsuario(int id_oper, bool Usuario, bool Activo, bool Clave, bool Vence, int vPagina, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Usuario x = new Global.Usuario();
                    x.id_oper = id_oper;
                // Only the first row returned for id_oper is mapped. The filter flags and vPagina
                // can exclude the user, in which case Rows[0] throws IndexOutOfRangeException.
                DataTable dt = Management.Data.Access.GetUsuario(x, Usuario, Activo, Clave, Vence, vPagina, iden);
                    // nombre and descripcion are copied as text, and DBNull becomes an empty
                    // string.
                    x.nombre = dt.Rows[0]["nombre"].ToString();
                    x.descripcion = dt.Rows[0]["descripcion"].ToString();
                    // The password column is copied into the object as stored text, with no
                    // transformation in this layer.
                    x.password = dt.Rows[0]["password"].ToString();
                    // fecha_creac and fecha_clave follow the same culture-dependent DateTime.Parse
                    // as the other date columns, and each throws on an empty value.
                    x.fecha_creac = DateTime.Parse(dt.Rows[0]["fecha_creac"].ToString());
                    x.fecha_clave = DateTime.Parse(dt.Rows[0]["fecha_clave"].ToString());
                    // dias_clave must be integer text. For example, "30" becomes 30.
                    x.dias_clave = int.Parse(dt.Rows[0]["dias_clave"].ToString());
                    x.activo = Boolean.Parse(dt.Rows[0]["activo"].ToString());
                    x.cambio_clave = Boolean.Parse(dt.Rows[0]["cambio_clave"].ToString());
                    // A NULL Fecha_acceso becomes an empty string, which makes DateTime.Parse
                    // throw. The lookup therefore only succeeds for users whose date columns are
                    // all filled.
                    x.Fecha_acceso = DateTime.Parse(dt.Rows[0]["Fecha_acceso"].ToString());
                    // The layout columns are copied as plain strings with no parsing, so any
                    // stored text, including an empty one, is accepted.
                    x.layout = dt.Rows[0]["layout"].ToString();
                    x.admin = Boolean.Parse(dt.Rows[0]["admin"].ToString());
                    x.layout_acc = dt.Rows[0]["layout_acc"].ToString();
                    x.layout_pos = dt.Rows[0]["layout_pos"].ToString();
                    x.layout_inv = dt.Rows[0]["layout_inv"].ToString();
                    x.layout_fa = dt.Rows[0]["layout_fa"].ToString();
                    x.layout_pr = dt.Rows[0]["layout_pr"].ToString();
                    x.clave_tarj = dt.Rows[0]["clave_tarj"].ToString();
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Metodo encargado de obtener los datos de los Operadores
        /// </summary>
        public static System.Data.DataTable GetUsuario(Global.Usuario elemento, bool Usuario, bool Activo, bool Clave, bool Vence, int vPagina, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // All seven arguments are forwarded unchanged, and the full table is returned, so
                // callers can page through several users with vPagina.
                return Management.Data.Access.GetUsuario(elemento, Usuario, Activo, Clave, Vence, vPagina, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This takes no identity argument, so the query does not depend on the per-user cache.
        /// </summary>
        public static System.Data.DataTable RepUsuario(int Usuario, int Clave, int rUsuario, int rClave)
        {
            try
            {
                // The four int arguments are forwarded in the order Usuario, Clave, rUsuario,
                // rClave. Because all four are int, swapping two of them still compiles.
                return Management.Data.Access.RepUsuario(Usuario, Clave, rUsuario, rClave);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Método encargado de realizar operaciones de actualización de datos contra la base de datos
        /// </summary>
        /// <param name="elemento">Parametro tipo Global.Usuario</param>
        /// <returns>Retorna un entero con la respuesta de la operacion de base de datos</returns>
        public static int PutUsuario(Global.Usuario elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Forwards the Usuario object, including its password field as held, and returns
                // the data layer's int.
                return Management.Data.Access.PutUsuario(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable GetUsuarioCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Takes the identity and returns the operator list table.
                return Management.Data.Access.GetUsuarioCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable Get_UsuarioCombo()
        {
            try
            {
                // Takes no identity and returns the table from Data.Access.Get_UsuarioCombo
                // unchanged.
                return Management.Data.Access.Get_UsuarioCombo();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Método encargado de actualizar los datos de configuración de un operador en especifico
        /// </summary>
        /// <param name="id_operador">Identificador de operador a modificar</param>
        /// <param name="id_plantilla">Identificador de plantilla a aplicar</param>
        public static int PutBtnPlantillaUsuario(int id_operador, int id_plantilla, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Both ids are forwarded as given, with no check here that the operator or the
                // template exists.
                return Management.Data.Access.PutBtnPlantillaUsuario(id_operador, id_plantilla, iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable GetPermisosDatosUsuario(Global.Dato elementoD, Global.Modulo elementoM, int id_operador, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Combines a Dato filter, a Modulo filter and an operator id into one data call
                // and returns its table unmapped.
                return Management.Data.Access.GetPermisosDatosUsuario(elementoD, elementoM, id_operador, iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable RepPermisosDatosUsuario(int id_operador, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Takes only the operator id and the identity, without the Dato and Modulo filters
                // used by GetPermisosDatosUsuario.
                return Management.Data.Access.RepPermisosDatosUsuario(id_operador, iden);
            }
            catch
            {
                throw;
            }
        }

        public static int PutPermisosDatosUsuario(Global.Dato elementoD, int id_operador, int eli, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // eli is an int forwarded as is. Which values mark a grant or a removal is decided
                // by Data.Access.PutPermisosDatosUsuario.
                return Management.Data.Access.PutPermisosDatosUsuario(elementoD, id_operador, eli, iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable GetPermisosOpcionesUsuario(int multi_id, int opcion, int id_operador, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // multi_id, opcion, id_operador and Eliminado are passed through in order, and the
                // table is returned unchanged.
                return Management.Data.Access.GetPermisosOpcionesUsuario(multi_id, opcion, id_operador, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable RepPermisosOpcionesUsuario(int id_operador, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Takes only the operator id and the identity, and returns the report table for
                // that operator's option permissions.
                return Management.Data.Access.RepPermisosOpcionesUsuario(id_operador, iden);
            }
            catch
            {
                throw;
            }
        }

        public static int PutPermisosOpcionesUsuario(int multi_id, int opcion, int id_operador, int eli, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Forwards the same ids as the getter, with eli in place of the Eliminado flag,
                // and returns the data layer's int.
                return Management.Data.Access.PutPermisosOpcionesUsuario(multi_id, opcion, id_operador, eli, iden);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Plantillas
        /// <summary>
        /// Maps a Plantilla keyed by id_tip_oper. Only nombre and descripcion are read, and both
        /// are copied as text.
        /// </summary>
        public static Global.Plantilla GetPlantillas(int id_tip_oper, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Plantilla x = new Global.Plantilla();
                    x.id_tip_oper = id_tip_oper;
                DataTable dt = Management.Data.Access.GetPlantillas(x, Eliminado, iden);
                    x.nombre = dt.Rows[0]["nombre"].ToString();
                    x.descripcion = dt.Rows[0]["descripcion"].ToString();
                return x;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every matching Plantilla row unmapped.
        /// </summary>
        public static System.Data.DataTable GetPlantillas(Global.Plantilla elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetPlantillas(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same arguments as the filtered getter, sent to the separate RepPlantillas query.
        /// </summary>
        public static System.Data.DataTable RepPlantillas(Global.Plantilla elemento, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.RepPlantillas(elemento, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Relays the Plantilla write and returns its int.
        /// </summary>
        public static int PutPlantillas(Global.Plantilla elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.PutPlantillas(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the identity and returns the template list table.
        /// </summary>
        public static System.Data.DataTable GetPlantillasCombo(CyteLin.Objects.Identidad iden)
        {
            try
            {
                return Management.Data.Access.GetPlantillasCombo(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Takes no identity and returns the table from Data.Access.Get_PlantillasCombo unchanged.
        /// </summary>
        public static System.Data.DataTable Get_PlantillasCombo()
        {
            try
            {
                return Management.Data.Access.Get_PlantillasCombo();
            }
            catch
            {
                throw;
            }
        }
        public static System.Data.DataTable GetPermisosDatosPlantilla(int id_operador, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Unlike GetPermisosDatosUsuario, this takes only the id_operador value and the
                // identity, with no Dato or Modulo filter.
                return Management.Data.Access.GetPermisosDatosPlantilla(id_operador, iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable RepPermisosDatosPlantilla(int id_operador, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Forwards id_operador and the identity to the template data-permission report and
                // returns its table.
                return Management.Data.Access.RepPermisosDatosPlantilla(id_operador, iden);
            }
            catch
            {
                throw;
            }
        }

        public static int PutPermisosDatosPlantilla(Global.Dato elementoD, int id_operador, int eli, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Has the same parameter list as PutPermisosDatosUsuario but calls the template
                // version in the data layer.
                return Management.Data.Access.PutPermisosDatosPlantilla(elementoD, id_operador, eli, iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable GetPermisosOpcionesPlantilla(int multi_id, int opcion, int id_operador, bool Eliminado, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Mirrors GetPermisosOpcionesUsuario argument for argument, sent to the template
                // data method.
                return Management.Data.Access.GetPermisosOpcionesPlantilla(multi_id, opcion, id_operador, Eliminado, iden);
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable RepPermisosOpcionesPlantilla(int id_operador, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Forwards id_operador and the identity to the template option-permission report.
                return Management.Data.Access.RepPermisosOpcionesPlantilla(id_operador, iden);
            }
            catch
            {
                throw;
            }
        }

        public static int PutPermisosOpcionesPlantilla(int multi_id, int opcion, int id_operador, int eli, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Mirrors PutPermisosOpcionesUsuario, with eli forwarded as given, and returns the
                // data layer's int.
                return Management.Data.Access.PutPermisosOpcionesPlantilla(multi_id, opcion, id_operador, eli, iden);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Reportes
        /// <summary>
        /// Método encargado de realizar la captura de los datos referentes al alias de la impresora asociada
        /// a un registro de reportes
        /// </summary>
        /// <param name="id_repo">Parametro tipo Int</param>
        public static string GetImpresora(int id_repo, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // The printer alias string is returned as received, with no trimming, unlike the
                // cached getters that use TrimEnd.
                return Management.Data.Access.GetImpresora(id_repo, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Método encargado de realizar la captura de datos correspondientes al papel sobre el cual se imprimirá el recibo
        /// </summary>
        /// <param name="id_repo">Parametro tipo Int</param>
        public static Global.Papel GetPapeles(int id_repo, CyteLin.Objects.Identidad iden)
        {
            try
            {
                Global.Papel x = new Global.Papel();
                DataTable dt = Management.Data.Access.GetPapeles(id_repo, iden);
                // The paper's id_papel comes from the row, not from id_repo. The report id only
                // selects which paper row is returned.
                x.id_papel = int.Parse(dt.Rows[0]["id_papel"].ToString());
                x.descripcion = dt.Rows[0]["descripcion"].ToString();
                // ancho and largo must be integer text. For example, "80" becomes 80, while a
                // DBNull or a decimal such as "80.5" throws FormatException.
                x.ancho = int.Parse(dt.Rows[0]["ancho"].ToString());
                x.largo = int.Parse(dt.Rows[0]["largo"].ToString());
                return x;
            }
            catch
            {
                throw;
            }
        }

        public static System.Data.DataTable GetManPapeles()
        {
            try
            {
                // Reads the paper list from Data.External and takes no identity.
                return Data.External.GetManPapeles();
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// Método encargado de obtener una lista con los alias de las impresoras configuradas en el sistema
        /// </summary>
        public static System.Data.DataTable GetImpresoras(CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Takes only the identity and returns the printer list table unchanged.
                return Management.Data.Access.GetImpresoras(iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Metodo encargado de realizar el cambio en las asignaciones de impresoras para un reporte
        /// </summary>
        /// <param name="elemento">Parametro tipo Global.Impresora</param>
        public static int PutImpresoras(Global.Impresora elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Forwards the Impresora object and returns the data layer's int for the
                // report-printer assignment.
                return Management.Data.Access.PutImpresoras(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Metodo encargado de actualizar las impresoras de la configuracion del sistema
        /// </summary>
        /// <param name="elemento">Parametro tipo Global.Config</param>
        public static int PutConfigImpresoras(Global.Config elemento, CyteLin.Objects.Identidad iden)
        {
            try
            {
                // Takes the same Config type as PutConfiguracion but calls PutConfigImpresoras, a
                // separate data method that the summary above ties to the printer settings.
                return Management.Data.Access.PutConfigImpresoras(elemento, iden);
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #endregion MANTENIMIENTOS

    }
}
