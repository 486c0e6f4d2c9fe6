/*
 * Builds fragments of SQL WHERE clauses for work-queue queries, both over live tables (JOB,
 * CASE_INSTANCE, LIVE_ACTIVITY, JOB_HISTORY) and over their FINISHED_ archive twins. Each method
 * returns its text and adds every named parameter that text references to the caller's parameter
 * collection, so the fragments and that collection must be run together. Many methods share a ref
 * flag, skipAndStatement: when it is true the next condition is written without a leading AND and
 * the flag is cleared, so the first condition after WHERE is well formed and later ones are joined
 * with AND. The resource filters open the clause with WHERE and set or leave that flag for the
 * fragments that follow. Instance fields such as isCase, isCaseReference, resourceSkill,
 * securityUsage and activityTypeFilters decide which text is produced.
 */
using System;
using System.Linq;
using System.Text;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using System.Data;
using System.ServiceModel;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    public partial class WorkQueueSqlGenerator
    {
        #region Private Methods
        /// <summary>
        /// Returns an empty string when the filter or its Case is null. Otherwise the isCase and
        /// isCaseReference fields pick how a case reference is matched, and a CaseId condition is
        /// added last whenever CaseId is non-empty. If neither field is set, only that CaseId
        /// condition can appear. The wildcard step overwrites Case.CaseReference on the caller's
        /// filter object, so the caller sees the formatted value after this call.
        /// </summary>
        private string GetWhereClauseForCaseFilter(JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            StringBuilder caseFilter = new StringBuilder();

            if (activityFilter != null && activityFilter.Case != null)
            {
                bool useWildCard = false;
                bool isEscapeRequired = false;

                // Only a non-blank reference is checked for wildcards. Finding * or ? switches
                // matching from = to LIKE, and FormatSqlValueForWildcards returns the value used
                // as the LIKE pattern while reporting through isEscapeRequired whether an ESCAPE
                // '~' clause must follow it.
                if (!(string.IsNullOrWhiteSpace(activityFilter.Case.CaseReference)))
                {
                    if (activityFilter.Case.CaseReference.Contains("*") || activityFilter.Case.CaseReference.Contains("?"))
                    {
                        useWildCard = true;
                        activityFilter.Case.CaseReference = CommonSqlGenerator.FormatSqlValueForWildcards(activityFilter.Case.CaseReference, ref isEscapeRequired);
                    }
                }

                // In case mode both the reference and CaseId are bound, and the job is tied to the
                // case through JOB.ASSOCIATED_CASE_ID.
                if (this.isCase)
                {
                    DatabaseParameterInfo caseRefParam = new DatabaseParameterInfo();
                    caseRefParam.ParameterName = "@CaseReferenceFilter";
                    caseRefParam.ParameterType = DbType.String;
                    caseRefParam.ParameterValue = activityFilter.Case.CaseReference;
                    parameters.Add(caseRefParam);

                    DatabaseParameterInfo caseIdParam = new DatabaseParameterInfo();
                    caseIdParam.ParameterName = "@CaseIdFilter";
                    caseIdParam.ParameterType = DbType.Binary;
                    caseIdParam.ParameterValue = activityFilter.Case.CaseId;
                    parameters.Add(caseIdParam);

                    // Unless CaseTasksOnly is set, jobs whose TYPE is 0 are excluded. When this is
                    // the first condition it takes the unprefixed form and clears the flag, so the
                    // reference condition after it gets its AND.
                    if (!activityFilter.CaseTasksOnly)
                    {
                        if (skipAndStatement)
                        {
                            caseFilter.Append(" JOB.TYPE <> 0 ");
                            skipAndStatement = false;
                        }
                        else
                        {
                            caseFilter.Append(" AND JOB.TYPE <> 0 ");
                        }
                    }

                    // The LIKE form compares the right-trimmed stored reference against the
                    // pattern. The exact form compares the column as stored.
                    if (useWildCard)
                    {
                        if (skipAndStatement)
                        {
                            caseFilter.Append(" RTRIM(CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ");
                            skipAndStatement = false;
                        }
                        else
                        {
                            caseFilter.Append(" AND RTRIM(CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ");
                        }

                        // ESCAPE must directly follow the LIKE pattern, so it is appended before
                        // the next AND. The preceding fragment ends in a space, so no separator is
                        // needed.
                        if (isEscapeRequired)
                        {
                            caseFilter.Append("ESCAPE '~' ");
                        }

                        // This AND has no leading space because both the LIKE fragment and the
                        // ESCAPE fragment end with one.
                        caseFilter.Append("AND JOB.ASSOCIATED_CASE_ID = @CaseIdFilter ");
                    }
                    else
                    {
                        if (skipAndStatement)
                        {
                            caseFilter.Append(string.Format(CultureInfo.InvariantCulture, " CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter AND JOB.ASSOCIATED_CASE_ID = @CaseIdFilter "));
                            skipAndStatement = false;
                        }
                        else
                        {
                            caseFilter.Append(string.Format(CultureInfo.InvariantCulture, " AND CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter AND JOB.ASSOCIATED_CASE_ID = @CaseIdFilter "));
                        }
                    }
                }
                else if (this.isCaseReference)
                {
                    // In case-reference mode only the reference is bound, and CASE_INSTANCE is
                    // joined to JOB by JOB_ID instead of by the associated case id.
                    DatabaseParameterInfo caseRefParam = new DatabaseParameterInfo();
                    caseRefParam.ParameterName = "@CaseReferenceFilter";
                    caseRefParam.ParameterType = DbType.String;
                    caseRefParam.ParameterValue = activityFilter.Case.CaseReference;
                    parameters.Add(caseRefParam);

                    if (!activityFilter.CaseTasksOnly)
                    {
                        if (skipAndStatement)
                        {
                            caseFilter.Append(" JOB.TYPE <> 0 ");
                            skipAndStatement = false;
                        }
                        else
                        {
                            caseFilter.Append(" AND JOB.TYPE <> 0 ");
                        }
                    }

                    if (useWildCard)
                    {
                        if (skipAndStatement)
                        {
                            caseFilter.Append(" RTRIM(CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ");
                            skipAndStatement = false;
                        }
                        else
                        {
                            caseFilter.Append(" AND RTRIM(CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ");
                        }

                        if (isEscapeRequired)
                        {
                            caseFilter.Append("ESCAPE '~' ");
                        }

                        // This text ends without a trailing space. The CaseId fragment that may
                        // follow supplies its own leading space.
                        caseFilter.Append("AND CASE_INSTANCE.JOB_ID = JOB.JOB_ID");
                    }
                    else
                    {
                        if (skipAndStatement)
                        {
                            caseFilter.Append(string.Format(CultureInfo.InvariantCulture, " CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter AND CASE_INSTANCE.JOB_ID = JOB.JOB_ID"));
                            skipAndStatement = false;
                        }
                        else
                        {
                            caseFilter.Append(string.Format(CultureInfo.InvariantCulture, " AND CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter AND CASE_INSTANCE.JOB_ID = JOB.JOB_ID"));
                        }
                    }
                }

                // The CaseId is bound a second time, as @CaseJobIdFilter, so CASE_INSTANCE.JOB_ID
                // can be compared with it regardless of which mode ran above. A FaultException
                // whose code name equals the invariant-culture string of this number is swallowed,
                // and the fragment built so far is returned. Any other fault is rethrown.
                try
                {
                    // A null or empty CaseId adds neither the parameter nor the condition.
                    if (!(string.IsNullOrEmpty(activityFilter.Case.CaseId)))
                    {
                        DatabaseParameterInfo caseJobIdParam = new DatabaseParameterInfo();
                        caseJobIdParam.ParameterName = "@CaseJobIdFilter";
                        caseJobIdParam.ParameterType = DbType.Binary;
                        caseJobIdParam.ParameterValue = activityFilter.Case.CaseId;
                        parameters.Add(caseJobIdParam);

                        if (skipAndStatement)
                        {
                            caseFilter.Append(string.Format(CultureInfo.InvariantCulture, " CASE_INSTANCE.JOB_ID = @CaseJobIdFilter"));
                            skipAndStatement = false;
                        }
                        else
                        {
                            caseFilter.Append(string.Format(CultureInfo.InvariantCulture, " AND CASE_INSTANCE.JOB_ID = @CaseJobIdFilter"));
                        }
                    }
                }
                catch (FaultException ex)
                {
                    if (ex.Code.Name != (-2147199983).ToString(CultureInfo.InvariantCulture))
                    {
                        throw;
                    }
                }
            }

            return caseFilter.ToString();
        }

        /// <summary>
        /// Archive counterpart of GetWhereClauseForCaseFilter. It produces the same conditions and
        /// parameter names against FINISHED_JOB and FINISHED_CASE_INSTANCE. It also rewrites
        /// Case.CaseReference in place when wildcards are present. Unlike the live version, its
        /// CaseId step has no fault handling, so any exception there reaches the caller.
        /// </summary>
        private string GetArchivedWhereClauseForCaseFilter(JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            StringBuilder archiveCaseFilter = new StringBuilder();

            if (activityFilter != null && activityFilter.Case != null)
            {
                bool useWildCard = false;
                bool isEscapeRequired = false;

                // Same wildcard detection as the live version. A reference such as AB* is
                // rewritten by FormatSqlValueForWildcards and then matched with LIKE.
                if (!(string.IsNullOrWhiteSpace(activityFilter.Case.CaseReference)))
                {
                    if (activityFilter.Case.CaseReference.Contains("*") || activityFilter.Case.CaseReference.Contains("?"))
                    {
                        useWildCard = true;
                        activityFilter.Case.CaseReference = CommonSqlGenerator.FormatSqlValueForWildcards(activityFilter.Case.CaseReference, ref isEscapeRequired);
                    }
                }

                if (this.isCase)
                {
                    DatabaseParameterInfo caseRefParam = new DatabaseParameterInfo();
                    caseRefParam.ParameterName = "@CaseReferenceFilter";
                    caseRefParam.ParameterType = DbType.String;
                    caseRefParam.ParameterValue = activityFilter.Case.CaseReference;
                    parameters.Add(caseRefParam);

                    DatabaseParameterInfo caseIdParam = new DatabaseParameterInfo();
                    caseIdParam.ParameterName = "@CaseIdFilter";
                    caseIdParam.ParameterType = DbType.Binary;
                    caseIdParam.ParameterValue = activityFilter.Case.CaseId;
                    parameters.Add(caseIdParam);

                    // Unless CaseTasksOnly is set, archived jobs whose TYPE is 0 are excluded,
                    // using the same first-condition handling as the live version.
                    if (!activityFilter.CaseTasksOnly)
                    {
                        if (skipAndStatement)
                        {
                            archiveCaseFilter.Append(" FINISHED_JOB.TYPE <> 0 ");
                            skipAndStatement = false;
                        }
                        else
                        {
                            archiveCaseFilter.Append(" AND FINISHED_JOB.TYPE <> 0 ");
                        }
                    }

                    if (useWildCard)
                    {
                        if (skipAndStatement)
                        {
                            archiveCaseFilter.Append(" RTRIM(FINISHED_CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ");
                            skipAndStatement = false;
                        }
                        else
                        {
                            archiveCaseFilter.Append(" AND RTRIM(FINISHED_CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ");
                        }

                        // The escape clause has to sit right after the LIKE pattern, before the
                        // following AND.
                        if (isEscapeRequired)
                        {
                            archiveCaseFilter.Append("ESCAPE '~' ");
                        }

                        archiveCaseFilter.Append("AND FINISHED_JOB.ASSOCIATED_CASE_ID = @CaseIdFilter ");
                    }
                    else
                    {
                        if (skipAndStatement)
                        {
                            archiveCaseFilter.Append(string.Format(CultureInfo.InvariantCulture, " FINISHED_CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter AND FINISHED_JOB.ASSOCIATED_CASE_ID = @CaseIdFilter "));
                            skipAndStatement = false;
                        }
                        else
                        {
                            archiveCaseFilter.Append(string.Format(CultureInfo.InvariantCulture, " AND FINISHED_CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter AND FINISHED_JOB.ASSOCIATED_CASE_ID = @CaseIdFilter "));
                        }
                    }
                }
                else if (this.isCaseReference)
                {
                    // Case-reference mode for the archive joins FINISHED_CASE_INSTANCE to
                    // FINISHED_JOB by JOB_ID and binds only the reference.
                    DatabaseParameterInfo caseRefParam = new DatabaseParameterInfo();
                    caseRefParam.ParameterName = "@CaseReferenceFilter";
                    caseRefParam.ParameterType = DbType.String;
                    caseRefParam.ParameterValue = activityFilter.Case.CaseReference;
                    parameters.Add(caseRefParam);

                    if (!activityFilter.CaseTasksOnly)
                    {
                        if (skipAndStatement)
                        {
                            archiveCaseFilter.Append(" FINISHED_JOB.TYPE <> 0 ");
                            skipAndStatement = false;
                        }
                        else
                        {
                            archiveCaseFilter.Append(" AND FINISHED_JOB.TYPE <> 0 ");
                        }
                    }

                    if (useWildCard)
                    {
                        if (skipAndStatement)
                        {
                            archiveCaseFilter.Append(" RTRIM(FINISHED_CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ");
                            skipAndStatement = false;
                        }
                        else
                        {
                            archiveCaseFilter.Append(" AND RTRIM(FINISHED_CASE_INSTANCE.CASE_REFERENCE) LIKE @CaseReferenceFilter ");
                        }

                        if (isEscapeRequired)
                        {
                            archiveCaseFilter.Append("ESCAPE '~' ");
                        }

                        // This text ends without a trailing space, and the CaseId fragment below
                        // begins with one.
                        archiveCaseFilter.Append("AND FINISHED_CASE_INSTANCE.JOB_ID = FINISHED_JOB.JOB_ID");
                    }
                    else
                    {
                        if (skipAndStatement)
                        {
                            archiveCaseFilter.Append(string.Format(CultureInfo.InvariantCulture, " FINISHED_CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter AND FINISHED_CASE_INSTANCE.JOB_ID = FINISHED_JOB.JOB_ID"));
                            skipAndStatement = false;
                        }
                        else
                        {
                            archiveCaseFilter.Append(string.Format(CultureInfo.InvariantCulture, " AND FINISHED_CASE_INSTANCE.CASE_REFERENCE = @CaseReferenceFilter AND FINISHED_CASE_INSTANCE.JOB_ID = FINISHED_JOB.JOB_ID"));
                        }
                    }
                }

                // As in the live version, a non-empty CaseId is bound again as @CaseJobIdFilter
                // and compared with the archived case instance's JOB_ID.
                if (!(string.IsNullOrEmpty(activityFilter.Case.CaseId)))
                {
                    DatabaseParameterInfo caseJobIdParam = new DatabaseParameterInfo();
                    caseJobIdParam.ParameterName = "@CaseJobIdFilter";
                    caseJobIdParam.ParameterType = DbType.Binary;
                    caseJobIdParam.ParameterValue = activityFilter.Case.CaseId;
                    parameters.Add(caseJobIdParam);

                    if (skipAndStatement)
                    {
                        archiveCaseFilter.Append(string.Format(CultureInfo.InvariantCulture, " FINISHED_CASE_INSTANCE.JOB_ID = @CaseJobIdFilter"));
                        skipAndStatement = false;
                    }
                    else
                    {
                        archiveCaseFilter.Append(string.Format(CultureInfo.InvariantCulture, " AND FINISHED_CASE_INSTANCE.JOB_ID = @CaseJobIdFilter"));
                    }
                }
            }

            return archiveCaseFilter.ToString();
        }

        private string GenerateWhereClauseForProcess(string processId, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            DatabaseParameterInfo processIdParam = new DatabaseParameterInfo();
            processIdParam.ParameterName = "@ProcessIdFilter";
            processIdParam.ParameterType = DbType.Binary;
            processIdParam.ParameterValue = processId;
            parameters.Add(processIdParam);

            string processIdFilter = string.Empty;

            if (skipAndStatement)
            {
                processIdFilter = string.Format(CultureInfo.InvariantCulture, " JOB.PROCESS_ID = @ProcessIdFilter ");
                skipAndStatement = false;
            }
            else
            {
                processIdFilter = string.Format(CultureInfo.InvariantCulture, " AND JOB.PROCESS_ID = @ProcessIdFilter ");
            }

            return processIdFilter;
        }

        /// <summary>
        /// Archive counterpart of GenerateWhereClauseForProcess. It uses the same parameter name
        /// but compares against FINISHED_JOB.PROCESS_ID.
        /// </summary>
        private string GenerateArchivedWhereClauseForProcess(string processId, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            DatabaseParameterInfo processIdParam = new DatabaseParameterInfo();
            processIdParam.ParameterName = "@ProcessIdFilter";
            processIdParam.ParameterType = DbType.Binary;
            processIdParam.ParameterValue = processId;
            parameters.Add(processIdParam);

            string processIdFilter = string.Empty;

            if (skipAndStatement)
            {
                processIdFilter = string.Format(CultureInfo.InvariantCulture, " FINISHED_JOB.PROCESS_ID = @ProcessIdFilter ");
                skipAndStatement = false;
            }
            else
            {
                processIdFilter = string.Format(CultureInfo.InvariantCulture, " AND FINISHED_JOB.PROCESS_ID = @ProcessIdFilter ");
            }

            return processIdFilter;
        }

        /// <summary>
        /// Matches only jobs that carry the given suspend reason and are currently in the Suspended
        /// status. The status is bound as an Int16 cast of JobStatus.Suspended, so a reason left on
        /// a job in any other status does not match. The parentheses keep both tests together as
        /// one condition.
        /// </summary>
        private string GenerateWhereClauseForSuspendReason(string suspendReason, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            DatabaseParameterInfo suspendReasonParam = new DatabaseParameterInfo();
            suspendReasonParam.ParameterName = "@SuspendReason";
            suspendReasonParam.ParameterType = DbType.String;
            suspendReasonParam.ParameterValue = suspendReason;
            parameters.Add(suspendReasonParam);

            DatabaseParameterInfo jobStatusParam = new DatabaseParameterInfo();
            jobStatusParam.ParameterName = "@SuspendedJobStatus";
            jobStatusParam.ParameterType = DbType.Int16;
            jobStatusParam.ParameterValue = (short)JobStatus.Suspended;
            parameters.Add(jobStatusParam);

            string suspendFilter = string.Empty;

            if (skipAndStatement)
            {
                suspendFilter = string.Format(CultureInfo.InvariantCulture, " (JOB.SUSPEND_REASON = @SuspendReason AND JOB.JOB_STATUS = @SuspendedJobStatus) ");
                skipAndStatement = false;
            }
            else
            {
                suspendFilter = string.Format(CultureInfo.InvariantCulture, " AND (JOB.SUSPEND_REASON = @SuspendReason AND JOB.JOB_STATUS = @SuspendedJobStatus) ");
            }

            return suspendFilter;
        }

        /// <summary>
        /// Returns a JOB.TYPE = 1 condition with no parameters, following the same first-condition
        /// rule as the other fragments.
        /// </summary>
        private string GenerateWhereClauseCaseWorkQueue(ref bool skipAndStatement)
        {
            string caseFilter = string.Empty;

            if (skipAndStatement)
            {
                caseFilter = string.Format(CultureInfo.InvariantCulture, " JOB.TYPE = 1 ");
                skipAndStatement = false;
            }
            else
            {
                caseFilter = string.Format(CultureInfo.InvariantCulture, " AND JOB.TYPE = 1 ");
            }
            return caseFilter;
        }

        /// <summary>
        /// Archive counterpart that applies the TYPE = 1 test to FINISHED_JOB.
        /// </summary>
        private string GenerateArchivedWhereClauseCaseWorkQueue(ref bool skipAndStatement)
        {
            string caseFilter = string.Empty;

            if (skipAndStatement)
            {
                caseFilter = string.Format(CultureInfo.InvariantCulture, " FINISHED_JOB.TYPE = 1 ");
                skipAndStatement = false;
            }
            else
            {
                caseFilter = string.Format(CultureInfo.InvariantCulture, " AND FINISHED_JOB.TYPE = 1 ");
            }

            return caseFilter;
        }

        /// <summary>
        /// Expects a non-null filter and returns an empty string unless UseJobRagStatus is set. The
        /// result always starts with AND, so it must follow an existing condition, and it does not
        /// read or change skipAndStatement. Completed work joins the job history table, live or
        /// archived according to isArchive. Other work joins LIVE_ACTIVITY to JOB, even when
        /// isArchive is true. The status condition comes from slaSqlGenerator. Example: with
        /// CompletedWork false the result is " AND LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID AND ("
        /// followed by the status text and ")". No parameters are added.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private string GetJobRagFilter(JobActivityFilter activityFilter, bool isArchive, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder ragFilter = new StringBuilder();

            if (activityFilter.UseJobRagStatus)
            {
                if (activityFilter.CompletedWork)
                {
                    if (isArchive)
                    {
                        ragFilter.Append(" AND FINISHED_JOB_HISTORY.JOB_ID = FINISHED_JOB.JOB_ID AND (");
                        ragFilter.Append(this.slaSqlGenerator.GenerateWhereClauseForSLAStatus("FINISHED_JOB", (short)activityFilter.JobRagStatus));
                    }
                    else
                    {
                        ragFilter.Append(" AND JOB_HISTORY.JOB_ID = JOB.JOB_ID AND (");
                        ragFilter.Append(this.slaSqlGenerator.GenerateWhereClauseForSLAStatus("JOB", (short)activityFilter.JobRagStatus));
                    }
                }
                else
                {
                    ragFilter.Append(" AND LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID AND (");
                    ragFilter.Append(this.slaSqlGenerator.GenerateWhereClauseForSLAStatus("JOB", (short)activityFilter.JobRagStatus));
                }

                // Closes the parenthesis opened in whichever branch ran.
                ragFilter.Append(")");
            }

            return ragFilter.ToString();
        }

        /// <summary>
        /// When useActivityRAGStatus is set, returns " AND LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID AND (
        /// " followed by the SLA condition for LIVE_ACTIVITY and a closing parenthesis. Otherwise
        /// it returns an empty string. Like the job RAG filter, it starts with AND and adds no
        /// parameters.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private string GetActivityRagFilter(bool useActivityRAGStatus, SlaStatusMode activityRAGStatus, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder ragFilter = new StringBuilder();

            if (useActivityRAGStatus)
            {
                if (string.IsNullOrEmpty(ragFilter.ToString()))
                {
                    ragFilter.Append(" AND LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID AND ( ");
                }
                else
                {
                    ragFilter.Append(" AND ( ");
                }

                ragFilter.Append(this.slaSqlGenerator.GenerateWhereClauseForSLAStatus("LIVE_ACTIVITY", (short)activityRAGStatus));

                ragFilter.Append(")");
            }

            return ragFilter.ToString();
        }

        private string GetJobStateFilter(JobActivityFilter activityFilter, bool isArchive, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder stateFilter = new StringBuilder();
            if (activityFilter.UseJobState)
            {
                string jobObject = "JOB";
                if (activityFilter.CompletedWork)
                {
                    if (isArchive)
                    {
                        jobObject = "FINISHED_JOB";
                        stateFilter.Append(" AND FINISHED_JOB_HISTORY.JOB_ID = FINISHED_JOB.JOB_ID ");
                    }
                    else
                    {
                        stateFilter.Append(" AND JOB_HISTORY.JOB_ID = JOB.JOB_ID ");
                    }
                }
                else
                {
                    stateFilter.Append(" AND LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID ");
                }

                DatabaseParameterInfo jobStateParam = new DatabaseParameterInfo();
                jobStateParam.ParameterName = "@JobStateFilter";
                jobStateParam.ParameterType = DbType.String;
                jobStateParam.ParameterValue = activityFilter.JobState;
                parameters.Add(jobStateParam);

                // jobObject is one of two fixed table names, and the state value itself reaches
                // the SQL only as a parameter.
                stateFilter.Append(" AND " + jobObject + ".STATE = @JobStateFilter ");
            }

            return stateFilter.ToString();
        }

        /// <summary>
        /// Opens the WHERE clause for live activities. For MyPasses it writes a bare WHERE, so what
        /// follows must not start with AND, which is why the WithoutAnd embedded-job variant is
        /// used there. For any other filter, including a null one, it first joins LIVE_ACTIVITY to
        /// LIVE_ACTIVITY_RESOURCE on the job, node, sub-node and embedded process count.
        /// </summary>
        private string GetResourceFilter(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters)
        {
            StringBuilder viewFilter = new StringBuilder();

            if (activityFilter != null && activityFilter.AssignedResourceFilter == DynamicResourceFilterType.MyPasses)
            {
                viewFilter.Append(" WHERE ");
            }
            else
            {
                viewFilter.Append(@" WHERE  LIVE_ACTIVITY.EMBEDDED_PROCESS_COUNT = LIVE_ACTIVITY_RESOURCE.EMBEDDED_PROCESS_COUNT AND
                                        LIVE_ACTIVITY.NODE_ID = LIVE_ACTIVITY_RESOURCE.NODE_ID AND
                                        LIVE_ACTIVITY.JOB_ID = LIVE_ACTIVITY_RESOURCE.JOB_ID  AND LIVE_ACTIVITY.SUB_NODE_ID = LIVE_ACTIVITY_RESOURCE.SUB_NODE_ID ");
            }

            // With UseResourceId set, the resource named by the filter is looked up. If it is a
            // user, the summary of the resource argument is used instead, and any other resource
            // type keeps its own summary. The chosen resource's name is written back to the
            // filter's UsersResourceName, and the skill and status conditions are built for it. A
            // failed lookup adds no resource condition.
            if (activityFilter != null && activityFilter.UseResourceId)
            {
                if (activityFilter.AssignedResourceFilter == DynamicResourceFilterType.MyPasses)
                {
                    viewFilter.Append(this.GetEmbeddedJobFilterWithoutAnd(activityFilter.GetEmbeddedJobs));
                }
                else
                {
                    viewFilter.Append(this.GetEmbeddedJobFilter(activityFilter.GetEmbeddedJobs));
                }

                if (activityFilter.ResourceId != null && !string.IsNullOrEmpty(activityFilter.ResourceId.Id))
                {
                    ResourceSummary user = this.resourceRepository.GetResourceSummary(activityFilter.ResourceId);

                    if (user != null)
                    {
                        if (user.Identity.ResourceType == ResourceType.User)
                        {
                            user = this.resourceRepository.GetResourceSummary(resource);
                        }

                        activityFilter.UsersResourceName = user.Identity.Name;
                        viewFilter.Append(this.GetStatusFilter(activityFilter, user, ref parameters));
                    }
                }
            }
            else
            {
                // Without a resource id, the activity's assigned resource is joined to
                // AW_RESOURCE, except for MyPasses. The embedded-job condition is appended only
                // when the filter is non-null, and activityTypeFilters is appended on this path in
                // every case.
                if (activityFilter != null && activityFilter.AssignedResourceFilter != DynamicResourceFilterType.MyPasses)
                {
                    viewFilter.Append(" \tAND LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID ");
                }

                if (activityFilter != null)
                {
                    if (activityFilter.AssignedResourceFilter == DynamicResourceFilterType.MyPasses)
                    {
                        viewFilter.Append(this.GetEmbeddedJobFilterWithoutAnd(activityFilter.GetEmbeddedJobs));
                    }
                    else
                    {
                        viewFilter.Append(this.GetEmbeddedJobFilter(activityFilter.GetEmbeddedJobs));
                    }
                }

                viewFilter.Append(activityTypeFilters);
            }

            return viewFilter.ToString();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need to remove dataFormat")]
        private string GetCompletedResourceFilter(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            StringBuilder viewFilter = new StringBuilder();
            viewFilter.Append(@" WHERE ");

            if (activityFilter != null && activityFilter.UseResourceId)
            {
                if (activityFilter.ResourceId != null && !string.IsNullOrEmpty(activityFilter.ResourceId.Id))
                {
                    ResourceSummary user = this.resourceRepository.GetResourceSummary(activityFilter.ResourceId);

                    if (user != null)
                    {
                        activityFilter.UsersResourceName = user.Identity.Name;

                        DatabaseParameterInfo historyResourceParam = new DatabaseParameterInfo();
                        historyResourceParam.ParameterName = "@HistoryResourceIdFilter";
                        historyResourceParam.ParameterType = DbType.Binary;
                        historyResourceParam.ParameterValue = user.Identity.Id;
                        parameters.Add(historyResourceParam);

                        viewFilter.Append(" \tJOB_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND (JOB_HISTORY.RESOURCE_ID IN (@HistoryResourceIdFilter))");
                    }
                }

                // An exact comparison with the opening text detects that no condition was
                // appended, either because no resource id was given or because the lookup returned
                // null.
                if (viewFilter.ToString() == " WHERE ")
                {
                    skipAndStatement = true;
                }
            }
            else
            {
                // Without a resource id, the history row is joined to AW_RESOURCE unless the
                // filter is MyPasses. A null filter also skips this join and falls through to the
                // empty-clause handling.
                if (activityFilter != null && activityFilter.AssignedResourceFilter != DynamicResourceFilterType.MyPasses)
                {
                    viewFilter.Append(" \tJOB_HISTORY.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID ");
                }

                if (viewFilter.ToString() == " WHERE ")
                {
                    // Replace removes every occurrence of the uppercase text AND in
                    // activityTypeFilters. For example, " AND X = 1" becomes "  X = 1", which can
                    // follow WHERE directly.
                    string filter = this.activityTypeFilters.Replace("AND", string.Empty);
                    viewFilter.Append(filter);
                    skipAndStatement = true;
                }
                else
                {
                    viewFilter.Append(activityTypeFilters);
                }
            }

            return viewFilter.ToString();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need to remove dataFormat")]
        private string GetArchivedResourceFilter(ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters, ref bool skipAndStatement)
        {
            skipAndStatement = true;
            StringBuilder viewFilter = new StringBuilder();
            viewFilter.Append(@" WHERE ");

            if (activityFilter != null && activityFilter.UseResourceId)
            {
                if (activityFilter.ResourceId != null && !string.IsNullOrEmpty(activityFilter.ResourceId.Id))
                {
                    ResourceSummary user = this.resourceRepository.GetResourceSummary(activityFilter.ResourceId);

                    if (user != null)
                    {
                        activityFilter.UsersResourceName = user.Identity.Name;

                        DatabaseParameterInfo archivedResourceParam = new DatabaseParameterInfo();
                        archivedResourceParam.ParameterName = "@ArchivedHistoryResourceIdFilter";
                        archivedResourceParam.ParameterType = DbType.Binary;
                        archivedResourceParam.ParameterValue = user.Identity.Id;
                        parameters.Add(archivedResourceParam);

                        viewFilter.Append("  FINISHED_JOB_HISTORY.RESOURCE_ID = @ArchivedHistoryResourceIdFilter");
                        skipAndStatement = false;
                    }
                }
            }

            return viewFilter.ToString();
        }

        /// <summary>
        /// Returns the LIVE_ACTIVITY-to-JOB join with a leading AND when embedded jobs are
        /// requested, otherwise an empty string.
        /// </summary>
        private string GetEmbeddedJobFilter(bool needEmbeddedJobs)
        {
            string embeddedFilter = string.Empty;

            if (needEmbeddedJobs)
            {
                embeddedFilter = "AND LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID ";
            }

            return embeddedFilter;
        }

        /// <summary>
        /// Same join without the leading AND, for use directly after a bare WHERE.
        /// </summary>
        private string GetEmbeddedJobFilterWithoutAnd(bool needEmbeddedJobs)
        {
            string embeddedFilter = string.Empty;

            if (needEmbeddedJobs)
            {
                embeddedFilter = " LIVE_ACTIVITY.JOB_ID = JOB.JOB_ID ";
            }

            return embeddedFilter;
        }

        /// <summary>
        /// Passes the request to the skill dispatcher and returns its text unchanged, together with
        /// any parameters that path adds.
        /// </summary>
        private string GetStatusFilter(JobActivityFilter activityFilter, ResourceSummary resourceSummary, ref DatabaseParameterInfoCollection databaseParameterInfos)
        {
            StringBuilder statusFilter = new StringBuilder();

            statusFilter.Append(this.GetSkillFilterWithAndWithoutStatus(activityFilter, resourceSummary, ref databaseParameterInfos));

            return statusFilter.ToString();
        }

        /// <summary>
        /// Chooses the skill condition from the resourceSkill field. ProcessLevel uses per-process
        /// skill levels, and NotUsed uses the security-aware or plain variant according to
        /// securityUsage. Every other SkillUsage value falls to the server-level variant.
        /// </summary>
        private string GetSkillFilterWithAndWithoutStatus(JobActivityFilter activityFilter, ResourceSummary resourceSummary, ref DatabaseParameterInfoCollection databaseParameterInfos)
        {
            StringBuilder skillFilter = new StringBuilder();

            if (this.resourceSkill == SkillUsage.ProcessLevel)
            {
                skillFilter.Append(this.GetProcessSkillWithAndWithoutStatus(activityFilter, resourceSummary, ref databaseParameterInfos));
            }
            else if (this.resourceSkill == SkillUsage.NotUsed)
            {
                if (this.securityUsage)
                {
                    skillFilter.Append(this.GetNotUsedSecuritySkillWithAndWithoutStatus(activityFilter, resourceSummary, ref databaseParameterInfos));
                }
                else
                {
                    skillFilter.Append(this.GetNotUsedSkillWithAndWithoutStatus(activityFilter, ref databaseParameterInfos));
                }
            }
            else
            {
                skillFilter.Append(this.GetServerSkillWithStatus(activityFilter, resourceSummary, ref databaseParameterInfos));
            }

            return skillFilter.ToString();
        }

        /// <summary>
        /// Starts with the join from assigned resource to AW_RESOURCE, ending in AND. Whatever
        /// GetActivityStatus returns is placed between that AND and the parenthesised skill
        /// condition that follows.
        /// </summary>
        private string GetProcessSkillWithAndWithoutStatus(JobActivityFilter activityFilter, ResourceSummary resourceSummary, ref DatabaseParameterInfoCollection databaseParameterInfos)
        {
            StringBuilder processSkillFilter = new StringBuilder();
            processSkillFilter.Append(" AND LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID AND ");
            processSkillFilter.Append(this.GetActivityStatus());
            processSkillFilter.Append(this.GetProcessSkill(activityFilter, resourceSummary, ref databaseParameterInfos));
            return processSkillFilter.ToString();
        }

        /// <summary>
        /// Expects a non-null filter and resource summary. The result keeps an activity only if its
        /// resource matches the dynamic resource list, the activity's skill is at least the
        /// resource's level for the activity's data process, its security is at least the
        /// resource's level, and its resource status is not the inactive value. Outside a combined
        /// work queue, the activity must also be assigned to that same resource.
        /// activityTypeFilters is appended after the closing parentheses, so it stands outside this
        /// grouped condition.
        /// </summary>
        private string GetProcessSkill(JobActivityFilter activityFilter, ResourceSummary resourceSummary, ref DatabaseParameterInfoCollection databaseParameterInfos)
        {
            StringBuilder skillFilter = new StringBuilder();

            if (!activityFilter.UseCombinedWorkQueue)
            {
                skillFilter.Append(@"((LIVE_ACTIVITY_RESOURCE.ASSIGNED_RESOURCE_ID = LIVE_ACTIVITY_RESOURCE.RESOURCE_ID AND LIVE_ACTIVITY_RESOURCE.RESOURCE_ID");
            }
            else
            {
                skillFilter.Append(@"((LIVE_ACTIVITY_RESOURCE.RESOURCE_ID");
            }

            // The dynamic IN text is appended with no separating space, so it must supply its own
            // leading spacing. It receives the parameter collection for any values it binds.
            skillFilter.Append(this.resources.GetDynamicResourceInClause(ref databaseParameterInfos));

            skillFilter.Append(@" AND (LIVE_ACTIVITY.SKILL >= RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL) AND 
                                (RES_PROCESS_SKILL_LEVEL.PROCESS_ID = LIVE_ACTIVITY.DATA_PROCESS_ID ) AND 
                                (RES_PROCESS_SKILL_LEVEL.RESOURCE_ID IN ");

            // A loan resource's id replaces the user's id in the skill-level lookup, while the
            // security threshold below still comes from the user's summary. Both ids are written
            // into the SQL as literals by FormatGuid rather than bound as parameters.
            if (activityFilter.UseLoanResource)
            {
                skillFilter.Append("(");
                skillFilter.Append(this.mainDatabaseAccessor.FormatGuid(activityFilter.LoanResource.Id));
                skillFilter.Append(")");
            }
            else
            {
                skillFilter.Append("(");
                skillFilter.Append(this.mainDatabaseAccessor.FormatGuid(resourceSummary.Identity.Id));
                skillFilter.Append(")");
            }

            // This parenthesis closes the IN group opened above, and the final two close the pair
            // opened at the start. The security level and the inactive status are appended as
            // literal text.
            skillFilter.Append(" ) AND LIVE_ACTIVITY.SECURITY >= ");
            skillFilter.Append(resourceSummary.SecurityLevel);
            skillFilter.Append(" AND LIVE_ACTIVITY_RESOURCE.STATUS <> ");
            skillFilter.Append(this.inactiveResource);
            skillFilter.Append("))");
            skillFilter.Append(activityTypeFilters);

            return skillFilter.ToString();
        }
        #endregion
    }
}
