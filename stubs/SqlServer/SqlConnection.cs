// Stand-in for SQL Server's client (System.Data.SqlClient.SqlConnection): hands on to MariaDB through MySqlConnector.
using System.Data.Common;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection
    {
        private string connectionString;
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>SQL Server's form (Data Source=host,port;Initial Catalog=db;User ID=u;Password=p), kept as given.</summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; Inner.ConnectionString = ToMariaDB(value); }
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
            // MSSQL mode: [name] quoting
            using (MySqlCommand cm = new MySqlCommand("SET SESSION sql_mode = CONCAT_WS(',', NULLIF(@@sql_mode, ''), 'MSSQL')", Inner))
                cm.ExecuteNonQuery();
        }

        public void Close()
        {
            Inner.Close();
        }

        public SqlTransaction BeginTransaction()
        {
            return new SqlTransaction(Inner.BeginTransaction());
        }

        private static string ToMariaDB(string sqlServer)
        {
            DbConnectionStringBuilder cs = new DbConnectionStringBuilder();
            cs.ConnectionString = sqlServer;
            MySqlConnectionStringBuilder my = new MySqlConnectionStringBuilder();
            my.AllowUserVariables = true;
            my.ConvertZeroDateTime = true;
            // the code's own transactions only; none of System.Transactions
            my.AutoEnlist = false;
            // Only these four keys carry over; others such as Integrated Security or Connect
            // Timeout are dropped, unlike SQL Server's client, which applies them.
            foreach (string key in cs.Keys)
            {
                string value = Convert.ToString(cs[key]).Trim();
                switch (key.ToLowerInvariant())
                {
                    case "data source":
                        string[] hostPort = value.Split(',');
                        my.Server = hostPort[0].Trim();
                        if (hostPort.Length > 1)
                            my.Port = uint.Parse(hostPort[1].Trim());
                        break;
                    case "initial catalog":
                        my.Database = value;
                        break;
                    case "user id":
                        my.UserID = value;
                        break;
                    case "password":
                        my.Password = value;
                        break;
                }
            }
            return my.ConnectionString;
        }
    }
}
