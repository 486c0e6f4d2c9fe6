/*
 * Exposes query management as a WCF service: each operation except GetQueryName checks the
 * caller's session id through SessionValidator before reading or writing, then hands the work to
 * QueryReader, QueryWriter and related readers. Saving a query through AddQuery or UpdateQuery
 * fills in a default category, optionally replaces work queue definitions with their full details,
 * recomputes filter date ranges from their filter types and caps the column list by query type
 * before writing. Read operations look up the caller's access permission on a query and act on it
 * or record it on the result. The node type operations list the workflow node kinds allowed for a
 * dynamic resource filter. Exceptions raised inside each public operation's try block become
 * service faults through ExceptionHandler, except that GetQueryName passes UserException through
 * unchanged.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Queries;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.WorkQueueDefinitions;
using System;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using DalsaTix.Common.Audit;

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	/// <summary>
	/// Allowed compatibility mode lets this service run whether or not ASP.NET compatibility is
	/// switched on in the host.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class QueryService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IQueryService
	{
		#region Methods
		/// <summary>
		/// Argument validation runs before the try block, so a null query fails with the
		/// validator's own exception rather than a fault from ProcessExceptionAsFault.
		/// </summary>
		public void AddQuery(string sessionId, Query query, bool ignoreWorkTypeDetails)
		{
			ArgumentValidator.ValidateForNotNull("Query", query);

			try
			{
				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

				QueryWriter queryWriter = new QueryWriter();

				// A query without a category id is placed in the caller's working category, so the
				// access check below always has a category to test.
				if (query.Category == null || string.IsNullOrEmpty(query.Category.Id))
				{
					ResourceReader resourceReader = new ResourceReader();
					query.Category = resourceReader.GetWorkingCategory(resourceIdentity);
				}

				CategoryAccessor categoryAccessor = new CategoryAccessor();

				// Check permissions
				categoryAccessor.CheckCategoryAccess(query.Category, resourceIdentity);

				if (query.Data != null && query.Data.JobFilter != null)
				{
					// The definition is read whenever an id is present, even with
					// ignoreWorkTypeDetails set; only the replacement of the caller's definition
					// with the stored one is skipped.
					if (query.Data.JobFilter.WorkQueueDefinition != null &&
						query.Data.JobFilter.WorkQueueDefinition.Identity != null &&
						!string.IsNullOrEmpty(query.Data.JobFilter.WorkQueueDefinition.Identity.Id))
					{
						WorkQueueDefinition wqd = GetWorkQueueDefinitionDetails(query.Data.JobFilter.WorkQueueDefinition.Identity);
						if (!ignoreWorkTypeDetails)
							query.Data.JobFilter.WorkQueueDefinition = wqd;
					}

					if (query.Data.JobFilter.Case != null)
					{
						// Saved queries are stored with AutomaticallyPopulate turned off on the
						// case filter.
						query.Data.JobFilter.Case.AutomaticallyPopulate = false;
					}

					// Date bounds are recomputed from the filter types here, so any explicit
					// from/to values sent by the client are overwritten whenever the helper
					// returns a range.
					UpdateDatesForJobFilter(query.Data.JobFilter);
				}

				if (query.Data != null && query.Data.WorkQueueFilter != null)
				{
					if (query.Data.WorkQueueFilter.WorkQueueDefinition != null &&
						query.Data.WorkQueueFilter.WorkQueueDefinition.Identity != null &&
						!string.IsNullOrEmpty(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity.Id))
					{
						WorkQueueDefinition wqd = GetWorkQueueDefinitionDetails(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity);
						if (!ignoreWorkTypeDetails)
							query.Data.WorkQueueFilter.WorkQueueDefinition = wqd;
					}

					if (query.Data.WorkQueueFilter.Case != null)
					{
						query.Data.WorkQueueFilter.Case.AutomaticallyPopulate = false;
					}

					UpdateDatesForJobActivityFilter(query.Data.WorkQueueFilter);
				}

				// Permission rules: when shared resources are given, each gets a Write permission
				// appended to whatever permissions were sent; otherwise, if no permissions were
				// sent, the owner (defaulting to the caller) is added; if permissions were sent
				// and nothing is shared, they are saved as they are.
				if (query.SharedResources.Count > 0)
				{
					foreach (ResourceIdentity item in query.SharedResources)
					{
						query.ResourcePermissions.Add(new ResourcePermission { ResourceIdentity = item, PermissionType = PermissionType.Write });
					}
				}
				else if (query.ResourcePermissions.Count == 0)
				{
					if (query.Owner == null || string.IsNullOrEmpty(query.Owner.Id))
					{
						query.Owner = resourceIdentity;
					}
					query.ResourcePermissions.AddUnique(query.Owner);
				}

				// The column check runs last, after all filter rewriting, so an over-long column
				// list aborts the save before QueryWriter is called.
				query.Data.Columns = ValidateAndReturnQueryColumns(query.Data.Columns, query.QueryType);

				queryWriter.AddQuery(query, resourceIdentity, false);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		public Query GetQuery(string sessionId, QueryIdentity queryIdentity)
		{
			ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

			Query query = null;

			try
			{
				// Both validators run on the same session id: Validate3 yields the session data
				// used for the logon protocol test, Validate yields the caller's resource identity
				// used for the permission lookup.
				SessionData sessionData = SessionValidator.Validate3(ref sessionId);
				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

				QueryReader queryReader = new QueryReader();

				query = queryReader.GetQuery(queryIdentity, false);
				// Currency codes from the server are attached to every returned query, whatever
				// the caller's permission.
				query.Data.CurrencyCodes = new ServerReader().GetCurrencyCodes();

				ResourcePermission resourcePermission = queryReader.GetQueryAccessPermission(query.Identity, resourceIdentity.Id, QueryAccessPermissionType.DataAccess);

				// permission not null means it has some permissions to the query
				if (resourcePermission != null)
				{
					// The query is returned in both branches; callers read ResourcePermissionType
					// to tell whether they have access, with None meaning no permission row was
					// found.
					query.ResourcePermissionType = resourcePermission.PermissionType;
					// Localization applies only to callers with some permission whose session
					// logged on with a protocol other than Windows or Sso.
					if (sessionData != null && (
						sessionData.LogOnProtocol != LogOnProtocol.Windows &&
						sessionData.LogOnProtocol != LogOnProtocol.Sso))
					{
						LocalizationHelper.LocalizeQuery(query);
					}
				}
				else
				{
					query.ResourcePermissionType = PermissionType.None;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return query;
		}

		public QueryIdentity CopyQuery(string sessionId, QueryIdentity queryIdentity)
		{
			ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

			try
			{
				SessionData sessionData = SessionValidator.Validate3(ref sessionId);
				QueryReader queryReader = new QueryReader();

				// Copying needs only data access to the source query, not write access.
				if (queryReader.GetQueryAccessPermission(queryIdentity, sessionData.ResourceIdentity.Id, QueryAccessPermissionType.DataAccess) == null)
					throw ExceptionHandler.CreateUserException(ErrorCode.PermissionDenied);

				Query query = queryReader.GetQuery(queryIdentity, false);
				// The copy gets a new generated id and a unique name derived from the source
				// identity and owner, so it is stored as a separate query; the owner is kept from
				// the source while the caller's identity is passed to the writer.
				query.Identity.Id = BinaryConverter.GenerateGuid();
				query.Identity.Name = queryReader.GetUniqueQueryName(query.Identity, query.Owner, (short)1);

				QueryWriter queryWriter = new QueryWriter();

				queryWriter.AddQuery(query, sessionData.ResourceIdentity, false);

				// The identity returned is the new copy's, not the source's.
				return query.Identity;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Follows the same preparation as AddQuery for category, work queue definitions, dates and
		/// columns, but checks no category access, leaves AutomaticallyPopulate and permissions
		/// untouched, and finishes with an update instead of an insert.
		/// </summary>
		public void UpdateQuery(string sessionId, Query query, bool ignoreWorkTypeDetails)
		{
			ArgumentValidator.ValidateForNotNull("Query", query);

			try
			{
				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

				if (query.Category == null || string.IsNullOrEmpty(query.Category.Id))
				{
					ResourceReader resourceReader = new ResourceReader();
					query.Category = resourceReader.GetWorkingCategory(resourceIdentity);
				}

				if (query.Data != null && query.Data.JobFilter != null)
				{
					if (query.Data.JobFilter.WorkQueueDefinition != null &&
						query.Data.JobFilter.WorkQueueDefinition.Identity != null &&
						!string.IsNullOrEmpty(query.Data.JobFilter.WorkQueueDefinition.Identity.Id))
					{
						WorkQueueDefinition wqd = GetWorkQueueDefinitionDetails(query.Data.JobFilter.WorkQueueDefinition.Identity);
						if (!ignoreWorkTypeDetails)
							query.Data.JobFilter.WorkQueueDefinition = wqd;
					}

					UpdateDatesForJobFilter(query.Data.JobFilter);
				}

				if (query.Data != null && query.Data.WorkQueueFilter != null)
				{
					if (query.Data.WorkQueueFilter.WorkQueueDefinition != null &&
						query.Data.WorkQueueFilter.WorkQueueDefinition.Identity != null &&
						!string.IsNullOrEmpty(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity.Id))
					{
						WorkQueueDefinition wqd = GetWorkQueueDefinitionDetails(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity);
						if (!ignoreWorkTypeDetails)
							query.Data.WorkQueueFilter.WorkQueueDefinition = wqd;
					}

					UpdateDatesForJobActivityFilter(query.Data.WorkQueueFilter);
				}

				query.Data.Columns = ValidateAndReturnQueryColumns(query.Data.Columns, query.QueryType);

				QueryWriter queryWriter = new QueryWriter();
				queryWriter.UpdateQuery(query, resourceIdentity, false);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		public void DeleteQuery(string sessionId, QueryIdentity query)
		{
			ArgumentValidator.ValidateForNotNull("Query", query);

			try
			{
				ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
				QueryReader queryReader = new QueryReader();
				ResourcePermission permission = queryReader.GetQueryAccessPermission(query, resourceIdentity.Id, QueryAccessPermissionType.DataAccess);
				// Deletion needs Write or CheckedOut permission; a missing permission row or any
				// other permission type is refused with PermissionDenied.
				if (permission == null ||
					(permission != null && permission.PermissionType != PermissionType.Write && permission.PermissionType != PermissionType.CheckedOut))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.PermissionDenied);
				}

				QueryWriter queryWriter = new QueryWriter();
				queryWriter.DeleteQuery(query, true);

				// The audit entry is written only after DeleteQuery returns, so a failed delete
				// leaves no delete audit record.
				AuditExecutor.AddDeleteQueryAuditLog(AuditEntryType.DeleteQuery, query, resourceIdentity);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		public QuerySummaryCollection GetQueries(string sessionId, CategoryIdentity category, DalsaTix.Core.Model.Enumerations.QueryType queryType)
		{
			ArgumentValidator.ValidateForNotNull("category", category);

			QuerySummaryCollection querySummaryCollection = new QuerySummaryCollection();

			try
			{
				SessionData sessionData = SessionValidator.Validate3(ref sessionId);
				
				QueryReader queryReader = new QueryReader();


				// Listing is limited to queries the caller may view, as opposed to the DataAccess
				// check used when loading, copying or deleting a single query.
				QuerySearchFilter querySearchFilter = new QuerySearchFilter()
													  {
														AccessType = QueryAccessPermissionType.ViewQuery,    //Can only view standard queries
														UseAccessType = true,
													  };
				QuerySummaryCollection results = queryReader.GetQueries(sessionData.ResourceIdentity, category, queryType, querySearchFilter);

				QueryIdentity defaultQueryIdentity = new QueryIdentity();

				// The default query for job and work queue types comes from the caller's stored
				// default; Workload queries instead compare against the fixed identifier below.
				if (queryType != DalsaTix.Core.Model.Enumerations.QueryType.Workload)
				{
					defaultQueryIdentity = queryReader.GetDefaultQuery(sessionData.ResourceIdentity, queryType);
				}
				else
				{
					defaultQueryIdentity.Id = "B807E34F446149CF960F08F5A35BF07F";
				}

				foreach (QuerySummary querySummary in results)
				{
					// The default match ignores case, and the null test covers a reader that
					// returns no default query, in which case no summary is flagged.
					if (defaultQueryIdentity != null && (querySummary.Identity.Id).Equals(defaultQueryIdentity.Id, System.StringComparison.OrdinalIgnoreCase))
					{
						querySummary.IsDefault = true;
					}

					querySummaryCollection.Add(querySummary);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return querySummaryCollection;
		}

		public QueryInfoCollection GetAllQueries(string sessionId, QuerySearchFilter querySearchFilter)
		{
			QueryInfoCollection queries = new QueryInfoCollection();

			try
			{
				// Unlike most operations here, argument validation sits inside the try block, so a
				// null filter surfaces as a processed fault.
				ArgumentValidator.ValidateForNotNull("querySearchFilter", querySearchFilter);
				ResourceIdentity resourceIdentity = new ResourceIdentity();
				resourceIdentity = SessionValidator.Validate(ref sessionId);

				CategoryAccessor categoryAccessor = new CategoryAccessor();
				// The caller must have access to the filter's category before any query in it is
				// listed.
				categoryAccessor.CheckCategoryAccess(querySearchFilter.Category, resourceIdentity);

				QueryReader queryReader = new QueryReader();
				PackageArtifactFilter packageArtifactFilter = new PackageArtifactFilter();
				packageArtifactFilter.UseModifiedDateFilter = false;	//exports all query versions

				queries = queryReader.GetAllQueries(querySearchFilter, packageArtifactFilter, resourceIdentity);
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return queries;
		}

		public void UpdateDefaultQuery(string sessionId, ResourceIdentity resource, QueryIdentity query)
		{
			#region Argument validation
			ArgumentValidator.ValidateForNotNull("ResourceIdentity", resource);
			ArgumentValidator.ValidateForNotNull("QueryIdentity", query);
			#endregion Argument validation

			try
			{
				ResourceIdentity sessionResource = SessionValidator.Validate(ref sessionId);
				// A caller can change only their own default query: the resource id must match the
				// session's resource id, ignoring case, or PermissionDenied is raised.
				if (!string.Equals(resource.Id, sessionResource.Id, StringComparison.OrdinalIgnoreCase))
					throw ExceptionHandler.CreateUserException(ErrorCode.PermissionDenied);

				QueryWriter queryWriter = new QueryWriter();
				queryWriter.UpdateDefaultQuery(resource, query);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

        public Query GetDefaultQuery(string sessionId, ResourceIdentity resource, DalsaTix.Core.Model.Enumerations.QueryType queryType)
		{
			#region Argument validation
			ArgumentValidator.ValidateForNotNull("ResourceIdentity", resource);
			#endregion Argument validation

			Query query = null;

			try
			{
				SessionValidator.Validate(ref sessionId);
				QueryReader queryReader = new QueryReader();

				// The default identity is looked up for the given resource and loaded in full; no
				// access permission is attached to the returned query.
				QueryIdentity queryIdentity = queryReader.GetDefaultQuery(resource, queryType);

				query = queryReader.GetQuery(queryIdentity, false);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return query;
		}

		/// <summary>
		/// Takes no session id and performs no session validation; UserException is rethrown
		/// untouched so its user-facing error code reaches the caller, while any other exception is
		/// processed into a fault.
		/// </summary>
		public string GetQueryName(string queryId)
		{
			#region Argument validation
			ArgumentValidator.ValidateStringForNotNullOrEmpty("queryId", queryId);
			#endregion Argument validation

			string queryName = string.Empty;

			try
			{
				QueryReader queryReader = new QueryReader();
				queryName = queryReader.GetQueryName(queryId);
			}
			catch (UserException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return queryName;
		}

		public NodeTypeCollection GetAllowedNodeTypes(string sessionId, DynamicResourceFilterType dynamicResourceFilterType)
		{
			NodeTypeCollection allowedNodeTypes = new NodeTypeCollection();

			try
			{
				// Validate the user session.
				SessionValidator.Validate(ref sessionId);

				// The starting set is every NodeType enum value, which GetAllowableNodeTypes then
				// narrows to those permitted for the given filter type.
				allowedNodeTypes = new NodeTypeCollection(Enum.GetValues(typeof(NodeType)).Cast<NodeType>().ToList());

				allowedNodeTypes = allowedNodeTypes.GetAllowableNodeTypes(dynamicResourceFilterType);
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return allowedNodeTypes;
		}

		/// <summary>
		/// Returns the same allowed node types as GetAllowedNodeTypes, each paired with its display
		/// text, and for Decision or Start filters appends custom service groups as extra entries.
		/// </summary>
		public NodeTypeInfoCollection GetAllowedNodeTypes2(string sessionId, DynamicResourceFilterType dynamicResourceFilterType)
		{
			NodeTypeInfoCollection allowedNodeTypes = new NodeTypeInfoCollection();

			try
			{
				// Validate the user session.
				SessionValidator.Validate(ref sessionId);

				CustomServiceGroupFilter filter = new CustomServiceGroupFilter();

				NodeTypeInfo nodeTypeInfo = null;

				// The filtered collection yields short values, which are cast back to NodeType so
				// EnumDescriptor can supply the description text.
				foreach (short value in new NodeTypeCollection(Enum.GetValues(typeof(NodeType)).Cast<NodeType>().ToList()).GetAllowableNodeTypes(dynamicResourceFilterType))
				{
					NodeType type = (NodeType)value;

					nodeTypeInfo = new NodeTypeInfo();
					nodeTypeInfo.Value = (short)type;
					nodeTypeInfo.FormattedAsText = EnumDescriptor.GetDescription(type);
					allowedNodeTypes.Add(nodeTypeInfo);
				}

				if (dynamicResourceFilterType == DynamicResourceFilterType.Decision 
					|| dynamicResourceFilterType == DynamicResourceFilterType.Start)
				{
					// Custom service groups are listed with an empty filter and use their
					// design-time type as the value and their identity name as the text, so
					// several groups may share one value.
					foreach (CustomServiceGroup sg in new CustomActivityTypeReader().GetCustomServiceGroups(filter))
					{
						nodeTypeInfo = new NodeTypeInfo();
						nodeTypeInfo.Value = (short)sg.DesignTimeType;
						nodeTypeInfo.FormattedAsText = sg.Identity.Name;
						allowedNodeTypes.Add(nodeTypeInfo);
					}
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return allowedNodeTypes;
		}

		public FormIdentityCollection GetAssociatedForms(string sessionId, QueryIdentity queryIdentity)
		{
			ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

			FormIdentityCollection identities = new FormIdentityCollection();

			try
			{
				SessionValidator.Validate(ref sessionId);
				QueryReader queryReader = new QueryReader();
				// Forms whose name is null or empty are left out of the result.
				foreach (FormIdentity fi in queryReader.GetAssociatedForms(queryIdentity))
					if (!string.IsNullOrEmpty(fi.Name))
						identities.Add(fi);
			}
			catch (Exception ex)
			{

				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return identities;
		}
		#endregion Methods

		#region Private methods
		/// <summary>
		/// Loads the full stored work queue definition for an identity; used by AddQuery and
		/// UpdateQuery to replace the client's partial definition unless ignoreWorkTypeDetails is
		/// set.
		/// </summary>
		private WorkQueueDefinition GetWorkQueueDefinitionDetails(WorkQueueDefinitionIdentity workQueueDefintionIdentity)
		{
			WorkQueueDefinition result = null;

			WorkQueueDefinitionReader workQueueDefinitionReader = new WorkQueueDefinitionReader();
			result = workQueueDefinitionReader.GetWorkQueueDefinition(workQueueDefintionIdentity);

			return result;
		}

		/// <summary>
		/// Computes the due, start and finish date bounds from each filter type in turn; where the
		/// helper returns null for a type, the existing from/to values are kept. Only the due date
		/// lookup passes true as the second argument.
		/// </summary>
		private void UpdateDatesForJobFilter(JobFilter jobFilter)
		{
			if (jobFilter != null)
			{
				if (jobFilter != null)
				{
					DateTimeHelper dateObject = DateTimeHelper.GetDateRangeForDateFilter(jobFilter.DueDateFilterType, true);
					if (dateObject != null)
					{
						jobFilter.DueDateFrom = dateObject.DateFrom;
						jobFilter.DueDateTo = dateObject.DateTo;
					}

					dateObject = DateTimeHelper.GetDateRangeForDateFilter(jobFilter.StartTimeType, false);
					if (dateObject != null)
					{
						jobFilter.StartTimeFrom = dateObject.DateFrom;
						jobFilter.StartTimeTo = dateObject.DateTo;
					}

					dateObject = DateTimeHelper.GetDateRangeForDateFilter(jobFilter.FinishTimeType, false);
					if (dateObject != null)
					{
						jobFilter.FinishTimeFrom = dateObject.DateFrom;
						jobFilter.FinishTimeTo = dateObject.DateTo;
					}
				}
			}
		}

		/// <summary>
		/// A work queue filter has a single date range, taken from its due date filter type and
		/// stored in StartDateTime and EndDateTime.
		/// </summary>
		private void UpdateDatesForJobActivityFilter(JobActivityFilter jobActivityFilter)
		{
			if (jobActivityFilter != null)
			{
				DateTimeHelper dateObject = new DateTimeHelper();
				dateObject = DateTimeHelper.GetDateRangeForDateFilter(jobActivityFilter.DueDateFilterType, true);

				if (dateObject != null)
				{
					jobActivityFilter.StartDateTime = dateObject.DateFrom;
					jobActivityFilter.EndDateTime = dateObject.DateTo;
				}
			}
		}

		private StringCollection ValidateAndReturnQueryColumns(StringCollection queryColumns, DalsaTix.Core.Model.Enumerations.QueryType queryType)
		{

			// The columns are copied into a new collection through AddUniqueRange, and the limit
			// is checked against the count of that copy, which is also what gets saved.
			StringCollection columns = new StringCollection();
			columns.AddUniqueRange(queryColumns);

			QueryServerSettings queryServerSettings = new QueryServerSettings();
			// Limits come from the global server settings, so changing them affects the next save
			// without touching stored queries.
			queryServerSettings = GlobalSettings.ServerSettings.ServerEntity.QuerySettings;

			// WorkQueue queries use the work queue limit, Job queries the job limit, and every
			// other type falls through to the workload limit.
			short maximumColumns = queryType == DalsaTix.Core.Model.Enumerations.QueryType.WorkQueue ? queryServerSettings.MaxAllowedWorkqueueQueryColumns :
									 (queryType == DalsaTix.Core.Model.Enumerations.QueryType.Job ? queryServerSettings.MaxAllowedJobQueryColumns :
									 queryServerSettings.MaxAllowedWorkloadQueryColumns);

			// The test is strictly greater than: with a Job limit of 20, 20 columns pass and 21
			// raise QueryExceedsMaxAllowedNumberOfColumns with 20 passed along for the message.
			if (columns.Count > maximumColumns)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.QueryExceedsMaxAllowedNumberOfColumns, null, maximumColumns);
			}
			return columns;
		}


		#endregion
	}
}
