/*
 * Reads resource records from the main SQL Server database and turns them into model objects for
 * lookups by id, name, e-mail, filter or search criteria, plus cost and on-loan queries. Most
 * public methods validate their arguments, then either hand off to an internal helper of the
 * partial class or build a parameterized SQL command through DatabaseAccessor and map reader
 * columns by position. Resource ids travel as strings and are converted to binary with
 * BinaryConverter for each query parameter, then back again when read. Each public method turns a
 * DbException into a system exception with DbGeneralDatabaseError, while user exceptions raised
 * for bad input or missing rows pass through unchanged.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Model.Resources;
    using StringCollection = System.Collections.Specialized.StringCollection;

    /// <summary>
    /// Repository class that handles all data related to Resource.
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {                    
        /// <summary>
        /// All resources that were on loan on the specified date(s) if these resources were not within
        /// the specified on loan resource group.
        /// </summary>
        /// <param name="fromDate">Specifies from date</param>
        /// <param name="toDate">Specifies to date</param>
        /// <param name="onLoanGroupID">Specifies on loan resource group</param>
        /// <returns>Returns collection of all resources that are on loan on the specified date(s) if these resources were not within
        /// the specified on loan resource group</returns>
        public ResourceOnLoanCollection GetResourcesOnLoanBetweenDates(DateTime fromDate, DateTime toDate, ResourceIdentity onLoanGroupID)
        {
            try
            {
                // A from date equal to the to date passes this check, so a single-day range is
                // allowed; only a reversed range is rejected with RsBadDateRange, before any
                // database work.
                if (fromDate > toDate)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RsBadDateRange, null);
                }

                // All querying and all handling of onLoanGroupID happen in the internal helper;
                // this wrapper only adds the range check and the exception translation.
                return GetResourcesOnLoanBetweenDatesInternal(fromDate, toDate, onLoanGroupID, true);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Calculates the cost of the resource
        /// </summary>
        /// <param name="resourceIdentity">The resource Identity</param>
        /// <param name="timeSpentInSeconds">The time spend in seconds</param>
        /// <param name="activityCompleted">Indicates if the activity was completed</param>
        /// <returns>Returns the calculated cost</returns>
        public double GetCost(ResourceIdentity resourceIdentity, long timeSpentInSeconds, bool activityCompleted)
        {
            try
            {
                // The activityCompleted flag is passed through unchanged, so the caller decides
                // whether the cost is worked out as for a completed activity.
                return GetCostInternal(resourceIdentity, timeSpentInSeconds, activityCompleted);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }            
        }  

        /// <summary>
        /// Calculates the variable cost of the resource
        /// </summary>
        /// <param name="resourceIdentity">The resource Identity</param>
        /// <param name="timeSpentInSeconds">The time spend in seconds</param>
        /// <returns>Returns the calculated cost</returns>
        public double GetVariableCost(ResourceIdentity resourceIdentity, long timeSpentInSeconds)
        {
            try
            {
                // Uses the same computation as GetCost with activityCompleted forced to true, so
                // GetVariableCost(r, s) returns the same value as GetCost(r, s, true).
                return GetCostInternal(resourceIdentity, timeSpentInSeconds, true);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }  
        }

        /// <summary>
        /// Gets the Resource Details using Id.
        /// </summary>
        /// <param name="resourceIdentity">Specifies ResourceIdentity</param>
        /// <returns> Resource Details containing Server Id, Resource Type, Resource Id and Resource Name.</returns>
        public ResourceDetails GetResourceDetails(ResourceIdentity resourceIdentity)
        {
            // Both the identity and its Id must be present; these checks run before the try, so
            // their exceptions are never wrapped as database errors.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            try
            {
                WorkerResource workerResource = GetWorkerResource(resourceIdentity, false);
                ResourceDetails resourceDetails = new ResourceDetails();

                // A missing resource is reported through Found = false rather than an exception,
                // so callers must test Found before reading the other fields.
                if (workerResource == null)
                {
                    resourceDetails.Found = false;
                }
                else
                {
                    resourceDetails.Found = true;
                    resourceDetails.EmailAddress = workerResource.EmailAddress;
                    // Only properties of the Server and Identity objects already held by
                    // ResourceDetails are set here, so this relies on ResourceDetails creating
                    // those objects itself.
                    resourceDetails.Server.Id = workerResource.Server.Id;
                    resourceDetails.Identity.ResourceType = workerResource.Identity.ResourceType;
                    resourceDetails.Identity.Id = workerResource.Identity.Id;
                    resourceDetails.Identity.Name = workerResource.Identity.Name;
                }

                return resourceDetails;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Gets the resource Identity using NTName.
        /// </summary>
        /// <param name="resourceName">Specifies NTName</param>
        /// <param name="password">Specifies password</param>
        /// <returns>Resource Identity</returns>
        public ResourceIdentity GetResourceInfoAndValidatePassword(string resourceName, string password)
        {
            // Only the name is validated; a null or empty password is compared exactly as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("NT Name", resourceName);

            try
            {
                string storedPassword = string.Empty;
                // The stored password comes back through the ref parameter alongside the identity,
                // so one lookup serves both the identity and the check.
                ResourceIdentity resourceIdentity = GetResourceInfoAndPassword(resourceName, ref storedPassword);
                // The comparison is an exact, case-sensitive string match; any difference raises
                // InvalidPassword and the identity is not returned.
                if (storedPassword != password)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidPassword, null);
                }

                return resourceIdentity;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Returns the resource information on the basis of the identifier type
        /// </summary>
        /// <param name="resourceId">Specifies the user resource id</param>
        /// <param name="identifierType">Specifies the identifierType - resource id, email address or binary resource id</param>
        /// <returns>Returns the resource information</returns>
        public WorkerResource GetResourceInfoFromIdentifier(string resourceId, short identifierType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);

            WorkerResource resource = null;

            try
            {
                string actualResourceId = string.Empty;

                // Turns the supplied value into the id form that ValidateResourceId expects: a
                // resource id is used as is, an e-mail address is resolved to its resource id, and
                // a binary-id string is converted. Any other identifierType leaves the id empty
                // and lets the validation below decide.
                if (identifierType == (short)Identifier.ResourceID)
                {
                    actualResourceId = resourceId;
                }
                else if (identifierType == (short)Identifier.EmailAddress)
                {
                    actualResourceId = this.GetIdFromEmailAddress(resourceId);
                }
                else if (identifierType == (short)Identifier.BinaryResourceID)
                {
                    actualResourceId = this.GetBinaryResourceIdFromStringResId(resourceId);
                }

                ResourceIdentity tempIdentity = new ResourceIdentity();
                tempIdentity.Id = actualResourceId;

                // An id that fails validation raises PsResourceInvalid instead of returning null.
                if (this.ValidateResourceId(tempIdentity))
                {
                    resource = GetWorkerResource(tempIdentity, false);

                    // The supervisor's name is fetched with a separate lookup only when a
                    // non-empty supervisor id is present, and it is written onto the returned
                    // object.
                    if (resource.Supervisor != null && resource.Supervisor.Id != null && resource.Supervisor.Id.Length > 0)
                    {
                        resource.Supervisor.Name = this.GetResourceName(resource.Supervisor);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PsResourceInvalid, null);
                }

                return resource;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Gets the resources using the specific Resource Filter.
        /// </summary>
        /// <param name="resourceFilterType">Specifies the ResourceFilterType</param>
        /// <returns>Returns Collection of Resource Summary.</returns>
        public ResourceSummaryCollection GetResourcesUsingFilter(short resourceFilterType)
        {
            try
            {
                // The cast accepts any short value, so the explicit check below is what rejects
                // numbers outside the four supported filters.
                ResFilterType resFilterType = (ResFilterType)resourceFilterType;

                // Only the CAS-unavailable, manual, skill and supervised filters are served; every
                // other value, defined in the enum or not, raises RsResourceFilterTypeNotExisting.
                if ((resFilterType != ResFilterType.eResFilterCasUnavailable) && (resFilterType != ResFilterType.eResFilterManual)
                    && (resFilterType != ResFilterType.eResFilterSkill) && (resFilterType != ResFilterType.eResFilterSupervised))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RsResourceFilterTypeNotExisting, null);
                }

                return GetResourcesUsingFilterInternal(resFilterType);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Gets the filtered resources.
        /// </summary>
        /// <param name="resourceSearchFilter">The resource search filter.</param>
        /// <returns> Collection of Resource Summary.</returns>
        public ResourceSummaryCollection GetResourcesUsingSearchCriteria(ResourceSearchFilter resourceSearchFilter)
        {
            try
            {
                // No validation happens here; the filter is handed to the internal helper as is.
                return GetResourcesUsingSearchCriteriaInternal(resourceSearchFilter);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Gets the resources.
        /// </summary>
        /// <param name="resourceIds">Specifies Resource Ids</param>
        /// <returns>Returns Collection of Resource.</returns>
        public ResourceCollection GetResources(StringCollection resourceIds)
        {
            ArgumentValidator.ValidateForNotNull("resourceIds", resourceIds);

            ResourceCollection resourceCollection = new ResourceCollection();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Builds one named parameter per id instead of writing the values into the SQL
                // text. For ids X, Y and Z the list becomes
                // "@ResourceId0,@ResourceId1,@ResourceId2", and parameterValues holds their binary
                // forms in the same order.
                StringBuilder parameterList = new StringBuilder();
                List<object> parameterValues = new List<object>();

                foreach (string id in resourceIds)
                {
                    if (parameterList.Length > 0)
                    {
                        parameterList.Append(",");
                    }

                    // The suffix is the current count of values, so each name and its value index
                    // stay in step for the binding loop below.
                    parameterList.Append("@ResourceId").Append(parameterValues.Count.ToString(CultureInfo.InvariantCulture));
                    parameterValues.Add(BinaryConverter.ConvertStringToByte(id));
                }

                // An empty input collection returns an empty result without querying, which also
                // avoids building the invalid clause IN ().
                if (parameterValues.Count == 0)
                {
                    return resourceCollection;
                }

                // The left outer join back onto the same table fetches the name of the resource
                // that last modified each row, and rows with no matching modifier are still
                // returned. Duplicate ids in the input yield one row each, because IN matches
                // rows, not parameters.
                string sqlCommand = "SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.LAST_MODIFIED_DATE," +
                                    "AW_RESOURCE.LAST_MODIFIED_RESOURCE_ID, RESOURCE.RESOURCE_NAME FROM AW_RESOURCE" +
                                    @"
                                LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = AW_RESOURCE.LAST_MODIFIED_RESOURCE_ID
                                WHERE AW_RESOURCE.RESOURCE_ID IN (" +
                                    parameterList.ToString() + ")";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);

                // Binds the values in the order the placeholders were built, so @ResourceIdN
                // receives parameterValues[N].
                for (int index = 0; index < parameterValues.Count; index++)
                {
                    dba.AddInParameter(dbCommand, "@ResourceId" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, parameterValues[index]);
                }

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    // Columns are read by position in SELECT order: id, name, last-modified date,
                    // modifier id, modifier name. Rows come back in whatever order the database
                    // returns them.
                    while (dataReader.Read())
                    {
                        Resource resource = new Resource();
                        resource.Identity = new ResourceIdentity();
                        resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        resource.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resource.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resource.LastModifiedUser = new ResourceIdentity();
                        // A null modifier id becomes an empty string rather than reaching the
                        // byte-array cast.
                        resource.LastModifiedUser.Id = dataReader.IsDBNull(3) ? string.Empty :
                            BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        resource.LastModifiedUser.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        resourceCollection.Add(resource);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }

            return resourceCollection;
        }

        /// <summary>
        /// Gets all the resource that are part of the resource group sent in the parameters.
        /// If the object returned is a Employee, then 
        ///                                                 1.) All of Roles take it from the Group Resource
        ///                                                 2.) Security Levle is taken from the User
        ///                                                 3.) All the rest of the information is taken from the Group Resource
        /// If the object returned is a Group, then the Resource infomation is filled so you can enough information
        /// about it to be able to put a summary listing in the client.
        /// Please Note: this function can only return Groups that are of the WorkerGroup Type.
        /// </summary>
        /// <param name="resourceIdentity"> ResourceIdentity</param>
        /// <param name="onlyGetExternal"> This is set to true only from the external interface.
        /// Based on this variable we filter out internal resources.</param>
        /// <returns>The resource information</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="This is Ok")]
        public WorkerGroupResource GetWorkerGroupResourceInfo(ResourceIdentity resourceIdentity, bool onlyGetExternal = false)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            WorkerGroupResource resource = null;
            // Many columns are selected, but the reader below maps only positions 0 to 4, 8, 9,
            // 11, 12, 14, 15 and 22; if the column list changes, those indexes must change with
            // it. WITH (NOLOCK) lets the read go ahead without waiting on locks held by other
            // transactions, and the left join keeps a resource that has no performance-details
            // row.
            string sqlCommand =
                    @"SELECT RES1.RESOURCE_TYPE, RES1.SKILL_LEVEL_MAX,
			            RES1.SKILL_LEVEL_MIN, RES1.SECURITY_LEVEL, RES1.RESOURCE_NAME, RES1.CHARGE_FIXED_RATE,
			            RES1.UNIT_CHARGE_RATE, RES1.UNIT_TYPE,
			            RES1.SUPERVISOR_ID, RES1.SERVER_ID,
			            RES1.MANAGERIAL_LEVEL, RES1.EMAIL_ADDRESS,
			            RES1.CATEGORY_ID, RES1.WORKING_CATEGORY_ID,
			            RES1.LAST_MODIFIED_DATE, RES1.LAST_MODIFIED_RESOURCE_ID,
			            RESPERDET.TRGET_DUR_OF_ACTVTIES_IN_SECS,
			            RESPERDET.ACTUAL_DUR_OF_ACTVTIES_IN_SECS,
			            RES1.START_DATE, RES1.END_DATE,
			            RES1.PASSWORD,RES1.WORKING_GROUP_ID,RES1.WORKALLOCATIONRULE_ID
			            FROM
			            AW_RESOURCE RES1 WITH (NOLOCK) LEFT OUTER JOIN
                        RESOURCE_PERFORMANCE_DETAILS RESPERDET WITH (NOLOCK) ON RESPERDET.RESOURCE_ID = RES1.RESOURCE_ID
                        WHERE RES1.RESOURCE_ID = @ResourceId";

            try
            {
                string resourceId = resourceIdentity.Id;

                // When the value does not pass as a resource id, it is treated as a resource name.
                // For example, an Id holding a group's name is looked up by name, and the resolved
                // id is then used both for the query and for the returned identity.
                if (!this.ValidateResourceId(resourceIdentity))
                {
                    ResourceIdentity tempResourceIdentity = new ResourceIdentity();
                    tempResourceIdentity.Name = resourceIdentity.Id;

                    resourceId = this.GetIdFromResourceName(tempResourceIdentity).Id;
                }

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                // The id string is converted to binary because RESOURCE_ID is bound as
                // DbType.Binary, the same conversion used by each query built here.
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    // Only the first row is mapped, so if the join produces more than one row for
                    // the resource, the rest are ignored. No row at all raises
                    // RsIdentityNotExisting.
                    if (dataReader.Read())
                    {
                        resource = new WorkerGroupResource();
                        resource.Identity = new ResourceIdentity();
                        // The identity carries the resolved id, not the value the caller passed,
                        // which may have been a name.
                        resource.Identity.Id = resourceId;
                        resource.Identity.ResourceType =
                            (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        resource.SkillLevelMax = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resource.SkillLevelMin = Convert.ToInt32(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resource.SecurityLevel = Convert.ToInt32(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Trailing spaces are trimmed from the name here and from the e-mail
                        // address below.
                        resource.Identity.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
                        resource.Supervisor = new ResourceIdentity();
                        // Nullable binary columns are checked with IsDBNull first. Supervisor and
                        // category become empty strings when null, while LastModifiedUser and
                        // WorkAllocationRule are only created when a value exists.
                        resource.Supervisor.Id = dataReader.IsDBNull(8) ? string.Empty :
                            BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                        resource.Server = new ServerIdentity();
                        resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                        resource.EmailAddress = dataReader.IsDBNull(11) ? string.Empty :
                            Convert.ToString(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture).TrimEnd();
                        resource.Category.Id = dataReader.IsDBNull(12) ? string.Empty :
                            BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(12));
                        resource.LastModifiedDate =
                            Convert.ToDateTime(dataReader.GetColumnValue(14), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(15))
                        {
                            resource.LastModifiedUser = new ResourceIdentity();
                            resource.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(15));
                        }

                        if (!dataReader.IsDBNull(22))
                        {
                            resource.WorkAllocationRule = new WorkAllocationRuleIdentity();
                            resource.WorkAllocationRule.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(22));
                        }

                        // The supervisor name needs a second lookup and is fetched only when a
                        // supervisor id exists; GetWorkingGroupMembersForSupervisor depends on
                        // this name being non-empty.
                        if (resource.Supervisor.Id != null && resource.Supervisor.Id.Length > 0)
                        {
                            resource.Supervisor.Name = this.GetResourceName(resource.Supervisor);
                        }

                        // NTName is loaded only when the row's type is WorkerResource.
                        if (resource.Identity.ResourceType == ResourceType.WorkerResource)
                        {
                            resource.NTName = this.GetNTName(resourceId);
                        }

                        // Members and extension fields come from further queries run after the
                        // main row is mapped, and onlyGetExternal is passed on to the member
                        // query.
                        resource.AssociatedResources = this.GetMembersOf3(resourceId, onlyGetExternal);
                        resource.ExtensionFields = this.GetResourceExtension(resource.Identity);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RsIdentityNotExisting, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }

            return resource;
        }

        /// <summary>
        /// Returns the Resource Summary of the members in the users
        /// supervised working group.
        /// </summary>
        /// <param name="resourceIdentity">Specifies ResourceIdentity for which users are needed</param>
        /// <param name="includeUser">Whether resource identity should be included in the collection or not</param>
        /// <param name="returnEmailId">Whether resource email id should be included in the collection or not</param>
        /// <returns>Resource Summary for Users in the Supervised working group.</returns>
        public ResourceSummaryCollection GetWorkingGroupMembersForSupervisor(ResourceIdentity resourceIdentity, bool includeUser, bool returnEmailId)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);

            ResourceSummaryCollection resourceSummaryCollection = new ResourceSummaryCollection();
            ResourceSummary resourceSummary = null;

            try
            {
                // The caller's working group is looked up first; an empty id means the caller
                // belongs to none, and the else branch below handles that case.
                string resourceId = this.GetWorkingGroupForResource(resourceIdentity.Id).Id;

                if (resourceId != null && resourceId.Length > 0)
                {
                    ResourceIdentity workingGroupIdentity = new ResourceIdentity();
                    workingGroupIdentity.Id = resourceId;

                    // Loading the group raises RsIdentityNotExisting if the group row is missing,
                    // and that user exception is not caught here.
                    WorkerGroupResource workerGroup = this.GetWorkerGroupResourceInfo(workingGroupIdentity, false);

                    // Members are listed only when the caller is the group's supervisor and the
                    // supervisor name was resolved. For example, if caller A supervises group G
                    // with runtime members B and C, the result holds B and C, plus A when
                    // includeUser is set. If A is not G's supervisor, nothing is added here.
                    if (workerGroup != null && workerGroup.Supervisor != null && workerGroup.Supervisor.Name != null &&
                        workerGroup.Supervisor.Name.Length > 0 && resourceIdentity.Id == workerGroup.Supervisor.Id)
                    {
                        // returnEmailId is passed to the member query, and each summary copies
                        // member.Identity.EmailAddress.
                        ResourceCollection members = GetRuntimeMembersOfGroup(workingGroupIdentity, returnEmailId);

                        foreach (Resource member in members)
                        {
                            resourceSummary = new ResourceSummary(
                                member.Identity.Id, member.Identity.Name, member.Identity.ResourceType, member.Server.Id, member.Identity.EmailAddress);
                            resourceSummaryCollection.Add(resourceSummary);
                        }

                        if (includeUser)
                        {
                            bool addUser = true;

                            // The linear scan stops at the first match, so the caller is not
                            // listed twice when already a member of the group.
                            for (int i = 0; addUser && i < resourceSummaryCollection.Count; i++)
                            {
                                if (resourceSummaryCollection[i].Identity.Id == resourceIdentity.Id)
                                {
                                    addUser = false;
                                }
                            }

                            if (addUser)
                            {
                                WorkerResource workerResource = GetWorkerResource(resourceIdentity, false);
                                resourceSummary = new ResourceSummary(
                                    workerResource.Identity.Id, workerResource.Identity.Name, workerResource.Identity.ResourceType, workerResource.Server.Id,
                                    workerResource.Identity.EmailAddress);

                                resourceSummaryCollection.Add(resourceSummary);
                            }
                        }
                    }

                    // When no members were added, because the caller is not the supervisor or the
                    // group is empty, includeUser still yields a list holding just the caller.
                    if (resourceSummaryCollection.Count == 0)
                    {
                        if (includeUser)
                        {
                            WorkerResource workerResource = GetWorkerResource(resourceIdentity, false);
                            resourceSummary = new ResourceSummary(
                                workerResource.Identity.Id, workerResource.Identity.Name, workerResource.Identity.ResourceType, workerResource.Server.Id,
                                workerResource.Identity.EmailAddress);
                            resourceSummaryCollection.Add(resourceSummary);
                        }
                    }

                    // Sorting uses the ResourceSummary ordering; the else branch returns at most
                    // one entry and is not sorted.
                    resourceSummaryCollection.Sort();
                }
                else
                {
                    if (includeUser && resourceIdentity.Id.Length > 0)
                    {
                        WorkerResource workerResource = GetWorkerResource(resourceIdentity, false);
                        resourceSummary = new ResourceSummary(
                            workerResource.Identity.Id, workerResource.Identity.Name, workerResource.Identity.ResourceType,
                            workerResource.Server.Id, workerResource.Identity.EmailAddress);

                        resourceSummaryCollection.Add(resourceSummary);
                    }
                }

                return resourceSummaryCollection;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }
        }

        /// <summary>
        /// Returns resource name using the passed in id.
        /// </summary>
        /// <param name="resourceId">Specifies the resource id</param>
        /// <returns>Returns resource name using the passed in id</returns>
        public string GetResourceNameUsingId(string resourceId)
        {
            // No argument check is made here; the id is converted to binary and passed straight to
            // the query.
            string resourceName = string.Empty;

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = @"SELECT RESOURCE_NAME FROM AW_RESOURCE
                                                WHERE RESOURCE_ID = @resourceID";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sqlCommand);
                dba.AddInParameter(dbCommand, "@resourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    // A missing row raises RsResourceNotExisting, which GetResourceNamesUsingIds
                    // depends on to mark unknown ids. The name is trimmed on both ends.
                    if (dataReader.Read())
                    {
                        resourceName = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RsResourceNotExisting, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }

            return resourceName;
        }

        /// <summary>
        /// Returns resources names using the passed in ids.
        /// </summary>
        /// <param name="resourceIdentities">Specifies the resource ids</param>
        /// <returns>Returns collection of resource with name for Ids</returns>
        public ResourceIdentityCollection GetResourceNamesUsingIds(ResourceIdentityCollection resourceIdentities)
        {
            ArgumentValidator.ValidateForNotNull("resources", resourceIdentities);

            try
            {
                // Names are filled in place on the caller's identities, with one query per
                // identity, and the same collection is returned.
                if (resourceIdentities.Count > 0)
                {
                    foreach (ResourceIdentity identity in resourceIdentities)
                    {
                        bool setUnknownName = false;
                        try
                        {
                            identity.Name = this.GetResourceNameUsingId(identity.Id);
                        }
                        catch (DalsaTix.Common.ErrorHandling.UserException ue)
                        {
                            if (ue.ErrorCode == ErrorCode.RsResourceNotExisting)
                            {
                                setUnknownName = true;
                            }
                            else
                            {
                                throw;
                            }
                        }
                        finally
                        {
                            // The finally block runs on every path, so an identity whose lookup
                            // failed or returned an empty name ends up named "Unknown", even when
                            // an unrelated user exception is then rethrown. For example, ids X
                            // (found as "Alpha") and Y (no row) become "Alpha" and "Unknown".
                            if (setUnknownName || string.IsNullOrEmpty(identity.Name))
                            {
                                identity.Name = "Unknown";
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }

            return resourceIdentities;
        }

        /// <summary>
        /// Returns a resource summary collection with the filtered resources for the
        /// specified session id.
        /// Filters resource by category and type.
        /// </summary>
        /// <param name="sessionId">Specifies Session id</param>
        /// <param name="categoryId">Specifies Category Id</param>
        /// <param name="resourceType">Specifies Resource Type using Resource Type Enumerator</param>
        /// <param name="resourceIconSetting">Specifies Resource Icon Settings</param>
        /// <returns>Resource Summary Collection based on filteration</returns>
        public ResourceSummaryCollection GetResourcesUsingCategoryAndType(string sessionId, string categoryId, short resourceType, ResourceIconSettings resourceIconSetting)
        {
            ArgumentValidator.ValidateForNotNull("resourceIconSetting", resourceIconSetting);

            try
            {
                ResourceSummaryCollection resourceSummaries = new ResourceSummaryCollection();

                // The reader comes from GetResourcesData, filtered by session, category and type,
                // and it is disposed when mapping ends. Columns 0, 1, 2 and 6 supply the id, name,
                // type and server id.
                using (DatabaseReader dataReader = this.GetResourcesData(sessionId, categoryId, resourceType))
                {
                    while (dataReader.Read())
                    {
                        ResourceSummary resourceSummary = new ResourceSummary();
                        resourceSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        resourceSummary.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        resourceSummary.ResourceType = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resourceSummary.Server = new ServerIdentity();
                        resourceSummary.Server.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));

                        if (resourceIconSetting != null)
                        {
                            // The image URL is computed from the resourceType argument, so every
                            // summary from one call gets the same URL.
                            resourceSummary.ResourceImageUrl = this.GetResourceImageUrl((ResourceType)resourceType, resourceIconSetting);
                        }

                        resourceSummaries.Add(resourceSummary);
                    }
                }

                return resourceSummaries;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbGeneralDatabaseError, dbException);
            }
        }
    }
}
