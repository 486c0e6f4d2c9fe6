/*
 * Runs a parameterised summary query and turns each result row into a JobActivitiesSummary.
 * RunSqlAndBindData builds a command from the SQL text, lets AddParameters bind each
 * DatabaseParameterInfo by its DbType, and then reads every row by column position: 0 is the
 * group-by value, 1 the aggregate, 2 an optional hidden group-by value and 3 optional localization
 * data read by RetrieveAdditionalDataForLocalization. The only state is the DatabaseAccessor given
 * to the constructor, which is used to create, bind and execute the command. Provider database
 * errors are rethrown as a system exception carrying a general database error code.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using DalsaTix.Repository.SqlCommon.SqlBinders;

namespace DalsaTix.Repository.SqlCommon.SqlBinders
{
    public class ActivitiesSummarySqlBinder
    {
        /// <summary>
        /// Set once by the constructor and used to create, bind and execute the command, so it must
        /// not be null when RunSqlAndBindData is called.
        /// </summary>
        DatabaseAccessor mainDatabaseAccessor = null;

        public ActivitiesSummarySqlBinder(DatabaseAccessor databaseAccessor)
		{
            mainDatabaseAccessor = databaseAccessor;
		}

        #region Public Operations

        /// <summary>
        /// Binds each entry of parameters to databaseCommand as an input parameter, converting
        /// ParameterValue according to ParameterType. An entry with a DbType other than the five
        /// cases below is passed over and never reaches the command, so the SQL must not reference
        /// such a parameter. A null collection is rejected by the validator before any binding
        /// takes place.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        public void AddParameters(ref DatabaseCommand databaseCommand, ref DatabaseParameterInfoCollection parameters)
        {
            ArgumentValidator.ValidateForNotNull("parameters", parameters);

            foreach (DatabaseParameterInfo parameterInfo in parameters)
            {
                switch (parameterInfo.ParameterType)
                {
                    case System.Data.DbType.Binary:
                        {
                            // Binary parameters arrive as strings, such as the process ids added
                            // by the work queue SQL generator, and BinaryConverter turns them into
                            // bytes here; a value that is not a string throws
                            // InvalidCastException.
                            this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte((string)parameterInfo.ParameterValue));
                            break;
                        }
                    case System.Data.DbType.Int16:
                        {
                            // The value is unboxed as short before conversion, so it must be a
                            // boxed short: a boxed int holding the same number throws
                            // InvalidCastException.
                            this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, System.Data.DbType.Int16, Convert.ToInt16((short)parameterInfo.ParameterValue, CultureInfo.InvariantCulture));
                            break;
                        }
                    case System.Data.DbType.Decimal:
                        {
                            // Convert.ToDecimal accepts any convertible number, so a double
                            // version such as 2.0 is bound as decimal 2.
                            this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, System.Data.DbType.Decimal, Convert.ToDecimal(parameterInfo.ParameterValue, CultureInfo.InvariantCulture));
                            break;
                        }
                    case System.Data.DbType.String:
                        {
                            this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, System.Data.DbType.String, (string)parameterInfo.ParameterValue);
                            break;
                        }
                    case System.Data.DbType.DateTime:
                        {
                            // Invariant culture fixes how a string value would be parsed; a value
                            // that is already a DateTime passes through unchanged.
                            this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, System.Data.DbType.DateTime, Convert.ToDateTime(parameterInfo.ParameterValue, CultureInfo.InvariantCulture));
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        public JobActivitiesSummaryCollection RunSqlAndBindData(string sql, ref DatabaseParameterInfoCollection parameters)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sql", sql);

            JobActivitiesSummaryCollection collWorkQueueActivitiesSummary = new JobActivitiesSummaryCollection();

            try
            {
                DatabaseCommand databaseCommand = this.mainDatabaseAccessor.GetSqlStringCommand(sql);

                this.AddParameters(ref databaseCommand, ref parameters);

                using (DatabaseReader databaseReader = this.mainDatabaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        JobActivitiesSummary activitiesSummary = new JobActivitiesSummary();

                        // A database null in the group-by column stays null instead of becoming an
                        // empty string; any other value is stringified and trimmed, so a padded
                        // value like 'ABC  ' becomes 'ABC'.
                        if (databaseReader.IsDBNull(0))
                        {
                            activitiesSummary.GroupByValue = null;
                        }
                        else
                        {
                            activitiesSummary.GroupByValue = Convert.ToString(databaseReader.GetColumnValue((short)0), CultureInfo.InvariantCulture).Trim();
                        }

                        // The aggregate is stored as the raw column object with no conversion, so
                        // its type is whatever the provider returns for the aggregate expression.
                        activitiesSummary.AggregateValue = databaseReader.GetColumnValue((short)1);
                        
                        // Column 2 is optional: a query returning only two columns, or a null in
                        // this column, leaves GroupByHiddenValue untouched.
                        if (databaseReader.FieldCount > 2 && databaseReader.IsDBNull((short)2) == false)
                        {
                            Object returnData = databaseReader.GetColumnValue((short)2);
                            // Binary ids are turned back into their string form by
                            // BinaryConverter, the counterpart of the string-to-byte conversion in
                            // AddParameters; any other type is stored as a trimmed string.
                            if (BinaryConverter.IsByteArray(returnData))
                            {
                                activitiesSummary.GroupByHiddenValue = BinaryConverter.ConvertByteToString((byte[])returnData);
                            }
                            else
                            {
                                activitiesSummary.GroupByHiddenValue = Convert.ToString(databaseReader.GetColumnValue((short)2), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        // Must run after the hidden value is set, because it copies
                        // GroupByHiddenValue into ProcessId.
                        RetrieveAdditionalDataForLocalization(databaseReader, activitiesSummary, 3);

                        collWorkQueueActivitiesSummary.Add(activitiesSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                // The DbException is passed along with the error code, so callers get a system
                // exception instead of a provider-specific one.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GeneralDatabaseException, dbException);
            }

            return collWorkQueueActivitiesSummary;
        }

        /// <summary>
        /// When the given column exists and is not null, its bytes become DataProcessId and
        /// ProcessId is copied from GroupByHiddenValue. When column 2 was null, ProcessId is set
        /// to null.
        /// </summary>
        private void RetrieveAdditionalDataForLocalization(DatabaseReader databaseReader, JobActivitiesSummary activitiesSummary, short columnIndex)
        {
            // FieldCount is tested first so IsDBNull is never asked about a column the query did
            // not return; with columnIndex 3, a three-column result skips the body entirely.
            if (databaseReader.FieldCount > columnIndex &&
                !databaseReader.IsDBNull(columnIndex) &&
                !databaseReader.IsDBNull(columnIndex))
            {
                Object returnData = databaseReader.GetColumnValue(columnIndex);
                // The value is cast straight to byte[], so a non-null value in this column must be
                // binary or InvalidCastException is thrown.
                activitiesSummary.DataProcessId = BinaryConverter.ConvertByteToString((byte[])returnData);
                activitiesSummary.ProcessId = activitiesSummary.GroupByHiddenValue == null ? null : activitiesSummary.GroupByHiddenValue.ToString();
            }            
        }

        #endregion
    }
}
