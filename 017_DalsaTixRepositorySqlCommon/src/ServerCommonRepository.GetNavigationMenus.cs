/*
 * Reads configuration and runtime data from SQL Server and maps it onto model objects: entity
 * instances, entity definitions, navigation menus, target runtime values and administrator group
 * membership. Every method that queries directly builds a command through a DatabaseAccessor on
 * MainDBConnectionString, binds its parameters and reads rows by column position. Binary id
 * columns are turned into strings with BinaryConverter on the way out, and string ids are turned
 * back into bytes when bound. GetEntityInstances runs in a fixed order: it loads the definition,
 * builds the SQL, binds the parameters under the same conditions, reads the rows, and only then
 * parses entity data and expands lookups. The search-driven queries take their WHERE clause and
 * parameters from SearchTextSqlGenerator, and a DbException raised inside a try block is rethrown
 * as a system exception with ErrorCode.DatabaseUnAvailable.
 */
using System;
using System.Data.Common;
using System.Text;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Users;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Creates a connection to populate business objects. Query database for data based on an identity.
    /// Persists data onto database based upon a business object.
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region IManageEntityInstance Members

        /// <summary>
        /// Gets the entity instances.
        /// </summary>
        /// <param name="sppEntityInstancesIdentity">The entity instances identity.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>Instance of SPPEntityInstanceCollection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid excessive complexity", Scope = "class", Justification = "No need to avoid excessive complexity")]
        public SPPEntityInstanceCollection GetEntityInstances(SPPEntityInstancesIdentity sppEntityInstancesIdentity, DataFormat dataFormat = DataFormat.Xml)
        {
            // Holds the complete SELECT statement. Pieces are appended in order: column list,
            // joins, optional filters, then ORDER BY.
            var stringBuilder = new StringBuilder();
            // True once any filter condition has been written. Later conditions use it to choose "
            // WHERE " or " AND ". It also gates the whole parameter-binding block, so with no
            // filters nothing is bound.
            var modified10000 = false;
            try
            {
                // Starts as an empty definition so that the later reads of
                // sppEntityDefinition.Entity have an object to read when no definition id is
                // given.
                var sppEntityDefinition = new SPPEntityDefinition();
                if (sppEntityInstancesIdentity != null && sppEntityInstancesIdentity.Identity != null && sppEntityInstancesIdentity.Identity.ID != null)
                {
                    var entityDefinitionIdentity = sppEntityInstancesIdentity.Identity;
                    // Identity is a reference to the caller's object, so this flag stays set on
                    // the caller's identity after the call returns.
                    entityDefinitionIdentity.RetrieveEntityData = true;
                    sppEntityDefinition = GetEntityDefinition(entityDefinitionIdentity, dataFormat, null);
                }

                var topSearchString = string.Empty;
                // A MaxReturnRecords of zero or less leaves the prefix empty and no limit applies.
                // For example, 50 yields "SELECT TOP 50 ENTITY_INSTANCE.ID, ...". InvariantCulture
                // keeps the number free of group separators.
                if (sppEntityInstancesIdentity != null && sppEntityInstancesIdentity.MaxReturnRecords > 0)
                {
                    topSearchString = "TOP " + sppEntityInstancesIdentity.MaxReturnRecords.ToString(
                                                 System.Globalization.CultureInfo.InvariantCulture);
                }

                stringBuilder.Append("SELECT " + topSearchString.ToString()); // Returns max by default.
                // The reader below reads these columns by position (0 = ID through 8 =
                // RESOURCE_NAME), so reordering this list means changing every GetColumnValue
                // index. Both joins are inner joins: an instance without a matching definition row
                // or AW_RESOURCE row is not returned. NOLOCK lets SQL Server read ENTITY_INSTANCE
                // without taking shared locks, so uncommitted rows can appear.
                stringBuilder.Append(@" ENTITY_INSTANCE.ID,
                                ENTITY_INSTANCE.ENTITY_DEFINITION_ID, 
                                ENTITY_INSTANCE.KEYFIELD1,
                                ENTITY_INSTANCE.KEYFIELD2, 
                                ENTITY_INSTANCE.KEYFIELD3, 
                                ENTITY_INSTANCE.ENTITY_DATA,
                                ENTITY_INSTANCE.LAST_MODIFIED_DATE, 
                                ENTITY_INSTANCE.LAST_MODIFIED_BY_USER, 
                                AW_RESOURCE.RESOURCE_NAME
                            FROM ENTITY_INSTANCE WITH (NOLOCK)
                            JOIN ENTITY_DEFINITION ON ENTITY_INSTANCE.ENTITY_DEFINITION_ID = ENTITY_DEFINITION.ID 
                            JOIN AW_RESOURCE ON ENTITY_INSTANCE.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID");

                if (sppEntityInstancesIdentity != null)
                {
                    // The category condition is checked first, so when present it always opens the
                    // WHERE clause.
                    if (sppEntityInstancesIdentity.Category != null &&
                        !string.IsNullOrEmpty(sppEntityInstancesIdentity.Category.Id))
                    {
                        stringBuilder.Append(" WHERE ENTITY_DEFINITION.CATEGORY_ID = @CategoryID");
                        modified10000 = true;
                    }

                    // An empty ID still triggers the definition lookup above, because that check
                    // only tests for null, but it adds no filter here.
                    if (sppEntityInstancesIdentity.Identity != null && sppEntityInstancesIdentity.Identity.ID != null &&
                        !string.IsNullOrEmpty(sppEntityInstancesIdentity.Identity.ID))
                    {
                        if (!modified10000)
                        {
                            stringBuilder.Append(" WHERE ");
                        }
                        else
                        {
                            stringBuilder.Append(" AND ");
                        }

                        stringBuilder.Append("ENTITY_INSTANCE.ENTITY_DEFINITION_ID = @DefinitionId");
                        modified10000 = true;
                    }

                    // A non-empty instance id takes precedence over the key fields. When it is
                    // set, the key-field conditions are skipped both here and in the binding block
                    // below.
                    if (sppEntityInstancesIdentity.SPPEntityInstanceIdentity != null)
                    {
                        if (!string.IsNullOrEmpty(sppEntityInstancesIdentity.SPPEntityInstanceIdentity.Id))
                        {
                            if (!modified10000)
                            {
                                stringBuilder.Append(" WHERE ");
                            }
                            else
                            {
                                stringBuilder.Append(" AND ");
                            }

                            stringBuilder.Append("ENTITY_INSTANCE.ID = @InstanceId");
                            modified10000 = true;
                        }
                        else
                        {
                            // Each key-field condition receives the current flag so it can open
                            // with WHERE or join with AND. The parameters it needs are bound below
                            // as @KeyField1 to @KeyField3.
                            if (!string.IsNullOrEmpty(sppEntityInstancesIdentity.KeyField1))
                            {
                                // The key-field conditions are built from the definition's Entity,
                                // which is null when no definition id was supplied.
                                AddKeyFieldSearchCondition(sppEntityDefinition.Entity, 1, stringBuilder, modified10000);
                                // The flag is passed by value, so it must be set here after each
                                // call for the next condition to use AND.
                                modified10000 = true;
                            }

                            if (!string.IsNullOrEmpty(sppEntityInstancesIdentity.KeyField2))
                            {
                                AddKeyFieldSearchCondition(sppEntityDefinition.Entity, 2, stringBuilder, modified10000);
                                modified10000 = true;
                            }

                            if (!string.IsNullOrEmpty(sppEntityInstancesIdentity.KeyField3))
                            {
                                AddKeyFieldSearchCondition(sppEntityDefinition.Entity, 3, stringBuilder, modified10000);
                                modified10000 = true;
                            }
                        }
                    }
                }

                // Sorting is applied whether or not any filter was added; KEYFIELD1 and KEYFIELD2
                // sort ascending by default as well.
                stringBuilder.Append(" ORDER BY ENTITY_INSTANCE.KEYFIELD1, ENTITY_INSTANCE.KEYFIELD2, ENTITY_INSTANCE.KEYFIELD3 ASC");

                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sqlStatmentcommand = database.GetSqlStringCommand(stringBuilder.ToString());

                // This block repeats the exact conditions used to build the text, so every @name
                // in the command gets exactly one value. If the two blocks drift apart, the
                // command references an unbound parameter or carries an unused one.
                if (modified10000 && sppEntityInstancesIdentity != null)
                {
                    if (sppEntityInstancesIdentity.Category != null &&
                        !string.IsNullOrEmpty(sppEntityInstancesIdentity.Category.Id))
                    {
                        // Category, definition and instance ids travel as strings in the model and
                        // are bound as byte arrays against the binary id columns.
                        database.AddInParameter(sqlStatmentcommand, "@CategoryID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sppEntityInstancesIdentity.Category.Id));
                    }

                    if (sppEntityInstancesIdentity.Identity != null && sppEntityInstancesIdentity.Identity.ID != null &&
                        !string.IsNullOrEmpty(sppEntityInstancesIdentity.Identity.ID))
                    {
                        database.AddInParameter(sqlStatmentcommand, "@DefinitionId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sppEntityInstancesIdentity.Identity.ID));
                    }

                    if (sppEntityInstancesIdentity.SPPEntityInstanceIdentity != null)
                    {
                        if (!string.IsNullOrEmpty(sppEntityInstancesIdentity.SPPEntityInstanceIdentity.Id))
                        {
                            database.AddInParameter(sqlStatmentcommand, "@InstanceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(sppEntityInstancesIdentity.SPPEntityInstanceIdentity.Id));
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(sppEntityInstancesIdentity.KeyField1))
                            {
                                // Wraps the search text in % wildcards, for example "abc" is bound
                                // as "%abc%", so the value can match anywhere inside the key
                                // field.
                                var keyField1 = "%" + sppEntityInstancesIdentity.KeyField1 + "%";
                                database.AddInParameter(sqlStatmentcommand, "@KeyField1", System.Data.DbType.String, Convert.ToString(keyField1, System.Globalization.CultureInfo.InvariantCulture));
                            }

                            if (!string.IsNullOrEmpty(sppEntityInstancesIdentity.KeyField2))
                            {
                                var keyField2 = "%" + sppEntityInstancesIdentity.KeyField2 + "%";
                                database.AddInParameter(sqlStatmentcommand, "@KeyField2", System.Data.DbType.String, Convert.ToString(keyField2, System.Globalization.CultureInfo.InvariantCulture));
                            }

                            if (!string.IsNullOrEmpty(sppEntityInstancesIdentity.KeyField3))
                            {
                                var keyField3 = "%" + sppEntityInstancesIdentity.KeyField3 + "%";
                                database.AddInParameter(sqlStatmentcommand, "@KeyField3", System.Data.DbType.String, Convert.ToString(keyField3, System.Globalization.CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }

                // entityData and instanceIdentity are parallel lists: index i of each belongs to
                // the same row. Only rows with non-null ENTITY_DATA are added, so both lists can
                // be shorter than the collection.
                var sppEntityInstanceCollection = new SPPEntityInstanceCollection();
                var entityData = new System.Collections.Generic.List<string>();
                var instanceIdentity = new System.Collections.Generic.List<string>();
                // Entity parsing waits until after this block, so the reader is disposed before
                // GetEntity and ExpandLookup run.
                using (var databaseReader = database.ExecuteReader(sqlStatmentcommand))
                {
                    while (databaseReader.Read())
                    {
                        var sppEntityInstance = new SPPEntityInstance();
                        // Column 0 is ENTITY_INSTANCE.ID and column 1 is ENTITY_DEFINITION_ID,
                        // both binary and cast straight to byte[].
                        sppEntityInstance.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        sppEntityInstance.EntityDefinitionIdentity.ID = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));

                        // Column 5, ENTITY_DATA, is stored as raw text here and parsed after the
                        // reader closes; instances without data get no entry.
                        if (!databaseReader.IsDBNull(5))
                        {
                            var entityDataString = Convert.ToString(databaseReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                            entityData.Add(entityDataString);
                            instanceIdentity.Add(sppEntityInstance.Identity.Id);
                        }

                        // Key fields 2 to 4 are optional; a NULL column leaves the instance's key
                        // field at its default.
                        if (!databaseReader.IsDBNull(2))
                        {
                            sppEntityInstance.KeyField1 = Convert.ToString(databaseReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        }

                        if (!databaseReader.IsDBNull(3))
                        {
                            sppEntityInstance.KeyField2 = Convert.ToString(databaseReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        }

                        if (!databaseReader.IsDBNull(4))
                        {
                            sppEntityInstance.KeyField3 = Convert.ToString(databaseReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        }

                        // Columns 6 to 8 are read without NULL checks. The last-modified user's id
                        // comes from column 7 and the name from AW_RESOURCE.RESOURCE_NAME in
                        // column 8.
                        sppEntityInstance.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                        sppEntityInstance.LastModifiedUser = new ResourceIdentity();
                        sppEntityInstance.LastModifiedUser.Name = Convert.ToString(databaseReader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture);
                        sppEntityInstance.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(7));
                        // Every instance in the result receives the same definition Entity
                        // reference, which is null when no definition was loaded.
                        sppEntityInstance.DefinitionEntity = sppEntityDefinition.Entity;

                        sppEntityInstanceCollection.Add(sppEntityInstance);
                    }
                }

                // Matches each instance to its stored data by id. The inner loop does not stop at
                // a match, so 3 instances and 2 data entries make 6 comparisons. Instances with no
                // data entry keep their default Entity.
                foreach (var eachEntityInstance in sppEntityInstanceCollection)
                {
                    for (var i = 0; i < instanceIdentity.Count; i++)
                    {
                        if (instanceIdentity[i] == eachEntityInstance.Identity.Id)
                        {
                            eachEntityInstance.Entity = GetEntity(entityData[i], dataFormat);
                        }
                    }
                }

                // ExpandLookup runs for every instance, including those whose Entity was never set
                // from stored data.
                foreach (var eachEntityInstance in sppEntityInstanceCollection)
                {
                    ExpandLookup(eachEntityInstance.Entity);
                }

                return sppEntityInstanceCollection;
            }
            catch (DbException exception)
            {
                // Only DbException is translated; any other exception, such as a failed cast or
                // conversion, propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnAvailable, exception);
            }
        }
        #endregion

        #region IServerRepository Members
        /// <summary>
        /// Returns the Target runtime value.
        /// </summary>
        /// <param name="targetDefinitionId">The Target definition id</param>
        /// <param name="userFrequency">The frequency to evaluate the target for.</param>
        /// <returns>Runtime value as object.</returns>
        public object GetTargetRuntimeValue(string targetDefinitionId, Frequency userFrequency)
        {
            // Declared before the try so they are in scope for the whole method.
            TargetDefinition targetDefinition = null;
            var sqlString = string.Empty;
            try
            {
                var targetDefinitionIdentity = new TargetDefinitionIdentity();
                targetDefinitionIdentity.Id = targetDefinitionId;
                // The definition comes from the business event repository created by
                // RepositoryFactory. When none is found, the method returns null without touching
                // the database.
                targetDefinition = RepositoryFactory.CreateBusinessEventRepository().GetTargetDefinition(targetDefinitionIdentity);
                if (targetDefinition == null)
                {
                    return null;
                }
                // The definition's stored GeneratedSql becomes the command text, so that SQL must
                // reference @ParamDateTimeRaised for the bound start date to take effect.
                sqlString = targetDefinition.GeneratedSql;
                // The caller's frequency overwrites the loaded definition's frequency before the
                // start date is derived from it.
                targetDefinition.Frequency = userFrequency;
                // GetTargetStartDate turns the frequency into the date passed to the query as
                // @ParamDateTimeRaised.
                var dateTiemRaised = GetTargetStartDate(targetDefinition.Frequency);
                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sqlStatmentcommand = database.GetSqlStringCommand(sqlString);

                database.AddInParameter(sqlStatmentcommand, "@ParamDateTimeRaised", System.Data.DbType.DateTime, dateTiemRaised);

                // ExecuteScalar returns the first column of the first row, null when there are no
                // rows, and DBNull when that value is NULL.
                var result = database.ExecuteScalar(sqlStatmentcommand);
                return result;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnAvailable, exception);
            }
        }

        /// <summary>
        /// Determines whether [is resource in administrator group] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A bool value</returns>
        public bool IsResourceInAdministratorGroup(string sessionId)
        {
            var totalItems = 0;
            var sqlString = string.Empty;
            // Validation runs outside the try, so its exceptions are not translated. The session
            // id is passed by ref and may be replaced by the validator.
            var resourceIdentity = SessionValidator.Validate(ref sessionId);
            try
            {
                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Counts the rows linking this resource to any group whose name, upper-cased,
                // equals ADMINISTRATORS. The comparison therefore ignores case, and several groups
                // with that name all count.
                sqlString = @"SELECT COUNT(Member_Resource_ID)
                    FROM GROUP_MEMBERS 
                    WHERE GROUP_RESOURCE_ID IN 
                    (SELECT RESOURCE_ID FROM AW_RESOURCE WHERE UPPER(RESOURCE_NAME) = 'ADMINISTRATORS')
                    AND MEMBER_RESOURCE_ID = @paramResourceId";

                var sqlStatmentcommand = database.GetSqlStringCommand(sqlString);
                database.AddInParameter(sqlStatmentcommand, "@paramResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (var databaseReader = database.ExecuteReader(sqlStatmentcommand))
                {
                    // COUNT yields a single row, so this loop runs once and totalItems ends up
                    // with that count.
                    while (databaseReader.Read())
                    {
                        // Convert.ToInt16 throws OverflowException for a count above 32767.
                        totalItems = Convert.ToInt16(databaseReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // Any non-zero count means the resource belongs to an administrators group.
                if (totalItems == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnAvailable, exception);
            }
        }

        /// <summary>
        /// Gets the Identity PackageIdentity based on search text in the Category.
        /// </summary>
        /// <param name="navigationMenuFilter">The NavigationMenu filter.</param>
        /// <returns>NavigationMenuIdentityCollection.</returns>
        public NavigationMenuIdentityCollection GetNavigationMenus(NavigationMenuFilter navigationMenuFilter)
        {
            // Returned empty, without querying, when the filter, its category identity or the
            // category id is missing.
            var navigationMenuIdentityCollection = new NavigationMenuIdentityCollection();
            try
            {
                if (navigationMenuFilter != null &&
                    navigationMenuFilter.CategoryIdentity != null
                && !string.IsNullOrEmpty(navigationMenuFilter.CategoryIdentity.Id))
                {
                    var sqlString = new StringBuilder();
                    sqlString.Append("SELECT NAVIGATION.NAV_ID, NAVIGATION.NAME FROM NAVIGATION");
                    var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    var parameters = new DatabaseParameterCollection();

                    if (navigationMenuFilter != null)
                    {
                        // The generator receives the category, search text and resource from the
                        // filter, together with the NAVIGATION column names. It returns a clause
                        // and the parameters that clause refers to.
                        var sqlGenerator = new SqlGenerators.SearchTextSqlGenerator();
                        var searchTextFilter = new SearchTextFilter() { Category = navigationMenuFilter.CategoryIdentity, SearchText = navigationMenuFilter.SearchText, Resource = navigationMenuFilter.ResourceIdentity, CategoryColumn = "NAVIGATION.CATEGORY_ID", SearchColumn = "NAVIGATION.NAME" };
                        sqlString.Append(sqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out parameters));
                    }

                    // NAME is left unqualified; only the NAVIGATION table is in the query.
                    sqlString.Append(" ORDER BY NAME ASC ");

                    var sqlStatmentcommand = database.GetSqlStringCommand(sqlString.ToString());

                    // Parameters are added only when the generator produced some, so a clause
                    // without placeholders runs as plain text.
                    if (parameters != null && parameters.Count > 0)
                    {
                        database.AddInParameters(sqlStatmentcommand, parameters);
                    }

                    using (var databaseReader = database.ExecuteReader(sqlStatmentcommand))
                    {
                        while (databaseReader.Read())
                        {
                            var navigationMenuIdentity = new NavigationMenuIdentity();
                            // Column 0 is the binary NAV_ID and column 1 the menu name, matching
                            // the two-column SELECT above.
                            navigationMenuIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                            navigationMenuIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                            navigationMenuIdentityCollection.Add(navigationMenuIdentity);
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnAvailable, exception);
            }

            return navigationMenuIdentityCollection;
        }

        /// <summary>
        /// Retrieves all the navigation menues as collection
        /// </summary>
        /// <returns>NavigationMenuCollection</returns>
        public NavigationMenuCollection GetNavigationMenus2()
        {
            // Returns every NAVIGATION row with its full data, with no filter and no ORDER BY, so
            // row order is whatever the server returns.
            var navigationMenuCollection = new NavigationMenuCollection();
            try
            {
                var sqlString = new StringBuilder();
                // The reader below depends on this column order, indexes 0 (NAV_ID) to 7
                // (LAST_MODIFIED_BY_USER).
                sqlString.Append("SELECT NAV_ID, " +
                    "NAME, " +
                    "CATEGORY_ID, " +
                    "NAV_CONTROL_ID, " +
                    "NAVIGATION_DATA, " +
                    "LAST_MODIFIED_DATE_TIME, " +
                    "INTERNAL_MODIFIED_DATE_TIME, " +
                    "LAST_MODIFIED_BY_USER FROM NAVIGATION");

                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sqlStatmentcommand = database.GetSqlStringCommand(sqlString.ToString());

                using (var databaseReader = database.ExecuteReader(sqlStatmentcommand))
                {
                    while (databaseReader.Read())
                    {
                        var navigationMenu = new NavigationMenu();
                        navigationMenu.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        navigationMenu.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        navigationMenu.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                        navigationMenu.Control.Id = Convert.ToInt32(databaseReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        var navigationData = Convert.ToString(databaseReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        // NAVIGATION_DATA holds XML that is deserialized into a treenodeentity
                        // tree.
                        navigationMenu.NavigationData = (treenodeentity)(XmlConverter.ConvertFromXml(navigationData, typeof(treenodeentity)));

                        // Guards against a missing tree list, an empty list, or a first node with
                        // no children. Only the children of the first top-level node are passed to
                        // UpdateSolutionFormName.
                        if (navigationMenu.NavigationData.treenode != null
                        && navigationMenu.NavigationData.treenode.Count > 0
                        && navigationMenu.NavigationData.treenode[0].nodes != null)
                        {
                            UpdateSolutionFormName(navigationMenu.NavigationData.treenode[0].nodes);
                        }

                        navigationMenu.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                        navigationMenu.InternalModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                        // AutomaticallyPopulate is turned off before the name is assigned. The
                        // name is the raw LAST_MODIFIED_BY_USER column value converted to a
                        // string.
                        navigationMenu.LastModifiedUser.AutomaticallyPopulate = false;
                        navigationMenu.LastModifiedUser.Name = Convert.ToString(databaseReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
                        navigationMenuCollection.Add(navigationMenu);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnAvailable, exception);
            }

            return navigationMenuCollection;
        }

        /// <summary>
        /// Retrieves all the navigation menues as collection
        /// </summary>
        /// <returns>NavigationMenuIdentityCollection</returns>
        public NavigationMenuIdentityCollection GetNavigationMenusForImport()
        {
            // A lighter listing than GetNavigationMenus2: only id, name and last-modified date,
            // with no filter and no ORDER BY.
            var navigationMenuIdentityCollection = new NavigationMenuIdentityCollection();
            try
            {
                var sqlString = new StringBuilder();
                sqlString.Append("SELECT NAVIGATION.NAV_ID, NAVIGATION.NAME, LAST_MODIFIED_DATE_TIME FROM NAVIGATION");

                var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sqlStatmentcommand = database.GetSqlStringCommand(sqlString.ToString());

                using (var databaseReader = database.ExecuteReader(sqlStatmentcommand))
                {
                    while (databaseReader.Read())
                    {
                        var navigationMenuIdentity = new NavigationMenuIdentity();
                        navigationMenuIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        navigationMenuIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        // Column 2 is LAST_MODIFIED_DATE_TIME; it is read without a NULL check.
                        navigationMenuIdentity.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        navigationMenuIdentityCollection.Add(navigationMenuIdentity);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnAvailable, exception);
            }

            return navigationMenuIdentityCollection;
        }

        /// <summary>
        /// Gets the Identity EntityIdentity based on search text in the Category.
        /// </summary>
        /// <param name="entityFilter">The entity filter.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>SPPEntityDefinitionIdentityCollection.</returns>
        public SPPEntityDefinitionIdentityCollection GetEntityDefinitions(EntityFilter entityFilter, DataFormat dataFormat)
        {
            var sqlString = new StringBuilder();
            var entityDefinitionIdentityCollection = new SPPEntityDefinitionIdentityCollection();

            // Created outside the try; only failures inside the try are translated.
            var database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            try
            {
                sqlString.Append(@"SELECT ENTITY_DEFINITION.ID,
                                ENTITY_DEFINITION.NAME                                
                            FROM ENTITY_DEFINITION");

                // Starts as an empty collection, so when there is no filter nothing is bound.
                var parameters = new DatabaseParameterCollection();

                if (entityFilter != null)
                {
                    var sqlGenerator = new SqlGenerators.SearchTextSqlGenerator();
                    var searchTextFilter = new SearchTextFilter() { Category = entityFilter.Category, SearchText = entityFilter.SearchText, Resource = entityFilter.ResourceIdentity, CategoryColumn = "ENTITY_DEFINITION.CATEGORY_ID", SearchColumn = "ENTITY_DEFINITION.NAME" };

                    // The generator's clause is followed by " AND ENTITY_TYPE = 0", so this text
                    // relies on that clause having opened a WHERE. Without a filter, the else
                    // branch opens the WHERE itself.
                    sqlString.Append(sqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out parameters));
                    sqlString.Append(" AND ENTITY_TYPE = 0");
                }
                else
                {
                    // With no filter, every definition whose ENTITY_TYPE is 0 is returned.
                    sqlString.Append(" WHERE ENTITY_TYPE = 0");
                }

                sqlString.Append(" ORDER BY ENTITY_DEFINITION.NAME ASC");
                var sqlStatmentcommand = database.GetSqlStringCommand(sqlString.ToString());

                if (parameters != null && parameters.Count > 0)
                {
                    database.AddInParameters(sqlStatmentcommand, parameters);
                }

                using (var databaseReader = database.ExecuteReader(sqlStatmentcommand))
                {
                    while (databaseReader.Read())
                    {
                        var entityDefinitionIdentityDO = new SPPEntityDefinitionIdentity();
                        // Column 0 is the binary definition ID and column 1 its NAME, matching the
                        // two-column SELECT.
                        entityDefinitionIdentityDO.ID = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        entityDefinitionIdentityDO.Name = Convert.ToString(databaseReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        entityDefinitionIdentityCollection.Add(entityDefinitionIdentityDO);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUnAvailable, exception);
            }

            return entityDefinitionIdentityCollection;
        }

        /// <summary>
        /// Creates and returns a collection of navigation menu information based on the supplied navigation menu ids.
        /// </summary>
        /// <param name="navigationMenuIds">Ids of navigation menu to retrieve.</param>
        /// <returns>NavigationMenuCollection.</returns>
        public NavigationMenuCollection GetNavigationMenuToExport(StringCollection navigationMenuIds)
        {
            // A null id list yields an empty collection.
            var navigationMenuCollection = new NavigationMenuCollection();
            if (navigationMenuIds != null)
            {
                // One identity object is reused; its Id is overwritten before each
                // GetNavigationMenu call.
                var navigationMenuIdentity = new NavigationMenuIdentity();
                foreach (var id in navigationMenuIds)
                {
                    navigationMenuIdentity.Id = id;
                    var navigationMenu = GetNavigationMenu(navigationMenuIdentity, false);
                    // Ids for which GetNavigationMenu returns null are skipped, so the result can
                    // be shorter than the input, and an id listed twice is fetched and added
                    // twice.
                    if (navigationMenu != null)
                    {
                        navigationMenuCollection.Add(navigationMenu);
                    }
                }
            }

            return navigationMenuCollection;
        }
        #endregion
    }
}
