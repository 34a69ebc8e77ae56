// Stand-in for the outside OCS data library, which can't be had: the members CalteRex calls,
// over FirebirdSql.Data.FirebirdClient. The connection string is the program's App.config
// entry named OCS. Errors are thrown to the caller.
using System;
using System.Configuration;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace OCS
{
    public class DataConnectionOCS
    {
        private readonly string _connectionString = ConfigurationManager.ConnectionStrings["OCS"].ConnectionString;

        public void Exec(string sql)
        {
            using (var connection = new FbConnection(this._connectionString))
            using (var command = new FbCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public DataTable Select(string sql)
        {
            var table = new DataTable();
            using (var adapter = new FbDataAdapter(sql, this._connectionString))
            {
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// The first column of the first row.
        /// </summary>
        public int SelectInt(string sql)
        {
            return Convert.ToInt32(this.Select(sql).Rows[0][0]);
        }
    }
}
