// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the connection, command and parameter
// classes that the object store's database archive uses, handing on to an SQLite file through
// Mono.Data.Sqlite. SQL Server Compact's own engine is not rebuilt; SQLite runs the SQL.
namespace System.Data.SqlServerCe
{
    using System;
    using System.Data;
    using System.Data.Common;
    using Mono.Data.Sqlite;

    /// <summary>A connection to a database file. The connection string is "Data Source=path".</summary>
    public sealed class SqlCeConnection : IDisposable
    {
        private readonly SqliteConnection connection;

        public SqlCeConnection(string connectionString)
        {
            connection = new SqliteConnection(connectionString);
        }

        internal SqliteConnection Inner
        {
            get { return connection; }
        }

        public ConnectionState State
        {
            get { return connection.State; }
        }

        public string DataSource
        {
            get { return connection.DataSource; }
        }

        public void Open()
        {
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(connection.BeginTransaction());
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }

    /// <summary>A transaction of a connection.</summary>
    public sealed class SqlCeTransaction : IDisposable
    {
        private readonly SqliteTransaction transaction;

        internal SqlCeTransaction(SqliteTransaction transaction)
        {
            this.transaction = transaction;
        }

        internal SqliteTransaction Inner
        {
            get { return transaction; }
        }

        public void Commit()
        {
            transaction.Commit();
        }

        public void Rollback()
        {
            transaction.Rollback();
        }

        public void Dispose()
        {
            transaction.Dispose();
        }
    }

    /// <summary>Creates an empty database file.</summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void CreateDatabase()
        {
            var builder = new SqliteConnectionStringBuilder(connectionString);
            if (System.IO.File.Exists(builder.DataSource))
                throw new SqlCeException("The database file already exists.");
            SqliteConnection.CreateFile(builder.DataSource);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A statement run on a connection.</summary>
    public sealed class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand command;
        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            command = new SqliteCommand(commandText, connection == null ? null : connection.Inner);
        }

        public string CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = value; }
        }

        public SqlCeTransaction Transaction
        {
            set { command.Transaction = value == null ? null : value.Inner; }
        }

        public SqlCeParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// A SQL null in the first cell comes back as null here, unlike SQL Server Compact, which
        /// gives DBNull.Value. Any 64-bit result within int range comes back as int, so a bigint
        /// value that fits in an int reads as int, where SQL Server Compact gives long.
        /// </summary>
        public object ExecuteScalar()
        {
            object result = Prepare().ExecuteScalar();
            // SQLite counts in 64 bits; SQL Server Compact answers COUNT(*) with an int.
            if (result is long)
            {
                long value = (long)result;
                if (value >= int.MinValue && value <= int.MaxValue)
                    return (int)value;
            }
            return result is DBNull ? null : result;
        }

        public int ExecuteNonQuery()
        {
            return Prepare().ExecuteNonQuery();
        }

        public DbDataReader ExecuteReader()
        {
            // Returns SQLite's reader typed as DbDataReader, where SQL Server Compact returns an
            // SqlCeDataReader.
            return Prepare().ExecuteReader();
        }

        private SqliteCommand Prepare()
        {
            command.Parameters.Clear();
            // Parameters are bound by name and value only. A SqlDbType given to the constructor is
            // ignored, unlike SQL Server Compact, which uses it to type the parameter.
            foreach (SqlCeParameter parameter in parameters)
                command.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.StoredValue));
            return command;
        }

        public void Dispose()
        {
            command.Dispose();
        }
    }

    /// <summary>A named value of a command.</summary>
    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }

        public SqlDbType SqlDbType { get; set; }

        public object Value { get; set; }

        /// <summary>The value as SQLite stores it: enums as numbers, SQL nulls as null.</summary>
        internal object StoredValue
        {
            get
            {
                object value = Value;
                if (value == null || value is DBNull)
                    return DBNull.Value;
                var nullable = value as System.Data.SqlTypes.INullable;
                if (nullable != null && nullable.IsNull)
                    return DBNull.Value;
                if (value is System.Data.SqlTypes.SqlBytes)
                    return ((System.Data.SqlTypes.SqlBytes)value).Value;
                if (value is Enum)
                    return Convert.ToInt64(value);
                return value;
            }
        }
    }

    /// <summary>The parameters of a command.</summary>
    public sealed class SqlCeParameterCollection : System.Collections.Generic.List<SqlCeParameter>
    {
        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            base.Add(parameter);
            return parameter;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }
    }

    /// <summary>An error of the database.</summary>
    [Serializable]
    public class SqlCeException : Exception
    {
        public SqlCeException(string message)
            : base(message)
        {
        }
    }
}
