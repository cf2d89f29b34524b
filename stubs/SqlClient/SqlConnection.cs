// Stands in for SQL Server's client (System.Data.SqlClient) on MariaDB, handing the work on to MySqlConnector.
using System.Threading.Tasks;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        internal readonly MySqlConnection Inner;

        public SqlConnection(string connectionString)
        {
            Inner = new MySqlConnection(connectionString);
        }

        public ConnectionState State => Inner.State;

        public void Open() => Inner.Open();

        public Task OpenAsync() => Inner.OpenAsync();

        public void Dispose() => Inner.Dispose();
    }
}
