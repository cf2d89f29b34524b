// Stands in for SQL Server's client (System.Data.SqlClient) on MariaDB, handing the work on to MySqlConnector.
using System.Threading.Tasks;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : IDisposable
    {
        private readonly MySqlCommand inner;

        /// <summary>
        /// Unlike SqlClient, which accepts a null connection and lets it be set later, this stub
        /// throws when the connection is null.
        /// </summary>
        public SqlCommand(string cmdText, SqlConnection connection)
        {
            inner = new MySqlCommand(cmdText, connection.Inner);
            Parameters = new SqlParameterCollection(inner.Parameters);
        }

        public string CommandText
        {
            get => inner.CommandText;
            set => inner.CommandText = value;
        }

        public CommandType CommandType
        {
            get => inner.CommandType;
            set => inner.CommandType = value;
        }

        public SqlParameterCollection Parameters { get; }

        public int ExecuteNonQuery() => inner.ExecuteNonQuery();

        public Task<int> ExecuteNonQueryAsync() => inner.ExecuteNonQueryAsync();

        public SqlDataReader ExecuteReader(CommandBehavior behavior) => new SqlDataReader(inner.ExecuteReader(behavior));

        public async Task<SqlDataReader> ExecuteReaderAsync(CommandBehavior behavior) => new SqlDataReader(await inner.ExecuteReaderAsync(behavior));

        public void Dispose() => inner.Dispose();
    }
}
