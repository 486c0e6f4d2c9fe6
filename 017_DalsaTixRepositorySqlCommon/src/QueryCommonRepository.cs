/*
 * Stores and reads saved queries in SQL Server. Each query is a QUERY row holding its XML query
 * data, and QUERY_ACCESS rows grant resources either data access or functional access to it.
 * AW_RESOURCE columns point at a resource's default job-list and work-queue queries. Each method
 * that reaches the database opens its own DatabaseAccessor on MainDBConnectionString, binds string
 * ids as binary through BinaryConverter, and wraps database exceptions in system exceptions, with
 * some constraint errors mapped to user errors. Adding writes the QUERY row and then its access
 * rows; updating rewrites the row, deletes every access row and adds them again; deleting removes
 * the row, its access rows and any default-query references.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using Microsoft.Data.SqlClient;


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// QueryCommonRepository
    /// </summary>
    public class QueryCommonRepository : BaseRepository, IQueryRepository
    {
        #region IQueryRepository Members

        #region AddQuery
        /// <summary>
        /// This method provides the actual implementation for adding a job query.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="resource"></param>
        /// <param name="isImport"></param>
        public void AddQuery(Query query, ResourceIdentity resource, bool isImport)
        {
            // Validation runs before any database work, so a missing query, category, category id,
            // resource or resource id fails with nothing written.
            ArgumentValidator.ValidateForNotNull("query", query);
            ArgumentValidator.ValidateForNotNull("Category", query.Category);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", query.Category.Id);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resource.Id);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = @"INSERT INTO QUERY(QUERY_ID, NAME, TYPE, OWNER_ID, CATEGORY_ID, QUERY_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY, IS_SHARED)
                                                        VALUES(@QueryId, @Name, @QueryType, @OwnerId, @CategoryId, @QueryData, @LastModifiedDate, @LastModfiedUser, @IsShared)";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                // A query without an id gets a generated one, written back onto query.Identity.
                // The caller then sees the id that was stored, and AddQueryAccessRecords below
                // reuses that same value for the access rows.
                if (string.IsNullOrEmpty(query.Identity.Id))
                {
                    query.Identity.Id = BinaryConverter.GenerateGuid();
                }
                // Id columns are binary: BinaryConverter turns the string id into bytes here, and
                // the read methods turn the bytes back with ConvertByteToString.
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, query.Identity.Name);
                // The query type is stored as its short enum value; every reader in this class
                // casts it back through Convert.ToInt16.
                databaseAccessor.AddInParameter(databaseCommand, "@QueryType", System.Data.DbType.Int16, (short)query.QueryType);

                // When the query has no owner or an empty owner id, the calling resource becomes
                // the owner. This assigns the caller's object itself, so after the call
                // query.Owner and resource are the same instance.
                if (query.Owner == null || string.IsNullOrEmpty(query.Owner.Id))
                {
                    query.Owner = resource;
                }
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Owner.Id));
                CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();
                // The category id is looked up through CategoryCommonRepository. If no such
                // category exists, the row is filed under the fixed fallback category id below
                // rather than failing. query.Category is left unchanged, so the stored CATEGORY_ID
                // can differ from what the caller holds.
                if (categoryCommonRepository.CheckCategoryIdExists(query.Category.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Category.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                }
                // QueryData is serialized to XML with XmlConverter; GetQuery, GetQueryCollection
                // and ExecuteQueryDataReaderForUpdate turn it back into a QueryData with
                // ConvertFromXml.
                databaseAccessor.AddInParameter(databaseCommand, "@QueryData", System.Data.DbType.Xml, XmlConverter.ConvertToXml(query.Data));

                // Imports keep the incoming LastModifiedDate unless it is DateTime.MinValue,
                // meaning unset. That case, and every non-import save, stamps the local
                // DateTime.Now instead.
                if(isImport)
                {
                    if (query.LastModifiedDate != DateTime.MinValue)
                        databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, query.LastModifiedDate);
                    else
                        databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                }
                // LAST_MODIFIED_BY is the caller, not the owner, so for a query owned by someone
                // else the two stored ids differ.
                databaseAccessor.AddInParameter(databaseCommand, "@LastModfiedUser", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                // IS_SHARED becomes true as soon as one data-access permission names a resource
                // other than the caller. Example: permissions for the caller alone give false,
                // while the caller plus a group give true; an empty collection gives false.
                // FunctionalAccess entries do not affect the flag.
                bool isShared = false;
                foreach (ResourcePermission rp in query.ResourcePermissions)
                {
                    if (rp.ResourceIdentity.Id != resource.Id)
                    {
                        isShared = true;
                        break;
                    }
                }
                databaseAccessor.AddInParameter(databaseCommand, "@IsShared", System.Data.DbType.Boolean, isShared);
                // The QUERY row is inserted before any access row, so the access rows always refer
                // to an existing query. If this insert throws, AddQueryAccessRecords is never
                // reached.
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // Add rows in query access table for the list of resources (permission type/roles)
                this.AddQueryAccessRecords(query.Identity, query.ResourcePermissions, query.FunctionalAccess);
            }
            catch (DbException dbException)
            {
                // Unique-constraint violations are reported as a duplicate name and primary-key
                // violations as a duplicate id. Any other DbException becomes a generic
                // DatabaseOperationFailed system exception carrying the original as its inner
                // cause.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateQueryName, dbException);
                }
                else if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateQueryId, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Implements rows into the query access table
        /// </summary>
        /// <param name="query"></param>
        /// <param name="sharedResources"></param>
        /// <param name="functionalAccess"></param>
        private void AddQueryAccessRecords(QueryIdentity query, ResourcePermissionCollection sharedResources, ResourcePermissionCollection functionalAccess)
        {
            // Writes one QUERY_ACCESS row per permission: first a DataAccess row for each entry in
            // sharedResources, then a Functional row for each entry in functionalAccess. Example:
            // two shared resources and one functional entry give three inserts. Only the identity
            // and sharedResources are checked for null.
            ArgumentValidator.ValidateForNotNull("query", query);
            ArgumentValidator.ValidateForNotNull("resource", sharedResources);
            
            try
            {
                string commandText = "INSERT INTO QUERY_ACCESS(QUERY_ID, RESOURCE_ID, PERMISSION_TYPE, ACCESS_TYPE) VALUES(@QueryId, @ResourceId, @PermissionType, @AccessType)";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // One command object is reused for every insert. Its parameters are cleared at the
                // top of each pass so that the four parameters are added fresh rather than
                // accumulating.
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                foreach (ResourcePermission rp in sharedResources)
                {
                    databaseCommand.Command.Parameters.Clear();
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(rp.ResourceIdentity.Id));
                    // PERMISSION_TYPE stores the permission's value. ACCESS_TYPE marks the row as
                    // data or functional, and GetResourcesPermissionsOfQuery uses that mark to
                    // split the rows again when they are read back.
                    databaseAccessor.AddInParameter(databaseCommand, "@PermissionType", System.Data.DbType.Int16, rp.PermissionType);
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", System.Data.DbType.Int16, (short)QueryAccessPermissionType.DataAccess);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }

                // Functional rows use the same statement. A resource present in both collections
                // gets two rows that differ only in ACCESS_TYPE.
                foreach (ResourcePermission rp in functionalAccess)
                {
                    databaseCommand.Command.Parameters.Clear();
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(rp.ResourceIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@PermissionType", System.Data.DbType.Int16, rp.PermissionType);
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", System.Data.DbType.Int16, (short)QueryAccessPermissionType.Functional);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (SqlException dbException)
            {                
                // Only SqlException is translated here, into a DatabaseOperationFailed system
                // exception; other exceptions pass through as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
        }
        #endregion

        #region DeleteQuery
        /// <summary>
        /// This method provides the actual implementation for deleting a job query.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="raiseQueryNotFoundException"></param>
        public void DeleteQuery(QueryIdentity query, bool raiseQueryNotFoundException)
        {
            // Only the identity object is checked for null; its Id is converted to bytes without a
            // separate emptiness check.
            ArgumentValidator.ValidateForNotNull("Query", query);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = "DELETE FROM QUERY WHERE QUERY_ID = @QueryId";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));
                // The count of QUERY rows removed decides everything that follows, with zero
                // meaning no row had this id.
                int rowsAffected =databaseAccessor.ExecuteNonQuery(databaseCommand);

                //If no rows are deleted..error!!
                if (rowsAffected == 0 && raiseQueryNotFoundException)
                {
                    // With raiseQueryNotFoundException false, a missing query is a silent no-op:
                    // no exception is raised, and the cleanup below is skipped.
                    throw ExceptionHandler.CreateUserException(ErrorCode.QueryNotFound, null);
                }

                // Cleanup runs only after a QUERY row was actually deleted. Its access rows are
                // removed, and every resource whose job-list or work-queue default pointed at it
                // has that column set to NULL, so GetDefaultQuery then returns null for those
                // resources.
                if (rowsAffected > 0)
                {
                    //Delete from QUERY_ACCESS table that maintains the shared list
                    commandText = "DELETE FROM QUERY_ACCESS WHERE QUERY_ID = @QueryId";
                    // A fresh command is built for each statement, so each one carries only its
                    // own @QueryId parameter.
                    databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);

                    //Check if its used in any resources joblist query or workqueue query
                    //if yes..set it to NULL
                    commandText = "UPDATE AW_RESOURCE SET JOBLIST_QUERY_ID = NULL WHERE JOBLIST_QUERY_ID = @QueryId";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);

                    commandText = "UPDATE AW_RESOURCE SET WORKQUEUE_QUERY_ID = NULL WHERE WORKQUEUE_QUERY_ID = @QueryId";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
        }

        /// <summary>
        /// This method is used to delete query access records for query being deleted
        /// </summary>
        /// <param name="query"></param>
        /// <param name="getRollbackLogData"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "getRollbackLogData to be passed with default value")]
        private ResourcePermissionCollection DeleteQueryAccessRecords(QueryIdentity query, bool getRollbackLogData = false)
        {
            // Removes every QUERY_ACCESS row of the query, both data and functional. With
            // getRollbackLogData the text becomes DELETE FROM QUERY_ACCESS OUTPUT
            // DELETED.RESOURCE_ID, DELETED.PERMISSION_TYPE WHERE QUERY_ID = @QueryId, so SQL
            // Server returns the removed rows as a result set.
            ArgumentValidator.ValidateForNotNull("Query", query);
            ResourcePermissionCollection resourcePermissions = new ResourcePermissionCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = "DELETE FROM QUERY_ACCESS ";

                // In a SQL Server DELETE, the OUTPUT clause must come after the table and before
                // WHERE. That is why it is appended here, before the WHERE text is added.
                if (getRollbackLogData)
                {
                    commandText += " OUTPUT" +
                                "\n DELETED.RESOURCE_ID, DELETED.PERMISSION_TYPE";
                }
                commandText += " WHERE QUERY_ID = @QueryId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));

                // With OUTPUT, the delete is run through a reader to collect the removed rows.
                // Without it, the delete runs as a non-query and the empty collection created
                // above is returned. The returned entries carry no ACCESS_TYPE, so data rows and
                // functional rows are not told apart.
                if (getRollbackLogData)
                {
                    resourcePermissions = this.ExecuteQueryResourcePermissionCollectionDataReaderForDelete(databaseAccessor, databaseCommand);
                }
                else
                {
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return resourcePermissions;
        }


        /// <summary>
        /// This method executes respective database command to retrieve list of resource id and permission type for delete
        /// </summary>
        /// <param name="databaseAccessor">Database Accessor</param>
        /// <param name="databaseCommand">Database Command</param>
        private ResourcePermissionCollection ExecuteQueryResourcePermissionCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Builds one ResourcePermission per row returned by the OUTPUT clause. Zero deleted
            // rows give an empty collection.
            ResourcePermissionCollection resourcePermissions = new ResourcePermissionCollection();

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    ResourcePermission resourcePermission = new ResourcePermission();
                    // Column 0 is the binary resource id and column 1 the permission type,
                    // matching the order in the OUTPUT list. Only the id is set on
                    // ResourceIdentity; its name and type keep their defaults.
                    resourcePermission.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    resourcePermission.PermissionType = (PermissionType)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    resourcePermissions.Add(resourcePermission);
                }
            }

            return resourcePermissions;
        }
        #endregion

        #region GetAllQueries
        /// <summary>
        /// This method gets all queries with respect to query type and owner and returns 
        /// a collection of query summary.
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="category"></param>
        /// <param name="queryType"></param>
        /// <param name="querySearchFilter"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validating in the previous lines")]
        public QuerySummaryCollection GetQueries(ResourceIdentity resource, CategoryIdentity category, QueryType queryType, QuerySearchFilter querySearchFilter)
        {
            // Only the resource and its id are validated. A null category, or one with no id,
            // simply means no category filter.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resource);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resource.Id);

            QuerySummaryCollection querySummaryCollection = new QuerySummaryCollection();
            ResourceCommonRepository resourceRepository = new ResourceCommonRepository();
            // The resource's group memberships widen the access check, so queries shared with any
            // group the resource belongs to are returned too. A null group list is treated like
            // having no groups.
            ResourceIdentityCollection groups = resourceRepository.GetGroupsForResource(resource);
            StringCollection groupIds = new StringCollection();
            if (groups != null)
            {
                foreach (ResourceIdentity group in groups)
                {
                    groupIds.Add(group.Id);
                }
            }
            
            try
            {
                //get all queries - only the summary information
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The SQL is built as a composite format string. {1} sits inside the QUERY_ACCESS
                // subquery and later takes the access-type condition; {0} sits after that subquery
                // and takes the category condition. ORDER BY is appended before formatting.
                string commandText = @"SELECT Q.QUERY_ID, Q.NAME, Q.OWNER_ID, Q.IS_SHARED, Q.TYPE, Q.QUERY_DATA
                                FROM QUERY Q                                              
                                WHERE ";

                // PlainQuery acts as "every other type": passing it selects all queries whose TYPE
                // is not PlainQuery, while any other type selects exactly that type.
                if (queryType != QueryType.PlainQuery)
                {
                    commandText += "Q.TYPE = @QueryType ";
                }
                else
                {
                    commandText += "Q.TYPE <> @QueryType ";
                }
            
                //check we have the groups to merge with and build the on clause
                if (groupIds != null && groupIds.Count > 0)
                {
                    StringBuilder groupParameters = new StringBuilder();
                    // One parameter name is made per group. Example: three groups give "@GroupId0,
                    // @GroupId1, @GroupId2", so the subquery reads RESOURCE_ID IN (@ResourceId,
                    // @GroupId0, @GroupId1, @GroupId2). The values are bound by the same index in
                    // the loop further down, so both loops must stay in step.
                    for (int groupIndex = 0; groupIndex < groupIds.Count; groupIndex++)
                    {
                        groupParameters.Append(groupIndex == 0 ? "@GroupId" : ", @GroupId").Append(groupIndex.ToString(CultureInfo.InvariantCulture));
                    }
                    // A query granted to both the resource and one of its groups still comes back
                    // once, because the outer IN matches each QUERY row at most once.
                    commandText += " AND Q.QUERY_ID IN (SELECT DISTINCT QUERY_ID FROM QUERY_ACCESS WHERE RESOURCE_ID IN (@ResourceId, " + groupParameters.ToString() + ") {1} ) {0}";
                }
                else
                    commandText += " AND Q.QUERY_ID IN (SELECT DISTINCT QUERY_ID FROM QUERY_ACCESS WHERE RESOURCE_ID = @ResourceId {1} ) {0}";

                // A single-type list sorts by name alone. The PlainQuery "every other type" list
                // sorts by type first, so each type's queries stay together.
                if (queryType != QueryType.PlainQuery)
                {
                    commandText += " ORDER BY NAME ASC";
                }
                else
                {
                    commandText += " ORDER BY TYPE,NAME ASC";
                }

                // Placed in {1}, the ACCESS_TYPE test restricts which access rows grant
                // visibility, for example functional grants only. It filters the access rows, not
                // the QUERY rows directly.
                string additionalCondition = string.Empty;
                // The access type condition goes into the access subquery.
                if (querySearchFilter.UseAccessType)
                {
                    additionalCondition = " AND ACCESS_TYPE = @AccessType";
                }

                bool categoryFilterFound = false;
                // A null, empty or default-folder category id adds no category filter. The id is
                // compared upper-cased, so a lower-case spelling of the default-folder id is
                // treated the same way.
                if (category != null && !string.IsNullOrEmpty(category.Id)
                    && category.Id.ToUpperInvariant() != "DF6F07856D1D47BBB68F35901162EAD1")//do not get queries in default folder
                {
                    // Both placeholders are always filled, with string.Empty where a filter is
                    // unused, so no literal {0} or {1} reaches SQL Server.
                    commandText = string.Format(CultureInfo.InvariantCulture, commandText, " AND Q.CATEGORY_ID = @CategoryId", additionalCondition);
                    categoryFilterFound = true;
                }
                else
                {
                    commandText = string.Format(CultureInfo.InvariantCulture, commandText, string.Empty, additionalCondition);
                }

                //apply category filter
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                // Parameters follow the text that was built: group ids, @AccessType and
                // @CategoryId are bound only when their clauses were added above.
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@QueryType", System.Data.DbType.Int16, (short)queryType);

                for (int groupIndex = 0; groupIndex < groupIds.Count; groupIndex++)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@GroupId" + groupIndex.ToString(CultureInfo.InvariantCulture), System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(groupIds[groupIndex]));
                }

                if (querySearchFilter.UseAccessType)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", System.Data.DbType.Int16, (short)querySearchFilter.AccessType);
                }

                if (categoryFilterFound)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(category.Id));
                }
                // Columns are read by position in SELECT order: 0 id, 1 name, 2 owner, 3
                // IS_SHARED, 4 TYPE, 5 QUERY_DATA. Reordering the SELECT list means changing these
                // indexes too.
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        QuerySummary querySummary = new QuerySummary();
                        querySummary.Identity = new QueryIdentity();
                        querySummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        querySummary.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        querySummary.Owner = new ResourceIdentity();
                        querySummary.Owner.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                        querySummary.IsShared = Convert.ToBoolean(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        querySummary.QueryType = (QueryType)Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        // The whole QUERY_DATA XML is deserialized only to copy ReturnQueryTotal.
                        // A NULL column leaves the summary's own default for that value.
                        if (!databaseReader.IsDBNull(5))
                        {
                            QueryData queryData = XmlConverter.ConvertFromXml<QueryData>(Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture));
                            querySummary.ReturnQueryTotal = queryData.ReturnQueryTotal;
                        }

                        querySummaryCollection.Add(querySummary);
                    }
                }

                
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return querySummaryCollection;
        }

        /// <summary>
        /// This method gets all queries with respect to query type and owner and returns 
        /// a collection of query summary.
        /// </summary>
        /// <param name="querySearchFilter"></param>
        /// <param name="packageArtifactFilter"></param>
        /// <param name="resource"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "required")]
        public QueryInfoCollection GetAllQueries(QuerySearchFilter querySearchFilter, PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource)
        {
            // Only the filter is required. A null packageArtifactFilter or resource just drops the
            // clauses that depend on it.
            ArgumentValidator.ValidateForNotNull("QueryFilter", querySearchFilter);

            QueryInfoCollection queryCollection = new QueryInfoCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // A single {0} after the TYPE condition receives every optional AND clause built
                // below. ORDER BY NAME is added before formatting.
                string commandText = @"SELECT QUERY_ID, NAME, TYPE 
                        FROM QUERY";
                      
                    // Same convention as GetQueries: PlainQuery selects every type except
                    // PlainQuery itself.
                    if (querySearchFilter.QueryType == QueryType.PlainQuery)
                    {
                        commandText += " WHERE TYPE <> @QueryType {0}";
                    }
                    else
                    {
                        commandText += " WHERE TYPE = @QueryType {0}";
                    }
                   
                commandText += " ORDER BY NAME ASC";

                bool queryCategoryFound = false;
                bool resourceIdFound    = false;

                bool applySearchTextFilter = !String.IsNullOrEmpty(querySearchFilter.SearchText);

                string whereClauseQueryString = String.Empty;

                // A real, non-default category adds CATEGORY_ID = @CategoryId. When a resource is
                // also given, the category must additionally appear in CATEGORY_ACCESS for that
                // resource or one of the groups it belongs to.
                if (querySearchFilter.Category != null && !String.IsNullOrEmpty(querySearchFilter.Category.Id) && querySearchFilter.Category.Id.ToUpperInvariant() != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    // If category found sub query is built to filter on the basis of Category Access.
                    whereClauseQueryString = " AND CATEGORY_ID = @CategoryId";
                    queryCategoryFound = true;

                    if (resource != null && !String.IsNullOrEmpty(resource.Id))
                    {
                        whereClauseQueryString += @" AND CATEGORY_ID IN (Select CA.CATEGORY_ID from CATEGORY_ACCESS CA where CA.RESOURCE_ID = @ResourceID OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))";
                        resourceIdFound = true;
                    }
                }

                // Without a category filter, the same category-access clause is still added
                // whenever a resource with an id is given. resourceIdFound therefore ends up true
                // exactly when the resource has an id, whichever branch added the clause.
                if (resource != null && !String.IsNullOrEmpty(resource.Id) && resourceIdFound == false)
                {
                    whereClauseQueryString += @" AND CATEGORY_ID IN (Select CA.CATEGORY_ID from CATEGORY_ACCESS CA where CA.RESOURCE_ID = @ResourceID OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))";
                    resourceIdFound = true;
                }

                // The query-access subquery repeats the resource-or-group test against
                // QUERY_ACCESS. Setting IgnoreResourcePermission skips it and leaves only the
                // category-access check. Its closing parenthesis comes from one of the two
                // branches below.
                if (resource != null && !String.IsNullOrEmpty(resource.Id) && querySearchFilter.IgnoreResourcePermission == false)
                {
                    whereClauseQueryString += " AND QUERY_ID IN (Select QA.QUERY_ID from QUERY_ACCESS QA where (QA.RESOURCE_ID = @ResourceID OR QA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))";

                    // With UseAccessType, the ACCESS_TYPE test goes inside the subquery before its
                    // closing parenthesis, so it limits which grants count, e.g. (...) AND
                    // ACCESS_TYPE = @AccessType).
                    if (querySearchFilter.UseAccessType == true)
                    {
                        whereClauseQueryString += " AND ACCESS_TYPE = @AccessType)";
                    }
                    else
                        whereClauseQueryString += ")";
                }


                // Name search is a substring match: the text is wrapped in % when bound, so "Open"
                // becomes "%Open%" and also matches a name such as "Reopened items".
                if (applySearchTextFilter == true)
                {
                    whereClauseQueryString += @" AND NAME LIKE @SearchText ";                   
                }

                // Date filtering applies only when UseModifiedDateFilter is set. The start bound
                // is then always used and the end bound only when EndLastModifiedDate has a value;
                // both comparisons are inclusive.
                if (packageArtifactFilter != null && packageArtifactFilter.UseModifiedDateFilter)
                {
                    whereClauseQueryString += " AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        whereClauseQueryString += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate ";
                    }
                }

                // Format fills {0} with the accumulated clauses, or with string.Empty when there
                // are none, leaving just the TYPE test.
                commandText = string.Format(CultureInfo.InvariantCulture, commandText, whereClauseQueryString);

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryType", System.Data.DbType.Int16, (short)querySearchFilter.QueryType);
                if (queryCategoryFound == true)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(querySearchFilter.Category.Id));
                }
                if (resourceIdFound == true)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                }

                if (applySearchTextFilter == true)
                {
                    // The wildcards are added to the bound value, not to the SQL text, so the
                    // search text itself stays a parameter.
                    databaseAccessor.AddInParameter(databaseCommand, "@SearchText", System.Data.DbType.String, "%" + querySearchFilter.SearchText + "%");
                }

                if (packageArtifactFilter != null && packageArtifactFilter.UseModifiedDateFilter)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", System.Data.DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);

                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", System.Data.DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }
                if (querySearchFilter.UseAccessType)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", System.Data.DbType.Int16, (short)querySearchFilter.AccessType);
                }

                // Only id, name and type are read, so each QueryInfo carries nothing else from the
                // row.
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        QueryInfo query = new QueryInfo();

                        query.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        query.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        query.QueryType = (QueryType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        queryCollection.Add(query);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return queryCollection;
        }
        #endregion

        #region Get Query
        /// <summary>
        /// This method gets details of a query which matches the given name
        /// </summary>
        /// <param name="queryIdentity"></param>
        /// <returns>Query</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        public Query GetQuery(QueryIdentity queryIdentity, bool retrieveQueryDataOnly)
        {
            // Either a name or an id must be present; the id is required only when the name is
            // empty. When both are set, the id is used for the lookup below.
            ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

            if (string.IsNullOrEmpty(queryIdentity.Name))
            {    
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Query Id", queryIdentity.Id);
            }

            Query query = new Query();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = "SELECT QUERY_ID, NAME, TYPE, OWNER_ID, CATEGORY_ID, QUERY_DATA FROM QUERY";

                DatabaseCommand databaseCommand = null;

                // A name lookup is narrowed by TYPE unless the type is PlainQuery. A PlainQuery
                // lookup therefore matches the name in any type, and the reader takes the first
                // row returned.
                if (string.IsNullOrEmpty(queryIdentity.Id))
                {
                    commandText += " WHERE NAME = @Name";

                    if (queryIdentity.QueryType != QueryType.PlainQuery)
                    {
                        commandText += " AND TYPE = @QueryType";
                    }
                    databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                    databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, queryIdentity.Name);
                    if (queryIdentity.QueryType != QueryType.PlainQuery)
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@QueryType", System.Data.DbType.Int16, (short)queryIdentity.QueryType);
                    }
                }
                else
                {
                    // An id lookup ignores the name and type on the identity.
                    commandText += " WHERE QUERY_ID = @QueryId";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(queryIdentity.Id));
                }

                bool queryExists = false;
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is used. When no row matches, QueryNotFound is raised as
                    // a user exception.
                    if (databaseReader.Read())
                    {
                        queryExists = true;
                        //Populate query info
                        query.Identity = new QueryIdentity();
                        query.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        query.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // TYPE is copied to both Identity.QueryType and QueryType, so either one
                        // can be read afterwards.
                        query.Identity.QueryType = (QueryType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        query.QueryType = (QueryType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        query.Owner = new ResourceIdentity();
                        query.Owner.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));

                        //Populate category info
                        query.Category = new CategoryIdentity();
                        query.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));

                        // QUERY_DATA may be NULL; query.Data then keeps whatever the Query
                        // constructor gave it.
                        if (!databaseReader.IsDBNull(5))
                        {
                            //Populate query data only if present
                            string sXML = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            query.Data = (QueryData)XmlConverter.ConvertFromXml(sXML, typeof(QueryData));

                            // Only the filter matching the type is kept: JobList keeps JobFilter,
                            // and every other type keeps WorkQueueFilter.
                            if (query.QueryType == QueryType.JobList)
                            {
                                // clear WorkQueueFilter since its not applicable for JobFilter
                                query.Data.WorkQueueFilter = null;
                            }
                            else
                            {
                                // clear JobFilter since its not applicable for WorkQueue filter
                                query.Data.JobFilter = null;
                            }

                            // Loaded data has automatic population switched on; UpdateQuery
                            // switches it off with TurnoffAutomaticallyPopulate before
                            // serializing.
                            query.Data.TurnOnAutomaticallyPopulate();
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QueryNotFound, null);
                    }
                }

                // These lookups run only for full reads. retrieveQueryDataOnly skips the category
                // name, the access lists, the work-queue name check and SharedResources.
                if (queryExists == true && retrieveQueryDataOnly == false)
                {
                    CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();
                    // The category name is fetched through CategoryCommonRepository using the
                    // stored category id.
                    query.Category.Name = categoryCommonRepository.GetCategoryDetails(query.Category).Identity.Name;

                    // Item1 holds the data-access grants and Item2 the functional grants, split by
                    // ACCESS_TYPE in GetResourcesPermissionsOfQuery.
                    Tuple<ResourcePermissionCollection, ResourcePermissionCollection> permissions = this.GetResourcesPermissionsOfQuery(query.Identity);
                    query.ResourcePermissions = permissions.Item1;
                    query.FunctionalAccess = permissions.Item2;

                    // If the saved work-queue filter names a definition that can no longer be
                    // found, the name is replaced with the localized text for a deleted work
                    // queue, so callers still get a name to display.
                    if (query.Data.WorkQueueFilter != null
                        && query.Data.WorkQueueFilter.WorkQueueDefinition != null
                        && !String.IsNullOrEmpty(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity.Name))
                    {
                        bool workQueueDefinitionExists = true;
                        WorkQueueDefinitionCommonRepository workQueueDefinitionCommonRepository = new WorkQueueDefinitionCommonRepository();
                        try
                        {
                            workQueueDefinitionCommonRepository.GetWorkQueueDefinitionNameForId(query.Data.WorkQueueFilter.WorkQueueDefinition.Identity);
                        }
                        catch (UserException userException)
                        {
                            // Only WorkQueueDefinitionNotFound marks the definition as gone. Any
                            // other UserException from the lookup is caught here and leaves the
                            // stored name unchanged.
                            if ((int)userException.ErrorCode == (int)ErrorCode.WorkQueueDefinitionNotFound)
                            {
                                workQueueDefinitionExists = false;
                            }
                        }

                        if (!workQueueDefinitionExists)
                        {
                            query.Data.WorkQueueFilter.WorkQueueDefinition.Identity.Name = Strings.GetString(StringName.NameForDeletedWorkQueue);
                        }
                    }

                    // SharedResources is built from the data-access grants only, each grant's
                    // resource being passed to AddUnique. An existing collection is extended
                    // rather than replaced.
                    if (query.ResourcePermissions.Count > 0)
                    {
                        if (query.SharedResources == null)
                        {
                            query.SharedResources = new ResourceIdentityCollection();
                        }
                        foreach (ResourcePermission permission in query.ResourcePermissions)
                        {
                            query.SharedResources.AddUnique(permission.ResourceIdentity);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return query;
        }

        /// <summary>
        /// This method return the default query i.e. SET AS JOB or SET AS WORK for a user
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="queryType"></param>
        /// <returns>Default query identity</returns>
        public QueryIdentity GetDefaultQuery(ResourceIdentity resourceIdentity, QueryType queryType)
        {
            // JobList reads JOBLIST_QUERY_ID; every other type, PlainQuery included, reads
            // WORKQUEUE_QUERY_ID.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

            QueryIdentity queryIdentity = null;

            try
            {
                string commandText = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                if (queryType == QueryType.JobList)
                {
                    commandText = "SELECT JOBLIST_QUERY_ID FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                }
                else
                {
                    commandText = "SELECT WORKQUEUE_QUERY_ID FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // Null is returned when the resource row is missing or the column is NULL,
                        // for example after DeleteQuery has cleared it.
                        if (!databaseReader.IsDBNull(0))
                        {
                            queryIdentity = new QueryIdentity();
                            queryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return queryIdentity;
        }

        /// <summary>
        /// This method determines if the query is shared with resource or user gets it through membership
        /// in some group to which query has been shared..
        /// </summary>
        /// <param name="resourceIdentity"></param>
        /// <param name="queryIdentity"></param>
        /// <returns>true if query is shared</returns>
        public bool IsQueryShared(ResourceIdentity resourceIdentity, QueryIdentity queryIdentity)
        {
            // Reports whether any other resource holds an access row on the query.
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

            bool isQueryShared = false;
            try
            {
                string commandText = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Counts access rows on the query held by resources other than the given one,
                // across both access types. Example: rows for the owner and one group give a count
                // of 1, so true; rows for the owner alone give 0, so false. The given resource's
                // group membership is not consulted.
                commandText = "SELECT COUNT(RESOURCE_ID) FROM QUERY_ACCESS WHERE QUERY_ID = @QueryId AND RESOURCE_ID <> @ResourceId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(queryIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                int resourceCount = 0;
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // COUNT returns exactly one row even when nothing matches, so the read
                        // yields 0 rather than no row.
                        resourceCount = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
                if (resourceCount > 0)
                {
                    isQueryShared = true;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return isQueryShared;
        }

        /// <summary>
        /// This method returns the name of the query from its id
        /// </summary>
        /// <param name="queryId"></param>
        /// <returns></returns>
        public string GetQueryName(string queryId)
        {
            // Returns the stored name, or raises QueryNotFound when no QUERY row has this id.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Query Id", queryId);

            String queryName = String.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = "SELECT NAME FROM QUERY WHERE QUERY_ID = @QueryId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(queryId));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        queryName = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.QueryNotFound, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return queryName;
        }
        /// <summary>
        /// This method returns the collection of queries for a set of query id
        /// </summary>
        /// <param name="queryIds"></param>
        /// <returns></returns>
        public QueryCollection GetQueryCollection(StringCollection queryIds)
        {
            // An empty id list returns an empty collection without touching the database, which
            // also avoids building an empty IN ().
            ArgumentValidator.ValidateForNotNull("collection", queryIds);
            QueryCollection queriesCollection = new QueryCollection();
            if (queryIds.Count == 0)
            {
                return queriesCollection;
            }
            try
            {
                StringBuilder queryIdParameters = new StringBuilder();
                // Parameter names are numbered by position. Example: two ids give "@QueryId0,
                // @QueryId1", bound with the same indexes in the loop below.
                for (int idIndex = 0; idIndex < queryIds.Count; idIndex++)
                {
                    queryIdParameters.Append(idIndex == 0 ? "@QueryId" : ", @QueryId").Append(idIndex.ToString(CultureInfo.InvariantCulture));
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = string.Empty;

                DatabaseCommand databaseCommand = null;


                // There is no ORDER BY, so rows come back in database order rather than the order
                // of queryIds. An id listed twice yields its row once, and unknown ids are simply
                // absent from the result.
                commandText = @"SELECT QUERY_ID, NAME, TYPE, OWNER_ID, CATEGORY_ID, QUERY_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY FROM QUERY WHERE
                            QUERY_ID in ( " + queryIdParameters.ToString() + ")";

                databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                for (int idIndex = 0; idIndex < queryIds.Count; idIndex++)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryId" + idIndex.ToString(CultureInfo.InvariantCulture), System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(queryIds[idIndex]));
                }

                // return the columns with fixed indexes for a query
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        // Each row is loaded fully, including the category name and both access
                        // lists. Those two lookups run once per row, through separate repository
                        // calls made while this reader is still open.
                        Query query = new Query();
                        query.Identity = new QueryIdentity();
                        query.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        query.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // LAST_MODIFIED_DATE and LAST_MODIFIED_BY come from columns 6 and 7, which
                        // GetQuery does not select.
                        query.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture );
                        query.QueryType = (QueryType)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        query.LastModifiedBy = new ResourceIdentity();
                        query.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(7));

                        query.Owner = new ResourceIdentity();
                        query.Owner.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));

                        //Populate category info
                        query.Category = new CategoryIdentity();
                        query.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));
                        CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();
                        query.Category.Name = categoryCommonRepository.GetCategoryDetails(query.Category).Identity.Name;

                        Tuple<ResourcePermissionCollection, ResourcePermissionCollection> permissions = this.GetResourcesPermissionsOfQuery(query.Identity);
                        query.ResourcePermissions = permissions.Item1;
                        query.FunctionalAccess = permissions.Item2;

                        // As in GetQuery, the filter not matching the type is cleared. Here,
                        // however, TurnOnAutomaticallyPopulate is not called and the work-queue
                        // name check is not made.
                        if (!databaseReader.IsDBNull(5))
                        {
                            string sXML = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            query.Data = (QueryData)XmlConverter.ConvertFromXml(sXML, typeof(QueryData));

                            if (query.QueryType == QueryType.JobList)
                            {
                                // clear WorkQueueFilter since its not applicable for JobFilter
                                query.Data.WorkQueueFilter = null;
                            }
                            else
                            {
                                // clear JobFilter since its not applicable for WorkQueue filter
                                query.Data.JobFilter = null;
                            }

                        }
                        queriesCollection.Add(query);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return queriesCollection;
        }

        /// <summary>
        /// This method returns the unique name for a query
        /// </summary>
        /// <param name="queryIdentity"></param>
        /// <param name="resource"></param>
        /// <param name="copyNumber"></param>
        /// <returns></returns>
        public string GetUniqueQueryName(QueryIdentity queryIdentity, ResourceIdentity resource, short copyNumber)
        {
            // Only queries with the same type and owner count as clashes; the same name under
            // another owner or type is left alone.
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            string newName = queryIdentity.Name;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The names are read once, and every candidate name below is tested against this
                // in-memory list rather than the database.
                StringBuilder commandText = new StringBuilder(@" SELECT NAME
																         FROM Query
																         WHERE TYPE = @QueryType AND OWNER_ID = @OwnerId");

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@QueryType", System.Data.DbType.Int16, (short)queryIdentity.QueryType);
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                List<string> duplicateNameList = new List<string>();
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        duplicateNameList.Add(Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }

                // The original name is returned unchanged when it is free. Otherwise
                // StringHelper.GetDuplicateName is called with the original name, copyNumber and
                // the constant 40, and copyNumber is incremented until the result is not in the
                // list. Example: starting at 1, if the copy-1 name is also taken, the copy-2 name
                // is returned. List.Contains compares ordinally, so names differing only in case
                // count as different.
                while (duplicateNameList.Contains(newName))
                {
                    newName = StringHelper.GetDuplicateName(queryIdentity.Name, copyNumber, 40);
                    copyNumber++;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return newName;
        }

        /// <summary>
        /// This method returns the query id corresponding to the query name
        /// </summary>
        /// <param name="queryIdentity"></param>
        public void GetQueryId(QueryIdentity queryIdentity)
        {
            // Fills queryIdentity.Id in place rather than returning it, and raises NoQueryExists
            // when no name matches.
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = @" SELECT QUERY_ID FROM QUERY  
										WHERE NAME = @QueryName";

                // The type narrows the match unless it is PlainQuery. With several matches, the
                // first row returned wins.
                if (queryIdentity.QueryType != QueryType.PlainQuery)
                {
                    commandText += " AND TYPE = @QueryType";
                }
                
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(databaseCommand, "@QueryName", System.Data.DbType.String, queryIdentity.Name);
                
                if (queryIdentity.QueryType != QueryType.PlainQuery)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryType", System.Data.DbType.Int16, (short)queryIdentity.QueryType);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        queryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoQueryExists, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Get the shared user permissions for a specific query
        /// </summary>
        /// <param name="queryIdentity">Query identity</param>
        /// <param name="resourceId">User id</param>
        /// <param name="queryAccessPermissionType">Query access permission type</param>
        /// <returns></returns>
        public ResourcePermission GetQueryAccessPermission(QueryIdentity queryIdentity, string resourceId, QueryAccessPermissionType queryAccessPermissionType)
        {
            // First looks for a row granted directly to the resource for this access type, and
            // returns that permission as it is stored.
            ArgumentValidator.ValidateForNotNull("queryIdentity", queryIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("QueryIdentity", queryIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceId);

            ResourcePermission resourcePermission = null;
            bool resourcePermissionFound = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = string.Empty;
                commandText = "SELECT PERMISSION_TYPE FROM QUERY_ACCESS WHERE QUERY_ID = @QueryId AND RESOURCE_ID = @ResourceId AND ACCESS_TYPE = @AccessType";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(queryIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(databaseCommand, "@AccessType", System.Data.DbType.Int16, (short)queryAccessPermissionType);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        resourcePermissionFound = true;
                        // The returned permission carries only the passed resource id; its name
                        // and type are not loaded.
                        resourcePermission = new ResourcePermission() { PermissionType = (PermissionType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture), ResourceIdentity = new ResourceIdentity() { Id = resourceId } };
                    }
                }

                // Only when there is no direct grant does it fall back to the highest
                // PERMISSION_TYPE held by the resource or any group it belongs to. Example: groups
                // granting 1 and 3 give 3. MAX over no rows yields a single NULL, which leaves the
                // result null, meaning no permission found.
                if (!resourcePermissionFound)
                {
                    //Get the group permission if found....
                    commandText = @"SELECT  MAX(PERMISSION_TYPE) FROM QUERY_ACCESS WHERE QUERY_ID = @QueryId AND (RESOURCE_ID = @ResourceId
                                OR RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID 
                                FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)) AND ACCESS_TYPE = @AccessType";

                    databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                    databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(queryIdentity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                    databaseAccessor.AddInParameter(databaseCommand, "@AccessType", System.Data.DbType.Int16, (short)queryAccessPermissionType);
                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        if (databaseReader.Read() && (!databaseReader.IsDBNull(0)))
                        {
                            resourcePermission = new ResourcePermission() { PermissionType = (PermissionType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture), ResourceIdentity = new ResourceIdentity() { Id = resourceId } };
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return resourcePermission;
        }

        /// <summary>
        /// Get the query type of a query
        /// </summary>
        /// <param name="queryIdentity"></param>
        /// <returns></returns>
        private QueryType GetQueryType(QueryIdentity queryIdentity)
        {
            // Defaults to WorkQueue when no row matches, so UpdateDefaultQuery writes an unknown
            // query id into the work-queue column.
            QueryType queryType = QueryType.WorkQueue;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = "SELECT TYPE FROM QUERY WHERE QUERY_ID = @QueryId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(queryIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        queryType = (QueryType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return queryType;
        }

        /// <summary>
        /// Gets the resources which have permission to this query
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        private Tuple<ResourcePermissionCollection, ResourcePermissionCollection> GetResourcesPermissionsOfQuery(QueryIdentity query)
        {
            ArgumentValidator.ValidateForNotNull("QueryIdentity", query);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("QueryId", query.Id);

            ResourcePermissionCollection resourcePermissions = new ResourcePermissionCollection();
            ResourcePermissionCollection functionalAccess = new ResourcePermissionCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Inner join: access rows whose RESOURCE_ID has no AW_RESOURCE row are left out.
                // The resource name and type come from AW_RESOURCE.
                string commandText = @"SELECT Q.RESOURCE_ID, Q.PERMISSION_TYPE, R.RESOURCE_NAME, R.RESOURCE_TYPE, Q.ACCESS_TYPE
                               FROM QUERY_ACCESS Q JOIN AW_RESOURCE R 
                               ON Q.RESOURCE_ID = R.RESOURCE_ID 
                               WHERE Q.QUERY_ID = @QueryId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        ResourcePermission resourcePermission = new ResourcePermission();
                        resourcePermission.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        resourcePermission.PermissionType = (PermissionType)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        resourcePermission.ResourceIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resourcePermission.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // Rows are split by ACCESS_TYPE into data-access grants (Item1) and
                        // functional grants (Item2); any other ACCESS_TYPE value is dropped.
                        if (Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture) == (int)QueryAccessPermissionType.DataAccess)
                            resourcePermissions.Add(resourcePermission);
                        else if (Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture) == (int)QueryAccessPermissionType.Functional)
                            functionalAccess.Add(resourcePermission);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return new Tuple<ResourcePermissionCollection, ResourcePermissionCollection>(resourcePermissions, functionalAccess);
        }


        /// <summary>
        /// This method get the associated forms for a query.
        /// </summary>
        /// <param name="queryIdentity"></param>
        /// <returns></returns>
        public FormIdentityCollection GetAssociatedForms(QueryIdentity queryIdentity)
        {
            // As in GetQuery, a name or an id must be given, and an id is required only when the
            // name is empty.
            ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

            if (string.IsNullOrEmpty(queryIdentity.Name))
            {    
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Query Id", queryIdentity.Id);
            }

            FormIdentityCollection formsList = new FormIdentityCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // A form reference is kept only when its version equals the highest version of
                // that form in FORM. References pinned to older versions therefore drop out.
                string commandText = @"SELECT FR.FORM_ID, F.FILE_NAME, FR.VERSION
                               FROM FORM_REFERENCE FR JOIN FORM F 
                               ON FR.FORM_ID = F.ID and FR.VERSION = F.VERSION
                               WHERE FR.REF_ID = @QueryId and 
							   FR.VERSION=(select MAX(VERSION) from FORM where ID= F.ID)";

                // Without an id, the query is resolved by name and type through GetQueryId on a
                // copy, so the caller's identity is not modified. An unknown name surfaces as
                // NoQueryExists.
                string queryId = queryIdentity.Id;
                if (string.IsNullOrEmpty(queryId))
                {
                    QueryIdentity lookupIdentity = new QueryIdentity();
                    lookupIdentity.Name = queryIdentity.Name;
                    lookupIdentity.QueryType = queryIdentity.QueryType;
                    this.GetQueryId(lookupIdentity);
                    queryId = lookupIdentity.Id;
                }

                DatabaseCommand databaseCommand = null;
                databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(queryId));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Each row becomes a FormIdentity with id, file name and version, passed to
                    // AddUniqueForm.
                    while (databaseReader.Read())
                    {
                        FormIdentity form = new FormIdentity();
                        form.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
						form.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						form.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        formsList.AddUniqueForm(form);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return formsList;
        }

        #endregion

        #region UpdateQuery
        /// <summary>
        /// This method provides the actual implementation for updating a job query.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="resource"></param>
        /// <param name="isImport"></param>
        /// <returns></returns>
        public Query UpdateQuery(Query query, ResourceIdentity resource, bool isImport)
        {
            // Returns the state before the update only when rollback logging is on; otherwise it
            // returns null.
            ArgumentValidator.ValidateForNotNull("Query", query);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            Query currentQuery = null;
            // Rollback logging requires both the server's AllowSolutionRollback setting and an
            // import; ordinary saves never capture the old state.
            bool isRollbackLogEnabled = ServerSettings.ServerEntity.AllowSolutionRollback && isImport;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // OWNER_ID is not in the SET list, so an update never changes ownership, whatever
                // query.Owner holds.
                string commandText = "UPDATE QUERY SET NAME = @Name, TYPE = @QueryType, CATEGORY_ID = @CategoryId, QUERY_DATA = @QueryData, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_BY = @LastModfiedUser, IS_SHARED = @IsShared";

                // OUTPUT DELETED returns the row as it was before the update.
                // ExecuteQueryDataReaderForUpdate reads it into currentQuery.
                if (isRollbackLogEnabled)
                {
                    commandText += " OUTPUT" +
                                 "\n DELETED.NAME, DELETED.TYPE, DELETED.OWNER_ID, DELETED.CATEGORY_ID, DELETED.QUERY_DATA";
                }

                commandText += " WHERE QUERY_ID = @QueryId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Name", System.Data.DbType.String, query.Identity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryType", System.Data.DbType.Int16, (short)query.QueryType);
                CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();
                // Same fallback as AddQuery: an unknown category id stores the fixed fallback
                // category id instead of failing.
                if (categoryCommonRepository.CheckCategoryIdExists(query.Category.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Category.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
                }
                // Automatic population is switched off on the caller's Data object before
                // serialization, and it stays off after the call.
                query.Data.TurnoffAutomaticallyPopulate();
                databaseAccessor.AddInParameter(databaseCommand, "@QueryData", System.Data.DbType.Xml, XmlConverter.ConvertToXml(query.Data));

                if(isImport)
                {
                    // default(DateTime) equals DateTime.MinValue, so this is the same test
                    // AddQuery uses for an unset date.
                    if (query.LastModifiedDate != default(DateTime))
                        databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, query.LastModifiedDate);
                    else
                        databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", System.Data.DbType.DateTime, DateTime.Now);
                }
                    

                databaseAccessor.AddInParameter(databaseCommand, "@LastModfiedUser", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                // Same IS_SHARED rule as AddQuery: true as soon as one data-access grant names a
                // resource other than the caller.
                bool isShared = false;
                foreach (ResourcePermission rp in query.ResourcePermissions)
                {
                    if (rp.ResourceIdentity.Id != resource.Id)
                    {
                        isShared = true;
                        break;
                    }
                }
                databaseAccessor.AddInParameter(databaseCommand, "@IsShared", System.Data.DbType.Boolean, isShared);

                int result = 0;
                // Both paths yield a row count: the rows affected from ExecuteNonQuery, or the
                // number of OUTPUT rows read.
                if (isRollbackLogEnabled)
                {
                    currentQuery = new Query();
                    currentQuery.Identity.Id = query.Identity.Id;
                    result = this.ExecuteQueryDataReaderForUpdate(currentQuery, databaseAccessor, databaseCommand);
                }
                else
                {
                    result = databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
                
                // Zero rows means no QUERY row has this id, and QueryNotFound is raised before any
                // access row is touched.
                if (result == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.QueryNotFound, null);
                }

                // first delete all rows from query access table
                ResourcePermissionCollection resourcePermissions = this.DeleteQueryAccessRecords(query.Identity, isRollbackLogEnabled);

                // Old access rows come back only when rollback logging is on. Without it the
                // collection is empty, so currentQuery, which is null then, is never dereferenced.
                if (resourcePermissions.Count > 0)
                {
                    currentQuery.ResourcePermissions = resourcePermissions;
                }

                // now add rows in query access table for the list of resources (permission type/roles)
                this.AddQueryAccessRecords(query.Identity, query.ResourcePermissions, query.FunctionalAccess);
            }
            catch (DbException dbException)
            {
                // Key and unique violations are both reported as a duplicate name here, whereas
                // AddQuery reports a key violation as a duplicate id.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer) ||
                   DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateQueryName, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
                }
            }

            return currentQuery;
        }

        /// <summary>
        /// This method provides the actual implementation for updating default query (i.e. SET JOB or SET WORK)
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="query"></param>
        public void UpdateDefaultQuery(ResourceIdentity resource, QueryIdentity query)
        {
            // The query's stored type, not the caller's identity, picks the column: JobList sets
            // JOBLIST_QUERY_ID, and anything else sets WORKQUEUE_QUERY_ID. An unknown resource id
            // updates no row and raises no error.
            ArgumentValidator.ValidateForNotNull("Query",  query);
            ArgumentValidator.ValidateForNotNull("Query Id", query.Id);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("resource Id", resource.Id);
            
            try
            {

                // The type is read with its own accessor before this method's accessor is created.
                QueryType queryType = GetQueryType(query);
                string commandText = string.Empty;
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                if (queryType == QueryType.JobList)
                {
                    commandText = "UPDATE AW_RESOURCE SET JOBLIST_QUERY_ID = @QueryId WHERE RESOURCE_ID = @ResourceId";
                }
                else
                {
                    commandText = "UPDATE AW_RESOURCE SET WORKQUEUE_QUERY_ID = @QueryId WHERE RESOURCE_ID = @ResourceId";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(databaseCommand, "@QueryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(query.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Reads the OUTPUT DELETED columns, in the order name, type, owner, category, data, into
        /// currentQuery and counts the rows; that count takes the place of ExecuteNonQuery's
        /// result. With several rows the last one wins. The id is not read, so the caller sets it
        /// beforehand.
        /// </summary>
        private int ExecuteQueryDataReaderForUpdate(Query currentQuery, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int result = 0;

            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    currentQuery.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    currentQuery.Identity.QueryType = (QueryType)Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    currentQuery.QueryType = currentQuery.Identity.QueryType;

                    currentQuery.Owner = new ResourceIdentity();
                    currentQuery.Owner.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));

                    //Populate category info
                    currentQuery.Category = new CategoryIdentity();
                    currentQuery.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));

                    // Old QUERY_DATA is deserialized only when present, and the filter not
                    // matching the old type is cleared, as in GetQuery.
                    if (!databaseReader.IsDBNull(4))
                    {
                        //Populate query data only if present
                        string sXML = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        currentQuery.Data = (QueryData)XmlConverter.ConvertFromXml(sXML, typeof(QueryData));

                        if (currentQuery.QueryType == QueryType.JobList)
                        {
                            // clear WorkQueueFilter since its not applicable for JobFilter
                            currentQuery.Data.WorkQueueFilter = null;
                        }
                        else
                        {
                            // clear JobFilter since its not applicable for WorkQueue filter
                            currentQuery.Data.JobFilter = null;
                        }
                    }

                    result++;
                }
            }

            return result;
        }
        #endregion UpdateQuery

        #endregion IQueryRepository Members
    }
}
