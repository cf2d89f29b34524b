// Stands in for SQL Server's client (System.Data.SqlClient) on MariaDB, handing the work on to MySqlConnector.
using System.Collections;
using System.Collections.Generic;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlParameterCollection : IEnumerable<SqlParameter>
    {
        private readonly MySqlParameterCollection inner;
        private readonly List<SqlParameter> items = new List<SqlParameter>();

        internal SqlParameterCollection(MySqlParameterCollection inner)
        {
            this.inner = inner;
        }

        public SqlParameter this[string parameterName]
        {
            get
            {
                foreach (SqlParameter p in items)
                    if (string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase))
                        return p;
                throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
            }
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType) => Add(new SqlParameter(parameterName, sqlDbType));

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size) => Add(new SqlParameter(parameterName, sqlDbType, size));

        /// <summary>
        /// In SqlClient, Add(SqlParameter) is public and the collection also offers Remove, Clear
        /// and Count, but this stub keeps the method private and leaves those out.
        /// </summary>
        private SqlParameter Add(SqlParameter p)
        {
            inner.Add(p.Inner);
            items.Add(p);
            return p;
        }

        public IEnumerator<SqlParameter> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
