// Stands in for SQL Server's client (System.Data.SqlClient) on MariaDB, handing the work on to MySqlConnector.
using System.Globalization;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlParameter
    {
        internal readonly MySqlParameter Inner;

        public SqlParameter(string parameterName, SqlDbType dbType)
            : this(parameterName, dbType, 0)
        {
        }

        public SqlParameter(string parameterName, SqlDbType dbType, int size)
        {
            SqlDbType = dbType;
            Inner = new MySqlParameter(parameterName, ToMySqlDbType(dbType));
            if (size > 0)
                Inner.Size = size;
        }

        /// <summary>
        /// Unlike SqlClient's SqlParameter, whose ParameterName can also be set, the name here is
        /// fixed at construction.
        /// </summary>
        public string ParameterName => Inner.ParameterName;

        public SqlDbType SqlDbType { get; }

        public ParameterDirection Direction
        {
            get => Inner.Direction;
            set => Inner.Direction = value;
        }

        // A value the server sends back (output parameter) comes as the CLR type SqlClient gives
        // for the declared SqlDbType.
        public object Value
        {
            get => Inner.Direction == ParameterDirection.Input ? Inner.Value : ToDeclaredType(Inner.Value, SqlDbType);
            set => Inner.Value = value;
        }

        private static MySqlDbType ToMySqlDbType(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.BigInt: return MySqlDbType.Int64;
                case SqlDbType.Int: return MySqlDbType.Int32;
                case SqlDbType.SmallInt: return MySqlDbType.Int16;
                case SqlDbType.TinyInt: return MySqlDbType.UByte;
                case SqlDbType.Bit: return MySqlDbType.Bool;
                case SqlDbType.Decimal: return MySqlDbType.Decimal;
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime: return MySqlDbType.DateTime;
                case SqlDbType.Char: return MySqlDbType.String;
                case SqlDbType.VarChar:
                case SqlDbType.NVarChar: return MySqlDbType.VarChar;
                case SqlDbType.NText: return MySqlDbType.LongText;
                // In this stub, SqlDbType values outside this list throw NotSupportedException
                // when the parameter is created. SqlClient's SqlParameter accepts them, e.g.
                // UniqueIdentifier or VarBinary.
                default: throw new NotSupportedException("SqlDbType." + type + " has no MariaDB mapping here.");
            }
        }

        private static object ToDeclaredType(object value, SqlDbType type)
        {
            if (value == null || value is DBNull)
                return value;

            switch (type)
            {
                case SqlDbType.BigInt: return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case SqlDbType.Int: return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case SqlDbType.SmallInt: return Convert.ToInt16(value, CultureInfo.InvariantCulture);
                case SqlDbType.TinyInt: return Convert.ToByte(value, CultureInfo.InvariantCulture);
                case SqlDbType.Bit: return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                case SqlDbType.Decimal: return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime: return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
