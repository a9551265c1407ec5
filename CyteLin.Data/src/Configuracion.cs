using System;
using System.Configuration;

namespace CyteLin.Data
{
    public class Configuracion
    {
        /// <summary>
        /// Servidor de la base de datos de administración (host,puerto)
        /// </summary>
        public static string DBMS
        {
            get { return ConfigurationManager.AppSettings["DBMS"]; }
        }
        /// <summary>
        /// Nombre de la base de datos de administración
        /// </summary>
        public static string SEVEN_MAN_DB
        {
            get { return ConfigurationManager.AppSettings["SEVEN_MAN_DB"]; }
        }
        public static string CONEXION_MAIN()
        {
            return CONEXION_BD(DBMS, SEVEN_MAN_DB, ConfigurationManager.AppSettings["DB_USER"], ConfigurationManager.AppSettings["DB_PASSWORD"]);
        }
        public static string CONEXION_BD(string servidor, string base_datos, string login, string password)
        {
            return "Data Source=" + servidor + ";Initial Catalog=" + base_datos + ";User ID=" + login + ";Password=" + password;
        }
    }
}
