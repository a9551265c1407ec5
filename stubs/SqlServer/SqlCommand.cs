// Stand-in for SQL Server's client (System.Data.SqlClient.SqlCommand): hands on to MariaDB through MySqlConnector,
// rewriting the T-SQL forms the code sends (see TSql.cs).
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand
    {
        public SqlCommand(string cmdText)
        {
            CommandText = cmdText;
            CommandType = CommandType.Text;
            Parameters = new SqlParameterCollection();
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public SqlConnection Connection { get; set; }
        public SqlTransaction Transaction { get; set; }
        public SqlParameterCollection Parameters { get; private set; }

        internal MySqlCommand ToMariaDB()
        {
            MySqlCommand cm = new MySqlCommand(CommandType == CommandType.Text ? TSql.Rewrite(CommandText) : CommandText,
                Connection == null ? null : Connection.Inner, Transaction == null ? null : Transaction.Inner);
            cm.CommandType = CommandType;
            foreach (SqlParameter parameter in Parameters)
                cm.Parameters.AddWithValue(parameter.ParameterName, parameter.ToMariaDB());
            return cm;
        }

        public int ExecuteNonQuery()
        {
            using (MySqlCommand cm = ToMariaDB())
                return cm.ExecuteNonQuery();
        }
    }
}
