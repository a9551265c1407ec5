using System;
using System.Data;

using System.Data.SqlClient;
using CyteLin.Objects;


namespace CyteLin.Data
{
    /// <summary>
    /// The class has only static methods and no fields, so calls may come in any order and from
    /// several requests at once; each method builds its own SqlConnection objects and none is kept
    /// between calls.
    /// </summary>
    public class Access
    {
        /// <summary>
        /// Returns only the first result set of GetInfoDS; if Consulta produces no result set at
        /// all (for example a plain UPDATE), Tables[0] throws IndexOutOfRangeException, which the
        /// bare throw passes on with its stack trace intact.
        /// </summary>
        public static DataTable GetInfo(string Consulta, Identidad iden)
        {
            try
            {
                return GetInfoDS(Consulta, iden).Tables[0];
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Consulta is sent verbatim as command text, so it may be a SELECT, an EXEC or a batch of
        /// statements; the caller is responsible for building it. iden is accepted for signature
        /// consistency with the other methods but does not reach the command.
        /// </summary>
        public static DataSet GetInfoDS(string Consulta, Identidad iden)
        {
            try
            {
                DataSet ds = new DataSet();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand(Consulta);
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                // Fill adds one DataTable per result set, in order and named Table, Table1 and so
                // on, so a batch of two SELECT statements yields ds.Tables[0] and ds.Tables[1].
                da.Fill(ds);
                cn.Close();

                return ds;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the NombreEmpresa column of the configuration row whose IdConfiguracion is 1 in
        /// SECUWCON. If no such row exists the table comes back with the column but zero rows.
        /// There is no try block, so any database error reaches the caller directly.
        /// </summary>
        public static DataTable GetConfigEmpresa(Identidad iden)
        {
            DataTable dt = new DataTable();
            SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
            SqlCommand cm = new SqlCommand("SELECT NombreEmpresa FROM SECUWCON WHERE IdConfiguracion = 1");
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = cm;
            cm.Connection = cn;

            cn.Open();
            da.Fill(dt);
            cn.Close();

            return dt;
        }
        /// <summary>
        /// Reads the sales tax figure from the same configuration row as GetConfigEmpresa and
        /// converts it to float.
        /// </summary>
        public static float GetConfigEmpresaImpVentas(Identidad iden)
        {
            DataTable dt = new DataTable();
            SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
            SqlCommand cm = new SqlCommand("SELECT ImpuestoVentas FROM SECUWCON WHERE IdConfiguracion = 1");
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = cm;
            cm.Connection = cn;

            cn.Open();
            da.Fill(dt);
            cn.Close();

            // The value goes through ToString and float.Parse, which use the current culture; a
            // stored 13 becomes 13f, a NULL becomes an empty string and throws FormatException,
            // and a missing row throws from Rows[0].
            return float.Parse(dt.Rows[0]["ImpuestoVentas"].ToString());
        }

        /* Configuracion */
        public static DataTable GetConfiguracion(Identidad iden)
        {
            // Returns every column of the IdConfiguracion 1 row of SECUWCON, so a column added to
            // the table appears in the result without code changes; a missing row gives an empty
            // table, not an error.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("SELECT * FROM SECUWCON WHERE IdConfiguracion = 1");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Saves the Captcha switch of the web configuration after a permission check, writes an
        /// audit row directly into Log_Sheet (not through External), and mirrors the new value into
        /// Globals.Memoria.CAPTCHA. Returns 1 on success and -2147483647 when the permission check
        /// does not return 1.
        /// </summary>
        public static int PutConfiguracion(Config elemento, Identidad iden)
        {
            try
            {
                int rValor;
                // Permission code 980007 is checked against iden.U; the same number is written as
                // @Opcion in the audit row below and is also used by PutImpresoras and
                // PutConfigImpresoras.
                int Permiso = Seguridad.VerificarPermiso(iden.U, 980007);
                // Starting value that survives when Permiso is anything other than 1, so callers
                // can tell a denied call from a successful one, which sets 1.
                rValor = -2147483647;
                if (Permiso == 1)
                {
                    // The per-user cache is fetched before any database work because its Nombre
                    // and UsrIP fields form the audit annotation written after the update.
                    Cache Memoria = MainCache.GetCache(iden.U);
                    try
                    {
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        try
                        {
                            cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                            // Only Captcha travels as a Bit parameter; the row key 94 is appended
                            // as a literal, so this update always targets the same WebConfig row.
                            SqlCommand cm = new SqlCommand("UPDATE WebConfig SET Captcha = @Captcha WHERE IdConfigWeb = " + 94);
                            cm.Parameters.Add("@Captcha", SqlDbType.Bit).Value = elemento.Captcha;
                            cm.Connection = cn;
                            cn.Open();
                            // The update and the log insert share one connection but no
                            // transaction, so each statement commits on its own; if the insert
                            // fails, the Captcha change already made stays in the database.
                            cm.ExecuteNonQuery();

                            // The insert targets Log_Sheet in the database named by
                            // Configuracion.SEVEN_MAN_DB using bracketed three-part names.
                            // id_terminal and id_datos are filled by TOP 1 subqueries ordered
                            // ascending, so they take the lowest id in Terminales and Datos; if
                            // either table is empty the subquery yields NULL.
                            cm = new SqlCommand("INSERT INTO [" + Configuracion.SEVEN_MAN_DB + "].[dbo].[Log_Sheet] " +
                            " (Marca, id_terminal, observaciones, id_oper, id_datos, id_opc)" +
                            " VALUES " +
                            " (@Fecha, (SELECT TOP 1 id_terminal FROM [" + Configuracion.SEVEN_MAN_DB + "].[dbo].[Terminales] ORDER BY id_terminal ASC), " +
                            " @Anotacion, @IdUsuario, (SELECT TOP 1 id_datos FROM [" + Configuracion.SEVEN_MAN_DB + "].[dbo].[Datos] ORDER BY id_datos ASC), @Opcion)");

                            // DateTime.Now is the clock of the machine running this code, not the
                            // database server's.
                            cm.Parameters.Add("@Fecha", SqlDbType.DateTime).Value = DateTime.Now;
                            // The annotation is built as "[" + Nombre + " @ " + UsrIP + "]"; with
                            // Nombre "admin" and UsrIP "host1" it becomes "[admin @ host1]", sent
                            // as VarChar of up to 255 characters.
                            cm.Parameters.Add("@Anotacion", SqlDbType.VarChar, 255).Value = "[" + Memoria.Nombre + " @ " + Memoria.UsrIP + "]";
                            cm.Parameters.Add("@IdUsuario", SqlDbType.Int).Value = iden.U;
                            cm.Parameters.Add("@Opcion", SqlDbType.Int).Value = 980007;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            cm.Connection = cn;

                            cm.ExecuteNonQuery();
                            cn.Close();

                            // The shared in-memory flag is changed only after both statements have
                            // succeeded, so when the method returns 1 memory and database agree.
                            Globals.Memoria.CAPTCHA = elemento.Captcha;


                            rValor = 1;
                        }
                        catch
                        {
                            // Close is called before rethrowing so the connection is released on
                            // failure; Close on a connection that is already closed or never
                            // opened does not throw.
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                    if (Permiso == 0)
                    {
                        // Only a Permiso of exactly 0 leaves this message in
                        // Globals.Memoria.Error; any other value besides 1 returns the sentinel
                        // without a message.
                        Globals.Memoria.Error = "Usuario no autorizado para realizar la acción";
                    }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        //Configuracion Usuario
        public static DataTable GetConfiguracionUsuario(Identidad iden)
        {
            // Calls WMAN_ConfiguracionUsuario_GetInfo with iden.U as @IdOperador, so the result is
            // scoped to whatever iden.U holds, not to a parameter the caller chooses.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_ConfiguracionUsuario_GetInfo] @IdOperador");
                cm.Parameters.Add("@IdOperador", SqlDbType.Int).Value = iden.U;
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Saves the printer settings of one operator inside a transaction and logs the change.
        /// Permission 980008 is checked against iden.U, but the row written is chosen by
        /// elemento.IdOperador, so the checked identity and the edited operator can differ.
        /// </summary>
        public static int PutConfiguracionUsuario(ConfigUsuario elemento, Identidad iden)
        {
            try
            {
                int Permiso = Seguridad.VerificarPermiso(iden.U, 980008);

                // Stays -1 only if the code never reaches the Id read; it is replaced by the
                // returned Id on success or by -2147483647 when Permiso is not 1.
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        // The transaction is begun right after Open; SqlClient requires every
                        // command run on cn while it is pending to carry it in Transaction, or
                        // ExecuteNonQuery and Fill throw InvalidOperationException.
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC [WMAN_ConfiguracionUsuario_PutInfo] @IdOperador, @impresora_sys, @impresora_sys_cheq, @impresora_sys_fact, @impresora_sys_rec");
                            cm.Parameters.Add("@IdOperador", SqlDbType.Int).Value = elemento.IdOperador;
                            // The four printer names are each sent as VarChar of up to 500
                            // characters, in the order the procedure's parameter list expects.
                            cm.Parameters.Add("@impresora_sys", SqlDbType.VarChar, 500).Value = elemento.impresora;
                            cm.Parameters.Add("@impresora_sys_cheq", SqlDbType.VarChar, 500).Value = elemento.impresora_cheq;
                            cm.Parameters.Add("@impresora_sys_fact", SqlDbType.VarChar, 500).Value = elemento.impresora_fact;
                            cm.Parameters.Add("@impresora_sys_rec", SqlDbType.VarChar, 500).Value = elemento.impresora_rec;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            // Fill is used instead of ExecuteNonQuery because the procedure is
                            // expected to return a result set whose first row carries the Id.
                            da.Fill(dt);

                            // If the procedure returns no rows, no Id column or a non-numeric
                            // value, this line throws and the catch below rolls the whole change
                            // back.
                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            // The log entry is written before Commit with the same connection and
                            // transaction, so it happens only when the save itself has already
                            // succeeded.
                            External.PutSevenManLogSheet(980008, "Cambiar la Configuracion del Usuario", cn, transaccion, iden);

                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            // Rollback comes before Close because closing first would leave no
                            // open connection for the rollback; the original exception is then
                            // rethrown.
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                    rValor = -2147483647;
                return rValor;
            }
            catch
            {
                throw;
            }
        }

        /* Accordion */
        public static DataTable GetAccordion(int IdUsuario, string LangCode, Identidad iden)
        {
            // Calls the Accordion procedure with an explicit IdUsuario and a language code of up
            // to 5 characters, rather than reading the user from iden.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [Accordion] @IdUsuario, @LangCode");
                cm.Parameters.Add("@IdUsuario", SqlDbType.Int).Value = IdUsuario;
                cm.Parameters.Add("@LangCode", SqlDbType.VarChar,5).Value = LangCode;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Stores one option's order and on/off state for a user through AccordionUser. Activar is
        /// an int but is sent as a Bit. The method returns 1 whenever ExecuteNonQuery completes
        /// without an exception; it opens no transaction and writes no log.
        /// </summary>
        public static int PutAccordionUser(int IdUsuario, int IdOpcion, int Orden, int Activar, Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [AccordionUser] @IdUsuario, @IdOpcion, @Orden, @Activar");
                cm.Parameters.Add("@IdUsuario", SqlDbType.Int).Value = IdUsuario;
                cm.Parameters.Add("@IdOpcion", SqlDbType.Int).Value = IdOpcion;
                cm.Parameters.Add("@Orden", SqlDbType.Int).Value = Orden;
                cm.Parameters.Add("@Activar", SqlDbType.Bit).Value = Activar;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                // ExecuteNonQuery runs the procedure directly; the adapter assigned above does not
                // take part in this call.
                cm.ExecuteNonQuery();
                cn.Close();

                return 1;
            }
            catch
            {
                throw;
            }
        }

        /* Configuracion de Servidor */
        public static DateTime GetFechaHotelera(Identidad iden)
        {
            // Reads fecha_hotelera from HOTETABL in the main database; TOP 1 without ORDER BY
            // takes whichever row the server returns first.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("SELECT TOP 1 fecha_hotelera FROM HOTETABL");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                // The date goes through ToString and DateTime.Parse, so the text produced and read
                // back depends on the current culture on both sides.
                return DateTime.Parse(dt.Rows[0]["fecha_hotelera"].ToString());
            }
            catch
            {
                // Any failure, including a connection error, an empty table or a NULL date, yields
                // 1 January 2000, so a caller sees that date rather than an exception.
                return new DateTime(2000, 1, 1);
            }
        }

        /* Catálogo de Terminales */
        public static DataTable GetTerminales(Terminal elemento, bool Eliminado, Identidad iden)
        {
            // Passes the terminal id and the Eliminado flag to WMAN_Terminales_GetInfo; which rows
            // come back for id 0 or for either flag value is decided by the procedure.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Terminales_GetInfo] @id_terminal, @Eliminado");
                cm.Parameters.Add("@id_terminal", SqlDbType.Int).Value = elemento.id_terminal;
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Report version of the terminal catalog; only the Eliminado flag is sent, so the whole
        /// catalog filtered by that flag comes back.
        /// </summary>
        public static DataTable RepTerminales(Terminal elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Terminales_RepInfo] @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts, edits or deactivates a terminal inside a transaction, reading the resulting Id
        /// from whatever result sets the procedure returns, then logs under code 940008.
        /// </summary>
        public static int PutTerminales(Terminal elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            // A DataSet is used here instead of a DataTable because the procedure
                            // may return more than one result set, and the loop below inspects all
                            // of them.
                            DataSet ds = new DataSet();
                            SqlCommand cm = new SqlCommand("EXEC [WMAN_Terminales_PutInfo] @id_terminal, @nombre, @activa");
                            cm.Parameters.Add("@id_terminal", SqlDbType.Int).Value = elemento.id_terminal;
                            cm.Parameters.Add("@nombre", SqlDbType.VarChar, 100).Value = elemento.nombre;
                            cm.Parameters.Add("@activa", SqlDbType.Bit).Value = elemento.activa;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(ds);

                            // Every table is tried in order and each one that parses overwrites
                            // rValor, so the last parsable Id wins; for result sets whose first
                            // rows hold Id 5 and then Id 7 the method returns 7, and if none parse
                            // it stays -1.
                            foreach (DataTable tbl in ds.Tables)
                            {
                                try
                                {
                                    rValor = int.Parse(tbl.Rows[0]["Id"].ToString());
                                }
                                catch
                                {
                                    //Se supone q si da error por aki, el sp no devolvio una tabla de 1 fila, o con error q empieze en Error_ o no se puso el Exec/Execute
                                }
                            }

                            //Log-Sheet
                            string Texto;
                            // The verb logged is chosen by state first: activa false gives
                            // Eliminar whatever the id; otherwise id 0 gives Crear and any other
                            // id gives Editar.
                            if (!elemento.activa)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_terminal == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // The log records elemento.id_terminal as passed in, so a new terminal
                            // is logged with id 0, not with the Id just read from the procedure.
                            External.PutSevenManLogSheet(940008, Texto + " Terminales [" +
                                                    elemento.id_terminal + " - " + elemento.nombre + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            // Any failure, including a failure inside the logging call, rolls back
                            // both the terminal change and the log entry written on this
                            // transaction.
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns only rows with activa = 1, sorted by nombre; since every returned row has activa
        /// 1, the second sort key does not change the order.
        /// </summary>
        public static DataTable GetTerminalesCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("SELECT * FROM Terminales WHERE activa = 1 ORDER BY nombre, activa");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Entidades */
        public static DataTable GetEntidades(Entidad elemento, bool Eliminado, Identidad iden)
        {
            // The Eliminado argument is sent to WMAN_Entidades_GetInfo as the @Activo parameter,
            // so its meaning depends on how that procedure reads @Activo.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Entidades_GetInfo] @id_juego, @Activo");
                cm.Parameters.Add("@id_juego", SqlDbType.Int).Value = elemento.id_juego;
                cm.Parameters.Add("@Activo", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Report listing of entities filtered only by the Eliminado flag.
        /// </summary>
        public static DataTable RepEntidades(Entidad elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Entidades_RepInfo] @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Creates, edits or deactivates an entity inside a transaction, reading the Id from any
        /// result set the procedure returns, and logs under code 940003.
        /// </summary>
        public static int PutEntidades(Entidad elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            // DataSet again, for the same multi-result handling as PutTerminales.
                            DataSet ds = new DataSet();
                            SqlCommand cm = new SqlCommand("EXEC [WMAN_Entidades_PutInfo] @id_juegos, @descripcion, @activo, @log_sheet, @front_principal");
                            // The entity id is sent as @id_juegos, with a trailing s, matching the
                            // procedure's parameter list; descripcion is limited to 50 characters.
                            cm.Parameters.Add("@id_juegos", SqlDbType.Int).Value = elemento.id_juego;
                            cm.Parameters.Add("@descripcion", SqlDbType.VarChar, 50).Value = elemento.descripcion;
                            cm.Parameters.Add("@activo", SqlDbType.Bit).Value = elemento.activo;
                            cm.Parameters.Add("@log_sheet", SqlDbType.Bit).Value = elemento.log_sheet;
                            cm.Parameters.Add("@front_principal", SqlDbType.Int).Value = elemento.front_principal;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(ds);

                            // Each result set's first row is tried in turn and the last parsable
                            // Id is kept; unparsable sets are skipped silently and leave rValor at
                            // its previous value.
                            foreach (DataTable tbl in ds.Tables)
                            {
                                try
                                {
                                    rValor = int.Parse(tbl.Rows[0]["Id"].ToString());
                                }
                                catch
                                {
                                    //Se supone q si da error por aki, el sp no devolvio una tabla de 1 fila, o con error q empieze en Error_ o no se puso el Exec/Execute
                                }
                            }

                            //Log-Sheet
                            string Texto;
                            // activo false forces Eliminar; otherwise id_juego 0 means Crear and
                            // anything else Editar.
                            if (!elemento.activo)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_juego == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // log_sheet is written through bool.ToString, so the log shows True or
                            // False; the log uses the id as passed in, 0 for a new entity.
                            External.PutSevenManLogSheet(940003, Texto + " Entidades [" +
                                                    elemento.id_juego + " - " + elemento.descripcion + " - " + elemento.log_sheet.ToString() + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Lists active rows of Juegos_Datos ordered by descripcion; activo in the ORDER BY cannot
        /// change the order because all rows returned share activo = 1.
        /// </summary>
        public static DataTable GetEntidadesCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("SELECT * FROM Juegos_Datos WHERE activo = 1 ORDER BY descripcion, activo");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Parameterless combo source; takes no Identidad, so nothing about the caller reaches the
        /// procedure.
        /// </summary>
        public static DataTable Get_BasesFrontCombo()
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Ent_DatosFront_GetCombo]");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Bases de Datos */
        public static DataTable GetDatos(Dato elemento, Identidad iden)
        {
            // Returns the database connection catalog for one id_juego and then passes the column
            // at position 7 of every row through Seguridad.PassED.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Datos_GetInfo] @id_juego");
                cm.Parameters.Add("@id_juego", SqlDbType.Int).Value = elemento.id_juego;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                // The conversion runs after the connection is closed and only changes the
                // in-memory table; it addresses the column by position, so a change in the
                // procedure's column order would send a different column through PassED.
                foreach (DataRow dtr in dt.Rows)
                {
                    // A DBNull value becomes an empty string through ToString before PassED sees
                    // it.
                    dtr[7] = Seguridad.PassED(dtr[7].ToString());
                }

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Report listing of database connections filtered by the Eliminado flag; PassED is not
        /// applied here.
        /// </summary>
        public static DataTable RepDatos(Dato elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Datos_RepInfo] @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Saves a database connection entry. It first connects to the target database to read its
        /// id_modulo, failing with ERR_MAN_BD_OTR_SYS if that cannot be read, then saves the entry
        /// in the main database inside a transaction, runs an audit-link procedure for module 1
        /// databases, logs and commits.
        /// </summary>
        public static int PutDatos(Dato elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    string SERVIDOR = "";
                    // The server name as typed is kept in SERVIDOR because elemento.servidor may
                    // be overwritten on the next line, and the saved record must still hold the
                    // original name.
                    SERVIDOR = elemento.servidor;
                    // linked_server must not be null, since Length on null throws before any
                    // database work. When it is set, elemento.servidor is replaced on the caller's
                    // own object and later code uses the linked server name.
                    if (elemento.linked_server.Length > 0)
                    {
                        elemento.servidor = elemento.linked_server;
                    }
                    try
                    {
                        DataTable dt_consulta = new DataTable();
                        // The probe connects with the target's own credentials and the password
                        // exactly as supplied by the caller, before PassED is applied for storage.
                        SqlConnection cn_consulta = new SqlConnection(Configuracion.CONEXION_BD(elemento.servidor, elemento.base_datos, elemento.login, elemento.password));
                        SqlCommand cm_consulta = new SqlCommand("SELECT TOP 1 id_modulo FROM IHIdentification");

                        SqlDataAdapter da_consulta = new SqlDataAdapter();
                        da_consulta.SelectCommand = cm_consulta;
                        cm_consulta.Connection = cn_consulta;

                        cn_consulta.Open();
                        // The finally block closes the probe connection even when Fill throws, and
                        // the exception from Fill then leaves the method.
                        try { da_consulta.Fill(dt_consulta); }
                        finally { cn_consulta.Close(); }

                        try
                        {
                            // Rows[0] throws on an empty IHIdentification table and the parse
                            // throws on NULL or non-numeric values; both cases are turned into the
                            // single error text below.
                            elemento.id_modulo = int.Parse(dt_consulta.Rows[0]["id_modulo"].ToString());
                        }
                        catch
                        {
                            // Callers receive the fixed message ERR_MAN_BD_OTR_SYS rather than the
                            // underlying exception, so the original cause is not passed on.
                            throw new Exception("ERR_MAN_BD_OTR_SYS");
                        }

                        try
                        {
                            SqlTransaction transaccion;
                            SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                            cn.Open();
                            transaccion = cn.BeginTransaction();

                            try
                            {
                                DataTable dt = new DataTable();
                                SqlCommand cm = new SqlCommand("EXEC WMAN_Datos_PutInfo @id_datos, @id_juego, @id_modulo, @base_datos, @descripcion, @origen_datos, @login, @password, @servidor, @backup_antes, @backup_desp, @linked_server, @eliminado");
                                cm.Parameters.Add("@id_datos", SqlDbType.Int).Value = elemento.id_datos;
                                cm.Parameters.Add("@id_juego", SqlDbType.Int).Value = elemento.id_juego;
                                // id_modulo is the value just read from the target database, not
                                // anything the caller supplied, so it overwrites whatever elemento
                                // carried in.
                                cm.Parameters.Add("@id_modulo", SqlDbType.Int).Value = elemento.id_modulo;
                                cm.Parameters.Add("@base_datos", SqlDbType.VarChar, 30).Value = elemento.base_datos;
                                cm.Parameters.Add("@descripcion", SqlDbType.VarChar, 32).Value = elemento.descripcion;
                                cm.Parameters.Add("@origen_datos", SqlDbType.VarChar, 30).Value = elemento.origen_datos;
                                cm.Parameters.Add("@login", SqlDbType.VarChar, 40).Value = elemento.login;
                                // The password is stored after Seguridad.PassED, as VarChar of up
                                // to 15 characters, while the probe above used it unchanged.
                                cm.Parameters.Add("@password", SqlDbType.VarChar, 15).Value = Seguridad.PassED(elemento.password);
                                // The stored server is the original SERVIDOR, and the linked
                                // server name is stored separately in @linked_server.
                                cm.Parameters.Add("@servidor", SqlDbType.VarChar, 40).Value = SERVIDOR;
                                cm.Parameters.Add("@backup_antes", SqlDbType.VarChar, 40).Value = elemento.backup_antes;
                                cm.Parameters.Add("@backup_desp", SqlDbType.VarChar, 40).Value = elemento.backup_desp;
                                cm.Parameters.Add("@linked_server", SqlDbType.VarChar, 100).Value = elemento.linked_server;
                                cm.Parameters.Add("@eliminado", SqlDbType.Int).Value = elemento.eliminado;
                                cm.Connection = cn;
                                cm.Transaction = transaccion;

                                SqlDataAdapter da = new SqlDataAdapter();
                                da.SelectCommand = cm;
                                da.Fill(dt);

                                // The procedure may name its key column Id or id_datos; the first
                                // is tried and the second is the fallback, and if both fail the
                                // second exception reaches the outer catch and rolls back.
                                try
                                {
                                    rValor = int.Parse(dt.Rows[0]["Id"].ToString());
                                }
                                catch
                                {
                                    rValor = int.Parse(dt.Rows[0]["id_datos"].ToString());
                                }

                                // Module 1 databases get FDK_Link_Auditoria run inside them, as
                                // part of the same transaction as the catalog save.
                                if (elemento.id_modulo == 1) //PMS
                                {
                                    // The database name is trimmed and every ] is doubled so it
                                    // stays inside the brackets; base_datos " Hotel " produces
                                    // EXEC [Hotel]..FDK_Link_Auditoria, run in that database's
                                    // default schema on the main server.
                                    cm = new SqlCommand("EXEC [" + elemento.base_datos.Trim().Replace("]", "]]") + "]..FDK_Link_Auditoria @base_datos_aud, @servidor");
                                    // The audit database name is derived by suffix: base_datos "
                                    // Hotel " gives "Hotel_Aud".
                                    cm.Parameters.Add("@base_datos_aud", SqlDbType.VarChar, 30).Value = elemento.base_datos.Trim() + "_Aud";
                                    // This is elemento.servidor after the earlier replacement, so
                                    // it is the linked server name whenever one was given.
                                    cm.Parameters.Add("@servidor", SqlDbType.VarChar, 40).Value = elemento.servidor.Trim();
                                    cm.Connection = cn;
                                    cm.Transaction = transaccion;
                                    cm.ExecuteNonQuery();
                                }


                                //Log-Sheet
                                string Texto;
                                // eliminado is an int here and only the value 1 selects Eliminar;
                                // id_datos 0 means Crear, anything else Editar.
                                if (elemento.eliminado == 1)
                                    Texto = "Eliminar";
                                else
                                    if (elemento.id_datos == 0)
                                        Texto = "Crear";
                                    else
                                        Texto = "Editar";
                                // The log masks two fields with ***: the first slot and the
                                // password slot; the remaining fields are joined with " - " in a
                                // fixed order under code 100601.
                                External.PutSevenManLogSheet(100601, Texto + " Datos [*** - " +
                                                               elemento.id_juego + " - " +
                                                               elemento.id_modulo + " - " +
                                                               elemento.base_datos + " - " +
                                                               elemento.origen_datos + " - " +
                                                               "***" + " - " +
                                                               elemento.login + " - " +
                                                               elemento.servidor + " - " +
                                                               elemento.descripcion + " - " +
                                                               elemento.backup_antes + " - " +
                                                               elemento.backup_desp + "]", cn, transaccion, iden);
                                // Commit happens only after the catalog save, the optional audit
                                // link and the log all succeeded; any earlier exception reaches
                                // the catch and rolls all three back.
                                transaccion.Commit();
                                cn.Close();
                            }
                            catch
                            {
                                transaccion.Rollback();
                                cn.Close();
                                throw;
                            }
                        }
                        catch
                        {
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Lists Datos rows with eliminado = 0 ordered by base_datos then descripcion; stored
        /// passwords come back as stored, without PassED.
        /// </summary>
        public static DataTable GetDatosCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("SELECT * FROM Datos WHERE eliminado = 0 ORDER BY base_datos, descripcion");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the business date from a target database described by elemento, choosing the table
        /// by the id_modulo found in that database's IHIdentification table.
        /// </summary>
        public static DataTable GetFechaHotelera(Dato elemento, Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                // Connects to the target with the credentials held in elemento as they are,
                // without PassED.
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_BD(elemento.servidor, elemento.base_datos, elemento.login, elemento.password));
                DataTable comprobacion = new DataTable();
                SqlCommand cmComprobacion = new SqlCommand("SELECT TOP 1 id_modulo FROM IHIdentification"); //Modulo
                SqlDataAdapter daComprobacion = new SqlDataAdapter();
                daComprobacion.SelectCommand = cmComprobacion;
                cmComprobacion.Connection = cn;
                // Fill opens a closed connection itself and closes it again afterwards, which is
                // why no Open precedes this call while the later branches open explicitly.
                daComprobacion.Fill(comprobacion);

                // Value "1" reads fecha_hotelera from HOTETABL; the result column name differs
                // from the "4" branch, so callers must check which column came back.
                if (comprobacion.Rows[0][0].ToString() == "1") //PMS
                {
                    SqlCommand cm = new SqlCommand("SELECT TOP 1 fecha_hotelera FROM HOTETABL");
                    SqlDataAdapter da = new SqlDataAdapter();

                    da.SelectCommand = cm;
                    cm.Connection = cn;

                    // The explicit Open is needed here because the Fill above left the connection
                    // closed again.
                    cn.Open();
                    da.Fill(dt);
                    cn.Close();
                }

                // Value "4" reads fecha_dia from STOKTABL; the two checks are independent, and any
                // other module value leaves dt empty with no columns at all.
                if (comprobacion.Rows[0][0].ToString() == "4") //Inventario
                {
                    SqlCommand cm = new SqlCommand("SELECT TOP 1 fecha_dia FROM STOKTABL"); //Inventario
                    SqlDataAdapter da = new SqlDataAdapter();

                    da.SelectCommand = cm;
                    cm.Connection = cn;

                    cn.Open();
                    da.Fill(dt);
                    cn.Close();
                }
                return dt;
            }
            catch
            {
                // On any failure, including an empty IHIdentification table or a refused login, a
                // table with a single Fecha column and no rows is returned instead of an
                // exception.
                DataTable bad = new DataTable();
                bad.Columns.Add(new DataColumn("Fecha"));
                return bad;
            }
        }
        /// <summary>
        /// Sets the business date in a target database inside a transaction on that target's own
        /// connection, updates only module "1" databases, logs the change on the same connection
        /// and returns -1 when nothing throws.
        /// </summary>
        public static int PutFechaHotelera(Dato elemento, DateTime Fecha, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        DataTable dt = new DataTable();
                        SqlTransaction transaccion;
                        // Everything in this method, including the log entry, runs on the target
                        // database's connection rather than the main one.
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_BD(elemento.servidor, elemento.base_datos, elemento.login, elemento.password));
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable comprobacion = new DataTable();
                            SqlCommand cmComprobacion = new SqlCommand("SELECT TOP 1 id_modulo FROM IHIdentification"); //Modulo
                            cmComprobacion.Connection = cn;
                            // The module probe is enlisted in the transaction because SqlClient
                            // refuses commands on a connection with a pending transaction unless
                            // they carry it.
                            cmComprobacion.Transaction = transaccion;
                            SqlDataAdapter daComprobacion = new SqlDataAdapter();
                            daComprobacion.SelectCommand = cmComprobacion;
                            daComprobacion.Fill(comprobacion);

                            // Only value "1" updates anything; for any other module the method
                            // still logs an Editar entry and commits.
                            if (comprobacion.Rows[0][0].ToString() == "1") //PMS
                            {
                                // The UPDATE has no WHERE clause, so every row in HOTETABL
                                // receives the new date.
                                SqlCommand cm = new SqlCommand("UPDATE HOTETABL SET fecha_hotelera = @fecha_hotelera");
                                cm.Parameters.Add("@fecha_hotelera", SqlDbType.DateTime).Value = Fecha;
                                cm.Connection = cn;
                                cm.Transaction = transaccion;

                                SqlDataAdapter da = new SqlDataAdapter();
                                da.SelectCommand = cm;

                                // Fill runs the UPDATE; it returns no result set, so dt stays
                                // empty and is not read afterwards.
                                da.Fill(dt);
                            }

                            string Texto;
                            Texto = "Editar";
                            // Logged under code 940003, the same code PutEntidades uses; Fecha is
                            // turned into text with the current culture's default DateTime format.
                            External.PutSevenManLogSheet(940003, Texto + " Fecha Hotelera [" +
                                                   Fecha + " - " + elemento.base_datos + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                // Nothing assigns rValor after its initial -1, so success returns -1 and failure
                // shows up only as an exception.
                return rValor;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Empresas */
        public static DataTable GetEmpresas(Empresa elemento, Identidad iden)
        {
            // Runs WMAN_Empresa_GetInfo without parameters; elemento and iden do not reach the
            // query, so every call returns the same set.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_Empresa_GetInfo");

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Parameterless report of companies; like GetEmpresas, the arguments do not affect the
        /// query.
        /// </summary>
        public static DataTable RepEmpresas(Empresa elemento, Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_Empresa_RepInfo");

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Creates or edits a company inside a transaction and logs it under the code in
        /// Globals.CatalogCodes.Empresa.
        /// </summary>
        public static int PutEmpresas(Empresa elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_Empresa_PutInfo @id_entidad, @nombre, @direccion1, @telefonos, @fax, @e_mail, @fecha_entidad, @juego_activo, @cedula");
                            cm.Parameters.Add("@id_entidad", SqlDbType.Int).Value = elemento.id_entidad;
                            cm.Parameters.Add("@nombre", SqlDbType.VarChar, 50).Value = elemento.nombre;
                            // Field sizes follow the procedure's parameters: nombre 50, direccion1
                            // 400, telefonos and e_mail 80, fax 40 and cedula 100 characters.
                            cm.Parameters.Add("@direccion1", SqlDbType.VarChar, 400).Value = elemento.direccion1;
                            cm.Parameters.Add("@telefonos", SqlDbType.VarChar, 80).Value = elemento.telefonos;
                            cm.Parameters.Add("@fax", SqlDbType.VarChar, 40).Value = elemento.fax;
                            cm.Parameters.Add("@e_mail", SqlDbType.VarChar, 80).Value = elemento.e_mail;
                            cm.Parameters.Add("@fecha_entidad", SqlDbType.DateTime).Value = elemento.fecha_entidad;
                            cm.Parameters.Add("@juego_activo", SqlDbType.Int).Value = elemento.juego_activo;
                            cm.Parameters.Add("@cedula", SqlDbType.VarChar, 100).Value = elemento.cedula;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            // A missing row or non-numeric Id throws here and rolls the company
                            // change back.
                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // There is no delete branch here: id_entidad 0 means Crear and any
                            // other id Editar.
                            if (elemento.id_entidad == 0)
                                Texto = "Crear";
                            else
                                Texto = "Editar";
                            // The log code is the enum member cast to int; cedula and juego_activo
                            // are saved but left out of the log text.
                            External.PutSevenManLogSheet((int)Globals.CatalogCodes.Empresa, Texto + " Entidad [" +
                                                   elemento.id_entidad + " - " + elemento.nombre + " - " + elemento.direccion1 + " - " + elemento.telefonos + " - " +
                                                              elemento.fax + " - " + elemento.e_mail + " - " + elemento.fecha_entidad + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetEmpresasCombo(Identidad iden)
        {
            try
            {
                // Lists rows of Entidad with eliminado = 0, sorted by nombre.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("SELECT * FROM Entidad WHERE eliminado = 0 ORDER BY nombre");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Configuración de Moneda */
        public static DataTable GetMonedas(Moneda elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Passes the currency id and the Eliminado flag to WGP_Monedas_GetInfo; filtering
                // is decided by the procedure.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WGP_Monedas_GetInfo @id_mone, @Eliminado");
                cm.Parameters.Add("@id_mone", SqlDbType.Int).Value = elemento.id_mone;
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable RepMonedas(Moneda elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Report listing of currencies filtered by the Eliminado flag alone.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WGP_Monedas_RepInfo @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static int PutMonedas(Moneda elemento, Identidad iden)
        {
            try
            {
                // Saves a currency only if Seguridad.VerificarPermiso returns 1 for iden.U and
                // code 980001; the same code is used for the log entry.
                int Permiso = Seguridad.VerificarPermiso(iden.U, 980001);
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WGP_Monedas_PutInfo @id_mone, @cod_mone, @desc_mone, @tasa, @comision, @decimales, @convertible, @facturable, @fecha_ult, @refer_mone, @eliminado");
                            cm.Parameters.Add("@id_mone", SqlDbType.Int).Value = elemento.id_mone;
                            // Currency code limited to 3 characters and description to 18,
                            // matching the procedure's declared sizes.
                            cm.Parameters.Add("@cod_mone", SqlDbType.VarChar, 3).Value = elemento.cod_mone;
                            cm.Parameters.Add("@desc_mone", SqlDbType.VarChar, 18).Value = elemento.desc_mone;
                            // tasa and comision are sent as Float, so they carry double precision,
                            // not a fixed decimal scale.
                            cm.Parameters.Add("@tasa", SqlDbType.Float).Value = elemento.tasa;
                            cm.Parameters.Add("@comision", SqlDbType.Float).Value = elemento.comision;
                            cm.Parameters.Add("@decimales", SqlDbType.Int).Value = elemento.decimales;
                            cm.Parameters.Add("@convertible", SqlDbType.Bit).Value = elemento.convertible;
                            cm.Parameters.Add("@facturable", SqlDbType.Bit).Value = elemento.facturable;
                            cm.Parameters.Add("@fecha_ult", SqlDbType.DateTime).Value = elemento.fecha_ult;
                            cm.Parameters.Add("@refer_mone", SqlDbType.Bit).Value = elemento.refer_mone;
                            cm.Parameters.Add("@eliminado", SqlDbType.Bit).Value = elemento.eliminado;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            // The Id column of the procedure's first row becomes the return value;
                            // for a new currency this is the id the procedure assigned.
                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // eliminado is a bool here; true gives Eliminar, otherwise id_mone 0
                            // gives Crear and any other id Editar.
                            if (elemento.eliminado)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_mone == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // The log lists every saved field joined by " - ", with bools as True
                            // or False and numbers and dates in the current culture.
                            External.PutSevenManLogSheet(980001, Texto + " Monedas [" +
                                                    elemento.id_mone + " - " + elemento.cod_mone + " - " + elemento.desc_mone + " - " + elemento.tasa + " - " + elemento.comision + " - " +
                                                              elemento.decimales + " - " + elemento.convertible.ToString() + " - " + elemento.facturable.ToString() + " - " +
                                                              elemento.fecha_ult + " - " + elemento.refer_mone.ToString() + " - " + elemento.eliminado.ToString() + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                    rValor = -2147483647;
                // Returns the saved Id, or -2147483647 when the permission check did not return 1.
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetMonedasCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Lists rows of SICLAMON with eliminado = 0, ordered by desc_mone.
                SqlCommand cm = new SqlCommand("SELECT * FROM SICLAMON WHERE eliminado = 0 ORDER BY desc_mone");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Configuración de Nacionalidad */
        public static DataTable GetNacionalidades(Nacionalidad elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Passes the nationality id and Eliminado flag to WGP_Nacionalidades_GetInfo.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WGP_Nacionalidades_GetInfo @id_naci, @Eliminado");
                cm.Parameters.Add("@id_naci", SqlDbType.Int).Value = elemento.id_naci;
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable RepNacionalidades(Nacionalidad elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Report listing of nationalities filtered by Eliminado only.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WGP_Nacionalidades_RepInfo @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static int PutNacionalidades(Nacionalidad elemento, Identidad iden)
        {
            try
            {
                // Permission code 980002 gates the save and is reused as the log code.
                int Permiso = Seguridad.VerificarPermiso(iden.U, 980002);
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WGP_Nacionalidades_PutInfo @id_naci, @nacionalidad, @desc_nac, @eliminado");
                            cm.Parameters.Add("@id_naci", SqlDbType.Int).Value = elemento.id_naci;
                            // nacionalidad is a code of up to 3 characters and desc_nac up to 30.
                            cm.Parameters.Add("@nacionalidad", SqlDbType.VarChar, 3).Value = elemento.nacionalidad;
                            cm.Parameters.Add("@desc_nac", SqlDbType.VarChar, 30).Value = elemento.desc_nac;
                            cm.Parameters.Add("@eliminado", SqlDbType.Bit).Value = elemento.eliminado;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // A bool eliminado of true gives Eliminar; otherwise id 0 gives Crear,
                            // anything else Editar.
                            if (elemento.eliminado)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_naci == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            External.PutSevenManLogSheet(980002, Texto + " Nacionalidades [" +
                                                    elemento.id_naci + " - " + elemento.nacionalidad + " - " + elemento.desc_nac + " - " + elemento.eliminado.ToString() + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                    rValor = -2147483647;
                // Returns the saved Id, or -2147483647 when permission was not granted.
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetNacionalidadesCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Lists rows of HOTENACI with eliminado = 0, ordered by the nationality code.
                SqlCommand cm = new SqlCommand("SELECT * FROM HOTENACI WHERE eliminado = 0 ORDER BY nacionalidad");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Configuración de Impuestos */
        public static DataTable GetImpuestos(Impuesto elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Passes the tax id and Eliminado flag to WGP_Impuestos_GetInfo.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WGP_Impuestos_GetInfo @id_impu, @Eliminado");
                    cm.Parameters.Add("@id_impu", SqlDbType.Int).Value = elemento.id_impu;
                    cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                    SqlDataAdapter da = new SqlDataAdapter();

                    da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable RepImpuestos(Impuesto elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Report listing of taxes filtered by Eliminado.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WGP_Impuestos_RepInfo @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static int PutImpuestos(Impuesto elemento, Identidad iden)
        {
            try
            {
                // Permission code 980003 gates the save and is reused as the log code.
                int Permiso = Seguridad.VerificarPermiso(iden.U, 980003);
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WGP_Impuestos_PutInfo @id_impu, @desc_impu, @porc_impu, @afecta_cange, @nivel, @apli_sup, @eliminado");
                            cm.Parameters.Add("@id_impu", SqlDbType.Int).Value = elemento.id_impu;
                            cm.Parameters.Add("@desc_impu", SqlDbType.VarChar, 30).Value = elemento.desc_impu;
                            // porc_impu is sent as Float; a 13 percent tax is whatever number the
                            // caller put in, as the value is passed on without scaling.
                            cm.Parameters.Add("@porc_impu", SqlDbType.Float).Value = elemento.porc_impu;
                            cm.Parameters.Add("@afecta_cange", SqlDbType.Bit).Value = elemento.afecta_cange;
                            cm.Parameters.Add("@nivel", SqlDbType.Int).Value = elemento.nivel;
                            cm.Parameters.Add("@apli_sup", SqlDbType.Bit).Value = elemento.apli_sup;
                            cm.Parameters.Add("@eliminado", SqlDbType.Bit).Value = elemento.eliminado;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // eliminado true gives Eliminar; otherwise id_impu 0 gives Crear, any
                            // other id Editar.
                            if (elemento.eliminado)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_impu == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // The log carries every saved field, with bools written as True or
                            // False.
                            External.PutSevenManLogSheet(980003, Texto + " Impuestos [" +
                                                    elemento.id_impu + " - " + elemento.desc_impu + " - " + elemento.porc_impu + " - " + elemento.afecta_cange.ToString() + " - " + elemento.nivel + " - " +
                                                              elemento.apli_sup.ToString() + " - " + elemento.eliminado.ToString() + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                    rValor = -2147483647;
                // Returns the saved Id, or -2147483647 when permission was not granted.
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetImpuestosCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Lists rows of SICLAIMP with eliminado = 0, ordered by desc_impu.
                SqlCommand cm = new SqlCommand("SELECT * FROM SICLAIMP WHERE eliminado = 0 ORDER BY desc_impu");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Módulos */
        public static DataTable GetModulos(Modulo elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Passes the module id and Eliminado flag to WMAN_Modulos_GetInfo.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_Modulos_GetInfo @id_modulo, @Eliminado");
                cm.Parameters.Add("@id_modulo", SqlDbType.Int).Value = elemento.id_modulo;
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable RepModulos(Identidad iden)
        {
            try
            {
                // Parameterless report of all modules.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_Modulos_RepInfo");

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Creates or edits a module inside a transaction and logs it under code 940002, the same
        /// code used by PutAplicaciones and PutOpciones.
        /// </summary>
        public static int PutModulos(Modulo elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_Modulos_PutInfo @id_modulo, @desc_modulo, @conexion, @base_datos, @activo");
                            cm.Parameters.Add("@id_modulo", SqlDbType.Int).Value = elemento.id_modulo;
                            cm.Parameters.Add("@desc_modulo", SqlDbType.VarChar, 50).Value = elemento.desc_modulo;
                            // conexion and base_datos are limited to 20 characters each,
                            // desc_modulo to 50.
                            cm.Parameters.Add("@conexion", SqlDbType.VarChar, 20).Value = elemento.conexion;
                            cm.Parameters.Add("@base_datos", SqlDbType.VarChar, 20).Value = elemento.base_datos;
                            cm.Parameters.Add("@activo", SqlDbType.Bit).Value = elemento.activo;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // Here activo true selects the verb Eliminar, the reverse of the
                            // entity and terminal writers where a false flag selects it.
                            if (elemento.activo)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_modulo == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // The module id in the log is the one passed in, so new modules appear
                            // with id 0.
                            External.PutSevenManLogSheet(940002, Texto + " Modulos [" +
                                                    elemento.id_modulo + " - " + elemento.desc_modulo + " - " + elemento.conexion + " - " + elemento.base_datos + " - " +
                                                              elemento.activo.ToString() + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetModulosCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Returns Modulo rows whose activo column is 0, ordered by desc_modulo.
                SqlCommand cm = new SqlCommand("SELECT * FROM Modulo WHERE activo = 0 ORDER BY desc_modulo, activo");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Parameterless combo source for modules, with no Identidad argument.
        /// </summary>
        public static DataTable Get_ModulosCombo()
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Modulos_GetCombo]");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Aplicaciones */
        public static DataTable GetAplicaciones(Aplicacion elemento, bool Eliminado, Identidad iden)
        {
            // Sends only the application id to WMAN_Aplicaciones_GetInfo; the Eliminado argument
            // does not reach the query.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_Aplicaciones_GetInfo @id_app");
                cm.Parameters.Add("@id_app", SqlDbType.Int).Value = elemento.id_app;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Creates or edits an application, tied to a module by id_modulo, inside a transaction,
        /// logging under code 940002.
        /// </summary>
        public static int PutAplicaciones(Aplicacion elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_Aplicaciones_PutInfo @id_app, @id_modulo, @desc_app");
                            cm.Parameters.Add("@id_app", SqlDbType.Int).Value = elemento.id_app;
                            cm.Parameters.Add("@id_modulo", SqlDbType.Int).Value = elemento.id_modulo;
                            cm.Parameters.Add("@desc_app", SqlDbType.VarChar, 80).Value = elemento.desc_app;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // There is no delete branch: id_app 0 means Crear, anything else
                            // Editar.
                            if (elemento.id_app == 0)
                                Texto = "Crear";
                            else
                                Texto = "Editar";
                            External.PutSevenManLogSheet(940002, Texto + " Aplicaciones [" +
                                                    elemento.id_app + " - " + elemento.id_modulo + " - " + elemento.desc_app + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetAplicacionesCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Lists every row of Aplicaciones without a filter, ordered by desc_app.
                SqlCommand cm = new SqlCommand("SELECT * FROM Aplicaciones ORDER BY desc_app");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// id_modulo comes in as text and is parsed before any connection opens; "12" becomes 12,
        /// while an empty or non-numeric string throws FormatException.
        /// </summary>
        public static DataTable Get_AplicacionesCombo(string id_modulo)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Aplicaciones_GetCombo] @id_modulo");
                cm.Parameters.Add("@id_modulo", SqlDbType.Int).Value = int.Parse(id_modulo);



                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Opciones */
        public static DataTable GetOpciones(Opcion elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Sends only the option id to WMAN_Opciones_GetInfo.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_Opciones_GetInfo @id_opc");
                cm.Parameters.Add("@id_opc", SqlDbType.Int).Value = elemento.id_opc;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Creates or edits an option under an application and a parent option, inside a
        /// transaction, logging under code 940002.
        /// </summary>
        public static int PutOpciones(Opcion elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_Opciones_PutInfo @id_opc, @id_app, @desc_opc, @va_log_sheet, @id_parent, @historico");
                            cm.Parameters.Add("@id_opc", SqlDbType.Int).Value = elemento.id_opc;
                            cm.Parameters.Add("@id_app", SqlDbType.Int).Value = elemento.id_app;
                            cm.Parameters.Add("@desc_opc", SqlDbType.VarChar, 100).Value = elemento.desc_opc;
                            cm.Parameters.Add("@va_log_sheet", SqlDbType.Bit).Value = elemento.va_log_sheet;
                            // id_parent links an option to another option; the value is passed
                            // through as given and is not checked here.
                            cm.Parameters.Add("@id_parent", SqlDbType.Int).Value = elemento.id_parent;
                            cm.Parameters.Add("@historico", SqlDbType.Bit).Value = elemento.historico;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // There is no delete branch: id_opc 0 means Crear, anything else
                            // Editar.
                            if (elemento.id_opc == 0)
                                Texto = "Crear";
                            else
                                Texto = "Editar";
                            External.PutSevenManLogSheet(940002, Texto + " Opciones [" +
                                                    elemento.id_opc + " - " + elemento.id_app + " - " + elemento.desc_opc + " - " + elemento.va_log_sheet.ToString() + " - " + elemento.id_parent + " - " +
                                                              elemento.historico.ToString() + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetOpcionesCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Lists every row of Opciones without a filter, ordered by desc_opc.
                SqlCommand cm = new SqlCommand("SELECT * FROM Opciones ORDER BY desc_opc");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        public static DataTable Get_OpcionesCombo(string id_aplicacion)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Opciones_GetCombo] @id_aplicacion");
                // The application id is parsed from text first; non-numeric input throws
                // FormatException before the database is touched.
                cm.Parameters.Add("@id_aplicacion", SqlDbType.Int).Value = int.Parse(id_aplicacion);


                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Accesos */
        public static DataTable GetAcceso(Opcion elemento, Identidad iden)
        {
            try
            {
                // Returns the access entries of one option, selected by elemento.id_opc.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_AccesoOpcion_GetInfo @id_opcion");
                cm.Parameters.Add("@id_opcion", SqlDbType.Int).Value = elemento.id_opc;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable RepModulosAcceso(Opcion elemento, Identidad iden)
        {
            try
            {
                // Report of modules and access for one option, using the same elemento.id_opc key
                // as GetAcceso.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_AccesoOpcion_RepInfo @Opcion");
                cm.Parameters.Add("@Opcion", SqlDbType.Int).Value = elemento.id_opc;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Enlace Datos */
        public static DataTable GetEnlace(Enlace elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // The link id is read from elemento.id_enla_datos and sent as @id_enlace, together
                // with the Eliminado flag.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_EnlaceDatos_GetInfo @id_enlace, @Eliminado");
                cm.Parameters.Add("@id_enlace", SqlDbType.Int).Value = elemento.id_enla_datos;
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable RepEnlace(Enlace elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Report listing of links filtered by Eliminado.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_EnlaceDatos_RepInfo @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Saves a link between two catalogued databases inside a transaction, logs it, then calls
        /// PutEnlace_Entre_Bases to create or drop the objects inside the linked databases before
        /// committing.
        /// </summary>
        public static int PutEnlace(Enlace elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_EnlaceDatos_PutInfo @id_enla_datos, @id_datos_origen, @id_datos_destino, @eliminado");
                            cm.Parameters.Add("@id_enla_datos", SqlDbType.Int).Value = elemento.id_enla_datos;
                            cm.Parameters.Add("@id_datos_origen", SqlDbType.Int).Value = elemento.id_datos_origen;
                            cm.Parameters.Add("@id_datos_destino", SqlDbType.Int).Value = elemento.id_datos_destino;
                            // eliminado is an int here and is sent as an Int parameter; only 1
                            // selects the Eliminar verb below.
                            cm.Parameters.Add("@eliminado", SqlDbType.Int).Value = elemento.eliminado;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            if (elemento.eliminado == 1)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_enla_datos == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // The log lists the link id as passed in together with the origin and
                            // destination database ids, under code 940009.
                            External.PutSevenManLogSheet(940009, Texto + " Enlace [" +
                                                    elemento.id_enla_datos + " - " + elemento.id_datos_origen + " - " + elemento.id_datos_destino + "]", cn, transaccion, iden);
                            // PutEnlace_Entre_Bases opens its own connections and is not given
                            // transaccion, so its work commits independently; if it throws, only
                            // the catalog save and log on this transaction are rolled back.
                            PutEnlace_Entre_Bases(elemento, iden);

                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            // Rollback and Close are wrapped so that an error while rolling back
                            // does not replace the exception that caused the failure; the bare
                            // throw then rethrows that original exception.
                            try
                            {
                                transaccion.Rollback();
                                cn.Close();
                            }
                            catch
                            {

                            }
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads the origin and destination rows from Datos, checks that both database names exist
        /// on the main server, then runs link procedures chosen by the pair of id_modulo values.
        /// Each step uses its own connection and no transaction. It returns -1 on every path that
        /// does not throw.
        /// </summary>
        public static int PutEnlace_Entre_Bases(Enlace elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        //Obtiene el tipo de Aplicacion para las dos bases que se enlazorán
                        DataTable datos = new DataTable();
                        SqlConnection cn_consulta = new SqlConnection(Configuracion.CONEXION_MAIN());
                        // The origin id is appended into the query text; the row supplies name,
                        // credentials, server and module, and Rows[0] further down throws if no
                        // Datos row has this id.
                        SqlCommand cm_consulta = new SqlCommand("Select base_datos, login, password, servidor, id_modulo From Datos Where id_datos =" + elemento.id_datos_origen);
                        SqlDataAdapter da_consulta = new SqlDataAdapter();
                        da_consulta.SelectCommand = cm_consulta;
                        cm_consulta.Connection = cn_consulta;
                        cn_consulta.Open();
                        da_consulta.Fill(datos);
                        cn_consulta.Close();


                        DataTable destino = new DataTable();
                        SqlConnection cn_consulta_destino = new SqlConnection(Configuracion.CONEXION_MAIN());
                        // Same lookup for the destination database, on a separate connection.
                        SqlCommand cm_consulta_destino = new SqlCommand("Select base_datos, login, password, servidor, id_modulo From Datos Where id_datos =" + elemento.id_datos_destino);
                        SqlDataAdapter da_consulta_destino = new SqlDataAdapter();
                        da_consulta_destino.SelectCommand = cm_consulta_destino;
                        cm_consulta_destino.Connection = cn_consulta_destino;
                        cn_consulta_destino.Open();
                        da_consulta_destino.Fill(destino);
                        cn_consulta_destino.Close();

                        // Module ids are compared as trimmed strings, so an integer column value 3
                        // is matched by "3".
                        string tipo_aplicacion = datos.Rows[0]["id_modulo"].ToString().Trim();
                        string tipo_aplicacion_destino = destino.Rows[0]["id_modulo"].ToString().Trim();

                        string dbase = datos.Rows[0]["base_datos"].ToString().Trim();
                        string dbase_dest = destino.Rows[0]["base_datos"].ToString().Trim();

                        string servidor = datos.Rows[0]["servidor"].ToString().Trim();
                        string servidor_dest = destino.Rows[0]["servidor"].ToString().Trim();

                        // When both databases sit on the same server the destination server is
                        // blanked; with both on SRV1, servidor stays "SRV1" and servidor_dest
                        // becomes "", and that empty string is what the procedures below receive
                        // as the destination server.
                        if (servidor_dest == servidor)
                        {
                            servidor_dest = "";
                        }

                        // Both flags are fixed at "SI" here, so the 3-to-4 case runs CreaVista_PVs
                        // and the 4-to-2 case runs CreaVista_cuentas.
                        string noCreaVistasFrontAcc = "SI";
                        string noCreaVistasFrontPOS = "SI";


                        DataTable comparacion = new DataTable();
                        SqlConnection cn_consulta_destino_conf = new SqlConnection(Configuracion.CONEXION_MAIN());
                        // Both database names are checked by name in MASTER..SYSDATABASES of the
                        // main server; the query returns 1 only when both exist, and otherwise
                        // nothing else runs and the method returns -1 without an error.
                        SqlCommand cm_consulta_destino_conf = new SqlCommand("IF EXISTS(SELECT * FROM MASTER..SYSDATABASES WHERE NAME = @dbase) " +
                                                            "AND EXISTS(SELECT * FROM MASTER..SYSDATABASES WHERE NAME = @dbase_dest) " +
                                                            "SELECT 1 else SELECT 0");
                        cm_consulta_destino_conf.Parameters.Add("@dbase", SqlDbType.VarChar, 128).Value = dbase;
                        cm_consulta_destino_conf.Parameters.Add("@dbase_dest", SqlDbType.VarChar, 128).Value = dbase_dest;
                        SqlDataAdapter da_consulta_destino_conf = new SqlDataAdapter();
                        da_consulta_destino_conf.SelectCommand = cm_consulta_destino_conf;
                        cm_consulta_destino_conf.Connection = cn_consulta_destino_conf;
                        cn_consulta_destino_conf.Open();
                        da_consulta_destino_conf.Fill(comparacion);
                        cn_consulta_destino_conf.Close();
                        if (comparacion.Rows[0][0].ToString() == "1")
                        {
                            try
                            {
                                DataTable check = new DataTable();
                                SqlConnection cn_consulta_destino_check;
                                SqlCommand cm_consulta_destino_check = new SqlCommand("");

                                // eliminado 0 runs the creation branches; any other value runs the
                                // removal branch.
                                if (elemento.eliminado == 0)
                                {
                                    // The nine module pairs tested below are all distinct, so at
                                    // most one branch runs per call, and pairs not listed do
                                    // nothing.
                                    if (tipo_aplicacion == "3" && tipo_aplicacion_destino == "1") //hotelero a hotelero_pms Mal
                                    {
                                        // Connects to the origin database using the stored
                                        // password after Seguridad.PassED, and runs two procedures
                                        // in one batch, passing the destination database and
                                        // server.
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        cm_consulta_destino_check = new SqlCommand("execute Create_View_PMS_Auto @base_datos, @servidor execute Create_Fn_Proc_Auto @base_datos, @servidor, 0");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                        cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor_dest;
                                        SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                        da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        // Fill is used only to execute the batch; any rows land in
                                        // check, which is shared by all branches and not read
                                        // afterwards.
                                        da_consulta_destino_check.Fill(check);
                                        cn_consulta_destino_check.Close();
                                    }
                                    if (tipo_aplicacion == "3" && tipo_aplicacion_destino == "2") //hotelero a Contabilidad
                                    {
                                        // Same origin connection, running the accounting view and
                                        // procedure creators against the destination.
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        cm_consulta_destino_check = new SqlCommand("execute Create_View_Acc_Auto @base_datos, @servidor execute Create_Proc_Acc_Auto @base_datos, @servidor ");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                        cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor_dest;
                                        SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                        da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check.Fill(check);
                                        cn_consulta_destino_check.Close();
                                    }
                                    // Three steps run in sequence: a view creator on the
                                    // destination connection, given the origin names, then
                                    // Create_View_Acc_FrontDesk and FDK_Link_Accounting on the
                                    // origin connection.
                                    if (tipo_aplicacion == "1" && tipo_aplicacion_destino == "2") //hotelero_pms a Contabilidad
                                    {
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor_dest, dbase_dest, destino.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(destino.Rows[0]["password"].ToString().Trim())));
                                        cm_consulta_destino_check = new SqlCommand("execute Create_View_PMS_Auto @base_datos, @servidor ");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase;
                                        cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor;
                                        SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                        da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check.Fill(check);
                                        cn_consulta_destino_check.Close();

                                        // A new SqlConnection is built for each step, so each step
                                        // opens and closes its own connection.
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        cm_consulta_destino_check = new SqlCommand("execute Create_View_Acc_FrontDesk");
                                        SqlDataAdapter da_consulta_destino_check2 = new SqlDataAdapter();
                                        da_consulta_destino_check2.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check2.Fill(check);
                                        cn_consulta_destino_check.Close();

                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        cm_consulta_destino_check = new SqlCommand("EXEC [FDK_Link_Accounting] @base_datos, @servidor");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                        cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor_dest;
                                        SqlDataAdapter da_consulta_destino_check3 = new SqlDataAdapter();
                                        da_consulta_destino_check3.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check3.Fill(check);
                                        cn_consulta_destino_check.Close();
                                    }
                                    if (tipo_aplicacion == "3" && tipo_aplicacion_destino == "4") // hotelero a Inventario
                                    {
                                        if (noCreaVistasFrontPOS == "SI")
                                        {
                                            // Connects to the destination database with the
                                            // destination credentials and runs CreaVista_PVs,
                                            // which takes no parameters.
                                            cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor_dest, dbase_dest, destino.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(destino.Rows[0]["password"].ToString().Trim())));
                                            cm_consulta_destino_check = new SqlCommand("execute CreaVista_PVs");
                                            SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                            da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                            cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                            cn_consulta_destino_check.Open();
                                            da_consulta_destino_check.Fill(check);
                                            cn_consulta_destino_check.Close();
                                        }
                                        else
                                        {
                                            cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                            cm_consulta_destino_check = new SqlCommand("execute Create_View_Inv_Auto @base_datos, @servidor ");
                                            cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                            cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor_dest;
                                            SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                            da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                            cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                            cn_consulta_destino_check.Open();
                                            da_consulta_destino_check.Fill(check);
                                            cn_consulta_destino_check.Close();
                                        }
                                    }
                                    if (tipo_aplicacion == "4" && tipo_aplicacion_destino == "2") //Inventario a Contabilidad
                                    {
                                        if (noCreaVistasFrontAcc == "SI")
                                        {
                                            // Runs CreaVista_cuentas on the origin database with
                                            // no parameters.
                                            cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                            cm_consulta_destino_check = new SqlCommand("execute CreaVista_cuentas");
                                            SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                            da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                            cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                            cn_consulta_destino_check.Open();
                                            da_consulta_destino_check.Fill(check);
                                            cn_consulta_destino_check.Close();
                                        }
                                    }
                                    if (tipo_aplicacion == "8" && tipo_aplicacion_destino == "1") //POS a PMS
                                    {
                                        // Runs Create_Fn_Proc_Auto in the origin database, pointed
                                        // at the destination database and server.
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        cm_consulta_destino_check = new SqlCommand("execute Create_Fn_Proc_Auto @base_datos, @servidor ");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                        cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor_dest;
                                        SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                        da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check.Fill(check);
                                        cn_consulta_destino_check.Close();
                                    }
                                    if (tipo_aplicacion == "8" && tipo_aplicacion_destino == "3")
                                    {
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        // Two procedures in one batch in the origin database:
                                        // Create_Views_Enlace_POS with no arguments, then
                                        // Create_Fn_Proc_Auto pointed at the destination.
                                        cm_consulta_destino_check = new SqlCommand("execute Create_Views_Enlace_POS " +
                                                                                    " execute Create_Fn_Proc_Auto @base_datos, @servidor ");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                        cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor_dest;
                                        SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                        da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check.Fill(check);
                                        cn_consulta_destino_check.Close();
                                    }
                                    if (tipo_aplicacion == "202" && tipo_aplicacion_destino == "1") //SONDA a PMS
                                    {
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        // Runs MS_Link_Front in the origin database, with the
                                        // destination database and server as arguments.
                                        cm_consulta_destino_check = new SqlCommand("EXEC [MS_Link_Front] @base_datos, @servidor ");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                        cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor_dest;
                                        SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                        da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check.Fill(check);
                                        cn_consulta_destino_check.Close();
                                    }
                                    if (tipo_aplicacion == "203" && tipo_aplicacion_destino == "1") //Soft_Opti a PMS
                                    {
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        // Runs SO_Link_Front in the origin database, with the
                                        // destination database and server as arguments.
                                        cm_consulta_destino_check = new SqlCommand("EXEC [SO_Link_Front] @base_datos, @servidor ");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                        cm_consulta_destino_check.Parameters.Add("@servidor", SqlDbType.VarChar, 100).Value = servidor_dest;
                                        SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                        da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check.Fill(check);
                                        cn_consulta_destino_check.Close();
                                    }
                                }
                                else //Eliminamos
                                {
                                    // Only the 3-to-1 pair is handled on removal; it calls
                                    // Delete_Fn_Proc_Auto with the destination database and the
                                    // literal 1, and removal of any other pair does nothing here.
                                    if (tipo_aplicacion == "3" && tipo_aplicacion_destino == "1")
                                    {
                                        cn_consulta_destino_check = new SqlConnection(Configuracion.CONEXION_BD(servidor, dbase, datos.Rows[0]["login"].ToString().Trim(), Seguridad.PassED(datos.Rows[0]["password"].ToString().Trim())));
                                        cm_consulta_destino_check = new SqlCommand("execute Delete_Fn_Proc_Auto @base_datos, 1");
                                        cm_consulta_destino_check.Parameters.Add("@base_datos", SqlDbType.VarChar, 100).Value = dbase_dest;
                                        SqlDataAdapter da_consulta_destino_check = new SqlDataAdapter();
                                        da_consulta_destino_check.SelectCommand = cm_consulta_destino_check;
                                        cm_consulta_destino_check.Connection = cn_consulta_destino_check;
                                        cn_consulta_destino_check.Open();
                                        da_consulta_destino_check.Fill(check);
                                        cn_consulta_destino_check.Close();
                                    }
                                }
                            }
                            catch
                            {
                                throw;
                            }
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                // rValor is never reassigned, so a run that does not throw returns -1 whether or
                // not any branch ran.
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetEnlaceCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Lists every row of Enlace_Datoss ordered by id_enla_datos, without a filter.
                SqlCommand cm = new SqlCommand("SELECT * FROM Enlace_Datoss ORDER BY id_enla_datos");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable Get_BasesEnlaceCombo()
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Parameterless combo source for databases that can be linked.
                SqlCommand cm = new SqlCommand("EXEC [WMAN_DatosEnlace_GetCombo]");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Servidores de Servicios */
        public static DataTable GetServidorServicio(ServidorServicio elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Passes the server id and Eliminado flag to WGP_ServidoresServicios_GetInfo.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WGP_ServidoresServicios_GetInfo] @id_server, @Eliminado");
                cm.Parameters.Add("@id_server", SqlDbType.Int).Value = elemento.id_server;
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable RepServidorServicio(ServidorServicio elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Report listing of service servers filtered by Eliminado.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WGP_ServidoresServicios_RepInfo] @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static int PutServidorServicio(ServidorServicio elemento, Identidad iden)
        {
            try
            {
                // Permission code 981001 gates the save; PutServicios checks the same code.
                int Permiso = Seguridad.VerificarPermiso(iden.U, 981001);
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC [WGP_ServidoresServicios_PutInfo] @id_server, @id_terminal, @descripcion, @remoteport, @eliminado");
                            cm.Parameters.Add("@id_server", SqlDbType.Int).Value = elemento.id_server;
                            cm.Parameters.Add("@id_terminal", SqlDbType.Int).Value = elemento.id_terminal;
                            cm.Parameters.Add("@descripcion", SqlDbType.VarChar, 50).Value = elemento.descripcion;
                            // remoteport is sent as an Int and is not range-checked here.
                            cm.Parameters.Add("@remoteport", SqlDbType.Int).Value = elemento.remoteport;
                            cm.Parameters.Add("@eliminado", SqlDbType.Int).Value = elemento.eliminado;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // An int eliminado of 1 gives Eliminar; otherwise id_server 0 gives
                            // Crear, any other id Editar.
                            if (elemento.eliminado == 1)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_server == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // The log includes the raw eliminado integer after the other fields.
                            External.PutSevenManLogSheet(981001, Texto + " ServidorServicio [" +
                                                    elemento.id_server + " - " + elemento.id_terminal + " - " + elemento.descripcion + " - " + elemento.remoteport + " - " + elemento.eliminado +
                                                              "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                    rValor = -2147483647;
                // Returns the saved Id, or -2147483647 when permission was not granted.
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetServidorServicioCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Lists every row of IcsServers ordered by id_server.
                SqlCommand cm = new SqlCommand("SELECT * FROM IcsServers ORDER BY id_server");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        public static DataTable Get_TerminalCombo()
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Parameterless terminal list from WGP_Terminal_GetCombo.
                SqlCommand cm = new SqlCommand("EXEC [WGP_Terminal_GetCombo]");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Servidores */
        public static DataTable GetServidor(Servicio elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Runs WGP_Servidor_GetInfo without parameters; the arguments do not change the
                // result.
                SqlCommand cm = new SqlCommand("EXEC [WGP_Servidor_GetInfo]");

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Servicios */
        public static DataTable GetServicios(Servicio elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Returns the services for one server and database pair, both taken from elemento.
                SqlCommand cm = new SqlCommand("EXEC [WGP_Servicios_GetInfo] @id_server, @id_datos");
                cm.Parameters.Add("@id_server", SqlDbType.Int).Value = elemento.id_server;
                cm.Parameters.Add("@id_datos", SqlDbType.Int).Value = elemento.id_datos;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Saves the service settings of one server and database pair under permission code 981001,
        /// which is also the log code.
        /// </summary>
        public static int PutServicios(Servicio elemento, Identidad iden)
        {
            try
            {
                int Permiso = Seguridad.VerificarPermiso(iden.U, 981001);
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC [WGP_Servicios_PutInfo] @id_server, @id_datos, @id_serv, @automatico, @manual");

                            cm.Parameters.Add("@id_server", SqlDbType.Int).Value = elemento.id_server;
                            cm.Parameters.Add("@id_datos", SqlDbType.Int).Value = elemento.id_datos;
                            // id_serv is text of up to 50 characters, unlike the integer ids
                            // beside it.
                            cm.Parameters.Add("@id_serv", SqlDbType.VarChar, 50).Value = elemento.id_serv;
                            cm.Parameters.Add("@automatico", SqlDbType.Int).Value = elemento.automatico;
                            cm.Parameters.Add("@manual", SqlDbType.Int).Value = elemento.manual;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;

                            // The verb is always Editar, since a save here always concerns an
                            // existing server and database pair as far as this method is
                            // concerned.
                            Texto = "Editar";

                            External.PutSevenManLogSheet(981001, Texto + " Servicios [" +
                                                    elemento.id_server + " - " + elemento.id_datos + " - " + elemento.id_serv + " - " + elemento.automatico.ToString() + " - " + elemento.manual.ToString() +
                                                              "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                    rValor = -2147483647;
                // Returns the saved Id, or -2147483647 when permission was not granted.
                return rValor;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo de Usuario */
        public static DataTable GetUsuario(Usuario elemento, bool Usuario, bool Activo, bool Clave, bool Vence, int vPagina, Identidad iden)
        {
            // Pages the operator list through WMAM_Operador_GetInfo using four bool filters and a
            // page number, then passes the column at position 3 of every row through
            // Seguridad.PassED.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAM_Operador_GetInfo] @id_oper, @Usuario, @Activo, @Clave, @Vence, @vPagina");
                cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = elemento.id_oper;
                cm.Parameters.Add("@Usuario", SqlDbType.Bit).Value = Usuario;
                cm.Parameters.Add("@Activo", SqlDbType.Bit).Value = Activo;
                cm.Parameters.Add("@Clave", SqlDbType.Bit).Value = Clave;
                cm.Parameters.Add("@Vence", SqlDbType.Bit).Value = Vence;
                // vPagina is an int but is declared as VarChar of up to 20 characters, so
                // SqlClient sends it as text.
                cm.Parameters.Add("@vPagina", SqlDbType.VarChar, 20).Value = vPagina;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                foreach (DataRow dtr in dt.Rows)
                {
                    // Positional, after the connection is closed and only in memory: a change in
                    // the procedure's column order would send a different column through PassED.
                    dtr[3] = Seguridad.PassED(dtr[3].ToString());
                }
                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Operator report with four int flags, each sent as a Bit parameter; no PassED step is
        /// applied to its rows.
        /// </summary>
        public static DataTable RepUsuario(int Usuario, int Clave, int rUsuario, int rClave)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAM_Operador_RepInfo] @Usuario, @Clave, @rUsuario, @rClave");
                cm.Parameters.Add("@Usuario", SqlDbType.Bit).Value = Usuario;
                cm.Parameters.Add("@Clave", SqlDbType.Bit).Value = Clave;
                cm.Parameters.Add("@rUsuario", SqlDbType.Bit).Value = rUsuario;
                cm.Parameters.Add("@rClave", SqlDbType.Bit).Value = rClave;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Creates, edits or deletes an operator inside a transaction and logs under code 940006
        /// with the password and card key masked.
        /// </summary>
        public static int PutUsuario(Usuario elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC [WMAM_Operador_PutInfo] @id_oper, @nombre, @descripcion, @password, @fecha_creac, @fecha_clave, @dias_clave, @activo, @cambio_clave, @layout, @admin, @layout_acc, @layout_pos, @layout_inv, @layout_fa, @layout_pr, @clave_tarj, @eliminado");
                            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = elemento.id_oper;
                            cm.Parameters.Add("@nombre", SqlDbType.VarChar, 50).Value = elemento.nombre;
                            cm.Parameters.Add("@descripcion", SqlDbType.VarChar, 50).Value = elemento.descripcion;
                            // The password is stored after Seguridad.PassED, as VarChar of up to
                            // 30 characters.
                            cm.Parameters.Add("@password", SqlDbType.VarChar, 30).Value = Seguridad.PassED(elemento.password);
                            cm.Parameters.Add("@fecha_creac", SqlDbType.DateTime).Value = elemento.fecha_creac;
                            cm.Parameters.Add("@fecha_clave", SqlDbType.DateTime).Value = elemento.fecha_clave;
                            cm.Parameters.Add("@dias_clave", SqlDbType.Int).Value = elemento.dias_clave;
                            cm.Parameters.Add("@activo", SqlDbType.Bit).Value = elemento.activo;
                            cm.Parameters.Add("@cambio_clave", SqlDbType.Bit).Value = elemento.cambio_clave;
                            // The six layout fields are sent as Text, which has no declared size
                            // limit on the parameter.
                            cm.Parameters.Add("@layout", SqlDbType.Text).Value = elemento.layout;
                            cm.Parameters.Add("@admin", SqlDbType.Bit).Value = elemento.admin;
                            cm.Parameters.Add("@layout_acc", SqlDbType.Text).Value = elemento.layout_acc;
                            cm.Parameters.Add("@layout_pos", SqlDbType.Text).Value = elemento.layout_pos;
                            cm.Parameters.Add("@layout_inv", SqlDbType.Text).Value = elemento.layout_inv;
                            cm.Parameters.Add("@layout_fa", SqlDbType.Text).Value = elemento.layout_fa;
                            cm.Parameters.Add("@layout_pr", SqlDbType.Text).Value = elemento.layout_pr;
                            // clave_tarj also goes through Seguridad.PassED before storage.
                            cm.Parameters.Add("@clave_tarj", SqlDbType.VarChar, 50).Value = Seguridad.PassED(elemento.clave_tarj);
                            // eliminado is sent as VarChar even though it is compared with 1 as a
                            // number below.
                            cm.Parameters.Add("@eliminado", SqlDbType.VarChar, 50).Value = elemento.eliminado;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // eliminado 1 gives Eliminar; otherwise id_oper 0 gives Crear,
                            // anything else Editar.
                            if (elemento.eliminado == 1)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_oper == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // Password and card key appear as ***; Fecha_acceso is logged although
                            // it is not one of the saved parameters.
                            External.PutSevenManLogSheet(940006, Texto + " Usuario [" +
                                                    elemento.id_oper + " - " + elemento.nombre + " - " + elemento.descripcion + " - " +
                                                    "***" + " - " + elemento.fecha_creac + " - " + elemento.fecha_clave + " - " + elemento.dias_clave + " - " +
                                                              elemento.activo.ToString() + " - " + elemento.cambio_clave.ToString() + " - " + elemento.Fecha_acceso + " - " +
                                                              elemento.admin.ToString() + " - " + "***" + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetUsuarioCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Returns Usuario rows whose activo column is 0, ordered by nombre.
                SqlCommand cm = new SqlCommand("SELECT * FROM Usuario WHERE activo = 0 ORDER BY nombre");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        public static DataTable Get_UsuarioCombo()
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Parameterless combo source for users.
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Usuarios_GetCombo]");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Applies a template to an operator through WMAN_PlanillaUsuarioBtn_PutInfo inside a
        /// transaction and logs it under code 940006.
        /// </summary>
        public static int PutBtnPlantillaUsuario(int id_operador, int id_plantilla, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC [WMAN_PlanillaUsuarioBtn_PutInfo] @id_oper, @id_plant");
                            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = id_operador;
                            // The template id is an int but is sent as VarChar of up to 30
                            // characters.
                            cm.Parameters.Add("@id_plant", SqlDbType.VarChar, 30).Value = id_plantilla;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            string Texto;
                            // The verb is always Crear and is joined to the following text with no
                            // space, so operator 5 with template 2 is logged as "CrearPermisos de
                            // Usuario [5] Con  Plantilla [2]".
                            Texto = "Crear";

                            //Log-Sheet
                            External.PutSevenManLogSheet(940006, Texto + "Permisos de  Usuario [" +
                                                              id_operador + "] Con  Plantilla [" +
                                                              id_plantilla + "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }

        // Configuracion Datos Usuario
        public static DataTable GetPermisosDatosUsuario(Dato elementoD, Modulo elementoM, int id_operador, Identidad iden)
        {
            // Only id_operador reaches WMAN_PermisosDatos_GetInfo; the Dato and Modulo arguments
            // do not change the query.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosDatos_GetInfo @id");
                cm.Parameters.Add("@id", SqlDbType.Int).Value = id_operador;
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        public static DataTable RepPermisosDatosUsuario(int id_operador, Identidad iden)
        {
            try
            {
                // Data-permission report for one operator.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosDatos_RepInfo @id");
                cm.Parameters.Add("@id", SqlDbType.Int).Value = id_operador;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Grants or removes one operator's access to one catalogued database inside a transaction
        /// and logs under code 940007.
        /// </summary>
        public static int PutPermisosDatosUsuario(Dato elementoD, int id_operador, int eli, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosDatos_PutInfo @id_datos, @id_oper,@eliminado");
                            cm.Parameters.Add("@id_datos", SqlDbType.Int).Value = elementoD.id_datos;
                            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = id_operador;
                            cm.Parameters.Add("@eliminado", SqlDbType.Int).Value = eli;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            // Fill runs the procedure, but no value is read from it, so rValor
                            // keeps -1.
                            da.Fill(dt);

                            //Log-Sheet
                            string Texto;
                            // eli 1 gives Eliminar; otherwise a non-zero id_datos gives Crear and
                            // id 0 gives Editar.
                            if (eli == 1)
                                Texto = "Eliminar";
                            else
                                if (elementoD.id_datos != 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // The log records the database id and the operator id only.
                            External.PutSevenManLogSheet(940007, Texto + " PERMISOS [" +
                                                       elementoD.id_datos + " - " + id_operador +
                                                      "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                // Returns -1 when nothing throws; failures surface only as exceptions.
                return rValor;
            }
            catch
            {
                throw;
            }
        }

        //Configuracion Opciones Usuario
        public static DataTable GetPermisosOpcionesUsuario(int multi_id, int opcion, int id_operador, bool Eliminado, Identidad iden)
        {
            // Passes the multi_id, opcion and operator id to WMAN_PermisosOpciones_GetInfo; the
            // Eliminado argument is not sent.
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosOpciones_GetInfo @id, @opcion, @id_oper");
                cm.Parameters.Add("@id", SqlDbType.Int).Value = multi_id;
                cm.Parameters.Add("@opcion", SqlDbType.Int).Value = opcion;
                cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = id_operador;
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        public static DataTable RepPermisosOpcionesUsuario(int id_operador, Identidad iden)
        {
            try
            {
                // Option-permission report for one operator.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosOpciones_RepInfo @id");
                cm.Parameters.Add("@id", SqlDbType.Int).Value = id_operador;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Grants or removes one operator's option permission inside a transaction and logs under
        /// code 940007, with the same verb rules as PutPermisosDatosUsuario.
        /// </summary>
        public static int PutPermisosOpcionesUsuario(int multi_id, int opcion, int id_operador, int eli, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosOpciones_PutInfo @id_opc, @opcion, @id_oper,@eliminado");
                            cm.Parameters.Add("@id_opc", SqlDbType.Int).Value = multi_id;
                            cm.Parameters.Add("@opcion", SqlDbType.Int).Value = opcion;
                            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = id_operador;
                            cm.Parameters.Add("@eliminado", SqlDbType.Int).Value = eli;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            //Log-Sheet
                            string Texto;
                            // eli 1 gives Eliminar; otherwise a non-zero multi_id gives Crear and
                            // 0 gives Editar.
                            if (eli == 1)
                                Texto = "Eliminar";
                            else
                                if (multi_id != 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            External.PutSevenManLogSheet(940007, Texto + " PERMISOS [" +
                                                      multi_id + " - " + id_operador +
                                                      "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                // rValor is not assigned after its initial value, so success returns -1.
                return rValor;
            }
            catch
            {
                throw;
            }
        }

        /* Catálogo Plantilla */
        public static DataTable GetPlantillas(Plantilla elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Passes the template id and Eliminado flag to WMAN_Plantillas_GetInfo.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Plantillas_GetInfo] @id_tip_oper, @Eliminado");
                cm.Parameters.Add("@id_tip_oper", SqlDbType.Int).Value = elemento.id_tip_oper;
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable RepPlantillas(Plantilla elemento, bool Eliminado, Identidad iden)
        {
            try
            {
                // Report listing of templates filtered by Eliminado.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Plantillas_RepInfo] @Eliminado");
                cm.Parameters.Add("@Eliminado", SqlDbType.Bit).Value = Eliminado;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Creates, edits or deletes a template inside a transaction and logs under code 940004.
        /// </summary>
        public static int PutPlantillas(Plantilla elemento, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC [WMAN_Plantillas_PutInfo] @id_tip_oper, @nombre, @descripcion, @eliminado");
                            cm.Parameters.Add("@id_tip_oper", SqlDbType.Int).Value = elemento.id_tip_oper;
                            // Template names are limited to 15 characters and descriptions to 50.
                            cm.Parameters.Add("@nombre", SqlDbType.VarChar, 15).Value = elemento.nombre;
                            cm.Parameters.Add("@descripcion", SqlDbType.VarChar, 50).Value = elemento.descripcion;
                            // eliminado is sent as VarChar, while the branch below compares it
                            // with 1 as a number.
                            cm.Parameters.Add("@eliminado", SqlDbType.VarChar, 50).Value = elemento.eliminado;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // eliminado 1 gives Eliminar; otherwise id_tip_oper 0 gives Crear,
                            // anything else Editar.
                            if (elemento.eliminado == 1)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_tip_oper == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            External.PutSevenManLogSheet(940004, Texto + " Plantillas [" +
                                                              elemento.id_tip_oper + " - " + elemento.nombre + " - " + elemento.descripcion +
                                                            "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetPlantillasCombo(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // In this SQL the word nombre acts as a table alias for Tip_Operador, so all rows
                // come back with no ORDER BY.
                SqlCommand cm = new SqlCommand("SELECT * FROM Tip_Operador nombre");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        public static DataTable Get_PlantillasCombo()
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Parameterless combo source for templates.
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Plantillas_GetCombo]");
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;
                cn.Open();

                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        //Configuracion Datos Plantilla
        public static DataTable GetPermisosDatosPlantilla(int id_operador, Identidad iden)
        {
            try
            {
                // Returns the data permissions of the template identified by the value passed as
                // id_operador.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosDatosPlanilla_GetInfo @id");
                cm.Parameters.Add("@id", SqlDbType.Int).Value = id_operador;
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        public static DataTable RepPermisosDatosPlantilla(int id_operador, Identidad iden)
        {
            try
            {
                // Data-permission report for one template.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosDatosPlanilla_RepInfo @id");
                cm.Parameters.Add("@id", SqlDbType.Int).Value = id_operador;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Template counterpart of PutPermisosDatosUsuario, with the same verb rules, logged under
        /// code 940005.
        /// </summary>
        public static int PutPermisosDatosPlantilla(Dato elementoD, int id_operador, int eli, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosDatosPlanilla_PutInfo @id_datos, @id_oper,@eliminado");
                            cm.Parameters.Add("@id_datos", SqlDbType.Int).Value = elementoD.id_datos;
                            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = id_operador;
                            cm.Parameters.Add("@eliminado", SqlDbType.Int).Value = eli;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            //Log-Sheet
                            string Texto;
                            // eli 1 gives Eliminar; a non-zero id_datos gives Crear and 0 gives
                            // Editar.
                            if (eli == 1)
                                Texto = "Eliminar";
                            else
                                if (elementoD.id_datos != 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            External.PutSevenManLogSheet(940005, Texto + " PERMISOS [" +
                                                       elementoD.id_datos + " - " + id_operador +
                                                      "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                // Returns -1 when nothing throws, since no Id is read from the result.
                return rValor;
            }
            catch
            {
                throw;
            }
        }

        //Configuracion Opciones Plantilla
        public static DataTable GetPermisosOpcionesPlantilla(int multi_id, int opcion, int id_operador, bool Eliminado, Identidad iden)
        {
            try
            {
                // Passes multi_id, opcion and the template id to
                // WMAN_PermisosOpcionesPlanilla_GetInfo.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosOpcionesPlanilla_GetInfo @id, @opcion, @id_oper");
                cm.Parameters.Add("@id", SqlDbType.Int).Value = multi_id;
                cm.Parameters.Add("@opcion", SqlDbType.Int).Value = opcion;
                cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = id_operador;
                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        public static DataTable RepPermisosOpcionesPlantilla(int id_operador, Identidad iden)
        {
            try
            {
                // Option-permission report for one template.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosOpcionesPlanilla_RepInfo @id");
                cm.Parameters.Add("@id", SqlDbType.Int).Value = id_operador;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Template counterpart of PutPermisosOpcionesUsuario, logged under code 940005 and
        /// returning -1 when nothing throws.
        /// </summary>
        public static int PutPermisosOpcionesPlantilla(int multi_id, int opcion, int id_operador, int eli, Identidad iden)
        {
            try
            {
                int Permiso = 1;
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC WMAN_PermisosOpcionesPlanilla_PutInfo @id_opc, @opcion, @id_oper,@eliminado");
                            cm.Parameters.Add("@id_opc", SqlDbType.Int).Value = multi_id;
                            cm.Parameters.Add("@opcion", SqlDbType.Int).Value = opcion;
                            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = id_operador;
                            cm.Parameters.Add("@eliminado", SqlDbType.Int).Value = eli;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            //Log-Sheet
                            string Texto;
                            // eli 1 gives Eliminar; otherwise a non-zero multi_id gives Crear and
                            // 0 gives Editar.
                            if (eli == 1)
                                Texto = "Eliminar";
                            else
                                if (multi_id != 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            External.PutSevenManLogSheet(940005, Texto + " PERMISOS [" +
                                                      multi_id + " - " + id_operador +
                                                      "]", cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }

        /* Impresoras para reportes */
        public static String GetImpresora(int id_repo, Identidad iden)
        {
            try
            {
                // Looks up the printer for one report, passing iden.U and id_repo to
                // WMAN_Impresora_GetInfo.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Impresora_GetInfo] @id_oper, @id_repo");
                cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = iden.U;
                cm.Parameters.Add("@id_repo", SqlDbType.Int).Value = id_repo;


                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();
                // Only the impresora_sys column of the first row is returned; an empty result
                // throws from Rows[0], and a NULL comes back as an empty string.
                return dt.Rows[0]["impresora_sys"].ToString();
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetPapeles(int id_repo, Identidad iden)
        {
            try
            {
                // Returns the paper options of one report id.
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                SqlCommand cm = new SqlCommand("EXEC [WMAN_ImpresoraPapel_GetInfo] @id_repo");
                cm.Parameters.Add("@id_repo", SqlDbType.Int).Value = id_repo;

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        public static DataTable GetImpresoras(Identidad iden)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                // Parameterless list of report printers.
                SqlCommand cm = new SqlCommand("EXEC [WMAN_Impresoras_GetInfo]");

                SqlDataAdapter da = new SqlDataAdapter();

                da.SelectCommand = cm;
                cm.Connection = cn;

                cn.Open();
                da.Fill(dt);
                cn.Close();

                return dt;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Assigns a printer type and paper to a report under permission code 980007, which is also
        /// the log code, inside a transaction.
        /// </summary>
        public static int PutImpresoras(Impresora elemento, Identidad iden)
        {
            try
            {
                int Permiso = Seguridad.VerificarPermiso(iden.U, 980007);
                int rValor = -1;
                if (Permiso == 1)
                {
                    try
                    {
                        SqlTransaction transaccion;
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        cn.Open();
                        transaccion = cn.BeginTransaction();

                        try
                        {
                            DataTable dt = new DataTable();
                            SqlCommand cm = new SqlCommand("EXEC [WMAN_Impresoras_PutInfo] @id_repo, @tipo_impresora, @id_papel");

                            cm.Parameters.Add("@id_repo", SqlDbType.Int).Value = elemento.id_repo;
                            cm.Parameters.Add("@tipo_impresora", SqlDbType.Int).Value = elemento.tipo_impresora;
                            cm.Parameters.Add("@id_papel", SqlDbType.Int).Value = elemento.id_papel;
                            cm.Connection = cn;
                            cm.Transaction = transaccion;

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = cm;
                            da.Fill(dt);

                            // The procedure's Id comes back as the return value; a missing row
                            // rolls the change back.
                            rValor = int.Parse(dt.Rows[0]["Id"].ToString());

                            //Log-Sheet
                            string Texto;
                            // elemento.eliminado is only used to pick the log verb and is not sent
                            // to the procedure.
                            if (elemento.eliminado)
                                Texto = "Eliminar";
                            else
                                if (elemento.id_repo == 0)
                                    Texto = "Crear";
                                else
                                    Texto = "Editar";
                            // The log names the report by number only, for example "Editar
                            // Impresora de Reporte Operativo #12".
                            External.PutSevenManLogSheet(980007, Texto + " Impresora de Reporte Operativo #" + elemento.id_repo, cn, transaccion, iden);
                            transaccion.Commit();
                            cn.Close();
                        }
                        catch
                        {
                            transaccion.Rollback();
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                    rValor = -2147483647;
                // Returns the saved Id, or -2147483647 when permission was not granted.
                return rValor;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Saves the four system-wide printer names under permission code 980007 without a
        /// transaction or log entry, then sets Globals.Memoria.CAPTCHA from elemento.Captcha.
        /// Returns 1 on success and -2147483647 when the permission check does not return 1.
        /// </summary>
        public static int PutConfigImpresoras(Config elemento, Identidad iden)
        {
            try
            {
                int Permiso = Seguridad.VerificarPermiso(iden.U, 980007);
                int rValor = -2147483647;
                if (Permiso == 1)
                {
                    Cache Memoria = MainCache.GetCache(iden.U);
                    try
                    {
                        SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
                        try
                        {
                            // The four printer names are each sent as VarChar of up to 500
                            // characters through WMAN_ConfiguracionImpresoras_PutDatos.
                            SqlCommand cm = new SqlCommand("EXEC [WMAN_ConfiguracionImpresoras_PutDatos] @impresora_sys, @impresora_sys_cheq, @impresora_sys_fact, @impresora_sys_rec");
                            cm.Parameters.Add("@impresora_sys", SqlDbType.VarChar, 500).Value = elemento.impresora_sys;
                            cm.Parameters.Add("@impresora_sys_cheq", SqlDbType.VarChar, 500).Value = elemento.impresora_sys_cheq;
                            cm.Parameters.Add("@impresora_sys_fact", SqlDbType.VarChar, 500).Value = elemento.impresora_sys_fact;
                            cm.Parameters.Add("@impresora_sys_rec", SqlDbType.VarChar, 500).Value = elemento.impresora_sys_rec;
                            cm.Connection = cn;
                            cn.Open();
                            cm.ExecuteNonQuery();
                            cn.Close();

                            // The shared CAPTCHA flag is set from the same Config object after the
                            // printer save, so the value the caller supplies in Captcha replaces
                            // the in-memory setting.
                            Globals.Memoria.CAPTCHA = elemento.Captcha;

                            rValor = 1;
                        }
                        catch
                        {
                            cn.Close();
                            throw;
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    // As in PutConfiguracion, only a Permiso of 0 records the refusal message in
                    // Globals.Memoria.Error.
                    if (Permiso == 0)
                    {
                        Globals.Memoria.Error = "Usuario no autorizado para realizar la acción";
                    }
                }
                return rValor;
            }
            catch
            {
                throw;
            }
        }

    }
}
