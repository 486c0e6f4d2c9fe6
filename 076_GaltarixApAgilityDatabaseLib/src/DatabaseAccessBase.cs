using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;

namespace Galtarix.ApAgility.DatabaseLib
{
    /// <summary>
    /// The class is a base database controller.
    /// </summary>
    public class DatabaseAccessBase
    {
        /// <summary>
        /// Trace source.
        /// </summary>
        private static readonly TraceSource TraceSource = new TraceSource("Galtarix.ApAgility.DatabaseLib");

        /// <summary>
        /// The external SQL commands executor.
        /// </summary>
        private SqlExecutor externalExecutor;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseAccessBase"/> class.
        /// </summary>
        /// <param name="connectionProvider">The <see cref="SqlConnectionProvider"/> object.</param>
        public DatabaseAccessBase(SqlConnectionProvider connectionProvider)
        {
            // The provider is shared with every executor created here, so all of them see the same
            // connection scopes.
            ConnectionProvider = connectionProvider;
        }

        /// <summary>
        /// Gets the SQL connection provider.
        /// </summary>
        /// <value>The SQL connection provider.</value>
        public SqlConnectionProvider ConnectionProvider { get; }

        /// <summary>
        /// Sets the external SQL commands executor.
        /// </summary>
        /// <param name="sqlExecutor">The SQL commands executor.</param>
        public void SetExternalExecutor(SqlExecutor sqlExecutor)
        {
            // While set, every executor request returns this instance instead of a new one, so a
            // caller can route all commands of this object through one executor; passing null
            // restores the default.
            externalExecutor = sqlExecutor;
        }

        /// <summary>
        /// Creates the <see cref="SqlExecutor"/> object.
        /// </summary>
        /// <returns>The <see cref="SqlExecutor"/> object.</returns>
        protected SqlExecutor CreateExecutor()
        {
            // A new executor holds no state beyond the provider, so creating one per call costs
            // little and shares the provider's scoped connection.
            return externalExecutor ?? new SqlExecutor(ConnectionProvider);
        }

        /// <summary>
        /// Adds the SQL command parameter.
        /// </summary>
        /// <param name="command">The <see cref="SqlCommand"/> object.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        protected void AddParameter(SqlCommand command, string parameterName, object value)
        {
            // The value is written to the trace as text, so parameter values show up in verbose
            // logs.
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Adding SQL parameter: {parameterName}, value: {value}");
            // A null value is sent as DBNull, since SqlClient treats a parameter whose value is
            // null as not supplied rather than as SQL NULL.
            command.Parameters.AddWithValue(parameterName, value ?? DBNull.Value);
        }

        /// <summary>
        /// Gets the nullable SQL command parameter value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The parameter value.</returns>
        protected object GetNullableParameterValue(object value)
        {
            // Same null mapping as AddParameter, for callers that set Parameter.Value themselves.
            return value ?? DBNull.Value;
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns>The string value or <c>null</c> in case of database null value.</returns>
        protected string GetStringValue(object columnValue)
        {
            // The column value must already be a string or null; any other type makes the cast
            // inside throw.
            return RecordReaderHelper.GetStringValue(columnValue);
        }

        /// <summary>
        /// Gets the int32 value.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns>The int value or <c>null</c> in case of database null value.</returns>
        protected int? GetInt32Value(object columnValue)
        {
            return RecordReaderHelper.GetInt32Value(columnValue);
        }

        /// <summary>
        /// Gets the bit value.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns>The bool value or <c>null</c> in case of database null value.</returns>
        protected bool? GetBoolValue(object columnValue)
        {
            // Accepts bool or an integer column, where any non-zero number reads as true.
            return RecordReaderHelper.GetBitValue(columnValue);
        }

        /// <summary>
        /// Gets the string column.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>The string value or <c>null</c> in case of database null value.</returns>
        protected string GetStringColumn(IDataRecord record, int index)
        {
            // Reads through IDataRecord.GetString, so the column must hold character data; the
            // value is then traced at verbose level.
            string value = RecordReaderHelper.GetStringColumn(record, index);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Getting SQL string result index: {index}, value: {value}");
            return value;
        }

        /// <summary>
        /// Gets the date column.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>The date value or <c>null</c> in case of database null value.</returns>
        protected DateTime? GetDateColumn(IDataRecord record, int index)
        {
            DateTime? value = RecordReaderHelper.GetDateColumn(record, index);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Getting SQL DateTime result index: {index}, value: {value}");
            return value;
        }

        /// <summary>
        /// Gets the double column.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>The double value or <c>null</c> in case of database null value.</returns>
        protected double? GetDoubleColumn(IDataRecord record, int index)
        {
            // The column must be decimal in the result set; a float column makes GetDecimal throw.
            double? value = RecordReaderHelper.GetDoubleColumn(record, index);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Getting SQL double result index: {index}, value: {value}");
            return value;
        }

        /// <summary>
        /// Gets the int32 column.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>The int value or <c>null</c> in case of database null value.</returns>
        protected int? GetInt32Column(IDataRecord record, int index)
        {
            // Accepts int and decimal columns; a decimal value loses its fraction, as in 12.7
            // becoming 12.
            int? value = RecordReaderHelper.GetInt32Column(record, index);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Getting SQL int result index: {index}, value: {value}");
            return value;
        }

        /// <summary>
        /// Gets the bit column.
        /// </summary>
        /// <param name="record">The data record.</param>
        /// <param name="index">The column index.</param>
        /// <returns>The bool value or <c>null</c> in case of database null value.</returns>
        protected bool? GetBoolColumn(IDataRecord record, int index)
        {
            // Unlike GetBoolValue, this needs a bit column; GetBoolean throws on an integer
            // column.
            bool? value = RecordReaderHelper.GetBitColumn(record, index);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Getting SQL bool result index: {index}, value: {value}");
            return value;
        }
    }
}
