/*
 * Reads resource data from the main SQL Server database: profiles and pictures, settings XML,
 * category links, role and group members, and skill and security checks. Each public method builds
 * its own DatabaseAccessor from MainDBConnectionString, binds resource and category ids as binary
 * after converting them from hex strings with BinaryConverter, and maps each reader row into model
 * objects. A DbException raised inside a method's try block is rethrown as a system exception with
 * ErrorCode.DBConnectionError. GetParameterList and the ProcessInClause helpers build numbered
 * parameter names such as @X0, @X1 for IN lists, and callers must bind parameters with the same
 * prefix and indexes.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Repository.SqlCommon
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Integration.Common.Xml;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.SpaPackages;
    using StringCollection = System.Collections.Specialized.StringCollection;

    #endregion Using Directives

    /// <summary>
    /// Resource service class that handles the resource functionalities.
    /// </summary>
    /// <remarks>
    /// 1. This class is thread safe - all its methods are self-contained.
    /// 2. Any method's failure should be handled in the client code with a "catch" block
    /// </remarks>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Gets the List of Resource Identities for Categories List.
        /// </summary>
        /// <param name="packageArtifactFilter">Category Identities.</param>
        /// <returns>
        /// A collection of Resource Identities.
        /// </returns>
        public ResourceIdentityCollection GetResourceIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // A null filter throws here, before any connection is opened.
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            // Stays null when there are no categories. That null decides whether category
            // parameters are bound below and which date-filter branch is taken.
            var sCategoryIds = (string)null;
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                // For example, three categories give "@CategoryId0, @CategoryId1, @CategoryId2".
                // The loop further down binds those exact names by the same index.
                sCategoryIds = GetParameterList("@CategoryId", packageArtifactFilter.Categories.Count);
            }

            var resources = new ResourceIdentityCollection(); 
            try
            {
                var dbHelper = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Default text, kept as it is when neither filter flag is set.
                string sql = @"SELECT RESOURCE_ID, RESOURCE_NAME, RESOURCE_TYPE FROM AW_RESOURCE WHERE
                               RESOURCE_ID  <> @SystemResourceId AND
                               RESOURCE_ID <> @CustomerResourceId AND
                               CATEGORY_ID in ( " + sCategoryIds + ")";

                // This branch is checked first, so when both flags are set the category-only text
                // wins and no date condition appears in the query.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    sql = @"SELECT RESOURCE_ID, RESOURCE_NAME, RESOURCE_TYPE FROM AW_RESOURCE WHERE
                               RESOURCE_ID  <> @SystemResourceId AND
                               RESOURCE_ID <> @CustomerResourceId AND
                               CATEGORY_ID in ( " + sCategoryIds + ")";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && sCategoryIds != null)
                {
                    // The start date is inclusive, and the category list is still applied.
                    sql = @"SELECT RESOURCE_ID, RESOURCE_NAME, RESOURCE_TYPE FROM AW_RESOURCE WHERE
                               RESOURCE_ID  <> @SystemResourceId AND
                               RESOURCE_ID <> @CustomerResourceId AND
                               CATEGORY_ID in ( " + sCategoryIds + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    // The end bound is appended only when present, and it is bound under the same
                    // condition further down, so the text and the parameters stay in step.
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sql += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && sCategoryIds == null)
                {
                    // With no categories, the date range alone filters all resources apart from
                    // the two excluded ids.
                    sql = @"SELECT RESOURCE_ID, RESOURCE_NAME, RESOURCE_TYPE FROM AW_RESOURCE WHERE
                               RESOURCE_ID  <> @SystemResourceId AND
                               RESOURCE_ID <> @CustomerResourceId AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        sql += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }

                }

                // sql is always assigned above, so the resource-type restriction is added in every
                // branch. Each branch text ends in a complete condition, so appending an AND
                // clause is valid.
                if (!string.IsNullOrWhiteSpace(sql))
                {
                     // Limits the result to the three worker-like types, whose values are bound as
                     // Int16 further down.
                     sql += " AND RESOURCE_TYPE IN (@Worker, @GroupOfWorkers, @ExternalWorker)";
                }
                
                var dbCommand = dbHelper.GetSqlStringCommand(sql);
                // These two fixed ids are excluded from every result. They are passed as binary
                // like any other resource id.
                dbHelper.AddInParameter(dbCommand, "@SystemResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD10"));
                dbHelper.AddInParameter(dbCommand, "@CustomerResourceId",DbType.Binary,BinaryConverter.ConvertStringToByte("BCE5F4910FB311D493A7005004AE9629"));

                if (sCategoryIds != null)
                {
                    for (int i = 0; i < packageArtifactFilter.Categories.Count; i++)
                    {
                        // Index i matches the numbering produced by GetParameterList, so every
                        // @CategoryIdN in the text gets a value.
                        dbHelper.AddInParameter(dbCommand, "@CategoryId" + i.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(packageArtifactFilter.Categories[i]));
                    }
                }

                // Start and end dates are bound whenever the date flag is set, even if the
                // category branch left the date condition out of the text.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    dbHelper.AddInParameter(dbCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        dbHelper.AddInParameter(dbCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }

                dbHelper.AddInParameter(dbCommand, "@Worker", DbType.Int16, (short)ResourceType.Worker);
                dbHelper.AddInParameter(dbCommand, "@GroupOfWorkers", DbType.Int16, (short)ResourceType.GroupOfWorkers);
                dbHelper.AddInParameter(dbCommand, "@ExternalWorker", DbType.Int16, (short)ResourceType.ExternalWorker);

                // The using block disposes the reader once all rows are read.
                using (var dr = dbHelper.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        ResourceIdentity ri = new ResourceIdentity();
                        // Converts the binary id back to its string form, the reverse of
                        // ConvertStringToByte used for parameters.
                        ri.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        ri.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        ri.ResourceType = (ResourceType)(Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture));
                        // Added through AddUnique, whereas GetRoleMembers uses plain Add and
                        // relies on DISTINCT in its query.
                        resources.AddUnique(ri);
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated. Any other exception, such as a failed cast on a
                // column, propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBConnectionError, ex);
            }

            return resources;
        }

        /// <summary>
        /// Gets the Role members from the database.
        /// </summary>
        /// <returns>A collection of ResourceIdentities.</returns>
        /// <param name="processIds">Process Ids</param>
        public ResourceIdentityCollection GetRoleMembers(StringCollection processIds)
        {
            // Only null is rejected. The count is used as-is to size the parameter list.
            ArgumentValidator.ValidateForNotNull("processIds", processIds);
            ResourceIdentityCollection idsCollection = new ResourceIdentityCollection();
            try
            {
                DatabaseAccessor dbHelper = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // One numbered placeholder for each process id, in collection order.
                var sProcessIds = GetParameterList("@ProcessId", processIds.Count);
                // Finds the role ids linked to the processes, then the members of those role
                // groups, then joins to AW_RESOURCE for name and type. DISTINCT collapses a member
                // who sits in several roles, and NOLOCK reads without taking shared locks, so
                // uncommitted rows can appear.
                var sql = @"SELECT DISTINCT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_TYPE,AW_RESOURCE.RESOURCE_NAME
						     FROM AW_RESOURCE WITH (NOLOCK), GROUP_MEMBERS (NOLOCK) WHERE
							 AW_RESOURCE.RESOURCE_ID = GROUP_MEMBERS.MEMBER_RESOURCE_ID AND
							 GROUP_RESOURCE_ID IN (SELECT ROLE_ID FROM BUSINESS_PROCESS_ROLES WITH (NOLOCK)
												  WHERE PROCESS_ID IN (" + sProcessIds + "))";

                DatabaseCommand dbCommand = dbHelper.GetSqlStringCommand(sql);
                int processIndex = 0;
                // foreach visits ids in the same order GetParameterList numbered them, and
                // processIndex supplies the matching suffix.
                foreach (string processId in processIds)
                {
                    dbHelper.AddInParameter(dbCommand, "@ProcessId" + processIndex.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    processIndex++;
                }
                using (var dr = dbHelper.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        ResourceIdentity identity = new ResourceIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        // Column order in this query is id, type, name, which differs from
                        // GetResourceIdentitiesForCategories.
                        identity.ResourceType = (ResourceType)(Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture));
                        identity.Name = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        idsCollection.Add(identity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBConnectionError, ex);
            }

            return idsCollection;
        }

        /// <summary>
        /// Gets the Resource Profile Picture
        /// </summary>
        /// <remarks>
        /// If found, it is up to the caller to dispose the returned Stream.
        /// </remarks>
        /// <param name="resourceId">Resource Id.</param>
        /// <returns>
        /// A Stream instance containing the Profile.
        /// Could be NULL
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream needs to be returned")]
        public Stream GetResourceProfilePicture(string resourceId)
        {
            // Remains null when no row matches or PROFILE_PICTURE is null, and that null is what
            // the caller receives.
            Stream picture = null;

            // Validation sits outside the try, so its exception is never wrapped as a database
            // error.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            try
            {
                string sql = @"SELECT PROFILE_PICTURE FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                DatabaseAccessor dbHelper = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbHelper.GetSqlStringCommand(sql);
                dbHelper.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                using (var dr = dbHelper.ExecuteReader(dbCommand))
                {
                    // A resource id is expected to match at most one row. If several match, the
                    // last non-null picture is kept.
                    while (dr.Read())
                    {
                        if (dr.GetColumnValue(0) != DBNull.Value)
                        {
                            // The stream wraps the column's byte array in memory, and the caller
                            // owns and disposes it as the remarks state.
                            picture = new MemoryStream((byte[])dr.GetColumnValue(0));                            
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBConnectionError, ex);
            }

            return picture;
        }

        /// <summary>
        /// Gets the Current Profile of the Current Logged on Resource.
        /// </summary>
        /// <returns>Resource Profile Instance.</returns>
        public ResourceProfile2 GetResourceProfile(string resourceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            // Returned even when no row matches, in which case it keeps its constructed defaults.
            ResourceProfile2 profile = new ResourceProfile2();
            try
            {
                // The LEFT OUTER JOIN keeps resources without a working category. The XQuery reads
                // the first DefaultDesigner element of SETTINGS_XML as INT, and ISNULL turns a
                // missing element or a null column into 0.
                string sql = @"SELECT WORKING_CATEGORY_ID,
                            CATEGORY.NAME AS WORK_CAT_NAME,
                            RESOURCE_NAME,
                            PROFILE_PICTURE_FILENAME,
                            PROFILE_SETTINGS,
                            ISNULL(SETTINGS_XML.value('(ResourceExtraSettings/DefaultDesigner)[1]','INT'),0)
                            FROM
                            AW_RESOURCE 
                            LEFT OUTER JOIN CATEGORY   ON CATEGORY.CATEGORY_ID = WORKING_CATEGORY_ID
                            WHERE
                            RESOURCE_ID = @ResourceId";

                DatabaseAccessor dbHelper = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbHelper.GetSqlStringCommand(sql);
                dbHelper.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                using (var dr = dbHelper.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {   
                        // Column 0 is cast directly to byte[], while column 3 below is checked for
                        // null first.
                        profile.WorkingCategory.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        profile.WorkingCategory.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        profile.DisplayName = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        // A null PROFILE_PICTURE_FILENAME becomes an empty string instead of null.
                        profile.ProfilePictureName = dr.IsDBNull(3) ? string.Empty : Convert.ToString(dr.GetColumnValue(3), CultureInfo.InvariantCulture).TrimEnd();
                        profile.Identity.Id = resourceId;
                        // The identity name and DisplayName both come from RESOURCE_NAME, and the
                        // identity id is the caller's string rather than the value read back.
                        profile.Identity.Name = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        string sSettings = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The SQL value is INT while the conversion is to Int16, so a stored value
                        // outside the short range raises OverflowException.
                        profile.DefaultDesigner = Convert.ToInt16(dr.GetColumnValue(5),CultureInfo.InvariantCulture);
                        ResourceProfileSettings profileSettings = new ResourceProfileSettings();
                        // Convert.ToString turns DBNull into an empty string, so a null
                        // PROFILE_SETTINGS skips parsing and leaves UseRecentList at its default.
                        if (!String.IsNullOrEmpty(sSettings))
                        {
                            // The text is loaded as an XML document and its OuterXml is
                            // deserialized. UseRecentList is the only value copied from the
                            // result.
                            profileSettings = (ResourceProfileSettings)XmlConverter.ConvertFromXml(XmlHelper.GetXmlDocument(sSettings, null).OuterXml.ToString(), typeof(ResourceProfileSettings));
                            profile.UseRecentList = profileSettings.UseRecentList;
                        }                       
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBConnectionError, ex);
            }

            return profile;
        }

        /// <summary>
        /// Gets the Resources Associated Categories.
        /// </summary>
        /// <param name="resourceIds">A collection of Resource Ids.</param>
        /// <returns>
        /// A collection of Resource Summaries
        /// </returns>
        public ResourceSummaryCollection GetResourcesAssociatedCategories(StringCollection resourceIds)
        {
            ArgumentValidator.ValidateForNotNull("resourceIds", resourceIds);
            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            // An empty collection returns at once, which avoids building a query with an empty IN
            // list.
            if (resourceIds.Count == 0)
            {
                return resources;
            }

            try
            {
                // CATEGORY is joined twice: C1 gives the home category name (column 2) and C2
                // gives the working category name (column 4). RESOURCE_TYPE is column 5.
                var sql = @"SELECT RESOURCE_ID, AW_RESOURCE.CATEGORY_ID, C1.NAME, AW_RESOURCE.WORKING_CATEGORY_ID, C2.NAME, RESOURCE_TYPE FROM AW_RESOURCE
                                LEFT OUTER JOIN CATEGORY C1 ON C1.CATEGORY_ID = AW_RESOURCE.CATEGORY_ID
                                LEFT OUTER JOIN CATEGORY C2 ON C2.CATEGORY_ID = AW_RESOURCE.WORKING_CATEGORY_ID
                                WHERE AW_RESOURCE.RESOURCE_ID IN (" + GetParameterList("@ResourceId", resourceIds.Count) + ")";


                DatabaseAccessor dbHelper = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbHelper.GetSqlStringCommand(sql);
                int resourceIndex = 0;
                foreach (string resourceId in resourceIds)
                {
                    // The same index-based naming as GetParameterList, so @ResourceId0 holds the
                    // first id in enumeration order.
                    dbHelper.AddInParameter(dbCommand, "@ResourceId" + resourceIndex.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                    resourceIndex++;
                }
                using (var dr = dbHelper.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        ResourceSummary summary = new ResourceSummary();
                        summary.Identity = new ResourceIdentity();
                        summary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        summary.Identity.ResourceType = (ResourceType)Convert.ToInt16(dr.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The home category id is cast without a null check, unlike the working
                        // category below.
                        summary.Category.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(1));
                        summary.Category.Name = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The working category is optional. When WORKING_CATEGORY_ID is null,
                        // WorkingCategory keeps its default values.
                        if (!dr.IsDBNull(3))
                        {
                            summary.WorkingCategory.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                            summary.WorkingCategory.Name = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }

                        resources.Add(summary);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBConnectionError, ex);
            }

            return resources;
        }

        /// <summary>
        /// Gets the Resource Extra Settings for a Resource.
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity.</param>
        /// <returns>A Resource Extra Settings Instance.</returns>
        public ResourceExtraSettings GetResourceExtraSettings(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // Returned as null when the resource exists but SETTINGS_XML is null.
            ResourceExtraSettings extraSettings = null;
            try
            {
                string sql = @"SELECT SETTINGS_XML FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                DatabaseAccessor dbHelper = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbHelper.GetSqlStringCommand(sql);
                dbHelper.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (var dr = dbHelper.ExecuteReader(dbCommand))
                {
                    // Only the first row is read, because RESOURCE_ID selects a single resource.
                    if (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                        {
                            extraSettings = new ResourceExtraSettings();
                            // Deserializes the XML text and replaces the instance created on the
                            // line above.
                            extraSettings = XmlConverter.ConvertFromXml<ResourceExtraSettings>(Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture));
                        }
                    }
                    else
                    {
                        // A missing resource raises a user exception. It is not a DbException, so
                        // it passes through the catch unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFound, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBConnectionError, ex);
            }

            return extraSettings;
        }

        /// <summary>
        /// Gets the Resource Extra Settings with the Git settings of a Resource.
        /// </summary>
        /// <returns>A Resource Extra Settings Instance with its Git settings filled.</returns>
        public ResourceExtraSettings GetGitExtraSettings(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // Starts as an empty instance, so a resource with null SETTINGS_XML still gets a
            // settings object carrying Git details.
            ResourceExtraSettings extraSettings = new ResourceExtraSettings();
            try
            {
                string sql = @"SELECT SETTINGS_XML, EMAIL_ADDRESS, RESOURCE_NAME FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                DatabaseAccessor dbHelper = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dbHelper.GetSqlStringCommand(sql);
                dbHelper.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (var dr = dbHelper.ExecuteReader(dbCommand))
                {
                    if (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                        {
                            // Replaces the empty instance with the stored settings.
                            extraSettings = XmlConverter.ConvertFromXml<ResourceExtraSettings>(Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture));

                        }

                        // Deserialized settings may lack the nested objects, so each level is
                        // created before its fields are written below.
                        if (extraSettings.SourceControlSettings == null)
                        {
                            extraSettings.SourceControlSettings = new SourceControlSettings();
                        }
                        if (extraSettings.SourceControlSettings.GITSettings == null)
                        {
                            extraSettings.SourceControlSettings.GITSettings = new GITSettings();
                        }

                        // A null EMAIL_ADDRESS leaves whatever email the stored XML already
                        // carried.
                        if (!dr.IsDBNull(1))
                        {
                            extraSettings.SourceControlSettings.GITSettings.EmailAddress = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }

                        // The resource name always overwrites any stored value. It is read as a
                        // string with no null check.
                        extraSettings.SourceControlSettings.GITSettings.ResourceName = Convert.ToString(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // An unknown resource id raises ResourceNotFound, the same as in
                        // GetResourceExtraSettings.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFound, null);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBConnectionError, ex);
            }

            return extraSettings;
        }

        private string ProcessInClauseForFJHLoanResourceIds(string sql, string placeholder, ResourceOnLoanCollection objs)
        {
            if (objs == null || objs.Count == 0)
            {
                return RemovePlaceholder(sql, INRESOURCEIDS);
            }

            StringBuilder sb = new StringBuilder("AND FJH.RESOURCE_ID IN (");
            for (int i = 0; i < objs.Count; i++)
            {
                sb.Append(placeholder);
                sb.Append(i);
                // A comma separates every item except the last, which closes the parenthesis
                // instead, so one item gives "(@R0)".
                if (i < objs.Count - 1)
                {
                    sb.Append(", ");
                }
                else
                {
                    sb.Append(")");
                }
            }
            return sql.Replace(INRESOURCEIDS, sb.ToString());
        }

        /// <summary>
        /// Same construction as the FJH version, but it filters on the JH alias.
        /// </summary>
        private string ProcessInClauseForLoanResourceIds(string sql, string placeholder, ResourceOnLoanCollection objs)
        {
            if (objs == null || objs.Count == 0)
            {
                return RemovePlaceholder(sql, INRESOURCEIDS);
            }

            StringBuilder sb = new StringBuilder("AND JH.RESOURCE_ID IN (");
            for (int i = 0; i < objs.Count; i++)
            {
                sb.Append(placeholder);
                sb.Append(i);
                if (i < objs.Count - 1)
                {
                    sb.Append(", ");
                }
                else
                {
                    sb.Append(")");
                }
            }
            return sql.Replace(INRESOURCEIDS, sb.ToString());
        }

        /// <summary>
        /// Same FJH clause, built from a ResourceCollection instead of a loan collection.
        /// </summary>
        private string ProcessInClauseForFJHResourceIds(string sql, string placeholder, ResourceCollection objs)
        {
            if (objs == null || objs.Count == 0)
            {
                return RemovePlaceholder(sql, INRESOURCEIDS);
            }

            StringBuilder sb = new StringBuilder("AND FJH.RESOURCE_ID IN (");
            for (int i = 0; i < objs.Count; i++)
            {
                sb.Append(placeholder);
                sb.Append(i);
                if (i < objs.Count - 1)
                {
                    sb.Append(", ");
                }
                else
                {
                    sb.Append(")");
                }
            }
            return sql.Replace(INRESOURCEIDS, sb.ToString());
        }

        /// <summary>
        /// Same JH clause, built from a ResourceCollection. Only the count matters here, not the
        /// resources themselves.
        /// </summary>
        private string ProcessInClauseForResourceIds(string sql, string placeholder, ResourceCollection resources)
        {
            if (resources == null || resources.Count == 0)
            {
                return RemovePlaceholder(sql, INRESOURCEIDS);
            }

            StringBuilder workerIdsclause = new StringBuilder("AND JH.RESOURCE_ID IN (");
            for (int i = 0; i < resources.Count; i++)
            {
                workerIdsclause.Append(placeholder);
                workerIdsclause.Append(i);
                if (i < resources.Count - 1)
                {
                    workerIdsclause.Append(", ");
                }
                else
                {
                    workerIdsclause.Append(")");
                }
            }
            return sql.Replace(INRESOURCEIDS, workerIdsclause.ToString());
        }

        /// <summary>
        /// string.Replace removes every occurrence of the token, not just the first.
        /// </summary>
        private string RemovePlaceholder(string s, string placeholder)
        {
            return s.Replace(placeholder, string.Empty);
        }

        private static string GetParameterList(string prefix, int count)
        {
            StringBuilder parameterList = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                // The separator comes before every name except the first, so no trailing comma is
                // produced.
                if (i > 0)
                {
                    parameterList.Append(", ");
                }

                parameterList.Append(prefix);
                parameterList.Append(i.ToString(CultureInfo.InvariantCulture));
            }

            return parameterList.ToString();
        }

        /// <summary>
        /// Gets the Runtime Members for the specified Resource Identity
        /// </summary>
        /// <param name="resourceIdentity">Group Id to get the Resource Ids.</param>
        /// <returns>A list of Resource Ids.</returns>
        public ResourceIdentityCollection GetRuntimeMembers(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ResourceIdentityCollection resourceIds = new ResourceIdentityCollection();
            try
            {
                DatabaseAccessor dbHelper = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Reads only the direct members of the group. Members of nested groups are not
                // expanded.
                string sql = @"SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE GROUP_RESOURCE_ID = @GroupResourceId";
                DatabaseCommand dbCommand = dbHelper.GetSqlStringCommand(sql);
                dbHelper.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (DatabaseReader dr = dbHelper.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        ResourceIdentity resourceId = new ResourceIdentity();
                        // Only Id is filled, and Name and ResourceType keep their defaults.
                        resourceId.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        resourceIds.Add(resourceId);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBConnectionError, ex);
            }

            return resourceIds;
        }

        /// <summary>
        /// Validates the resources against the skill and security levels.
        /// </summary>
        /// <returns>A check result that is valid if all resources are valid, with the invalid resources listed.</returns>
        private ValidateResourcesCheck ValidateResourcesInternal(ResourceIdentityCollection resources, short skillLevel, short securityLevel)
        {
            // The result starts out valid and becomes invalid as soon as any resource fails its
            // check.
            var result = new ValidateResourcesCheck();
            result.Valid = true;
            try
            {

                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // One query per resource, all over the same accessor, so the number of round trips
                // grows with the collection size.
                foreach (var resource in resources)
                {
                    // A resource passes only if this query returns a row, that is, when all three
                    // level conditions hold for that id. An id with no matching row also fails.
                    var sql = @"SELECT RESOURCE_ID FROM AW_RESOURCE WHERE AW_RESOURCE.SKILL_LEVEL_MAX <= @SkillLevel AND
								AW_RESOURCE.SKILL_LEVEL_MIN >= @SkillLevel AND
								AW_RESOURCE.SECURITY_LEVEL <= @SecurityLevel
								AND RESOURCE_ID = @ResourceId";

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
                    dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                    dbAccessor.AddInParameter(dbCommand, "@SkillLevel", DbType.Int16, skillLevel);
                    dbAccessor.AddInParameter(dbCommand, "@SecurityLevel", DbType.Int16, securityLevel);
                    using (DatabaseReader dr = dbAccessor.ExecuteReader(dbCommand))
                    {
                        if (!dr.Read())
                        {
                            // The invalid entry carries only the id, not the caller's name or
                            // type.
                            ResourceIdentity emptyResource = new ResourceIdentity();
                            emptyResource.Id = resource.Id;
                            result.Valid = false;
                            result.InvalidResources.Add(emptyResource);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack. Unlike the other methods here, a DbException
                // is not converted to a DBConnectionError system exception.
                throw;
            }

            // If all resources pass, Valid stays true and InvalidResources stays as constructed.
            return result;
        }
    }
}
