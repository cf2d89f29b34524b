/*
 * Wraps one SqlConnection and one SqlCommand, so a caller can add parameters, run one procedure or
 * SQL text, and read output values afterwards. Every run first goes through Prepare, which sets
 * the command type and text and sends unset input values as NULL; it then opens the connection if
 * needed. A reader closes the connection when it is disposed, and Dispose releases the command and
 * the connection in either case.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Sql
{
    /// <summary>
    /// One connection and one command for one database call: add the parameters, run a stored
    /// procedure (or SQL text), then read the output parameters through Params. The flag of each
    /// call tells whether a database error reaches the caller (true) or is reported as 0 rows, or
    /// no reader, (false).
    /// </summary>
    public class Database : IDisposable
    {
        private readonly SqlConnection connection;
        private readonly SqlCommand command;

        public Database()
        {
            connection = new SqlConnection(App.ConnectionString);
            command = new SqlCommand(null, connection);
        }

        /// <summary>
        /// This is the same collection AddParam fills; read output parameters through it after the
        /// call.
        /// </summary>
        public SqlParameterCollection Params
        {
            get { return command.Parameters; }
        }

        public SqlParameter AddParam(string name, SqlDbType type)
        {
            return command.Parameters.Add(name, type);
        }

        public SqlParameter AddParam(string name, SqlDbType type, int size)
        {
            return command.Parameters.Add(name, type, size);
        }

        /// <summary>
        /// SaveRecord and DeleteRecord run the same path and differ only in name; both return
        /// ExecuteNonQuery's count.
        /// </summary>
        public int SaveRecord(string procedure, bool throwOnError)
        {
            return Execute(CommandType.StoredProcedure, procedure, throwOnError);
        }

        public Task<int> SaveRecordAsync(string procedure, bool throwOnError)
        {
            return ExecuteAsync(CommandType.StoredProcedure, procedure, throwOnError);
        }

        public int DeleteRecord(string procedure, bool throwOnError)
        {
            return Execute(CommandType.StoredProcedure, procedure, throwOnError);
        }

        public Task<int> DeleteRecordAsync(string procedure, bool throwOnError)
        {
            return ExecuteAsync(CommandType.StoredProcedure, procedure, throwOnError);
        }

        /// <summary>
        /// Runs the given text as SQL instead of as a procedure, with any parameters already added
        /// bound to it.
        /// </summary>
        public Task<int> ExecuteTextCommandAsync(string sql, bool throwOnError)
        {
            return ExecuteAsync(CommandType.Text, sql, throwOnError);
        }

        /// <summary>
        /// Runs the procedure and returns its open reader; disposing the reader closes the
        /// connection.
        /// </summary>
        public SqlDataReader GetSqlDataReader(string procedure, bool throwOnError)
        {
            Prepare(CommandType.StoredProcedure, procedure);
            try
            {
                // The state check lets one Database run several calls. After a reader opened with
                // CloseConnection is disposed, the connection is closed, so the next call reopens
                // it.
                if (connection.State != ConnectionState.Open)
                    connection.Open();
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (DbException) when (!throwOnError)
            {
                // Only a DbException is caught, and only when throwOnError is false; every other
                // exception type propagates whatever the flag.
                return null;
            }
        }

        public async Task<SqlDataReader> GetSqlDataReaderAsync(string procedure, bool throwOnError)
        {
            Prepare(CommandType.StoredProcedure, procedure);
            try
            {
                if (connection.State != ConnectionState.Open)
                    await connection.OpenAsync();
                return await command.ExecuteReaderAsync(CommandBehavior.CloseConnection);
            }
            catch (DbException) when (!throwOnError)
            {
                return null;
            }
        }

        private int Execute(CommandType type, string text, bool throwOnError)
        {
            Prepare(type, text);
            try
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();
                return command.ExecuteNonQuery();
            }
            catch (DbException) when (!throwOnError)
            {
                // Callers can't tell this 0 from a call that affected no rows, and SaveAsync's
                // insert treats both as failure.
                return 0;
            }
        }

        private async Task<int> ExecuteAsync(CommandType type, string text, bool throwOnError)
        {
            Prepare(type, text);
            try
            {
                if (connection.State != ConnectionState.Open)
                    await connection.OpenAsync();
                return await command.ExecuteNonQueryAsync();
            }
            catch (DbException) when (!throwOnError)
            {
                return 0;
            }
        }

        private void Prepare(CommandType type, string text)
        {
            command.CommandType = type;
            command.CommandText = text;
            // Prepare runs before every call, so a parameter whose value was never set goes as SQL
            // NULL rather than as an unset parameter. Output and input-output parameters are left
            // untouched.
            foreach (SqlParameter p in command.Parameters)
                if (p.Direction == ParameterDirection.Input && p.Value == null)
                    p.Value = DBNull.Value;
        }

        public void Dispose()
        {
            command.Dispose();
            connection.Dispose();
        }
    }
}
