/*
 * Reads and writes categories, their parent links, their resource access rows and the localized
 * category names in the configuration database, mostly through SQL text run by DatabaseAccessor.
 * Ids are strings in the model and binary in the tables, so BinaryConverter converts them in both
 * directions. Rows are mapped into Category, CategorySummary and ResourceAccess objects. The
 * hierarchy is stored only as PARENT_CATEGORY_ID, so tree walks use recursive WITH queries, and
 * access comes from CATEGORY_ACCESS rows for a resource or for a group it directly belongs to.
 * Adds and updates call AddCategoryVariableLocalization after their own writes, and deletes remove
 * access rows and the name entry only after the category row itself is gone. Most database errors
 * are wrapped as ConfigOperationFailed system exceptions, while absent or in-use categories raise
 * user exceptions.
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

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Localization;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// Category repository for the Configuration database type. The SQL written here uses SQL
    /// Server syntax such as WITH(NOLOCK), OUTPUT DELETED and recursive common table expressions,
    /// so the statements are tied to that engine.
    /// </summary>
    public class CategoryCommonRepository : BaseRepository, ICategoryRepository
    {
        /// <summary>
        /// Owner id of the UI_LOCALISATION rows that hold the localized names of all categories
        /// together, one row per language, which this class inserts with version 0 and updates only
        /// where the version is 0.
        /// </summary>
        private const string LocalisationOwnerId = "04B74A1314E243AFB80070C9F5ECA43C";
        /// <summary>
        /// Prefix joined to a category id to form the key of that category's name inside the
        /// localized string set; for category id X the key is this prefix followed directly by X,
        /// in both add and delete paths.
        /// </summary>
        private const string CategoryNamePrefix = "B0347283E9C40F3199BF3E9BE0999S6D_";
        /// <summary>
        /// Resource id that bypasses access filtering in HasAccess, GetRootCategories and
        /// GetImmediateSubcategories; HasAccess and GetImmediateSubcategories compare it ignoring
        /// case, while GetRootCategories uses plain ordinal inequality.
        /// </summary>
        private const string SystemResourceId = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// Category id assigned by UpdateInvalidParentCategoryForUsers to resources whose
        /// CATEGORY_ID no longer matches any category row.
        /// </summary>
        private const string CategoryLastResortId = "201F370CA5164F76ADDD8EEEFF666AF7";

        /// <summary>
        /// Adds a new category
        /// </summary>
        /// <param name="category"></param>
        public void AddCategory(Category category, bool raisePrimaryKeyError)
        {
            // Inserts the CATEGORY row, then one CATEGORY_ACCESS row per ResourceAccessList entry,
            // and updates the localized name set. The passed category is changed in place: its
            // description is trimmed, AutomaticallyPopulate is cleared and a MinValue date is
            // replaced. A unique or primary key violation becomes CategoryIdNotUnique only when
            // raisePrimaryKeyError is true. When it is false, the error is swallowed and the
            // method returns normally, but the failing insert and every step after it are skipped.
            try
            {
                // Rejects a null category, a null identity, or a null or empty name or id before
                // any SQL runs.
                ArgumentValidator.ValidateForNotNull("category", category);
                ArgumentValidator.ValidateForNotNull("Category Identity", category.Identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Name", category.Identity.Name);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Category Id", category.Identity.Id);

                // LAST_MODIFIED_RESOURCE is filled from category.LastModifiedUser, a string id
                // converted to binary like the other id columns.
                string sqlCommand = @" INSERT INTO CATEGORY 
                                    (CATEGORY_ID, NAME, DESCRIPTION, PARENT_CATEGORY_ID, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATE) 						
		    		            VALUES 
                                    (@CategoryId, @Name, @Description, @ParentCategoryId, @LastModifiedResourceId, @LastModifiedDate)";

                // Each DatabaseAccessor is built from MainDBConnectionString for the Configuration
                // database type, and the same pattern repeats in the other methods that query
                // directly.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // A null description stays null and is stored as such; it is not turned into an
                // empty string.
                if (category.Description != null)
                {
                    //Category.Description can contain (begin or end) of the description spaces
                    category.Description = category.Description.Trim();
                }

                //BZ #7181
                //Automatically populating GUIDs is False. When the imported category a generated GUID 
                //other than what's in the database, it will cause the imported solution to fail
                category.Identity.AutomaticallyPopulate = false;

                // Ids are stored as binary. BinaryConverter.ConvertStringToByte turns every id
                // parameter in this class into bytes, and ConvertByteToString turns read values
                // back into strings.
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Identity.Id));
                // Only the stored value is trimmed, so a name of ' Sales ' is saved as 'Sales'
                // while category.Identity.Name on the passed object keeps its spaces.
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, category.Identity.Name.Trim());
                databaseAccessor.AddInParameter(databaseCommand, "@Description", DbType.String, category.Description);

                // A parent is written only when ParentCategory exists and has a non-empty id.
                // Otherwise PARENT_CATEGORY_ID is NULL, which is what GetRootCategories,
                // GetCategoryId and CheckCategoryNameExists treat as a root.
                if (category.ParentCategory != null && !string.IsNullOrEmpty(category.ParentCategory.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ParentCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.ParentCategory.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ParentCategoryId", DbType.Binary, DBNull.Value);
                }

                // Only null maps to DBNull here; any non-null id, even an empty one, is passed
                // through the converter.
                if (category.LastModifiedUser != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.LastModifiedUser));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedResourceId", DbType.Binary, DBNull.Value);
                }

                // When category is imported from CMS all the Datetime.MinValue are saved as 1/1/1753
                // To avoid this error modified date is populated with Datetime.Now if Timestamp is empty
                if (category.LastModifiedDate == DateTime.MinValue)
                {
                    category.LastModifiedDate = DateTime.Now;
                }

                // The stored date is the category's own value, possibly the DateTime.Now set just
                // above, so category.LastModifiedDate on the caller's object matches what was
                // saved.
                databaseAccessor.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, category.LastModifiedDate);

                // If this insert fails with a key violation, control jumps to the catch, so no
                // access rows are inserted and no localization work is done.
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                // Each entry must carry a ResourceIdentity with an id, and one access row is
                // inserted per entry; an empty list leaves the new category with no access rows.
                foreach (ResourceAccess resourceAccess in category.ResourceAccessList)
                {
                    sqlCommand = @"INSERT INTO CATEGORY_ACCESS
							    (CATEGORY_ID,RESOURCE_ID)
                            VALUES
							    (@CategoryId, @ResourceId)";

                    // A fresh accessor and command are built for each access row, so parameters
                    // bound for the previous insert are not carried into the next one.
                    databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Identity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceAccess.ResourceIdentity.Id));

                    databaseAccessor.ExecuteNonQuery(databaseCommand);

                    ////Add category variable localization
                    AddCategoryVariableLocalization(category, "base");
                }
            }
            catch (DbException dbe)
            {
                // Constraint errors are recognized through DatabaseAccessor helpers for the
                // Configuration type. Every other database error is wrapped as a system exception,
                // whatever raisePrimaryKeyError says.
                if (DatabaseAccessor.IsUniqueConstraintError(dbe, DatabaseType.Configuration) ||
                    DatabaseAccessor.IsPrimaryKeyConstraintError(dbe, DatabaseType.Configuration))
                {
                    // When raisePrimaryKeyError is false, the exception is dropped here and
                    // AddCategory returns to its caller as if it had succeeded.
                    if (raisePrimaryKeyError)
                    {
                        //Raise specific message if override category not chosen
                        throw ExceptionHandler.CreateUserException(ErrorCode.CategoryIdNotUnique, dbe);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
                }
            }
        }

        /// <summary>
        /// Keeps the localized string set for LocalisationOwnerId and the given language in step
        /// with this category's name. If no row exists for that language yet, it seeds one with
        /// every category in CATEGORY. That set already includes this category, because both
        /// callers run this after their own writes. Otherwise it edits or adds this category's
        /// single entry and writes the whole set back. Any exception, not only a database one, is
        /// wrapped as a ConfigOperationFailed system exception.
        /// </summary>
        private void AddCategoryVariableLocalization(Category category, string language)
        {

            ArgumentValidator.ValidateForNotNull("category", category);
            ArgumentValidator.ValidateForNotNull("category.Identity", category.Identity);

            LocalisedStringCollection localisedStringCollection = new LocalisedStringCollection();
            try
            {
                // In cloud OCR mode the method returns before reading UI_LOCALISATION, so no name
                // entry is created or changed there.
                if (ApplicationSettings.IsInCloudOCRMode)
                {
                    //Categories redundancty will be handled using another distribution mechanism
                    return;
                }
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                // Only the first row returned for the owner and language is used; a second row
                // would be ignored.
                string sqlCommand = @"SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND LANGUAGE = @Language";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(LocalisationOwnerId));
                databaseAccessor.AddInParameter(databaseCommand, "@Language", DbType.String, language);

                bool isLocalizationExists = false;
                using (DatabaseReader drLocalization = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (drLocalization.Read())
                    {
                        isLocalizationExists = true;
                        // The stored column holds ResX XML, which is parsed into a
                        // LocalisedStringCollection so a single entry can be found and edited by
                        // its key.
                        localisedStringCollection = ResXDataGenerator.GetLocalisedStringsFromXml(Convert.ToString(drLocalization.GetColumnValue(0), CultureInfo.InvariantCulture));
                    }
                }

                // Seeding path: one entry per category, keyed as CategoryNamePrefix plus the
                // category id, with the name as its value. With three categories in the table, the
                // new row holds three entries, in the name order that RetrieveAllCategories
                // returns.
                if (!isLocalizationExists)
                {
                    foreach (CategorySummary categorySummary in RetrieveAllCategories())
                    {
                        LocalisedString localisedString = new LocalisedString();
                        localisedString.Id = CategoryNamePrefix + categorySummary.Identity.Id;
                        localisedString.Value = categorySummary.Identity.Name;
                        localisedStringCollection.Add(localisedString);
                    }
                    //generates ResX
                    string localisedStrings = ResXDataGenerator.GenerateFormResXData(localisedStringCollection);

                    // The new row is written with version 0, which the UPDATE in the other branch
                    // filters on, so later calls find and edit this same row.
                    sqlCommand = @" INSERT INTO UI_LOCALISATION  
                                    (OWNER_ID, LOCALISED_STRINGS, VERSION, LANGUAGE)
                                    VALUES (@Id, @LocalisedStrings, @Version, @Language)";

                    //inserting the localized strings for given language for variable
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                    databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(LocalisationOwnerId));
                    databaseAccessor.AddInParameter(databaseCommand, "@LocalisedStrings", DbType.Xml, localisedStrings);
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, 0);
                    databaseAccessor.AddInParameter(databaseCommand, "@Language", DbType.String, language);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
                else if (localisedStringCollection != null)
                {
                    // The key lookup decides between adding an entry for a category not yet in the
                    // set and renaming an existing one. For example, renaming category X from
                    // 'Old' to 'New' replaces the value under the prefix plus X.
                    LocalisedString localisedString = localisedStringCollection.FindLocalisedStringBasedOnId(CategoryNamePrefix + category.Identity.Id);
                    if (localisedString == null)
                    {
                        localisedString = new LocalisedString();
                        localisedString.Id = CategoryNamePrefix + category.Identity.Id;
                        localisedString.Value = category.Identity.Name;
                        localisedStringCollection.Add(localisedString);
                    }
                    else
                    {
                        localisedString.Value = category.Identity.Name;
                    }
                    // The whole collection is regenerated as ResX and replaces the stored XML, so
                    // entries of other categories are written back exactly as they were read.
                    string localisedStrings = ResXDataGenerator.GenerateFormResXData(localisedStringCollection);
                    // Only the version 0 row for this owner and language is changed; a row stored
                    // with another version would not be updated by this statement.
                    sqlCommand = @"UPDATE UI_LOCALISATION SET LOCALISED_STRINGS = @LocalisedStrings
                                WHERE OWNER_ID = @Id AND VERSION = @Version AND LANGUAGE = @Language";

                    //updates the localized strings for given language for variable
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                    databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(LocalisationOwnerId));
                    databaseAccessor.AddInParameter(databaseCommand, "@LocalisedStrings", DbType.Xml, localisedStrings);
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, 0);
                    databaseAccessor.AddInParameter(databaseCommand, "@Language", DbType.String, language);
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, ex);
            }
        }


        /// <summary>
        /// Delets the specified category
        /// </summary>
        /// <param name="category"></param>
        public void DeleteCategory(CategoryIdentity category)
        {
            // Deletes a category only when IsCategoryInUse finds no reference to it, then removes
            // its access rows and its localized name. Both refusals, in use and not found, are
            // user exceptions thrown inside the try. The catch handles only DbException, so they
            // reach the caller unwrapped, while database failures become ConfigOperationFailed.
            ArgumentValidator.ValidateForNotNull("resource", category);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryid", category.Id);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = null;

                // The usage check runs before the DELETE, so a category that is still referenced,
                // including one that still has child categories, is refused here.
                if (IsCategoryInUse(category.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryNotValidToDelete, null);
                }

                string sqlCommand = "DELETE FROM CATEGORY WHERE CATEGORY_ID = @categoryId";

                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(databaseCommand, "@categoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Id));
                // The affected-row count tells a real delete from an unknown id; cleanup of access
                // and localisation runs only after a row was actually removed.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) > 0)
                {
                    DeleteCategoryAccess(category.Id);
                    DeleteCategoryLocalisation(category.Id);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryNotFound, null);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }
        }

        /// <summary>
        /// ForceDeleteCategory for Deploy Solution(#18210)
        /// </summary>
        /// <param name="categoryId"></param>
        public void ForceDeleteCategory(string categoryId)
        {
            // Removes the category row without the usage check and without an error when the id
            // matches nothing. Child categories keep a PARENT_CATEGORY_ID that now points at no
            // row. GetInvalidParentCategories reports such ids, and UpdateInvalidParentCategory
            // can clear them.
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = null;

                string sqlCommand = "DELETE FROM CATEGORY WHERE CATEGORY_ID = @categoryId";

                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(databaseCommand, "@categoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                // As in DeleteCategory, access and localisation cleanup run only when a row was
                // deleted; here zero rows simply ends the method.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) > 0)
                {
                    DeleteCategoryAccess(categoryId);
                    DeleteCategoryLocalisation(categoryId);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }
        }


        /// <summary>
        /// Deletes Existing category access before Updating it
        /// </summary>
        /// <param name="categoryId"></param>
        private void DeleteCategoryAccess(string categoryId)
        {
            // Removes every CATEGORY_ACCESS row of the category, and zero matching rows is not an
            // error. Both delete paths call it, while UpdateCategory runs its own DELETE so it can
            // capture the removed rows.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryid", categoryId);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = null;

                string sqlCommand = "DELETE FROM CATEGORY_ACCESS WHERE CATEGORY_ID = @categoryId";

                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(databaseCommand, "@categoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }
        }

        private void DeleteCategoryLocalisation(string categoryId)
        {

            // Removes this category's name entry from every language set stored for
            // LocalisationOwnerId, going through the server repository instead of direct SQL. The
            // identity uses version 0, matching what AddCategoryVariableLocalization writes. This
            // method has no try/catch, so errors from the server repository reach the caller as
            // that repository raises them.
            LocalisationIdentity identity = new LocalisationIdentity();
            identity.Id = LocalisationOwnerId;
            identity.Version = 0.0;
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

            LocalisationStringsCollection localisationStringsCollection = serverRepository.GetLocalisationStrings(identity);
            if (localisationStringsCollection != null && localisationStringsCollection.Count > 0)
            {

                foreach (LocalisationStrings loc in localisationStringsCollection)
                {
                    // Each language set is searched with the same key used when the name was
                    // added: CategoryNamePrefix followed by the category id.
                    LocalisedString localisedString = loc.LocalisedStrings.FindLocalisedStringBasedOnId(CategoryNamePrefix + categoryId);
                    loc.LocalisedStrings.Remove(localisedString);
                }
            }
            // The edited collection is saved back under the same owner id and version after the
            // loop has gone through all languages.
            serverRepository.SaveLocalisationStrings(identity, localisationStringsCollection);

        }

        /// <summary>
        /// This method takes the category information (Category Name, existing category server id) 
        /// and fetches the actual category id based on the category name
        /// </summary>
        /// <param name="categoryDetails">
        /// Collection of category summaries whose names are looked up
        /// </param>
        /// <returns>Dictionary containing existing catgory server id as key and actual category id as value</returns>
        public Dictionary<string, string> GetExistingCategoryIds(CategorySummaryCollection categoryDetails)
        {
            // For each summary, looks for a different category with the same trimmed name and maps
            // the summary's id to that other category's id; summaries with no such match are left
            // out. Example: a summary with id A named 'Invoices', when the database holds category
            // B named 'Invoices', yields the entry A to B. If two matching summaries share an id,
            // Dictionary.Add throws ArgumentException, which the DbException catch does not
            // handle.
            ArgumentValidator.ValidateForNotNull("categoryDetails", categoryDetails);

            Dictionary<string, string> existingCategoryIds = new Dictionary<string, string>();

            try
            {
                // The CATEGORY_ID <> @CategoryId test excludes the category itself, so a summary
                // whose id is already stored under that name produces no entry.
                string sqlCommand = @" SELECT CATEGORY_ID FROM CATEGORY 
                                WHERE NAME = @Name AND CATEGORY_ID <> @CategoryId";

                DatabaseAccessor databaseAccessor;
                DatabaseCommand databaseCommand;

                foreach (CategorySummary categorySummary in categoryDetails)
                {
                    databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categorySummary.Identity.Id));
                    databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, categorySummary.Identity.Name.Trim());

                    using (DatabaseReader drResource = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        if (drResource.Read())
                        {
                            // Only the first matching row is used, so if several other categories
                            // share the name, one of them is chosen in whatever order the database
                            // returns.
                            existingCategoryIds.Add(categorySummary.Identity.Id, BinaryConverter.ConvertByteToString((byte[])drResource.GetColumnValue(0)));
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, ex);
            }

            return existingCategoryIds;
        }


        /// <summary>
        /// Gets all the categories available in the database
        /// </summary>
        public CategorySummaryCollection RetrieveAllCategories()
        {
            // Returns every category ordered by name, with its id, trimmed name and trimmed
            // description, but without parent, children or access data; an empty table gives an
            // empty collection. AddCategoryVariableLocalization uses it to seed a new language.
            CategorySummaryCollection categorySummaryCollection = new CategorySummaryCollection();

            try
            {
                // No access filtering is applied, so this list is independent of any resource.
                string sqlCommand = "SELECT CATEGORY_ID, NAME, DESCRIPTION FROM CATEGORY ORDER BY NAME ASC";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (drCategory.Read())
                    {
                        CategorySummary target = new CategorySummary();
                        target.Identity = new CategoryIdentity();
                        target.Identity.Id = BinaryConverter.ConvertByteToString((byte[])drCategory.GetColumnValue(0));
                        target.Identity.Name = Convert.ToString(drCategory.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        target.Description = Convert.ToString(drCategory.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        categorySummaryCollection.Add(target);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return categorySummaryCollection;
        }


        public CategorySummaryCollection GetRootCategories(string resourceId, bool checkAccess, CategoryFilter categoryFilter)
        {
            // Returns categories with no parent, joined to CATEGORY_ACCESS so that only roots with
            // at least one access row appear. DISTINCT collapses the duplicate rows that several
            // access rows would produce. SearchText adds a contains match, so 'inv' becomes the
            // LIKE pattern '%inv%'. When checkAccess is set and the resource is not
            // SystemResourceId, rows are limited to access granted to the resource directly or to
            // a group listed for it in GROUP_MEMBERS.
            ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);

            CategorySummaryCollection categorySummaryCollection = new CategorySummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                string sqlCommand = @"SELECT DISTINCT CATEGORY.CATEGORY_ID,CATEGORY.NAME, CATEGORY.DESCRIPTION ";

                // The hasChildren column, when requested, must follow the three fixed columns
                // directly, because the reader below takes it as column 3.
                sqlCommand += GenerateCheckChildrenSql(categoryFilter.CheckChildren);

                // PARENT_CATEGORY_ID IS NULL defines a root. A category whose parent id points at
                // a deleted row does not count as a root here until UpdateInvalidParentCategory
                // clears that id.
                sqlCommand += @"FROM CATEGORY,CATEGORY_ACCESS WHERE CATEGORY.CATEGORY_ID=CATEGORY_ACCESS.CATEGORY_ID AND 
                         PARENT_CATEGORY_ID IS NULL";

                if (!string.IsNullOrEmpty(categoryFilter.SearchText))
                {
                    sqlCommand = sqlCommand + " AND CATEGORY.NAME LIKE @SearchText ";
                }

                // The exact SystemResourceId string skips the access clause; any other resource,
                // or checkAccess false, decides whether the group-aware filter is appended.
                if (checkAccess && resourceId != SystemResourceId)
                {
                    sqlCommand = sqlCommand +
                        @" AND (CATEGORY_ACCESS.RESOURCE_ID = @ResourceId OR CATEGORY_ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)) ORDER BY CATEGORY.NAME";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // The LIKE clause and its parameter are guarded by the same SearchText test, so
                // the statement text and the bound parameters stay in step.
                if (!string.IsNullOrEmpty(categoryFilter.SearchText))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SearchText", DbType.String, "%" + categoryFilter.SearchText + "%");
                }

                if (checkAccess)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                }

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (drCategory.Read())
                    {
                        CategorySummary target = new CategorySummary();

                        target.Identity = new CategoryIdentity();
                        target.Identity.Id = BinaryConverter.ConvertByteToString((byte[])drCategory.GetColumnValue(0));
                        target.Identity.Name = Convert.ToString(drCategory.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        // Description may be NULL, and in that case it is left unset rather than
                        // read.
                        if (!drCategory.IsDBNull(2))
                        {
                            target.Description = Convert.ToString(drCategory.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }

                        if (categoryFilter.CheckChildren)
                        {
                            // hasChildren arrives as 1 or 0 and is converted to a bool through
                            // Int16.
                            target.HasChildren = Convert.ToBoolean(Convert.ToInt16(drCategory.GetColumnValue(3), CultureInfo.InvariantCulture));
                        }

                        categorySummaryCollection.Add(target);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return categorySummaryCollection;
        }

        public bool CheckCategoryIdExists(string categoryId)
        {
            // Returns true when a CATEGORY row has this id; null is rejected, while an empty
            // string is not checked here. UpdateCategory uses this result to decide whether to
            // write at all.
            ArgumentValidator.ValidateForNotNull("categoryId", categoryId);

            bool isExists = false;

            try
            {
                string sqlCommand = @" SELECT NAME FROM CATEGORY WHERE CATEGORY_ID = @CategoryId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (drCategory.Read())
                    {
                        isExists = true;
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return isExists;
        }

        public Category GetCategoryDetails(CategoryIdentity categoryIdentity)
        {
            // Loads the name, description, parent and access list for one id, or returns null when
            // no row matches. ParentCategory is always created, and for a root its Id is an empty
            // string rather than the property being null. GetCategory and GetCategories instead
            // leave ParentCategory unset for roots.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateForNotNull("categoryId", categoryIdentity.Id);

            Category target = null;

            try
            {

                string sqlCommand = @" SELECT NAME, DESCRIPTION,PARENT_CATEGORY_ID FROM CATEGORY WHERE CATEGORY_ID = @CategoryId";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));

                Boolean categoryExists = false;

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (drCategory.Read())
                    {
                        categoryExists = true;
                        target = new Category();
                        target.Identity = new CategoryIdentity();
                        target.Identity.Id = categoryIdentity.Id;
                        target.Identity.Name = Convert.ToString(drCategory.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        target.Description = Convert.ToString(drCategory.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        target.ParentCategory = new CategoryIdentity();
                        target.ParentCategory.Id = drCategory.IsDBNull(2) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])drCategory.GetColumnValue(2));
                    }
                }

                // The access list is read only after the first reader is disposed, and only when a
                // row was found, since target is still null otherwise.
                if (categoryExists)
                {
                    target.ResourceAccessList = GetResourceAccessList(categoryIdentity);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return target;
        }

        public CategorySummaryCollection GetImmediateSubcategories(string resourceId, string parentCatId, bool checkAccess, CategoryFilter categoryFilter)
        {
            // Returns the direct children of parentCatId; all three arguments must be non-null.
            // For SystemResourceId, compared ignoring case, every child is returned with no
            // CATEGORY_ACCESS join, and checkAccess has no effect. For other resources, the join
            // keeps only children that have at least one access row, and checkAccess further
            // limits them to rows for the resource or its groups. SearchText and CheckChildren
            // work as in GetRootCategories.
            ArgumentValidator.ValidateForNotNull("resourceId", resourceId);
            ArgumentValidator.ValidateForNotNull("parentCatId", parentCatId);
            ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);

            CategorySummaryCollection categorySummaryCollection = new CategorySummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                string sqlCommand;
                // The system branch reads CATEGORY alone, so children without any access row still
                // appear for that resource.
                if (resourceId.Equals(SystemResourceId, StringComparison.OrdinalIgnoreCase))
                {
                    sqlCommand = @"SELECT DISTINCT CATEGORY.CATEGORY_ID,CATEGORY.NAME, CATEGORY.DESCRIPTION ";
                    sqlCommand += GenerateCheckChildrenSql(categoryFilter.CheckChildren);
                    sqlCommand += @"FROM CATEGORY WHERE PARENT_CATEGORY_ID=@ParentCategoryId";

                    if (!string.IsNullOrEmpty(categoryFilter.SearchText))
                    {
                        sqlCommand = sqlCommand + " AND CATEGORY.NAME LIKE @SearchText ";
                    }
                    // ORDER BY is appended after the optional LIKE, so the clause order of the
                    // statement stays valid in both search cases.
                    sqlCommand += @" ORDER BY CATEGORY.NAME";
                }
                else
                {
                    sqlCommand = @"SELECT DISTINCT CATEGORY.CATEGORY_ID,CATEGORY.NAME, CATEGORY.DESCRIPTION ";
                    sqlCommand += GenerateCheckChildrenSql(categoryFilter.CheckChildren);
                    sqlCommand += @"FROM CATEGORY,CATEGORY_ACCESS WHERE CATEGORY.CATEGORY_ID=CATEGORY_ACCESS.CATEGORY_ID AND PARENT_CATEGORY_ID=@ParentCategoryId ";

                    if (!string.IsNullOrEmpty(categoryFilter.SearchText))
                    {
                        sqlCommand = sqlCommand + " AND CATEGORY.NAME LIKE @SearchText ";
                    }
                    if (checkAccess)
                    {
                        sqlCommand += @"AND (CATEGORY_ACCESS.RESOURCE_ID = @ResourceId OR CATEGORY_ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)) ORDER BY CATEGORY.NAME";

                    }
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                if (!string.IsNullOrEmpty(categoryFilter.SearchText))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SearchText", DbType.String, "%" + categoryFilter.SearchText + "%");
                }

                databaseAccessor.AddInParameter(databaseCommand, "@ParentCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentCatId));
                // The resource parameter is bound in exactly the case where the access clause was
                // appended, a non-system resource with checkAccess set. The non-short-circuit &
                // evaluates both operands, which has no side effect here.
                if (!resourceId.Equals(SystemResourceId, StringComparison.OrdinalIgnoreCase) & checkAccess)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                }

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (drCategory.Read())
                    {
                        CategorySummary target = new CategorySummary();

                        target.Identity = new CategoryIdentity();
                        target.Identity.Id = BinaryConverter.ConvertByteToString((byte[])drCategory.GetColumnValue(0));
                        target.Identity.Name = Convert.ToString(drCategory.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        if (!drCategory.IsDBNull(2))
                        {
                            target.Description = Convert.ToString(drCategory.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }

                        if (categoryFilter.CheckChildren)
                        {
                            target.HasChildren = Convert.ToBoolean(Convert.ToInt16(drCategory.GetColumnValue(3), CultureInfo.InvariantCulture));
                        }

                        categorySummaryCollection.Add(target);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return categorySummaryCollection;
        }



        public CategorySummaryCollection RetrieveCategoriesForUser(ResourceIdentity resourceIdentity, bool checkAccess, CategoryFilter categoryFilter)
        {
            // Returns categories that have access rows, limited when checkAccess is set to rows
            // for this resource or its groups. It then fills ParentCategory and ChildCategories
            // for each result. That loop issues further queries per category: GetCategoryDetails
            // runs two, one for the details and one for the access list, and
            // GetImmediateSubcategories runs one. So n categories cost about 3n extra queries.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("categoryFilter", categoryFilter);

            CategorySummaryCollection categorySummaryCollection = new CategorySummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                string sqlCommand = "select DISTINCT CATEGORY.CATEGORY_ID, CATEGORY.NAME, CATEGORY.DESCRIPTION ";

                sqlCommand += GenerateCheckChildrenSql(categoryFilter.CheckChildren);

                // The join to CATEGORY_ACCESS with DISTINCT returns each category once, even when
                // several resources or groups grant it.
                sqlCommand += "from CATEGORY_ACCESS CA, CATEGORY WHERE CATEGORY.CATEGORY_ID = CA.CATEGORY_ID";

                if (!string.IsNullOrEmpty(categoryFilter.SearchText))
                {
                    sqlCommand = sqlCommand + " AND CATEGORY.NAME LIKE @SearchText ";
                }

                // With checkAccess false, no resource filter applies, and every category with at
                // least one access row is returned, whoever holds that access.
                if (checkAccess)
                {
                    sqlCommand = sqlCommand + @" AND (RESOURCE_ID = @resourceId OR RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @resourceId))
						  ORDER BY CATEGORY.NAME ASC";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                if (!string.IsNullOrEmpty(categoryFilter.SearchText))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@SearchText", DbType.String, "%" + categoryFilter.SearchText + "%");
                }

                if (checkAccess)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }

                databaseAccessor.ExecuteNonQuery(databaseCommand);

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (drCategory.Read())
                    {
                        CategorySummary target = new CategorySummary();

                        target.Identity = new CategoryIdentity();
                        target.Identity.Id = BinaryConverter.ConvertByteToString((byte[])drCategory.GetColumnValue(0));
                        target.Identity.Name = Convert.ToString(drCategory.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        target.Description = Convert.ToString(drCategory.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        if (categoryFilter.CheckChildren)
                        {
                            target.HasChildren = Convert.ToBoolean(Convert.ToInt16(drCategory.GetColumnValue(3), CultureInfo.InvariantCulture));
                        }

                        categorySummaryCollection.Add(target);
                    }
                }

                foreach (CategorySummary categorySummary in categorySummaryCollection)
                {
                    // Only the ParentCategory of the loaded details is kept; the rest of that
                    // object, including its access list, is discarded.
                    categorySummary.ParentCategory = GetCategoryDetails(categorySummary.Identity).ParentCategory;

                    categorySummary.ChildCategories = GetImmediateSubcategories(resourceIdentity.Id, categorySummary.Identity.Id, checkAccess, categoryFilter);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return categorySummaryCollection;
        }

        public CategorySummaryCollection RetrieveCategoriesForUserWithLastModifiedDateFilter(ResourceIdentity resourceIdentity, bool checkAccess, DateTime? startDate, DateTime? endDate)
        {
            // Has the same shape as RetrieveCategoriesForUser, without search text or hasChildren,
            // plus an optional window on LAST_MODIFIED_DATE. The window includes startDate and
            // excludes endDate. For example, a start at midnight of one day and an end at midnight
            // of the next selects exactly that day's changes. Either bound may be null, which
            // leaves that side open.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            CategorySummaryCollection categorySummaryCollection = new CategorySummaryCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                string sqlCommand = @"Select DISTINCT C.CATEGORY_ID, C.NAME, C.DESCRIPTION  from CATEGORY_ACCESS CA, CATEGORY C WHERE
						  C.CATEGORY_ID = CA.CATEGORY_ID ";

                if (checkAccess)
                {
                    sqlCommand = sqlCommand + @" AND (RESOURCE_ID = @resourceId OR RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @resourceId))";
                }

                // The date clauses follow the optional access clause and precede ORDER BY, and
                // each one is added only when its bound is given.
                if (startDate != null)
                {
                    sqlCommand = sqlCommand + @" AND LAST_MODIFIED_DATE >= @StartDate ";
                }

                if (endDate != null)
                {
                    sqlCommand = sqlCommand + @" AND LAST_MODIFIED_DATE < @EndDate ";
                }

                // ORDER BY is appended after all optional filters, so it always closes the
                // statement whatever combination was chosen.
                sqlCommand = sqlCommand + @" ORDER BY C.NAME ASC";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                if (startDate != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@StartDate", DbType.DateTime, startDate);
                }

                if (endDate != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@EndDate", DbType.DateTime, endDate);
                }

                if (checkAccess)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }

                databaseAccessor.ExecuteNonQuery(databaseCommand);

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (drCategory.Read())
                    {
                        CategorySummary target = new CategorySummary();

                        target.Identity = new CategoryIdentity();
                        target.Identity.Id = BinaryConverter.ConvertByteToString((byte[])drCategory.GetColumnValue(0));
                        target.Identity.Name = Convert.ToString(drCategory.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        target.Description = Convert.ToString(drCategory.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        categorySummaryCollection.Add(target);
                    }
                }

                foreach (CategorySummary categorySummary in categorySummaryCollection)
                {
                    //Duplicates #18207. Categorysummary object returned from this method was passed 
                    //to another web service which only executed the methods with single parameter thereby
                    //hierarchy not maintained. Now to load child category and parent category two separate  calls  are made init.
                    categorySummary.ParentCategory = GetCategoryDetails(categorySummary.Identity).ParentCategory;

                    // Children are fetched with a new CategoryFilter instead of the date window,
                    // so child lists are not limited by startDate or endDate.
                    categorySummary.ChildCategories = GetImmediateSubcategories(resourceIdentity.Id, categorySummary.Identity.Id, checkAccess, new CategoryFilter());
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return categorySummaryCollection;
        }

        public CategoryIdentityCollection GetSubcategoriesForCategory(CategoryIdentity category, ResourceIdentity resourceIdentity)
        {
            // Returns the identities of all descendants below the category, not only its direct
            // children, as collected by GetChildCategories without date limits. An empty id gives
            // an empty collection without a query. A null resourceIdentity is allowed and turns
            // off access filtering. Every exception, including a raw DbException from
            // GetChildCategories, is wrapped as ConfigOperationFailed.
            ArgumentValidator.ValidateForNotNull("category", category);
            CategoryIdentityCollection categoryIdentityCollection = new CategoryIdentityCollection();

            try
            {
                if (!string.IsNullOrEmpty(category.Id))
                {
                    CategoryCollection categoryCollection = GetChildCategories(category.Id, resourceIdentity, null, null);
                    if (categoryCollection.Count > 0)
                    {
                        foreach (Category categoryItem in categoryCollection)
                        {
                            categoryIdentityCollection.Add(categoryItem.Identity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, ex);

            }
            return categoryIdentityCollection;
        }

        /// <summary>
        /// Same as GetSubcategoriesForCategory, except that startDate and endDate are passed to
        /// GetChildCategories, where both bounds are inclusive.
        /// </summary>
        public CategoryIdentityCollection GetSubcategoriesForCategoryWithLastModifiedDateFilter(CategoryIdentity category, ResourceIdentity resourceIdentity, DateTime? startDate, DateTime? endDate)
        {
            ArgumentValidator.ValidateForNotNull("category", category);
            CategoryIdentityCollection categoryIdentityCollection = new CategoryIdentityCollection();

            try
            {
                if (!string.IsNullOrEmpty(category.Id))
                {
                    CategoryCollection categoryCollection = GetChildCategories(category.Id, resourceIdentity, startDate, endDate);
                    if (categoryCollection.Count > 0)
                    {
                        foreach (Category categoryItem in categoryCollection)
                        {
                            categoryIdentityCollection.Add(categoryItem.Identity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, ex);

            }
            return categoryIdentityCollection;
        }

        public CategoryCollection GetLevelsForCategory(CategoryCollection categoryCollection)
        {
            // Concatenates, for each input category with a non-empty id, the chain returned by
            // GetAllParentCategories: the category itself followed by its ancestors up to the
            // root. Chains are not merged, so two siblings S1 and S2 under root R give S1, R, S2,
            // R.
            ArgumentValidator.ValidateForNotNull("CategoryIdentityCollection", categoryCollection);
            CategoryCollection levelCategoryCollection = new CategoryCollection();

            try
            {
                foreach (Category category in categoryCollection)
                {
                    if (!string.IsNullOrEmpty(category.Identity.Id))
                    {
                        // Each call is a separate recursive query, so the number of queries equals
                        // the number of input categories that have an id.
                        CategoryCollection LevelsList = GetAllParentCategories(category.Identity.Id);
                        if (LevelsList.Count > 0)
                        {
                            levelCategoryCollection.AddRange(LevelsList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, ex);

            }
            return levelCategoryCollection;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Resource Identity is nullable for this method")]
        public CategoryCollection GetChildCategories(string categoryId, ResourceIdentity resourceIdentity, DateTime? startDate, DateTime? endDate)
        {
            // Walks down from categoryId with a recursive common table expression. Level 0 is the
            // start category, and each step adds the categories whose parent is already in the
            // set, one level deeper. The start category itself is excluded, and rows come ordered
            // by level, so for A with child B and grandchild C the result for A is B then C. Only
            // the id and the untrimmed name are read into each Category.
            CategoryCollection childCategories = new CategoryCollection();
            bool resourceValid = false;
            string sqlCommand = string.Empty;

            // A resource counts only when it is non-null with a non-empty id; otherwise the query
            // without any access join is used.
            if (resourceIdentity != null)
            {
                resourceValid = !string.IsNullOrEmpty(resourceIdentity.Id);
            }

            //BZ #6439:hierarchy should be same irrespective of rights or access for a complete solution sync, As such, if this method is called during the Deploy Solution
            //do not apply the category acccess conditions
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
            if (resourceValid)
            {
                // With a valid resource, each descendant is kept only if CATEGORY_ACCESS grants it
                // to the resource or to a group it belongs to. This is checked per category on the
                // finished tree, so a parent the resource cannot see does not hide its visible
                // descendants.
                sqlCommand = @"WITH Cat(ID,Name,Description,ParentCategoryId,level, LastModifiedDate)
                            As
                            (
                            SELECT c.Category_id,c.NAME ,c.Parent_Category_id,c.Description, 0, c.LAST_MODIFIED_DATE
                            FROM category c 
                            WHERE C.category_id=@CategoryId 
                            UNION ALL
                            SELECT category.Category_id,category.name,category.Parent_Category_id,category.Description,level+1,category.LAST_MODIFIED_DATE FROM category WITH(NOLOCK)
                            INNER JOIN Cat
                            ON Cat.ID =category.Parent_Category_id
                            )
                            SELECT ID,Name,Description,LastModifiedDate FROM Cat C
                            INNER JOIN CATEGORY_ACCESS ACCESS
                            ON C.ID = ACCESS.Category_id
                            AND (ACCESS.RESOURCE_ID = @resourceId OR RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @resourceId))
                            Where ID<>@CategoryId";
            }
            else
            {
                sqlCommand = @"WITH Cat(ID,Name,Description,ParentCategoryId,level, LastModifiedDate)
                     As
                     (
                     SELECT c.Category_id,c.NAME ,c.Parent_Category_id,c.Description, 0, c.LAST_MODIFIED_DATE
                      FROM category c WHERE category_id=@CategoryId
                        UNION ALL
                     SELECT category.Category_id,category.name,category.Parent_Category_id,category.Description,level+1,category.LAST_MODIFIED_DATE FROM category WITH(NOLOCK)
                     INNER JOIN Cat
	                     ON Cat.ID =category.Parent_Category_id
	
                     )
                     SELECT ID,Name,Description,LastModifiedDate FROM Cat  Where ID<>@CategoryId";
            }

            //BZ #9429
            if (startDate != null)
            {
                // The date filters test each descendant's own LastModifiedDate and attach to the
                // final Where clause. Both bounds are inclusive here, unlike the exclusive end in
                // RetrieveCategoriesForUserWithLastModifiedDateFilter.
                sqlCommand += @" AND LastModifiedDate >= @startDate";
            }
            if (endDate != null)
            {
                sqlCommand += @" AND LastModifiedDate <= @EndDate";
            }

            // Ordering by level returns nearer descendants first; no order is set among categories
            // on the same level.
            sqlCommand += " order by level asc";
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
            databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

            if (resourceValid)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
            }

            if (startDate != null)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@startDate", DbType.DateTime, startDate);
            }
            if (endDate != null)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@EndDate", DbType.DateTime, endDate);
            }

            // There is no try/catch in this method, so a DbException reaches the caller unwrapped;
            // the public subcategory methods above wrap it.
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (reader.Read())
                {
                    Category category = new Category();
                    category.Identity = new CategoryIdentity();
                    category.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    category.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    childCategories.Add(category);

                }
            }

            return childCategories;
        }

        public CategoryCollection GetAllParentCategories(string categoryId)
        {
            // Walks up from categoryId. Level 0 is the category itself, and each recursive step
            // joins to the row whose id equals the current ParentCategoryId, stopping at a NULL
            // parent or at a parent id that matches no row. Rows come ordered from the category up
            // to the root, so for root A, child B and grandchild C, asking for C gives C, B, A. An
            // unknown id gives an empty collection. Database errors are not wrapped here.
            CategoryCollection categoryCollection = new CategoryCollection();

            string definition = @"WITH cat(Category_id, ParentCategoryId,Name,Description, Level,LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE) As (
              SELECT c.Category_id, c.Parent_Category_id,c.Name,c.Description, 0, c.LAST_MODIFIED_DATE, c.LAST_MODIFIED_RESOURCE
                FROM category c WHERE c.category_id = @CategoryId
              UNION ALL
              SELECT c1.Category_id, c1.Parent_Category_id,c1.Name,c1.Description, b.Level+1, c1.LAST_MODIFIED_DATE, c1.LAST_MODIFIED_RESOURCE
                FROM category c1,Cat b where  b.ParentCategoryId = c1.Category_id                
            )
            SELECT Category_id, ParentCategoryId,Name,Description,LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE  FROM cat b ORDER BY b.Level;";


            // The definition has no format placeholders, so string.Format returns it unchanged.
            string sqlCommand = string.Format(CultureInfo.InvariantCulture, definition);
            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
            databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (reader.Read())
                {
                    Category category = new Category();
                    category.Identity = new CategoryIdentity();
                    category.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    // A root gets no ParentCategory object; any other category gets a new identity
                    // that carries the parent id.
                    if (!reader.IsDBNull(1))
                    {
                        category.ParentCategory = new CategoryIdentity();
                        category.ParentCategory.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                    }
                    category.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    category.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                    // The date column is converted without a NULL check, so every row in the chain
                    // is assumed to have LAST_MODIFIED_DATE set.
                    category.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                    if (!reader.IsDBNull(5))
                    {
                        category.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                    }

                    
                    categoryCollection.Add(category);
                }
            }
            return categoryCollection;
        }

        public bool DoesCategoryNameExist(string categoryName, string excludeCategoryId, bool excludeCategory)
        {
            // Checks the name across all categories, regardless of parent. With excludeCategory
            // true, the category with excludeCategoryId is left out, so checking category X
            // against its own current name returns false; excludeCategoryId is read only in that
            // case. Any matching row makes the result true. CheckCategoryNameExists is the
            // sibling-scoped variant.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryName", categoryName);

            bool categoryNameExist = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                string sqlCommand = string.Empty;

                // Both the statement text and the extra parameter depend on excludeCategory, so
                // the two stay in step.
                if (excludeCategory)
                {
                    sqlCommand = "SELECT NAME FROM CATEGORY WHERE NAME = @CategoryName AND CATEGORY_ID != @ExcludeCategoryId ";
                }
                else
                {
                    sqlCommand = "SELECT NAME FROM CATEGORY WHERE NAME = @CategoryName ";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());

                if (excludeCategory)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ExcludeCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(excludeCategoryId));
                }

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryName", DbType.String, categoryName);

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (drCategory.Read())
                    {
                        categoryNameExist = true;
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return categoryNameExist;
        }

        public CategoryIdentity GetCategoryIdentity(CategoryIdentity categoryIdentity)
        {
            // Finds a category by exact name at any level, writes the id of the first matching row
            // into the passed identity and returns that same object.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            string sqlCommand = string.Empty;

            try
            {

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                sqlCommand = @"SELECT CATEGORY_ID 
        						FROM CATEGORY 
        						WHERE NAME = @NAME";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, categoryIdentity.Name);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // No row means no category of that name. The CategoryNotFound user exception
                    // is thrown inside the using, which still disposes the reader, and it passes
                    // the DbException catch unchanged.
                    if (!reader.Read())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CategoryNotFound, null);
                    }

                    categoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return categoryIdentity;
        }

        public Category GetCategory(CategoryIdentity categoryIdentity)
        {
            // Loads a category with its access list, either by id or, when the id is empty, by
            // name among root categories only. Both queries put DESCRIPTION, LAST_MODIFIED_DATE
            // and LAST_MODIFIED_RESOURCE at columns 1 to 3, so the shared reading code below works
            // for both. Column 0 holds the id in the name query and the name in the id query. In
            // the name path, the found id is also written back into the passed categoryIdentity.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            Category category = new Category();
            category.Identity = new CategoryIdentity();
            string sqlCommand = string.Empty;

            try
            {
                category.Identity.Id = categoryIdentity.Id;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                DatabaseCommand databaseCommand;

                // The branch is chosen on category.Identity.Id, which equals categoryIdentity.Id
                // at this point.
                if (string.IsNullOrEmpty(category.Identity.Id))
                {
                    sqlCommand = @"SELECT CATEGORY_ID, DESCRIPTION, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE
        						FROM CATEGORY 
        						WHERE NAME = @NAME AND PARENT_CATEGORY_ID IS NULL";

                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                    databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, categoryIdentity.Name);
                }
                else
                {
                    sqlCommand = @"SELECT NAME, DESCRIPTION, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE, PARENT_CATEGORY_ID 
        						FROM CATEGORY 
        						WHERE CATEGORY_ID = @Category_ID";

                    databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                    databaseAccessor.AddInParameter(databaseCommand, "@Category_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CategoryNotFound, null);
                    }

                    // Each row overwrites the fields, so if several root categories share the
                    // name, the last row read wins.
                    while (reader.Read())
                    {
                        if (string.IsNullOrEmpty(category.Identity.Id))
                        {
                            categoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            category.Identity.Id = categoryIdentity.Id;
                        }
                        else
                        {
                            // Name and description use TrimEnd here and keep leading spaces, while
                            // RetrieveAllCategories and the summary readers above use Trim.
                            category.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd();
                            if (!reader.IsDBNull(4))
                            {
                                CategoryIdentity target = new CategoryIdentity();
                                target.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                                // A parent value that converts to an empty id is treated as no
                                // parent.
                                if (!string.IsNullOrEmpty(target.Id))
                                {
                                    category.ParentCategory = target;
                                }
                            }
                        }

                        // A NULL description leaves Description unset instead of reading it.
                        if (!reader.IsDBNull(1))
                        {
                            category.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        }

                        category.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(3))
                        {
                            category.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        }
                    }
                }

                // The LEFT OUTER JOIN keeps access rows whose resource is absent from AW_RESOURCE.
                // Those rows get the name 'Unknown' and no resource type, whereas
                // GetResourceAccessList drops them through its inner join.
                sqlCommand = @"SELECT CATEGORY_ACCESS.RESOURCE_ID, AW_RESOURCE.RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE
        								FROM CATEGORY_ACCESS LEFT OUTER JOIN AW_RESOURCE
        								ON CATEGORY_ACCESS.RESOURCE_ID = AW_RESOURCE.RESOURCE_ID 
        								WHERE CATEGORY_ACCESS.CATEGORY_ID = @CatId";

                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                // This query uses categoryIdentity.Id, which the name path has just filled, so a
                // lookup by name also returns the access list of the category it found.
                databaseAccessor.AddInParameter(databaseCommand, "@CatId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));

                ResourceAccessCollection resourceAccessCollection = new ResourceAccessCollection();
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        ResourceAccess resourceAccess = new ResourceAccess();
                        resourceAccess.ResourceIdentity = new ResourceIdentity();
                        resourceAccess.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        resourceAccess.ResourceIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        // The resource type is read only when the joined name is present, because
                        // for an absent resource the LEFT JOIN leaves the type column NULL.
                        if (!string.IsNullOrEmpty(resourceAccess.ResourceIdentity.Name))
                        {
                            resourceAccess.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            resourceAccess.ResourceIdentity.Name = "Unknown";
                        }

                        resourceAccessCollection.Add(resourceAccess);
                    }
                }

                category.ResourceAccessList = resourceAccessCollection;
                return (category);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }
        }

        public CategoryCollection GetCategories(StringCollection categoryIds)
        {
            // Loads several categories by id in one query, each with its parent, the last
            // modifier's id and name, and its access list. Ids that match no row are simply absent
            // from the result, and the result follows the database's row order, not the order of
            // categoryIds.
            ArgumentValidator.ValidateForNotNull("categoryIds", categoryIds);

            CategoryCollection categoryCollection = new CategoryCollection();
            // The early return matters because the IN list built below would be empty, and an IN
            // clause with no items is not valid SQL.
            if (categoryIds.Count == 0)
            {
                return categoryCollection;
            }

            string sqlCommand = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                StringBuilder parameterNames = new StringBuilder();
                // One numbered parameter per id, for example three ids give "@CategoryId0,
                // @CategoryId1, @CategoryId2". This keeps ids out of the SQL text.
                for (int index = 0; index < categoryIds.Count; index++)
                {
                    if (index > 0)
                    {
                        parameterNames.Append(", ");
                    }
                    parameterNames.Append("@CategoryId" + index.ToString(CultureInfo.InvariantCulture));
                }

                // The LEFT OUTER JOIN keeps categories whose last modifier is NULL or unknown;
                // RESOURCE_NAME is then NULL, and Convert.ToString turns it into an empty string.
                sqlCommand = @"SELECT CATEGORY.CATEGORY_ID, CATEGORY.NAME, CATEGORY.DESCRIPTION, CATEGORY.PARENT_CATEGORY_ID, CATEGORY.LAST_MODIFIED_DATE,  CATEGORY.LAST_MODIFIED_RESOURCE, RESOURCE.RESOURCE_NAME
        						FROM CATEGORY 
                                LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = CATEGORY.LAST_MODIFIED_RESOURCE
        						WHERE CATEGORY.CATEGORY_ID IN (" + parameterNames.ToString() + ")";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                // Parameter names are rebuilt with the same index formatting as the text above, so
                // @CategoryId0 binds categoryIds[0], @CategoryId1 binds categoryIds[1], and so on.
                for (int index = 0; index < categoryIds.Count; index++)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIds[index]));
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        Category category = new Category();
                        category.Identity = new CategoryIdentity();
                        category.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        category.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();

                        if (!reader.IsDBNull(3))
                        {
                            CategoryIdentity target = new CategoryIdentity();
                            target.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            if (!string.IsNullOrEmpty(target.Id))
                            {
                                category.ParentCategory = target;
                            }
                        }

                        if (!reader.IsDBNull(2))
                        {
                            category.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).TrimEnd();
                        }

                        category.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(5))
                        {
                            category.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        }

                        // The name comes from the joined resource row and is not trimmed.
                        category.LastModifiedUserName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // Each row triggers one more query for its access list, so n categories
                        // cost n plus 1 queries in total.
                        category.ResourceAccessList = GetResourceAccessList(category.Identity);

                        categoryCollection.Add(category);
                    }
                }

                return (categoryCollection);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }
        }

        public string GetCategoryId(string categoryName)
        {
            // Returns the id of a root category with this exact name, or an empty string when none
            // matches; if several rows match, the loop keeps the last one read.
            string contId = string.Empty;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryName", categoryName);

            string sqlCommand = string.Empty;

            try
            {

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                sqlCommand = @"SELECT CATEGORY_ID 
        						FROM CATEGORY 
        						WHERE NAME = @NAME AND PARENT_CATEGORY_ID IS NULL";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, categoryName);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            contId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return contId;
        }


        /// <summary>
        /// Same lookup, restricted to direct children of parentCategory, which must have a
        /// non-empty id; roots are found through the one-argument overload.
        /// </summary>
        public string GetCategoryId(string categoryName, CategoryIdentity parentCategory)
        {
            string contId = string.Empty;
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryName", categoryName);
            ArgumentValidator.ValidateForNotNull("parentCategory", parentCategory);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("parentCategory.Id", parentCategory.Id);

            string sqlCommand = string.Empty;

            try
            {

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                sqlCommand = @"SELECT CATEGORY_ID 
        						FROM CATEGORY 
        						WHERE NAME = @NAME AND PARENT_CATEGORY_ID = @parentCategoryId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@NAME", DbType.String, categoryName);
                databaseAccessor.AddInParameter(databaseCommand, "@parentCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(parentCategory.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            contId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return contId;
        }

        public bool CheckCategoryNameExists(CategoryIdentity categoryIdentity, bool excludeCategory, CategoryIdentity excludedIdentity, CategoryIdentity parentIdentity)
        {
            // Checks for the name among siblings only: under parentIdentity.Id, or among roots
            // when that id is empty. With excludeCategory true, the excluded identity must have a
            // non-empty id and that category is ignored, so a rename can keep the current name.
            // Example: under parent P, a new 'Reports' collides only with another 'Reports' that
            // is also a child of P.
            ArgumentValidator.ValidateForNotNull("CategoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateForNotNull("parentIdentity", parentIdentity);

            if (excludeCategory)
            {
                ArgumentValidator.ValidateForNotNull("ExcludedIdentity", excludedIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ExcludedCategoryId", excludedIdentity.Id);
            }

            bool isNameExists = false;

            try
            {
                string sqlCommand = " SELECT NAME FROM CATEGORY WHERE";
                if (excludeCategory)
                {
                    sqlCommand += " NAME = @CategoryName AND CATEGORY_ID != @ExcludeCategoryID ";
                }
                else
                {
                    sqlCommand += " NAME = @CategoryName";
                }

                // An empty parent id switches to IS NULL, because comparing with a NULL parameter
                // through = would match no row.
                if (string.IsNullOrEmpty(parentIdentity.Id))
                {
                    sqlCommand += " AND PARENT_CATEGORY_ID IS NULL";
                }
                else
                {
                    sqlCommand += " AND PARENT_CATEGORY_ID = @ParentCatID";
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryName", DbType.String, categoryIdentity.Name);

                // excludedIdentity is already validated when excludeCategory is true, so this
                // parameter is bound exactly when its clause was added.
                if (excludeCategory && excludedIdentity != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ExcludeCategoryID", DbType.Binary, BinaryConverter.ConvertStringToByte(excludedIdentity.Id));
                }

                if (!string.IsNullOrEmpty(parentIdentity.Id))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@ParentCatID", DbType.Binary, BinaryConverter.ConvertStringToByte(parentIdentity.Id));
                }

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (drCategory.Read())
                    {
                        isNameExists = true;
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return isNameExists;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It is required")]
        public bool IsCategoryInUse(string categoryId)
        {
            // Returns true as soon as any one table references the category, running the checks in
            // the order listed, and false only when none does. The checks cover sites, navigation,
            // forms, processes, variables, activities, resources, rules, child categories, queues,
            // events, alerts, targets, skins, checklists, web services, security, assets, session
            // variables, activity types and packages, then three capture configuration lookups. A
            // new table that references categories needs its own check here, or DeleteCategory
            // would remove a category that is still in use.
            ArgumentValidator.ValidateForNotNull("categoryId", categoryId);

            bool categoryNameExist = false;

            try
            {
                string sqlCommand;

                // Each statement only needs to return a row. IsCategoryInUseForCurrentSql binds
                // @CategoryId, so every statement here must use exactly that parameter name.
                sqlCommand = "SELECT ID FROM SITE WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = "SELECT NAV_ID FROM NAVIGATION WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = "SELECT ID FROM FORM WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @" SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT VAR_ID 
									FROM VARIABLE 
									WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT ACTIVITY_NAME 
									FROM ACTIVITY 
									WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT RESOURCE_NAME FROM AW_RESOURCE 
						WHERE CATEGORY_ID = @CategoryId OR WORKING_CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT NAME FROM BUSINESS_RULE 
						WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                // Any child category counts as a use, so a tree can only be removed through
                // DeleteCategory from the leaves upward.
                sqlCommand = @"	SELECT NAME FROM CATEGORY 
						WHERE PARENT_CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT DEFINITION_ID FROM WORK_QUEUE_DEFINITION  
						WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT RULE_ID FROM WORK_ALLOCATION_RULE  
						WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT ID FROM EVENT_DEFINITION  
						WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT ID FROM ALERT_DEFINITION  
						WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"	SELECT ID FROM TARGET_DEFINITION  
						WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                // For skins, only the highest VERSION of each SKIN_ID counts, so an older version
                // that named this category does not block deletion.
                sqlCommand = @"	SELECT SKIN_ID FROM PROCESS_SKIN  PS1
						WHERE VERSION =(SELECT MAX(VERSION) FROM PROCESS_SKIN PS2 WHERE PS1.SKIN_ID =PS2.SKIN_ID)  AND  CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT UNIQUE_ID FROM CHECKLIST_TEMPLATE WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT UNIQUE_ID FROM CHECKLIST_ITEM WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT WEBSERVICE_ID FROM WEBSERVICE WHERE CATEGORY_ID=@CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT ID FROM SECURITY_TOKEN WHERE CATEGORY_ID=@CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT ID FROM SECURITY_ROLE WHERE CATEGORY_ID=@CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT UNIQUE_ID FROM CUSTOMER_ASSET CA WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT UNIQUE_ID FROM SESSION_VARIABLE WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT UNIQUE_ID FROM ACTIVITY_TYPE WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                sqlCommand = @"SELECT PACKAGE_ID FROM SPA_PACKAGE WHERE CATEGORY_ID = @CategoryId";
                if (IsCategoryInUseForCurrentSql(sqlCommand, categoryId))
                {
                    return true;
                }

                // The capture checks go through another repository and report use when the
                // returned collection is non-null and has at least one item.
                ITransConfigRepository captureConfigurationRepository = RepositoryFactory.CreateCaptureConfigurationRepository();

                CategoryIdentity category = new CategoryIdentity() { Id = categoryId };

                ClassificationGroupSummaryCollection classificationGroups = captureConfigurationRepository.GetClassificationGroups(category);
                if (classificationGroups != null && classificationGroups.Count > 0)
                {
                    return true;
                }

                DocumentGroupSummaryCollection documentGroups = captureConfigurationRepository.GetDocumentGroups(category);
                if (documentGroups != null && documentGroups.Count > 0)
                {
                    return true;
                }

                FolderTypeSummaryCollection folderTypes = captureConfigurationRepository.GetFolderTypes(category);
                if (folderTypes != null && folderTypes.Count > 0)
                {
                    return true;
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            // This line is reached only when no check found a reference. The variable is never set
            // to true, so the method returns false here.
            return categoryNameExist;
        }

        public bool HasAccess(ResourceIdentity resource, CategoryIdentity category)
        {
            // Rejects a null resource or category before any lookup.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("category", category);

            // SystemResourceId, compared ignoring case, always has access without a query. For
            // others, access needs a CATEGORY_ACCESS row for the category with the resource itself
            // or a group it belongs to per GROUP_MEMBERS. Membership is followed one level only,
            // so a group nested inside another group is not resolved by this query.
            if (resource.Id.Equals(SystemResourceId, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            string sqlCommand = @"SELECT COUNT(CATEGORY.CATEGORY_ID) FROM CATEGORY INNER JOIN CATEGORY_ACCESS ON CATEGORY.CATEGORY_ID = CATEGORY_ACCESS.CATEGORY_ID
                            WHERE CATEGORY.CATEGORY_ID = @CategoryId AND
                            (CATEGORY_ACCESS.RESOURCE_ID = @ResourceId OR CATEGORY_ACCESS.RESOURCE_ID IN
                            (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))";

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                // COUNT is at least 1 when either kind of grant exists; the scalar result is
                // converted with the invariant culture.
                return Convert.ToInt32(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture) > 0;
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }
        }

        public StringCollection GetInvalidParentCategories()
        {
            // Lists the distinct parent ids that point at no existing category, such as those left
            // behind by ForceDeleteCategory. Roots are not reported, because a NULL parent makes
            // NOT IN unknown rather than true.
            StringCollection stringCollection = new StringCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                string sqlCommand = "SELECT DISTINCT CATEGORY.PARENT_CATEGORY_ID FROM CATEGORY  WHERE CATEGORY.PARENT_CATEGORY_ID NOT IN (SELECT CATEGORY_ID FROM CATEGORY )";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                using (DatabaseReader drParentCategories = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (drParentCategories.Read())
                    {
                        stringCollection.Add(BinaryConverter.ConvertByteToString((byte[])drParentCategories.GetColumnValue(0)));
                    }
                }
            }
            catch (DbException dbe)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbe, DatabaseType.Configuration))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ConfigOperationFailed, dbe);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return stringCollection;
        }

        /// <summary>
        /// GetCategoryName
        /// </summary>
        /// <param name="categoryId"></param>
        public string GetCategoryName(string categoryId)
        {
            // Returns the stored name untrimmed and throws CategoryNotFound for an unknown id;
            // that user exception passes the DbException catch unchanged.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);

            string resourceName = string.Empty;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                DatabaseCommand databaseCommand;
                string sqlCommand = string.Empty;

                sqlCommand = @"SELECT NAME  
        					   FROM CATEGORY 
        					   WHERE CATEGORY_ID = @CategoryId";

                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        resourceName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CategoryNotFound, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return resourceName;
        }

        /// <summary>
        /// Gets Resource Access List
        /// </summary>
        /// <param name="categoryIdentity"></param>
        /// <returns></returns>
        private ResourceAccessCollection GetResourceAccessList(CategoryIdentity categoryIdentity)
        {
            // Builds the access list from CATEGORY_ACCESS joined to AW_RESOURCE; the inner join
            // drops access rows whose resource no longer exists.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateForNotNull("categoryId", categoryIdentity.Id);

            ResourceAccessCollection resourceAccessCollection = new ResourceAccessCollection();

            try
            {
                // SERVER_ID is selected as column 1 but not read, so the type and name are taken
                // from columns 2 and 3.
                string sqlCommand = @" SELECT C.RESOURCE_ID, SERVER_ID, RESOURCE_TYPE, RESOURCE_NAME FROM CATEGORY_ACCESS C, AW_RESOURCE R 
                                WHERE C.CATEGORY_ID = @CategoryId AND C.RESOURCE_ID = R.RESOURCE_ID";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryIdentity.Id));

                using (DatabaseReader drCategoryResourceAccess = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (drCategoryResourceAccess.Read())
                    {
                        ResourceAccess target = new ResourceAccess();
                        target.ResourceIdentity = new ResourceIdentity();
                        target.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])drCategoryResourceAccess.GetColumnValue(0));
                        target.ResourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(drCategoryResourceAccess.GetColumnValue(2), CultureInfo.InvariantCulture);
                        target.ResourceIdentity.Name = Convert.ToString(drCategoryResourceAccess.GetColumnValue(3), CultureInfo.InvariantCulture);

                        resourceAccessCollection.Add(target);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return resourceAccessCollection;
        }

        /// <summary>
        /// Is Category In Use For Current Sql
        /// </summary>
        /// <param name="currentSql"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        private bool IsCategoryInUseForCurrentSql(string currentSql, string categoryId)
        {
            // Runs one caller-supplied statement with @CategoryId bound and returns true when it
            // yields any row, meaning that table references the category.
            ArgumentValidator.ValidateForNotNull("categoryId", categoryId);

            bool enableDelete = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(currentSql);

                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                using (DatabaseReader drCategory = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (drCategory.Read())
                    {
                        enableDelete = true;
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }

            return enableDelete;
        }

        /// <summary>
        /// Returns either an empty string or a column expression named hasChildren, starting with a
        /// comma, to be placed between the selected columns and FROM. The EXISTS subquery finds a
        /// row only when some category has the outer CATEGORY.CATEGORY_ID as its parent, giving 1,
        /// and gives 0 otherwise. Because it refers to the outer table as CATEGORY, it works only
        /// in statements that select from CATEGORY under that name.
        /// </summary>
        private string GenerateCheckChildrenSql(bool checkChildren)
        {
            //Bz#5033
            ArgumentValidator.ValidateForNotNull("checkChildren", checkChildren);

            string sqlToAdd = string.Empty;
            if (checkChildren)
            {
                sqlToAdd += @", CASE WHEN EXISTS(SELECT a.CATEGORY_ID FROM CATEGORY a INNER JOIN CATEGORY b ON b.PARENT_CATEGORY_ID = a.CATEGORY_ID
                           WHERE b.PARENT_CATEGORY_ID = CATEGORY.CATEGORY_ID) THEN 1 ELSE 0 END AS hasChildren ";
            }

            return sqlToAdd;
        }
        /// <summary>
        /// Updates the category
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is needed")]
        public Category UpdateCategory(Category category, bool isImport = false, bool ignoreCategoryAccessUpdate = false)
        {
            // Updates the name, description, parent and modified date of an existing category,
            // replaces its access rows unless ignoreCategoryAccessUpdate is set, and refreshes its
            // localized name. The return value is null except on an import with solution rollback
            // allowed. There it is a Category holding the values from before the update, together
            // with the access rows that were removed, captured through OUTPUT DELETED.
            ArgumentValidator.ValidateForNotNull("category", category);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", category.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", category.Identity.Id);
            // ResourceAccessList must be non-null even when ignoreCategoryAccessUpdate means it
            // will not be used.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", category.ResourceAccessList);

            // Existence is checked with a separate query first. For an unknown id the method skips
            // every write, including localization, and returns null without an error.
            bool categoryFound = CheckCategoryIdExists(category.Identity.Id);
            Category currentCategory = null;
            string parentCategory = string.Empty;

            if (category.ParentCategory != null)
            {
                parentCategory = category.ParentCategory.Id;
            }

            // BZ# 13512 - Rollback is not working for category if it failed to import in System.
            bool isRecordInsertionToCategoryGUIDTableRequired = isImport && ServerSettings.ServerEntity.AllowSolutionRollback;

            // The whole update sequence, localization included, runs only for an existing id;
            // database errors inside it go through the catch below.
            if (categoryFound)
            {
                try
                {
                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);

                    string sqlCommand = @"UPDATE CATEGORY SET NAME = @categoryName , DESCRIPTION = @CategoryDes, PARENT_CATEGORY_ID = @parentCategoryId, LAST_MODIFIED_DATE = @lastmodifieddate ";
                    if (isRecordInsertionToCategoryGUIDTableRequired)
                    {
                        // In T-SQL, the OUTPUT clause sits between SET and WHERE and returns the
                        // row as it was before the update, so the statement has to be run through
                        // a reader.
                        sqlCommand += @" OUTPUT
                                  DELETED.NAME, DELETED.DESCRIPTION, DELETED.LAST_MODIFIED_DATE, DELETED.PARENT_CATEGORY_ID";
                    }
                    sqlCommand += " where CATEGORY_ID = @categoryId ";

                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Identity.Id));

                    // An empty or absent parent id writes NULL, which makes the category a root.
                    if (string.IsNullOrEmpty(parentCategory))
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@parentCategoryId", DbType.Binary, DBNull.Value);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(databaseCommand, "@parentCategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.ParentCategory.Id));
                    }

                    // Unlike AddCategory, the name and description are stored as given, without
                    // trimming.
                    databaseAccessor.AddInParameter(databaseCommand, "@categoryName", DbType.String, category.Identity.Name);
                    databaseAccessor.AddInParameter(databaseCommand, "@CategoryDes", DbType.String, category.Description);
                    // The modified date is always DateTime.Now here, ignoring
                    // category.LastModifiedDate, whereas AddCategory keeps the given value.
                    databaseAccessor.AddInParameter(databaseCommand, "@lastmodifieddate", DbType.DateTime, DateTime.Now);

                    int counter = 0;

                    // Both paths yield an affected-row count: ExecuteNonQuery returns it directly,
                    // and the reader helper counts the single OUTPUT row.
                    if (isRecordInsertionToCategoryGUIDTableRequired)
                    {
                        currentCategory = new Category();
                        currentCategory.Identity = new CategoryIdentity();
                        currentCategory.Identity.Id = category.Identity.Id;
                        counter = ExecuteCategoryDataReaderForUpdate(currentCategory, databaseAccessor, databaseCommand);
                    }
                    else
                    {
                        counter = databaseAccessor.ExecuteNonQuery(databaseCommand);
                    }

                    // Zero rows means nothing was updated, for example when the category
                    // disappeared after CheckCategoryIdExists. This user exception passes the
                    // DbException catch unchanged.
                    if (counter == 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CategoryUpdateFailedAsNoRecordsAffected, null);
                    }

                    if (!ignoreCategoryAccessUpdate)
                    {
                        // Access is replaced wholesale: all rows are deleted and the passed list
                        // is inserted. An empty ResourceAccessList therefore leaves the category
                        // with no access rows, which hides it from every access-joined query
                        // above.
                        sqlCommand = "DELETE FROM CATEGORY_ACCESS ";

                        if (isRecordInsertionToCategoryGUIDTableRequired)
                        {
                            sqlCommand += " OUTPUT DELETED.RESOURCE_ID";
                        }

                        sqlCommand += "  WHERE CATEGORY_ID = @categoryId ";

                        databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                        databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Identity.Id));

                        if (!isRecordInsertionToCategoryGUIDTableRequired)
                        {
                            databaseAccessor.ExecuteNonQuery(databaseCommand);
                        }
                        else
                        {
                            currentCategory.ResourceAccessList = ExecuteCategoryAccessCollectionDataReaderForDelete(databaseAccessor, databaseCommand);
                        }

                        foreach (ResourceAccess resourceAccess in category.ResourceAccessList)
                        {
                            // The INSERT has no column list, so it relies on CATEGORY_ACCESS
                            // having exactly the category id and resource id columns, in that
                            // order, as AddCategory names them.
                            sqlCommand = "INSERT INTO CATEGORY_ACCESS VALUES (@CategoryId, @resourceId)";

                            databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);

                            databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Identity.Id));
                            databaseAccessor.AddInParameter(databaseCommand, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceAccess.ResourceIdentity.Id));

                            databaseAccessor.ExecuteNonQuery(databaseCommand);
                        }
                    }

                    ////#3796 PLA_ML: CMS: Category name is Not updated in all the folder of application.      
                    AddCategoryVariableLocalization(category, "base");
                }
                catch (DbException dbe)
                {
                    // Only a unique constraint error becomes CategoryIdNotUnique; a primary key
                    // error here falls through to the system exception.
                    if (DatabaseAccessor.IsUniqueConstraintError(dbe, DatabaseType.Configuration))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CategoryIdNotUnique, dbe);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
                    }
                }
            }

            // currentCategory is still null unless the rollback capture path ran.
            return currentCategory;
        }

        /// <summary>
        /// Updates Invalid Parent Category Id Information in Category
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="parentCategory"></param>
        /// <returns></returns>
        public bool UpdateInvalidParentCategory(string categoryId, bool parentCategory)
        {
            // When parentCategory is true, clears the parent of every category whose parent is
            // categoryId, turning them all into roots. When it is false, it clears only
            // categoryId's own parent. It returns false on a database error instead of throwing,
            // and true otherwise, even when no row matched.
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                string sqlCommand = string.Empty;

                if (parentCategory)
                {
                    // For example, after a parent P was deleted with ForceDeleteCategory, calling
                    // with P's id and true turns P's former children into roots.
                    sqlCommand = @"UPDATE CATEGORY SET CATEGORY.PARENT_CATEGORY_ID = NULL WHERE CATEGORY.PARENT_CATEGORY_ID = @CategoryId";
                }
                else
                {
                    sqlCommand = @"UPDATE CATEGORY SET CATEGORY.PARENT_CATEGORY_ID = NULL WHERE CATEGORY_ID = @CategoryId";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException)
            {
                return false;
            }

            return true;
        }

        public void UpdateInvalidParentCategoryForUsers()
        {
            // Moves every resource whose CATEGORY_ID matches no category to CategoryLastResortId,
            // setting both CATEGORY_ID and WORKING_CATEGORY_ID. Only CATEGORY_ID is tested. A
            // resource with a NULL CATEGORY_ID is not matched by NOT IN, and a resource with a
            // valid CATEGORY_ID but an unmatched WORKING_CATEGORY_ID is left as it is.
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Configuration);
                string sqlCommand = @"UPDATE AW_RESOURCE SET CATEGORY_ID = @CategoryId, WORKING_CATEGORY_ID = @CategoryId WHERE CATEGORY_ID
                          NOT IN (SELECT CATEGORY_ID FROM CATEGORY)";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                // Last Resort Category Id       
                databaseAccessor.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(CategoryLastResortId));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ConfigOperationFailed, dbe);
            }
        }

        /// <summary>
        /// Runs the UPDATE with OUTPUT DELETED and copies the old name, description, modified date
        /// and parent into currentCategory. It returns 1 when a row came back and 0 when none did.
        /// The columns follow the OUTPUT order: 0 is the name, 1 the description, 2 the date and 3
        /// the parent, and only the first row is read.
        /// </summary>
        private int ExecuteCategoryDataReaderForUpdate(Category currentCategory, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            int counter = 0;

            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                if (reader.Read())
                {
                    counter++;
                    currentCategory.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).TrimEnd();
                    // A NULL or empty old parent leaves ParentCategory unset, recording that the
                    // category was a root before the update.
                    if (!reader.IsDBNull(3))
                    {
                        CategoryIdentity categoryIdentity = new CategoryIdentity();
                        categoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        if (!string.IsNullOrEmpty(categoryIdentity.Id))
                        {
                            currentCategory.ParentCategory = categoryIdentity;
                        }
                    }

                    // A NULL old description leaves Description unset rather than storing an empty
                    // string.
                    if (!reader.IsDBNull(1))
                    {
                        currentCategory.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                    }

                    currentCategory.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                }
            }

            return counter;
        }

        /// <summary>
        /// Runs the DELETE with OUTPUT DELETED.RESOURCE_ID and turns each removed row into a
        /// ResourceAccess that holds only the resource id, with no name or type. An empty result
        /// means the category had no access rows before the update.
        /// </summary>
        private ResourceAccessCollection ExecuteCategoryAccessCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            ResourceAccessCollection resourceAccessCollection = new ResourceAccessCollection();
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (reader.Read())
                {
                    ResourceAccess resourceAccess = new ResourceAccess();
                    resourceAccess.ResourceIdentity = new ResourceIdentity();
                    resourceAccess.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                    resourceAccessCollection.Add(resourceAccess);
                }
            }

            return resourceAccessCollection;
        }
    }
}
