// Stands in for the Enterprise Library Data Access block (not served): a database reached
// through an ADO.NET provider factory, with commands, parameters and the execute calls, for
// SQL Server (Microsoft.Data.SqlClient) and Oracle (System.Data.OracleClient).
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly DbProviderFactory providerFactory;

        protected Database(string connectionString, DbProviderFactory providerFactory)
        {
            this.ConnectionString = connectionString;
            this.providerFactory = providerFactory;
        }

        public string ConnectionString { get; private set; }

        public DbConnection CreateConnection()
        {
            DbConnection connection = this.providerFactory.CreateConnection();
            connection.ConnectionString = this.ConnectionString;
            return connection;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return this.CreateCommand(CommandType.Text, query);
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return this.CreateCommand(CommandType.StoredProcedure, storedProcedureName);
        }

        /// <summary>
        /// Adds one unnamed parameter per value, in the order given, and passes a DbParameter value
        /// through as it is. The library's Database instead asks the database for the procedure's
        /// parameters and assigns the values to them by position.
        /// </summary>
        public DbCommand GetStoredProcCommand(string storedProcedureName, params object[] parameterValues)
        {
            DbCommand command = this.CreateCommand(CommandType.StoredProcedure, storedProcedureName);
            if (parameterValues != null)
            {
                foreach (object value in parameterValues)
                {
                    DbParameter parameter = value as DbParameter;
                    if (parameter == null)
                    {
                        parameter = this.providerFactory.CreateParameter();
                        parameter.Value = value ?? DBNull.Value;
                    }

                    command.Parameters.Add(parameter);
                }
            }

            return command;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            this.AddParameter(command, name, dbType, 0, ParameterDirection.Input, value);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            this.AddParameter(command, name, dbType, size, ParameterDirection.Output, DBNull.Value);
        }

        public object GetParameterValue(DbCommand command, string name)
        {
            return command.Parameters[name].Value;
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (DbConnection connection = this.Open(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (DbConnection connection = this.Open(command))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The reader owns the connection: closing the reader closes it.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection connection = this.Open(command);
            try
            {
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            using (DbConnection connection = this.Open(command))
            {
                DbDataAdapter adapter = this.providerFactory.CreateDataAdapter();
                adapter.SelectCommand = command;
                DataSet dataSet = new DataSet();
                dataSet.Locale = System.Globalization.CultureInfo.InvariantCulture;
                adapter.Fill(dataSet);
                return dataSet;
            }
        }

        private DbCommand CreateCommand(CommandType commandType, string commandText)
        {
            DbCommand command = this.providerFactory.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = commandText;
            return command;
        }

        /// <summary>
        /// Names are used exactly as given, both here and in GetParameterValue. The library's
        /// SqlDatabase puts '@' before any name that lacks it in both places.
        /// </summary>
        private void AddParameter(DbCommand command, string name, DbType dbType, int size, ParameterDirection direction, object value)
        {
            DbParameter parameter = this.providerFactory.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Size = size;
            parameter.Direction = direction;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        private DbConnection Open(DbCommand command)
        {
            DbConnection connection = this.CreateConnection();
            connection.Open();
            command.Connection = connection;
            return connection;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Microsoft.Practices.EnterpriseLibrary.Data.Database
    {
        /// <summary>
        /// Commands and parameters come from Microsoft.Data.SqlClient, where the library's
        /// SqlDatabase uses System.Data.SqlClient.
        /// </summary>
        public SqlDatabase(string connectionString)
            : base(connectionString, Microsoft.Data.SqlClient.SqlClientFactory.Instance)
        {
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Data.Oracle
{
    public class OracleDatabase : Microsoft.Practices.EnterpriseLibrary.Data.Database
    {
#pragma warning disable 618
        public OracleDatabase(string connectionString)
            : base(connectionString, System.Data.OracleClient.OracleClientFactory.Instance)
        {
        }
#pragma warning restore 618
    }
}
