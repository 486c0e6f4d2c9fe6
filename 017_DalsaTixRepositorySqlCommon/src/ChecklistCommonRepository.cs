/*
 * Stores and reads checklist items and templates in SQL Server. String ids are converted to binary
 * with BinaryConverter on every bind and back to strings on every read. The Add methods insert; on
 * import a clash on an id becomes an update or a skipped duplicate, and a taken name becomes a
 * renamed retry. An update of a template rewrites its row and then replaces its column and
 * item-link rows. Reads share the ItemSelect and TemplateSelect texts, the parameter binding in
 * CreateCommand and the row mapping in ReadItems and ReadTemplates, whose column indexes follow
 * those texts. A last group copies, renumbers and drops the checklist tables and the checklist
 * variable columns.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Checklists;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Repository for checklist items and templates. Items and templates are rows of CHECKLIST_ITEM
    /// and CHECKLIST_TEMPLATE keyed by their binary UNIQUE_ID; a template's items are the rows of
    /// CHECKLIST_TEMPLATE_ITEM and its columns those of CHECKLIST_TEMPLATE_COLUMN. Checklist
    /// variables are the VARIABLE rows of the checklist variable type. Each method opens its own
    /// accessor on the main database, so the callers' transaction scopes decide what commits together.
    /// </summary>
    public class ChecklistCommonRepository : BaseRepository, IChecklistRepository
    {
        /// <summary>
        /// Both select texts end with a space, so callers can append WHERE, INNER JOIN or ORDER BY
        /// text directly. The column order fixes the indexes that ReadItems reads: 0 id, 1 name, 2
        /// display text, 3 description, 4 position, 5 and 6 category id and name, 7 modified date,
        /// 8 and 9 resource id and name. The LEFT OUTER JOINs keep items whose category or last
        /// modifier has no matching row.
        /// </summary>
        private const string ItemSelect = @"SELECT I.UNIQUE_ID, I.NAME, I.DISPLAY_TEXT, I.DESCRIPTION, I.POSITION, I.CATEGORY_ID, C.NAME,
                                    I.LAST_MODIFIED_DATE, I.LAST_MODIFIED_RESOURCE_ID, R.RESOURCE_NAME
                                    FROM CHECKLIST_ITEM I WITH (NOLOCK)
                                    LEFT OUTER JOIN CATEGORY C ON C.CATEGORY_ID = I.CATEGORY_ID
                                    LEFT OUTER JOIN AW_RESOURCE R ON R.RESOURCE_ID = I.LAST_MODIFIED_RESOURCE_ID ";

        /// <summary>
        /// Works like ItemSelect for templates. RECORD_TO_PI and RESPONSE_ID sit at 4 and 5, which
        /// moves the category to 6 and 7, the date to 8 and the resource to 9 and 10 in
        /// ReadTemplates.
        /// </summary>
        private const string TemplateSelect = @"SELECT T.UNIQUE_ID, T.NAME, T.DISPLAY_TEXT, T.DESCRIPTION, T.RECORD_TO_PI, T.RESPONSE_ID, T.CATEGORY_ID, C.NAME,
                                    T.LAST_MODIFIED_DATE, T.LAST_MODIFIED_RESOURCE_ID, R.RESOURCE_NAME
                                    FROM CHECKLIST_TEMPLATE T WITH (NOLOCK)
                                    LEFT OUTER JOIN CATEGORY C ON C.CATEGORY_ID = T.CATEGORY_ID
                                    LEFT OUTER JOIN AW_RESOURCE R ON R.RESOURCE_ID = T.LAST_MODIFIED_RESOURCE_ID ";

        #region Identities

        /// <summary>
        /// The stored identity of an item, found by its id or, without one, by its name; null when
        /// there is none.
        /// </summary>
        public ChecklistItemIdentity GetChecklistItemIdentity(ChecklistItemIdentity checklistItemIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistItemIdentity", checklistItemIdentity);
            // The identity's Id getter would ask the core services for an id it lacks.
            checklistItemIdentity.AutomaticallyPopulate = false;
            // GetIdentity searches by name only when the id is null or empty; found holds the id
            // and the trimmed name of the first matching row.
            string[] found = this.GetIdentity("CHECKLIST_ITEM", checklistItemIdentity.Id, checklistItemIdentity.Name);
            // A new identity is returned rather than the caller's being filled in, so the caller's
            // object keeps its own values; AutomaticallyPopulate is also off on the returned one.
            return found == null ? null : new ChecklistItemIdentity { Id = found[0], Name = found[1], AutomaticallyPopulate = false };
        }

        /// <summary>
        /// The stored identity of a template, found by its id or, without one, by its name; null
        /// when there is none.
        /// </summary>
        public ChecklistTemplateIdentity GetChecklistTemplateIdentity(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
            // Turned off before Id is read, for the same reason as in GetChecklistItemIdentity.
            checklistTemplateIdentity.AutomaticallyPopulate = false;
            string[] found = this.GetIdentity("CHECKLIST_TEMPLATE", checklistTemplateIdentity.Id, checklistTemplateIdentity.Name);
            return found == null ? null : new ChecklistTemplateIdentity { Id = found[0], Name = found[1], AutomaticallyPopulate = false };
        }

        #endregion

        #region Add and update

        /// <summary>
        /// Inserts an item (an item without an id gets a new one). On import an item whose id is
        /// stored already is updated with overwrite, currentChecklistItem then holding the stored
        /// one, or else skipped as a duplicate, its identity cleared in currentChecklistItem; an
        /// item whose name is taken is stored under a free copy name. Outside an import a taken
        /// name is refused (UniqueNameError).
        /// </summary>
        public ProcessImportItemValidationData AddChecklistItem(ChecklistItem checklistItem, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref ChecklistItem currentChecklistItem)
        {
            ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("currentChecklistItem", currentChecklistItem);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            // Turned off before Id is read on the next line, so an empty id is detected here and
            // filled with a GUID rather than looked up.
            checklistItem.Identity.AutomaticallyPopulate = false;
            if (string.IsNullOrEmpty(checklistItem.Identity.Id))
            {
                // The generated id is written into the caller's item, so after the call the item
                // carries the id it was stored under.
                checklistItem.Identity.Id = BinaryConverter.GenerateGuid();
            }

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(@"INSERT INTO CHECKLIST_ITEM (UNIQUE_ID, NAME, DISPLAY_TEXT, DESCRIPTION, POSITION, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
                                    VALUES (@Id, @Name, @DisplayText, @Description, @Position, @CategoryId, @LastModifiedDate, @LastModifiedResourceId)");
                // The same parameter set serves this INSERT and the UPDATE in UpdateChecklistItem;
                // LAST_MODIFIED_DATE is the local time at binding.
                this.AddItemParameters(accessor, command, checklistItem, lastModifiedResource);
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                // A primary key violation on import means an item with this id is already stored.
                // With overwrite, the stored row is rewritten and currentChecklistItem receives
                // the item as it was before the update. Without overwrite, the item is listed in
                // DuplicateData and the caller's currentChecklistItem loses its Identity, which
                // marks the item as skipped.
                if (isImport && DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    if (overwrite)
                    {
                        currentChecklistItem = this.UpdateChecklistItem(checklistItem, lastModifiedResource, overwrite, isImport);
                        validationData.IsUpdate = true;
                    }
                    else
                    {
                        validationData.DuplicateData.Add(new ProcessImportDuplicateItem { Id = checklistItem.Identity.Id, Name = checklistItem.Identity.Name });
                        currentChecklistItem.Identity = null;
                    }
                }
                else if (isImport && DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    // A unique violation on import means another item already uses the name. The
                    // name becomes the first free copy name across the whole table (no category,
                    // copy numbers from 1) and is written into the caller's item. The insert is
                    // then retried by recursion; the retry meets the same checks, so an id clash
                    // on it still leads to an update or a duplicate.
                    checklistItem.Identity.Name = this.GetUniqueName("CHECKLIST_ITEM", checklistItem.Identity.Name, null, 1);
                    return this.AddChecklistItem(checklistItem, lastModifiedResource, isImport, overwrite, ref currentChecklistItem);
                }
                else if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    // Outside an import, a taken name goes back to the user as UniqueNameError
                    // instead of being renamed; any other database failure becomes
                    // DatabaseUpdateFailed.
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueNameError, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
                }
            }

            // After a plain or renamed insert, IsUpdate stays false and DuplicateData stays empty.
            return validationData;
        }

        /// <summary>
        /// Adds each item as AddChecklistItem does; the duplicates of all of them are returned
        /// together.
        /// </summary>
        public ProcessImportItemValidationData AddChecklistItems(ChecklistItemCollection checklistItems, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("checklistItems", checklistItems);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            foreach (ChecklistItem checklistItem in checklistItems)
            {
                // AddChecklistItem requires a non-null ref argument, so each item is given a fresh
                // ChecklistItem of its own.
                ChecklistItem currentChecklistItem = new ChecklistItem();
                // This method takes overwrite before isImport, while AddChecklistItem takes
                // isImport before overwrite; the call maps them by position, so changing either
                // signature means changing this line too.
                ProcessImportItemValidationData itemData = this.AddChecklistItem(checklistItem, lastModifiedResource, isImport, overwrite, ref currentChecklistItem);
                // Only the duplicate and modified lists are gathered; each item's IsUpdate stays
                // in its own result. For example, three items imported without overwrite, two of
                // them with ids already stored, give two DuplicateData entries.
                validationData.DuplicateData.AddRange(itemData.DuplicateData);
                validationData.ModifiedData.AddRange(itemData.ModifiedData);
            }

            return validationData;
        }

        /// <summary>
        /// Inserts a template with its columns and the links to its items, as AddChecklistItem
        /// inserts an item.
        /// </summary>
        public ProcessImportItemValidationData AddChecklistTemplate(ChecklistTemplate checklistTemplate, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref ChecklistTemplate currentChecklistTemplate)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("currentChecklistTemplate", currentChecklistTemplate);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            // Turned off before the id test for the same reason as in AddChecklistItem; a template
            // without an id gets a new GUID, written back to the caller's template.
            checklistTemplate.Identity.AutomaticallyPopulate = false;
            if (string.IsNullOrEmpty(checklistTemplate.Identity.Id))
            {
                checklistTemplate.Identity.Id = BinaryConverter.GenerateGuid();
            }

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(@"INSERT INTO CHECKLIST_TEMPLATE (UNIQUE_ID, NAME, DISPLAY_TEXT, DESCRIPTION, RECORD_TO_PI, RESPONSE_ID, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
                                    VALUES (@Id, @Name, @DisplayText, @Description, @RecordToPI, @ResponseId, @CategoryId, @LastModifiedDate, @LastModifiedResourceId)");
                // Binds the template columns; RecordToPI and ResponseId are the fields an item
                // does not have.
                this.AddTemplateParameters(accessor, command, checklistTemplate, lastModifiedResource);
                accessor.ExecuteNonQuery(command);
                // Columns and item links are saved after the template row, so every TEMPLATE_ID
                // they carry names a template that is already stored, and all of them go through
                // the same accessor.
                this.SaveTemplateContents(accessor, checklistTemplate);
            }
            catch (DbException dbException)
            {
                // An id clash on import is handled as for items. With overwrite,
                // UpdateChecklistTemplate replaces the row, columns and item links, and
                // currentChecklistTemplate gets the template as it was stored before, with its old
                // items and columns.
                if (isImport && DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    if (overwrite)
                    {
                        currentChecklistTemplate = this.UpdateChecklistTemplate(checklistTemplate, lastModifiedResource, overwrite, isImport);
                        validationData.IsUpdate = true;
                    }
                    else
                    {
                        validationData.DuplicateData.Add(new ProcessImportDuplicateItem { Id = checklistTemplate.Identity.Id, Name = checklistTemplate.Identity.Name });
                        // A skipped template is marked by its null identity in the caller's
                        // current template, and it is listed in DuplicateData by id and name.
                        currentChecklistTemplate.Identity = null;
                    }
                }
                else if (isImport && DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    // The name is replaced by the first free copy name across all templates before
                    // the whole insert is retried, including the contents.
                    checklistTemplate.Identity.Name = this.GetUniqueName("CHECKLIST_TEMPLATE", checklistTemplate.Identity.Name, null, 1);
                    return this.AddChecklistTemplate(checklistTemplate, lastModifiedResource, isImport, overwrite, ref currentChecklistTemplate);
                }
                else if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueNameError, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
                }
            }

            return validationData;
        }

        /// <summary>
        /// Adds each template as AddChecklistTemplate does; the duplicates of all of them are
        /// returned together.
        /// </summary>
        public ProcessImportItemValidationData AddChecklistTemplates(ChecklistTemplateCollection checklistTemplates, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplates", checklistTemplates);

            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            foreach (ChecklistTemplate checklistTemplate in checklistTemplates)
            {
                ChecklistTemplate currentChecklistTemplate = new ChecklistTemplate();
                // As in AddChecklistItems, overwrite and isImport are passed in the order
                // AddChecklistTemplate expects, which differs from this method's own order.
                ProcessImportItemValidationData templateData = this.AddChecklistTemplate(checklistTemplate, lastModifiedResource, isImport, overwrite, ref currentChecklistTemplate);
                validationData.DuplicateData.AddRange(templateData.DuplicateData);
                validationData.ModifiedData.AddRange(templateData.ModifiedData);
            }

            return validationData;
        }

        /// <summary>
        /// Stores the item's values over the stored item of its id and returns the item as it was
        /// stored before (null when there was none).
        /// </summary>
        public ChecklistItem UpdateChecklistItem(ChecklistItem checklistItem, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            // The stored item is read before the update, so the returned item shows the old
            // values. It is null when no item has this id, and in that case the UPDATE changes no
            // row and raises no error.
            ChecklistItem storedItem = this.GetChecklistItem(checklistItem.Identity);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(@"UPDATE CHECKLIST_ITEM SET NAME = @Name, DISPLAY_TEXT = @DisplayText, DESCRIPTION = @Description,
                                    POSITION = @Position, CATEGORY_ID = @CategoryId, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedResourceId
                                    WHERE UNIQUE_ID = @Id");
                // Uses the same parameters as the insert; @Id only selects the row, so the stored
                // id itself never changes.
                this.AddItemParameters(accessor, command, checklistItem, lastModifiedResource);
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                // A unique violation here means another item already holds the new name; it is
                // reported to the user, never renamed as on import.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueNameError, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
            }

            return storedItem;
        }

        /// <summary>
        /// Stores the value of a checklist variable (the VARIABLE row of its owner, id and version).
        /// </summary>
        public void UpdateChecklistVariableValue(VariableSummary checklistVariable)
        {
            ArgumentValidator.ValidateForNotNull("checklistVariable", checklistVariable);
            ArgumentValidator.ValidateForNotNull("checklistVariable.Identity", checklistVariable.Identity);

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(@"UPDATE VARIABLE SET VAR_VALUE = @VarValue
                                    WHERE OWNER_ID = @OwnerId AND VAR_ID = @VarId AND VERSION = @Version");
                // The value is stored as invariant-culture text.
                accessor.AddInParameter(command, "@VarValue", DbType.String, Convert.ToString(checklistVariable.Value, CultureInfo.InvariantCulture));
                // The owner id, the variable id and the version together select the VARIABLE row.
                // The version, which GetAllChecklistVariables reads as a double, is bound back as
                // a decimal. When no row matches, nothing changes and nothing is reported.
                accessor.AddInParameter(command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(checklistVariable.Identity.OwnerId));
                accessor.AddInParameter(command, "@VarId", DbType.String, checklistVariable.Identity.Id);
                accessor.AddInParameter(command, "@Version", DbType.Decimal, Convert.ToDecimal(checklistVariable.Identity.Version, CultureInfo.InvariantCulture));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
            }
        }

        /// <summary>
        /// Stores the template's values, columns and items over the stored template of its id and
        /// returns the template as it was stored before (null when there was none).
        /// </summary>
        public ChecklistTemplate UpdateChecklistTemplate(ChecklistTemplate checklistTemplate, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            // As in UpdateChecklistItem, the old template, with its items and columns, is read
            // before anything changes, so the return value reflects the state before this call.
            ChecklistTemplate storedTemplate = this.GetChecklistTemplate(checklistTemplate.Identity);
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(@"UPDATE CHECKLIST_TEMPLATE SET NAME = @Name, DISPLAY_TEXT = @DisplayText, DESCRIPTION = @Description,
                                    RECORD_TO_PI = @RecordToPI, RESPONSE_ID = @ResponseId, CATEGORY_ID = @CategoryId,
                                    LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedResourceId
                                    WHERE UNIQUE_ID = @Id");
                this.AddTemplateParameters(accessor, command, checklistTemplate, lastModifiedResource);
                accessor.ExecuteNonQuery(command);
                // The columns and item links are deleted and then inserted again from the given
                // template, on the same accessor. Removed or reordered entries therefore end up
                // exactly as the template lists them, instead of old rows staying next to the new
                // ones.
                this.DeleteTemplateContents(accessor, checklistTemplate.Identity.Id);
                this.SaveTemplateContents(accessor, checklistTemplate);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueNameError, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
            }

            return storedTemplate;
        }

        /// <summary>
        /// Stores the value of each checklist variable as UpdateChecklistVariableValue does.
        /// </summary>
        public void UpdateChecklistVariables(VariableSummaryCollection checklistVariables)
        {
            ArgumentValidator.ValidateForNotNull("checklistVariables", checklistVariables);
            foreach (VariableSummary checklistVariable in checklistVariables)
            {
                // Each variable is a separate UPDATE; a failure stops the loop with the earlier
                // values already written, unless a caller's transaction scope undoes them.
                this.UpdateChecklistVariableValue(checklistVariable);
            }
        }

        #endregion

        #region Read

        /// <summary>
        /// The item of the identity's id, null when there is none.
        /// </summary>
        public ChecklistItem GetChecklistItem(ChecklistItemIdentity checklistIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistIdentity", checklistIdentity);
            checklistIdentity.AutomaticallyPopulate = false;
            // "@Id" ends in Id, so CreateCommand binds the string id as binary. Only the first row
            // found is returned.
            ChecklistItemCollection items = this.ReadItems(ItemSelect + "WHERE I.UNIQUE_ID = @Id", "@Id", checklistIdentity.Id);
            return items.Count == 0 ? null : items[0];
        }

        /// <summary>
        /// The template of the identity's id with its items and columns, null when there is none.
        /// </summary>
        public ChecklistTemplate GetChecklistTemplate(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
            checklistTemplateIdentity.AutomaticallyPopulate = false;
            // Looks up by id only; the name in the identity plays no part.
            ChecklistTemplateCollection templates = this.ReadTemplates(TemplateSelect + "WHERE T.UNIQUE_ID = @Id", "@Id", checklistTemplateIdentity.Id);
            if (templates.Count == 0)
            {
                return null;
            }

            // Two further queries fill in the items, in template order, and the columns, in
            // position order. The filtered lists from GetChecklistTemplates do not get this step.
            templates[0].ChecklistItems = this.GetChecklistItemsInTemplate(templates[0].Identity);
            templates[0].TemplateColumns = this.GetChecklistTemplateColumns(templates[0].Identity);
            return templates[0];
        }

        /// <summary>
        /// The items whose name contains the filter's search text, of the filter's category when it
        /// names one, by name.
        /// </summary>
        public ChecklistItemCollection GetChecklistItems(ChecklistItemFilter checklistItemFilter, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistItemFilter", checklistItemFilter);
            // A filter without a category identity passes a null category id. When that id binds
            // as NULL, the "@CategoryId IS NULL OR" test lets items of every category through.
            string categoryId = checklistItemFilter.CategoryIdentity == null ? null : checklistItemFilter.CategoryIdentity.Id;
            // The search text is wrapped in % for a contains match, so "Fire" becomes "%Fire%". A
            // null search text gives "%%", which matches every non-null name, and any % or _
            // inside the text keeps its LIKE meaning.
            return this.ReadItems(ItemSelect + "WHERE I.NAME LIKE @SearchText AND (@CategoryId IS NULL OR I.CATEGORY_ID = @CategoryId) ORDER BY I.NAME",
                "@SearchText", "%" + checklistItemFilter.SearchText + "%", "@CategoryId", categoryId);
        }

        /// <summary>
        /// The templates (without items and columns) whose name contains the filter's search text,
        /// of the filter's category when it names one, by name.
        /// </summary>
        public ChecklistTemplateCollection GetChecklistTemplates(ChecklistTemplateFilter checklistTemplateFilter, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplateFilter", checklistTemplateFilter);
            // Uses the same category and search handling as GetChecklistItems; the templates come
            // back without items or columns.
            string categoryId = checklistTemplateFilter.CategoryIdentity == null ? null : checklistTemplateFilter.CategoryIdentity.Id;
            return this.ReadTemplates(TemplateSelect + "WHERE T.NAME LIKE @SearchText AND (@CategoryId IS NULL OR T.CATEGORY_ID = @CategoryId) ORDER BY T.NAME",
                "@SearchText", "%" + checklistTemplateFilter.SearchText + "%", "@CategoryId", categoryId);
        }

        /// <summary>
        /// The items of a template in their order.
        /// </summary>
        public ChecklistItemCollection GetChecklistItemsInTemplate(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
            checklistTemplateIdentity.AutomaticallyPopulate = false;
            // The INNER JOIN after ItemSelect's LEFT JOINs keeps only items linked to this
            // template, ordered by the link's POSITION rather than by the item's own POSITION
            // column.
            return this.ReadItems(ItemSelect + "INNER JOIN CHECKLIST_TEMPLATE_ITEM TI ON TI.ITEM_ID = I.UNIQUE_ID WHERE TI.TEMPLATE_ID = @TemplateId ORDER BY TI.POSITION",
                "@TemplateId", checklistTemplateIdentity.Id);
        }

        /// <summary>
        /// The columns of a template in their order.
        /// </summary>
        public ChecklistTemplateColumnCollection GetChecklistTemplateColumns(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
            checklistTemplateIdentity.AutomaticallyPopulate = false;
            ChecklistTemplateColumnCollection columns = new ChecklistTemplateColumnCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(@"SELECT COLUMN_ID, NAME, DESCRIPTION, POSITION FROM CHECKLIST_TEMPLATE_COLUMN WITH (NOLOCK)
                                    WHERE TEMPLATE_ID = @TemplateId ORDER BY POSITION");
                accessor.AddInParameter(command, "@TemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(checklistTemplateIdentity.Id));
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        ChecklistTemplateColumn column = new ChecklistTemplateColumn();
                        // Ids and positions read back what SaveTemplateContents wrote, which may
                        // be numbers it assigned by place; reading the position as Int16 matches
                        // the Int16 it binds.
                        column.Identity.Id = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        column.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        column.Description = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        column.Position = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        columns.Add(column);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Read failures are reported as DatabaseError, while the write methods use
                // DatabaseUpdateFailed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return columns;
        }

        /// <summary>
        /// The items of the ids given.
        /// </summary>
        public ChecklistItemCollection GetChecklistItemsByIdentities(StringCollection collection)
        {
            ArgumentValidator.ValidateForNotNull("collection", collection);
            ChecklistItemCollection items = new ChecklistItemCollection();
            // Each id costs one query. Ids with no stored item are skipped, so the result can be
            // shorter than the input, and it keeps the input order.
            foreach (string id in collection)
            {
                ChecklistItem item = this.GetChecklistItem(new ChecklistItemIdentity { Id = id, AutomaticallyPopulate = false });
                if (item != null)
                {
                    items.Add(item);
                }
            }

            return items;
        }

        /// <summary>
        /// The templates of the ids given, with their items and columns.
        /// </summary>
        public ChecklistTemplateCollection GetChecklistTemplatesByIdentities(StringCollection collection)
        {
            ArgumentValidator.ValidateForNotNull("collection", collection);
            ChecklistTemplateCollection templates = new ChecklistTemplateCollection();
            foreach (string id in collection)
            {
                // Each template found brings its items and columns, so every id costs three
                // queries.
                ChecklistTemplate template = this.GetChecklistTemplate(new ChecklistTemplateIdentity { Id = id, AutomaticallyPopulate = false });
                if (template != null)
                {
                    templates.Add(template);
                }
            }

            return templates;
        }

        /// <summary>
        /// The templates of the filter's categories and modification dates (a package's contents).
        /// </summary>
        public ChecklistTemplateIdentityCollection GetChecklistTemplateIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ChecklistTemplateIdentityCollection identities = new ChecklistTemplateIdentityCollection();
            // Each pair holds the string id and the trimmed name read by
            // GetIdentitiesForCategories.
            foreach (string[] found in this.GetIdentitiesForCategories("CHECKLIST_TEMPLATE", packageArtifactFilter))
            {
                identities.Add(new ChecklistTemplateIdentity { Id = found[0], Name = found[1], AutomaticallyPopulate = false });
            }

            return identities;
        }

        /// <summary>
        /// The items of the filter's categories and modification dates (a package's contents).
        /// </summary>
        public ChecklistItemIdentityCollection GetChecklistItemIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ChecklistItemIdentityCollection identities = new ChecklistItemIdentityCollection();
            foreach (string[] found in this.GetIdentitiesForCategories("CHECKLIST_ITEM", packageArtifactFilter))
            {
                identities.Add(new ChecklistItemIdentity { Id = found[0], Name = found[1], AutomaticallyPopulate = false });
            }

            return identities;
        }

        /// <summary>
        /// The template's name when no template of the category (of any, when the category has no
        /// id) has it, else the first free
        /// copy name from copyNumber on.
        /// </summary>
        public string GetUniqueChecklistTemplateName(ChecklistTemplateIdentity checklistTemplateIdentity, CategoryIdentity category, short copyNumber)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
            ArgumentValidator.ValidateForNotNull("category", category);
            // The name search is limited to this category, and copy numbers start at the caller's
            // copyNumber. For example, with copyNumber 2 and the name taken, copy 2 is tried, then
            // copy 3, until one is free.
            return this.GetUniqueName("CHECKLIST_TEMPLATE", checklistTemplateIdentity.Name, category.Id, copyNumber);
        }

        /// <summary>
        /// Whether the item of the identity's id is stored in the category (an import does not
        /// overwrite it then).
        /// </summary>
        public bool DoesChecklistItemExist(ChecklistItemIdentity checklistIdentity, string categoryId)
        {
            ArgumentValidator.ValidateForNotNull("checklistIdentity", checklistIdentity);
            checklistIdentity.AutomaticallyPopulate = false;
            // Both parameter names end in Id, so both are bound as binary. A stored item that sits
            // in another category counts as absent.
            return this.Count("SELECT COUNT(1) FROM CHECKLIST_ITEM WHERE UNIQUE_ID = @Id AND CATEGORY_ID = @CategoryId", "@Id", checklistIdentity.Id, "@CategoryId", categoryId) > 0;
        }

        /// <summary>
        /// Whether the template of the identity's id is stored in the category.
        /// </summary>
        public bool DoesChecklistTemplateExist(ChecklistTemplateIdentity checklistTemplateIdentity, string categoryId)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
            checklistTemplateIdentity.AutomaticallyPopulate = false;
            // Works like DoesChecklistItemExist for templates; only a row that matches both the id
            // and the category counts.
            return this.Count("SELECT COUNT(1) FROM CHECKLIST_TEMPLATE WHERE UNIQUE_ID = @Id AND CATEGORY_ID = @CategoryId", "@Id", checklistTemplateIdentity.Id, "@CategoryId", categoryId) > 0;
        }

        /// <summary>
        /// Whether a checklist variable is configured on the template (its value names the
        /// template's id as TemplateID).
        /// </summary>
        public bool IsChecklistTemplateInUse(ChecklistTemplateIdentity checklistTemplate)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);
            checklistTemplate.AutomaticallyPopulate = false;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand("SELECT COUNT(1) FROM VARIABLE WHERE VAR_TYPE = @VarType AND VAR_VALUE LIKE @TemplatePattern");
                // The checklist variable type is bound by its integer value, which restricts the
                // search to checklist variables.
                accessor.AddInParameter(command, "@VarType", DbType.Int32, (int)VariableType.ChecklistVariable);
                // The template id is searched as text inside the variable's value. An id written
                // X1 gives the pattern %<TemplateID>X1</TemplateID>%, so the value must hold the
                // id in the same string form that BinaryConverter produces.
                accessor.AddInParameter(command, "@TemplatePattern", DbType.String, "%<TemplateID>" + checklistTemplate.Id + "</TemplateID>%");
                return Convert.ToInt32(accessor.ExecuteScalar(command), CultureInfo.InvariantCulture) > 0;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// The checklist variables (the VARIABLE rows of the checklist variable type) with their
        /// values.
        /// </summary>
        public VariableSummaryCollection GetAllChecklistVariables()
        {
            VariableSummaryCollection variables = new VariableSummaryCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(@"SELECT OWNER_ID, VAR_ID, VERSION, DISPLAY_NAME, VAR_VALUE FROM VARIABLE WITH (NOLOCK)
                                    WHERE VAR_TYPE = @VarType");
                accessor.AddInParameter(command, "@VarType", DbType.Int32, (int)VariableType.ChecklistVariable);
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        VariableSummary variable = new VariableSummary();
                        variable.Identity = new VariableIdentity();
                        // OWNER_ID is binary and comes back in string form;
                        // UpdateChecklistVariableValue converts it back to binary.
                        variable.Identity.OwnerId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // VAR_ID is trimmed, so the identity holds the id without surrounding
                        // blanks.
                        variable.Identity.Id = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        variable.Identity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        variable.Identity.DisplayName = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The type is set here without being read, since the WHERE clause returns
                        // only checklist variables.
                        variable.VariableType = VariableType.ChecklistVariable;
                        variable.Value = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        variables.Add(variable);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return variables;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes an item and its places in templates.
        /// </summary>
        public void DeleteChecklistItem(ChecklistItemIdentity checklistItem)
        {
            ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);
            checklistItem.AutomaticallyPopulate = false;
            // The template links are removed before the item, so no template keeps a link to the
            // deleted item. Both statements bind the same binary @Id, and if the second one fails
            // the first stays done, unless a caller's transaction scope undoes it.
            this.Execute(ErrorCode.DatabaseUpdateFailed, "@Id", checklistItem.Id,
                "DELETE FROM CHECKLIST_TEMPLATE_ITEM WHERE ITEM_ID = @Id",
                "DELETE FROM CHECKLIST_ITEM WHERE UNIQUE_ID = @Id");
        }

        /// <summary>
        /// Deletes a template with its columns and item links (the items stay).
        /// </summary>
        public void DeleteChecklistTemplate(ChecklistTemplateIdentity checklistTemplate)
        {
            ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);
            checklistTemplate.AutomaticallyPopulate = false;
            // Columns and item links go first and the template row last; the linked CHECKLIST_ITEM
            // rows are left untouched.
            this.Execute(ErrorCode.DatabaseUpdateFailed, "@Id", checklistTemplate.Id,
                "DELETE FROM CHECKLIST_TEMPLATE_COLUMN WHERE TEMPLATE_ID = @Id",
                "DELETE FROM CHECKLIST_TEMPLATE_ITEM WHERE TEMPLATE_ID = @Id",
                "DELETE FROM CHECKLIST_TEMPLATE WHERE UNIQUE_ID = @Id");
        }

        #endregion

        #region Upgrade of the older checklists

        /// <summary>
        /// Drops the columns of CHdrData and CHdrDataFlat that hold checklist variables (a column
        /// of a checklist variable's id).
        /// </summary>
        public void DropChecklistColumns()
        {
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // A table column is chosen when its name equals the id of a checklist variable.
                // DISTINCT lists each table and column once, even when several VARIABLE rows, for
                // example of different owners or versions, share that id.
                DatabaseCommand command = accessor.GetSqlStringCommand(@"SELECT DISTINCT C.TABLE_NAME, C.COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS C
                                    INNER JOIN VARIABLE V ON V.VAR_ID = C.COLUMN_NAME AND V.VAR_TYPE = @VarType
                                    WHERE C.TABLE_NAME IN ('CHdrData', 'CHdrDataFlat')");
                accessor.AddInParameter(command, "@VarType", DbType.Int32, (int)VariableType.ChecklistVariable);
                // All drops are gathered into one batch, which runs only after the using block
                // below has closed the reader.
                StringBuilder dropColumns = new StringBuilder();
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Names read from the catalog, quoted as identifiers.
                        dropColumns.AppendFormat(CultureInfo.InvariantCulture, "ALTER TABLE [{0}] DROP COLUMN [{1}];",
                            Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Replace("]", "]]"),
                            Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Replace("]", "]]"));
                    }
                }

                // When no column matches, no batch is sent.
                if (dropColumns.Length > 0)
                {
                    accessor.ExecuteNonQuery(accessor.GetSqlStringCommand(dropColumns.ToString()));
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseUpdateFailed, dbException);
            }
        }

        /// <summary>
        /// Drops the copies GenerateChecklistsTempTable made.
        /// </summary>
        public void DropChecklistTempTables()
        {
            // The OBJECT_ID tests turn each drop into a no-op when the table is already gone, so
            // the call can be repeated.
            this.Execute(ErrorCode.DatabaseUpdateFailed, null, null,
                "IF OBJECT_ID(N'CHECKLIST_ITEM_TEMP') IS NOT NULL DROP TABLE CHECKLIST_ITEM_TEMP",
                "IF OBJECT_ID(N'CHECKLIST_TEMPLATE_TEMP') IS NOT NULL DROP TABLE CHECKLIST_TEMPLATE_TEMP");
        }

        /// <summary>
        /// Copies the checklist items and templates, with all their columns, into temp tables
        /// unless they are there already.
        /// </summary>
        public void GenerateChecklistsTempTable()
        {
            // The IS NULL test keeps the copy made by the first run: a later run neither fails on
            // the existing table nor replaces the first copy with newer data. SELECT INTO creates
            // each table with the columns of its source.
            this.Execute(ErrorCode.DatabaseUpdateFailed, null, null,
                "IF OBJECT_ID(N'CHECKLIST_ITEM_TEMP') IS NULL SELECT * INTO CHECKLIST_ITEM_TEMP FROM CHECKLIST_ITEM",
                "IF OBJECT_ID(N'CHECKLIST_TEMPLATE_TEMP') IS NULL SELECT * INTO CHECKLIST_TEMPLATE_TEMP FROM CHECKLIST_TEMPLATE");
        }

        /// <summary>
        /// Gives the items and templates stored without a GUID identity one.
        /// </summary>
        public void UpdateChecklistTablesWithGuids()
        {
            // NEWID gives each row a new 16-byte uniqueidentifier, cast to BINARY(16) for
            // UNIQUE_ID. Rows that already have an id are left alone, so running this again
            // changes only rows whose id is still NULL.
            this.Execute(ErrorCode.DatabaseUpdateFailed, null, null,
                "UPDATE CHECKLIST_ITEM SET UNIQUE_ID = CAST(NEWID() AS BINARY(16)) WHERE UNIQUE_ID IS NULL",
                "UPDATE CHECKLIST_TEMPLATE SET UNIQUE_ID = CAST(NEWID() AS BINARY(16)) WHERE UNIQUE_ID IS NULL");
        }

        #endregion

        #region Private

        private void AddItemParameters(DatabaseAccessor accessor, DatabaseCommand command, ChecklistItem checklistItem, ResourceIdentity lastModifiedResource)
        {
            // Ids are bound as binary, converted from their string form; for an item without a
            // category, the conversion of null is bound.
            accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(checklistItem.Identity.Id));
            accessor.AddInParameter(command, "@Name", DbType.String, checklistItem.Identity.Name);
            accessor.AddInParameter(command, "@DisplayText", DbType.String, checklistItem.DisplayText);
            accessor.AddInParameter(command, "@Description", DbType.String, checklistItem.Description);
            // Position is bound as Int16, the type ReadItems converts it back to.
            accessor.AddInParameter(command, "@Position", DbType.Int16, checklistItem.Position);
            accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(checklistItem.Category == null ? null : checklistItem.Category.Id));
            // Taken at binding, so the insert and update paths both stamp the time of the write.
            accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
            accessor.AddInParameter(command, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
        }

        private void AddTemplateParameters(DatabaseAccessor accessor, DatabaseCommand command, ChecklistTemplate checklistTemplate, ResourceIdentity lastModifiedResource)
        {
            accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(checklistTemplate.Identity.Id));
            accessor.AddInParameter(command, "@Name", DbType.String, checklistTemplate.Identity.Name);
            accessor.AddInParameter(command, "@DisplayText", DbType.String, checklistTemplate.DisplayText);
            accessor.AddInParameter(command, "@Description", DbType.String, checklistTemplate.Description);
            // RecordToPI as Boolean and ResponseId as Int32 match how ReadTemplates converts them
            // back.
            accessor.AddInParameter(command, "@RecordToPI", DbType.Boolean, checklistTemplate.RecordToPI);
            accessor.AddInParameter(command, "@ResponseId", DbType.Int32, checklistTemplate.ResponseId);
            accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(checklistTemplate.Category == null ? null : checklistTemplate.Category.Id));
            accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
            accessor.AddInParameter(command, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
        }

        /// <summary>
        /// Inserts the template's columns (numbered by their place when they have no id) and the
        /// links to its items in their order.
        /// </summary>
        private void SaveTemplateContents(DatabaseAccessor accessor, ChecklistTemplate checklistTemplate)
        {
            // Converted once and shared by every column row and link row of this template.
            byte[] templateId = BinaryConverter.ConvertStringToByte(checklistTemplate.Identity.Id);
            short position = 0;
            // A null collection is treated as empty, so a template without columns or items saves
            // only its own row.
            foreach (ChecklistTemplateColumn column in checklistTemplate.TemplateColumns ?? new ChecklistTemplateColumnCollection())
            {
                position++;
                DatabaseCommand command = accessor.GetSqlStringCommand(@"INSERT INTO CHECKLIST_TEMPLATE_COLUMN (TEMPLATE_ID, COLUMN_ID, NAME, DESCRIPTION, POSITION)
                                    VALUES (@TemplateId, @ColumnId, @Name, @Description, @Position)");
                accessor.AddInParameter(command, "@TemplateId", DbType.Binary, templateId);
                // A column id of 0 is replaced by the column's place counted from 1, and a
                // position of 0 is replaced the same way. For example, columns with ids 0, 0 and
                // 7, all at position 0, are stored with ids 1, 2 and 7 and positions 1, 2 and 3.
                accessor.AddInParameter(command, "@ColumnId", DbType.Int32, column.Identity.Id == 0 ? position : column.Identity.Id);
                accessor.AddInParameter(command, "@Name", DbType.String, column.Name);
                accessor.AddInParameter(command, "@Description", DbType.String, column.Description);
                accessor.AddInParameter(command, "@Position", DbType.Int16, column.Position == 0 ? position : column.Position);
                accessor.ExecuteNonQuery(command);
            }

            // The counter restarts for the items. Links always get their place 1, 2, 3 in
            // collection order, whatever the item's own Position holds, and only the item's id is
            // stored.
            position = 0;
            foreach (ChecklistItem item in checklistTemplate.ChecklistItems ?? new ChecklistItemCollection())
            {
                position++;
                DatabaseCommand command = accessor.GetSqlStringCommand("INSERT INTO CHECKLIST_TEMPLATE_ITEM (TEMPLATE_ID, ITEM_ID, POSITION) VALUES (@TemplateId, @ItemId, @Position)");
                accessor.AddInParameter(command, "@TemplateId", DbType.Binary, templateId);
                accessor.AddInParameter(command, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(item.Identity.Id));
                accessor.AddInParameter(command, "@Position", DbType.Int16, position);
                accessor.ExecuteNonQuery(command);
            }
        }

        private void DeleteTemplateContents(DatabaseAccessor accessor, string templateId)
        {
            // Both deletes run on the caller's accessor for the same template id; the
            // CHECKLIST_TEMPLATE row itself stays.
            foreach (string sql in new[] { "DELETE FROM CHECKLIST_TEMPLATE_COLUMN WHERE TEMPLATE_ID = @Id", "DELETE FROM CHECKLIST_TEMPLATE_ITEM WHERE TEMPLATE_ID = @Id" })
            {
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(templateId));
                accessor.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Id and name of the row of the id given, or without one of the name given; null when
        /// there is none.
        /// </summary>
        private string[] GetIdentity(string table, string id, string name)
        {
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command;
                // A null or empty id falls back to an exact match on NAME.
                if (!string.IsNullOrEmpty(id))
                {
                    // The table name is put into the SQL text, so it must name a table with
                    // UNIQUE_ID and NAME columns; the callers pass CHECKLIST_ITEM or
                    // CHECKLIST_TEMPLATE.
                    command = accessor.GetSqlStringCommand("SELECT UNIQUE_ID, NAME FROM " + table + " WHERE UNIQUE_ID = @Id");
                    accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                }
                else
                {
                    command = accessor.GetSqlStringCommand("SELECT UNIQUE_ID, NAME FROM " + table + " WHERE NAME = @Name");
                    accessor.AddInParameter(command, "@Name", DbType.String, name);
                }

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    // Only the first row is read; if several rows match the name, the first one
                    // returned is used.
                    if (reader.Read())
                    {
                        return new[] { BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)), Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim() };
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return null;
        }

        /// <summary>
        /// The name when no row of the table (of the category, when one is given) has it, else the
        /// first free copy name from copyNumber on.
        /// </summary>
        private string GetUniqueName(string table, string name, string categoryId, short copyNumber)
        {
            // Starts as the given name, so that name comes back unchanged when it is free.
            string newName = name;
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // When the category id binds as NULL, every row's name is read; otherwise only the
                // names in that category are read.
                DatabaseCommand command = accessor.GetSqlStringCommand("SELECT NAME FROM " + table + " WHERE @CategoryId IS NULL OR CATEGORY_ID = @CategoryId");
                accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                StringCollection names = new StringCollection();
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Names are trimmed so that stored padding does not hide a match.
                        names.Add(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim());
                    }
                }

                // Each candidate is built from the original name with the next copy number, never
                // from the previous candidate, so copy names do not stack. For example, with
                // copyNumber 1, if the name and copy 1 are taken, copy 2 is returned.
                while (names.Contains(newName))
                {
                    newName = StringHelper.GetDuplicateName(name, copyNumber++, 40);
                }
            }
            catch (DbException dbException)
            {
                // Failures here are reported as DatabaseOperationFailed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return newName;
        }

        /// <summary>
        /// Id and name of the rows of the filter's categories (with UseCategoryFilter or
        /// UseModifiedDateFilter, when it names categories) and of its modification dates (with
        /// UseModifiedDateFilter).
        /// </summary>
        private System.Collections.Generic.List<string[]> GetIdentitiesForCategories(string table, PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            System.Collections.Generic.List<string[]> identities = new System.Collections.Generic.List<string[]>();
            // A null category list is treated as empty, which leaves out the category condition.
            StringCollection categories = packageArtifactFilter.Categories ?? new StringCollection();
            // "1 = 1" lets every condition below start with AND, whichever of them apply; with
            // neither filter flag set, every row of the table is returned.
            StringBuilder sql = new StringBuilder("SELECT UNIQUE_ID, NAME FROM " + table + " WHERE 1 = 1");
            DatabaseParameterCollection categoryParameters = new DatabaseParameterCollection();
            // The category condition is added only when either flag is set and at least one
            // category is given. For example, UseCategoryFilter with two categories appends
            // CATEGORY_ID followed by the generator's IN text for two binary values, whose
            // parameters are collected in categoryParameters.
            if ((packageArtifactFilter.UseCategoryFilter || packageArtifactFilter.UseModifiedDateFilter) && categories.Count > 0)
            {
                sql.Append(" AND CATEGORY_ID").Append(new SqlGenerators.CommonSqlGenerator().GenerateSqlForInOperator(categories.Cast<string>().Select(category => (object)BinaryConverter.ConvertStringToByte(category)).ToList(), DbType.Binary, categoryParameters));
            }

            // For example, UseModifiedDateFilter with no categories and no end date gives "WHERE 1
            // = 1 AND LAST_MODIFIED_DATE >= @StartLastModifiedDate", open-ended towards later
            // dates.
            if (packageArtifactFilter.UseModifiedDateFilter)
            {
                sql.Append(" AND LAST_MODIFIED_DATE >= @StartLastModifiedDate");
                if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                {
                    sql.Append(" AND LAST_MODIFIED_DATE <= @EndLastModifiedDate");
                }
            }

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = accessor.GetSqlStringCommand(sql.ToString());
                // The category parameters collected while the text was built are added to the
                // command, so they match the placeholders the generator wrote.
                accessor.AddInParameters(command, categoryParameters);

                // The dates are bound under the same tests that added their placeholders above, so
                // every placeholder in the text has a value.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    accessor.AddInParameter(command, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate.HasValue)
                    {
                        accessor.AddInParameter(command, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        identities.Add(new[] { BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)), Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim() });
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessError, dbException);
            }

            return identities;
        }

        /// <summary>
        /// Runs a query of ItemSelect; the parameters come as name and value pairs, ids (those
        /// ending in Id) bound as binary.
        /// </summary>
        private ChecklistItemCollection ReadItems(string sql, params string[] parameters)
        {
            ChecklistItemCollection items = new ChecklistItemCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = this.CreateCommand(accessor, sql, parameters);
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        ChecklistItem item = new ChecklistItem();
                        // AutomaticallyPopulate is turned off before Id is set.
                        item.Identity = new ChecklistItemIdentity { AutomaticallyPopulate = false };
                        item.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        item.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        item.DisplayText = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        item.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // A NULL POSITION is read as 0.
                        item.Position = reader.IsDBNull(4) ? (short)0 : Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // ReadCategory reads columns 5 and 6; a NULL category id gives an empty
                        // CategoryIdentity rather than null.
                        item.Category = this.ReadCategory(reader, 5);
                        // The date comes from column 7 and the last modifier from columns 8 and 9,
                        // following ItemSelect.
                        item.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        item.LastModifiedUser = this.ReadResource(reader, 8);
                        items.Add(item);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return items;
        }

        /// <summary>
        /// Runs a query of TemplateSelect as ReadItems does.
        /// </summary>
        private ChecklistTemplateCollection ReadTemplates(string sql, params string[] parameters)
        {
            ChecklistTemplateCollection templates = new ChecklistTemplateCollection();
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand command = this.CreateCommand(accessor, sql, parameters);
                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        ChecklistTemplate template = new ChecklistTemplate();
                        template.Identity = new ChecklistTemplateIdentity { AutomaticallyPopulate = false };
                        template.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        template.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        template.DisplayText = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        template.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // A NULL RECORD_TO_PI is read as false, and a NULL RESPONSE_ID on the next
                        // line as 0.
                        template.RecordToPI = !reader.IsDBNull(4) && Convert.ToBoolean(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        template.ResponseId = reader.IsDBNull(5) ? 0 : Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The category is at 6 and 7, the date at 8 and the resource at 9 and 10,
                        // one place later than for items.
                        template.Category = this.ReadCategory(reader, 6);
                        template.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        template.LastModifiedUser = this.ReadResource(reader, 9);
                        templates.Add(template);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return templates;
        }

        private CategoryIdentity ReadCategory(DatabaseReader reader, int column)
        {
            // Always returns an object. Id and Name are set only when the id column is not NULL,
            // and a NULL name next to a stored id gives a null Name.
            CategoryIdentity category = new CategoryIdentity();
            if (!reader.IsDBNull(column))
            {
                category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(column));
                category.Name = reader.IsDBNull(column + 1) ? null : Convert.ToString(reader.GetColumnValue(column + 1), CultureInfo.InvariantCulture).Trim();
            }

            return category;
        }

        private ResourceIdentity ReadResource(DatabaseReader reader, int column)
        {
            // Reads the resource id and name the same way ReadCategory reads a category.
            ResourceIdentity resource = new ResourceIdentity();
            if (!reader.IsDBNull(column))
            {
                resource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(column));
                resource.Name = reader.IsDBNull(column + 1) ? null : Convert.ToString(reader.GetColumnValue(column + 1), CultureInfo.InvariantCulture).Trim();
            }

            return resource;
        }

        private DatabaseCommand CreateCommand(DatabaseAccessor accessor, string sql, string[] parameters)
        {
            DatabaseCommand command = accessor.GetSqlStringCommand(sql);
            // Reads name and value pairs; for example, ("@SearchText", "%a%", "@CategoryId", id)
            // binds two parameters, at index 0 and index 2. A trailing name without a value is
            // ignored.
            for (int index = 0; index + 1 < parameters.Length; index += 2)
            {
                // The ordinal suffix test binds "@Id", "@CategoryId" and "@TemplateId" as binary
                // and everything else as string, so a new text parameter must not have a name
                // ending in Id.
                if (parameters[index].EndsWith("Id", StringComparison.Ordinal))
                {
                    accessor.AddInParameter(command, parameters[index], DbType.Binary, BinaryConverter.ConvertStringToByte(parameters[index + 1]));
                }
                else
                {
                    accessor.AddInParameter(command, parameters[index], DbType.String, parameters[index + 1]);
                }
            }

            return command;
        }

        private int Count(string sql, params string[] parameters)
        {
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The COUNT result from ExecuteScalar is converted to an int.
                return Convert.ToInt32(accessor.ExecuteScalar(this.CreateCommand(accessor, sql, parameters)), CultureInfo.InvariantCulture);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Runs the statements in turn, each with the one binary id parameter given (when named).
        /// </summary>
        private void Execute(ErrorCode errorCode, string parameterName, string id, params string[] statements)
        {
            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The statements run in the given order on one accessor; a failure stops the rest,
                // and the ones already run stay done unless a caller's transaction scope undoes
                // them.
                foreach (string sql in statements)
                {
                    DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                    // The upgrade statements pass no parameter name, so no parameter is bound for
                    // them.
                    if (parameterName != null)
                    {
                        accessor.AddInParameter(command, parameterName, DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                    }

                    accessor.ExecuteNonQuery(command);
                }
            }
            catch (DbException dbException)
            {
                // The caller chooses the error code that wraps the database failure.
                throw ExceptionHandler.CreateSystemException(errorCode, dbException);
            }
        }

        #endregion
    }
}
