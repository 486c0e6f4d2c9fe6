using System;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Class that has methods which generate sql templates for Summary
    /// </summary>
    public class ActivitiesSummarySqlGenerator
    {

        /// <summary>
        /// Check the value to determine what colum to filter.
        /// </summary>
        private DalsaTix.Core.Model.Enumerations.ActivityStandardField activityGroupByStandardField;

        /// <summary>
        /// string that can hold the metadata colum name for the filter
        /// </summary>
        private string activityGroupByMetadataField;


        /// <summary>
        /// Check the value to determine what colum to filter.
        /// </summary>
        private DalsaTix.Core.Model.Enumerations.ActivityStandardField activityAggregateStandardField;

        /// <summary>
        /// string that can hold the metadata colum name for the filter
        /// </summary>
        private string activityAggregateMetadataField;

        /// <summary>
        /// work queue defintition fields
        /// </summary>
        private WorkQueueDefinitionFieldCollection activityWorkQueueDefinitionFields;

        /// <summary>
        /// The aggregate type
        /// </summary>
        private AggregateType activityAggregateType;

        /// <summary>
        /// Database type given to the constructor; it is read only to tell metadata fields whether
        /// to produce typed columns for the DatabaseType.Oracle case.
        /// </summary>
        private DatabaseType mainDatabaseType;
        /// <summary>
        /// Moment captured once in the constructor; every activity and job health column this
        /// instance builds compares against this same moment, so a long-lived instance keeps
        /// comparing against its creation time.
        /// </summary>
        private DateTime activityCurrentDateTime;

        /// <summary>
        /// The time series type
        /// </summary>
        private TimeSeriesType activityTimeSeriesType;

        /// <summary>
        /// Constructor class  for ActivitiesSummarySqlGenerator
        /// </summary>
        /// <param name="groupByStandardField">The by.</param>
        /// <param name="groupByMetadataField">Metadata field to check</param>
        /// <param name="aggregateStandardField">Aggregrate Field</param>
        /// <param name="aggregateMetadataField">Aggregrate meta data</param>
        /// <param name="workQueueDefinitionFields">The work queue definition fields.</param>
        /// <param name="aggregateType">Aggreation Type</param>
        /// <param name="databaseType">Type of database.</param>
        /// <param name="timeSeriesType">Type of the time series.</param>
        public ActivitiesSummarySqlGenerator(ActivityStandardField groupByStandardField, string groupByMetadataField, ActivityStandardField aggregateStandardField, string aggregateMetadataField, WorkQueueDefinitionFieldCollection workQueueDefinitionFields, AggregateType aggregateType, DatabaseType databaseType, TimeSeriesType timeSeriesType)
        {
            // The arguments are stored as given, with no checks; a null field collection fails
            // only later, when an Other or Category field has to be resolved through Find.
            activityGroupByStandardField = groupByStandardField;
            activityGroupByMetadataField = groupByMetadataField;
            activityAggregateStandardField = aggregateStandardField;
            activityAggregateMetadataField = aggregateMetadataField;
            activityWorkQueueDefinitionFields = workQueueDefinitionFields;
            activityAggregateType = aggregateType;
            mainDatabaseType = databaseType;
            // DateTime.Now is local time; GetDateAsString converts it with VariableConverter
            // before it is written into SQL.
            activityCurrentDateTime = DateTime.Now;
            activityTimeSeriesType = timeSeriesType;
        }

        /// <summary>
        /// Gets the type of the group by standard.
        /// </summary>
        /// <value>
        /// The type of the group by standard.
        /// </value>
        public ActivityStandardField GroupByStandardField
        {
            get { return activityGroupByStandardField; }
        }

        /// <summary>
        /// Gets the type of the aggregate standard.
        /// </summary>
        /// <value>
        /// The type of the aggregate standard.
        /// </value>
        public ActivityStandardField AggregateStandardField
        {
            get { return activityAggregateStandardField; }
        }

        /// <summary>
        /// Gets the type of the aggregate.
        /// </summary>
        /// <value>
        /// The type of the aggregate.
        /// </value>
        public AggregateType AggregateType
        {
            get { return activityAggregateType; }
        }

        /// <summary>
        /// Gets a value indicating whether the generator is generating query parts for GROUP BY [assigned-to].
        /// </summary>
        public bool GroupByAssignedTo
        {
            // Reads the stored group-by field, so the answer is fixed for the life of the
            // instance.
            get { return (activityGroupByStandardField == ActivityStandardField.AssignedTo); }
        }

        /// <summary>
        /// Generates the select SQL.
        /// </summary>
        /// <returns>select sql statement (to go with <c>GROUP BY</c> clauses.)</returns>
        public string GenerateSelectSql(JobActivityFilter activityFilter)
        {
            // The visible group column for the select list, for example LIVE_ACTIVITY.PROCESS_NAME
            // when grouping by Process.
            string groupByAsGroup = DetermineDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, GroupByFieldPositionInSql.OutsideGroup, false);
            // The hidden companion column, for example LIVE_ACTIVITY.PROCESS_ID for Process;
            // fields that have no hidden column, such as Version, give an empty string, which the
            // check further down leaves out.
            string groupByAsGroupHidden = DetermineDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, GroupByFieldPositionInSql.HiddenFieldInsideGroup, false);
            // Only the Process group-by gets a localization column; every other field gives an
            // empty string here.
            string groupByLocalization = DetermineLocalizationColumnForField(activityGroupByStandardField);

            string columnValue = string.Empty;
            // COUNT can count any column, so it takes the plain InsideGroup column; SUM, AVG, MIN
            // and MAX need a typed column, and a metadata field that cannot be typed throws
            // NotNumericFieldType.
            if (activityAggregateType == AggregateType.CountAggregate)
            {
                columnValue = DetermineDBColumnForField(activityAggregateStandardField, activityAggregateMetadataField, GroupByFieldPositionInSql.InsideGroup, false);
            }
            else
            {
                columnValue = DetermineTypedDBColumnForField(activityAggregateStandardField, activityAggregateMetadataField);
            }

            // The SQL function name; an AggregateType outside the five known values gives an empty
            // name, which would leave a bare parenthesised column.
            string aggregateType = GetAggregateTypeAsString(activityAggregateType);

            string selectStatement = String.Empty;
            // For a COUNT aggregate this is a WITH MC_NAME_UNIQUE clause that has to come before
            // SELECT; for the other aggregates it is empty, so the statement starts directly with
            // SELECT.
            string machineNameSqlStatement = ConstructMachineNameSqlStatement(activityFilter);
            // A machine-name group-by adds DISTINCT to the select list; only this method does so,
            // and the completed and archived selects use a plain SELECT.
            if (activityGroupByStandardField == ActivityStandardField.MachineName)
            {
                selectStatement = machineNameSqlStatement + "SELECT DISTINCT ";
            }
            else
            {
                selectStatement = machineNameSqlStatement + "SELECT ";
            }
            // Worked case: grouping by Process with a COUNT of Activity, and no completed-work
            // filter, gives "WITH MC_NAME_UNIQUE AS (...) SELECT LIVE_ACTIVITY.PROCESS_NAME,
            // COUNT(LIVE_ACTIVITY.NODE_NAME) ", and the hidden and localization columns are
            // appended after it.
            selectStatement = selectStatement + groupByAsGroup + ", " + aggregateType + "(" + columnValue + ") ";

            // The column order is group, aggregate, hidden and then localization, and
            // GenerateGroupBySql lists the same expressions, so the grouped columns match the
            // non-aggregated select columns.
            if (!String.IsNullOrEmpty(groupByAsGroupHidden))
            {
                selectStatement = selectStatement + "," + groupByAsGroupHidden;
            }

            if (!String.IsNullOrEmpty(groupByLocalization))
            {
                selectStatement = selectStatement + "," + groupByLocalization;
            }

            // The result has no FROM or WHERE; the caller appends those along with the GROUP BY
            // text.
            return selectStatement;
        }

        /// <summary>
        /// Generates the completed select SQL.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>sql to get the completed count</returns>
        public string GenerateCompletedSelectSql(JobActivityFilter activityFilter)
        {
            // Built before the constant-row checks, so even the constant Status, Health and
            // Priority rows carry the COUNT prefix when there is one.
            string machineNameSqlStatement = ConstructMachineNameSqlStatement(activityFilter);

            // Counting distinct concatenations of job id, node id, embedded process count and set
            // time counts each history entry once, even when joins repeat a row; the set time is
            // turned into a string so that concat can combine it with the other values.
            string count = " COUNT (DISTINCT concat(JOB_HISTORY.JOB_ID, JOB_HISTORY.NODE_ID, JOB_HISTORY.EMBEDDED_PROCESS_COUNT, " + DatabaseAccessor.ConvertDateTimeToString("JOB_HISTORY.SET_TIME") + "))";
            // A Status group-by on completed work always yields a single literal row: the label
            // 'Completed', the distinct count, and the literal '1024' in the hidden-column slot,
            // which keeps the usual three-column shape.
            if (activityGroupByStandardField == ActivityStandardField.Status)
            {
                return machineNameSqlStatement + "SELECT 'Completed', " + count + ", '1024'";
            }

            // A Health group-by on completed work is reported as one literal 'Green' row with the
            // literal '1' in the third slot.
            if (activityGroupByStandardField == ActivityStandardField.ActivityHealth)
            {
                return machineNameSqlStatement + "SELECT 'Green', " + count + ", '1'";
            }

            // Both priority kinds collapse to one row keyed '0', with '0' again in the third slot.
            if (activityGroupByStandardField == ActivityStandardField.Priority || activityGroupByStandardField == ActivityStandardField.JobPriority)
            {
                return machineNameSqlStatement + "SELECT '0', " + count + ", '0'";
            }

            // From here on the completed path mirrors GenerateSelectSql, but resolves columns
            // against the history tables and adds no localization column.
            string groupByAsGroup = DetermineCompletedDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, GroupByFieldPositionInSql.OutsideGroup);
            string groupByHidden = DetermineCompletedDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, GroupByFieldPositionInSql.HiddenFieldInsideGroup);

            string columnValue = string.Empty;
            // The same split as the live case: COUNT takes the plain column, and other aggregates
            // need a numeric typed column.
            if (activityAggregateType == AggregateType.CountAggregate)
            {
                columnValue = DetermineCompletedDBColumnForField(activityAggregateStandardField, activityAggregateMetadataField, GroupByFieldPositionInSql.InsideGroup);
            }
            else
            {
                columnValue = DetermineCompletedTypedDBColumnForField(activityAggregateStandardField, activityAggregateMetadataField);
            }
            string aggregateType = GetAggregateTypeAsString(activityAggregateType);

            // Worked case: grouping by Activity with COUNT of Process gives "<prefix>SELECT
            // JOB_HISTORY.NODE_NAME, COUNT(JOB_HISTORY.PROCESS_NAME) ", and the hidden
            // JOB_HISTORY.NODE_NAME is appended next.
            string selectStatement = machineNameSqlStatement + "SELECT " + groupByAsGroup + ", " + aggregateType + "(" + columnValue + ") ";

            // The hidden column is skipped when it is empty, which happens for Version and for
            // metadata fields whose lookup gave an empty column.
            if (!String.IsNullOrEmpty(groupByHidden))
            {
                selectStatement = selectStatement + "," + groupByHidden;
            }

            return selectStatement;
        }

        /// <summary>
        /// Generates the archived select SQL.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns></returns>
        public string GenerateArchivedSelectSql(JobActivityFilter activityFilter)
        {
            // The same distinct-entry count as the completed path, keyed on FINISHED_JOB_HISTORY
            // columns.
            string count = " COUNT (DISTINCT concat(FINISHED_JOB_HISTORY.JOB_ID, FINISHED_JOB_HISTORY.NODE_ID, FINISHED_JOB_HISTORY.EMBEDDED_PROCESS_COUNT, " + DatabaseAccessor.ConvertDateTimeToString("FINISHED_JOB_HISTORY.SET_TIME") + "))";
            // The constant archived rows are returned before the machine-name clause is built, so
            // they never carry a WITH prefix; only the grouped form below gets one.
            if (activityGroupByStandardField == ActivityStandardField.Status)
            {
                return "SELECT 'Completed' ," + count + ", '1024'";
            }

            if (activityGroupByStandardField == ActivityStandardField.ActivityHealth)
            {
                return "SELECT 'Green'," + count + ", '1'";
            }

            if (activityGroupByStandardField == ActivityStandardField.Priority || activityGroupByStandardField == ActivityStandardField.JobPriority)
            {
                return "SELECT '0'," + count + ", '0'";
            }

            // Archived columns come from the FINISHED_* tables, and metadata fields go through
            // GetArchivedDBColumn.
            string groupByAsGroup = DetermineArchivedDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, GroupByFieldPositionInSql.OutsideGroup);
            string groupByHidden = DetermineArchivedDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, GroupByFieldPositionInSql.HiddenFieldInsideGroup);

            string columnValue = string.Empty;
            if (activityAggregateType == AggregateType.CountAggregate)
            {
                columnValue = DetermineArchivedDBColumnForField(activityAggregateStandardField, activityAggregateMetadataField, GroupByFieldPositionInSql.InsideGroup);
            }
            else
            {
                columnValue = DetermineArchivedTypedDBColumnForField(activityAggregateStandardField, activityAggregateMetadataField);
            }

            // An empty string for an unknown aggregate type, just as in the other select methods.
            string aggregateType = GetAggregateTypeAsString(activityAggregateType);

            // Built only at this point, after the constant cases have returned, so this call only
            // runs for the grouped archived select.
            string machineNameSqlStatement = ConstructMachineNameSqlStatement(activityFilter);
            // The column order matches GenerateArchivedGroupBySql, which groups on the same
            // expressions when it is given the matching position.
            string selectStatement = machineNameSqlStatement + "SELECT " + groupByAsGroup + ", " + aggregateType + "(" + columnValue + ") ";

            if (!String.IsNullOrEmpty(groupByHidden))
            {
                selectStatement = selectStatement + "," + groupByHidden;
            }

            return selectStatement;

        }

        /// <summary>
        /// Generates the group by SQL.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <param name="getCountForAutomaticServices">if set to <c>true</c> [get count for automatic services].</param>
        /// <returns>A group by SQL that can be used or adapted for other queries</returns>
        public string GenerateGroupBySql(GroupByFieldPositionInSql positionInSql, bool getCountForAutomaticServices)
        {
            // The position picks which expressions are grouped; Both groups on the visible and
            // hidden column together, and getCountForAutomaticServices changes only the AssignedTo
            // case, to LIVE_ACTIVITY.AUTOMATIC.
            string whereGroupByClause = DetermineDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, positionInSql, getCountForAutomaticServices);
            string groupByLocalization = DetermineLocalizationColumnForField(activityGroupByStandardField);

            // A machine-name group-by also groups on SERVICE_TYPE; for COUNT it comes from the
            // MC_NAME_UNIQUE clause, which only carries SERVICE_TYPE in the variants that
            // ConstructMachineNameSqlStatement builds for machine-name grouping or for group, pool
            // and hierarchy resource filters.
            if (activityGroupByStandardField == ActivityStandardField.MachineName)
            {
                if(activityAggregateType == AggregateType.CountAggregate) whereGroupByClause = whereGroupByClause + ", MC_NAME_UNIQUE.SERVICE_TYPE";
                else
                {
                    // Aggregates other than COUNT have no WITH clause, so the column is taken from
                    // the MACHINE_NAMES table directly.
                    whereGroupByClause = whereGroupByClause + ", MACHINE_NAMES.SERVICE_TYPE";
                }

            }

            // Worked case: Process with position Both gives " GROUP BY LIVE_ACTIVITY.PROCESS_NAME,
            // LIVE_ACTIVITY.PROCESS_ID" and then ",LIVE_ACTIVITY.DATA_PROCESS_ID"; the leading
            // space lets it be appended straight after a FROM or WHERE clause.
            string sqlStatement = " GROUP BY " + whereGroupByClause;
            // The localization column is grouped because GenerateSelectSql lists it outside any
            // aggregate.
            if (!String.IsNullOrEmpty(groupByLocalization))
            {
                sqlStatement = sqlStatement + "," + groupByLocalization;
            }

            return sqlStatement;
        }

        /// <summary>
        /// Generates the completed group by SQL.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>A group by SQL for selecting count of completed activities</returns>
        public string GenerateCompletedGroupBySql(GroupByFieldPositionInSql positionInSql)
        {
            // Status, Health and Priority selects for completed work return constants with an
            // aggregate, so a GROUP BY clause is neither needed nor emitted.
            if (activityGroupByStandardField == ActivityStandardField.Status || activityGroupByStandardField == ActivityStandardField.ActivityHealth || activityGroupByStandardField == ActivityStandardField.Priority || activityGroupByStandardField == ActivityStandardField.JobPriority)
            {
                return string.Empty;
            }

            // Groups on the history-table expression for the position given; metadata fields
            // resolve through GetDBColumn, just as on the live path.
            string whereGroupByClause = DetermineCompletedDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, positionInSql);

            // Unlike the live version, no SERVICE_TYPE or localization column is added for
            // completed work.
            string sqlStatement = " GROUP BY " + whereGroupByClause;
            return sqlStatement;
        }

        /// <summary>
        /// Generates the archived group by SQL.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>A group by SQL for selecting count of archived activities</returns>
        public string GenerateArchivedGroupBySql(GroupByFieldPositionInSql positionInSql)
        {
            // This mirrors the completed case. The archived Status, Health and Priority selects are
            // constant rows.
            if (activityGroupByStandardField == ActivityStandardField.Status || activityGroupByStandardField == ActivityStandardField.ActivityHealth || activityGroupByStandardField == ActivityStandardField.Priority || activityGroupByStandardField == ActivityStandardField.JobPriority)
            {
                return string.Empty;
            }

            // The archived group column comes from the FINISHED_* tables, or from
            // GetArchivedDBColumn for metadata fields.
            string whereGroupByClause = DetermineArchivedDBColumnForField(activityGroupByStandardField, activityGroupByMetadataField, positionInSql);
            string sqlStatement = " GROUP BY " + whereGroupByClause;

            return sqlStatement;
        }

        /// <summary>
        /// Generates the automatic count select SQL.
        /// </summary>
        /// <returns>SQL statement for getting the automaton count for non grouped fields</returns>
        public string GenerateAutomaticCountSelectSql()
        {
            // Turns the AUTOMATIC code into a localized label: 1 gives Manual, 2 gives
            // ManualAndAutomatic, 3 gives Automatic, and anything else, including NULL, gives
            // Unknown; the empty third column keeps the usual group, count and hidden shape.
            return "SELECT  CASE " +
                   " WHEN LIVE_ACTIVITY.AUTOMATIC = 1 THEN '" + Strings.GetString(StringName.Manual) + "'" +
                   " WHEN LIVE_ACTIVITY.AUTOMATIC = 2 THEN '" + Strings.GetString(StringName.ManualAndAutomatic) + "'" +
                   " WHEN LIVE_ACTIVITY.AUTOMATIC = 3 THEN '" + Strings.GetString(StringName.Automatic) + "'" +
                   " ELSE '" + Strings.GetString(StringName.Unknown) + "' END , COUNT(LIVE_ACTIVITY.AUTOMATIC), '' ";
        }

        /// <summary>
        /// Generates the completed automatic count select SQL.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns></returns>
        public string GenerateCompletedAutomaticCountSelectSql(JobActivityFilter activityFilter)
        {
            // The filter is checked by ArgumentValidator.ValidateForNotNull before UseMachineName
            // is read.
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            string machineNameSqlStatement = string.Empty;
            // The machine-name clause is added only when the aggregate is COUNT and the filter
            // asks for machine names; otherwise the select starts with SELECT.
            if (activityAggregateType == AggregateType.CountAggregate && activityFilter.UseMachineName)
            {
                machineNameSqlStatement = ConstructMachineNameSqlStatement(activityFilter);
            }
            // Completed automatic rows have an empty label and count JOB_HISTORY.AUTOMATIC values;
            // COUNT skips NULL values, as usual in SQL.
            return machineNameSqlStatement + "SELECT '', COUNT(JOB_HISTORY.AUTOMATIC), '' ";

        }

        /// <summary>
        /// Generates the archived automatic count select SQL.
        /// </summary>
        /// <returns></returns>
        public string GenerateArchivedAutomaticCountSelectSql()
        {
            // The archived form never takes a machine-name prefix and returns one unlabelled
            // count.
            return "SELECT '', COUNT(FINISHED_JOB_HISTORY.AUTOMATIC), '' ";

        }


        /// <summary>
        /// Constructs the machine name SQL statement.
        /// </summary>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns></returns>
        public string ConstructMachineNameSqlStatement(JobActivityFilter activityFilter)
        {
            // The filter is checked before CompletedWork and CompletedResourceFilter are read,
            // although only the COUNT branch reads them.
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);

            string machineNameSqlStatement = string.Empty;

            // Only COUNT queries refer to MC_NAME_UNIQUE, which the machine-name column methods
            // choose by comparing the aggregate name with "COUNT", so every other aggregate gets
            // an empty string.
            if (activityAggregateType == AggregateType.CountAggregate)
            {
                   // Completed work chooses the clause variant by resource filter type, not by
                   // group-by field.
                   if (activityFilter.CompletedWork == true)
                    {
                       switch (activityFilter.CompletedResourceFilter)
                        {
                            // Group, pool and hierarchy filters need SERVICE_TYPE in the distinct
                            // machine list, so that variant includes it.
                            case DynamicResourceFilterType.ResourceGroup:
                            case DynamicResourceFilterType.ResourcePool:
                            case DynamicResourceFilterType.ResourceHierarchy:
                                machineNameSqlStatement = "WITH MC_NAME_UNIQUE AS (SELECT DISTINCT MACHINE_ID,MACHINE_NAME, SERVICE_TYPE FROM MACHINE_NAMES) ";
                                break;
                            // Resource, and any filter type not listed, gets the narrower
                            // two-column distinct list.
                            case DynamicResourceFilterType.Resource:
                            default:
                                machineNameSqlStatement = "WITH MC_NAME_UNIQUE AS (SELECT DISTINCT MACHINE_ID,MACHINE_NAME FROM MACHINE_NAMES) ";
                                break;
                        }

                    }
                    else if (activityGroupByStandardField == ActivityStandardField.MachineName)
                    {
                        machineNameSqlStatement = "WITH MC_NAME_UNIQUE AS (SELECT DISTINCT MACHINE_ID,MACHINE_NAME, SERVICE_TYPE FROM MACHINE_NAMES) ";
                    }
                    else
                    {
                        // Other live COUNT queries still get the clause, with machine id and name
                        // only.
                        machineNameSqlStatement = "WITH MC_NAME_UNIQUE AS (SELECT DISTINCT MACHINE_ID,MACHINE_NAME FROM MACHINE_NAMES) ";
                    }
           }
            // The clause ends with a space so that it can be joined directly in front of SELECT.
            return machineNameSqlStatement;
        }

        /// <summary>
        /// Determines the localization column for group by field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <returns>database column for localization</returns>
        private string DetermineLocalizationColumnForField(ActivityStandardField activityStandardField)
        {
            string dbCollumn = String.Empty;
            // Process is the only field with a localization column; every other field returns an
            // empty string, which callers treat as "nothing to add".
            if (activityStandardField == ActivityStandardField.Process)
            {
                dbCollumn = "LIVE_ACTIVITY.DATA_PROCESS_ID";
            }
            return dbCollumn;
        }

        /// <summary>
        /// Determines the DB column for field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="metaDataField">The meta data field.</param>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <param name="getCountForAutomaticServices">if set to <c>true</c> [get count for automatic services].</param>
        /// <returns>database column</returns>
        private string DetermineDBColumnForField(ActivityStandardField activityStandardField, string metaDataField, GroupByFieldPositionInSql positionInSql, Boolean getCountForAutomaticServices)
        {
            string dbColumn = String.Empty;
            // Every standard field except Other is resolved by the standard-field switch, using
            // the position and the automatic-services flag.
            if (activityStandardField != ActivityStandardField.Other)
            {
                dbColumn = DetermineDBColumnForStandardField(activityStandardField, positionInSql,getCountForAutomaticServices);
            }
            else
            {
                // Other means a metadata field: it is matched by exact, case-sensitive name
                // equality in the stored definition fields, and the position is ignored, so every
                // position gets the same column.
                WorkQueueDefinitionField defitionField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == metaDataField; });
                if (defitionField != null)
                {
                    dbColumn = defitionField.GetDBColumn();
                }
                else
                {
                    // A name with no matching definition field raises a user exception with
                    // ErrorCode.UnknownColumn instead of emitting an empty column.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnknownColumn, null); 
                }              
            }
            return dbColumn;
        }

        /// <summary>
        /// Determines the completed DB column for field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="metaDataField">The meta data field.</param>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>database column for archived records</returns>
        private string DetermineCompletedDBColumnForField(ActivityStandardField activityStandardField, string metaDataField, GroupByFieldPositionInSql positionInSql)
        {
            string dbColumn = String.Empty;
            // The completed path has no automatic-services flag, so AssignedTo always resolves to
            // the resource name or id.
            if (activityStandardField != ActivityStandardField.Other)
            {
                dbColumn = DetermineCompletedDBColumnForStandardField(activityStandardField, positionInSql);
            }
            else
            {
                // Metadata fields for completed work resolve to the same GetDBColumn expression as
                // live work.
                WorkQueueDefinitionField defitionField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == metaDataField; });
                if (defitionField != null)
                {
                    dbColumn = defitionField.GetDBColumn();
                }
                else
                {
                    // A missing metadata name raises ErrorCode.UnknownColumn here as well.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnknownColumn, null);
                }
            }
            return dbColumn;
        }

        /// <summary>
        /// Determines the archived DB column for field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="metaDataField">The meta data field.</param>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>databse column for archived records</returns>
        private string DetermineArchivedDBColumnForField(ActivityStandardField activityStandardField, string metaDataField, GroupByFieldPositionInSql positionInSql)
        {
            string dbColumn = String.Empty;
            // Archived standard fields resolve against FINISHED_* tables.
            if (activityStandardField != ActivityStandardField.Other)
            {
                dbColumn = DetermineArchivedDBColumnForStandardField(activityStandardField, positionInSql);
            }
            else
            {
                WorkQueueDefinitionField defitionField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == metaDataField; });
                if (defitionField != null)
                {

                    // Metadata fields for archived work use GetArchivedDBColumn instead of
                    // GetDBColumn.
                    dbColumn = defitionField.GetArchivedDBColumn();
                }
                else
                {
                    // A missing metadata name raises ErrorCode.UnknownColumn, just as on the other
                    // two paths.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnknownColumn, null);   
                }
            }
            return dbColumn;
        }

        /// <summary>
        /// Determines the typed DB column for field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="metaDataField">The meta data field.</param>
        /// <returns>Dababase column for different types</returns>
        private string DetermineTypedDBColumnForField(ActivityStandardField activityStandardField, string metaDataField)
        {
            string dbColumn = String.Empty;
            // Called only for SUM, AVG, MIN and MAX; standard fields are not checked for being
            // numeric, and they resolve to their OutsideGroup expression.
            if (activityStandardField != ActivityStandardField.Other)
            {
                // With OutsideGroup, fields such as Status or ActivityType give their display CASE
                // expression, not the raw code column.
                dbColumn = DetermineDBColumnForStandardField(activityStandardField, GroupByFieldPositionInSql.OutsideGroup, false);
            }
            else
            {
                // Metadata fields must resolve to a typed column before a numeric aggregate can be
                // applied to them.
                WorkQueueDefinitionField defitionField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == metaDataField; });
                if (defitionField != null)
                {
                    bool success = false;
                    // The metadata field is told whether the main database type is
                    // DatabaseType.Oracle so that it can produce the matching typed column.
                    bool isOracle = IsOracleDBConnection(this.mainDatabaseType);
                    dbColumn = defitionField.GetTypedDBColumn(isOracle, out success);
                    // GetTypedDBColumn reports through success whether it could produce a typed
                    // column; false raises NotNumericFieldType.
                    if (!success)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NotNumericFieldType, null);
                    }
                }
                else
                {
                    // An unknown metadata name is reported with UnknownColumn before any type
                    // check happens.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnknownColumn, null);
                }
            }
            return dbColumn;
        }

        /// <summary>
        /// Determines the completed typed DB column for field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="metaDataField">The meta data field.</param>
        /// <returns>Completed or Archived (HISTORY) records and its database column names</returns>
        private string DetermineCompletedTypedDBColumnForField(ActivityStandardField activityStandardField, string metaDataField)
        {
            string dbColumn = String.Empty;
            if (activityStandardField != ActivityStandardField.Other)
            {
                // The typed completed column for standard fields is the OutsideGroup completed
                // expression, with no numeric check.
                dbColumn = DetermineCompletedDBColumnForStandardField(activityStandardField, GroupByFieldPositionInSql.OutsideGroup);
            }
            else
            {
                // Metadata lookup and type check follow the same steps as the live typed column,
                // including the NotNumericFieldType failure.
                WorkQueueDefinitionField defitionField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == metaDataField; });
                if (defitionField != null)
                {

                    bool success = false;
                    bool isOracle = IsOracleDBConnection(this.mainDatabaseType);
                    // The typed column is taken from GetTypedDBColumn, the same call the live
                    // typed path makes.
                    dbColumn = defitionField.GetTypedDBColumn(isOracle, out success);
                    if (!success)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NotNumericFieldType, null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnknownColumn, null);
                }
            }
            return dbColumn;
        }

        /// <summary>
        /// Determines the archived typed DB column for field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="metaDataField">The meta data field.</param>
        /// <returns>database column for archived activities</returns>
        private string DetermineArchivedTypedDBColumnForField(ActivityStandardField activityStandardField, string metaDataField)
        {
            string dbColumn = String.Empty;
            if (activityStandardField != ActivityStandardField.Other)
            {
                // The typed archived column for standard fields is the OutsideGroup archived
                // expression.
                dbColumn = DetermineArchivedDBColumnForStandardField(activityStandardField, GroupByFieldPositionInSql.OutsideGroup);
            }
            else
            {
                // Metadata fields are found by name, and a field that cannot be typed raises
                // NotNumericFieldType.
                WorkQueueDefinitionField defitionField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == metaDataField; });
                if (defitionField != null)
                {

                    bool success = false;
                    bool isOracle = IsOracleDBConnection(this.mainDatabaseType);
                    // The typed archived column also comes from GetTypedDBColumn, not from an
                    // archived-specific call.
                    dbColumn = defitionField.GetTypedDBColumn(isOracle, out success);
                    if (!success)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NotNumericFieldType, null);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnknownColumn, null);
                }
            }
            return dbColumn;
        }

        /// <summary>
        /// Determines the db column for standard field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <param name="getCountForAutomaticServices">if set to <c>true</c> [get count for automatic services].</param>
        /// <returns>Database colum based on the types</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private string DetermineDBColumnForStandardField(ActivityStandardField activityStandardField, GroupByFieldPositionInSql positionInSql, bool getCountForAutomaticServices)
        {
            // An empty result is returned for a standard field that has no case here, and for
            // Other, which the callers handle themselves before reaching this switch.
            string dbColumn = String.Empty;
            SLASqlGenerator slaGenerator = new SLASqlGenerator();
            // The health cases use this ODBC timestamp literal of the stored moment; it is
            // formatted on every call, even for fields that do not need it.
            string date = GetDateAsString(activityCurrentDateTime);
            CommonSqlGenerator commonSqlGenerator = new CommonSqlGenerator();
            switch (activityStandardField)
            {
                // Status becomes a CASE that maps status codes to descriptions for display, or the
                // raw ACTIVITY_STATUS column for grouping.
                case ActivityStandardField.Status:
                    dbColumn = GetIncludedFieldsForActivityStatus(positionInSql);
                    break;
                case ActivityStandardField.AssignedTo:
                    // The normal AssignedTo group shows the resource name and keeps the resource
                    // id as the hidden column, so two resources with the same name stay in
                    // separate groups.
                    if (!getCountForAutomaticServices)
                    {
                        dbColumn = GetIncludedFields("AW_RESOURCE.RESOURCE_NAME", "AW_RESOURCE.RESOURCE_ID", positionInSql);
                    }
                    else
                    {
                        // When automatic services are counted, the group is
                        // LIVE_ACTIVITY.AUTOMATIC instead, which GenerateAutomaticCountSelectSql
                        // turns into labels.
                        dbColumn = GetIncludedFields("LIVE_ACTIVITY.AUTOMATIC", string.Empty, positionInSql);
                    }
                    break;
                case ActivityStandardField.Process:
                    dbColumn = GetIncludedFields("LIVE_ACTIVITY.PROCESS_NAME", "LIVE_ACTIVITY.PROCESS_ID", positionInSql);
                    break;
                case ActivityStandardField.Version:
                    // Version has no hidden column, so the Hidden position gives an empty string
                    // and Both gives just the version column.
                    dbColumn = GetIncludedFields("LIVE_ACTIVITY.VERSION", string.Empty, positionInSql);
                    break;
                case ActivityStandardField.Activity:
                    // Fields whose visible and hidden columns are the same name give a single
                    // column for Both, because GetIncludedFields removes the duplicate.
                    dbColumn = GetIncludedFields("LIVE_ACTIVITY.NODE_NAME", "LIVE_ACTIVITY.NODE_NAME", positionInSql);
                    break;
                case ActivityStandardField.DueDate:
                    dbColumn = GetIncludedFields("LIVE_ACTIVITY.DUE_DATE","LIVE_ACTIVITY.DUE_DATE", positionInSql);

                    // A time series wraps the due date so that rows fall into time buckets; with
                    // TimeSeriesType.None the raw due date is grouped as it is.
                    if (activityTimeSeriesType != TimeSeriesType.None)
                    {
                        dbColumn = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(dbColumn, positionInSql, activityTimeSeriesType);
                    }

                    break;
                case ActivityStandardField.Priority:
                    dbColumn = GetIncludedFields("LIVE_ACTIVITY.PRIORITY", "LIVE_ACTIVITY.PRIORITY", positionInSql);
                    break;
                case ActivityStandardField.JobPriority:
                    dbColumn = GetIncludedFields("JOB.PRIORITY", "JOB.PRIORITY", positionInSql);
                    break;
                case ActivityStandardField.ActivityHealth:
                    // The red and yellow SLA expressions come from SLASqlGenerator for the live
                    // activity table, evaluated against the stored moment.
                    string overDueRed = slaGenerator.GenerateColumnsForSummary("LIVE_ACTIVITY", date, true);
                    string overDueYellow = slaGenerator.GenerateColumnsForSummary("LIVE_ACTIVITY", date, false);

                    // Health splits by position: OutsideGroup gives the red expression,
                    // InsideGroup gives the yellow one, Hidden gives yellow through
                    // GetIncludedFields, and Both gives "red, yellow".
                    if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
                    {
                        dbColumn = overDueRed;
                    }
                    else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
                    {
                        dbColumn = overDueYellow;
                    }
                    else
                    {
                        dbColumn = GetIncludedFields(overDueRed, overDueYellow, positionInSql);
                    }
                    break;
                case ActivityStandardField.JobHealth:
                    // Job health uses the same red and yellow rule as activity health, computed on
                    // the JOB table.
                    string overDueRedForJob = slaGenerator.GenerateColumnsForSummary("JOB", date, true);
                    string overDueYellowForJob = slaGenerator.GenerateColumnsForSummary("JOB", date, false);

                    if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
                    {
                        dbColumn = overDueRedForJob;
                    }
                    else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
                    {
                        dbColumn = overDueYellowForJob;
                    }
                    else
                    {
                        dbColumn = GetIncludedFields(overDueRedForJob, overDueYellowForJob, positionInSql);
                    }
                    break;
                case ActivityStandardField.JobState:
                    dbColumn = GetIncludedFields("JOB.STATE", "JOB.STATE", positionInSql);
                    break;
                case ActivityStandardField.CaseReference:
                    dbColumn = GetIncludedFields("CASE_INSTANCE.CASE_REFERENCE", "CASE_INSTANCE.CASE_REFERENCE", positionInSql);
                    break;
                // Activity type and design time type share one mapping: a CASE over every NodeType
                // value for display, or the raw DESIGN_TIME_TYPE code for grouping.
                case ActivityStandardField.ActivityType:
                case ActivityStandardField.DesignTimeType:
                    dbColumn = GetIncludedFieldsForDesignType(positionInSql);
                    break;
                // Without a time series, pending time is grouped into the bands that
                // PriorityDueDatePendingTimeSqlGenerator builds, with text labels and numeric
                // keys.
                case ActivityStandardField.PendingTime:
                    if (activityTimeSeriesType == TimeSeriesType.None)
                    {

                        dbColumn = GetIncludedFieldsForPendingTime(positionInSql);
                    }
                    else
                    {
                        // With a time series, the raw PENDING_TIME column is wrapped into time
                        // buckets instead of bands.
                        dbColumn = GetIncludedFields("PENDING_TIME", "PENDING_TIME", positionInSql);
                        dbColumn = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(dbColumn, positionInSql, activityTimeSeriesType);
                    }
                    break;
                // Pending duration always goes through GetTimeDurationForDateTimeFields, which is
                // also given the time series type, even when that type is None.
                case ActivityStandardField.PendingDuration:
                        dbColumn = GetIncludedFields("PENDING_TIME", "PENDING_TIME", positionInSql);
                        dbColumn = commonSqlGenerator.GetTimeDurationForDateTimeFields(dbColumn, activityTimeSeriesType);
                    break;
                // A work queue definition is shown by name and grouped by its id as the hidden
                // column.
                case ActivityStandardField.WorkQueueDefinition:
                    dbColumn = GetIncludedFields("LIVE_WORK_QUEUE_DEFINITION.DEFINITION_NAME", "LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID", positionInSql);
                    break;
                // Category resolves the stored group-by metadata name, not a parameter, so it
                // gives the same column whether it is called for the group-by or the aggregate
                // field.
                case ActivityStandardField.Category:
                    string workQueueDefinitionCol = String.Empty;
                    WorkQueueDefinitionField workQueueField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == activityGroupByMetadataField; });
                    if (workQueueField != null)
                    {
                        workQueueDefinitionCol = workQueueField.GetDBColumn();
                    }
                    // When no definition field matches, both the visible and hidden columns are
                    // empty strings, and no exception is raised, unlike the Other path.
                    dbColumn = GetIncludedFields(workQueueDefinitionCol, workQueueDefinitionCol, positionInSql);
                    break;
                case ActivityStandardField.SuspendReason:
                    dbColumn = GetIncludedFields("JOB.SUSPEND_REASON", "JOB.SUSPEND_REASON", positionInSql);
                    break;
                // Suspend reason is read from the JOB table, so only the live path supports it;
                // the completed path throws for it.
                case ActivityStandardField.MachineName:

                    // MC_NAME_UNIQUE exists only in COUNT queries, where
                    // ConstructMachineNameSqlStatement emits it; the other aggregates read
                    // MACHINE_NAMES directly.
                    if (GetAggregateTypeAsString(activityAggregateType) == "COUNT")
                    {
                        dbColumn = GetIncludedFields("MC_NAME_UNIQUE.MACHINE_NAME", "MC_NAME_UNIQUE.MACHINE_NAME", positionInSql);
                    }
                    else
                    {
                        dbColumn = GetIncludedFields("MACHINE_NAMES.MACHINE_NAME", "MACHINE_NAMES.MACHINE_NAME", positionInSql);
                    }

                    break;
            }
            return dbColumn;
        }

        /// <summary>
        /// Determines the completed DB column for standard field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>Completed database column</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "need this complexity for readability")]
        private string DetermineCompletedDBColumnForStandardField(ActivityStandardField activityStandardField, GroupByFieldPositionInSql positionInSql)
        {
            // This mirrors the live switch but resolves against JOB_HISTORY, and it adds
            // CompletedDate; an unlisted field returns an empty string.
            string dbColumn = String.Empty;
            SLASqlGenerator slaGenerator = new SLASqlGenerator();
            string date = GetDateAsString(activityCurrentDateTime);
            CommonSqlGenerator commonSqlGenerator = new CommonSqlGenerator();
            switch (activityStandardField)
            {
                // The completed and archived select and group-by methods return before reaching a
                // Status group-by, so this case is reached only when Status is the aggregate
                // field.
                case ActivityStandardField.Status:
                    dbColumn = GetIncludedFieldsForActivityStatus(positionInSql);
                    break;
                case ActivityStandardField.AssignedTo:
                    // Completed rows keep the live resource table join names for AssignedTo, and
                    // there is no automatic-services variant here.
                    dbColumn = GetIncludedFields("AW_RESOURCE.RESOURCE_NAME", "AW_RESOURCE.RESOURCE_ID", positionInSql);
                    break;
                case ActivityStandardField.Process:
                    dbColumn = GetIncludedFields("JOB_HISTORY.PROCESS_NAME", "JOB_HISTORY.PROCESS_ID", positionInSql);
                   break;
                case ActivityStandardField.Version:
                    dbColumn = GetIncludedFields("JOB_HISTORY.VERSION", string.Empty, positionInSql);
                    break;
                case ActivityStandardField.Activity:
                    dbColumn = GetIncludedFields("JOB_HISTORY.NODE_NAME", "JOB_HISTORY.NODE_NAME", positionInSql);
                    break;
                case ActivityStandardField.MachineName:
                    // Inside an aggregate, a machine-name column becomes " DISTINCT CONCAT(...)",
                    // so COUNT( DISTINCT CONCAT(...)) counts each history entry once, keyed the
                    // same way as the constant-row counts.
                    if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
                    {
                        string count = " DISTINCT CONCAT(JOB_HISTORY.JOB_ID, JOB_HISTORY.NODE_ID, JOB_HISTORY.EMBEDDED_PROCESS_COUNT, " + DatabaseAccessor.ConvertDateTimeToString("JOB_HISTORY.SET_TIME") + ")";
                        dbColumn = GetIncludedFields(count,count,positionInSql);
                    }
                    else if (GetAggregateTypeAsString(activityAggregateType) == "COUNT")
                    {
                        dbColumn = GetIncludedFields("MC_NAME_UNIQUE.MACHINE_NAME ", "MC_NAME_UNIQUE.MACHINE_NAME ", positionInSql);
                    }
                    else
                    {
                        dbColumn = GetIncludedFields("MACHINE_NAMES.MACHINE_NAME ", "MACHINE_NAMES.MACHINE_NAME ", positionInSql);
                    }

                    break;
                case ActivityStandardField.DueDate:
                    // The completed due date is bucketed only when a time series is set.
                    dbColumn = GetIncludedFields("JOB_HISTORY.DUE_DATE", "JOB_HISTORY.DUE_DATE", positionInSql);

                    if(activityTimeSeriesType != TimeSeriesType.None)
                    {
                        dbColumn = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(dbColumn, positionInSql, activityTimeSeriesType);
                    }

                    break;
                case ActivityStandardField.CompletedDate:
                    // The completion time is SET_TIME, and it is always passed through the time
                    // series wrapper, even with TimeSeriesType.None.
                    dbColumn = GetIncludedFields("JOB_HISTORY.SET_TIME","JOB_HISTORY.SET_TIME", positionInSql);
                    dbColumn = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(dbColumn, positionInSql, activityTimeSeriesType);
                    break;
                case ActivityStandardField.ActivityHealth:
                    // Completed activity health is worked out on JOB_HISTORY against the stored
                    // moment, with the same position split as the live case.
                    string overDueRed = slaGenerator.GenerateColumnsForSummary("JOB_HISTORY", date, true);
                    string overDueYellow = slaGenerator.GenerateColumnsForSummary("JOB_HISTORY", date, false);


                    if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
                    {
                        dbColumn = overDueRed;
                    }
                    else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
                    {
                        dbColumn = overDueYellow;
                    }
                    else
                    {
                        dbColumn = GetIncludedFields(overDueRed, overDueYellow, positionInSql);
                    }
                    break;
                case ActivityStandardField.JobHealth:
                    // Completed job health still reads the JOB table, which stays joined for
                    // completed activities.
                    string jobOverDueRed = slaGenerator.GenerateColumnsForSummary("JOB", date, true);
                    string jobOverDueYellow = slaGenerator.GenerateColumnsForSummary("JOB", date, false);

                    if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
                    {
                        dbColumn = jobOverDueRed;
                    }
                    else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
                    {
                        dbColumn = jobOverDueYellow;
                    }
                    else
                    {
                        dbColumn = GetIncludedFields(jobOverDueRed, jobOverDueYellow, positionInSql);
                    }
                    break;
                case ActivityStandardField.JobState:
                    dbColumn = GetIncludedFields("JOB.STATE", "JOB.STATE", positionInSql);
                    break;
                case ActivityStandardField.CaseReference:
                    // Completed case references are shown by reference and grouped by the case
                    // instance's JOB_ID as the hidden column.
                    dbColumn = GetIncludedFields("CASE_INSTANCE.CASE_REFERENCE", "CASE_INSTANCE.JOB_ID", positionInSql);
                    break;
                case ActivityStandardField.ActivityType:
                case ActivityStandardField.DesignTimeType:
                    dbColumn = GetCompletedIncludedFieldsForDesignType(positionInSql);
                    break;
                // Without a time series, completed pending time uses the completed band
                // expressions from PriorityDueDatePendingTimeSqlGenerator.
                case ActivityStandardField.PendingTime:
                    if (activityTimeSeriesType == TimeSeriesType.None)
                    {
                        dbColumn = GetCompletedIncludedFieldsForPendingTime(positionInSql);
                    }
                    else
                    {
                        // The start of pending is worked out by subtracting the pending and spent
                        // seconds from SET_TIME; for example, a SET_TIME of 10:00:00 with 300
                        // pending seconds and 60 spent seconds gives 09:54:00, and that value is
                        // then bucketed.
                        dbColumn = GetIncludedFields("dateadd(ss,-(JOB_HISTORY.TIME_PENDING_IN_SECS +JOB_HISTORY.TIME_SPENT_IN_SECONDS),JOB_HISTORY.SET_TIME)", "dateadd(ss,-(JOB_HISTORY.TIME_PENDING_IN_SECS +JOB_HISTORY.TIME_SPENT_IN_SECONDS),JOB_HISTORY.SET_TIME)", positionInSql);
                        dbColumn = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(dbColumn, positionInSql, activityTimeSeriesType);
                    }
                    break;
                case ActivityStandardField.WorkQueueDefinition:
                    dbColumn = GetIncludedFields("LIVE_WORK_QUEUE_DEFINITION.DEFINITION_NAME", "LIVE_WORK_QUEUE_DEFINITION.DEFINITION_ID", positionInSql);
                    break;
                case ActivityStandardField.Category:
                    string workQueueDefinitionCol = String.Empty;
                    WorkQueueDefinitionField workQueueField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == activityGroupByMetadataField; });
                    if (workQueueField != null)
                    {
                        workQueueDefinitionCol = workQueueField.GetDBColumn();
                    }
                    dbColumn = GetIncludedFields(workQueueDefinitionCol, workQueueDefinitionCol, positionInSql);
                    break;
                   
                case ActivityStandardField.SuspendReason:
                    // Completed work has no suspend reason column, so asking to group or aggregate
                    // on it raises GroupByNonExistantColumnsNotAllowed.
                    throw ExceptionHandler.CreateUserException(ErrorCode.GroupByNonExistantColumnsNotAllowed, null);

            }
            return dbColumn;
        }

        /// <summary>
        /// Determines the archived DB column for standard field.
        /// </summary>
        /// <param name="activityStandardField">The activity standard field.</param>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>Archived database column</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private string DetermineArchivedDBColumnForStandardField(ActivityStandardField activityStandardField, GroupByFieldPositionInSql positionInSql)
        {
            // The archived switch has no SuspendReason case, so that field gives an empty string
            // here instead of an exception.
            string dbColumn = String.Empty;
            SLASqlGenerator slaGenerator = new SLASqlGenerator();
            string date = GetDateAsString(activityCurrentDateTime);
            CommonSqlGenerator commonSqlGenerator = new CommonSqlGenerator();
            switch (activityStandardField)
            {
                case ActivityStandardField.Status:
                    dbColumn = GetIncludedFieldsForActivityStatus(positionInSql);
                    break;
                case ActivityStandardField.AssignedTo:
                    // Archived rows carry the resource name and id on FINISHED_JOB_HISTORY, so
                    // there is no resource table join.
                    dbColumn = GetIncludedFields("FINISHED_JOB_HISTORY.RESOURCE_NAME", "FINISHED_JOB_HISTORY.RESOURCE_ID", positionInSql);
                    break;
                case ActivityStandardField.Process:
                    dbColumn = GetIncludedFields("FINISHED_JOB_HISTORY.PROCESS_NAME", "FINISHED_JOB_HISTORY.PROCESS_ID", positionInSql);
                    break;
                case ActivityStandardField.Version:
                    dbColumn = GetIncludedFields("FINISHED_JOB_HISTORY.VERSION", string.Empty, positionInSql);
                    break;
                case ActivityStandardField.Activity:
                    dbColumn = GetIncludedFields("FINISHED_JOB_HISTORY.NODE_NAME", "FINISHED_JOB_HISTORY.NODE_NAME", positionInSql);
                    break;
                case ActivityStandardField.DueDate:
                    dbColumn = GetIncludedFields("FINISHED_JOB_HISTORY.DUE_DATE", "FINISHED_JOB_HISTORY.DUE_DATE", positionInSql);

                    if(activityTimeSeriesType != TimeSeriesType.None)
                    {
                        dbColumn = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(dbColumn, positionInSql, activityTimeSeriesType);
                    }

                    break;
                case ActivityStandardField.CompletedDate:
                    dbColumn = GetIncludedFields("FINISHED_JOB_HISTORY.SET_TIME", "FINISHED_JOB_HISTORY.SET_TIME", positionInSql);
                    dbColumn = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(dbColumn, positionInSql, activityTimeSeriesType);
                    break;
                // Archived machine names come straight from FINISHED_JOB_HISTORY, so archived
                // queries never refer to MC_NAME_UNIQUE, whatever the aggregate.
                case ActivityStandardField.MachineName:
                    dbColumn = GetIncludedFields("FINISHED_JOB_HISTORY.MACHINE_NAME", "FINISHED_JOB_HISTORY.MACHINE_NAME", positionInSql);
                    break;
                case ActivityStandardField.ActivityHealth:
                    // Archived activity health is worked out on FINISHED_JOB_HISTORY against the
                    // stored moment.
                    string overDueRed = slaGenerator.GenerateColumnsForSummary("FINISHED_JOB_HISTORY", date, true);
                    string overDueYellow = slaGenerator.GenerateColumnsForSummary("FINISHED_JOB_HISTORY", date, false);

                    if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
                    {
                        dbColumn = overDueRed;
                    }
                    else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
                    {
                        dbColumn = overDueYellow;
                    }
                    else
                    {
                        dbColumn = GetIncludedFields(overDueRed, overDueYellow, positionInSql);
                    }
                    break;
                case ActivityStandardField.JobHealth:
                    // Archived job health uses the FINISHED_JOB table, with the same red and
                    // yellow position rule.
                    string finishedJobOverDueRed = slaGenerator.GenerateColumnsForSummary("FINISHED_JOB", date, true);
                    string finishedJobOverDueYellow = slaGenerator.GenerateColumnsForSummary("FINISHED_JOB", date, false);

                    if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
                    {
                        dbColumn = finishedJobOverDueRed;
                    }
                    else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
                    {
                        dbColumn = finishedJobOverDueYellow;
                    }
                    else
                    {
                        dbColumn = GetIncludedFields(finishedJobOverDueRed, finishedJobOverDueYellow, positionInSql);
                    }
                    break;
                case ActivityStandardField.JobState:
                    dbColumn = GetIncludedFields("FINISHED_JOB.STATE", "FINISHED_JOB.STATE", positionInSql);
                    break;
                case ActivityStandardField.CaseReference:
                    dbColumn = GetIncludedFields("FINISHED_CASE_INSTANCE.CASE_REFERENCE", "FINISHED_CASE_INSTANCE.JOB_ID", positionInSql);
                    break;
                case ActivityStandardField.ActivityType:
                case ActivityStandardField.DesignTimeType:
                    dbColumn = GetArchivedIncludedFieldsForDesignType(positionInSql);
                    break;
                case ActivityStandardField.PendingTime:
                    if (activityTimeSeriesType == TimeSeriesType.None)
                    {
                        // Without a time series, archived pending time uses the same completed
                        // band expressions that the completed path uses.
                        dbColumn = GetCompletedIncludedFieldsForPendingTime(positionInSql);
                    }
                    else
                    {
                        // The same start-of-pending formula as the completed path, applied to the
                        // FINISHED_JOB_HISTORY columns.
                        dbColumn = GetIncludedFields("dateadd(ss,-(FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS +FINISHED_JOB_HISTORY.TIME_SPENT_IN_SECONDS),FINISHED_JOB_HISTORY.SET_TIME)", "dateadd(ss,-(FINISHED_JOB_HISTORY.TIME_PENDING_IN_SECS +FINISHED_JOB_HISTORY.TIME_SPENT_IN_SECONDS),FINISHED_JOB_HISTORY.SET_TIME)", positionInSql);
                        dbColumn = commonSqlGenerator.GetTimeSeriesSqlForDateTimeFields(dbColumn, positionInSql, activityTimeSeriesType);
                    }
                    break;
                case ActivityStandardField.WorkQueueDefinition:
                    // Archived work queue definitions are shown by the metadata name and grouped
                    // by the id kept on FINISHED_JOB.
                    dbColumn = GetIncludedFields("FINISHED_JOB_META_DATA.DEFINITION_NAME", "FINISHED_JOB.WORK_QUEUE_DEFINITION_ID", positionInSql);
                    break;
                case ActivityStandardField.Category:
                    string workQueueDefinitionCol = String.Empty;
                    // Category again resolves the stored group-by metadata name, here through
                    // GetArchivedDBColumn, and an unmatched name gives empty columns.
                    WorkQueueDefinitionField workQueueField = activityWorkQueueDefinitionFields.Find(delegate(WorkQueueDefinitionField field) { return field.Name == activityGroupByMetadataField; });
                    if (workQueueField != null)
                    {
                        workQueueDefinitionCol = workQueueField.GetArchivedDBColumn();
                    }
                    dbColumn = GetIncludedFields(workQueueDefinitionCol, workQueueDefinitionCol, positionInSql);
                    break;

            }
            return dbColumn;
        }

        /// <summary>
        /// Gets the completed included fields for design type.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>database fields for completed activities</returns>
        private string GetCompletedIncludedFieldsForDesignType(GroupByFieldPositionInSql positionInSql)
        {
            // The CASE expression is built on every call, even when the position only needs the
            // raw code column.
            StringBuilder sqlStatementType = new StringBuilder();
            string dbColumn = string.Empty;
            sqlStatementType.Append("CASE ");
            // One WHEN branch is added per NodeType member; for example, a member with value 3 and
            // description Abc adds "WHEN JOB_HISTORY.DESIGN_TIME_TYPE = 3 THEN N'Abc' ". The N
            // prefix marks a Unicode literal.
            foreach (NodeType nodeType in System.Enum.GetValues(typeof(NodeType)))
            {
                sqlStatementType.Append("WHEN JOB_HISTORY.DESIGN_TIME_TYPE = ");
                sqlStatementType.Append((int)nodeType);
                sqlStatementType.Append(" THEN N'");
                // Descriptions pass through EscapeSqlCharacters before they are written inside the
                // quoted literal.
                sqlStatementType.Append(nodeType.GetDescription().EscapeSqlCharacters());
                sqlStatementType.Append("' ");
            }

            // There is no ELSE branch, so a code with no matching NodeType member displays as
            // NULL, which is standard CASE behaviour.
            sqlStatementType.Append("END");

            // OutsideGroup shows the text label, InsideGroup gives the raw code for grouping or
            // aggregating, and Hidden or Both give the code column once, because both arguments
            // match.
            if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
            {
                dbColumn = sqlStatementType.ToString();
            }
            else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
            {
                dbColumn = "JOB_HISTORY.DESIGN_TIME_TYPE";
            }
            else
            {
                dbColumn = GetIncludedFields("JOB_HISTORY.DESIGN_TIME_TYPE", "JOB_HISTORY.DESIGN_TIME_TYPE", positionInSql);
            }

            return dbColumn;
        }

        /// <summary>
        /// Gets the archived included fields for design type.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>database fields for archived jobs</returns>
        private string GetArchivedIncludedFieldsForDesignType(GroupByFieldPositionInSql positionInSql)
        {
            // This is the same CASE construction as the completed version, keyed on
            // FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE.
            StringBuilder sqlStatementType = new StringBuilder();
            string dbColumn = string.Empty;
            sqlStatementType.Append("CASE ");
            // One WHEN per NodeType member, with a Unicode literal for the escaped description.
            foreach (NodeType nodeType in System.Enum.GetValues(typeof(NodeType)))
            {
                sqlStatementType.Append("WHEN FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE = ");
                sqlStatementType.Append((int)nodeType);
                sqlStatementType.Append(" THEN N'");
                sqlStatementType.Append(nodeType.GetDescription().EscapeSqlCharacters());
                sqlStatementType.Append("' ");
            }

            sqlStatementType.Append("END");

            // The position selects the label, the raw code, or the code column once for Hidden and
            // Both.
            if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
            {
                dbColumn = sqlStatementType.ToString();
            }
            else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
            {
                dbColumn = "FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE";
            }
            else
            {
                dbColumn = GetIncludedFields("FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE", "FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE", positionInSql);
            }

            return dbColumn;
        }

        /// <summary>
        /// Gets the included fields for pending time.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>Live timer fields</returns>
        private string GetIncludedFieldsForPendingTime(GroupByFieldPositionInSql positionInSql)
        {
            string dbColumn = string.Empty;
            // The text form labels each pending-time band and the number form gives a sortable key
            // for it; both come from PriorityDueDatePendingTimeSqlGenerator.
            string columnValueAsText = PriorityDueDatePendingTimeSqlGenerator.CreatePendingTimeGroupByAsText();
            string columnValueAsNumber = PriorityDueDatePendingTimeSqlGenerator.CreatePendingTimeGroupByAsNumber();

            // OutsideGroup shows the label, InsideGroup uses the number, Hidden uses the number,
            // and Both gives "text, number" when the two differ.
            if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
            {
                dbColumn = columnValueAsText;
            }
            else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
            {
                dbColumn = columnValueAsNumber;
            }
            else
            {
                dbColumn = GetIncludedFields(columnValueAsText, columnValueAsNumber, positionInSql);
            }

            return dbColumn;
        }

        /// <summary>
        /// Gets the completed included fields for pending time.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>completed fields for pending time</returns>
        private string GetCompletedIncludedFieldsForPendingTime(GroupByFieldPositionInSql positionInSql)
        {
            string dbColumn = string.Empty;
            // These are the completed counterparts of the live pending-time band expressions, used
            // by both the completed and archived paths.
            string columnValueAsText = PriorityDueDatePendingTimeSqlGenerator.CreateCompletedPendingTimeGroupByAsText();
            string columnValueAsNumber = PriorityDueDatePendingTimeSqlGenerator.CreateCompletedPendingTimeGroupByAsNumber();

            // The same position rule as the live pending-time bands.
            if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
            {
                dbColumn = columnValueAsText;
            }
            else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
            {
                dbColumn = columnValueAsNumber;
            }
            else
            {
                dbColumn = GetIncludedFields(columnValueAsText, columnValueAsNumber, positionInSql);
            }

            return dbColumn;
        }

        /// <summary>
        /// Gets the included fields for design type.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>database fields for activity type and design type</returns>
        private string GetIncludedFieldsForDesignType(GroupByFieldPositionInSql positionInSql)
        {
            // This is the live counterpart of the design type CASE, keyed on
            // LIVE_ACTIVITY.DESIGN_TIME_TYPE.
            StringBuilder sqlStatementType = new StringBuilder();
            string dbColumn = string.Empty;
            sqlStatementType.Append("CASE ");
            // Every NodeType member becomes one WHEN branch, so adding an enum member extends the
            // CASE with no change here.
            foreach (NodeType nodeType in System.Enum.GetValues(typeof(NodeType)))
            {
                sqlStatementType.Append("WHEN LIVE_ACTIVITY.DESIGN_TIME_TYPE = ");
                sqlStatementType.Append((int)nodeType);
                sqlStatementType.Append(" THEN N'");
                sqlStatementType.Append(nodeType.GetDescription().EscapeSqlCharacters());
                sqlStatementType.Append("' ");
            }

            sqlStatementType.Append("END");

            // OutsideGroup shows the label, InsideGroup gives the raw code, and Hidden or Both
            // give the code column once.
            if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
            {
                dbColumn = sqlStatementType.ToString();
            }
            else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
            {
                dbColumn = "LIVE_ACTIVITY.DESIGN_TIME_TYPE";
            }
            else
            {
                dbColumn = GetIncludedFields("LIVE_ACTIVITY.DESIGN_TIME_TYPE", "LIVE_ACTIVITY.DESIGN_TIME_TYPE", positionInSql);
            }

            return dbColumn;
        }

        /// <summary>
        /// Gets the included fields for activity status.
        /// </summary>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>database fields for activity status</returns>
        private string GetIncludedFieldsForActivityStatus(GroupByFieldPositionInSql positionInSql)
        {
            // The live status CASE is also used by the completed and archived switches, so it
            // always refers to LIVE_ACTIVITY.ACTIVITY_STATUS.
            StringBuilder sqlStatementType = new StringBuilder();
            string dbColumn = string.Empty;
            sqlStatementType.Append("CASE ");
            // One WHEN per LiveActivityStatus member, mapping its integer value to its
            // description.
            foreach (LiveActivityStatus status in System.Enum.GetValues(typeof(LiveActivityStatus)))
            {
                sqlStatementType.Append("WHEN LIVE_ACTIVITY.ACTIVITY_STATUS = ");
                sqlStatementType.Append((int)status);
                sqlStatementType.Append(" THEN N'");
                string test = status.GetDescription();
                // Single quotes are doubled so that a description such as Don't becomes Don''t and
                // stays inside the N'...' literal.
                test = test.Replace("'", "''");

                sqlStatementType.Append(test);
                sqlStatementType.Append("' ");
            }

            // There is no ELSE branch, so an unknown status code displays as NULL.
            sqlStatementType.Append("END");

            if (positionInSql == GroupByFieldPositionInSql.OutsideGroup)
            {
                dbColumn = sqlStatementType.ToString();
            }
            else if (positionInSql == GroupByFieldPositionInSql.InsideGroup)
            {
                // Grouping and aggregating use the raw status code, while the display uses the
                // CASE text.
                dbColumn = "LIVE_ACTIVITY.ACTIVITY_STATUS";
            }
            else
            {
                dbColumn = GetIncludedFields("LIVE_ACTIVITY.ACTIVITY_STATUS", "LIVE_ACTIVITY.ACTIVITY_STATUS", positionInSql);
            }

            return dbColumn;
        }

        /// <summary>
        /// Gets the included fields.
        /// </summary>
        /// <param name="groupByField">The group by field.</param>
        /// <param name="groupByHiddenField">The group by hidden field.</param>
        /// <param name="positionInSql">The position in SQL.</param>
        /// <returns>Specific fields for a group.</returns>
        private string GetIncludedFields(string groupByField, string groupByHiddenField, GroupByFieldPositionInSql positionInSql)
        {
            string dbColumn = string.Empty;
            // OutsideGroup and InsideGroup both give the visible field, so the two differ here
            // only in the callers that treat them differently, such as the health, pending time,
            // design type and status cases.
            if (positionInSql == GroupByFieldPositionInSql.OutsideGroup || positionInSql == GroupByFieldPositionInSql.InsideGroup)
            {
                dbColumn = groupByField;
            }
            else if (positionInSql == GroupByFieldPositionInSql.HiddenFieldInsideGroup)
            {
                // Hidden gives the hidden field even when it is empty, and callers check for an
                // empty string before appending it.
                dbColumn = groupByHiddenField;
            }
            else if (positionInSql == GroupByFieldPositionInSql.Both)
            {
                if (groupByField != groupByHiddenField && !string.IsNullOrEmpty(groupByHiddenField))
                {
                    dbColumn = groupByField + ", " + groupByHiddenField;
                }
                else
                {
                    dbColumn = groupByField;
                }
            }

            // A position value outside the four handled ones gives an empty string.
            return dbColumn;
        }

        /// <summary>
        /// Determines whether [is oracle DB connection] [the specified database type].
        /// </summary>
        /// <param name="databaseType">Type of database.</param>
        /// <returns>boolean value if the database type is oracle</returns>
        private bool IsOracleDBConnection(DatabaseType databaseType)
        {
            // Only DatabaseType.Oracle gives true; every other database type gives false.
            if (databaseType == DatabaseType.Oracle)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the type of the aggregate.
        /// </summary>
        /// <param name="aggregateType">Type of the aggregate.</param>
        /// <returns>Agregate type as string</returns>
        private string GetAggregateTypeAsString(AggregateType aggregateType)
        {
            // Maps the aggregate enum onto the SQL function name, which the machine-name cases
            // also compare against "COUNT".
            string aggregateTypeString = string.Empty;
            switch (aggregateType)
            {
                case Core.Model.Enumerations.AggregateType.CountAggregate:
                    aggregateTypeString = "COUNT";
                    break;
                case Core.Model.Enumerations.AggregateType.SumAggregate:
                    aggregateTypeString = "SUM";
                    break;
                case Core.Model.Enumerations.AggregateType.AverageAggregate:
                    aggregateTypeString = "AVG";
                    break;
                case Core.Model.Enumerations.AggregateType.MinAggregate:
                    aggregateTypeString = "MIN";
                    break;
                case Core.Model.Enumerations.AggregateType.MaxAggregate:
                    aggregateTypeString = "MAX";
                    break;
                // Any other value leaves the empty string, so the generated SQL would put the
                // column in parentheses with no function name.
                default:
                    break;
            }
            return aggregateTypeString;
        }

        /// <summary>
        /// Gets the date as string.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>datetime as string</returns>
        private string GetDateAsString(DateTime date)
        {
           // Produces an ODBC timestamp escape, {ts'...'}, around the converted ISO 8601 text, so
           // that the SLA expressions can compare against a literal moment.
           return "{ts'" + VariableConverter.ConvertToUniversalTime(date, VariableDateFormat.ISO8601).ToString() + "'}";
        }
    }
}
