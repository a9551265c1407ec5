/*
 * Checks operators against the administration database. It covers permissions on options and
 * databases, login by name and password, and registered terminals, and it also loads an operator's
 * database settings into MainCache and changes a password. A permission counts when it is granted
 * to the operator directly or through the operator's type (Tip_Oper tables). Passwords are stored
 * after PassED, which is its own inverse: the same call both encodes a typed password for
 * comparison and decodes stored database passwords. EstablecerConfiguracion must follow a
 * successful AutorizarAccesoDatos check, which it runs itself first.
 */
using System;
using System.Data;

using System.Data.SqlClient;
using CyteLin.Objects;


namespace CyteLin.Data
{
    public class Seguridad
    {
        /// <summary>
        /// 1 si el operador tiene la opción (permiso propio o de su plantilla), si no 0
        /// </summary>
        public static int VerificarPermiso(int IdUsuario, int Opcion)
        {
            // UNION merges a direct grant with one that comes from the operator's type. Any row at
            // all means the permission is held.
            SqlCommand cm = new SqlCommand("SELECT id_opc FROM Oper_Opciones WHERE id_oper = @IdUsuario AND id_opc = @Opcion " +
                                           "UNION SELECT t.id_opc FROM Tip_Oper_Opciones t INNER JOIN Usuario u ON u.id_tip_oper = t.id_tip_oper " +
                                           "WHERE u.id_oper = @IdUsuario AND t.id_opc = @Opcion");
            cm.Parameters.Add("@IdUsuario", SqlDbType.Int).Value = IdUsuario;
            cm.Parameters.Add("@Opcion", SqlDbType.Int).Value = Opcion;
            return External.Consultar(cm).Rows.Count > 0 ? 1 : 0;
        }

        /// <summary>
        /// Transformación reversible de claves (ROT13 en letras, ROT5 en dígitos): PassED(PassED(x)) == x
        /// </summary>
        public static string PassED(string Texto)
        {
            // A null Texto throws. Letters outside a–z and A–Z, and all other characters, pass
            // through unchanged.
            char[] c = Texto.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // For example, "ab9" becomes "no4": a (0) + 13 gives n, b gives o, and 9 + 5 = 14,
                // which is 4 mod 10.
                if (c[i] >= 'a' && c[i] <= 'z') c[i] = (char)('a' + (c[i] - 'a' + 13) % 26);
                else if (c[i] >= 'A' && c[i] <= 'Z') c[i] = (char)('A' + (c[i] - 'A' + 13) % 26);
                else if (c[i] >= '0' && c[i] <= '9') c[i] = (char)('0' + (c[i] - '0' + 5) % 10);
            }
            return new string(c);
        }

        public static int AutenticarUsuario(string Usuario, string Pass)
        {
            // Returns 1 or -1, while IdOperador uses 0 for failure.
            return Autenticar(Usuario, Pass, "").Rows.Count > 0 ? 1 : -1;
        }
        public static int AutenticarAdmin(string Usuario, string Pass)
        {
            // The extra condition starts with a space and AND, so it extends the WHERE clause of
            // Autenticar.
            return Autenticar(Usuario, Pass, " AND admin = 1").Rows.Count > 0 ? 1 : -1;
        }
        /// <summary>
        /// El id del operador activo con ese nombre y esa clave; 0 si no hay
        /// </summary>
        public static int IdOperador(string Usuario, string Pass)
        {
            DataTable dt = Autenticar(Usuario, Pass, "");
            // If several active operators match, the first row's id is returned.
            return dt.Rows.Count > 0 ? int.Parse(dt.Rows[0]["id_oper"].ToString()) : 0;
        }
        private static DataTable Autenticar(string Usuario, string Pass, string Condicion)
        {
            // Condicion is appended as raw SQL. It comes only from the callers in this class,
            // which pass constant text.
            SqlCommand cm = new SqlCommand("SELECT id_oper FROM Usuario WHERE nombre = @nombre AND password = @password AND activo = 1 AND eliminado = 0" + Condicion);
            cm.Parameters.Add("@nombre", SqlDbType.VarChar, 50).Value = Usuario;
            // The typed password is encoded with PassED, so it is compared in the same form as the
            // stored column.
            cm.Parameters.Add("@password", SqlDbType.VarChar, 30).Value = PassED(Pass);
            return External.Consultar(cm);
        }

        /// <summary>
        /// El operador puede trabajar en la base de datos (permiso propio o de su plantilla)
        /// </summary>
        public static bool AutorizarAccesoDatos(int IdUsuario, int IdDatos)
        {
            // The database row must exist and not be deleted, and the operator must hold it
            // directly or through the operator's type.
            SqlCommand cm = new SqlCommand("SELECT d.id_datos FROM Datos d WHERE d.id_datos = @IdDatos AND d.eliminado = 0 AND (" +
                                           "EXISTS (SELECT * FROM Oper_Datos o WHERE o.id_oper = @IdUsuario AND o.id_datos = d.id_datos) OR " +
                                           "EXISTS (SELECT * FROM Tip_Oper_Datos t INNER JOIN Usuario u ON u.id_tip_oper = t.id_tip_oper " +
                                           "WHERE u.id_oper = @IdUsuario AND t.id_datos = d.id_datos))");
            cm.Parameters.Add("@IdUsuario", SqlDbType.Int).Value = IdUsuario;
            cm.Parameters.Add("@IdDatos", SqlDbType.Int).Value = IdDatos;
            return External.Consultar(cm).Rows.Count > 0;
        }

