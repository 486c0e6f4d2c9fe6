/*
 * Private SQL Server lookups for the resource repository, split over two parts of one partial
 * class, cover delegation, direct and nested subordinates, group membership, manual-allocation
 * exclusions, map resources, session protocol and name search. Each query method creates a
 * DatabaseAccessor on MainDBConnectionString, builds parameterised SQL, binds hex id text as
 * binary, and maps reader columns by position into model objects, converting binary ids back into
 * text. InternalGetSubordinates drives a level-by-level walk through ReadDirectSubordinates and
 * ReadSubordinatesById, and both build rows with ReadSubordinate.
 * GetResourcesAssociatedWithMapInternal and GetMembersOfForExport reuse GetMembersOf3. In the
 * first part every query method except VerifyResourceUpdateSucceeded wraps DbException as a
 * DBErrorOccurred system error, while second-part methods let database errors propagate.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Globalization;
using System.Linq;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Filters Resources which are excluded for manual allocation.
        /// </summary>
        /// <param name="resources">List of resources to be filtered.</param>
        private void FilterResourcesExcludedForMWA(ref Core.Model.Resources.ResourceCollection resources)
        {
            // The collection object is edited in place with RemoveAt, so the caller's collection
            // loses the excluded entries; a null collection fails here before any SQL is built.
            ArgumentValidator.ValidateForNotNull("resources", resources);

            string sqlString = null;
            try
            {
                // isFirstResource turns true once the first placeholder is written; it decides
                // whether a comma precedes the next placeholder and, later, whether the query runs
                // at all.
                bool isFirstResource = false;
                int i = 0;

                sqlString = "SELECT RESOURCE_ID FROM MANUAL_ALLOC_EXCL_RES WHERE RESOURCE_ID IN (";

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // One placeholder per resource, numbered from 0 by i, so three resources give "IN
                // (@ResourceId0,@ResourceId1,@ResourceId2)"; i ends equal to resources.Count and
                // bounds the binding loop below.
                for (int j = 0; j < resources.Count; j++)
                {
                    if (isFirstResource)
                    {
                        sqlString += ",";
                    }

                    sqlString +=  "@ResourceId" + i.ToString(CultureInfo.InvariantCulture);
                    i++;
                    isFirstResource = true;
                }

                sqlString += ")";

                var dbCommand = accessor.GetSqlStringCommand(sqlString);

                // An empty collection leaves the text ending in "IN ()"; the flag skips execution,
                // so nothing is sent to the database and nothing is removed.
                if (isFirstResource)
                {
                    for (int j = 0; j < i; j++)
                    {
                        // Parameter j carries the binary form of resources[j]'s id, pairing with
                        // the placeholder of the same index built above.
                        accessor.AddInParameter(
                            dbCommand,
                            "@ResourceId" + j.ToString(CultureInfo.InvariantCulture),
                            DbType.Binary,
                            resources[j].Identity.Id.ConvertStringToByte());
                    }

                    using (var reader = accessor.ExecuteReader(dbCommand))
                    {
                        // Each row is an id that has an exclusion row; the inner scan removes the
                        // first entry in the collection with that id and stops, so a row removes
                        // at most one entry.
                        while (reader.Read())
                        {
                            string resourceID = ((byte[])reader.GetColumnValue(0)).ConvertByteToString();
                            bool resourceFound = false;

                            for (int j = 0; j < resources.Count && resourceFound == false; j++)
                            {
                                // The match is string equality on converted id text, so it relies
                                // on ConvertByteToString giving the same text form as the ids
                                // already held in the collection.
                                if (resources[j].Identity.Id == resourceID)
                                {
                                    resources.RemoveAt(j);
                                    resourceFound = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is translated, into a system error with DBErrorOccurred that
                // receives the original exception; validation failures and other exceptions pass
                // through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }
        
        /// <summary>
        /// Does Resource has delegators
        /// </summary>
        /// <param name="resourceId">Resource Identity</param>
        /// <returns>Does Resource has delegators</returns>
        private bool DoesResourceHaveDelegatorsInternal(Core.Model.Resources.ResourceIdentity resourceId)
        {
            // Both the identity and its id text must be present; an empty id fails validation
            // before any query runs.
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);
            
            // Any DELEGATION row naming this resource as delegatee makes the result true; only
            // existence matters, so a single Read decides it and further rows are never read.
            string queryString = "SELECT DELEGATOR FROM DELEGATION WHERE DELEGATEE = @ResourceID";

            bool doesResourceHaveDelegators = false;

            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = accessor.GetSqlStringCommand(queryString);

                accessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, resourceId.Id.ConvertStringToByte());

                using (var reader = accessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        doesResourceHaveDelegators = true;
                    }
                }

                return doesResourceHaveDelegators;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }
        
        /// <summary>
        /// Does Resource has delegate
        /// </summary>
        /// <param name="resourceId">Resource Identity</param>
        /// <returns>Does Resource has delegate</returns>
        private bool DoesResourceHaveADelegateInternal(Core.Model.Resources.ResourceIdentity resourceId)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);

            // Same check with the columns swapped: a row where this resource is the DELEGATOR
            // means it has a delegatee, and the result is true.
            string queryString = "SELECT DELEGATEE FROM DELEGATION WHERE DELEGATOR = @ResourceID";

            bool doesResourceHaveDelegators = false;

            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = accessor.GetSqlStringCommand(queryString);

                accessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, resourceId.Id.ConvertStringToByte());

                using (var reader = accessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        doesResourceHaveDelegators = true;
                    }
                }

                return doesResourceHaveDelegators;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }

        /// <summary>
        /// Get Direct subordinates
        /// </summary>
        /// <param name="resourceId">Resource Identity</param>
        /// <param name="categoryId">Category Identity</param>
        /// <param name="useCategory">Use category filter</param>
        /// <param name="resourceType">Resource Type</param>
        /// <param name="returnEmailID">does Return Email ID</param>
        /// <param name="useResourceType">Use resource type filter</param>
        /// <returns>List of Subordinate</returns>
        private Core.Model.Resources.SubordinateCollection GetDirectSubordinatesInternal(
            Core.Model.Resources.ResourceIdentity resourceId,
            Core.Model.Categories.CategoryIdentity categoryId,
            bool useCategory,
            short resourceType,
            bool returnEmailID,
            bool useResourceType)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId.Id);

            // Column order is fixed at 0 id, 1 name, 2 server id, 3 server name, 4 managerial
            // level, and 5 email only when returnEmailID adds it; the reader below depends on
            // these positions.
            string queryString =
                @"SELECT AW_RESOURCE.RESOURCE_ID , AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SERVER_ID,
                            KNOWN_SERVERS.SERVER_NAME, AW_RESOURCE.MANAGERIAL_LEVEL ";
            if (returnEmailID == true)
            {
                queryString += ",AW_RESOURCE.EMAIL_ADDRESS ";
            }
            // The system resource is always left out, and the join to KNOWN_SERVERS drops any
            // resource whose SERVER_ID has no row there.
            queryString += @" FROM AW_RESOURCE , KNOWN_SERVERS
                        WHERE                   
                            AW_RESOURCE.RESOURCE_ID  <> @SystemResourceID
                            AND KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID";
            // Optional conditions are appended only when their flag is set, and the matching
            // parameters are bound under the same flags below, so text and parameters stay in
            // step.
            if (useResourceType == true)
            {
                queryString += " AND AW_RESOURCE.RESOURCE_TYPE = @WorkerType";
            }
            if (useCategory == true)
            {
                queryString += " AND CATEGORY_ID = @CategoryID";
            }
            // The supervisor condition and ORDER BY close every variant, so results come sorted by
            // resource name.
            queryString += " AND AW_RESOURCE.SUPERVISOR_ID = @ResourceID ORDER BY AW_RESOURCE.RESOURCE_NAME ";

            try
            {
                Core.Model.Resources.Subordinate subordinate = null;
                Core.Model.Resources.SubordinateCollection subordinates = new Core.Model.Resources.SubordinateCollection();

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = accessor.GetSqlStringCommand(queryString);

                if (useResourceType == true)
                {
                    // resourceType is a short but is bound as Int32; widening loses nothing.
                    accessor.AddInParameter(dbCommand, "@WorkerType", DbType.Int32, resourceType);
                }

                // This literal is the same id as SystemResourceIdText in the other part of the
                // class and feeds the <> condition above.
                accessor.AddInParameter(dbCommand, "@SystemResourceID", DbType.Binary, "7DF43CCDF24611D2804B00104B71BD10".ConvertStringToByte());
                accessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, resourceId.Id.ConvertStringToByte());
                if (useCategory == true)
                {
                    // categoryId is read only when useCategory is true, so it may be null while
                    // the category filter is off.
                    accessor.AddInParameter(dbCommand, "@CategoryID", DbType.Binary, categoryId.Id.ConvertStringToByte());
                }

                using (var reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // Name and server name are trimmed on both sides; the email is read from
                        // column 5 only when it was selected, otherwise EmailAddress keeps its
                        // default.
                        subordinate = new Core.Model.Resources.Subordinate();
                        subordinate.Identity.Id = ((byte[])reader.GetColumnValue(0)).ConvertByteToString();
                        subordinate.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        subordinate.Server.Id = ((byte[])reader.GetColumnValue(2)).ConvertByteToString();
                        subordinate.Server.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        subordinate.ManagerialLevel = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        if (returnEmailID == true)
                        {
                            subordinate.EmailAddress = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }
                        subordinates.Add(subordinate);
                    }
                }

                return subordinates;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }
        
        /// <summary>
        /// Returns the members of the group.
        /// </summary>
        /// <param name="resourceId">Resource Identity</param>
        /// <param name="onlyGetExternal">Whether to only get external.</param>
        /// <returns>list of all the member resources of the specified group.</returns>
        private Core.Model.Resources.ResourceIdentityCollection GetMembersOf3(string resourceId, bool onlyGetExternal = false)
        {
            // Only null is rejected here; unlike the delegation checks, an empty id text is not
            // validated.
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);

            try
            {
                // Rows come from GROUP_MEMBERS_DESIGN for this group where SOURCE_RESOURCE_ID
                // equals GROUP_RESOURCE_ID, that is, rows whose source is the group itself; rows
                // with any other source are not returned. The IN subquery repeats the group filter
                // that the join also applies.
                string queryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, KNOWN_SERVERS.SERVER_NAME,
                                GROUP_MEMBERS_DESIGN.INTERNAL, GROUP_MEMBERS_DESIGN.RESOURCE_TYPE
                                FROM AW_RESOURCE, KNOWN_SERVERS,GROUP_MEMBERS_DESIGN WHERE RESOURCE_ID IN
                                    (SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK) WHERE GROUP_RESOURCE_ID = @ResourceId)
                                 AND AW_RESOURCE.SERVER_ID = KNOWN_SERVERS.SERVER_ID
                                 AND GROUP_MEMBERS_DESIGN.MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                                 AND SOURCE_RESOURCE_ID=GROUP_RESOURCE_ID AND
                                GROUP_MEMBERS_DESIGN.GROUP_RESOURCE_ID = @ResourceId ";

                // INTERNAL = 0 keeps only members not marked internal; GetMembersOfForExport calls
                // this with onlyGetExternal set to true.
                if (onlyGetExternal == true)
                {
                    queryString += @" AND GROUP_MEMBERS_DESIGN.INTERNAL = 0 ";
                }

                queryString += " ORDER BY AW_RESOURCE.RESOURCE_NAME";

                var resources = new Core.Model.Resources.ResourceIdentityCollection();

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = accessor.GetSqlStringCommand(queryString);

                accessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, resourceId.ConvertStringToByte());

                using (var reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var resource = new Core.Model.Resources.ResourceIdentity();
                        resource.Id = ((byte[])reader.GetColumnValue(0)).ConvertByteToString();
                        resource.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        // The type comes from GROUP_MEMBERS_DESIGN.RESOURCE_TYPE at index 4, not
                        // from AW_RESOURCE; the name is only right-trimmed, and a null name
                        // becomes empty.
                        resource.ResourceType = (Core.Model.Enumerations.ResourceType)(Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture));
                        resources.Add(resource);
                    }

                    return resources;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }
        
        /// <summary>
        /// Returns the members of the group.
        /// </summary>
        /// <param name="resourceId">Resource Id for which details need to be retrieved.</param>
        /// <param name="onlyGetExternal">Whether to only get external.</param>
        /// <returns>list of all the member resources of the specified group.</returns>
        private Core.Model.Resources.ResourceIdentityCollection GetMembersOf4(string resourceId, bool onlyGetExternal = false)
        {
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);

            try
            {
                // Same query as GetMembersOf3 with MANAGERIAL_LEVEL added as column 5, so the
                // shared indexes 0 to 4 read the same columns in both methods.
                string queryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, KNOWN_SERVERS.SERVER_NAME,
                                GROUP_MEMBERS_DESIGN.INTERNAL, GROUP_MEMBERS_DESIGN.RESOURCE_TYPE, AW_RESOURCE.MANAGERIAL_LEVEL 
                                FROM AW_RESOURCE, KNOWN_SERVERS,GROUP_MEMBERS_DESIGN WHERE RESOURCE_ID IN
                                    (SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK) WHERE GROUP_RESOURCE_ID = @ResourceId)
                                 AND AW_RESOURCE.SERVER_ID = KNOWN_SERVERS.SERVER_ID
                                 AND GROUP_MEMBERS_DESIGN.MEMBER_RESOURCE_ID = AW_RESOURCE.RESOURCE_ID
                                 AND SOURCE_RESOURCE_ID=GROUP_RESOURCE_ID AND
                                GROUP_MEMBERS_DESIGN.GROUP_RESOURCE_ID = @ResourceId ";

                if (onlyGetExternal == true)
                {
                    queryString += @" AND GROUP_MEMBERS_DESIGN.INTERNAL = 0 ";
                }

                queryString += " ORDER BY AW_RESOURCE.RESOURCE_NAME";

                var resources = new Core.Model.Resources.ResourceIdentityCollection();

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = accessor.GetSqlStringCommand(queryString);

                accessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, resourceId.ConvertStringToByte());

                using (var reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var resource = new Core.Model.Resources.ResourceIdentity();
                        resource.Id = ((byte[])reader.GetColumnValue(0)).ConvertByteToString();
                        resource.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        resource.ResourceType = (Core.Model.Enumerations.ResourceType)(Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture));
                        // ManagerialLevel is the only value this variant adds to each identity
                        // beyond what GetMembersOf3 fills.
                        resource.ManagerialLevel = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        resources.Add(resource);
                    }

                    return resources;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }
        
        /// <summary>
        /// Gets the resource image URL.
        /// </summary>
        /// <param name="resourceType">Resource Type</param>
        /// <param name="resIconSetting">Resource Icon setting</param>
        /// <returns>Uri of thr image</returns>
        private Uri GetResourceImageUrl(Core.Model.Enumerations.ResourceType resourceType, Core.Model.Resources.ResourceIconSettings resIconSetting)
        {
            Uri imageURL = null;
            // Worker, Group and ExternalResource each map to their own icon; any other type, such
            // as GroupOfWorkers or a role kind, falls back to the worker icon.
            switch (resourceType)
            {
                case Core.Model.Enumerations.ResourceType.Worker:
                    imageURL = resIconSetting.WorkerResourceIconUrl;
                    break;

                case Core.Model.Enumerations.ResourceType.Group:
                    imageURL = resIconSetting.GroupIconUrl;
                    break;

                case Core.Model.Enumerations.ResourceType.ExternalResource:
                    imageURL = resIconSetting.ExternalResourceIconUrl;
                    break;

                default:
                    imageURL = resIconSetting.WorkerResourceIconUrl;
                    break;
            }

            return imageURL;
        }
        
        /// <summary>
        /// Working Group is present in the system or not.
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>True if working group is present else false</returns>
        private bool IsWorkingGroupPresentOnSystem(Core.Model.Resources.ResourceIdentity resourceIdentity)
        {
            // Only the identity is null-checked; its Id is converted without a separate check.
            ArgumentValidator.ValidateForNotNull("WorkingGroup", resourceIdentity);

            // The RESOURCE_TYPE condition makes the result true only for a row stored as
            // ResourceType.Group; an existing id of any other type returns false.
            string queryString = "SELECT 1 FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId AND RESOURCE_TYPE = @ResourceType";

            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = accessor.GetSqlStringCommand(queryString);

                accessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, resourceIdentity.Id.ConvertStringToByte());
                accessor.AddInParameter(dbCommand, "@ResourceType", DbType.Int16, (short)Core.Model.Enumerations.ResourceType.Group);

                using (var reader = accessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }
        
        private Core.Model.Resources.ResourceExtensionFieldCollection GetResourceExtension(Core.Model.Resources.ResourceIdentity resourceIdentity)
        {
            // Extension fields come from the server repository's entity store, not from SQL here:
            // the instance is looked up by the resource id, then its definition by the instance's
            // definition identity.
            var repository = Core.Model.Factories.RepositoryFactory.CreateServerRepository();
            var resourceExtensionFields = new Core.Model.Resources.ResourceExtensionFieldCollection();
            var identity = new Core.Model.Entities.SPPEntityInstanceIdentity();
            identity.Id = resourceIdentity.Id;
            // Starts non-null but is replaced by whatever GetEntityDefinition returns when an
            // instance exists; with no instance the check below already yields an empty result.
            var entityDefinition = new Core.Model.Entities.SPPEntityDefinition();

            var entity = repository.GetEntityInstance(identity, Core.Model.Enumerations.DataFormat.Internal, null);
            if (entity != null)
            {
                entityDefinition = repository.GetEntityDefinition(entity.EntityDefinitionIdentity, Core.Model.Enumerations.DataFormat.Internal, null);
            }
            
            // A missing instance, definition or entity part, or an empty field list on either
            // side, gives an empty collection instead of throwing.
            if (entity != null && entityDefinition != null && entityDefinition.Entity != null && entity.Entity != null)
            {
                var allFields = entityDefinition.Entity.DataFieldsEntity.Fields;
                var coreFields = entity.Entity.DataFieldsEntity.Fields;
                if (coreFields.Count > 0 && allFields.Count > 0)
                {
                    // The result follows the definition's field order; fields that exist only on
                    // the instance are never added.
                    foreach (var defaultEntensionField in allFields)
                    {
                        // Fields pair by ID ignoring case, so a definition field "Dept" finds an
                        // instance field "DEPT".
                        var settingEntityField = coreFields.FirstOrDefault(item => item.Field.ID.Equals(defaultEntensionField.Field.ID, StringComparison.OrdinalIgnoreCase));
                        if (settingEntityField == null)
                        {
                            ////field not found in the instance, use the definition's metadata.
                            var resourceExtensionField = new Core.Model.Resources.ResourceExtensionField();
                            resourceExtensionField.Id = defaultEntensionField.Field.ID;
                            resourceExtensionField.Name = defaultEntensionField.Field.Name;
                            resourceExtensionField.FieldType = defaultEntensionField.Field.Type;
                            resourceExtensionField.Value = defaultEntensionField.Field.Value;
                            resourceExtensionFields.Add(resourceExtensionField);
                        }
                        else if (!StringHelper.CompareStrings(settingEntityField.Field.Name, "RESOURCE_ID"))
                        {
                            // A matched instance field whose name compares equal to RESOURCE_ID
                            // through StringHelper.CompareStrings is skipped entirely; every other
                            // definition field is added exactly once.
                            var resourceExtensionField = new Core.Model.Resources.ResourceExtensionField();

                            resourceExtensionField.Id = defaultEntensionField.Field.ID;
                            resourceExtensionField.Name = defaultEntensionField.Field.Name;

                            // The instance's value is used only when the IDs are equal under
                            // ordinary == and the types agree. A pair matched above only
                            // case-insensitively, such as "Dept" and "DEPT", or a field whose type
                            // differs from the definition, takes the definition's type and default
                            // value instead.
                            if (defaultEntensionField.Field.ID == settingEntityField.Field.ID 
                                && defaultEntensionField.Field.Type == settingEntityField.Field.Type)
                            {
                                resourceExtensionField.FieldType = settingEntityField.Field.Type;
                                resourceExtensionField.Value = settingEntityField.Field.Value;
                            }
                            else
                            {
                                resourceExtensionField.FieldType = defaultEntensionField.Field.Type;
                                resourceExtensionField.Value = defaultEntensionField.Field.Value;
                            }
                            resourceExtensionFields.Add(resourceExtensionField);
                        }
                    }
                }
            }

            return resourceExtensionFields;
        }
        
        /// <summary>
        /// Get string format for Categories in a resource search.
        /// </summary>
        /// <param name="category">category from which search starts</param>
        /// <param name="subCategories">list of subcategories in the search</param>
        /// <returns>string format for Categories in a resource search</returns>
        [
            SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            Justification = "May need again")]
        private string SubCategoriesString(Core.Model.Categories.CategoryIdentity category, Core.Model.Categories.CategoryIdentityCollection subCategories)
        {
            // Placeholders start at @CategoryValue1 and add one per subcategory: two subcategories
            // give " @CategoryValue1,  @CategoryValue2,  @CategoryValue3". Whoever binds the
            // values must use these exact names in this order.
            int index = 1;

            string categories = " @CategoryValue" + index.ToString(CultureInfo.InvariantCulture);
            index++;

            // A null or empty subcategory list yields only the first placeholder.
            if (subCategories != null && subCategories.Count > 0)
            {
                for (int i = 0; i < subCategories.Count; i++)
                {
                    categories += ",  @CategoryValue" + index.ToString(CultureInfo.InvariantCulture);
                    index++;
                }
            }

            return categories;
        }

        /// <summary>
        /// Verifies that update succeeded
        /// </summary>
        /// <param name="resource">Resource</param>
        private void VerifyResourceUpdateSucceeded(Core.Model.Resources.Resource resource)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);

            // Self-join where RES2 is the resource and RES1 is the resource named in its
            // LAST_MODIFIED_RESOURCE_ID; a row appears only when the resource exists and its last
            // modifier is itself a row in AW_RESOURCE.
            string queryString = "SELECT RES1.RESOURCE_NAME FROM AW_RESOURCE RES1, AW_RESOURCE RES2 WHERE RES1.RESOURCE_ID = RES2.LAST_MODIFIED_RESOURCE_ID AND RES2.RESOURCE_ID = @ResourceId";
            
            // This method has no DbException handler, so a database error reaches the caller
            // unwrapped.
            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            var dbCommand = accessor.GetSqlStringCommand(queryString);

            accessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, resource.Identity.Id.ConvertStringToByte());

            using (var reader = accessor.ExecuteReader(dbCommand))
            {
                // Both branches throw, so the method never returns normally: a found row gives
                // ResourceUpdateLockFail and no row gives ResourceNotValid.
                if (reader.Read())
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceUpdateLockFail, null);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotValid, null);
                }
            }
        }
        
        /// <summary>
        /// Gets the indirect group members.
        /// </summary>
        /// <param name="groupResourceId">The group resource id.</param>
        /// <param name="internalClause">The internal clause.</param>
        /// <returns>collection of indirect group members</returns>
        private Core.Model.StringCollection GetIndirectGroupMembers(string groupResourceId, string internalClause)
        {
            // The id must be non-null and non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupResourceId", groupResourceId);
            var resources = new Core.Model.StringCollection();

            try
            {
                // Returns the other group ids whose design rows record this group as
                // SOURCE_RESOURCE_ID. internalClause is concatenated as raw SQL after the last
                // condition, so it must be empty or begin with a conjunction such as AND.
                string queryString = @"SELECT DISTINCT GROUP_RESOURCE_ID FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK)
                                WHERE SOURCE_RESOURCE_ID=@GroupResourceId AND GROUP_RESOURCE_ID<>@GroupResourceId " + internalClause;

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = accessor.GetSqlStringCommand(queryString);

                accessor.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, groupResourceId.ConvertStringToByte());

                using (var reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // DISTINCT in the query means each group id appears once in the result.
                        resources.Add(((byte[])reader.GetColumnValue(0)).ConvertByteToString());
                    }
                }

                return resources;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }

        /// <summary>
        /// Gets all worker resources associated with the specified group.
        /// </summary>
        /// <param name="parentGroupResourceId">The group resource id.</param>
        /// <returns>collection of group resource members</returns>
        private Core.Model.Resources.WorkerGroupResourceMemberCollection GetWorkerResourcesAssociatedWithGroup(string parentGroupResourceId)
        {
            // Only null is rejected; the same text is stored unchanged as ParentGroupId on every
            // result.
            ArgumentValidator.ValidateForNotNull("parentGroupResourceId", parentGroupResourceId);
            var resources = new Core.Model.Resources.WorkerGroupResourceMemberCollection();

            try
            {
                // Worker rows recorded in GROUP_MEMBERS_DESIGN for the group, minus any member
                // also listed in GROUP_MEMBERS for the same group; a worker present in both tables
                // is not returned.
                string queryString = @"SELECT GROUP_MEMBERS_DESIGN.MEMBER_RESOURCE_ID, GROUP_MEMBERS_DESIGN.SOURCE_RESOURCE_ID, GROUP_MEMBERS_DESIGN.INTERNAL
                                FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK) WHERE
                                GROUP_MEMBERS_DESIGN.GROUP_RESOURCE_ID = @GroupResourceId and GROUP_MEMBERS_DESIGN.RESOURCE_TYPE = @ResourceType
                                AND GROUP_MEMBERS_DESIGN.MEMBER_RESOURCE_ID NOT IN
                                (SELECT GROUP_MEMBERS.MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK)
                                 WHERE GROUP_MEMBERS.GROUP_RESOURCE_ID = @GroupResourceId)";

                var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                var dbCommand = accessor.GetSqlStringCommand(queryString);

                accessor.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, parentGroupResourceId.ConvertStringToByte());
                accessor.AddInParameter(dbCommand, "@ResourceType", DbType.Int16, (short)Core.Model.Enumerations.ResourceType.Worker);

                using (var reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        var resource = new Core.Model.Resources.WorkerGroupResourceMember();
                        resource.MemberResourceId = ((byte[])reader.GetColumnValue(0)).ConvertByteToString();
                        resource.SourceResourceId = ((byte[])reader.GetColumnValue(1)).ConvertByteToString();
                        resource.ParentGroupId = parentGroupResourceId;
                        // Convert.ToBoolean treats a numeric 0 as false and any other number as
                        // true.
                        resource.Internal = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resource.ResourceType = (short)Core.Model.Enumerations.ResourceType.Worker;
                        resources.Add(resource);
                    }
                }

                return resources;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DBErrorOccurred, ex);
            }
        }
    }
}

namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// Repository class for the Resource collection/instance classes: the internal lookups behind
    /// the public subordinate, group, map, session and search methods.
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        #region Private Methods

        /// <summary>
        /// The resource with this id is never listed as a subordinate or a search result.
        /// </summary>
        private const string SystemResourceIdText = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>
        /// Gets the groups whose supervisor is the given group; with recursiveGroups, their
        /// subordinate groups as well, each group listed once.
        /// </summary>
        /// <param name="groupResourceId">Id of the parent group.</param>
        /// <param name="recursiveGroups">Whether the subordinate groups of the subordinates are read too.</param>
        /// <returns>The subordinate groups.</returns>
        private SubordinateCollection InternalGetSubordinateGroups(string groupResourceId, bool recursiveGroups)
        {
            // Empty ids are rejected, since the id seeds both the visited set and the first query.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupResourceId", groupResourceId);

            // Only GroupOfWorkers, GroupOfSoftware and GroupOfHardware rows are returned; other
            // resources under the same supervisor are ignored, and the walk never passes through
            // them.
            const string QueryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SERVER_ID,
                            KNOWN_SERVERS.SERVER_NAME, AW_RESOURCE.MANAGERIAL_LEVEL, AW_RESOURCE.EMAIL_ADDRESS
                        FROM AW_RESOURCE WITH (NOLOCK), KNOWN_SERVERS WITH (NOLOCK)
                        WHERE KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
                            AND AW_RESOURCE.SUPERVISOR_ID = @GroupResourceId
                            AND AW_RESOURCE.RESOURCE_TYPE IN (@GroupOfWorkers, @GroupOfSoftware, @GroupOfHardware)
                        ORDER BY AW_RESOURCE.RESOURCE_NAME";

            var subordinates = new SubordinateCollection();
            // Breadth-first walk: the queue holds group ids still to query, and visited starts
            // with the root, so the root never appears in its own result. Comparison ignores case.
            // Example: root A supervises B and C, and B supervises D; without recursiveGroups the
            // result is B, C; with it, B, C, then D.
            var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { groupResourceId };
            var pending = new Queue<string>();
            pending.Enqueue(groupResourceId);

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // Without recursiveGroups nothing is enqueued after the root, so exactly one query
            // runs.
            while (pending.Count > 0)
            {
                string parentId = pending.Dequeue();
                // Each queue entry gets a fresh command on the shared accessor, with the parent id
                // and the three type values bound again every time.
                DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
                accessor.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentId));
                accessor.AddInParameter(dbCommand, "@GroupOfWorkers", DbType.Int16, (short)ResourceType.GroupOfWorkers);
                accessor.AddInParameter(dbCommand, "@GroupOfSoftware", DbType.Int16, (short)ResourceType.GroupOfSoftware);
                accessor.AddInParameter(dbCommand, "@GroupOfHardware", DbType.Int16, (short)ResourceType.GroupOfHardware);

                using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // withEmail is true because this query selects EMAIL_ADDRESS as column 5.
                        Subordinate subordinate = ReadSubordinate(reader, true);
                        // A group reached twice through the hierarchy is listed once, and a cycle
                        // of supervisors ends the walk instead of looping.
                        if (visited.Add(subordinate.Identity.Id))
                        {
                            subordinates.Add(subordinate);
                            if (recursiveGroups)
                            {
                                pending.Enqueue(subordinate.Identity.Id);
                            }
                        }
                    }
                }
            }

            // The order is visit order, not one overall name order: each parent's children come
            // sorted by name, level after level.
            return subordinates;
        }

        /// <summary>
        /// Gets the subordinates of a resource as the filter asks: the direct ones, optionally
        /// the members of groups supervised by it, the indirect ones (one more level, or all
        /// levels) and the resource itself; resources excluded from manual work allocation are
        /// dropped when the filter says so.
        /// </summary>
        /// <param name="resource">The supervisor.</param>
        /// <param name="subordinateFilter">The filter; null means the defaults.</param>
        /// <returns>The subordinates, each listed once, sorted by name.</returns>
        private SubordinateCollection InternalGetSubordinates(ResourceIdentity resource, SubordinateFilter subordinateFilter)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            // A null filter behaves as a new SubordinateFilter, so its default flag values decide
            // which steps run.
            SubordinateFilter filter = subordinateFilter ?? new SubordinateFilter();

            var subordinates = new SubordinateCollection();
            // visited holds every id already collected and is seeded with the resource itself, so
            // the resource is never found as its own subordinate; level holds the supervisors
            // queried in the current round.
            var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { resource.Id };
            var level = new List<string> { resource.Id };
            int depth = 0;

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // Each round queries every supervisor in level and passes only first sightings into
            // nextLevel, so a resource reached twice is queried once.
            while (level.Count > 0)
            {
                var nextLevel = new List<string>();
                foreach (string supervisorId in level)
                {
                    foreach (Subordinate subordinate in this.ReadDirectSubordinates(accessor, supervisorId, filter))
                    {
                        if (visited.Add(subordinate.Identity.Id))
                        {
                            subordinates.Add(subordinate);
                            nextLevel.Add(subordinate.Identity.Id);
                        }
                    }
                }

                depth++;
                // One level without GetIndirectSubordinates, two with it, and every level with
                // RetrieveAllIndirectSubordinates.
                if (!filter.RetrieveAllIndirectSubordinates && (!filter.GetIndirectSubordinates || depth >= 2))
                {
                    // With GetIndirectSubordinates alone, round 1 collects direct reports and
                    // depth 1 fails depth >= 2, so round 2 collects their reports and depth 2
                    // stops. With RetrieveAllIndirectSubordinates the loop ends only when a round
                    // finds nothing new.
                    break;
                }

                level = nextLevel;
            }

            // The resource itself is added after the walk; its id was in visited from the start,
            // so it cannot already be listed and appears once. ReadSubordinatesById applies no
            // system-resource filter, unlike ReadDirectSubordinates.
            if (filter.IncludeUser)
            {
                SubordinateCollection self = this.ReadSubordinatesById(accessor, resource.Id);
                foreach (Subordinate subordinate in self)
                {
                    subordinates.Add(subordinate);
                }
            }

            // The whole exclusion table is read into a case-insensitive set, then every
            // subordinate is copied except the listed ids; an included resource itself is also
            // subject to exclusion. The read is skipped when nothing was collected.
            if (filter.UseManualWorkAllocationExclusion && subordinates.Count > 0)
            {
                var excluded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                DatabaseCommand exclusionCommand = accessor.GetSqlStringCommand("SELECT RESOURCE_ID FROM MANUAL_ALLOC_EXCL_RES WITH (NOLOCK)");
                using (DatabaseReader reader = accessor.ExecuteReader(exclusionCommand))
                {
                    while (reader.Read())
                    {
                        excluded.Add(BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)));
                    }
                }

                var kept = new SubordinateCollection();
                foreach (Subordinate subordinate in subordinates)
                {
                    if (!excluded.Contains(subordinate.Identity.Id))
                    {
                        kept.Add(subordinate);
                    }
                }

                subordinates = kept;
            }

            // Results were appended supervisor by supervisor, so the per-query ORDER BY gives no
            // total order; the final sort uses Subordinate's own comparison, and the result is
            // copied into a fresh collection.
            var sorted = new List<Subordinate>(subordinates);
            sorted.Sort();
            var result = new SubordinateCollection();
            foreach (Subordinate subordinate in sorted)
            {
                result.Add(subordinate);
            }

            return result;
        }

        /// <summary>
        /// Reads the resources whose supervisor is the given resource (and, with
        /// UseGroupSubordinates, the members of the groups it supervises), with the filter's
        /// category and managerial level conditions.
        /// </summary>
        private SubordinateCollection ReadDirectSubordinates(DatabaseAccessor accessor, string supervisorId, SubordinateFilter filter)
        {
            // The column layout is the one ReadSubordinate reads: 0 id, 1 name, 2 server id, 3
            // server name, 4 managerial level, 5 email.
            string queryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SERVER_ID,
                            KNOWN_SERVERS.SERVER_NAME, AW_RESOURCE.MANAGERIAL_LEVEL, AW_RESOURCE.EMAIL_ADDRESS
                        FROM AW_RESOURCE WITH (NOLOCK), KNOWN_SERVERS WITH (NOLOCK)
                        WHERE AW_RESOURCE.RESOURCE_ID <> @SystemResourceID
                            AND KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID";

            if (filter.UseGroupSubordinates)
            {
                // A resource qualifies either by direct supervision or by GROUP_MEMBERS membership
                // in any group whose supervisor is supervisorId. Example: S supervises group G
                // with members M1 and M2, so S's rows include G, M1 and M2. A resource matching
                // both ways is one AW_RESOURCE row and is returned once.
                queryString += @" AND (AW_RESOURCE.SUPERVISOR_ID = @ResourceID
                            OR AW_RESOURCE.RESOURCE_ID IN (SELECT GROUP_MEMBERS.MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK), AW_RESOURCE GRP WITH (NOLOCK)
                                WHERE GROUP_MEMBERS.GROUP_RESOURCE_ID = GRP.RESOURCE_ID AND GRP.SUPERVISOR_ID = @ResourceID))";
            }
            else
            {
                queryString += " AND AW_RESOURCE.SUPERVISOR_ID = @ResourceID";
            }

            // The category condition applies only when the flag is on and the identity has a
            // non-empty id; the flag with no category is ignored, so it does not reduce the rows
            // to none.
            bool useCategory = filter.UseCategory && filter.CategoryIdentity != null && !string.IsNullOrEmpty(filter.CategoryIdentity.Id);
            if (useCategory)
            {
                queryString += " AND AW_RESOURCE.CATEGORY_ID = @CategoryID";
            }

            if (filter.UseManagerialLevel)
            {
                // Inclusive upper bound: with ManagerialLevel 3, levels of 3 and below pass and 4
                // is dropped.
                queryString += " AND AW_RESOURCE.MANAGERIAL_LEVEL <= @ManagerialLevel";
            }

            queryString += " ORDER BY AW_RESOURCE.RESOURCE_NAME";

            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(queryString);
            // Binding mirrors the text: @CategoryID and @ManagerialLevel are added under the same
            // tests that appended their conditions.
            accessor.AddInParameter(dbCommand, "@SystemResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(SystemResourceIdText));
            accessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(supervisorId));
            if (useCategory)
            {
                accessor.AddInParameter(dbCommand, "@CategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(filter.CategoryIdentity.Id));
            }

            if (filter.UseManagerialLevel)
            {
                accessor.AddInParameter(dbCommand, "@ManagerialLevel", DbType.Int16, filter.ManagerialLevel);
            }

            var subordinates = new SubordinateCollection();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    subordinates.Add(ReadSubordinate(reader, true));
                }
            }

            return subordinates;
        }

        /// <summary>
        /// Reads one resource as a subordinate entry.
        /// </summary>
        private SubordinateCollection ReadSubordinatesById(DatabaseAccessor accessor, string resourceId)
        {
            // No system-resource or type condition here; the row is returned whatever its kind, as
            // long as its server has a KNOWN_SERVERS row.
            const string QueryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.SERVER_ID,
                            KNOWN_SERVERS.SERVER_NAME, AW_RESOURCE.MANAGERIAL_LEVEL, AW_RESOURCE.EMAIL_ADDRESS
                        FROM AW_RESOURCE WITH (NOLOCK), KNOWN_SERVERS WITH (NOLOCK)
                        WHERE KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID AND AW_RESOURCE.RESOURCE_ID = @ResourceID";

            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            accessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

            // An id with no matching row gives an empty collection, so IncludeUser then adds
            // nothing.
            var subordinates = new SubordinateCollection();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    subordinates.Add(ReadSubordinate(reader, true));
                }
            }

            return subordinates;
        }

        /// <summary>
        /// Builds a subordinate from the columns RESOURCE_ID, RESOURCE_NAME, SERVER_ID,
        /// SERVER_NAME, MANAGERIAL_LEVEL (and EMAIL_ADDRESS when withEmail).
        /// </summary>
        private static Subordinate ReadSubordinate(DatabaseReader reader, bool withEmail)
        {
            // Column positions are fixed by the callers' SELECT lists. A null name or server name
            // becomes empty and a null level becomes 0; a null or unrequested email leaves
            // EmailAddress at its default.
            var subordinate = new Subordinate();
            subordinate.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
            subordinate.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
            subordinate.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
            subordinate.Server.Name = reader.IsDBNull(3) ? string.Empty : Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
            subordinate.ManagerialLevel = reader.IsDBNull(4) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
            if (withEmail && !reader.IsDBNull(5))
            {
                subordinate.EmailAddress = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
            }

            return subordinate;
        }

        /// <summary>
        /// Gets the resources assigned to the activities of a process version; optionally their
        /// categories, the members of the groups among them and the members of the roles among
        /// them.
        /// </summary>
        private MapResources GetResourcesAssociatedWithMapInternal(ProcessIdentity processIdentity, bool getCategories, bool getGroupResourceMembers, bool getRoleMembers)
        {
            // DISTINCT collapses a resource assigned to several activities of the version into one
            // row; the process matches on both id and version, with the version bound as a double.
            const string QueryString = @"SELECT DISTINCT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE,
                            AW_RESOURCE.SERVER_ID, AW_RESOURCE.CATEGORY_ID, AW_RESOURCE.EMAIL_ADDRESS
                        FROM ACTIVITY_RESOURCE WITH (NOLOCK)
                        INNER JOIN AW_RESOURCE WITH (NOLOCK) ON AW_RESOURCE.RESOURCE_ID = ACTIVITY_RESOURCE.RESOURCE_ID
                        WHERE ACTIVITY_RESOURCE.PROCESS_ID = @ProcessId AND ACTIVITY_RESOURCE.VERSION = @Version";

            var mapResources = new MapResources();
            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            accessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            accessor.AddInParameter(dbCommand, "@Version", DbType.Double, processIdentity.Version);

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    // Each resource carries its type twice, as the raw short on ResourceType and
                    // as the enum on Identity.ResourceType; Category stays null when CATEGORY_ID
                    // is null, and a null name or email becomes empty.
                    var resource = new Resource();
                    resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    resource.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    resource.ResourceType = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    resource.Identity.ResourceType = (ResourceType)resource.ResourceType;
                    resource.Server = new ServerIdentity();
                    resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                    if (!reader.IsDBNull(4))
                    {
                        resource.Category = new CategoryIdentity();
                        resource.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                    }

                    resource.EmailAddress = reader.IsDBNull(5) ? string.Empty : Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).TrimEnd();

                    mapResources.Resources.Add(resource);
                    // ResourceIds mirrors Resources at this point; the expansion below adds member
                    // ids to ResourceIds without adding Resource objects.
                    mapResources.ResourceIds.Add(resource.Identity.Id);
                }
            }

            // Categories are gathered once per distinct id; each Category holds only the
            // resource's category identity, and no other category data is loaded.
            if (getCategories)
            {
                foreach (Resource resource in mapResources.Resources)
                {
                    if (resource.Category != null && !string.IsNullOrEmpty(resource.Category.Id) && !mapResources.CategoryIds.Contains(resource.Category.Id))
                    {
                        mapResources.CategoryIds.Add(resource.Category.Id);
                        var category = new Category();
                        category.Identity = resource.Category;
                        mapResources.Categories.Add(category);
                    }
                }
            }

            // Members are read one level deep with GetMembersOf3, internal members included; ids
            // already among the map's resources or already gathered are skipped. Example: group G
            // has members A and B, and A is also assigned directly, so only B is added.
            if (getGroupResourceMembers || getRoleMembers)
            {
                var memberIds = new StringCollection();
                foreach (Resource resource in mapResources.Resources)
                {
                    // Only the three group kinds and the three role kinds are expanded, each under
                    // its own flag; resources of any other type contribute no members.
                    bool isGroup = resource.ResourceType == (short)ResourceType.GroupOfWorkers
                        || resource.ResourceType == (short)ResourceType.GroupOfSoftware
                        || resource.ResourceType == (short)ResourceType.GroupOfHardware;
                    bool isRole = resource.ResourceType == (short)ResourceType.Role
                        || resource.ResourceType == (short)ResourceType.RoleFixed
                        || resource.ResourceType == (short)ResourceType.RoleFloating;
                    if ((isGroup && getGroupResourceMembers) || (isRole && getRoleMembers))
                    {
                        foreach (ResourceIdentity member in this.GetMembersOf3(resource.Identity.Id, false))
                        {
                            if (!mapResources.ResourceIds.Contains(member.Id) && !memberIds.Contains(member.Id))
                            {
                                memberIds.Add(member.Id);
                            }
                        }
                    }
                }

                // Gathered ids are appended in first-seen order after all resources have been
                // scanned.
                foreach (string memberId in memberIds)
                {
                    mapResources.ResourceIds.Add(memberId);
                }
            }

            return mapResources;
        }

        /// <summary>
        /// Gets the logon protocol of a session: 0 for the tool, 1 for the web.
        /// </summary>
        private short GetLogonProtocolInternal(string sessionId)
        {
            // Only the first row is read; a missing session and a null LOGON_PROTOCOL both fall
            // through to the invalid-session error.
            const string QueryString = "SELECT LOGON_PROTOCOL FROM AW_LOGGEDON_USER WITH (NOLOCK) WHERE SESSION_ID = @SessionId";

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            // The session id text is converted to binary like the resource ids; this query has no
            // DbException handler.
            accessor.AddInParameter(dbCommand, "@SessionId", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionId));

            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                if (reader.Read() && !reader.IsDBNull(0))
                {
                    return Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }
            }

            // An unknown session is an invalid session.
            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSession, null);
        }

        /// <summary>
        /// Gets the members of a group that belong to the given server.
        /// </summary>
        private ServerResourceCollection GetMembersInGroupForServerInternal(ResourceIdentity groupResourceId, ServerIdentity serverId)
        {
            // Reads GROUP_MEMBERS rather than GROUP_MEMBERS_DESIGN and keeps only members whose
            // own SERVER_ID equals serverId, sorted by member name.
            const string QueryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE,
                            KNOWN_SERVERS.SERVER_ID, KNOWN_SERVERS.SERVER_NAME
                        FROM GROUP_MEMBERS WITH (NOLOCK)
                        INNER JOIN AW_RESOURCE WITH (NOLOCK) ON AW_RESOURCE.RESOURCE_ID = GROUP_MEMBERS.MEMBER_RESOURCE_ID
                        INNER JOIN KNOWN_SERVERS WITH (NOLOCK) ON KNOWN_SERVERS.SERVER_ID = AW_RESOURCE.SERVER_ID
                        WHERE GROUP_MEMBERS.GROUP_RESOURCE_ID = @GroupResourceId AND AW_RESOURCE.SERVER_ID = @ServerId
                        ORDER BY AW_RESOURCE.RESOURCE_NAME";

            // Neither argument is validated; each identity's Id is converted directly.
            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(QueryString);
            accessor.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(groupResourceId.Id));
            accessor.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(serverId.Id));

            var members = new ServerResourceCollection();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    var member = new ServerResource();
                    member.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    member.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    member.Identity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    member.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                    member.Server.Name = reader.IsDBNull(4) ? string.Empty : Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).TrimEnd();
                    members.Add(member);
                }
            }

            return members;
        }

        /// <summary>
        /// Gets the members of a group as they are exported: the members added to the group
        /// itself, not those it holds through other groups or internally.
        /// </summary>
        private ResourceIdentityCollection GetMembersOfForExport(string resourceId)
        {
            // GetMembersOf3 with onlyGetExternal true adds the INTERNAL = 0 filter on top of its
            // source-equals-group condition.
            return this.GetMembersOf3(resourceId, true);
        }

        /// <summary>
        /// Searches resources by name (a LIKE on the search text), narrowed by the filter's
        /// group, supervisor, category and server when they are set.
        /// </summary>
        private ResourceSummaryCollection GetResourcesUsingSearchCriteriaInternal(ResourceSearchFilter resourceSearchFilter)
        {
            // Every other criterion is optional: an unset one adds no condition, so an empty
            // filter returns every resource except the system resource.
            ArgumentValidator.ValidateForNotNull("resourceSearchFilter", resourceSearchFilter);

            string queryString = @"SELECT AW_RESOURCE.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE, AW_RESOURCE.SERVER_ID,
                            AW_RESOURCE.CATEGORY_ID, AW_RESOURCE.EMAIL_ADDRESS
                        FROM AW_RESOURCE WITH (NOLOCK)
                        WHERE AW_RESOURCE.RESOURCE_ID <> @SystemResourceID";

            // A criterion counts as set only when its identity is non-null with a non-empty Id;
            // the same flags gate both the SQL text and the binding below, keeping names and
            // values paired.
            bool useText = !string.IsNullOrEmpty(resourceSearchFilter.SearchText);
            bool useGroup = resourceSearchFilter.Group != null && !string.IsNullOrEmpty(resourceSearchFilter.Group.Id);
            bool useSupervisor = resourceSearchFilter.Supervisor != null && !string.IsNullOrEmpty(resourceSearchFilter.Supervisor.Id);
            bool useCategoryResource = resourceSearchFilter.CategoryResource != null && !string.IsNullOrEmpty(resourceSearchFilter.CategoryResource.Id);
            bool useCategory = resourceSearchFilter.Category != null && !string.IsNullOrEmpty(resourceSearchFilter.Category.Id);
            bool useServer = resourceSearchFilter.Server != null && !string.IsNullOrEmpty(resourceSearchFilter.Server.Id);

            if (useText)
            {
                queryString += " AND AW_RESOURCE.RESOURCE_NAME LIKE @SearchText";
            }

            if (useGroup)
            {
                queryString += " AND AW_RESOURCE.RESOURCE_ID IN (SELECT MEMBER_RESOURCE_ID FROM GROUP_MEMBERS WITH (NOLOCK) WHERE GROUP_RESOURCE_ID = @GroupId)";
            }

            if (useSupervisor)
            {
                queryString += " AND AW_RESOURCE.SUPERVISOR_ID = @SupervisorId";
            }

            // CategoryResource and Category can both be set; a row must then match both, so two
            // different categories return nothing.
            if (useCategoryResource)
            {
                // The category of the given resource.
                queryString += " AND AW_RESOURCE.CATEGORY_ID = (SELECT CATEGORY_ID FROM AW_RESOURCE CR WITH (NOLOCK) WHERE CR.RESOURCE_ID = @CategoryResourceId)";
            }

            if (useCategory)
            {
                queryString += " AND AW_RESOURCE.CATEGORY_ID = @CategoryId";
            }

            if (useServer)
            {
                queryString += " AND AW_RESOURCE.SERVER_ID = @ServerId";
            }

            queryString += " ORDER BY AW_RESOURCE.RESOURCE_NAME";

            var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand dbCommand = accessor.GetSqlStringCommand(queryString);
            accessor.AddInParameter(dbCommand, "@SystemResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(SystemResourceIdText));
            if (useText)
            {
                // The text is wrapped in % on both sides: "ann" becomes "%ann%" and matches names
                // that contain it anywhere, such as "Joanna". Any % or _ in the search text keeps
                // its LIKE meaning.
                accessor.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + resourceSearchFilter.SearchText + "%");
            }

            if (useGroup)
            {
                accessor.AddInParameter(dbCommand, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.Group.Id));
            }

            if (useSupervisor)
            {
                accessor.AddInParameter(dbCommand, "@SupervisorId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.Supervisor.Id));
            }

            if (useCategoryResource)
            {
                accessor.AddInParameter(dbCommand, "@CategoryResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.CategoryResource.Id));
            }

            if (useCategory)
            {
                accessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.Category.Id));
            }

            if (useServer)
            {
                accessor.AddInParameter(dbCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceSearchFilter.Server.Id));
            }

            // Rows are mapped as in the map lookup: type stored both raw and as the enum, server
            // id, category only when present, and empty text for a null name or email.
            var resources = new ResourceSummaryCollection();
            using (DatabaseReader reader = accessor.ExecuteReader(dbCommand))
            {
                while (reader.Read())
                {
                    var resource = new ResourceSummary();
                    resource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    resource.Identity.Name = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    resource.ResourceType = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    resource.Identity.ResourceType = (ResourceType)resource.ResourceType;
                    resource.Server = new ServerIdentity();
                    resource.Server.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                    if (!reader.IsDBNull(4))
                    {
                        resource.Category = new CategoryIdentity();
                        resource.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                    }

                    resource.EmailAddress = reader.IsDBNull(5) ? string.Empty : Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).TrimEnd();
                    resources.Add(resource);
                }
            }

            return resources;
        }

        #endregion
    }
}
