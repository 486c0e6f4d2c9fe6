/*
 * Builds SQL text for work-queue, live, completed and archived activity queries, and the
 * activity-type filter fragments those queries use. Most public Generate methods validate their
 * inputs, ask a construct helper for the base statement, then append case, job-id, simulation,
 * due-date and ordering clauses by string concatenation. Per-job values are bound as named entries
 * added to the caller's DatabaseParameterInfoCollection, while enum codes and security levels are
 * written straight into the text. Fields carry state between steps: status lists and resource sets
 * are filled at the start of a call and read by later clause builders, and the summary generator
 * stored by a summary method is what GetCountForAutomatics reads afterwards.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
	/// <summary>
	/// Sql Generator for Activities
	/// </summary>
	public partial class WorkQueueSqlGenerator
	{
		/// <summary>
		/// Filled by the field initializer through RepositoryFactory before the constructor body
		/// runs; the overview query uses it to look up the authenticated resource's summary.
		/// </summary>
		private Core.Model.Interfaces.Repository.IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
		/// <summary>
		/// Kept for formatting the GUID literal in the archived case clause; the constructor also
		/// hands it to the ResourceSqlGenerator.
		/// </summary>
		private DatabaseAccessor mainDatabaseAccessor;
		private ResourceSqlGenerator resourceSqlGenerator;
		private ActivitySqlGenerator activitySqlGenerator;
		private WorkQueueDefinitionSqlGenerator workQueueDefinitionSqlGenerator;
		private SLASqlGenerator slaSqlGenerator;
		private ScoreFilterSqlGenerator scoreFilterSqlGenerator;
		/// <summary>
		/// Set by each of the three summary methods from their argument and read by
		/// GetCountForAutomatics, so that method needs a summary method to have run first on this
		/// instance or this field is still null.
		/// </summary>
		private ActivitiesSummarySqlGenerator mainActivitySummarySqlGenerator;

		/// <summary>
		/// GenerateGetWorkQueueSql and GenerateGetWorkQueueOverviewSql rewrite these at their
		/// start, before any clause is built, so their values belong to the most recent such call
		/// on this instance.
		/// </summary>
		private string activeJobStatus;
		private string activityStatuses;
		private string inactiveResource;
		/// <summary>
		/// Set in GenerateGetWorkQueueOverviewSql from the filter's UseSkillUsage flag, before the
		/// clause builders run.
		/// </summary>
		private SkillUsage resourceSkill;
		private bool securityUsage;
		/// <summary>
		/// Holds the resource set from GetResources; its Resources text is spliced into the
		/// simulation IN test, so it must be filled before that clause is written.
		/// </summary>
		private SqlGeneratorResources resources;
		private string activityTypeFilters;
		private bool useActivityStatus;
		private bool isCaseReference;
		private bool isCase;
		private bool isWorkTypeFieldSpecifiedInSorting;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="databaseAccessor">databaseAccessor</param>
		public WorkQueueSqlGenerator( DatabaseAccessor databaseAccessor )
		{
			// Each helper generator is created once per instance and reused across calls; only the
			// resource generator is given the accessor.
			mainDatabaseAccessor = databaseAccessor;
			resourceSqlGenerator = new ResourceSqlGenerator( databaseAccessor );
			workQueueDefinitionSqlGenerator = new WorkQueueDefinitionSqlGenerator();
			activitySqlGenerator = new ActivitySqlGenerator();
			slaSqlGenerator = new SLASqlGenerator();
			scoreFilterSqlGenerator = new ScoreFilterSqlGenerator();
		}

		/// <summary>
		/// GenerateGetWorkQueueSql
		/// </summary>
		/// <param name="resource">Resource</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="parameters">Parameters</param>
		/// <returns>SQL Statement</returns>
		[SuppressMessage( "Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", Justification = "Needed" )]
		[SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required" )]
		public string GenerateGetWorkQueueSql( ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters )
		{
			// The filter is validated as well because its sort options, end date and count flag
			// are read directly below.
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );

			// A bracketed comma list of the Enabled, Loan and Disabled status codes cast to short,
			// in a form that can follow an SQL IN; the invariant culture keeps the digits free of
			// local formatting. The active job status below is a one-item list in the same form.
			activityStatuses = string.Format( CultureInfo.InvariantCulture, "({0} , {1} , {2})", ( short ) ResourceStatus.Enabled, ( short ) ResourceStatus.Loan, ( short ) ResourceStatus.Disabled );
			activeJobStatus = string.Format( CultureInfo.InvariantCulture, "({0})", ( short ) JobStatus.Active );

			StringBuilder sql = new StringBuilder();
			// Changes the caller's filter: skill usage is forced on for every work-queue query,
			// and it is set before the generic text is built so that text sees it.
			activityFilter.UseSkillUsage = true;
			sql.Append( GenerateWorkQueueGenericSql( resource, activityFilter, ref parameters ) );

			// isStdField stays true unless server-wide custom sorting is on and the filter has at
			// least one sort option; isCustomField is then set only when the first option names an
			// activity field whose type is not None. Example: custom sorting on with a first
			// option of FieldType None gives isStdField false and isCustomField false, so the page
			// clause is told not to use standard ordering and no custom ORDER BY is appended.
			bool isStdField = true;
			bool isCustomField = false;
			if( Core.Model.GlobalSettings.ServerSettings.ServerEntity.CustomSorting.EnableWorkQueueCustomSorting &&
				activityFilter.SortOptions != null && activityFilter.SortOptions.Count > 0 )
			{
				isStdField = false;
				if( activityFilter.SortOptions[ 0 ].ActivityField != null && activityFilter.SortOptions[ 0 ].ActivityField.FieldType != ActivityStandardField.None )
				{
					isCustomField = true;
				}
			}

			// UseEndDate is derived from whether an end date is present, and must be set before
			// the page clause reads the filter.
			activityFilter.UseEndDate = activityFilter.EndDateTime.HasValue;
			sql.Append( PriorityDueDatePendingTimeSqlGenerator.GeneratePageClauseSql( activityFilter, isStdField ) );

			// The custom ORDER BY is appended after the page clause, in that order.
			if( isCustomField )
			{
				sql.Append( PriorityDueDatePendingTimeSqlGenerator.GetCustomOrderByClause( activityFilter ) );
			}

			string generatedSql = sql.ToString();
			// For count queries the text is cut at the first "ORDER BY", dropping that clause and
			// everything after it; when none is found the text is returned whole. Example: "SELECT
			// ... WHERE x ORDER BY y" becomes "SELECT ... WHERE x ". The invariant-culture
			// comparison is what the CA1309 suppression covers.
			if( activityFilter != null && activityFilter.GetQueryActivitiesCount )
			{
				int position = generatedSql.IndexOf( "ORDER BY", StringComparison.InvariantCulture );
				if( position > -1 )
				{
					generatedSql = generatedSql.Substring( 0, position );
				}
			}

			return generatedSql;
		}

		/// <summary>
		/// Generates the get work queue overview sql.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="getAdditionalData">if set to <c>true</c> [get additional data].</param>
		/// <returns>System.String.</returns>
		public string GenerateGetWorkQueueOverviewSql( Core.Model.Resources.ResourceIdentity resource, JobActivityFilter activityFilter, bool getAdditionalData )
		{
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );

			activityStatuses = string.Format( CultureInfo.InvariantCulture, "({0} , {1} , {2})", ( short ) ResourceStatus.Enabled, ( short ) ResourceStatus.Loan, ( short ) ResourceStatus.Disabled );
			activeJobStatus = string.Format( CultureInfo.InvariantCulture, "({0})", ( short ) JobStatus.Active );
			// Unlike the two lists above, the Disabled code is a bare number with no brackets.
			inactiveResource = string.Format( CultureInfo.InvariantCulture, "{0}", ( short ) ResourceStatus.Disabled );

			// Both read the caller's UseSkillUsage flag; unlike GenerateGetWorkQueueSql this
			// method does not force it on, so a false flag gives SkillUsage.NotUsed.
			resourceSkill = GetResourceSkill( activityFilter.UseSkillUsage );
			securityUsage = GetResourceSecurityFlag( activityFilter.UseSkillUsage );

			// Resolves the resource set from the filter's resource, combined-queue and loan
			// options; ResourceId and LoanResource are dereferenced here, so both must be non-null
			// even when their Use flags are off.
			resources = resourceSqlGenerator.GetResources( activityFilter.UseResourceId, activityFilter.ResourceId.Id, activityFilter.UseCombinedWorkQueue, activityFilter.UseLoanResource, activityFilter.LoanResource.Id, false );

			// The from clause is built first and passed in, so getAdditionalData shapes the FROM
			// text rather than the WHERE text.
			string fromClause = GenerateFromClause( activityFilter, getAdditionalData );

			StringBuilder builder = new StringBuilder();
			builder.Append( GetGenericSelectAndFromClause( activityFilter, fromClause ) );
			builder.Append( GetGenericWhereClause() );

			// Category is read only when UseCategory is set, so it may be null otherwise.
			if( activityFilter.UseCategory )
			{
				builder.Append( GetGenericCategoryWhereClause( activityFilter.Category.Id ) );
			}

			ResourceSummary authenticatedResource = null;
			// Skill and security restrictions are added only when the filter names a resource;
			// otherwise neither appears. When that resource is a supervisor, the summary of the
			// resource passed in replaces it, so the supervisor's query uses that resource's
			// skills and security level.
			if( !string.IsNullOrEmpty( activityFilter.ResourceId.Id ) )
			{
				authenticatedResource = resourceRepository.GetResourceSummary( activityFilter.ResourceId );
				if( authenticatedResource.Identity.ResourceType == ResourceType.Supervisor )
				{
					authenticatedResource = resourceRepository.GetResourceSummary( resource );
				}

				builder.Append( GetResourceSkillClause( authenticatedResource ) );
				// The security level is concatenated as its ToString text; the trailing "))"
				// completes the bracketed text GetResourceSkillClause begins, so the two must be
				// changed together.
				builder.Append( "LIVE_ACTIVITY.SECURITY >= " + authenticatedResource.SecurityLevel.ToString() + ")) " );
			}

			// A simulation's resources take only its jobs' activities (@SimulationId, bound by WorkQueueSqlBinder.ReadWorkQueueOverview); no other queue lists a simulated job's.
			builder.Append( string.IsNullOrEmpty( activityFilter.SimulationId ) ? " AND LIVE_ACTIVITY.SIM_ID IS NULL " : " AND LIVE_ACTIVITY.SIM_ID = @SimulationId " );
			// A simulated resource takes the first activity listed (SimulationHelper.ProcessActivityWorkAllocations), so its queue lists of activityStatuses a taken (Active)
			// activity only where the resource (or a group of its) took it; another's take is refused. A user's overview lists them all.
			if( !string.IsNullOrEmpty( activityFilter.SimulationId ) )
			{
				builder.Append( " AND (LIVE_ACTIVITY.ACTIVITY_STATUS <> " + ( short ) LiveActivityStatus.Active + " OR LIVE_ACTIVITY.PERFORMING_RESOURCE_ID IN " + resources.Resources + ") " );
			}

			// Start and end due-date bounds come next, then the queue-name test, and the order
			// clause is appended last.
			builder.Append( PriorityDueDatePendingTimeSqlGenerator.GetStartDueDateFilterSql( activityFilter ) );
			builder.Append( PriorityDueDatePendingTimeSqlGenerator.GetEndDueDateFilterSql( activityFilter ) );

			// WorkQueueDefinition is dereferenced, so the filter must carry one.
			builder.Append( GetUseWorkQueueNameSql( activityFilter.WorkQueueDefinition.Name ) );

			builder.Append( AppendQueryOrderClause( activityFilter ) );

			return builder.ToString();
		}

		/// <summary>
		/// GenerateGetActivitiesSql
		/// </summary>
		/// <param name="resource">Resource</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="parameters">Parameters</param>
		/// <returns>SQL Statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required" )]
		public string GenerateGetActivitiesSql( ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters )
		{
			// Only the resource is validated; a null filter is passed to the construct helper and
			// then skips the case and ordering steps below.
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			StringBuilder sql = new StringBuilder();
			sql.Append( GenericConstructSqlStatement( resource, activityFilter, ref parameters ) );
			if( activityFilter != null )
			{
				// A FaultException whose code is CaseNotFound is swallowed, so a case that cannot
				// be found leaves the statement with no case restriction; any other fault code is
				// rethrown. The code name is compared with the enum's integer written as text.
				try
				{
					if( activityFilter.Case != null && !string.IsNullOrEmpty( activityFilter.Case.CaseId ) )
					{
						sql.Append( GetGenericCaseWhereClause( activityFilter.Case.CaseId ) );
					}
				}
				catch( System.ServiceModel.FaultException ex )
				{
					if( ex.Code.Name != Convert.ToString( ( int ) AgilityFaultCodeTypes.CaseNotFound, CultureInfo.CurrentCulture ) )
					{
						throw;
					}
				}

				// ORDER BY is added only for list queries of live work: count queries and
				// completed-work queries get none.
				if( activityFilter.GetQueryActivitiesCount == false && activityFilter.CompletedWork == false )
				{
					sql.Append( PriorityDueDatePendingTimeSqlGenerator.GenerateGenericOrderBySql( activityFilter ) );
				}
			}

			return sql.ToString();
		}

		/// <summary>
		/// GenerateGetCompletedActivitiesSql
		/// </summary>
		/// <param name="resource">Resource</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="parameters">Parameters</param>
		/// <returns>SQL Statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required" )]
		public string GenerateGetCompletedActivitiesSql( ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters )
		{
			// Same shape as the live version but without the case-not-found catch, and ordering is
			// skipped only for count queries.
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			StringBuilder sql = new StringBuilder();
			sql.Append( GenericCompletedConstructSqlStatement( resource, activityFilter, ref parameters ) );
			if( activityFilter != null )
			{
				if( activityFilter.Case != null && !string.IsNullOrEmpty( activityFilter.Case.CaseId ) )
				{
					sql.Append( GetGenericCaseWhereClause( activityFilter.Case.CaseId ) );
				}

				if( activityFilter.GetQueryActivitiesCount == false )
				{
					sql.Append( PriorityDueDatePendingTimeSqlGenerator.GenerateCompletedGenericOrderBySql( activityFilter ) );
				}
			}

			return sql.ToString();
		}

		/// <summary>
		/// GenerateGetArchivedActivitiesSql
		/// </summary>
		/// <param name="resource">Resource</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="parameters">Parameters</param>
		/// <returns>SQL Statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required" )]
		public string GenerateGetArchivedActivitiesSql( ResourceIdentity resource, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters )
		{
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			StringBuilder sql = new StringBuilder();

			sql.Append( GenericArchivedConstructSqlStatement( resource, activityFilter, ref parameters ) );
			if( activityFilter != null )
			{
				if( activityFilter.Case != null && !string.IsNullOrEmpty( activityFilter.Case.CaseId ) )
				{
					// The archived case restriction is written inline on
					// FINISHED_JOB.ASSOCIATED_CASE_ID as a literal formatted by the database
					// accessor, rather than through GetGenericCaseWhereClause.
					sql.Append( " AND FINISHED_JOB.ASSOCIATED_CASE_ID = " + mainDatabaseAccessor.FormatGuid( activityFilter.Case.CaseId ) );
				}

				// Ordering is skipped only for count queries.
				if( activityFilter.GetQueryActivitiesCount == false )
				{
					sql.Append( PriorityDueDatePendingTimeSqlGenerator.GenerateArchivedGenericOrderBySql( activityFilter ) );
				}
			}

			return sql.ToString();
		}

		/// <summary>
		/// Generates the get activities for case sql.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="caseIdentity">The case identity.</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>System.String.</returns>
		[SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required" )]
		public string GenerateGetActivitiesForCaseSql( ResourceIdentity resource, CaseIdentity caseIdentity, JobActivityFilter activityFilter, ref DatabaseParameterInfoCollection parameters )
		{
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			ArgumentValidator.ValidateForNotNull( "caseIdentity", caseIdentity );
			ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );

			// Overwrites the caller's filter: only pending, active and event activities are kept,
			// and score filtering, score, process skill, expected duration and loan resource are
			// turned off before the construct helper reads them. The caller's filter keeps these
			// changes after return.
			activityFilter.StatusFilter = ActivityStatusFilters.Pending | ActivityStatusFilters.Active | ActivityStatusFilters.Event;
			activityFilter.UseScoreFilter = false;
			activityFilter.ReturnScore = false;
			activityFilter.ReturnResourceProcessSkill = false;
			activityFilter.ReturnActivityExpectedDuration = false;
			activityFilter.UseLoanResource = false;

			StringBuilder sql = new StringBuilder();

			sql.Append( GenericConstructSqlStatement( resource, activityFilter, ref parameters ) );
			// The case clause and ordering are always appended here; there is no count check as in
			// GenerateGetActivitiesSql.
			sql.Append( GetGenericCaseWhereClause( caseIdentity.CaseId ) );
			sql.Append( PriorityDueDatePendingTimeSqlGenerator.GenerateGenericOrderBySql( activityFilter ) );

			return sql.ToString();
		}

		/// <summary>
		/// GenerateGetActivitiesSummarySql
		/// </summary>
		/// <param name="resource">resource</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="activitySummarySqlGenerator">ActivitiesSummarySqlGenerator</param>
		/// <param name="parameters">parameters</param>
		/// <returns>SQL Statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required" )]
		public string GenerateGetActivitiesSummarySql( ResourceIdentity resource, JobActivityFilter activityFilter, ActivitiesSummarySqlGenerator activitySummarySqlGenerator, ref DatabaseParameterInfoCollection parameters )
		{
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );
			ArgumentValidator.ValidateForNotNull( "parameters", parameters );

			// Stored before the construct helper runs, so later steps and GetCountForAutomatics
			// can read the grouping and aggregate settings.
			mainActivitySummarySqlGenerator = activitySummarySqlGenerator;
			StringBuilder sql = new StringBuilder();
			sql.Append( GenericConstructSqlStatement( resource, activityFilter, ref parameters ) );

			// Each job id becomes its own binary parameter named with a zero-based counter, joined
			// by commas into an IN list. Example: two jobs add @ActivitiesSummaryFilter0 and
			// @ActivitiesSummaryFilter1 and the text " AND LIVE_ACTIVITY.JOB_ID IN (
			// @ActivitiesSummaryFilter0,@ActivitiesSummaryFilter1) ". An empty list adds no clause
			// and no parameters.
			if( activityFilter.JobIdsFilter.Count > 0 )
			{
				sql.Append( " AND LIVE_ACTIVITY.JOB_ID IN ( " );
				StringBuilder guidString = new StringBuilder();
				// didAddFirst starts true so the comma goes only between names, never before the
				// first.
				bool didAddFirst = true;
				int counter = 0;
				foreach( JobIdentity jobId in activityFilter.JobIdsFilter )
				{
					var parameter = new DatabaseParameterInfo();
					parameter.ParameterName = "@ActivitiesSummaryFilter" + counter.ToString( CultureInfo.InvariantCulture );
					parameter.ParameterType = System.Data.DbType.Binary;
					parameter.ParameterValue = jobId.Id;
					parameters.Add( parameter );

					if( !didAddFirst )
					{
						guidString.Append( "," );
					}
					else
					{
						didAddFirst = false;
					}

					guidString.Append( parameter.ParameterName );

					counter++;
				}

				sql.Append( guidString );
				sql.Append( ") " );
			}

			// Assignment-age grouping needs a reference time, bound as @DateTime from the local
			// clock when the text is built rather than when it runs.
			if( mainActivitySummarySqlGenerator.GroupByStandardField == ActivityStandardField.AssignmentAge )
			{
				var parameter = new DatabaseParameterInfo();
				parameter.ParameterName = "@DateTime";
				parameter.ParameterType = System.Data.DbType.DateTime;
				parameter.ParameterValue = DateTime.Now;
				parameters.Add( parameter );
			}

			return sql.ToString();
		}

		/// <summary>
		/// GenerateGetCompletedActivitiesSummarySql
		/// </summary>
		/// <param name="resource">resource</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="activitySummarySqlGenerator">ActivitiesSummarySqlGenerator</param>
		/// <param name="parameters">parameters</param>
		/// <returns>SQL Statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required" )]
		public string GenerateGetCompletedActivitiesSummarySql( ResourceIdentity resource, JobActivityFilter activityFilter, ActivitiesSummarySqlGenerator activitySummarySqlGenerator, ref DatabaseParameterInfoCollection parameters )
		{
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );
			ArgumentValidator.ValidateForNotNull( "parameters", parameters );

			mainActivitySummarySqlGenerator = activitySummarySqlGenerator;
			StringBuilder sql = new StringBuilder();
			// The completed summary tests JOB_HISTORY.JOB_ID with the same parameter naming; no
			// @DateTime parameter is added here.
			sql.Append( GenericCompletedConstructSqlStatement( resource, activityFilter, ref parameters ) );

			if( activityFilter.JobIdsFilter.Count > 0 )
			{
				sql.Append( " AND JOB_HISTORY.JOB_ID IN ( " );
				StringBuilder guidString = new StringBuilder();
				bool didAddFirst = true;
				int counter = 0;
				foreach( JobIdentity jobId in activityFilter.JobIdsFilter )
				{
					var parameter = new DatabaseParameterInfo();
					parameter.ParameterName = "@ActivitiesSummaryFilter" + counter.ToString( CultureInfo.InvariantCulture );
					parameter.ParameterType = System.Data.DbType.Binary;
					parameter.ParameterValue = jobId.Id;
					parameters.Add( parameter );

					if( !didAddFirst )
					{
						guidString.Append( "," );
					}
					else
					{
						didAddFirst = false;
					}

					guidString.Append( parameter.ParameterName );

					counter++;
				}

				sql.Append( guidString );
				sql.Append( ") " );
			}

			return sql.ToString();
		}

		/// <summary>
		/// GenerateGetArchivedActivitiesSummarySql
		/// </summary>
		/// <param name="resource">resource</param>
		/// <param name="activityFilter">Filter options to use when returning activities</param>
		/// <param name="activitySummarySqlGenerator">ActivitiesSummarySqlGenerator</param>
		/// <param name="parameters">parameters</param>
		/// <returns>SQL Statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required" )]
		public string GenerateGetArchivedActivitiesSummarySql( ResourceIdentity resource, JobActivityFilter activityFilter, ActivitiesSummarySqlGenerator activitySummarySqlGenerator, ref DatabaseParameterInfoCollection parameters )
		{
			ArgumentValidator.ValidateForNotNull( "resource", resource );
			ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );
			ArgumentValidator.ValidateForNotNull( "parameters", parameters );

			mainActivitySummarySqlGenerator = activitySummarySqlGenerator;
			StringBuilder sql = new StringBuilder();
			// The archived summary tests FINISHED_JOB_HISTORY.JOB_ID with the same parameter
			// naming, and likewise adds no @DateTime parameter.
			sql.Append( GenericArchivedConstructSqlStatement( resource, activityFilter, ref parameters ) );

			if( activityFilter.JobIdsFilter.Count > 0 )
			{
				sql.Append( " AND FINISHED_JOB_HISTORY.JOB_ID IN ( " );
				StringBuilder guidString = new StringBuilder();
				bool didAddFirst = true;
				int counter = 0;
				foreach( JobIdentity jobId in activityFilter.JobIdsFilter )
				{
					var parameter = new DatabaseParameterInfo();
					parameter.ParameterName = "@ActivitiesSummaryFilter" + counter.ToString( CultureInfo.InvariantCulture );
					parameter.ParameterType = System.Data.DbType.Binary;
					parameter.ParameterValue = jobId.Id;
					parameters.Add( parameter );

					if( !didAddFirst )
					{
						guidString.Append( "," );
					}
					else
					{
						didAddFirst = false;
					}

					guidString.Append( parameter.ParameterName );

					counter++;
				}

				sql.Append( guidString );
				sql.Append( ") " );
			}

			return sql.ToString();
		}

		/// <summary>
		/// GetResourceSkill
		/// </summary>
		/// <param name="useSkillUsage">useSkillUsage</param>
		/// <returns>Resource Skill</returns>
		public SkillUsage GetResourceSkill( bool useSkillUsage )
		{
			// Returns the server-wide ResourceSkillUsage only when asked; otherwise NotUsed,
			// whatever the server setting.
			if( useSkillUsage )
			{
				return Core.Model.GlobalSettings.ServerSettings.ResourceSkillUsage;
			}
			else
			{
				return SkillUsage.NotUsed;
			}
		}

		/// <summary>
		/// Create activity type filters for SQL query
		/// </summary>
		/// <param name="activityTypeFilter">Activity type filter</param>
		/// <param name="noFilterForAllManuals">noFilterForAllManuals</param>
		/// <param name="isCompletedWorkSystemQuery">isCompletedWorkSystemQuery</param>
		/// <param name="activityDesignType">Add design type filter</param>
		/// <param name="useActivityDesignType">useActivityDesignType</param>
		/// <param name="customServiceGroup">customServiceGroup</param>
		/// <returns>Activity type filters SQL statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required" )]
		public string CreateActivityTypeFilters( ActivityTypeFilters activityTypeFilter, bool noFilterForAllManuals, bool isCompletedWorkSystemQuery = false, NodeType activityDesignType = 0, bool useActivityDesignType = false, short customServiceGroup = 0 )
		{
			// With useActivityDesignType false, a clause is produced only when
			// noFilterForAllManuals is true and at least one tested bit is missing from the
			// filter; in every other case the result is empty. With it true, the result is an
			// equality test on LIVE_ACTIVITY.DESIGN_TIME_TYPE.
			StringBuilder activityTypeFilterList = new StringBuilder();
			if( !useActivityDesignType )
			{
				// if all of the manual activity flags are on, turn off the manual check
				bool turnOffManualCheck = false;
				if( noFilterForAllManuals )
				{
					// The loop tests each power of two from 1 up to the integer value of AllManual
					// against the filter; the first clear bit sets turnOffManualCheck and stops
					// the loop. A filter holding every such bit therefore yields no clause, while
					// clearing any one of them makes ApplyActivityTypeFilters build one.
					int activityTypeFilterCount = Convert.ToInt32( activityTypeFilter, CultureInfo.InvariantCulture );
					for( int i = 1; i <= Convert.ToInt32( ActivityTypeFilters.AllManual, CultureInfo.InvariantCulture ); i = ( i * 2 ) )
					{
						if( !Convert.ToBoolean( ( activityTypeFilterCount & i ) ) )
						{
							turnOffManualCheck = true;
							break;
						}
					}
				}

				// The closing bracket is added only when ApplyActivityTypeFilters wrote text, so
				// an empty filter stays an empty string instead of a lone ")".
				if( turnOffManualCheck )
				{
					ApplyActivityTypeFilters( activityTypeFilter, activityTypeFilterList, isCompletedWorkSystemQuery );
					if( !string.IsNullOrEmpty( activityTypeFilterList.ToString() ) )
					{
						activityTypeFilterList.Append( ")" );
					}
				}
			}
			else
			{
				// For CustomServiceType the caller's customServiceGroup number is written in place
				// of the node type; any other type writes its own short value, which is 0 when no
				// design type is passed.
				if( activityDesignType == NodeType.CustomServiceType )
				{
					activityTypeFilterList.Append( " AND LIVE_ACTIVITY.DESIGN_TIME_TYPE = " + customServiceGroup.ToString( CultureInfo.InvariantCulture ) );
				}
				else
				{
					activityTypeFilterList.Append( " AND LIVE_ACTIVITY.DESIGN_TIME_TYPE = " + ( ( short ) activityDesignType ).ToString( CultureInfo.InvariantCulture ) );
				}
			}

			return activityTypeFilterList.ToString();
		}

		/// <summary>
		/// Gets the count for automatics.
		/// </summary>
		/// <param name="activityFilter">The activity filter.</param>
		/// <returns>if set to <c>true</c> [get count for automatics].</returns>
		public bool GetCountForAutomatics( JobActivityFilter activityFilter )
		{
			// The filter is read directly below, so it is validated;
			// mainActivitySummarySqlGenerator must already be set by a summary method.
			ArgumentValidator.ValidateForNotNull( "activityFilter", activityFilter );

			bool getCountForAutomatics = false;
			// True only when the stored summary groups by assigned resource with a count
			// aggregate, the filter asks for automatic activities only, and the assigned-resource
			// filter is one of the five listed "all" options; any other combination gives false.
			if( mainActivitySummarySqlGenerator.GroupByAssignedTo && mainActivitySummarySqlGenerator.AggregateType == AggregateType.CountAggregate && activityFilter.ReturnOnlyAutomatic )
			{
				if( activityFilter.AssignedResourceFilter == DynamicResourceFilterType.AllDomains ||
					activityFilter.AssignedResourceFilter == DynamicResourceFilterType.AllActiveDomains ||
					activityFilter.AssignedResourceFilter == DynamicResourceFilterType.AllGroups ||
					activityFilter.AssignedResourceFilter == DynamicResourceFilterType.AllActiveGroups ||
					activityFilter.AssignedResourceFilter == DynamicResourceFilterType.AllGroupsAndUsers )
				{
					getCountForAutomatics = true;
				}
			}

			return getCountForAutomatics;
		}

		/// <summary>
		/// Create completed activity type filters for SQL query
		/// </summary>
		/// <param name="activityTypeFilter">Activity type filter</param>
		/// <param name="noFilterForAllManuals">noFilterForAllManuals</param>
		/// <param name="isCompletedWorkSystemQuery">isCompletedWorkSystemQuery</param>
		/// <param name="activityDesignType">activityDesignType</param>
		/// <param name="useActivityDesignType">useActivityDesignType</param>
		/// <param name="customServiceGroup">customServiceGroup</param>
		/// <returns>Activity type filters SQL statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required" )]
		public string CreateCompletedActivityTypeFilters( ActivityTypeFilters activityTypeFilter, bool noFilterForAllManuals, bool isCompletedWorkSystemQuery = false, NodeType activityDesignType = 0, bool useActivityDesignType = false, short customServiceGroup = 0 )
		{
			// Same bit test as the live version; only the design-type branch differs, using
			// JOB_HISTORY columns.
			StringBuilder activityTypeFilterList = new StringBuilder();
			if( !useActivityDesignType )
			{
				// if all of the manual activity flags are on, turn off the manual check
				bool turnOffManualCheck = false;
				if( noFilterForAllManuals )
				{
					int activityTypeFilterCount = Convert.ToInt32( activityTypeFilter, CultureInfo.InvariantCulture );
					for( int i = 1; i <= Convert.ToInt32( ActivityTypeFilters.AllManual, CultureInfo.InvariantCulture ); i = ( i * 2 ) )
					{
						if( !Convert.ToBoolean( ( activityTypeFilterCount & i ) ) )
						{
							turnOffManualCheck = true;
							break;
						}
					}
				}

				if( turnOffManualCheck )
				{
					ApplyActivityTypeFilters( activityTypeFilter, activityTypeFilterList, isCompletedWorkSystemQuery );
					if( !string.IsNullOrEmpty( activityTypeFilterList.ToString() ) )
					{
						activityTypeFilterList.Append( ")" );
					}
				}
			}
			else
			{
				// A Dummy design type writes no clause at all; the custom-service clause ends with
				// a trailing space.
				if( activityDesignType != NodeType.Dummy )
				{
					if( activityDesignType == NodeType.CustomServiceType )
					{
						activityTypeFilterList.Append( " AND JOB_HISTORY.DESIGN_TIME_TYPE = " + customServiceGroup.ToString( CultureInfo.InvariantCulture ) + " " );
					}
					else
					{
						activityTypeFilterList.Append( " AND JOB_HISTORY.DESIGN_TIME_TYPE = " + ( ( short ) activityDesignType ).ToString( CultureInfo.InvariantCulture ) );
					}
				}
			}

			return activityTypeFilterList.ToString();
		}

		/// <summary>
		/// Create archived activity type filters for SQL query
		/// </summary>
		/// <param name="activityTypeFilter">Activity type filter</param>
		/// <param name="noFilterForAllManuals">noFilterForAllManuals</param>
		/// <param name="isCompletedWorkSystemQuery">isCompletedWorkSystemQuery</param>
		/// <param name="activityDesignType">activityDesignType</param>
		/// <param name="useActivityDesignType">useActivityDesignType</param>
		/// <param name="customServiceGroup">customServiceGroup</param>
		/// <returns>Activity type filters SQL statement</returns>
		[SuppressMessage( "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required" )]
		public string CreateArchivedActivityTypeFilters( ActivityTypeFilters activityTypeFilter, bool noFilterForAllManuals, bool isCompletedWorkSystemQuery = false, NodeType activityDesignType = 0, bool useActivityDesignType = false, short customServiceGroup = 0 )
		{
			// Same bit test as the live version; only the design-type branch differs, using
			// FINISHED_JOB_HISTORY columns.
			StringBuilder activityTypeFilterList = new StringBuilder();
			if( !useActivityDesignType )
			{
				// if all of the manual activity flags are on, turn off the manual check
				bool turnOffManualCheck = false;
				if( noFilterForAllManuals )
				{
					int activityTypeFilterCount = Convert.ToInt32( activityTypeFilter, CultureInfo.InvariantCulture );
					for( int i = 1; i <= Convert.ToInt32( ActivityTypeFilters.AllManual, CultureInfo.InvariantCulture ); i = ( i * 2 ) )
					{
						if( !Convert.ToBoolean( ( activityTypeFilterCount & i ) ) )
						{
							turnOffManualCheck = true;
							break;
						}
					}
				}

				if( turnOffManualCheck )
				{
					ApplyActivityTypeFilters( activityTypeFilter, activityTypeFilterList, isCompletedWorkSystemQuery );
					if( !string.IsNullOrEmpty( activityTypeFilterList.ToString() ) )
					{
						activityTypeFilterList.Append( ")" );
					}
				}
			}
			else
			{
				// A Dummy design type writes no clause; any other value gives an equality test on
				// FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE.
				if( activityDesignType != NodeType.Dummy )
				{
					if( activityDesignType == NodeType.CustomServiceType )
					{
						activityTypeFilterList.Append( " AND FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE = " + customServiceGroup.ToString( CultureInfo.InvariantCulture ) );
					}
					else
					{
						activityTypeFilterList.Append( " AND FINISHED_JOB_HISTORY.DESIGN_TIME_TYPE = " + ( ( short ) activityDesignType ).ToString( CultureInfo.InvariantCulture ) );
					}
				}
			}

			return activityTypeFilterList.ToString();
		}
	}
}
