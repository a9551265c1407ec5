// Stand-in for SQL Server's client (System.Data.SqlClient.SqlTransaction): hands on to MariaDB through MySqlConnector.
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlTransaction
    {
        internal readonly MySqlTransaction Inner;

        internal SqlTransaction(MySqlTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }
    }
}
