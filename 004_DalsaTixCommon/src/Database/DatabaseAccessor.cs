namespace DalsaTix.Common.Database;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using Microsoft.Data.SqlClient;
using Microsoft.Data.SqlClient.Server;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

/// <summary>
/// Data Access.
/// </summary>
[SecuritySafeCritical]
public class DatabaseAccessor
{
    /// <summary>
    /// The database.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Allows subclasses to override this")]
    protected Database database;

    /// <summary>
    /// The type of Database selected.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Allows subclasses to override this")]
    protected DatabaseType databaseMode;

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseAccessor"/> class.
    /// </summary>
    /// <param name="connectionString">Connection string.</param>
    /// <param name="databaseType">Database type; the repositories that give none mean SQL Server.</param>
    public DatabaseAccessor(string connectionString, DatabaseType databaseType = DatabaseType.SqlServer)
    {
        this.Initialize(connectionString, databaseType);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseAccessor"/> class.
    /// </summary>
    /// <param name="simulationMode">True for simulation mode.</param>
    /// <param name="mainConnectionString">Main connection string.</param>
    /// <param name="simulatorConnectionString">Simulator connection string.</param>
    /// <param name="databaseType">Database type.</param>
    public DatabaseAccessor(bool simulationMode, string mainConnectionString, string simulatorConnectionString, DatabaseType databaseType)
    {
        // Only one of the two connection strings is used; the other is never read.
        if (simulationMode)
        {
            this.Initialize(simulatorConnectionString, databaseType);
        }
        else
        {
            this.Initialize(mainConnectionString, databaseType);
        }
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="DatabaseAccessor"/> class from being created.
    /// </summary>
    protected DatabaseAccessor()
    {
    }

    /// <summary>
    /// Get the error number of a database exception.
    /// </summary>
    /// <param name="databaseException">Exception.</param>
    /// <param name="databaseType">Database type.</param>
    /// <returns>Error number.</returns>
    [SecuritySafeCritical]
    public static int GetExceptionNumber(DbException databaseException, DatabaseType databaseType)
    {
        // Callers must pass the type this accessor was built with. Any value other than SqlServer
        // or Oracle throws ArgumentException.
        switch (databaseType)
        {
            case DatabaseType.SqlServer:
                // Under SqlServer the exception must be a SqlException, or this cast throws
                // InvalidCastException.
                return ((SqlException)databaseException).Number;
            case DatabaseType.Oracle:
                // Oracle always yields 0, so none of the Is...Error checks below ever return true
                // for Oracle.
                return 0;
            default:
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.DatabaseModeNotSupported));
        }
    }

    /// <summary>
    /// Determines whether database exception was thrown due to unique violation.
    /// </summary>
    /// <param name="databaseException">Exception.</param>
    /// <param name="databaseType">Database type.</param>
    /// <returns>True for a unique violation.</returns>
    public static bool IsUniqueConstraintError(DbException databaseException, DatabaseType databaseType = DatabaseType.SqlServer)
    {
        // Compares the SQL Server error number. Under Oracle the number is 0, so this is false.
        if (GetExceptionNumber(databaseException, databaseType) == 2601)
        {
            return true;
        }

        return false;
    }

