/*
 * Runs every query against the administration database and writes its log sheet. ConsultarDS opens
 * a new connection from Configuracion.CONEXION_MAIN for each call, and Consultar returns only the
 * first result table. The readers build parameterized SqlCommands, mostly lists shaped as an id
 * followed by text. PutSevenManLogSheet does not open a connection of its own: it runs on the
 * caller's open connection and transaction, so a log row commits or rolls back with the caller's
 * change. The log-sheet page and the Bitacora report both treat a date range as whole days,
 * inclusive.
 */
using System;
using System.Data;

using System.Data.SqlClient;
using CyteLin.Objects;


namespace CyteLin.Data
{
    public class External
    {
        /// <summary>
        /// Registros por página del registro de actividades
        /// </summary>
        private const int RegistrosPagina = 20;

        /// <summary>
        /// Fills a DataSet with one DataTable for each result set the command returns, so commands
        /// that return several results keep all of them.
        /// </summary>
        private static DataSet ConsultarDS(SqlCommand cm)
        {
            DataSet ds = new DataSet();
            SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = cm;
            // Replaces any connection already set on the command, so every query made through here
            // goes to the administration database.
            cm.Connection = cn;

            cn.Open();
            da.Fill(ds);
            cn.Close();

            return ds;
        }
        /// <summary>
        /// Only the first result set is kept. A command that returns no result set leaves the
        /// DataSet with no tables, and Tables[0] then throws.
        /// </summary>
        internal static DataTable Consultar(SqlCommand cm)
        {
            return ConsultarDS(cm).Tables[0];
        }

        /// <summary>
        /// Escribe una fila del Log-Sheet de la base de administración en la conexión y transacción del llamador
        /// </summary>
        public static void PutSevenManLogSheet(int Opcion, string Texto, SqlConnection cn, SqlTransaction transaccion, Identidad iden)
        {
            // The cache entry for operator iden.U supplies the name and IP that are appended to
            // the log text.
            Cache Memoria = MainCache.GetCache(iden.U);
            // The table names carry the database name from SEVEN_MAN_DB, so the insert reaches the
            // administration database whatever catalog the caller's connection is on. The terminal
            // column always gets the lowest id_terminal in Terminales, or NULL if that table is
            // empty.
            SqlCommand cm = new SqlCommand("INSERT INTO [" + Configuracion.SEVEN_MAN_DB + "].[dbo].[Log_Sheet] " +
            " (Marca, id_terminal, observaciones, id_oper, id_datos, id_opc)" +
            " VALUES " +
            " (@Fecha, (SELECT TOP 1 id_terminal FROM [" + Configuracion.SEVEN_MAN_DB + "].[dbo].[Terminales] ORDER BY id_terminal ASC), " +
            " @Anotacion, @IdUsuario, @IdDatos, @Opcion)");

            cm.Parameters.Add("@Fecha", SqlDbType.DateTime).Value = DateTime.Now;
            // For Texto "Cambiar Clave Usuario [x]" the stored text is "Cambiar Clave Usuario [x]
            // [Nombre @ UsrIP]", filled from the cache entry.
            cm.Parameters.Add("@Anotacion", SqlDbType.VarChar, 2000).Value = Texto + " [" + Memoria.Nombre + " @ " + Memoria.UsrIP + "]";
            cm.Parameters.Add("@IdUsuario", SqlDbType.Int).Value = iden.U;
            cm.Parameters.Add("@IdDatos", SqlDbType.Int).Value = iden.D;
            cm.Parameters.Add("@Opcion", SqlDbType.Int).Value = Opcion;
            // While the connection has a local transaction open, SqlCommand throws unless
            // Transaction is set to that transaction, so these two assignments belong together.
            cm.Connection = cn;
            cm.Transaction = transaccion;

            cm.ExecuteNonQuery();
        }

