// Stand-in for SQL Server's client (System.Data.SqlClient.SqlParameter and SqlParameterCollection):
// hands on to MariaDB through MySqlConnector.
using System.Collections;
using System.Collections.Generic;

namespace System.Data.SqlClient
{
    public sealed class SqlParameter
    {
        public SqlParameter(string parameterName, SqlDbType sqlDbType, int size)
        {
            ParameterName = parameterName;
            SqlDbType = sqlDbType;
            Size = size;
        }

        public string ParameterName { get; set; }
        public SqlDbType SqlDbType { get; set; }
        public int Size { get; set; }
        public object Value { get; set; }

        /// <summary>The value as MariaDB takes it: null as NULL, bool as 1/0, strings cut to Size as SQL Server's client does.</summary>
        internal object ToMariaDB()
        {
            // A null Value becomes NULL here, unlike SQL Server's client, where null means the
            // parameter is not supplied and the command fails if the parameter is required.
            if (Value == null)
                return DBNull.Value;
            if (Value is bool)
                return (bool)Value ? 1 : 0;
            string text = Value as string;
            if (text != null && Size > 0 && text.Length > Size)
                return text.Substring(0, Size);
            return Value;
        }
    }

    public sealed class SqlParameterCollection : IEnumerable<SqlParameter>
    {
        private readonly List<SqlParameter> items = new List<SqlParameter>();

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            return Add(parameterName, sqlDbType, 0);
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size)
        {
            SqlParameter parameter = new SqlParameter(parameterName, sqlDbType, size);
            items.Add(parameter);
            return parameter;
        }

        public IEnumerator<SqlParameter> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