    public static bool IsLowPermissionConstraintError(DbException databaseException, DatabaseType databaseType = DatabaseType.SqlServer)
    {
        // Same pattern as the other checks, against a SQL Server error number.
        if (GetExceptionNumber(databaseException, databaseType) == 1088)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines whether database exception was thrown due to primary key violation.
    /// </summary>
    /// <param name="databaseException">Exception.</param>
    /// <param name="databaseType">Database type.</param>
    /// <returns>True for a primary key violation.</returns>
    public static bool IsPrimaryKeyConstraintError(DbException databaseException, DatabaseType databaseType = DatabaseType.SqlServer)
    {
        if (GetExceptionNumber(databaseException, databaseType) == 2627)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines whether database exception was thrown due to foreign key violation.
    /// </summary>
    /// <param name="databaseException">Exception.</param>
    /// <param name="databaseType">Database type.</param>
    /// <returns>True for a foreign key violation.</returns>
    public static bool IsForeignKeyConstraintError(DbException databaseException, DatabaseType databaseType = DatabaseType.SqlServer)
    {
        if (GetExceptionNumber(databaseException, databaseType) == 547)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines whether the database is SQL Azure Database
    /// </summary>
    /// <param name="connectionString">database connection string</param>
    /// <returns>bool true for SQL Azure database</returns>
    public static bool IsSQLAzureDatabase(string connectionString)
    {
        // This is a case-sensitive substring test on the whole string, and null gives false.
        if (connectionString == null || !connectionString.Contains(".database.windows.net"))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Appends a date format to a provided string.
    /// </summary>
    /// <param name="dateFormat">Date format.</param>
    /// <param name="dateField">Date string/field.</param>
    /// <returns>Formatted date string/field.</returns>
    public static string GetDateFieldSqlString(string dateFormat, string dateField)
    {
        // Both arguments are placed into the SQL text unescaped, so they must be a type name and a
        // column expression, not user data. Style 120 yields "yyyy-mm-dd hh:mi:ss".
        return " CONVERT(" + dateFormat + ", " + dateField + ", 120) ";
    }

    /// <summary>
    /// Appends a date format to a provided string.
    /// </summary>
    /// <param name="dateFormat">Date format.</param>
    /// <param name="dateField">Date string/field.</param>
    /// <returns>Formatted date string/field.</returns>
    public static string GetWorkTypeDateFieldSqlString(string dateField, string dateFormat)
    {
        // The argument order here is field first, then type, which is the reverse of
        // GetDateFieldSqlString.
        return " CAST(" + dateField + " AS " + dateFormat + ") ";
    }

    /// <summary>
    /// Returns the string with appended miliseconds and timezone to a date field.
    /// </summary>
    /// <param name="dateField">Database DateTime field.</param>
    /// <returns>DateTime string with miliseconds and timezone.</returns>
    public static string ConvertDateTimeToString(string dateField)
    {
        // Style 21 yields "yyyy-mm-dd hh:mi:ss.mmm", which is 23 characters.
        return " CONVERT(VARCHAR, " + dateField + ", 21) ";
    }

    /// <summary>
    /// Appends encrypt false to connection string, if.
    /// <para>Does not appends if Encrypt is already set.</para>
    /// </summary>
    /// <param name="connectionString">The original connection string.</param>
    /// <returns>A connection string, with encrypt false.</returns>
    /// <remarks>
    /// <para>This is not a general purpose method for appending parameters to an existing connection string.
    /// This method is targeted towards configurationString and PersonalizationConnectionString. Where
    /// all the other parameters are already set.</para>
    /// </remarks>
    public static string AppendEncryptIfNotExists(string connectionString)
    {
        // Null or empty strings are returned unchanged. An existing Encrypt key, whatever its
        // value, is left alone.
        if (!string.IsNullOrEmpty(connectionString) && !FindPropertyInConnectionString(connectionString, "Encrypt"))
        {
            // All trailing semicolons are removed first, so "A=1;;" becomes "A=1;Encrypt=false;".
            connectionString = connectionString.TrimEnd(';') + ";Encrypt=false;";
        }

        return connectionString;
    }

    /// <summary>
    /// Arranges for the execution of a SQL command specified by a SQL statement.
    /// </summary>
    /// <param name="sql">The SQL statement to execute.</param>
    /// <returns>DatabaseCommand.</returns>
    [SecuritySafeCritical]
    public DatabaseCommand GetSqlStringCommand(string sql)
    {
        return new DatabaseCommand(this.database.GetSqlStringCommand(sql));
    }

    /// <summary>
    /// Gets a <see cref="DatabaseCommand"/> for the specified stored procedure that has input parameters specified.
    /// </summary>
    /// <param name="storedProcName">Name of the stored procedure.</param>
    /// <param name="inputParameters">array of <see cref="DbParameter"/> objects that are the parameters for the stored procedure.</param>
    /// <returns>
    /// SqlCommand for the specified stored procedure.
    /// </returns>
    [SecuritySafeCritical]
    public DatabaseCommand GetStoredProcCommand(string storedProcName, DbParameter[] inputParameters)
    {
        return new DatabaseCommand(this.database.GetStoredProcCommand(storedProcName, inputParameters));
    }

    /// <summary>
    /// Gets a <see cref="DatabaseCommand"/> for the specified stored procedure.
    /// </summary>
    /// <param name="storedProcName">Name of the stored procedure.</param>
    /// <returns>
    /// SqlCommand for the specified stored procedure.
    /// </returns>
    [SecuritySafeCritical]
    public DatabaseCommand GetStoredProcCommand(string storedProcName)
    {
        return new DatabaseCommand(this.database.GetStoredProcCommand(storedProcName));
    }

    /// <summary>
    /// Adds a decimal in parameter to the command with precision.
    /// </summary>
    /// <param name="command">The database command that the parameter is added to.</param>
    /// <param name="name">Name of parameter.</param>
    /// <param name="value">Value of parameter.</param>
    /// <param name="precision">Precision of parameter.</param>
    /// <param name="scale">Scale of parameter.</param>
    [SecuritySafeCritical]
    public void AddDecimalInParameterWithPrecision(DatabaseCommand command, string name, object value, byte precision, byte scale)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        // This builds a SqlParameter directly, so the command must be a SQL Server command.
        SqlParameter sqlParameter = new SqlParameter(name, SqlDbType.Decimal);
        // Precision and scale are fixed by the caller. For example, 18 and 4 allow 14 integer
        // digits and 4 decimal digits.
        sqlParameter.Precision = precision;
        sqlParameter.Scale = scale;
        sqlParameter.Direction = ParameterDirection.Input;
        sqlParameter.Value = value;
        command.DbCommand.Parameters.Add(sqlParameter);
    }

    /// <summary>
    /// Adds a table in parameter.
    /// </summary>
    /// <param name="command">The database command that the parameter is added to.</param>
    /// <param name="paramName">Name of parameter.</param>
    /// <param name="values">Values to be added to the parameter.</param>
    [SecuritySafeCritical]
    public void AddTableInParameter(DatabaseCommand command, string paramName, IList<byte[]> values)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        var param = new SqlParameter();
        param.SqlDbType = SqlDbType.Structured;
        // The database must define a table type with this name, holding a single varbinary column.
        param.TypeName = "BinaryList";
        // The "@" is added here, so callers pass the bare name. AddInParameter passes its name
        // through unchanged.
        param.ParameterName = "@" + paramName;
        param.Direction = ParameterDirection.Input;
        // With null or no values, Value stays null and an empty table is sent. SqlClient rejects
        // an empty SqlDataRecord enumeration.
        if (values != null && values.Any())
        {
            // Each value may be at most 16 bytes. One metadata instance is shared by every record.
            var metadata = new SqlMetaData("Id", SqlDbType.VarBinary, 16);
            // Select is lazy, so the list is read when the command executes, and again on every
            // retry. It must not change before then.
            param.Value = values.Select(v =>
            {
                var dataRecord = new SqlDataRecord(metadata);
                // A byte[] is not an object[], so it is wrapped as the single column value.
                dataRecord.SetValues(v);
                return dataRecord;
            });
        }

        command.DbCommand.Parameters.Add(param);
    }

    /// <summary>
    /// Adds an in parameter to the command.
    /// </summary>
    /// <param name="command">The database command that the parameter is added to.</param>
    /// <param name="name">Name of parameter.</param>
    /// <param name="type">Type of parameter.</param>
    /// <param name="value">Value of parameter.</param>
    [SecuritySafeCritical]
    public void AddInParameter(DatabaseCommand command, string name, DbType type, object value)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        this.database.AddInParameter(command.DbCommand, name, type, value);
    }

    /// <summary>
    /// Adds in parameters for the command.
    /// </summary>
    /// <param name="command">The database command that the parameter is added to.</param>
    /// <param name="databaseParameterCollection">Collection of all database parameters.</param>
    [SecuritySafeCritical]
    public void AddInParameters(DatabaseCommand command, DatabaseParameterCollection databaseParameterCollection)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        // A null collection adds no parameters.
        if (databaseParameterCollection != null)
        {
            foreach (DatabaseParameter p in databaseParameterCollection)
            {
                this.AddInParameter(command, p.Name, p.DbType, p.Value);
            }
        }
    }

