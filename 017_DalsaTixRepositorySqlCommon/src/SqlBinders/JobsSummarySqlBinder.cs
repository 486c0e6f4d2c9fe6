/*
 * Runs a grouping query and maps each row to a JobsSummary holding the group value, an optional
 * second group value, the aggregate, a hidden group value and an optional process id. The
 * constructor flags fix the column layout and decide whether rows with an empty group value are
 * kept, so the query must match the layout chosen for the instance. RunSqlAndBindData binds
 * parameters through AddParameters, reads the rows and wraps any DbException as an internal system
 * error.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Common.Database;
using System;
using System.Data;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;

namespace DalsaTix.Repository.SqlCommon.SqlBinders {
    public class JobsSummarySqlBinder {
        private DatabaseAccessor mainDatabaseAccessor;
        /// <summary>
        /// When true, each row has a second group column at index 1, which shifts the aggregate,
        /// hidden value and process id one column to the right.
        /// </summary>
        private bool useAdditionalGroupByStandardField;
        /// <summary>
        /// When false, rows whose group value is null or converts to an empty string are dropped.
        /// </summary>
        private bool includeNullValues;

        public JobsSummarySqlBinder(DatabaseAccessor databaseAccessor, bool useAdditionalGroupBy, bool allowNullValues) {
            this.mainDatabaseAccessor = databaseAccessor;
            this.useAdditionalGroupByStandardField = useAdditionalGroupBy;
            this.includeNullValues = allowNullValues;
        }

        /// <summary>
        /// Uses the same binding rules as the job binder: Binary from a string, Int16 from a boxed
        /// short, Decimal from a boxed double and String as is. Parameters with other DbTypes are
        /// not bound.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        public void AddParameters(ref DatabaseCommand databaseCommand, ref DatabaseParameterInfoCollection parameters) {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("parameters", parameters);

            foreach (DatabaseParameterInfo parameterInfo in parameters) {
                switch (parameterInfo.ParameterType) {
                    case DbType.Binary:
                        this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, DbType.Binary, DalsaTix.Common.Utilities.BinaryConverter.ConvertStringToByte((string)parameterInfo.ParameterValue));
                        break;
                    case DbType.Int16:
                        this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, parameterInfo.ParameterType, Convert.ToInt16((short)parameterInfo.ParameterValue, CultureInfo.InvariantCulture));
                        break;
                    case DbType.Decimal:
                        this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, parameterInfo.ParameterType, (double)parameterInfo.ParameterValue);
                        break;
                    case DbType.String:
                        this.mainDatabaseAccessor.AddInParameter(databaseCommand, parameterInfo.ParameterName, parameterInfo.ParameterType, (string)parameterInfo.ParameterValue);
                        break;
                }
            }
        }

        /// <summary>
        /// With the second group field the columns are 0 group, 1 second group, 2 aggregate, 3
        /// hidden value and 4 process id. Without it they are 0 group, 1 aggregate, 2 hidden value
        /// and 3 process id. Unlike the job reader, no max-rows error is singled out.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is okay")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        public JobsSummaryCollection RunSqlAndBindData(string sql, ref DatabaseParameterInfoCollection parameters) {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sql", sql);

            JobsSummaryCollection result = new JobsSummaryCollection();

            try {
                DatabaseCommand databaseCommand = this.mainDatabaseAccessor.GetSqlStringCommand(sql);
                AddParameters(ref databaseCommand, ref parameters);
                
                using (DatabaseReader databaseReader = this.mainDatabaseAccessor.ExecuteReader(databaseCommand)) {
                    while (databaseReader.Read()) {
                        JobsSummary jobsSummary = new JobsSummary();

                        if (databaseReader.IsDBNull(0)) {
                            // A null group becomes an empty string, so the check below drops the
                            // row unless null values are allowed.
                            jobsSummary.GroupByValue = string.Empty;
                        } else {
                            jobsSummary.GroupByValue = databaseReader.GetColumnValue(0);
                        }

                        if (this.useAdditionalGroupByStandardField) {
                            if (databaseReader.IsDBNull(1)) {
                                // A null second group stays null rather than empty, and it never
                                // affects which rows are kept.
                                jobsSummary.GroupByValue2 = null;
                            } else {
                                jobsSummary.GroupByValue2 = databaseReader.GetColumnValue(1);
                            }

                            jobsSummary.AggregateValue = databaseReader.GetColumnValue(2);

                            jobsSummary.GroupByHiddenValue = this.ExtractHiddenGroupByValue(databaseReader, 3);

                            RetrieveAdditionalDataForLocalization(databaseReader, jobsSummary, 4);
                        } else {
                            jobsSummary.AggregateValue = databaseReader.GetColumnValue(1);
                            jobsSummary.GroupByHiddenValue = this.ExtractHiddenGroupByValue(databaseReader, 2);

                            RetrieveAdditionalDataForLocalization(databaseReader, jobsSummary, 3);
                        }

                        if (this.includeNullValues) {
                            result.Add(jobsSummary);
                        } else if (!String.IsNullOrEmpty(Convert.ToString(jobsSummary.GroupByValue, CultureInfo.InvariantCulture))) {
                            result.Add(jobsSummary);
                        }
                    }
                }
            } catch (System.Data.Common.DbException dbEx) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ERR_UNEXPECTED_INTERNAL_SYSTEM_ERROR, dbEx);
            }

            return result;
        }

        /// <summary>
        /// The process id column is optional: it is read only when the reader has more than
        /// columnIndex columns, so FieldCount 4 with index 4 skips it. A present, non-null value
        /// must be a byte array and is stored as a string.
        /// </summary>
        private void RetrieveAdditionalDataForLocalization(DatabaseReader databaseReader, JobsSummary jobsSummary, short columnIndex) {
            if (databaseReader.FieldCount > columnIndex) {
                if (!databaseReader.IsDBNull(columnIndex)) {
                    object processDefId = databaseReader.GetColumnValue(columnIndex);
                    jobsSummary.ProcessId = DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])processDefId);
                } 
            }
        }
     
        /// <summary>
        /// Extracts the value of the hidden group by field.
        /// </summary>
        private object ExtractHiddenGroupByValue(DatabaseReader databaseReader, int columnIndex) {
            // Byte array values are turned into strings, other values are returned as read, and a
            // null gives an empty string.
            if (!databaseReader.IsDBNull(columnIndex)) {
                object columnValue = databaseReader.GetColumnValue(columnIndex);
                if (DalsaTix.Common.Utilities.BinaryConverter.IsByteArray(columnValue)) {
                    return DalsaTix.Common.Utilities.BinaryConverter.ConvertByteToString((byte[])columnValue);
                } else {
                    return databaseReader.GetColumnValue(columnIndex);
                }
            }
            return string.Empty;
        }
    }
}