        /// <summary>
        /// Una página del Log-Sheet entre dos fechas (inclusive); Total es el número de páginas
        /// </summary>
        public static DataTable GetSevenManLogSheet(DateTime Inicio, DateTime Final, int Pagina, Identidad iden)
        {
            // COUNT(*) OVER () is computed before OFFSET/FETCH, so it counts every row in the
            // range. The factor 1.0 forces decimal division so that CEILING rounds up: 45 rows at
            // 20 per page gives 2.25, which becomes 3. A page past the end returns no rows and so
            // no Total. The id_log_sheet tiebreak keeps rows with the same Marca in a fixed order,
            // so pages do not overlap.
            SqlCommand cm = new SqlCommand("SELECT l.Marca, o.desc_opc, l.observaciones, CEILING(COUNT(*) OVER () * 1.0 / @Registros) AS Total " +
                                           "FROM Log_Sheet l LEFT JOIN Opciones o ON o.id_opc = l.id_opc " +
                                           "WHERE l.Marca >= @Inicio AND l.Marca < @Final " +
                                           "ORDER BY l.Marca DESC, l.id_log_sheet DESC OFFSET @Salto ROWS FETCH NEXT @Registros ROWS ONLY");
            // The time parts are dropped, and the end is midnight after Final with a strict <.
            // This makes both days inclusive: Inicio equal to Final gives one full day.
            cm.Parameters.Add("@Inicio", SqlDbType.DateTime).Value = Inicio.Date;
            cm.Parameters.Add("@Final", SqlDbType.DateTime).Value = Final.Date.AddDays(1);
            cm.Parameters.Add("@Registros", SqlDbType.Int).Value = RegistrosPagina;
            // Pagina 1 skips 0 rows and Pagina 3 skips 40. Pagina must be 1 or more, because SQL
            // Server rejects a negative OFFSET.
            cm.Parameters.Add("@Salto", SqlDbType.Int).Value = (Pagina - 1) * RegistrosPagina;
            return Consultar(cm);
        }

        public static string GetSevenManNombreEntidad()
        {
            // Throws if no configuration row with IdConfiguracion = 1 exists, because Rows[0] is
            // then missing.
            return Consultar(new SqlCommand("SELECT NombreEmpresa FROM SECUWCON WHERE IdConfiguracion = 1")).Rows[0]["NombreEmpresa"].ToString();
        }

        public static DataTable GetSevenManJuegosDatos()
        {
            // Returns only active sets, id first and then the text.
            return Consultar(new SqlCommand("SELECT id_juego, descripcion FROM Juegos_Datos WHERE activo = 1 ORDER BY descripcion"));
        }

        public static DataTable GetSevenManDatos(int IdJuego)
        {
            SqlCommand cm = new SqlCommand("SELECT id_datos, descripcion FROM Datos WHERE id_juego = @id_juego AND eliminado = 0 ORDER BY descripcion");
            cm.Parameters.Add("@id_juego", SqlDbType.Int).Value = IdJuego;
            return Consultar(cm);
        }

        /// <summary>
        /// Returns an empty table when no operator has the session's id.
        /// </summary>
        public static DataTable GetNombreOperador(Identidad iden)
        {
            SqlCommand cm = new SqlCommand("SELECT id_oper, nombre, descripcion FROM Usuario WHERE id_oper = @id_oper");
            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = iden.U;
            return Consultar(cm);
        }

        /// <summary>
        /// Los demás operadores activos (sin el de la sesión)
        /// </summary>
        public static DataTable GetOperadoresCombo(Identidad iden)
        {
            // Leaves out deleted and inactive operators and the session's own operator.
            SqlCommand cm = new SqlCommand("SELECT id_oper, nombre FROM Usuario WHERE eliminado = 0 AND activo = 1 AND id_oper <> @id_oper ORDER BY nombre");
            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = iden.U;
            return Consultar(cm);
        }

        public static DataTable GetOperadoresComboAll(Identidad iden)
        {
            // Unlike GetOperadoresCombo, this keeps inactive operators and the session's operator,
            // and drops only deleted ones.
            return Consultar(new SqlCommand("SELECT id_oper, nombre FROM Usuario WHERE eliminado = 0 ORDER BY nombre"));
        }

