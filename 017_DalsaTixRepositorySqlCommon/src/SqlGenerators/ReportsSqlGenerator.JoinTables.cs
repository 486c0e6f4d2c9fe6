/*
 * Builds the JOIN clauses a report query still needs, from the logical table names already chosen,
 * the report's saved and runtime filters, and the SQL assembled so far. GetJoinTablesSQLPart first
 * widens a copy of the table list with each table a filter needs, including one for the report's
 * work queue definition name. It then picks a main table by a fixed order of names. Each branch
 * appends a join for every other needed table unless a text search of currentSQL, and often of the
 * new text too, finds that table. Custom fields come from a PIVOT over PI_ENTITY_INSTANCE_VIEW
 * whose columns QuotePivotColumns puts in brackets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    public partial class ReportsSqlGenerator
    {
        /// <summary>
        /// Code in the method was ported as is
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Ported code")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Predefined Names or values")]
        private string GetJoinTablesSQLPart(ArrayList tablesList, Report report, string currentSQL)
        {
            // The list is copied so that tables which only the filters need are added here without
            // changing the caller's list. tablesList still decides which branch below runs, and
            // tmpTablesList decides which joins it adds.
            var tmpTablesList = new ArrayList(tablesList);
            // tempSQL collects the joins in the order the blocks add them. Many later blocks
            // search it as well as currentSQL, so a table an earlier block joined counts as
            // present. The first block of each branch runs while tempSQL is still empty, so
            // testing currentSQL alone there loses nothing. The ON clauses use fixed aliases: JB,
            // ACT, MI, WRK, MD, JBDATA1, JBDATA2, RESDATA1, CLV and EIV. The presence tests look
            // only at table names, so currentSQL must use these same aliases for the tables it
            // already reads.
            string tempSQL = string.Empty;
            // Set to the combined collection once it is built.
            FilterFieldCollection filterFields = null;
            // Ends up holding a new collection in both arms below, so the filter loop never meets
            // null and the work queue filter always has a collection to go into.
            FilterFieldCollection combinedFilterFields;

            if (report.FilterFields != null) 
            {
                // The filters are copied into a new collection so that adding the work queue
                // filter never changes report.FilterFields.
                combinedFilterFields = new FilterFieldCollection();
                // AddRange puts the saved filters in first, in their stored order, and any work
                // queue filter is appended after them. The switch below reads only each filter's
                // FieldType, so this order does not change which tables are added.
                combinedFilterFields.AddRange(report.FilterFields);
            } 
            else 
            {
                // A report without saved filters still gets an empty collection, so a work queue
                // definition name on its own can still make the job table needed.
                combinedFilterFields = new FilterFieldCollection();
            }

            // A work queue definition name on the report becomes an extra core-field filter on
            // JB.WORK_QUEUE_DEF_NAME. This forces the job table into the needed tables, even when
            // no user filter refers to it.
            if (report.WQDefName != null && report.WQDefName.Length > 0)
            {
                // The synthetic filter carries the same set of properties as a saved core-field
                // filter. Its FieldType decides which table the switch below adds, and its Lookup
                // is the value passed to ContainsFilterField.
                var rptFilterField = new FilterField();
                rptFilterField.ID = string.Empty;
                rptFilterField.DisplayName = string.Empty;
                // CoreField is the type the switch maps to "Job", so adding this filter puts "Job"
                // into tmpTablesList even when tablesList lacks it.
                rptFilterField.FieldType = ReportField.DisplayFieldType.CoreField;
                // DataType holds the integer value of DisplayDataType.String, which matches the
                // text held in WQDefName.
                rptFilterField.DataType = (int)ReportField.DisplayDataType.String;
                // The lookup names the column through the JB alias that every PI_JOB join in this
                // method uses. An existing filter whose lookup matches this text stops the
                // synthetic one from being added.
                rptFilterField.Lookup = "JB.WORK_QUEUE_DEF_NAME";
                // TableName and Name give the same column as the lookup, split into its table and
                // its column.
                rptFilterField.TableName = "PI_JOB";
                rptFilterField.Name = "WORK_QUEUE_DEF_NAME";
                rptFilterField.FieldPosition = 0;
                rptFilterField.LogicalOperator = "AND";
                // Operator "=" together with Value set to the report's name describes an
                // exact-match condition on the work queue definition name.
                rptFilterField.Operator = "=";
                rptFilterField.Value = report.WQDefName;

                // The filter is not added when a filter on the same lookup already exists, so a
                // user filter on the work queue definition is kept as it is and not doubled.
                if (!combinedFilterFields.ContainsFilterField(rptFilterField.Lookup))
                    combinedFilterFields.Add(rptFilterField);
            }

            // From here filterFields always refers to the combined collection, so the null part of
            // the check below never triggers. It is kept only as a guard.
            filterFields = combinedFilterFields;

            // Each filter field type maps to one logical table name. LastIndexOf == -1 keeps every
            // name in the list at most once.
            if ((filterFields != null) && (filterFields.Count > 0))
            {
                // Each filter adds at most one logical name, chosen by its FieldType. A FieldType
                // that no case names adds nothing. Names are only appended, so the caller's
                // entries stay first and the names added by filters follow in the order the
                // filters list them.
                foreach (var ff in filterFields)
                {
                    switch (ff.FieldType)
                    {
                        // Example: tablesList holds only "Job", and the saved filters are one
                        // core-field filter and one metadata filter. tmpTablesList becomes "Job",
                        // "Metadata". The core-field filter adds nothing because "Job" is already
                        // there.
                        case ReportField.DisplayFieldType.CoreField:
                            // Core fields are stored on the job table.
                            if (tmpTablesList.LastIndexOf("Job") == -1)
                                tmpTablesList.Add("Job");
                            break;
                        // Metadata filters lead to joins on PI_WORK_QUEUE_DEFINITION_VALUES,
                        // aliased MD, in the branches below.
                        case ReportField.DisplayFieldType.Metadata:
                            if (tmpTablesList.LastIndexOf("Metadata") == -1)
                                tmpTablesList.Add("Metadata");
                            break;
                        // Activity filters lead to joins on PI_JOB_ACTIVITY, aliased ACT, which
                        // several other joins also use to reach the completing worker.
                        case ReportField.DisplayFieldType.Activity:
                            if (tmpTablesList.LastIndexOf("Activity") == -1)
                                tmpTablesList.Add("Activity");
                            break;
                        // Worker filters lead to joins on PI_WORKER. In the job branch the column
                        // the worker is reached through depends on PrimaryResource.
                        case ReportField.DisplayFieldType.Worker:
                            if (tmpTablesList.LastIndexOf("Worker") == -1)
                                tmpTablesList.Add("Worker");
                            break;
                        // JobData1 and JobData2 stay separate names, each tested by its own block
                        // against JOB_DATA_1 or JOB_DATA_2.
                        case ReportField.DisplayFieldType.JobData1:
                            if (tmpTablesList.LastIndexOf("JobData1") == -1)
                                tmpTablesList.Add("JobData1");
                            break;
                        case ReportField.DisplayFieldType.JobData2:
                            if (tmpTablesList.LastIndexOf("JobData2") == -1)
                                tmpTablesList.Add("JobData2");
                            break;
                        case ReportField.DisplayFieldType.ResourceData1:
                            // Filters of type ResourceData1 map to the logical name
                            // "ResourceData".
                            if (tmpTablesList.LastIndexOf("ResourceData") == -1)
                                tmpTablesList.Add("ResourceData");
                            break;
                        // Milestone filters lead to joins on PI_JOB_MILESTONE, aliased MI, always
                        // matched on JOB_ID.
                        case ReportField.DisplayFieldType.Milestone:
                            if (tmpTablesList.LastIndexOf("Milestone") == -1)
                                tmpTablesList.Add("Milestone");
                            break;
                        case ReportField.DisplayFieldType.Checklist:
                            // Checklist fields map to the plural name "Checklists", which the
                            // branches below also use.
                            if (tmpTablesList.LastIndexOf("Checklists") == -1)
                                tmpTablesList.Add("Checklists");
                            break;
                        case ReportField.DisplayFieldType.CustomField:
                            // Custom fields map to "ResourceExtension", which is served by the
                            // pivot of PI_ENTITY_INSTANCE_VIEW.
                            if (tmpTablesList.LastIndexOf("ResourceExtension") == -1)
                                tmpTablesList.Add("ResourceExtension");
                            break;
                    }
                }
            }

            // Runtime filters add tables in the same way as the saved filters, so a table needed
            // only by a runtime value still gets joined.
            if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
            {
                // Runtime filters are read straight from the report and not from the combined
                // collection, so the work queue filter is not seen twice. A name that a saved
                // filter already added makes the LastIndexOf test fail, so nothing is added again.
                foreach (var ff in report.RuntimeFilterFields)
                {
                    switch (ff.FieldType)
                    {
                        // Every case here maps a type to the same name as in the saved-filter
                        // switch above. Keeping the two switches in step keeps saved and runtime
                        // filters joining the same tables.
                        case ReportField.DisplayFieldType.CoreField:
                            if (tmpTablesList.LastIndexOf("Job") == -1)
                                tmpTablesList.Add("Job");
                            break;
                        case ReportField.DisplayFieldType.Metadata:
                            if (tmpTablesList.LastIndexOf("Metadata") == -1)
                                tmpTablesList.Add("Metadata");
                            break;
                        case ReportField.DisplayFieldType.Activity:
                            if (tmpTablesList.LastIndexOf("Activity") == -1)
                                tmpTablesList.Add("Activity");
                            break;
                        case ReportField.DisplayFieldType.Worker:
                            if (tmpTablesList.LastIndexOf("Worker") == -1)
                                tmpTablesList.Add("Worker");
                            break;
                        case ReportField.DisplayFieldType.JobData1:
                            if (tmpTablesList.LastIndexOf("JobData1") == -1)
                                tmpTablesList.Add("JobData1");
                            break;
                        case ReportField.DisplayFieldType.JobData2:
                            if (tmpTablesList.LastIndexOf("JobData2") == -1)
                                tmpTablesList.Add("JobData2");
                            break;
                        // ResourceData1 maps to "ResourceData" here as well, the name the resource
                        // data blocks below test.
                        case ReportField.DisplayFieldType.ResourceData1:
                            if (tmpTablesList.LastIndexOf("ResourceData") == -1)
                                tmpTablesList.Add("ResourceData");
                            break;
                        case ReportField.DisplayFieldType.Milestone:
                            if (tmpTablesList.LastIndexOf("Milestone") == -1)
                                tmpTablesList.Add("Milestone");
                            break;
                        // The plural "Checklists" is used again, because the branches below test
                        // that exact text.
                        case ReportField.DisplayFieldType.Checklist:
                            if (tmpTablesList.LastIndexOf("Checklists") == -1)
                                tmpTablesList.Add("Checklists");
                            break;
                        // A runtime custom-field filter also adds its own ID as a pivot column in
                        // the ResourceExtension blocks below, next to those taken from display
                        // fields and saved filters.
                        case ReportField.DisplayFieldType.CustomField:
                            if (tmpTablesList.LastIndexOf("ResourceExtension") == -1)
                                tmpTablesList.Add("ResourceExtension");
                            break;
                    }
                }
            }

            // The first logical table found in tablesList, in the order Job, Milestone, Activity,
            // JobData2, JobData1, Worker, ResourceExtension, ResourceData, Checklists, Metadata,
            // is taken as the main table. Every join in its branch links back to that table's
            // alias.
            if (tablesList.LastIndexOf("Job") != -1)
            {
                // When PI_JOB is not yet in the query, the main table is joined to the activity
                // alias ACT instead. This assumes currentSQL already selects from PI_JOB_ACTIVITY
                // as ACT.
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    // Text checks look for "FROM <table> " and "JOIN <table> " with a trailing
                    // space, so that a table whose name starts with another's, such as
                    // PI_JOB_ACTIVITY and PI_JOB, does not count as present.
                    if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1 
                        && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON ACT.JOB_ID = JB.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON JB.JOB_ID = ACT.JOB_ID ";
                }

                // If PI_JOB is found in neither text, PI_JOB is joined onto MI, so MI must already
                // be in currentSQL. Otherwise MI is joined onto JB when currentSQL lacks
                // PI_JOB_MILESTONE. Example: currentSQL "... FROM PI_JOB JB WHERE ..." with a
                // milestone filter appends " JOIN PI_JOB_MILESTONE MI ON JB.JOB_ID = MI.JOB_ID ".
                if (tmpTablesList.LastIndexOf("Milestone") != -1)
                {
                    // From here on the checks also search tempSQL, so PI_JOB joined by an earlier
                    // block in this call is not joined a second time under the same alias JB.
                    if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1 
                        && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON MI.JOB_ID = JB.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON JB.JOB_ID = MI.JOB_ID ";
                }

                // Workers are joined here only when the filters need them.
                if (tmpTablesList.LastIndexOf("Worker") != -1)
                {
                    // PrimaryResource chooses which job column the worker is linked through:
                    // JOB_OWNER_ID for "Owner", CREATOR_ID for "Created By", and the activity's
                    // COMPLETED_WORKER_ID for "Completed By". Any other value adds no worker join.
                    if (report.PrimaryResource == "Owner")
                    {
                        // Example for "Owner": with currentSQL "... FROM PI_JOB JB WHERE ..." and
                        // no PI_WORKER, the else arm appends " LEFT OUTER JOIN PI_WORKER WRK ON
                        // JB.JOB_OWNER_ID = WRK.WORKER_ID ". If PI_JOB were absent, PI_JOB would
                        // be joined onto WRK instead, so WRK must then already be in currentSQL.
                        if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1 
                            && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN PI_JOB JB ON WRK.WORKER_ID = JB.JOB_OWNER_ID ";
                        else if (currentSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                                 && currentSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        {
                            // A LEFT OUTER JOIN keeps jobs with no matching worker row in the
                            // result.
                            tempSQL += " LEFT OUTER JOIN PI_WORKER WRK ON JB.JOB_OWNER_ID = WRK.WORKER_ID ";
                            // When the query already uses the alias WRK1, that alias is joined to
                            // the job owner here, so the reference resolves.
                            if (currentSQL.LastIndexOf("WRK1", StringComparison.Ordinal) >= 0)
                                tempSQL += " LEFT OUTER JOIN PI_WORKER WRK1 ON JB.JOB_OWNER_ID = WRK1.WORKER_ID ";
                        }
                    }
                    else if (report.PrimaryResource == "Created By")
                    {
                        // The "Created By" case follows the same steps as "Owner", but the worker
                        // is reached through JB.CREATOR_ID.
                        if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1 
                            && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN PI_JOB JB ON WRK.WORKER_ID = JB.CREATOR_ID ";
                        else if (currentSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                                 && currentSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        {
                            // This is a LEFT OUTER JOIN too, so jobs whose creator has no worker
                            // row stay in the result with null worker columns.
                            tempSQL += " LEFT OUTER JOIN PI_WORKER WRK ON JB.CREATOR_ID = WRK.WORKER_ID ";
                            // The test finds "WRK1" anywhere in currentSQL, such as in a column
                            // prefixed with that alias, with no FROM or JOIN needed. In every
                            // PrimaryResource case the WRK1 join uses JB.JOB_OWNER_ID, so WRK1
                            // stands for the owner even when WRK stands for the creator.
                            if (currentSQL.LastIndexOf("WRK1", StringComparison.Ordinal) >= 0)
                                tempSQL += " LEFT OUTER JOIN PI_WORKER WRK1 ON JB.JOB_OWNER_ID = WRK1.WORKER_ID ";
                        }
                    }
                    else if (report.PrimaryResource == "Completed By")
                    {
                        // For "Completed By" the worker is reached through ACT, so ACT must
                        // already be in the query. No PI_JOB check is made in this case.
                        if (currentSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        {
                            // The WRK join reads ACT and the WRK1 join reads JB, so both aliases
                            // must already be in the query whenever "Completed By" adds them.
                            tempSQL += " LEFT OUTER JOIN PI_WORKER WRK ON ACT.COMPLETED_WORKER_ID = WRK.WORKER_ID ";
                            if (currentSQL.LastIndexOf("WRK1", StringComparison.Ordinal) >= 0)
                                tempSQL += " LEFT OUTER JOIN PI_WORKER WRK1 ON JB.JOB_OWNER_ID = WRK1.WORKER_ID ";
                        }
                    }
                }

                // Both sides of this condition test the same name, so it is true only when
                // Metadata is needed.
                if (tmpTablesList.LastIndexOf("Metadata") != -1 || tmpTablesList.LastIndexOf("Metadata") != -1)
                {
                    // Example: currentSQL "... FROM PI_JOB JB ..." with a metadata filter finds
                    // PI_JOB, so the else arm appends " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON
                    // JB.JOB_ID = MD.JOB_ID". That clause has no trailing space, which leaves the
                    // text intact because every clause appended after it starts with a space.
                    if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON MD.JOB_ID = JB.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON JB.JOB_ID = MD.JOB_ID";
                }

                // Job data tables are keyed by JOB_ID, so they link straight to JB.
                if (tmpTablesList.LastIndexOf("JobData1") != -1)
                {
                    // The tests are ordinal, so they are case-sensitive and need a space right
                    // after the table name. A query that writes "from pi_job jb", or ends a table
                    // name with a line break, is not seen as having PI_JOB, and this block treats
                    // the table as absent.
                    if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON JBDATA1.JOB_ID = JB.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON JB.JOB_ID = JBDATA1.JOB_ID ";
                }

                // JOB_DATA_2 gets its own alias JBDATA2, so it can sit in the same query as
                // JBDATA1. Being an inner join, it keeps only jobs that have a matching JOB_DATA_2
                // row.
                if (tmpTablesList.LastIndexOf("JobData2") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON JBDATA2.JOB_ID = JB.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON JB.JOB_ID = JBDATA2.JOB_ID ";
                }


                // Resource data follows the same PrimaryResource choice as the worker join,
                // linking RESOURCE_ID to the owner, the creator or the completing worker.
                if (tmpTablesList.LastIndexOf("ResourceData") != -1)
                {
                    // Unlike the worker joins above, the resource data joins are inner joins, so
                    // jobs whose owner, creator or completing worker has no RESOURCE_DATA row
                    // leave the result. A PrimaryResource other than the three names checked adds
                    // no resource data join.
                    if (report.PrimaryResource == "Owner")
                    {
                        // If PI_JOB is still absent from both texts, it is joined onto RESDATA1,
                        // which must then already be in currentSQL.
                        if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN PI_JOB JB ON RESDATA1.RESOURCE_ID = JB.JOB_OWNER_ID ";
                        else if (currentSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                                 && currentSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN RESOURCE_DATA RESDATA1 ON JB.JOB_OWNER_ID = RESDATA1.RESOURCE_ID ";
                    }
                    else if (report.PrimaryResource == "Created By")
                    {
                        // "Created By" uses the same pattern, with JB.CREATOR_ID as the link to
                        // RESOURCE_ID.
                        if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN PI_JOB JB ON RESDATA1.RESOURCE_ID = JB.CREATOR_ID ";
                        else if (currentSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                                 && currentSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN RESOURCE_DATA RESDATA1 ON JB.CREATOR_ID = RESDATA1.RESOURCE_ID ";
                    }
                    else if (report.PrimaryResource == "Completed By")
                    {
                        // For "Completed By" the resource data is linked through
                        // ACT.COMPLETED_WORKER_ID, so ACT must already be in the query.
                        if (currentSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN RESOURCE_DATA RESDATA1 ON ACT.COMPLETED_WORKER_ID = RESDATA1.RESOURCE_ID ";
                    }
                }

                // The checklist view's key column is named JOBID.
                if (tmpTablesList.LastIndexOf("Checklists") != -1)
                {
                    // The inner join on JOBID keeps only jobs that have checklist rows. A job with
                    // several matching rows appears once for each row.
                    if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON CLV.JOBID = JB.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON JB.JOB_ID = CLV.JOBID ";
                }

                // Custom resource fields come from a pivot of PI_ENTITY_INSTANCE_VIEW built per
                // report. Its columns are every custom field named in the display fields, the
                // filters and the runtime filters.
                if (tmpTablesList.LastIndexOf("ResourceExtension") != -1)
                {
                    // For "Owner", when PI_JOB is absent from both texts, PI_JOB is joined onto
                    // EIV and no pivot is built, so EIV must already be in currentSQL. When PI_JOB
                    // is present, the pivot is built only if currentSQL does not read the view.
                    if (report.PrimaryResource == "Owner")
                    {
                        if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN PI_JOB JB ON EIV.INSTANCEID = JB.JOB_OWNER_ID ";
                        else
                        {
                            // This stays empty unless the entity view is absent from currentSQL,
                            // in which case it is built up as a pivoted derived table.
                            string EntityInstanceViewTable = string.Empty;

                            // The pivot is built only when the query does not already read
                            // PI_ENTITY_INSTANCE_VIEW, because a second source aliased EIV would
                            // clash.
                            if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                                && currentSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                            {
                                // The pivot turns each entity attribute row into one column per
                                // FIELDID, and MAX picks the single value per instance. The
                                // pivoted columns are named after FIELDID values, so the names
                                // built below must match those values exactly.
                                EntityInstanceViewTable +=@"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                                // cols gathers one "fld_<ID>," piece for each distinct custom
                                // field. Example: display custom fields 3 and 12 and a saved
                                // filter on custom field 3 give "fld_3,fld_12,". The filter's
                                // piece is found already and skipped.
                                string cols = string.Empty;

                                // Display fields come first, so their custom columns lead the IN
                                // list. DisplayFields is read without a null check, so it must be
                                // set whenever this branch runs.
                                foreach (DisplayField df in report.DisplayFields)
                                {
                                    // Display fields of any other type add no pivot column.
                                    if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                                    {
                                        // The piece keeps its trailing comma, so the duplicate
                                        // test matches a whole entry. For example, "fld_1," is not
                                        // found inside "fld_12,", so field 1 still gets its own
                                        // column.
                                        string currCol = string.Empty;
                                        currCol = "fld_";
                                        currCol += df.ID;
                                        currCol += ",";

                                        // Display fields are added only when the exact "fld_<ID>,"
                                        // text is not in the list yet, so a custom field shown
                                        // twice becomes only one pivot column.
                                        if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                            cols += currCol;

                                    }
                                }

                                //include filterfields when not used in Display Fields
                                if (report.FilterFields != null && report.FilterFields.Count > 0)
                                {
                                    // Saved filters can name custom fields that are not shown, and
                                    // those still need their own pivot columns.
                                    foreach (FilterField ff in report.FilterFields)
                                    {
                                        // Filter pieces are appended after the display pieces. The
                                        // IN list therefore runs display fields, then saved
                                        // filters, then runtime filters, each in its collection's
                                        // order.
                                        if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                        {
                                            string currCol = string.Empty;
                                            currCol = "fld_";
                                            currCol += ff.ID;
                                            currCol += ",";

                                            // A filter field is added only when the exact
                                            // "fld_<ID>," text is not in the list yet. This is meant to
                                            // skip custom fields that already came in from the
                                            // display fields.
                                            if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                                cols += currCol;
                                        }
                                    }
                                }

                                //include RuntimeFilterFields when not used in Display Fields
                                if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                                {
                                    // Runtime filters are handled in the same way as saved
                                    // filters.
                                    foreach (FilterField ff in report.RuntimeFilterFields)
                                    {
                                        // Runtime custom fields can differ from the saved ones.
                                        // Each new ID adds a column, and one already taken from
                                        // display fields or saved filters is skipped by the same
                                        // text test.
                                        if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                        {
                                            string currCol = string.Empty;
                                            currCol = "fld_";
                                            currCol += ff.ID;
                                            currCol += ",";

                                            if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                                cols += currCol;
                                        }
                                    }
                                }

                                // QuotePivotColumns wraps each name in square brackets. This makes
                                // each FIELDID value a single quoted identifier inside the PIVOT
                                // IN list, whatever characters its ID holds.
                                EntityInstanceViewTable += QuotePivotColumns(cols);
                                // Drops the single trailing comma left by QuotePivotColumns, so
                                // the IN list ends on a column name. For example, "...IN
                                // ([fld_7],[fld_9]," becomes "...IN ([fld_7],[fld_9]".
                                EntityInstanceViewTable= EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                                // The first ")" closes the IN list and the second closes PIVOT,
                                // which makes the text usable as a derived table aliased EIV.
                                EntityInstanceViewTable += "))";

                                // This is a LEFT OUTER JOIN, so jobs whose owner has no
                                // custom-field values still appear, with null pivot columns.
                                tempSQL += " LEFT OUTER JOIN " + EntityInstanceViewTable + " EIV ON JB.JOB_OWNER_ID = EIV.INSTANCEID ";
                            }
                        }
                    }
                    else if (report.PrimaryResource == "Created By")
                    {
                        // "Created By" repeats the "Owner" steps with JB.CREATOR_ID as the link.
                        // The pivot text and the column gathering are copied unchanged here. A
                        // change to one copy must be made in every copy to keep EIV's columns the
                        // same for each PrimaryResource value.
                        if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                            && tempSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                            tempSQL += " JOIN PI_JOB JB ON EIV.INSTANCEID = JB.CREATOR_ID ";
                        else
                        {
                            // Declared before the view test, but it is appended only after being
                            // filled inside that test.
                            string EntityInstanceViewTable = string.Empty;

                            // If currentSQL already reads PI_ENTITY_INSTANCE_VIEW, nothing is
                            // joined for custom fields in this case.
                            if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                                && currentSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                            {
                                // Under PIVOT, the columns left out of the aggregate and the FOR
                                // clause, here INSTANCEID and DEFINITIONID, become the grouping
                                // columns. Each EIV row is thus one instance and definition pair,
                                // and an instance with several definitions gives several rows to
                                // join.
                                EntityInstanceViewTable += @"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                                string cols = string.Empty;

                                // As with "Owner", a custom field that is both shown and filtered
                                // on yields one column, because the later passes find its piece
                                // already in cols.
                                foreach (DisplayField df in report.DisplayFields)
                                {
                                    if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                                    {
                                        string currCol = string.Empty;
                                        currCol = "fld_";
                                        currCol += df.ID;
                                        currCol += ",";

                                        if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                            cols += currCol;
                                
                                    }
                                }

                                //include filterfields when not used in Display Fields
                                if (report.FilterFields != null && report.FilterFields.Count > 0)
                                {
                                    foreach (FilterField ff in report.FilterFields)
                                    {
                                        if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                        {
                                            string currCol = string.Empty;
                                            currCol = "fld_";
                                            currCol += ff.ID;
                                            currCol += ",";


                                            if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                                cols += currCol;
                                        }
                                    }
                                }

                                //include RuntimeFilterFields when not used in Display Fields
                                if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                                {
                                    foreach (FilterField ff in report.RuntimeFilterFields)
                                    {
                                        if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                        {
                                            string currCol = string.Empty;
                                            currCol = "fld_";
                                            currCol += ff.ID;
                                            currCol += ",";


                                            if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                                cols += currCol;
                                        }
                                    }
                                }

                                EntityInstanceViewTable += QuotePivotColumns(cols);
                                EntityInstanceViewTable = EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                                EntityInstanceViewTable += "))";

                                // The LEFT OUTER JOIN keeps jobs whose creator has no entity
                                // instance, and their EIV columns come back null.
                                tempSQL += " LEFT OUTER JOIN " + EntityInstanceViewTable + " EIV ON JB.CREATOR_ID = EIV.INSTANCEID ";
                            }
                        }
                    }
                    else if (report.PrimaryResource == "Completed By")
                    {
                        // For "Completed By" the pivot is joined on the activity's completing
                        // worker, with no PI_JOB check, so ACT must already be in the query.
                        string EntityInstanceViewTable = string.Empty;

                        // "Completed By" makes no PI_JOB test, so the pivot is built whenever
                        // currentSQL does not read the view. Its ON clause needs only ACT.
                        if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        {
                            EntityInstanceViewTable += @"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                            string cols = string.Empty;

                            // The same three passes over display fields, saved filters and runtime
                            // filters build the column list as in the two cases above.
                            foreach (DisplayField df in report.DisplayFields)
                            {
                                if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = string.Empty;
                                    currCol = "fld_";
                                    currCol += df.ID;
                                    currCol += ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }

                            //include filterfields when not used in Display Fields
                            if (report.FilterFields != null && report.FilterFields.Count > 0)
                            {
                                foreach (FilterField ff in report.FilterFields)
                                {
                                    if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                    {
                                        string currCol = string.Empty;
                                        currCol = "fld_";
                                        currCol += ff.ID;
                                        currCol += ",";


                                        if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                            cols += currCol;
                                    }
                                }
                            }

                            //include RuntimeFilterFields when not used in Display Fields
                            if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                            {
                                foreach (FilterField ff in report.RuntimeFilterFields)
                                {
                                    if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                    {
                                        string currCol = string.Empty;
                                        currCol = "fld_";
                                        currCol += ff.ID;
                                        currCol += ",";


                                        if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                            cols += currCol;
                                    }
                                }
                            }

                            EntityInstanceViewTable += QuotePivotColumns(cols);
                            EntityInstanceViewTable = EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                            EntityInstanceViewTable += "))";

                            // The LEFT OUTER JOIN keeps activities whose COMPLETED_WORKER_ID
                            // matches no instance, null values included.
                            tempSQL += " LEFT OUTER JOIN " + EntityInstanceViewTable + " EIV ON ACT.COMPLETED_WORKER_ID = EIV.INSTANCEID ";
                        }
                    }
                }
            }
            else if (tablesList.LastIndexOf("Milestone") != -1)
            {
                // With Milestone as the main table, each needed table is linked to MI on JOB_ID.
                // Only Activity, Job, Metadata, JobData1, JobData2 and Checklists get joins here,
                // and any other needed name adds none. In this block, a PI_JOB_MILESTONE absent
                // from currentSQL is joined onto ACT, which must then be present. Otherwise ACT is
                // joined onto MI when absent.
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON ACT.JOB_ID = MI.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON MI.JOB_ID = ACT.JOB_ID ";
                }

                // When PI_JOB_MILESTONE is already present, PI_JOB is joined to it only if PI_JOB
                // itself is not in currentSQL either.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    // Example: currentSQL "... FROM PI_JOB_MILESTONE MI ..." without PI_JOB fails
                    // the milestone test. The else arm finds no PI_JOB and appends " JOIN PI_JOB
                    // JB ON MI.JOB_ID = JB.JOB_ID ".
                    if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON JB.JOB_ID = MI.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON MI.JOB_ID = JB.JOB_ID ";
                }

                // Metadata rows are matched to milestones on their shared JOB_ID. If MI is absent
                // from both texts, MI is joined onto MD, so MD must already be in currentSQL.
                if (tmpTablesList.LastIndexOf("Metadata") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON MD.JOB_ID = MI.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON MI.JOB_ID = MD.JOB_ID";
                }

                // The job data blocks use the same two-way pattern. Whichever of MI or the job
                // data table is absent gets joined onto the other, and nothing is added when both
                // are present.
                if (tmpTablesList.LastIndexOf("JobData1") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON JBDATA1.JOB_ID = MI.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON MI.JOB_ID = JBDATA1.JOB_ID ";
                }

                // JOB_DATA_2 is linked to milestones the same way, through JBDATA2.JOB_ID.
                if (tmpTablesList.LastIndexOf("JobData2") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON JBDATA2.JOB_ID = MI.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON MI.JOB_ID = JBDATA2.JOB_ID ";
                }

                // The checklist view's JOBID is matched to MI.JOB_ID, in either direction
                // according to which side is absent.
                if (tmpTablesList.LastIndexOf("Checklists") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON CLV.JOBID = MI.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON MI.JOB_ID = CLV.JOBID ";
                }
            }
            else if (tablesList.LastIndexOf("Activity") != -1)
            {
                // Workers are matched to activities only through the completing worker.
                if (tmpTablesList.LastIndexOf("Worker") != -1)
                {
                    // With Activity as the main table, workers are joined by an inner join on
                    // COMPLETED_WORKER_ID, unlike the LEFT OUTER worker joins of the job branch.
                    // PrimaryResource is not read anywhere in this branch. Activities whose
                    // completing worker has no PI_WORKER row are dropped.
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON WRK.WORKER_ID = ACT.COMPLETED_WORKER_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORKER WRK ON ACT.COMPLETED_WORKER_ID = WRK.WORKER_ID ";
                }

                // If ACT is absent from both texts, ACT is joined onto MI, which must then be
                // present. The worker block above may already have put ACT into tempSQL, and this
                // test sees that. Otherwise MI is joined onto ACT when currentSQL lacks
                // PI_JOB_MILESTONE.
                if (tmpTablesList.LastIndexOf("Milestone") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON MI.JOB_ID = ACT.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON ACT.JOB_ID = MI.JOB_ID ";
                }

                // Jobs are matched to activities on JOB_ID. When ACT is present, PI_JOB is added
                // only if currentSQL lacks it.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON JB.JOB_ID = ACT.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON ACT.JOB_ID = JB.JOB_ID ";
                }

                // Metadata rows link to activities through the activity's JOB_ID, the same key
                // every job-level table uses in this branch.
                if (tmpTablesList.LastIndexOf("Metadata") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON MD.JOB_ID = ACT.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON ACT.JOB_ID = MD.JOB_ID";
                }

                // JOB_DATA_1 is matched on JOB_ID. If ACT is absent from both texts, ACT is joined
                // onto JBDATA1 instead.
                if (tmpTablesList.LastIndexOf("JobData1") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON JBDATA1.JOB_ID = ACT.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON ACT.JOB_ID = JBDATA1.JOB_ID ";
                }

                // JOB_DATA_2 follows the same rule as JOB_DATA_1 above, with JBDATA2 as its alias.
                if (tmpTablesList.LastIndexOf("JobData2") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON JBDATA2.JOB_ID = ACT.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON ACT.JOB_ID = JBDATA2.JOB_ID ";
                }

                // Resource data is matched to the activity's completing worker, the same link the
                // worker join in this branch uses.
                if (tmpTablesList.LastIndexOf("ResourceData") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON RESDATA1.RESOURCE_ID = ACT.COMPLETED_WORKER_ID ";
                    else if (currentSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN RESOURCE_DATA RESDATA1 ON ACT.COMPLETED_WORKER_ID = RESDATA1.RESOURCE_ID ";
                }

                // The checklist view is matched on JOBID against the activity's JOB_ID.
                if (tmpTablesList.LastIndexOf("Checklists") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON CLV.JOBID = ACT.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON ACT.JOB_ID = CLV.JOBID ";
                }

                if (tmpTablesList.LastIndexOf("ResourceExtension") != -1)
                {
                    // When ACT is missing, it is joined to EIV. This assumes EIV already appears
                    // in currentSQL.
                    if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON EIV.INSTANCEID = ACT.COMPLETED_WORKER_ID ";
                    else
                    {
                        string EntityInstanceViewTable = string.Empty;

                        // The pivot is reached only when ACT is already in currentSQL. It is built
                        // only if the view is not, and nothing is added when both are present.
                        if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        {
                            EntityInstanceViewTable += @"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                            string cols = string.Empty;

                            // The column list is gathered from display fields, saved filters and
                            // runtime filters, in that order, as in the job branch.
                            foreach (DisplayField df in report.DisplayFields)
                            {
                                if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = string.Empty;
                                    currCol = "fld_";
                                    currCol += df.ID;
                                    currCol += ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;

                                }
                            }

                            //include filterfields when not used in Display Fields
                            if (report.FilterFields != null && report.FilterFields.Count > 0)
                            {
                                foreach (FilterField ff in report.FilterFields)
                                {
                                    if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                    {
                                        string currCol = string.Empty;
                                        currCol = "fld_";
                                        currCol += ff.ID;
                                        currCol += ",";


                                        if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                            cols += currCol;
                                    }
                                }
                            }

                            //include RuntimeFilterFields when not used in Display Fields
                            if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                            {
                                foreach (FilterField ff in report.RuntimeFilterFields)
                                {
                                    if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                    {
                                        string currCol = string.Empty;
                                        currCol = "fld_";
                                        currCol += ff.ID;
                                        currCol += ",";


                                        if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                            cols += currCol;
                                    }
                                }
                            }

                            EntityInstanceViewTable += QuotePivotColumns(cols);
                            EntityInstanceViewTable = EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                            EntityInstanceViewTable += "))";

                            // This is an inner join, so only activities whose completing worker
                            // has custom-field values remain.
                            tempSQL += " JOIN " + EntityInstanceViewTable + " EIV ON ACT.COMPLETED_WORKER_ID = EIV.INSTANCEID ";
                        }
                    }
                }
            }
            else if (tablesList.LastIndexOf("JobData2") != -1)
            {
                // With JobData2 as the main table, every link uses JOB_ID, or JOBID for the
                // checklist view. In this block, JOB_DATA_2 is joined onto JB when currentSQL
                // lacks it. Otherwise PI_JOB is joined onto JBDATA2 when PI_JOB is absent, and
                // nothing is added when both are present.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON JB.JOB_ID = JBDATA2.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON JBDATA2.JOB_ID = JB.JOB_ID ";
                }

                // Activities are linked through ACT.JOB_ID. If JOB_DATA_2 is absent from both
                // texts, it is joined onto ACT, which must then be present.
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON ACT.JOB_ID = JBDATA2.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON JBDATA2.JOB_ID = ACT.JOB_ID ";
                }

                // Milestones are linked the same way through MI.JOB_ID.
                if (tmpTablesList.LastIndexOf("Milestone") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON MI.JOB_ID = JBDATA2.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON JBDATA2.JOB_ID = MI.JOB_ID ";
                }

                // The two job data tables are linked directly on JOB_ID, without passing through
                // PI_JOB.
                if (tmpTablesList.LastIndexOf("JobData1") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON JBDATA1.JOB_ID = JBDATA2.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON JBDATA2.JOB_ID = JBDATA1.JOB_ID ";
                }

                if (tmpTablesList.LastIndexOf("Metadata") != -1 || tmpTablesList.LastIndexOf("Metadata") != -1)
                {
                    // Unlike the other checks, this one searches for "JOIN JOB_DATA_2" without a
                    // trailing space.
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_2", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON MD.JOB_ID = JBDATA2.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON JBDATA2.JOB_ID = MD.JOB_ID";
                }

                // The checklist view is matched on CLV.JOBID against JBDATA2.JOB_ID.
                if (tmpTablesList.LastIndexOf("Checklists") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON CLV.JOBID = JBDATA2.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON JBDATA2.JOB_ID = CLV.JOBID ";
                }
            }
            else if (tablesList.LastIndexOf("JobData1") != -1)
            {
                // With JobData1 as the main table, the same steps as the JobData2 branch run with
                // JBDATA1 as the anchor. Here JOB_DATA_1 is joined onto JB, or PI_JOB onto
                // JBDATA1, whichever is absent from currentSQL.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON JB.JOB_ID = JBDATA1.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON JBDATA1.JOB_ID = JB.JOB_ID ";
                }

                // Activities are linked through ACT.JOB_ID. If JOB_DATA_1 is absent from both
                // texts, it is joined onto ACT.
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON ACT.JOB_ID = JBDATA1.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON JBDATA1.JOB_ID = ACT.JOB_ID ";
                }

                // Milestones are linked through MI.JOB_ID in the same way.
                if (tmpTablesList.LastIndexOf("Milestone") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON MI.JOB_ID = JBDATA1.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON JBDATA1.JOB_ID = MI.JOB_ID ";
                }

                // JOB_DATA_2 is joined straight onto JBDATA1 on JOB_ID when currentSQL lacks it.
                if (tmpTablesList.LastIndexOf("JobData2") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON JBDATA2.JOB_ID = JBDATA1.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON JBDATA1.JOB_ID = JBDATA2.JOB_ID ";
                }

                // Metadata rows link to JOB_DATA_1 on JOB_ID. If JBDATA1 is absent from both
                // texts, it is joined onto MD, so MD must then be present.
                if (tmpTablesList.LastIndexOf("Metadata") != -1 || tmpTablesList.LastIndexOf("Metadata") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON MD.JOB_ID = JBDATA1.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON JBDATA1.JOB_ID = MD.JOB_ID";
                }

                // The checklist view is matched on CLV.JOBID against JBDATA1.JOB_ID.
                if (tmpTablesList.LastIndexOf("Checklists") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON CLV.JOBID = JBDATA1.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON JBDATA1.JOB_ID = CLV.JOBID ";
                }
            }
            else if (tablesList.LastIndexOf("Worker") != -1)
            {
                // With Worker as the main table, jobs are linked only through JB.CREATOR_ID and
                // activities through ACT.COMPLETED_WORKER_ID. PrimaryResource is not read in this
                // branch.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    // Example: currentSQL "... FROM PI_JOB JB ..." with no PI_WORKER appends "
                    // JOIN PI_WORKER WRK ON WRK.WORKER_ID = JB.CREATOR_ID ". With PI_WORKER
                    // present and PI_JOB absent, PI_JOB is joined onto WRK instead.
                    if (currentSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORKER WRK ON WRK.WORKER_ID = JB.CREATOR_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON WRK.WORKER_ID = JB.CREATOR_ID ";
                }

                // If PI_WORKER is absent from both texts, WRK is joined onto ACT's completing
                // worker. Otherwise ACT is joined onto WRK when currentSQL lacks PI_JOB_ACTIVITY.
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORKER WRK ON WRK.WORKER_ID = ACT.COMPLETED_WORKER_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON WRK.WORKER_ID = ACT.COMPLETED_WORKER_ID ";
                }

                // RESOURCE_DATA is matched to workers by RESOURCE_ID equal to WORKER_ID. When no
                // PI_WORKER source is found, the worker table is joined onto RESDATA1, which must
                // then already be present.
                if (tmpTablesList.LastIndexOf("ResourceData") != -1)
                {
                    // Both currentSQL checks look for "FROM PI_WORKER" without a trailing space,
                    // and neither looks for a JOIN.
                    if (currentSQL.LastIndexOf("FROM PI_WORKER", StringComparison.Ordinal) == -1 
                        && currentSQL.LastIndexOf("FROM PI_WORKER", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1 
                        && tempSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORKER WRK ON RESDATA1.RESOURCE_ID = WRK.WORKER_ID ";
                    else if (currentSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN RESOURCE_DATA RESDATA1 ON RESDATA1.RESOURCE_ID = WRK.WORKER_ID ";
                }

                if (tmpTablesList.LastIndexOf("ResourceExtension") != -1)
                {
                    // As above, only "FROM PI_WORKER" is checked in currentSQL.
                    if (currentSQL.LastIndexOf("FROM PI_WORKER", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("FROM PI_WORKER", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORKER WRK ON EIV.INSTANCEID = WRK.WORKER_ID ";
                    else
                    {
                        // When a PI_WORKER source is found, the pivot is built and joined onto
                        // WRK, unless currentSQL already reads the view.
                        string EntityInstanceViewTable = string.Empty;

                        if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                            && currentSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        {
                            EntityInstanceViewTable += @"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                            string cols = string.Empty;

                            // The pivot columns here come from the same three sources, in the same
                            // order, as in the other branches.
                            foreach (DisplayField df in report.DisplayFields)
                            {
                                if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = string.Empty;
                                    currCol = "fld_";
                                    currCol += df.ID;
                                    currCol += ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;

                                }
                            }

                            //include filterfields when not used in Display Fields
                            if (report.FilterFields != null && report.FilterFields.Count > 0)
                            {
                                foreach (FilterField ff in report.FilterFields)
                                {
                                    if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                    {
                                        string currCol = string.Empty;
                                        currCol = "fld_";
                                        currCol += ff.ID;
                                        currCol += ",";


                                        if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                            cols += currCol;
                                    }
                                }
                            }

                            //include RuntimeFilterFields when not used in Display Fields
                            if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                            {
                                foreach (FilterField ff in report.RuntimeFilterFields)
                                {
                                    if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                    {
                                        string currCol = string.Empty;
                                        currCol = "fld_";
                                        currCol += ff.ID;
                                        currCol += ",";


                                        if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                            cols += currCol;
                                    }
                                }
                            }

                            EntityInstanceViewTable += QuotePivotColumns(cols);
                            EntityInstanceViewTable = EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                            EntityInstanceViewTable += "))";

                            // This is an inner join, so only workers with custom-field values
                            // remain.
                            tempSQL += " JOIN " + EntityInstanceViewTable + " EIV ON EIV.INSTANCEID = WRK.WORKER_ID ";
                        }
                    }
                }
            }
            // A custom field named only by a filter also picks this branch: its ResourceData block
            // joins the pivot to RESDATA1, the main table of a resource data report.
            else if (tmpTablesList.LastIndexOf("ResourceExtension") != -1)
            {
                // If currentSQL does not read the view, the pivot is built and joined to
                // JB.CREATOR_ID by an inner join, which needs JB in currentSQL. If the view is
                // there, PI_JOB is joined onto EIV when currentSQL lacks it.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    // Each block here declares its own builder string. A pivot built by one block
                    // is found by the tempSQL checks in the next, through the text "FROM
                    // PI_ENTITY_INSTANCE_VIEW)" inside the derived table.
                    string EntityInstanceViewTable = string.Empty;

                    if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                    {
                        EntityInstanceViewTable += @"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                        string cols = string.Empty;

                        foreach (DisplayField df in report.DisplayFields)
                        {
                            if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                            {
                                // The piece is built in one expression here, in the same
                                // "fld_<ID>," form as the other builders, so the duplicate test
                                // behaves the same.
                                string currCol = "fld_" + df.ID + ",";

                                if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                    cols += currCol;
                            }
                        }

                        //include filterfields when not used in Display Fields
                        if (report.FilterFields != null && report.FilterFields.Count > 0)
                        {
                            foreach (FilterField ff in report.FilterFields)
                            {
                                if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = "fld_" + ff.ID + ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }
                        }

                        //include RuntimeFilterFields when not used in Display Fields
                        if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                        {
                            foreach (FilterField ff in report.RuntimeFilterFields)
                            {
                                if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = "fld_" + ff.ID + ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }
                        }

                        EntityInstanceViewTable += QuotePivotColumns(cols);
                        EntityInstanceViewTable = EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                        EntityInstanceViewTable += "))";

                        // When jobs are present, EIV is linked to the job creator.
                        tempSQL += " JOIN " + EntityInstanceViewTable + " EIV ON JB.CREATOR_ID = EIV.INSTANCEID ";
                    }
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON EIV.INSTANCEID = JB.CREATOR_ID ";
                }

                // Example: the view is absent from currentSQL, and both Job and Activity are
                // needed. The job block appends the pivot, so tempSQL now contains "FROM
                // PI_ENTITY_INSTANCE_VIEW)". The else arm runs and, when PI_JOB_ACTIVITY is absent
                // from currentSQL, appends " JOIN PI_JOB_ACTIVITY ACT ON EIV.INSTANCEID =
                // ACT.COMPLETED_WORKER_ID ".
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    string EntityInstanceViewTable = string.Empty;

                    // These checks also search tempSQL, so the pivot built in the job block above
                    // is not built a second time.
                    if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW)", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                    {
                        EntityInstanceViewTable += @"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                        string cols = string.Empty;

                        // When this block builds the pivot, it gathers the column list again from
                        // the report and not from the job block, so both builders give the same
                        // list.
                        foreach (DisplayField df in report.DisplayFields)
                        {
                            if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                            {
                                string currCol = "fld_" + df.ID + ",";

                                if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                    cols += currCol;
                            }
                        }

                        //include filterfields when not used in Display Fields
                        if (report.FilterFields != null && report.FilterFields.Count > 0)
                        {
                            foreach (FilterField ff in report.FilterFields)
                            {
                                if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = "fld_" + ff.ID + ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }
                        }

                        //include RuntimeFilterFields when not used in Display Fields
                        if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                        {
                            foreach (FilterField ff in report.RuntimeFilterFields)
                            {
                                if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = "fld_" + ff.ID + ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }
                        }

                        EntityInstanceViewTable += QuotePivotColumns(cols);
                        EntityInstanceViewTable = EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                        EntityInstanceViewTable += "))";

                        // When activities are present, EIV is linked to the completing worker.
                        tempSQL += " JOIN " + EntityInstanceViewTable + " EIV ON ACT.COMPLETED_WORKER_ID = EIV.INSTANCEID ";
                    }
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON EIV.INSTANCEID = ACT.COMPLETED_WORKER_ID ";
                }

                // The pivot is joined onto WRK when no earlier block built it. Otherwise PI_WORKER
                // is joined onto EIV when currentSQL lacks it.
                if (tmpTablesList.LastIndexOf("Worker") != -1)
                {
                    string EntityInstanceViewTable = string.Empty;

                    // Only "FROM PI_ENTITY_INSTANCE_VIEW" is checked in currentSQL, with no
                    // trailing space and no JOIN check.
                    if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW)", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                    {
                        EntityInstanceViewTable += @"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                        string cols = string.Empty;

                        foreach (DisplayField df in report.DisplayFields)
                        {
                            if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                            {
                                string currCol = "fld_" + df.ID + ",";

                                if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                    cols += currCol;
                            }
                        }

                        //include filterfields when not used in Display Fields
                        if (report.FilterFields != null && report.FilterFields.Count > 0)
                        {
                            foreach (FilterField ff in report.FilterFields)
                            {
                                if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = "fld_" + ff.ID + ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }
                        }

                        //include RuntimeFilterFields when not used in Display Fields
                        if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                        {
                            foreach (FilterField ff in report.RuntimeFilterFields)
                            {
                                if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = "fld_" + ff.ID + ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }
                        }

                        EntityInstanceViewTable += QuotePivotColumns(cols);
                        EntityInstanceViewTable = EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                        EntityInstanceViewTable += "))";

                        // The inner join keeps only workers that have an entity instance row.
                        tempSQL += " JOIN " + EntityInstanceViewTable + " EIV ON WRK.WORKER_ID = EIV.INSTANCEID ";
                    }
                    else if (currentSQL.LastIndexOf("FROM PI_WORKER ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_WORKER ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORKER WRK ON WRK.WORKER_ID = EIV.INSTANCEID ";
                }

                // Resource data rows are linked to entity instances on RESOURCE_ID. If the pivot
                // is built here, RESDATA1 must already be in currentSQL for its ON clause.
                if (tmpTablesList.LastIndexOf("ResourceData") != -1)
                {
                    string EntityInstanceViewTable = string.Empty;

                    // Only "FROM PI_ENTITY_INSTANCE_VIEW" is checked in currentSQL here as well.
                    if (currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_ENTITY_INSTANCE_VIEW)", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_ENTITY_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                    {
                        EntityInstanceViewTable += @"(SELECT instanceid, definitionid, attributevalue, FIELDID FROM PI_ENTITY_INSTANCE_VIEW) up PIVOT (MAX(ATTRIBUTEVALUE) FOR FIELDID IN (";
                        string cols = string.Empty;

                        foreach (DisplayField df in report.DisplayFields)
                        {
                            if (df.FieldType == ReportField.DisplayFieldType.CustomField)
                            {
                                string currCol = "fld_" + df.ID + ",";

                                if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                    cols += currCol;
                            }
                        }

                        //include filterfields when not used in Display Fields
                        if (report.FilterFields != null && report.FilterFields.Count > 0)
                        {
                            foreach (FilterField ff in report.FilterFields)
                            {
                                if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = "fld_" + ff.ID + ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }
                        }

                        //include RuntimeFilterFields when not used in Display Fields
                        if (report.RuntimeFilterFields != null && report.RuntimeFilterFields.Count > 0)
                        {
                            foreach (FilterField ff in report.RuntimeFilterFields)
                            {
                                if (ff.FieldType == ReportField.DisplayFieldType.CustomField)
                                {
                                    string currCol = "fld_" + ff.ID + ",";

                                    if (cols.LastIndexOf(currCol, StringComparison.Ordinal) == -1)
                                        cols += currCol;
                                }
                            }
                        }

                        EntityInstanceViewTable += QuotePivotColumns(cols);
                        EntityInstanceViewTable = EntityInstanceViewTable.Substring(0, EntityInstanceViewTable.Length - 1);
                        EntityInstanceViewTable += "))";

                        // The ON clause reads RESDATA1, which this block never joins itself.
                        tempSQL += " JOIN " + EntityInstanceViewTable + " EIV ON RESDATA1.RESOURCE_ID = EIV.INSTANCEID ";
                    }
                    else if (currentSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN RESOURCE_DATA RESDATA1 ON RESDATA1.RESOURCE_ID = EIV.INSTANCEID ";
                }
            }
            else if (tablesList.LastIndexOf("ResourceData") != -1)
            {
                // Resource data is linked to jobs through the job creator.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    // With ResourceData as the main table, jobs are linked through JB.CREATOR_ID
                    // and activities through ACT.COMPLETED_WORKER_ID, whatever PrimaryResource
                    // says. Only those two get joins in this branch.
                    if (currentSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN RESOURCE_DATA RESDATA1 ON RESDATA1.RESOURCE_ID = JB.CREATOR_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON RESDATA1.RESOURCE_ID = JB.CREATOR_ID ";
                }

                // If RESOURCE_DATA is absent from both texts, it is joined onto ACT's completing
                // worker. Otherwise ACT is joined onto RESDATA1 when currentSQL lacks
                // PI_JOB_ACTIVITY.
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM RESOURCE_DATA ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN RESOURCE_DATA ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN RESOURCE_DATA RESDATA1 ON RESDATA1.RESOURCE_ID = ACT.COMPLETED_WORKER_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON RESDATA1.RESOURCE_ID = ACT.COMPLETED_WORKER_ID ";
                }
            }
            else if (tablesList.LastIndexOf("Checklists") != -1)
            {
                // Checklists are linked to jobs through their job id.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    // With Checklists as the main table, CLV.JOBID is matched to JOB_ID for jobs,
                    // activities, milestones, JOB_DATA_2 and metadata. Only those tables get joins
                    // here.
                    if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON JB.JOB_ID = CLV.JOBID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON CLV.JOBID = JB.JOB_ID ";
                }

                // If the view is absent from both texts, CLV is joined onto ACT. Otherwise ACT is
                // joined onto CLV when currentSQL lacks PI_JOB_ACTIVITY.
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON ACT.JOB_ID = CLV.JOBID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON CLV.JOBID = ACT.JOB_ID ";
                }

                // Milestones are linked on MI.JOB_ID with the same two-way rule.
                if (tmpTablesList.LastIndexOf("Milestone") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON MI.JOB_ID = CLV.JOBID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON CLV.JOBID = MI.JOB_ID ";
                }

                // JOB_DATA_2 is linked on JBDATA2.JOB_ID in the same way.
                if (tmpTablesList.LastIndexOf("JobData2") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON JBDATA2.JOB_ID = CLV.JOBID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON CLV.JOBID = JBDATA2.JOB_ID ";
                }

                // Metadata rows are linked on MD.JOB_ID. If the view is absent from both texts,
                // CLV is joined onto MD, so MD must already be present.
                if (tmpTablesList.LastIndexOf("Metadata") != -1 || tmpTablesList.LastIndexOf("Metadata") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON MD.JOB_ID = CLV.JOBID ";
                    else if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON CLV.JOBID = MD.JOB_ID";
                }
            }
            else if (tablesList.LastIndexOf("Metadata") != -1)
            {
                // Work queue definition values are linked to jobs through their job id.
                if (tmpTablesList.LastIndexOf("Job") != -1)
                {
                    // With Metadata as the main table, MD.JOB_ID links to every other table. This
                    // branch handles Job, Activity, Milestone, JobData1, JobData2 and Checklists.
                    // Several clauses here end without a space, which the leading space of the
                    // next clause makes up for.
                    if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON MD.JOB_ID = JB.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB JB ON MD.JOB_ID = JB.JOB_ID";
                }

                // The tempSQL test looks for "JOIN PI_WORK_QUEUE_DEFINITION_VALUES " with a space.
                // The clause the job block appends contains that text, because " MD ON" follows
                // the table name.
                if (tmpTablesList.LastIndexOf("Activity") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON MD.JOB_ID = ACT.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_ACTIVITY ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_ACTIVITY ACT ON MD.JOB_ID = ACT.JOB_ID";
                }

                // Milestones are linked on MI.JOB_ID. If MD is absent from both texts, it is
                // joined onto MI, which must then be present.
                if (tmpTablesList.LastIndexOf("Milestone") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON MD.JOB_ID = MI.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_JOB_MILESTONE ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_JOB_MILESTONE MI ON MD.JOB_ID = MI.JOB_ID";
                }

                // JOB_DATA_1 is linked on JBDATA1.JOB_ID with the same two-way rule.
                if (tmpTablesList.LastIndexOf("JobData1") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON MD.JOB_ID = JBDATA1.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_1 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_1 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_1 JBDATA1 ON MD.JOB_ID = JBDATA1.JOB_ID";
                }

                // JOB_DATA_2 is linked on JBDATA2.JOB_ID in the same way.
                if (tmpTablesList.LastIndexOf("JobData2") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON MD.JOB_ID = JBDATA2.JOB_ID ";
                    else if (currentSQL.LastIndexOf("FROM JOB_DATA_2 ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN JOB_DATA_2 ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN JOB_DATA_2 JBDATA2 ON MD.JOB_ID = JBDATA2.JOB_ID";
                }

                // The checklist view is linked through CLV.JOBID, the last table this branch can
                // join.
                if (tmpTablesList.LastIndexOf("Checklists") != -1)
                {
                    if (currentSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && currentSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("FROM PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1
                        && tempSQL.LastIndexOf("JOIN PI_WORK_QUEUE_DEFINITION_VALUES ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_WORK_QUEUE_DEFINITION_VALUES MD ON MD.JOB_ID = CLV.JOBID ";
                    else if (currentSQL.LastIndexOf("FROM PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1
                             && currentSQL.LastIndexOf("JOIN PI_CHECKLIST_INSTANCE_VIEW ", StringComparison.Ordinal) == -1)
                        tempSQL += " JOIN PI_CHECKLIST_INSTANCE_VIEW CLV ON MD.JOB_ID = CLV.JOBID";
                }
            }

            // Returns only the new join clauses, each starting with a space, for the caller to
            // append to currentSQL. The result is empty when nothing needs joining or no branch
            // matches.
            return tempSQL;
        }

        /// <summary>
        /// Quotes each name in a comma-separated list of pivot columns. The result ends with a
        /// comma whenever the input has at least one name.
        /// </summary>
        private static string QuotePivotColumns(string cols)
        {
            // An empty or null list is returned as it is, with no trailing comma added.
            if (string.IsNullOrEmpty(cols))
                return cols;

            // Splits on commas and wraps each column name in square brackets, doubling any "]"
            // inside it so the name cannot close the bracket early. Empty entries are dropped, so
            // the trailing comma that every "fld_<ID>," piece carries adds no empty column.
            var quoted = cols.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => "[" + c.Replace("]", "]]") + "]");
            // Puts back one trailing comma so the caller can strip exactly one character, the same
            // as for the unquoted list. For example, "fld_7,fld_9," becomes "[fld_7],[fld_9],".
            return string.Join(",", quoted) + ",";
        }
    }
}