        /// <summary>
        /// 1 si el operador puede trabajar en la base de datos; entonces carga su configuración en MainCache
        /// </summary>
        public static int EstablecerConfiguracion(int IdUsuario, int IdDatos)
        {
            // An unauthorized request returns 0 before the cache is touched, so the operator's
            // cache entry is left unchanged.
            if (!AutorizarAccesoDatos(IdUsuario, IdDatos))
                return 0;

            // The session time comes from a scalar subquery. The LEFT JOIN adds the companion
            // database of the same set with id_modulo = 2, or NULLs when there is none; if there
            // are several, only the first row is read.
            SqlCommand cm = new SqlCommand("SELECT (SELECT tiempo_sesion FROM SECUWCON WHERE IdConfiguracion = 1) AS tiempo_sesion, " +
                                           "d.id_datos, d.base_datos, d.login, d.password, d.origen_datos, " +
                                           "a.id_datos AS id_datos_acc, a.base_datos AS base_datos_acc, a.login AS login_acc, a.password AS password_acc " +
                                           "FROM Datos d LEFT JOIN Datos a ON a.id_juego = d.id_juego AND a.id_modulo = 2 AND a.eliminado = 0 " +
                                           "WHERE d.id_datos = @IdDatos");
            cm.Parameters.Add("@IdDatos", SqlDbType.Int).Value = IdDatos;
            // Rows[0] exists because AutorizarAccesoDatos just found this non-deleted id_datos.
            DataRow r = External.Consultar(cm).Rows[0];

            Cache cache = MainCache.GetCache(IdUsuario);
            // A NULL session time leaves the cache's current value in place.
            if (r["tiempo_sesion"] != DBNull.Value)
                cache.tiempo_sesion = int.Parse(r["tiempo_sesion"].ToString());
            cache.IdDatosIPM = int.Parse(r["id_datos"].ToString());
            cache.SEVEN_IPM_DB = r["base_datos"].ToString();
            cache.DB_USER_IPM = r["login"].ToString();
            // Stored database passwords are in PassED form, and applying PassED again restores the
            // clear text.
            cache.DB_PASS_IPM = PassED(r["password"].ToString());
            cache.ODBC_IPM = r["origen_datos"].ToString();
            // When there is no companion database, the ACC fields keep whatever the cache entry
            // already held.
            if (r["id_datos_acc"] != DBNull.Value)
            {
                cache.IdDatosACC = int.Parse(r["id_datos_acc"].ToString());
                cache.SEVEN_ACC_DB = r["base_datos_acc"].ToString();
                cache.DB_USER_ACC = r["login_acc"].ToString();
                cache.DB_PASS_ACC = PassED(r["password_acc"].ToString());
            }
            return 1;
        }

        /// <summary>
        /// Terminal activa registrada con ese nombre o esa IP
        /// </summary>
        public static bool AutorizarTerminal(string Terminal, string IP)
        {
            // The nombre column is matched against both the host name and the IP, so a terminal
            // may be registered under either.
            SqlCommand cm = new SqlCommand("SELECT id_terminal FROM Terminales WHERE activa = 1 AND (nombre = @Terminal OR nombre = @IP)");
            cm.Parameters.Add("@Terminal", SqlDbType.VarChar, 100).Value = Terminal;
            cm.Parameters.Add("@IP", SqlDbType.VarChar, 100).Value = IP;
            return External.Consultar(cm).Rows.Count > 0;
        }

        /// <summary>
        /// Lee la configuración de administración; lanza una excepción si la base de datos no responde
        /// </summary>
        public static void CargarConfiguracionManagement()
        {
            // If the row is missing, CAPTCHA keeps its current value. A bit column reads as "True"
            // or "False", which bool.Parse accepts, while NULL reads as "" and throws.
            DataTable dt = External.Consultar(new SqlCommand("SELECT Captcha FROM WebConfig WHERE IdConfigWeb = 94"));
            if (dt.Rows.Count > 0)
                Globals.Memoria.CAPTCHA = bool.Parse(dt.Rows[0]["Captcha"].ToString());
        }

        public static void BorrarConfiguracion()
        {
            // Removes every operator's cache entry at once, under a lock on the collection.
            lock (MainCache.Caches) MainCache.Caches.Clear();
        }

        public static int CambiarPassUsuario(string Usuario, string Password, Identidad iden)
        {
            // Uses its own connection and transaction so that the password update and its log row
            // commit together.
            SqlConnection cn = new SqlConnection(Configuracion.CONEXION_MAIN());
            cn.Open();
            SqlTransaction transaccion = cn.BeginTransaction();
            try
            {
                // Matches by name, so every non-deleted row with that name is updated. It also
                // clears cambio_clave and stamps fecha_clave.
                SqlCommand cm = new SqlCommand("UPDATE Usuario SET password = @password, fecha_clave = @fecha, cambio_clave = 0 WHERE nombre = @nombre AND eliminado = 0");
                cm.Parameters.Add("@password", SqlDbType.VarChar, 30).Value = PassED(Password);
                cm.Parameters.Add("@fecha", SqlDbType.DateTime).Value = DateTime.Now;
                cm.Parameters.Add("@nombre", SqlDbType.VarChar, 50).Value = Usuario;
                cm.Connection = cn;
                cm.Transaction = transaccion;
                // 1 when at least one row was updated, -1 when none was.
                int rValor = cm.ExecuteNonQuery() > 0 ? 1 : -1;

                // The log row is written even when no row was updated.
                External.PutSevenManLogSheet(940006, "Cambiar Clave Usuario [" + Usuario + "]", cn, transaccion, iden);
                transaccion.Commit();
                cn.Close();
                return rValor;
            }
            catch
            {
                // Undoes both the update and the log row, then rethrows the original exception to
                // the caller.
                transaccion.Rollback();
                cn.Close();
                throw;
            }
        }
    }
}
