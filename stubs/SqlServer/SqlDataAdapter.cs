// Stand-in for SQL Server's client (System.Data.SqlClient.SqlDataAdapter): hands on to MariaDB through MySqlConnector.
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlDataAdapter
    {
        public SqlCommand SelectCommand { get; set; }

        /// <summary>Every result set, into Tables[0..n].</summary>
        public int Fill(DataSet dataSet)
        {
            return Fill(da => da.Fill(dataSet));
        }

        /// <summary>The first result set.</summary>
        public int Fill(DataTable dataTable)
        {
            return Fill(da => da.Fill(dataTable));
        }

        private int Fill(Func<MySqlDataAdapter, int> fill)
        {
            // like SQL Server's adapter, it opens a closed connection itself and closes it again
            SqlConnection cn = SelectCommand.Connection;
            bool open = cn.State != ConnectionState.Open;
            if (open)
                cn.Open();
            try
            {
                using (MySqlCommand cm = SelectCommand.ToMariaDB())
                using (MySqlDataAdapter da = new MySqlDataAdapter(cm))
                    return fill(da);
            }
            finally
            {
                if (open)
                    cn.Close();
            }
        }
    }
}
