/*
 * Builds the text pieces of a grouped job summary query: a SELECT list with one aggregate, the
 * start of the FROM clause and a GROUP BY clause. The constructor fixes the group-by field, an
 * optional second group-by field, the aggregated field, the aggregate kind and the database type.
 * GenerateSelectSql and GenerateGroupBySql turn each field into a column expression through
 * DetermineDBColumnForField, which sends standard fields to a per-field switch and metadata fields
 * to the work queue definition collection. GetColumnName and GetTableName build "table.column"
 * text for either the live tables or the finished-job tables, chosen by the useLiveDB flag. Only
 * GenerateSelectSql updates that flag, so it should run before GenerateGroupBySql for both to
 * target the same tables.
 */
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;

using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Holds one summary configuration and produces SQL fragments for it; the instance keeps the
    /// live-or-archive choice between calls, so one instance serves one query at a time.
    /// </summary>
    public class JobsSummarySqlGenerator
    {
        /// <summary>
        /// Field whose values become the groups; when it is Metadata, jobGroupByMetadataField names
        /// the metadata field to use instead.
        /// </summary>
        private JobStandardField jobGroupByStandardField;
        /// <summary>
        /// When true, both the SELECT list and the GROUP BY clause get a second grouping column
        /// from jobAdditionalGroupByStandardField.
        /// </summary>
        private bool jobUseAdditionalGroupByStandardField;
        /// <summary>
        /// Second grouping field; it is always resolved with an empty metadata name, so giving
        /// Metadata here makes the lookup fail and raise the no-such-field error.
        /// </summary>
        private JobStandardField jobAdditionalGroupByStandardField;
        /// <summary>
        /// Name matched exactly against WorkQueueDefinitionField.Name, both for a Metadata group-by
        /// and for the WorkTypeField case, which also looks up its field position by this name.
        /// </summary>
        private string jobGroupByMetadataField;
        /// <summary>
        /// Field fed to the aggregate function; for any aggregate other than count it must resolve
        /// to a typed (numeric) column.
        /// </summary>
        private JobStandardField jobAggregateStandardField;
        private string jobAggregateMetadataField;
        /// <summary>
        /// Field definitions searched by name to turn metadata and work type fields into database
        /// columns.
        /// </summary>
        private WorkQueueDefinitionFieldCollection jobWorkQueueDefinitionFields;
        private AggregateType jobAggregateType;
        /// <summary>
        /// Only checked for Oracle, to decide how a typed metadata column is cast.
        /// </summary>
        private DatabaseType mainDatabaseType;
        /// <summary>
        /// Captured once at construction, so SLA columns are computed against that moment, not
        /// against the time the SQL runs.
        /// </summary>
        private DateTime jobCurrentDateTime;
        private TimeSeriesType jobTimeSeriesType;
        /// <summary>
        /// Starts true, and only a non-null filter passed to GenerateSelectSql changes it; it stays
        /// at its last value for later calls, including GenerateGroupBySql.
        /// </summary>
        private bool useLiveDB = true;

        /// <summary>
        /// Sql Generator for Jobs
        /// </summary>
        /// <param name="groupByStandardField"></param>
        /// <param name="useAdditionalGroupByStandardField"></param>
        /// <param name="additionalGroupByStandardField"></param>
        /// <param name="groupByMetadataField"></param>
        /// <param name="aggregateStandardField"></param>
        /// <param name="aggregateMetadataField"></param>
        /// <param name="metaFieldDetails"></param>
        /// <param name="aggregateType"></param>
        /// <param name="databaseType"></param>
        /// <param name="timeSeriesType"></param>
        public JobsSummarySqlGenerator( JobStandardField groupByStandardField,bool useAdditionalGroupByStandardField,JobStandardField additionalGroupByStandardField,string groupByMetadataField,JobStandardField aggregateStandardField,string aggregateMetadataField,WorkQueueDefinitionFieldCollection metaFieldDetails,AggregateType aggregateType,DatabaseType databaseType,TimeSeriesType timeSeriesType)
        {
            jobGroupByStandardField = groupByStandardField;
            jobUseAdditionalGroupByStandardField = useAdditionalGroupByStandardField;
            jobAdditionalGroupByStandardField = additionalGroupByStandardField;
            jobGroupByMetadataField = groupByMetadataField;
            jobAggregateStandardField = aggregateStandardField;
            jobAggregateMetadataField = aggregateMetadataField;
            jobWorkQueueDefinitionFields = metaFieldDetails;
            jobAggregateType = aggregateType;
            mainDatabaseType = databaseType;
            // DateTime.Now is local time; GetDateAsString converts it to UTC before embedding it
            // in SLA SQL.
            jobCurrentDateTime = DateTime.Now;
            jobTimeSeriesType = timeSeriesType;
        }    

        /// <summary>
        /// Use additional standard field
        /// </summary>
        public bool UseAdditionalGroupByStandardField
        {
           // Read-only; the flag is fixed by the constructor.
           get { return jobUseAdditionalGroupByStandardField; }

        }

        public JobStandardField JobGroupByStandardField
        {
            get { return jobGroupByStandardField; }
        }

        public JobStandardField JobAggregateStandardField
        {
            get { return jobAggregateStandardField; }
        }

        public AggregateType JobAggregateType
        {
           get { return jobAggregateType; }
        }

        /// <summary>
        /// Will specify that case reference value should be used
        /// </summary>
        public bool UseCaseReference
        {
            // Settable flag that no method in this class reads; callers read it back themselves.
            get;
            set;
        }

        /// <summary>
        /// Will specify that owner details should be used
        /// </summary>
        public bool UseOwnerDetails
        {
            // Settable flag that no method in this class reads; callers read it back themselves.
            get;
            set;
        }

        /// <summary>
        /// Generator Sql Statement for the select
        /// </summary>
        /// <param name="jobFilter">The Job Filter</param>
        /// <param name="jobTable">The job table</param>
        /// <returns></returns>
        public string GenerateSelectSql(JobFilter jobFilter, string jobTable)
        {
            // A null filter leaves the previous live/archive choice in place and also makes
            // AddFromClause skip the process table.
            if (jobFilter != null)
            {
                useLiveDB = jobFilter.UseLiveDB;
            }

            // The display form of the group-by field, for example a CASE expression that turns
            // status numbers into text, or a name column.
            string groupByColumn = DetermineDBColumnForField(jobGroupByStandardField, jobGroupByMetadataField, GroupByFieldPositionInSql.InSelectClause);
            // The hidden form is a companion column used for sorting or identification, for
            // example the process ID next to the process name; fields without one give an empty
            // string.
            string groupByOrderByColumn = DetermineDBColumnForField(jobGroupByStandardField, jobGroupByMetadataField, GroupByFieldPositionInSql.HiddenField);
            string additionalGroupByColumn = string.Empty;

            // The trailing " , " is added here so the aggregate can be appended directly; when the
            // flag is off the empty string adds nothing.
            if (jobUseAdditionalGroupByStandardField)
            {
                additionalGroupByColumn = DetermineDBColumnForField(jobAdditionalGroupByStandardField, string.Empty,
                                                                         GroupByFieldPositionInSql.BeforeOrderBy) + " , ";
            }
            string aggregateColumn = string.Empty;

            // Count can be taken over any column, so the plain column is used; SUM, AVG, MIN and
            // MAX need a numeric expression, which DetermineTypedDBColumnForField gives or rejects
            // with an error.
            if (jobAggregateType == AggregateType.CountAggregate)
            {
                aggregateColumn = DetermineDBColumnForField(jobAggregateStandardField, jobAggregateMetadataField,
                                                            GroupByFieldPositionInSql.BeforeOrderBy);
            }
            else
            {
                aggregateColumn = DetermineTypedDBColumnForField(jobAggregateStandardField, jobAggregateMetadataField);
            }

            // An aggregate type missing from the switch gives an empty operation, leaving only the
            // parenthesised column.
            string operation = GetAggregateTypeAsString(jobAggregateType);

            // Example, live, grouping by Process and counting JobIDField: "SELECT
            // JOB.PROCESS_NAME , COUNT( JOB.JOB_ID)", then ", JOB.PROCESS_ID" is added as the
            // hidden column.
            string sql = "SELECT " + groupByColumn + " , " + additionalGroupByColumn + operation + "(" + aggregateColumn + ")";
            // Skipped for fields whose hidden form is empty, such as JobIDField, so the list never
            // ends in a dangling comma.
            if (!string.IsNullOrEmpty(groupByOrderByColumn))
            {
                sql = sql + "," + groupByOrderByColumn;
            }
            // Must follow the aggregate and hidden columns, because callers read result columns by
            // position; for Process this adds the process ID a second time.
            sql = AppendColumnsRequiredForLocalization(sql);
            // The FROM text is appended last; the caller completes the table list and the WHERE
            // clause.
            sql += AddFromClause(jobFilter, jobTable);

            return sql;
        }

        /// <summary>
        /// Generate Group By Sql Statement based on positon in sql
        /// </summary>
        /// <param name="positionInSql">Specifies the position in the sql to select</param>
        /// <returns></returns>
        public string GenerateGroupBySql(GroupByFieldPositionInSql positionInSql)
        {
            // The same position value is used for the main and the additional field, so both
            // contribute the same form (display, hidden or both).
            string groupByColumn = DetermineDBColumnForField(jobGroupByStandardField, jobGroupByMetadataField, positionInSql);

            string groupByClause = " GROUP BY " + groupByColumn;

            if (jobUseAdditionalGroupByStandardField)
            {
                // Example with StartDate plus Process at HiddenField, live: " GROUP BY " followed
                // by the time-series form of " JOB.START_TIME" and then ", JOB.PROCESS_ID".
                groupByClause = groupByClause + "," + DetermineDBColumnForField(jobAdditionalGroupByStandardField, string.Empty, positionInSql);
            }

            return groupByClause;
        }

        /// <summary>
        /// AppendColumnsRequiredForLocalization
        /// This is a special case since in CASE_REFERENCE, CASE_REFERENCE is unmodified in the queue where reference will not be found in Localised reference collection and will be use the case reference as is
        /// But in search, the case reference is available in the JOB table so the matching will be effected since the case reference is part of the key so we have to pass the Process ID to the localization process
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        private string AppendColumnsRequiredForLocalization(string sql)
        {
            // Only a Process grouping needs the extra ID column; every other field returns the SQL
            // unchanged.
            if (jobGroupByStandardField == JobStandardField.Process)
            {
                // The third argument asks for the ID column, so live this gives " JOB.PROCESS_ID",
                // and archive gives " FINISHED_JOB.PROCESS_ID".
                string processId = GetColumnName(JobStandardField.Process, useLiveDB, true);
                sql += ", ";
                sql += processId;
            }

            return sql;
        }

        /// <summary>
        /// Generate From Clause (Handles only if Business Process and a filter on the process category is applied). 
        /// </summary>
        /// <param name="jobFilter">The Job Filter</param>
        /// <param name="jobTable">The job table</param>
        /// <returns></returns>
        private string AddFromClause(JobFilter jobFilter, string jobTable)
        {
            // Process filtering applies only when the filter names a category that is neither
            // empty nor the one fixed ID compared here; jobFilter.Category must be non-null
            // whenever a filter is given.
            bool applyFilterToProcess = jobFilter != null && !string.IsNullOrEmpty(jobFilter.Category.Id) && jobFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1";
            // jobFilter.Process must likewise be non-null when a filter is given; only a non-empty
            // process name counts as a name filter.
            bool hasProcessNameFilter = jobFilter != null && !string.IsNullOrEmpty(jobFilter.Process.Name);
            string tableName = string.Empty;

            // The process table is added only when both conditions hold; its trailing comma
            // expects the caller to append more table names.
            if (applyFilterToProcess && hasProcessNameFilter)
            {
                tableName = "BUSINESS_PROCESS, ";
            }

            // Live queries get only the optional process table and leave the rest of the table
            // list to the caller; archive queries name the table passed in, and the process table
            // is not added there.
            if (useLiveDB)
            {
                return " FROM " + tableName + " ";
            }
            else
            {
                return " FROM " + jobTable + " ";
            }
        }

        /// <summary>
        /// Gets the column name depending on the selection for the metadata field
        /// </summary>
        /// <param name="jobStandardField">Specifies the selection for the metadata field</param>
        /// <param name="metaDataField">Metadata field name specified</param>
        /// <param name="positionInSql">Specifies the position in sql</param>
        /// <returns></returns>
        private String DetermineDBColumnForField(JobStandardField jobStandardField,String metaDataField, GroupByFieldPositionInSql positionInSql)
        {
            String column = string.Empty;

            // Every value other than Metadata goes to the standard-field switch, which returns an
            // empty string for any field it does not list.
            if (jobStandardField != JobStandardField.Metadata)
            {
                column = DetermineDBColumnForStandardField(jobStandardField, positionInSql);
            }
            else
            {
                // Need to get the information for the metadata for the meta data field
                WorkQueueDefinitionField field = jobWorkQueueDefinitionFields.Find(item => item.Name == metaDataField);

                if (field != null)
                { 
                    // For metadata the same column is used in every position; positionInSql has no
                    // effect here.
                    column = field.GetDBColumn();
                }
                else
                {
                    // A metadata name with no matching definition, including a null or empty name,
                    // stops generation with a user error instead of producing a blank column.
                    throw ExceptionHandler.CreateUserException(ErrorCode.SqlGeneratorNoSuchMetadataFieldError, null);
                }
            }


            return column;
        }

        /// <summary>
        /// Gets the column name depending on the selection for the metadata field
        /// </summary>
        /// <param name="jobStandardField">Specifies the selection for the metadata field</param>
        /// <param name="metaDataField">Metadata field name specified</param>
        /// <returns></returns>
        private String DetermineTypedDBColumnForField(JobStandardField jobStandardField, String metaDataField)
        {
            String column = string.Empty;

            if (jobStandardField != JobStandardField.Metadata)
            {
                // Standard fields always use their display form here, so a field such as
                // JobStatusField would put its CASE expression inside the aggregate.
                column = DetermineDBColumnForStandardField(jobStandardField, GroupByFieldPositionInSql.InSelectClause);
            }
            else
            {
                // Need to get the information for the metadata for the meta data field
                WorkQueueDefinitionField field = jobWorkQueueDefinitionFields.Find(item => item.Name == metaDataField);

                if (field != null)
                {
                    bool isValid;
                    // The typed column text differs by database, so the Oracle check is passed to
                    // the field definition.
                    bool isOracleDBConnection = IsOracleDBConnection(mainDatabaseType);

                    column = field.GetTypedDBColumn(isOracleDBConnection, out isValid);

                    // The field reports through isValid whether it can be aggregated numerically;
                    // a false result raises the "only numbers" user error.
                    if (!isValid)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SqlGeneratorCannotPerformAggregateOnAnyOtherTypeThanNumber, null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SqlGeneratorNoSuchMetadataFieldError, null);
                }
            }


            return column;
        }

        /// <summary>
        /// Determine the column depending on the standard field and its position in the sql
        /// </summary>
        /// <param name="jobStandardField">Standard field to calculate column on</param>
        /// <param name="positionInSql">position in sql</param>
        /// <returns></returns>
        private string DetermineDBColumnForStandardField(JobStandardField jobStandardField, GroupByFieldPositionInSql positionInSql)
        {
            string column = string.Empty;
            // Both helpers and the date text are created on every call, whatever the field, even
            // though only the SLA and date cases use them.
            SLASqlGenerator slaSqlGenerator = new SLASqlGenerator();
            // Wrapped in ODBC timestamp escape syntax by GetDateAsString, for use in the SLA
            // column expressions.
            string dateAsString = GetDateAsString(jobCurrentDateTime);
            CommonSqlGenerator commonSqlGenerator = new CommonSqlGenerator();

            switch (jobStandardField)
            {
                case JobStandardField.JobStatusField:
                    // Status values are stored as numbers, so the display form maps them to text
                    // in SQL (see GetIncludedFieldsForJobStatus).
                    column = GetIncludedFieldsForJobStatus(positionInSql);
                    break;
                
                case JobStandardField.StartDate:
                    column = GetIncludedFields(GetColumnName(JobStandardField.StartDate, useLiveDB), GetColumnName(JobStandardField.StartDate, useLiveDB), positionInSql);
                    // The time-series helper wraps the chosen column for the position and the
                    // configured time series type, so dates group by period rather than by exact
                    // timestamp.
                    column = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(column, positionInSql, jobTimeSeriesType);
                    break;

                case JobStandardField.HumanWorker:
                    // Display form is the resource name and hidden form is the resource ID; in the
                    // archive the table part is empty, giving the bare columns "RESOURCE_NAME" and
                    // "CREATOR".
                    column = GetIncludedFields(GetColumnName(JobStandardField.HumanWorker, useLiveDB), GetColumnName(JobStandardField.HumanWorker, useLiveDB, true), positionInSql);
                    break;

                case JobStandardField.JobFinishTimeField:
                    String finishTimeField = GetColumnName(JobStandardField.JobFinishTimeField, useLiveDB);
                    column = GetIncludedFields(finishTimeField, finishTimeField, positionInSql);
                    column = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(column, positionInSql, jobTimeSeriesType);
                    break;

                case JobStandardField.ExpectedFinishTime:
                    String expectedFinishTimeField = GetColumnName(JobStandardField.ExpectedFinishTime, useLiveDB);
                    column = GetIncludedFields(expectedFinishTimeField, expectedFinishTimeField, positionInSql);
                    column = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(column, positionInSql, jobTimeSeriesType);
                    break;

                case JobStandardField.JobIDField:
                    // No hidden column: at HiddenField this gives an empty string, and at
                    // BothInSelectClauseAndHiddenField just the job ID.
                    column = GetIncludedFields(GetColumnName(JobStandardField.JobIDField, useLiveDB),
                                                string.Empty,
                                                positionInSql);
                    break;

                case JobStandardField.Process:
                    // Name for display, ID for the hidden column; with
                    // BothInSelectClauseAndHiddenField this gives " JOB.PROCESS_NAME,
                    // JOB.PROCESS_ID".
                    column = GetIncludedFields(GetColumnName(JobStandardField.Process, useLiveDB),
                                               GetColumnName(JobStandardField.Process, useLiveDB, true),
                                               positionInSql);
                    break;

                case JobStandardField.JobProcessVersionField:
                    column = GetIncludedFields(GetColumnName(JobStandardField.JobProcessVersionField, useLiveDB),
                                               GetColumnName(JobStandardField.JobProcessVersionField, useLiveDB),
                                               positionInSql);
                    break;

                case JobStandardField.JobPriorityField:
                    column = GetIncludedFields(GetColumnName(JobStandardField.JobPriorityField, useLiveDB),
                                               GetColumnName(JobStandardField.JobPriorityField, useLiveDB),
                                               positionInSql);
                    break;

                case JobStandardField.MileStone:
                    column = GetIncludedFields(GetColumnName(JobStandardField.MileStone, useLiveDB),
                                               GetColumnName(JobStandardField.MileStone, useLiveDB),
                                               positionInSql);
                    break;

                case JobStandardField.SlaField:
                    {
                        // GetTableName gives only the table (" JOB" or " FINISHED_JOB"); the SLA
                        // generator builds the column expressions on that table using the captured
                        // date.
                        string slaField = GetTableName(JobStandardField.SlaField, useLiveDB);
                        string sqlWithSort = slaSqlGenerator.GenerateColumnsForSummary(slaField, dateAsString, true);
                        string sqlWithoutSort = slaSqlGenerator.GenerateColumnsForSummary(slaField, dateAsString, false);
                        // The SELECT list uses the form built with the sort flag set, and GROUP BY
                        // at BeforeOrderBy uses the form without it; both must describe the same
                        // grouping for the query to be valid.
                        if (positionInSql == GroupByFieldPositionInSql.InSelectClause)
                        {
                            column = sqlWithSort;
                        }
                        else if (positionInSql == GroupByFieldPositionInSql.BeforeOrderBy)
                        {
                            column = sqlWithoutSort;
                        }
                        else
                        {
                            // HiddenField gives the form without sort, and
                            // BothInSelectClauseAndHiddenField gives both joined by a comma when
                            // they differ.
                            column = GetIncludedFields(sqlWithSort, sqlWithoutSort, positionInSql);
                        }

                        break;
                    }

                case JobStandardField.CaseRefField:
                    // ATTENTION - If Aggregate type is count, then we want to use the Case reference JOB ID instead else we want to use the CASE_REFERENCE column
                    if (jobAggregateType == AggregateType.CountAggregate
                        && positionInSql == GroupByFieldPositionInSql.BeforeOrderBy
                        && JobGroupByStandardField == JobStandardField.CaseRefField)
                    {
                        column = GetIncludedFields(GetColumnName(JobStandardField.JobIDField, useLiveDB), GetColumnName(JobStandardField.JobIDField, useLiveDB), positionInSql);
                    }
                    else
                    {
                        // Every other case uses the case reference column of CASE_INSTANCE, or
                        // FINISHED_CASE_INSTANCE in the archive.
                        column = GetIncludedFields(GetColumnName(JobStandardField.CaseRefField, useLiveDB), GetColumnName(JobStandardField.CaseRefField, useLiveDB), positionInSql);
                    }

                    break;

                case JobStandardField.JobOwnerField:
                    // Live columns come from the OWNER table's RESOURCE columns; archive columns
                    // are OWNER_NAME and JOB_OWNER_ID on FINISHED_JOB.
                    column = GetIncludedFields(GetColumnName(JobStandardField.JobOwnerField, useLiveDB), GetColumnName(JobStandardField.JobOwnerField, useLiveDB, true), positionInSql);
                    break;

                case JobStandardField.JobType:
                    column = GetIncludedFieldsForType(positionInSql);
                    break;
                
                case JobStandardField.Score:
                    // Score has no separate hidden column, so both forms are the same column and
                    // BothInSelectClauseAndHiddenField gives it only once.
                    column = GetIncludedFields(GetColumnName(JobStandardField.Score, useLiveDB),
                                               GetColumnName(JobStandardField.Score, useLiveDB),
                                               positionInSql);
                    break;

                case JobStandardField.WorkTypeIcon:
                    // Display is the definition name; the hidden ID is DEFINITION_ID live and
                    // UPDATE_ID in FINISHED_JOB_META_DATA.
                    column = GetIncludedFields(GetColumnName(JobStandardField.WorkTypeIcon, useLiveDB),
                                               GetColumnName(JobStandardField.WorkTypeIcon, useLiveDB, true),
                                               positionInSql);
                    break;

                case JobStandardField.WorkTypeField:
                    // The column depends on the matching field definition's position and type (see
                    // GetIncludedFieldsForWorkTypeField).
                    column = GetIncludedFieldsForWorkTypeField(positionInSql);
                    break;

                case JobStandardField.SuspendReason:
                    // Archive gives an empty table and a bare "SUSPEND_REASON"; live gives "
                    // JOB.SUSPEND_REASON".
                    String suspReason = GetColumnName(JobStandardField.SuspendReason, useLiveDB);
                    column = GetIncludedFields(suspReason,
                                                suspReason,
                                                positionInSql);
                    break;
            }



            return column;
        }

        /// <summary>
        /// Get Included Fields for Job Status
        /// </summary>
        /// <param name="positionInSql"></param>
        /// <returns></returns>
        private String GetIncludedFieldsForJobStatus(GroupByFieldPositionInSql positionInSql)
        {
            StringBuilder sqlString = new StringBuilder();
            string column = string.Empty;
            // Display, sort and grouping forms all read this one status column.
            string columnField = GetColumnName(JobStandardField.JobStatusField, useLiveDB);

            sqlString.Append("CASE ");

            // One WHEN branch per defined JobStatus value; a stored number with no matching value
            // gives NULL, since the CASE has no ELSE.
            var statusValues = Enum.GetValues(typeof(JobStatus));

            foreach (JobStatus status in statusValues)
            {
                sqlString.Append("WHEN ").Append(columnField).Append(" = ");
                // The enum's integer value is compared, so stored numbers must match the enum
                // numbering.
                sqlString.Append((int)status);
                sqlString.Append(" THEN N'");
                // Descriptions are escaped and written as N'...' Unicode literals, so quotes
                // inside a description cannot end the literal.
                sqlString.Append(StringHelper.EscapeSqlCharacters(EnumDescriptor.GetDescription(status)));
                sqlString.Append("' ");    
            }
            
            sqlString.Append("END");
            
            // Only the SELECT list gets the text mapping; GROUP BY at BeforeOrderBy and the hidden
            // forms use the raw numeric column.
            if (positionInSql == GroupByFieldPositionInSql.InSelectClause)
            {
                column = sqlString.ToString();
            }
            else if (positionInSql == GroupByFieldPositionInSql.BeforeOrderBy)
            {
                column = columnField;
            }
            else
            {
                // HiddenField and BothInSelectClauseAndHiddenField both give the raw column once,
                // because the two arguments are equal.
                column = GetIncludedFields(columnField, columnField, positionInSql);
            }
            return column;
        }

        /// <summary>
        /// Get Included Fields for Job type
        /// </summary>
        /// <param name="positionInSql"></param>
        /// <returns></returns>
        private String GetIncludedFieldsForType(GroupByFieldPositionInSql positionInSql)
        {
            StringBuilder sqlString = new StringBuilder();
            string column = string.Empty;

            string columnField = GetColumnName(JobStandardField.JobType, useLiveDB);
            
            sqlString.Append("CASE ");

            // Builds the same kind of CASE mapping as the status version, one WHEN per JobType
            // value, comparing the stored number with each value's integer.
            var typeValues = Enum.GetValues(typeof(JobType));

            foreach (JobType type in typeValues)
            {
                sqlString.Append("WHEN ").Append(columnField).Append(" = ");
                sqlString.Append((int)type);
                sqlString.Append(" THEN N'");
                // Each value's description is inserted between quotes as it is.
                sqlString.Append(EnumDescriptor.GetDescription(type));
                sqlString.Append("' ");
            }

            sqlString.Append("END");
        
            // As with status, text only in the SELECT list and the raw column everywhere else.
            if (positionInSql == GroupByFieldPositionInSql.InSelectClause)
            {
                column = sqlString.ToString();
            }
            else if (positionInSql == GroupByFieldPositionInSql.BeforeOrderBy)
            {
                column = columnField;
            }
            else
            {
                column = GetIncludedFields(columnField, columnField, positionInSql);
            }
            return column;
        }

        /// <summary>
        /// Get Included Fields for WorkTypeField
        /// </summary>
        /// <param name="positionInSql"></param>
        /// <returns></returns>
        private String GetIncludedFieldsForWorkTypeField(GroupByFieldPositionInSql positionInSql)
        {
            string column = string.Empty;
            string columnField = "";
            
            //get the type of the field
            WorkQueueDefinitionField field = jobWorkQueueDefinitionFields.Find(item => item.Name == jobGroupByMetadataField);

            // Without a matching definition columnField stays "", and the method returns an empty
            // string for every position.
            if(field!=null)
                columnField = GetColumnName(JobStandardField.WorkTypeField, useLiveDB, false, field.Position);

            // Only Boolean fields get a text mapping; other types use the raw column in every
            // position.
            if (field!=null && field.FieldType == VariableType.BooleanType)
            {
                if (positionInSql == GroupByFieldPositionInSql.InSelectClause)
                {
                    StringBuilder sqlString = new StringBuilder();
                    sqlString.Append("CASE ");

                    var boolValues = Enum.GetValues(typeof(BooleanValue));

                    // One WHEN branch per BooleanValue member, comparing the stored number with
                    // its integer and giving its description.
                    foreach (BooleanValue status in boolValues)
                    {
                        sqlString.Append("WHEN ").Append(columnField).Append(" = ");
                        sqlString.Append((int)status);
                        sqlString.Append(" THEN '");
                        sqlString.Append(EnumDescriptor.GetDescription(status));
                        sqlString.Append("' ");
                    }

                    sqlString.Append("END");

                    column = sqlString.ToString();
                }
                else if (positionInSql == GroupByFieldPositionInSql.BeforeOrderBy)
                {
                    column = columnField;
                }
                else
                {
                    // Raw column at HiddenField and BothInSelectClauseAndHiddenField, as the two
                    // arguments are equal.
                    column = GetIncludedFields(columnField, columnField, positionInSql);
                }

            }
            else
            {
                column = GetIncludedFields(columnField, columnField, positionInSql);
            }

            return column;
        }

        /// <summary>
        /// Gets the included fields depending on position in sql
        /// </summary>
        /// <param name="groupByField"></param>
        /// <param name="groupByHiddenField"></param>
        /// <param name="positionInSql"></param>
        /// <returns></returns>
        private String GetIncludedFields(String groupByField, String groupByHiddenField, GroupByFieldPositionInSql positionInSql)
        {
            string field = string.Empty;

            // Both the SELECT list and GROUP BY at BeforeOrderBy take the display field; a
            // position value not tested here gives an empty string.
            if (positionInSql == GroupByFieldPositionInSql.InSelectClause
                      || positionInSql == GroupByFieldPositionInSql.BeforeOrderBy)
            {
                field = groupByField;
            }
            else if (positionInSql == GroupByFieldPositionInSql.HiddenField)
            {
                field = groupByHiddenField;
            }
            else if (positionInSql == GroupByFieldPositionInSql.BothInSelectClauseAndHiddenField)
            {
                // Need to check if the sort by is different than the select statement.
                if (groupByField != groupByHiddenField && !string.IsNullOrEmpty(groupByHiddenField))
                {
                    // For example " JOB.PROCESS_NAME" and " JOB.PROCESS_ID" give "
                    // JOB.PROCESS_NAME,  JOB.PROCESS_ID".
                    field = groupByField + ", " + groupByHiddenField;
                }
                else
                {
                    field = groupByField;
                }
            }

            return field;
        }

        /// <summary>
        /// Determine if it is an oracle db connection
        /// </summary>
        /// <param name="databaseType"></param>
        /// <returns></returns>
        private bool IsOracleDBConnection(DatabaseType databaseType)
        {
            // Only Oracle needs separate typing; every other database type gets false.
            if (databaseType == DatabaseType.Oracle)
            {
                return true;
            }

            //return false if it is SQL, oledb or odbc connection
            return false;
        }

        /// <summary>
        /// Gets the operation as string based on the aggregate Type
        /// </summary>
        /// <param name="aggregateType">Aggregate Type</param>
        /// <returns></returns>
        private string GetAggregateTypeAsString(AggregateType aggregateType)
        {
            string operation = string.Empty;

            // Maps the enum to the SQL aggregate keyword; any other value leaves the operation
            // empty.
            switch (aggregateType)
            {
                case AggregateType.CountAggregate:
                    operation = "COUNT";
                    break;

                case AggregateType.SumAggregate:
                    operation = "SUM";
                    break;

                case AggregateType.AverageAggregate:
                    operation = "AVG";
                    break;

                case AggregateType.MinAggregate:
                    operation = "MIN";
                    break;

                case AggregateType.MaxAggregate:
                    operation = "MAX";
                    break;
            }

            return operation;
        }

        /// <summary>
        /// Get Date as string as used for sla column generation
        /// </summary>
        /// <param name="date">Date time</param>
        /// <returns></returns>
        private string GetDateAsString(DateTime date)
        {
            // The date is converted to UTC and wrapped in the ODBC {ts'...'} escape; its format
            // comes from DateTime.ToString and so depends on the current culture.
            return "{ts'" + VariableConverter.ConvertToUniversalTime(date,VariableDateFormat.UTC).ToString() + "'}";

        }

        /// <summary>
        /// Gets Column name based of field provided
        /// </summary>
        /// <param name="columnField">Column field</param>
        /// <param name="isLive">Live or from Archive</param>
        /// <param name="getIdColumn">Is the column to get is id colmn</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Will do it later")]
        private string GetColumnName(JobStandardField columnField, bool isLive, bool getIdColumn = false, short workTypeFieldPosition = 0) 
        {
            // The switch picks only the column part with its leading dot; the table prefix from
            // GetTableName is added at the end.
            string column = string.Empty;

            switch (columnField)
            {
                case JobStandardField.JobStatusField:
                    column = ".JOB_STATUS";
                    break;

                case JobStandardField.StartDate:
                    column = ".START_TIME";
                    break;

                case JobStandardField.JobFinishTimeField:
                    column = ".FINISH_TIME";
                    break;

                case JobStandardField.ExpectedFinishTime:
                    column = ".EXPECTED_FINISH_TIME";
                    break;

                case JobStandardField.JobIDField:
                    column = ".JOB_ID";
                    break;

                case JobStandardField.Process:
                    // The ID flag switches between name and ID column; callers pass true for
                    // hidden or localization columns.
                    column = getIdColumn ? ".PROCESS_ID" : ".PROCESS_NAME";
                    break;

                case JobStandardField.JobProcessVersionField:
                    column = ".VERSION";
                    break;

                case JobStandardField.JobPriorityField:
                    column = ".PRIORITY";
                    break;

                case JobStandardField.MileStone:
                    column = ".STATE";
                    break;

                case JobStandardField.JobType:
                    column = ".TYPE";
                    break;

                case JobStandardField.Score:
                    column = ".SCORE";
                    break;

                case JobStandardField.HumanWorker:
                    // Creator, owner and work type columns differ between live and archive, so
                    // they come from helper methods that take isLive.
                    column = GetJobCreatorField(isLive, getIdColumn);
                    break;

                case JobStandardField.JobOwnerField:
                    column = GetJobOwnerField(isLive, getIdColumn);
                    break;

                case JobStandardField.CaseRefField:
                    column = getIdColumn ? ".JOB_ID" : ".CASE_REFERENCE";
                    break;

                case JobStandardField.WorkTypeIcon:
                    column = GetWorkTypeField(isLive, getIdColumn);
                    break;

                case JobStandardField.WorkTypeField:
                    // The column name is built from the field position, for example 5 gives
                    // ".FIELD5VALUE " with a trailing space.
                    column = ".FIELD"+workTypeFieldPosition.ToString()+"VALUE "; 
                    break;

                case JobStandardField.SuspendReason:
                    // The archive column has no dot, matching the empty table that GetTableName
                    // returns for the archive case.
                    column = isLive ? ".SUSPEND_REASON" : "SUSPEND_REASON";
                    break;
            }

            // The table part begins with a space, so every result starts with one, for example "
            // JOB.JOB_ID"; fields missing from both switches give an empty string.
            column = GetTableName(columnField, isLive) + column;
            return column;
        }

        /// <summary>
        /// Gets the job creator special column name
        /// </summary>
        /// <param name="isLive">Live or from Archive</param>
        /// <param name="getIdColumn">Is the column to get is id colmn</param>
        /// <returns></returns>
        private string GetJobCreatorField(bool isLive, bool getIdColumn) 
        {
            if (getIdColumn)
            {
                // Archive names carry no leading dot, because GetTableName returns an empty table
                // for HumanWorker in the archive.
                return isLive ? ".RESOURCE_ID" : "CREATOR";
            }

            // Example: live gives " AW_RESOURCE.RESOURCE_NAME", and archive gives the bare
            // "RESOURCE_NAME".
            return isLive ? ".RESOURCE_NAME" : "RESOURCE_NAME";
        }

        /// <summary>
        /// Gets the job owner special column name
        /// </summary>
        /// <param name="isLive">Live or from Archive</param>
        /// <param name="getIdColumn">Is the column to get is id colmn</param>
        /// <returns></returns>
        private string GetJobOwnerField(bool isLive, bool getIdColumn) 
        {
            if (getIdColumn)
            {
                // Live owner columns come from resource rows; the archive keeps the owner ID on
                // the finished job row.
                return isLive ? ".RESOURCE_ID" : ".JOB_OWNER_ID";
            }

            // Combined with the table: live " OWNER.RESOURCE_NAME", archive "
            // FINISHED_JOB.OWNER_NAME".
            return isLive ? ".RESOURCE_NAME" : ".OWNER_NAME";
        }

        /// <summary>
        /// Gets the work type special column name
        /// </summary>
        /// <param name="isLive">Live or from Archive</param>
        /// <param name="getIdColumn">Is the column to get is id colmn</param>
        /// <returns></returns>
        private string GetWorkTypeField(bool isLive, bool getIdColumn) 
        {
            if (getIdColumn)
            {
                // The ID column differs between live (DEFINITION_ID) and archive (UPDATE_ID).
                return isLive ? ".DEFINITION_ID" : ".UPDATE_ID";
            }
            // The name column has the same name in the live and archive tables.
            return ".DEFINITION_NAME";
        }

        /// <summary>
        /// Gets the table name
        /// </summary>
        /// <param name="columnField"></param>
        /// <param name="isLive"></param>
        /// <returns></returns>
        private string GetTableName(JobStandardField columnField, bool isLive) 
        {
            string table = string.Empty;

            // Maps each field to its table, with a leading space so callers can join it straight
            // after SQL keywords or commas; fields not listed, such as Metadata, give an empty
            // table.
            switch (columnField)
            {
                case JobStandardField.JobStatusField:
                case JobStandardField.StartDate:
                case JobStandardField.JobFinishTimeField:
                case JobStandardField.JobIDField:
                case JobStandardField.Process:
                case JobStandardField.JobProcessVersionField:
                case JobStandardField.JobPriorityField:
                case JobStandardField.MileStone:
                case JobStandardField.SlaField:
                case JobStandardField.JobType:
                case JobStandardField.Score:
                case JobStandardField.ExpectedFinishTime:                    
                    // Core job fields, including SLA, come from JOB live and from FINISHED_JOB in
                    // the archive.
                    table = isLive ? " JOB" : " FINISHED_JOB";
                    break;

                case JobStandardField.HumanWorker:
                    // The archive has no separate creator table, so the column name from
                    // GetJobCreatorField is used alone.
                    table = isLive ? " AW_RESOURCE" : string.Empty;
                    break;

                case JobStandardField.JobOwnerField:
                    table = isLive ? " OWNER" : " FINISHED_JOB";
                    break;

                case JobStandardField.CaseRefField:
                    table = isLive ? " CASE_INSTANCE" : " FINISHED_CASE_INSTANCE";
                    break;

                case JobStandardField.WorkTypeIcon:
                case JobStandardField.WorkTypeField:
                    // Work type icon and field value columns share one table in each mode.
                    table = isLive ? " LIVE_WORK_QUEUE_DEFINITION" : " FINISHED_JOB_META_DATA";
                    break;

                case JobStandardField.SuspendReason:
                    // The archive case gives no table, matching the undotted column name in
                    // GetColumnName.
                    table = (isLive ? " JOB" : string.Empty);
                    break;
            }

            return table;
        }
    }
}
