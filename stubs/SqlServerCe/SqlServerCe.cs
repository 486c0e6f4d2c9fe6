// Stands in for SQL Server Compact (System.Data.SqlServerCe), which is Windows-only and served by
// no registry. The local database file is kept by SQLite (Microsoft.Data.Sqlite) instead; only the
// members the local database cache calls are here.
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Runtime.InteropServices;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Its ErrorCode is E_FAIL (0x80004005), the code of a database file that already exists.
    /// </summary>
    public class SqlCeException : Common.DbException
    {
        public SqlCeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Off Windows, points SQLitePCL at the system's SQLite (libsqlite3.so.0) instead of the bundled e_sqlite3:
    /// Mono.Data.Sqlite (the DORDALIX tests' provider) loads the system's library into the process with its symbols
    /// global, and e_sqlite3, loaded after it, then calls into it from within its own functions, which crashes.
    /// One SQLite in the process serves both.
    /// </summary>
    internal static class SqliteLibrary
    {
        private const int RTLD_NOW = 2;

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string name);

        private sealed class Exports : SQLitePCL.IGetFunctionPointer
        {
            private readonly IntPtr _library;

            public Exports(IntPtr library)
            {
                _library = library;
            }

            public IntPtr GetFunctionPointer(string name)
            {
                return dlsym(_library, name);
            }
        }

        static SqliteLibrary()
        {
            // Lets Microsoft.Data.Sqlite set up its bundled provider first, so that it is replaced, not replacing.
            Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SqliteConnection).TypeHandle);
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                return;
            }
            IntPtr library = dlopen("libsqlite3.so.0", RTLD_NOW);
            if (library == IntPtr.Zero)
            {
                return;
            }
            SQLitePCL.SQLite3Provider_dynamic_cdecl.Setup("sqlite3", new Exports(library));
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_dynamic_cdecl());
        }

        internal static void EnsureLoaded()
        {
        }
    }

    /// <summary>
    /// Creates the database file named by the connection string's Data Source.
    /// </summary>
    public class SqlCeEngine : IDisposable
    {
        public string LocalConnectionString { get; set; }

        /// <summary>
        /// Fails when the file already exists, as the engine does.
        /// </summary>
        public void CreateDatabase()
        {
            SqliteLibrary.EnsureLoaded();
            var builder = new SqliteConnectionStringBuilder(SqlCeConnection.ToSqliteConnectionString(LocalConnectionString));
            if (IO.File.Exists(builder.DataSource))
            {
                throw new SqlCeException("The database file already exists: " + builder.DataSource, null);
            }
            using (var connection = new SqliteConnection(builder.ConnectionString))
            {
                connection.Open();
            }
        }

        public void Dispose()
        {
        }
    }

    public class SqlCeConnection : IDisposable
    {
        private readonly SqliteConnection _connection;

        public SqlCeConnection(string connectionString)
        {
            SqliteLibrary.EnsureLoaded();
            _connection = new SqliteConnection(ToSqliteConnectionString(connectionString));
        }

        /// <summary>
        /// Keeps only the Data Source of an SQL CE connection string.
        /// </summary>
        internal static string ToSqliteConnectionString(string connectionString)
        {
            var source = new Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            object dataSource;
            if (!source.TryGetValue("Data Source", out dataSource))
            {
                source.TryGetValue("DataSource", out dataSource);
            }
            return new SqliteConnectionStringBuilder { DataSource = Convert.ToString(dataSource) }.ConnectionString;
        }

        public void Open()
        {
            _connection.Open();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(_connection.CreateCommand());
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand _command;

        internal SqlCeCommand(SqliteCommand command)
        {
            _command = command;
            Parameters = new SqlCeParameterCollection(command.Parameters);
        }

        public string CommandText
        {
            get { return _command.CommandText; }
            set { _command.CommandText = value; }
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return _command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return _command.ExecuteScalar();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(_command.ExecuteReader());
        }

        public void Dispose()
        {
            _command.Dispose();
        }
    }

    public class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection _parameters;

        internal SqlCeParameterCollection(SqliteParameterCollection parameters)
        {
            _parameters = parameters;
        }

        public void AddWithValue(string parameterName, object value)
        {
            _parameters.AddWithValue(parameterName, value ?? DBNull.Value);
        }

        public void Clear()
        {
            _parameters.Clear();
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        private readonly SqliteDataReader _reader;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            _reader = reader;
        }

        public bool Read()
        {
            return _reader.Read();
        }

        public string GetString(int ordinal)
        {
            return _reader.GetString(ordinal);
        }

        public SqlBinary GetSqlBinary(int ordinal)
        {
            return _reader.IsDBNull(ordinal) ? SqlBinary.Null : new SqlBinary((byte[])_reader.GetValue(ordinal));
        }

        /// <summary>
        /// Ids are stored as their text or as their 16 bytes.
        /// </summary>
        public SqlGuid GetSqlGuid(int ordinal)
        {
            if (_reader.IsDBNull(ordinal))
            {
                return SqlGuid.Null;
            }
            object value = _reader.GetValue(ordinal);
            var bytes = value as byte[];
            return new SqlGuid(bytes != null ? new Guid(bytes) : Guid.Parse(Convert.ToString(value)));
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
