// Stands in for SQL Server's client (System.Data.SqlClient) on MariaDB, handing the work on to MySqlConnector.
using System.Threading.Tasks;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlDataReader : IDisposable
    {
        private readonly MySqlDataReader inner;

        internal SqlDataReader(MySqlDataReader inner)
        {
            this.inner = inner;
        }

        public bool Read() => inner.Read();

        public Task<bool> ReadAsync() => inner.ReadAsync();

        // Column values come as the CLR types SqlClient gives: SQL Server has no unsigned
        // integers (tinyint is byte) and its bit is bool, while MariaDB hands back BIT as UInt64.
        public object this[int i]
        {
            get
            {
                object value = inner.GetValue(i);
                switch (value)
                {
                    case ulong u when inner.GetDataTypeName(i) == "BIT": return u != 0;
                    case sbyte v: return Convert.ToByte(v);
                    case ushort v: return Convert.ToInt16(v);
                    case uint v: return Convert.ToInt32(v);
                    case ulong v: return Convert.ToInt64(v);
                    default: return value;
                }
            }
        }

        public object this[string name] => this[inner.GetOrdinal(name)];

        public void Dispose() => inner.Dispose();
    }
}