        public static DataTable GetOperadores()
        {
            return Consultar(new SqlCommand("SELECT id_oper, nombre, descripcion FROM Usuario WHERE eliminado = 0 ORDER BY nombre"));
        }

        public static DataTable GetModulos()
        {
            return Consultar(new SqlCommand("SELECT id_modulo, desc_modulo FROM Modulo ORDER BY desc_modulo"));
        }

        /// <summary>
        /// Aplicaciones del módulo (0: todas)
        /// </summary>
        public static DataTable GetAplicaciones(int IdModulo)
        {
            // With IdModulo 0 the condition @id_modulo = 0 is true for every row, so all
            // applications come back. With 5, only rows where id_modulo = 5 come back.
            SqlCommand cm = new SqlCommand("SELECT id_app, desc_app FROM Aplicaciones WHERE @id_modulo = 0 OR id_modulo = @id_modulo ORDER BY desc_app");
            cm.Parameters.Add("@id_modulo", SqlDbType.Int).Value = IdModulo;
            return Consultar(cm);
        }

        /// <summary>
        /// Bases de datos del módulo (0: todas)
        /// </summary>
        public static DataTable GetDatos(int IdModulo)
        {
            // The parentheses make eliminado = 0 apply to both branches of the OR.
            SqlCommand cm = new SqlCommand("SELECT id_datos, base_datos, descripcion, servidor FROM Datos WHERE eliminado = 0 AND (@id_modulo = 0 OR id_modulo = @id_modulo) ORDER BY base_datos");
            cm.Parameters.Add("@id_modulo", SqlDbType.Int).Value = IdModulo;
            return Consultar(cm);
        }

        /// <summary>
        /// Opciones de la aplicación (0: todas)
        /// </summary>
        public static DataTable GetOpciones(int IdApp)
        {
            SqlCommand cm = new SqlCommand("SELECT id_opc, desc_opc FROM Opciones WHERE @id_app = 0 OR id_app = @id_app ORDER BY desc_opc");
            cm.Parameters.Add("@id_app", SqlDbType.Int).Value = IdApp;
            return Consultar(cm);
        }

        public static DataTable GetManPapeles()
        {
            return Consultar(new SqlCommand("EXEC [WMAN_Papeles_GetInfo]"));
        }

        /// <summary>
        /// Tabla 0: el filtro (una fila); tabla 1: las entradas del Log-Sheet que cumplen el filtro
        /// </summary>
        public static DataSet GetBitacora(Bitacora elemento)
        {
            // EXEC passes these arguments by position, so their order must match the procedure's
            // parameter order.
            SqlCommand cm = new SqlCommand("EXEC [WMAN_Bitacora_RepInfo] @id_oper, @fec_ini, @fec_fin, @id_modulo, @id_app, @id_datos, @id_opc, @filtro");
            cm.Parameters.Add("@id_oper", SqlDbType.Int).Value = elemento.id_oper;
            // Same whole-day inclusive window as GetSevenManLogSheet.
            cm.Parameters.Add("@fec_ini", SqlDbType.DateTime).Value = elemento.fec_ini.Date;
            cm.Parameters.Add("@fec_fin", SqlDbType.DateTime).Value = elemento.fec_fin.Date.AddDays(1);
            cm.Parameters.Add("@id_modulo", SqlDbType.Int).Value = elemento.id_modulo;
            cm.Parameters.Add("@id_app", SqlDbType.Int).Value = elemento.id_app;
            cm.Parameters.Add("@id_datos", SqlDbType.Int).Value = elemento.id_datos;
            cm.Parameters.Add("@id_opc", SqlDbType.Int).Value = elemento.id_opc;
            // A SqlParameter whose Value is null counts as not supplied, so a null filtro is sent
            // as an empty string.
            cm.Parameters.Add("@filtro", SqlDbType.VarChar, 100).Value = elemento.filtro ?? "";
            // Returns the whole DataSet because the procedure returns two result sets.
            return ConsultarDS(cm);
        }
    }
}