    /// <summary>
    /// Adds an out parameter to the command.
    /// </summary>
    /// <param name="command">The database command that the parameter is added to.</param>
    /// <param name="name">Name of parameter.</param>
    /// <param name="type">Type of parameter.</param>
    /// <param name="size">Size of the parameter.</param>
    [SecuritySafeCritical]
    public void AddOutParameter(DatabaseCommand command, string name, DbType type, int size)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        this.database.AddOutParameter(command.DbCommand, name, type, size);
    }

    /// <summary>
    /// Runs the database command.
    /// </summary>
    /// <param name="command">The command to execute.</param>
    /// <returns>Number of rows affected.</returns>
    [SecuritySafeCritical]
    public int ExecuteNonQuery(DatabaseCommand command)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        int numberOfRowsAffected = 0;

        // Retries happen only with no ambient transaction. Inside a TransactionScope the call runs
        // once and any failure propagates to the scope owner.
        if (this.ShouldRetry())
        {
            // The captured local holds the result of the attempt that succeeded. If every attempt
            // fails, the exception propagates.
            RetryHandler.ExecuteAction(() =>
            {
                try
                {
                    numberOfRowsAffected = this.database.ExecuteNonQuery(command.DbCommand);
                }
                catch (Exception)
                {
                    // Closing before rethrowing means the next attempt, or the caller, never
                    // inherits an open connection from a failed call.
                    command.CloseConnectionIfOpen();
                    throw;
                }
            }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
        }
        else
        {
            // This is a single attempt inside a transaction. The exception passes through and the
            // connection is not closed here.
            numberOfRowsAffected = this.database.ExecuteNonQuery(command.DbCommand);
        }

        return numberOfRowsAffected;
    }

    /// <summary>
    /// Executes the command in database and returns an IDataReader.
    /// </summary>
    /// <param name="command">The command to run.</param>
    /// <returns>DatabaseReader</returns>
    [SecuritySafeCritical]
    public DatabaseReader ExecuteReader(DatabaseCommand command)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        DatabaseReader reader = null;

        if (this.ShouldRetry())
        {
            RetryHandler.ExecuteAction(() =>
            {
                try
                {
                    // A new wrapper is created per attempt. The returned reader is open, and the
                    // caller must dispose it.
                    reader = new DatabaseReader(this.database.ExecuteReader(command.DbCommand));
                }
                catch (Exception)
                {
                    // A failed open or execute leaves no reader, so the connection is closed here.
                    command.CloseConnectionIfOpen();
                    throw;
                }
            }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
        }
        else
        {
            reader = new DatabaseReader(this.database.ExecuteReader(command.DbCommand));
        }

        return reader;
    }

    /// <summary>
    /// Runs the database command and return first column in database.
    /// </summary>
    /// <param name="command">The command to run.</param>
    /// <returns>The first column of the dataset in the database. Returns null if no data.</returns>
    [SecuritySafeCritical]
    public object ExecuteScalar(DatabaseCommand command)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        object result = null;

        if (this.ShouldRetry())
        {
            RetryHandler.ExecuteAction(() =>
            {
                try
                {
                    // The result is null or DBNull when no row or a null value comes back, as
                    // Enterprise Library returns it.
                    result = this.database.ExecuteScalar(command.DbCommand);
                }
                catch (Exception)
                {
                    command.CloseConnectionIfOpen();
                    throw;
                }
            }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
        }
        else
        {
            result = this.database.ExecuteScalar(command.DbCommand);
        }

        return result;
    }

    /// <summary>
    /// Runs the command in database and returns all results in a dataset.
    /// </summary>
    /// <param name="command">The command to run.</param>
    /// <returns>The data returned by the query.</returns>
    [SecuritySafeCritical]
    public DataSet ExecuteDataSet(DatabaseCommand command)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        DataSet dataSet = null;

        if (this.ShouldRetry())
        {
            RetryHandler.ExecuteAction(() =>
            {
                try
                {
                    // The whole result is buffered, so a retry simply builds a new DataSet.
                    dataSet = this.database.ExecuteDataSet(command.DbCommand);
                }
                catch (Exception)
                {
                    command.CloseConnectionIfOpen();
                    throw;
                }
            }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
        }
        else
        {
            dataSet = this.database.ExecuteDataSet(command.DbCommand);
        }

        return dataSet;
    }

    /// <summary>
    /// Formats a guid string for correct query executions.
    /// </summary>
    /// <param name="guidToFormat">Guid as a string.</param>
    /// <returns>Formatted guid string.</returns>
    public string FormatGuid(string guidToFormat)
    {
        // "N" accepts exactly 32 hex digits with no hyphens or braces. Any other form is rejected
        // with InvalidGuid.
        if (Guid.TryParseExact(guidToFormat, "N", out _))
        {
            switch (this.databaseMode)
            {
                case DatabaseType.SqlServer:
                    // For example, "00112233445566778899aabbccddeeff" becomes
                    // "0x00112233445566778899aabbccddeeff". The digits stay in the given order,
                    // which makes a binary literal for SQL text.
                    guidToFormat = "0x" + guidToFormat;
                    break;
                case DatabaseType.Oracle:
                    throw new NotImplementedException();
                default:
                    // An unknown mode is treated like SQL Server, matching the fallback in
                    // Initialize.
                    guidToFormat = "0x" + guidToFormat;
                    break;
            }

            return guidToFormat;
        }
        else
        {
            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidGuid);
        }
    }

    /// <summary>
    /// Gets the output parameter value from a command.
    /// </summary>
    /// <param name="command">The database command that the parameter is retrieved from.</param>
    /// <param name="name">Name of parameter.</param>
    /// <returns>Value of parameter.</returns>
    [SecuritySafeCritical]
    public object GetOutputParameterValue(DatabaseCommand command, string name)
    {
        ArgumentValidator.ValidateForNotNull(nameof(command), command);

        // Output values are filled only after the command has run. For a reader, this is after the
        // reader is closed.
        return this.database.GetParameterValue(command.DbCommand, name);
    }

    /// <summary>
    /// Initializes the specified connection string.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="databaseType">Type of the database.</param>
    [SecuritySafeCritical]
    protected void Initialize(string connectionString, DatabaseType databaseType)
    {
        // This runs for every database type except Oracle.
        if (databaseType != DatabaseType.Oracle)
        {
            connectionString = AppendEncryptIfNotExists(connectionString);
        }
        switch (databaseType)
        {
            case DatabaseType.SqlServer:
                this.database = new SqlDatabase(connectionString);
                this.databaseMode = DatabaseType.SqlServer;
                break;
            case DatabaseType.Oracle:
                this.database = new OracleDatabase(connectionString);
                this.databaseMode = DatabaseType.Oracle;
                break;
            // An unknown type falls back to SQL Server. databaseMode records SqlServer, so later
            // branches follow the provider actually created.
            default:
                this.database = new SqlDatabase(connectionString);
                this.databaseMode = DatabaseType.SqlServer;
                break;
        }
    }

    /// <summary>
    /// Determines whether database calls should be retried, which is only when no ambient transaction exists.
    /// </summary>
    /// <returns>Returns true if there is no current transaction, else returns false.</returns>
    protected bool ShouldRetry()
    {
        // Transaction.Current is the ambient transaction of the calling thread's current scope.
        return Transaction.Current == null;
    }

    /// <summary>
    /// Finds the property in connection string.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="propertyName">The property name.</param>
    /// <returns>ruturns true or false</returns>
    private static bool FindPropertyInConnectionString(string connectionString, string propertyName)
    {
        // This walks the ';'-separated segments. For example, "Server=a; Encrypt =true" matches on
        // its second segment.
        int searchIndex = 0;
        while (searchIndex < connectionString.Length)
        {
            int semicolonIndex = connectionString.IndexOf(';', searchIndex);
            if (semicolonIndex < 0)
            {
                semicolonIndex = connectionString.Length;
            }

            string param = connectionString.Substring(searchIndex, semicolonIndex - searchIndex).Trim();
            // The match is a case-insensitive prefix. "EncryptX=1" passes here but fails the '='
            // check below.
            if (param.StartsWith(propertyName, StringComparison.OrdinalIgnoreCase))
            {
                int lastIndex = propertyName.Length;
                // Whitespace between the key and '=' is skipped, so "Encrypt = false" counts as
                // set.
                while (lastIndex < param.Length && char.IsWhiteSpace(param[lastIndex]))
                {
                    lastIndex++;
                }

                if (lastIndex < param.Length && param[lastIndex] == '=')
                {
                    return true;
                }
            }

            // move to after semicolon
            searchIndex = semicolonIndex + 1;
        }

        // An empty string, or no segment with the key followed by '=', gives false.
        return false;
    }
}
