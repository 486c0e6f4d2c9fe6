namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
	using System;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using System.Text;

	using Agility.Common.Validation;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Server;

	#region SqlGeneratorResources Class
	/// <summary>
	/// <para> Contains SQL query parameters string. </para>
	/// <import/>
	/// </summary>
	public class SqlGeneratorResources
	{
		/// <summary>
		/// Resource Identity
		/// </summary>
		public string Resources { get; set; }

		/// <summary>
		/// All Resources Identities
		/// </summary>
		public string AllResources { get; set; }

		/// <summary>
		/// Loan Resource Identity
		/// </summary>
		public string LoanResource { get; set; }

		/// <summary>
		///  Returns true if  ActivityFilter.ReturnOnlyAutomatic =false and ReturnResourceInfo =true
		/// </summary>
		/// <param name="activityFilter"></param>
		/// <param name="returnResourceInfo"></param>
		/// <param name="skipResourceInfoCheck"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
		public bool ReturnResourceData(JobActivityFilter activityFilter, bool returnResourceInfo, bool skipResourceInfoCheck = false)
		{
			ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
			bool retval = false;

			if (!skipResourceInfoCheck)
			{
				if (!activityFilter.ReturnOnlyAutomatic)
				{
					if (returnResourceInfo)
					{
						retval = true;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Returns true if  ActivityFilter.ReturnOnlyAutomatic =false and ReturnResourceInfo =false
		/// </summary>
		/// <param name="activityFilter"></param>
		/// <param name="returnResourceInfo"></param>
		/// <returns></returns>
		public bool DoNotReturnResourceData(JobActivityFilter activityFilter, bool returnResourceInfo)
		{
			ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
			bool retval = false;

			if (activityFilter.ReturnOnlyAutomatic || !returnResourceInfo)
			{
				retval = true;
			}
			return retval;
		}

		/// <summary>
		/// <para> Gets IN Clause and parameter info for dynamic resources </para>  
		/// <import/>
		/// </summary>
		/// <param name="databaseParametersInfo">database parameters</param>
		/// <returns>Database Parameter Info</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "We are intializing databaseParametersInfo when its null")]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "we need to reuse existing parameter collection")]
		public string GetDynamicResourceInClause(ref DatabaseParameterInfoCollection databaseParametersInfo)
		{
			string inClause = string.Empty;

			string[] resources = Resources.Replace("0x", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty).Trim().Split(',');
			if (resources != null && resources.Length > 0)
			{
				if (databaseParametersInfo == null)
				{
					databaseParametersInfo = new DatabaseParameterInfoCollection();
				}
				DatabaseParameterCollection databaseParameters = new DatabaseParameterCollection();
				inClause = new CommonSqlGenerator().GenerateSqlForInOperator(resources.Select(x => x), DbType.Binary, databaseParameters, databaseParametersInfo.Count);
				foreach (DatabaseParameter parameter in databaseParameters)
				{
					string quote = ((string)parameter.Value).Trim();
					databaseParametersInfo.Add(new DatabaseParameterInfo()
					{
						ParameterName = parameter.Name,
						ParameterType = parameter.DbType,
						ParameterValue = quote
					});
				}
			}
			return inClause;
		}
	} // SqlGeneratorResources Class ends
	#endregion
	/// <summary> 
	/// <para> Builds complex queries for Resource related methods. </para> 
	/// <import/> 
	/// </summary>
	public class ResourceSqlGenerator
	{
		#region Private data Members
		/// <summary>
		/// As the word Main is already used by the Model project. We can't use Main as class name directly.
		/// </summary>
		private DatabaseAccessor mainDatabaseAccessor;
		#endregion
		#region Constructors would come here
		/// <summary>
		/// Default constructor is added here.
		/// </summary>
		public ResourceSqlGenerator()
		{
		}

		/// <summary>
		/// Used to initialize datamember database accessor
		/// </summary>
		/// <param name="databaseAccessor"></param>
		public ResourceSqlGenerator(DatabaseAccessor databaseAccessor)
		{
			this.mainDatabaseAccessor = databaseAccessor;
		}
		#endregion

		/// <summary>
		/// <para> Gets SQL string used to pull Resource's skill and Security level </para>  
		/// <import/>
		/// </summary>
		public string GenerateResourceSkillAndSecuritySql(ProcessIdentity processIdentity, ResourceSummary resourceSummary)
		{
			ArgumentValidator.ValidateForNotNull("resourceSummary", resourceSummary);
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			string locationSql = string.Empty;
			ServerSettings settings = new ServerSettings();
			if (settings.ResourceSkillUsage == SkillUsage.Enhanced)
			{
				locationSql = string.Format(CultureInfo.InvariantCulture,
								" (LIVE_ACTIVITY.SKILL >= (SELECT RES_PROCESS_SKILL_LEVEL.SKILL_LEVEL FROM RES_PROCESS_SKILL_LEVEL WHERE RES_PROCESS_SKILL_LEVEL.PROCESS_ID = {0} AND RES_PROCESS_SKILL_LEVEL.RESOURCE_ID = {1} ) AND SECURITY >= {2}) ",
								  BinaryConverter.ConvertStringToByte(processIdentity.Id),
								  BinaryConverter.ConvertStringToByte(resourceSummary.Identity.Id),
								  resourceSummary.SecurityLevel);
			}
			else if (settings.ResourceSkillUsage == SkillUsage.Basic)
			{
				locationSql = string.Format(CultureInfo.InvariantCulture,
								  " (SKILL >= {0} AND SKILL <= {1} AND SECURITY >= {2}) ", resourceSummary.SkillLevelMin,
								  resourceSummary.SkillLevelMax, resourceSummary.SecurityLevel);
			}
			else
			{
				locationSql = string.Format(CultureInfo.InvariantCulture, " (SECURITY >= {0}) ", resourceSummary.SecurityLevel);
			}
			return locationSql;
		}

		/// <summary>
		/// <para> Gets resources in the given value. </para>  
		/// <import/>
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		public SqlGeneratorResources GetResources(bool useResourceId, string resourceId, bool useGroupResource, bool useLoanResourceId, string loanResourceId, bool useResourceOwnGroups = false)
		{
			IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
			ResourceSummaryCollection resourceSummaryCollection;
			ArgumentValidator.ValidateForNotNull("databaseAccessor", mainDatabaseAccessor);

			SqlGeneratorResources sqlGeneratorResources = new SqlGeneratorResources();
			if (useResourceId)
			{
				StringBuilder sbResources = new StringBuilder();
				ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
				ResourceIdentity resourceIdentity = new ResourceIdentity();
				resourceIdentity.Id = resourceId;
				resourceSummaryCollection = new ResourceSummaryCollection();
				resourceSummaryCollection = resourceRepository.GetRuntimeAssociatedGroups(resourceIdentity);
				sqlGeneratorResources.Resources = mainDatabaseAccessor.FormatGuid(resourceId);
				int i = 0;
				foreach (ResourceSummary resource in resourceSummaryCollection)
				{
					// We wont add everyone group in Allresources StringBuilder while user is querying only OwnGroup activities, 
					// cause we dont want to do anything with activities targeted to Everyone or resource Id or LoanResource
					if (useResourceOwnGroups)
					{
						// Not adding Everyone group in Allresources resourceList
						if (resource.Identity.Id != "7DF43CCDF24611D2804B00104B71BD15")
						{
							if (sbResources.Length > 0)
							{
								sbResources.Append(",");
							}
							sbResources.Append(mainDatabaseAccessor.FormatGuid(resource.Identity.Id));
						}
					}
					else
					{
						sbResources.Append(mainDatabaseAccessor.FormatGuid(resource.Identity.Id));
					}
					if (!useResourceOwnGroups && i < resourceSummaryCollection.Count - 1)
					{
						sbResources.Append(",");
					}
					i++;
				}
				sqlGeneratorResources.AllResources = sbResources.ToString();
				if (useGroupResource && sbResources.Length > 0)
				{
					sqlGeneratorResources.Resources = sqlGeneratorResources.Resources + "," + sbResources.ToString();
				}
				sbResources.Append(",");
				sbResources.Append(mainDatabaseAccessor.FormatGuid(resourceIdentity.Id));
				sqlGeneratorResources.AllResources = sbResources.ToString();
				sqlGeneratorResources.Resources = "(" + sqlGeneratorResources.Resources + ")";
			}
			if (useLoanResourceId)
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("loanResourceId", loanResourceId);
				sqlGeneratorResources.LoanResource += mainDatabaseAccessor.FormatGuid(loanResourceId);
			}
			return sqlGeneratorResources;
		}

		/// <summary>
		/// Used to get the Resource type in string form
		/// </summary>
		public string GetResourcesTypeString(ResourceType resourceType)
		{
			// Dont want to change the SECURITY_PROFILE table data type ( for making SECURITY_LEVEL as ResourceType or flags)
			// which is used by optimization routine. As resourceType is flag with passed value, we are checking with flag 
			// combination and preparing the string accordingly.
			string resourcesType = Convert.ToString(Convert.ToInt16(ResourceType.WorkQueue, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			switch (resourceType)
			{
				case ResourceType.Manager:
					resourcesType = Convert.ToString(Convert.ToInt16(ResourceType.Person, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," +	Convert.ToString(Convert.ToInt16(ResourceType.WorkQueue, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
					break;
				case ResourceType.Supervisor:
					resourcesType = Convert.ToString(Convert.ToInt16(ResourceType.Machine, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," +	Convert.ToString(Convert.ToInt16(ResourceType.Worker, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," +	Convert.ToString(Convert.ToInt16(ResourceType.GroupOfWorkers, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," +	Convert.ToString(Convert.ToInt16(ResourceType.RoleType, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
					break;
				case ResourceType.AdminManager:
					resourcesType = Convert.ToString(Convert.ToInt16(ResourceType.Person, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," + Convert.ToString(Convert.ToInt16(ResourceType.WorkQueue, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," + Convert.ToString(Convert.ToInt16(ResourceType.Machine, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," + Convert.ToString(Convert.ToInt16(ResourceType.Worker, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," + Convert.ToString(Convert.ToInt16(ResourceType.GroupOfWorkers, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," + Convert.ToString(Convert.ToInt16(ResourceType.RoleType, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," + Convert.ToString(Convert.ToInt16(ResourceType.User, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
					break;
				case ResourceType.Person:
					resourcesType = Convert.ToString(Convert.ToInt16(ResourceType.Person, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
					break;
				case ResourceType.WorkQueue:
					resourcesType = Convert.ToString(Convert.ToInt16(ResourceType.WorkQueue, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
					break;
				case ResourceType.User:
					resourcesType = Convert.ToString(Convert.ToInt16(ResourceType.User, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
					break;
				default:
					resourcesType = Convert.ToString(Convert.ToInt16(resourceType, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
					break;
			}
			return resourcesType;
		}

		/// <summary>
		/// Gets a string to obtain all Groups of Workers and Role Types,
		/// which are used for the JOB_HAS_NOT_VIEWED property.
		/// <import/>
		/// </summary>
		/// <returns>String which contains the representation of "Group of Workers" and "Role Types" used within a Database query</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required")]
		public string GetStringForGroupOfWorkersAndRoleTypes()
		{
			string groupOfWorkersAndRoleTypes = Convert.ToString(Convert.ToInt16(ResourceType.WorkQueue, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," +	Convert.ToString(Convert.ToInt16(ResourceType.WorkerGroup, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) + "," +	Convert.ToString(Convert.ToInt16(ResourceType.Role, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			return groupOfWorkersAndRoleTypes;
		}

		/// <summary>
		/// Used to Retrieve Associated groups
		/// </summary>
		public string RetrieveGroups(string resourceId)
		{
			StringBuilder builder = new StringBuilder();
			IResourceRepository repository = RepositoryFactory.CreateResourceRepository();
			ResourceSummaryCollection resourceSummaryCollection;
			ResourceIdentity resourceIdentity = new ResourceIdentity();
			resourceIdentity.Id = resourceId;
			resourceSummaryCollection = new ResourceSummaryCollection();
			resourceSummaryCollection = repository.GetRuntimeAssociatedGroups(resourceIdentity);
			int i = 0;
			foreach (ResourceSummary resource in resourceSummaryCollection)
			{
				builder.Append(mainDatabaseAccessor.FormatGuid(resource.Identity.Id));
				if (i < resourceSummaryCollection.Count - 1)
				{
					builder.Append(",");
				}
				i++;
			}
			return builder.ToString();
		}

		/// <summary> 
		/// <para> Creates an in or equal modifier for the integration setup's associated role sql as well as adds the appropriate parameters to the collection.</para>  
		/// <import/>
		/// </summary>
		/// <param name="creator">The integration setup resource that is creating this criteria.</param>
		/// <param name="parameters">Database parameters required for building SQL.</param>
		/// <returns>An in or equal modifier with correct parameters.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is okay")]
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Required")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
		[SuppressMessage("Microsoft.Design", "CA1062:validate staticRoleIdentity before using it, change it to plural form", Justification = "staticRoleIdentity can be null")]
		public string AddMembersOfGroupToQuery(ResourceIdentity creator, ref DatabaseParameterInfoCollection parameters)
		{
			StringBuilder additionalCriteria = new StringBuilder();
			IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
			WorkerGroupResource groupResource = resourceRepository.GetGroupResource(creator);
			int i = 0;
			foreach (ResourceIdentity id in groupResource.AssociatedResources)
			{
				DatabaseParameterInfo paramInfo = new DatabaseParameterInfo();
				paramInfo.ParameterName = "@CreatorIdFilter" + i.ToString(CultureInfo.InvariantCulture);
				paramInfo.ParameterType = DbType.Binary;
				paramInfo.ParameterValue = id.Id;
				parameters.Add(paramInfo);
				additionalCriteria.Append(paramInfo.ParameterName);
				if (i < groupResource.AssociatedResources.Count - 1)
				{
					additionalCriteria.Append(",");
				}
				i++;
			}
			return additionalCriteria.ToString();
		}

		/// <summary id="2">
		/// <para> Creates an in equal modifier for the user or machine resources in order to get their associated global integration setup as well as adds the  appropriate parameters to the collection. </para>  
		/// </summary>
		/// <param name="resources">The user or machine</param>
		/// <returns>An in or equal string.</returns>
		public string RetrieveResourceIds(ResourceIdentityCollection resources)
		{
			string resourceIds = string.Empty;
			if (resources != null)
			{
				foreach (ResourceIdentity currentResource in resources)
				{
					if (!string.IsNullOrEmpty(resourceIds))
					{
						resourceIds += ",";
					}
					resourceIds += mainDatabaseAccessor.FormatGuid(currentResource.Id);
				}
			}
			return resourceIds;
		}
		/// <summary id="2">
		/// <para> Gets the comma seperated resourceIds.</para>  
		/// </summary>
		/// <param name="resources">The user or machine</param>
		/// <returns>Seperated string</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		public string GetCommaSeperatedResourceIds(ResourceCollection resources)
		{
			StringBuilder whereCondition = new StringBuilder();
			if (resources != null)
			{
				foreach (Resource resource in resources)
				{
					if (resource.Identity != null)
					{
						if (whereCondition.Length > 0)
						{
							whereCondition.Append(",");
						}
						whereCondition.Append("0x" + resource.Identity.Id);
					}
				}
			}
			return whereCondition.ToString();
		}

		/// <summary>
		/// <para> Gets resource string </para>  
		/// <import/>
		/// </summary>
		public SqlGeneratorResources GetDynamicResources(DynamicResourceFilter dynamicResourceFilter, ResourceIdentity resource)
		{
			ArgumentValidator.ValidateForNotNull("dynamicResourceFilter", dynamicResourceFilter);
			ArgumentValidator.ValidateForNotNull("resource", resource);
			IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
			SqlGeneratorResources resources = new SqlGeneratorResources();
			SubordinateFilter subordinateFilter = new SubordinateFilter();

			// We dont need to fill it again for R=M,C cases
			if ((dynamicResourceFilter.AssignedResourceFilter != DynamicResourceFilterType.NA) &&
				(dynamicResourceFilter.AssignedResourceFilter != DynamicResourceFilterType.ExactResource) && (dynamicResourceFilter.AssignedResourceFilter != DynamicResourceFilterType.CombinedWorkQueue))
			{
				dynamicResourceFilter.ResourceIdentity = resource;
			}

			switch (dynamicResourceFilter.AssignedResourceFilter)
			{
				case DynamicResourceFilterType.NA:
				case DynamicResourceFilterType.AssignedResources:
					dynamicResourceFilter.UseCombinedWorkQueue = false;
					return this.GetResources(dynamicResourceFilter.UseResourceId, dynamicResourceFilter.ResourceIdentity.Id
						,
												 dynamicResourceFilter.UseCombinedWorkQueue, dynamicResourceFilter.UseLoanResource, dynamicResourceFilter.LoanResourceIdentity != null ? dynamicResourceFilter.LoanResourceIdentity.Id : null, false);
				case DynamicResourceFilterType.CombinedWorkQueue:
					dynamicResourceFilter.UseCombinedWorkQueue = true;
					return this.GetResources(dynamicResourceFilter.UseResourceId, dynamicResourceFilter.ResourceIdentity.Id
						,
												 dynamicResourceFilter.UseCombinedWorkQueue, dynamicResourceFilter.UseLoanResource, dynamicResourceFilter.LoanResourceIdentity != null ? dynamicResourceFilter.LoanResourceIdentity.Id : null, false);

				// Would act as FilterType.CombinedWorkQueue(ANY Own Group Activity), 
				// when Activity.resource is either of the Resource(UI),LoanResource(UI) or OwnGroupResources(DB Query required)
				case DynamicResourceFilterType.OwnGroups:
					dynamicResourceFilter.UseCombinedWorkQueue = true;
					dynamicResourceFilter.UseOnlyOwnGroups = true;
					return GetResources(dynamicResourceFilter.UseResourceId, dynamicResourceFilter.ResourceIdentity.Id
						,
												 dynamicResourceFilter.UseCombinedWorkQueue, dynamicResourceFilter.UseLoanResource, dynamicResourceFilter.LoanResourceIdentity != null ? dynamicResourceFilter.LoanResourceIdentity.Id : null, dynamicResourceFilter.UseOnlyOwnGroups);

				case DynamicResourceFilterType.DirectSubordinates:
					subordinateFilter.IncludeUser = false;
					subordinateFilter.GetIndirectSubordinates = false;
					break;
				case DynamicResourceFilterType.DirectSubordinatesInclusive:
					subordinateFilter.IncludeUser = true;
					subordinateFilter.GetIndirectSubordinates = false;
					break;
				case DynamicResourceFilterType.AllSubordinates:
					subordinateFilter.IncludeUser = false;
					subordinateFilter.GetIndirectSubordinates = true;
					break;
				case DynamicResourceFilterType.AllSubordinatesInclusive:
					subordinateFilter.IncludeUser = true;
					subordinateFilter.GetIndirectSubordinates = true;
					break;
				case DynamicResourceFilterType.Creator:
				case DynamicResourceFilterType.ParallelResource:
				case DynamicResourceFilterType.Parent:
				case DynamicResourceFilterType.ParentResource:
				case DynamicResourceFilterType.IntegrationUsers:
					return resources;
				case DynamicResourceFilterType.ExactResource:
					resources.AllResources = mainDatabaseAccessor.FormatGuid(dynamicResourceFilter.ResourceIdentity.Id);
					resources.Resources = "(" + mainDatabaseAccessor.FormatGuid(dynamicResourceFilter.ResourceIdentity.Id) + ")";
					return resources;
				default:
					return resources;
			}
			subordinateFilter.RetrieveAllIndirectSubordinates = dynamicResourceFilter.RetrieveAllIndirectSubordinates;
			SubordinateCollection subordinateList = resourceRepository.GetSubordinates(dynamicResourceFilter.ResourceIdentity, subordinateFilter);

			if (subordinateList.Count > 0)
			{
				StringBuilder builder = new StringBuilder();
				int i = 0;
				foreach (Subordinate subordinate in subordinateList)
				{
					builder.Append(mainDatabaseAccessor.FormatGuid(subordinate.Identity.Id));
					if (i < subordinateList.Count - 1)
					{
						builder.Append(",");
					}
					i++;
				}
				resources.Resources = builder.ToString();
			}
			else
			{
				// If there is no subordinate match specify resource as _zero_ then return activity should not get any data
				resources.Resources = "(0x)";
			}
			resources.Resources = "(" + resources.Resources + ")";
			return resources;
		}
	} // Class ends
} // Namespace Ends
