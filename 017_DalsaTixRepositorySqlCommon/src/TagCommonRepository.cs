/*
 * Stores global tags, and the links between tags and items, in a transactional database through
 * parameterised SQL text commands. Tag rows live in TAG and are looked up and deleted by name.
 * Links live in TAGGED_ITEM as a tag name, a binary item id and a short item type. String ids are
 * converted to binary with BinaryConverter before binding and back to strings when read, and every
 * command gets its own DatabaseAccessor. Database failures are mostly rewrapped as system
 * exceptions, while expected constraint violations are either swallowed or turned into user
 * errors, depending on the call. Searching by tags builds one INTERSECT query per item table and
 * merges the results, dropping repeated ids.
 */
namespace DalsaTix.Repository.SqlCommon {
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Tags;
    using Agility.Common.Validation;

    /// <summary>
    /// Implements ITagRepository on top of BaseRepository, whose MainDBConnectionString every
    /// method here uses; the class declares no fields, so nothing is shared between calls beyond
    /// the database itself.
    /// </summary>
    public class TagCommonRepository : BaseRepository, ITagRepository {

        #region EXPOSED METHODS
        /// <summary>
        /// TAGS ARE PRIMITIVE DATA ITEMS,
        /// THESE WILL BE SAVED AS PART
        /// OF THE INITAL SOLUTION EXPORT
        /// IF THERE ARE TAGS THAT COME IN THROUGH
        /// THE MANIFEST THEY WILL BE OVERWRITTEN, NOT
        /// TREATED AS CONFLICTING ITEMS
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="resource"></param>
        /// <param name="isImport"></param>
        /// <param name="rollbackLog"></param>
        /// <returns></returns>
        public TagIdentity SaveTag(Tag tag, ResourceIdentity resource, bool isImport, ref RollbackLog rollbackLog) {
            // Both arguments are checked before the try block, so a null surfaces as the
            // validator's exception rather than as a wrapped database error.
            ArgumentValidator.ValidateForNotNull("tag", tag);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            try {
                const string StoredProcedureName = @"INSERT INTO TAG
                                (UNIQUE_ID, NAME, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID ) 
                                VALUES (@uniqueId, @name, @LastModifiedDate, @LastModifiedResourceId)";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                // Each call generates a fresh GUID for UNIQUE_ID and takes nothing from tag for
                // it; the NAME column is what TAGGED_ITEM rows and DeleteTag refer to.
                accessor.AddInParameter(command, "@uniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(BinaryConverter.GenerateGuid()));
                accessor.AddInParameter(command, "@name", DbType.String, tag.Identity.Name);
                // The timestamp is the server's local time from DateTime.Now, not UTC.
                accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                accessor.AddInParameter(command, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                accessor.ExecuteNonQuery(command);
                // This point is reached only when the insert succeeded, so the rollback log
                // records just the tags this import actually created. A duplicate swallowed in the
                // catch below is never logged, and the log is touched only when importing,
                // rollback is allowed server-wide and a log object was supplied.
                bool isRollbackEnabled = ServerSettings.ServerEntity.AllowSolutionRollback;
                if (isImport && isRollbackEnabled && rollbackLog != null) {
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueTag(tag.Identity);
                }
            } catch (DbException ex) {
                // A duplicate name is a user error for an interactive save. During import it is
                // ignored: the existing row stays as it is and the method still returns normally.
                // Any other database error becomes a system error.
                if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.Transactional)) {
                    if (!isImport) {
                        throw ExceptionHandler.CreateUserException(ErrorCode.UniqueNameError, ex);
                    }
                } else {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, ex);
                }
            }
            // Returns the incoming identity unchanged, whether the row was inserted or already
            // existed.
            return tag.Identity;
        }



        /// <summary>
        /// Get Tags that are globally assigend to task / form
        /// </summary>
        /// <param name="tagFilter"> filter object</param>
        /// <returns> Collection of tags </returns>
        public TagCollection GetTags(TagFilter tagFilter) {
            TagCollection tagCollection = new TagCollection();
            try {
                // Validation sits inside the try, but only DbException is caught, so a null filter
                // still escapes as the validator's exception.
                ArgumentValidator.ValidateForNotNull("tagFilter", tagFilter);
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                string StoredProcedureName = @"SELECT NAME, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID
                                FROM TAG {0} ORDER BY NAME";
                // Example: SearchText "inv" turns the query into SELECT ... FROM TAG WHERE NAME
                // LIKE @SearchText ORDER BY NAME with the value %inv%, which is a contains match.
                // A null or empty text leaves {0} empty, so every tag comes back sorted by name.
                string search = string.Empty;
                if (!string.IsNullOrEmpty(tagFilter.SearchText)) {
                    search = " WHERE NAME LIKE @SearchText ";
                }
                StoredProcedureName = string.Format(CultureInfo.InvariantCulture, StoredProcedureName, search);
                DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                // The parameter is added under the same condition that added the WHERE clause, so
                // the SQL text and the bound parameters always agree.
                if (!string.IsNullOrEmpty(tagFilter.SearchText)) {
                    accessor.AddInParameter(command, "@SearchText", DbType.String, "%" + tagFilter.SearchText + "%");
                }
                using (DatabaseReader reader = accessor.ExecuteReader(command)) {
                    while (reader.Read()) {
                        Tag tag = new Tag();
                        tag.Identity = new TagIdentity();
                        // Columns are read by position, in the same order as the SELECT list:
                        // name, date, then resource id.
                        tag.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        tag.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        tag.LastModifiedResource = new ResourceIdentity();
                        // LAST_MODIFIED_RESOURCE_ID comes back as bytes and is converted to the
                        // string id form that SaveTag converted from when writing it.
                        tag.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        tagCollection.Add(tag);
                    }
                }
            } catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, e);
            }
            return tagCollection;
        }

        /// <summary>
        /// Tag item either disign time item like task / form or intance level 
        /// items like process / form , assign the tag to the item
        /// </summary>
        /// <param name="taggedItem"> Item to tag </param>
        public void TagItem(TaggedItem taggedItem) {
            ArgumentValidator.ValidateForNotNull("taggedItem", taggedItem);
            // Each tag gets its own accessor and insert command; an empty Tags collection writes
            // nothing.
            foreach (TagIdentity tag in taggedItem.Tags) {
                try {
                    const string StoredProcedureName = @"INSERT INTO TAGGED_ITEM
                                (TAG_NAME, ITEM_ID, ITEM_TYPE) 
                                VALUES (@tagName, @itemId, @itemType)";
                    DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                    DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                    accessor.AddInParameter(command, "@tagName", DbType.String, tag.Name);
                    accessor.AddInParameter(command, "@itemId", DbType.Binary, BinaryConverter.ConvertStringToByte(taggedItem.ItemIdentity.Id));
                    // The item type is bound as Int16, the same column type that GetTagsForItem
                    // and BuildTaggeditems filter on.
                    accessor.AddInParameter(command, "@itemType", DbType.Int16, taggedItem.ItemIdentity.ItemType);
                    accessor.ExecuteNonQuery(command);
                } catch (DbException ex) {
                    // A primary key violation means this link already exists, so it is skipped and
                    // the loop moves on to the next tag; tagging the same item twice is therefore
                    // harmless. Any other error stops the loop as a system error.
                    if (!DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Transactional)) {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Remove the Tag association with item.
        /// </summary>
        /// <param name="taggedItem"> Item to remove</param>
        public void UnTagItem(TaggedItem taggedItem) {
            ArgumentValidator.ValidateForNotNull("taggedItem", taggedItem);
            // Matches only the item id and tag name, not the item type, so the link is removed for
            // every type stored under that id.
            foreach (TagIdentity tag in taggedItem.Tags) {
                try {
                    const string StoredProcedureName = @"DELETE FROM TAGGED_ITEM WHERE ITEM_ID = @itemId 
                                    AND TAG_NAME = @tagName";
                    DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                    DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                    accessor.AddInParameter(command, "@tagName", DbType.String, tag.Name);
                    accessor.AddInParameter(command, "@itemId", DbType.Binary, BinaryConverter.ConvertStringToByte(taggedItem.ItemIdentity.Id));
                    accessor.ExecuteNonQuery(command);
                } catch (DbException ex) {
                    // The first failure ends the loop; tags later in the collection are not
                    // attempted.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, ex);
                }
            }
        }

        /// <summary>
        /// THIS METHOD RETRIVES THE TAGS ASSICATION
        /// FOR THE DATAMODEL, PROCESS OR CAPTUREOBJECT TAGS
        /// </summary>
        /// <param name="itemIdentity">THE IDENTITY OF THE TAGGED ITEM</param>
        /// <returns>TAG COLLECTION</returns>
        public TagIdentityCollection GetTagsForItem(TagItemIdentity itemIdentity) {
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);
            // Id is checked as well because it is converted to binary and is the one filter every
            // query here needs.
            ArgumentValidator.ValidateForNotNull("ItemId", itemIdentity.Id);
            TagIdentityCollection tags = new TagIdentityCollection();
            try {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                string StoredProcedureName = @"SELECT TAG_NAME FROM TAGGED_ITEM 
                                WHERE ITEM_ID = @ItemId";
                // TagItemType.All drops the type condition, so names from rows of every type
                // stored under this id are returned as read, with no merging of repeats.
                if (itemIdentity.ItemType != TagItemType.All) {
                    StoredProcedureName += " AND ITEM_TYPE = @ItemType";
                }
                DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                accessor.AddInParameter(command, "@itemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                // Same condition as above, so @itemType is bound only when the SQL text references
                // it.
                if (itemIdentity.ItemType != TagItemType.All) {
                    accessor.AddInParameter(command, "@itemType", DbType.Int16, itemIdentity.ItemType);
                }
                using (DatabaseReader reader = accessor.ExecuteReader(command)) {
                    while (reader.Read()) {
                        TagIdentity tagIdentity = new TagIdentity();
                        tagIdentity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        tags.Add(tagIdentity);
                    }
                }
            } catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, e);
            }
            return tags;
        }

        /// <summary>
        /// DELETES THE ASSOCIATION BETWEEN THE TAG
        /// AND THE ITEM, THIS IS CALLED WHEN A
        /// THE ITEM IS GETTING DELETED , THIS NEED TO
        /// BE CALLED BEFOR THE ITEM IS REMOVED, ALSO
        /// SINCE WE ALREADY HAVE THE ITEM LOCKED FURTHER
        /// CHECK FOR PERMISSION IS NOT NEEDED
        /// </summary>
        /// <param name="itemId">THE ID OF THE ITEM</param>
        public void DeleteItemAssociation(string itemId) {
            ArgumentValidator.ValidateForNotNull("itemId", itemId);
            try {
                // Removes every link for the item, whatever its tag or type. The row count is not
                // checked, so an item with no links is not an error.
                const string StoredProcedureName = @"DELETE FROM TAGGED_ITEM WHERE ITEM_ID = @itemId";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                accessor.AddInParameter(command, "@itemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemId));
                accessor.ExecuteNonQuery(command);
            } catch (DbException ex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, ex);
            }
        }

        /// <summary>
        /// Delete the tag for the global tag item, tags are global but can be
        /// assigned to one or more process, tasks or capture objects or before
        /// the deletion of a process / task all tag references would be deleted
        /// </summary>
        /// <param name="tagIdentity"> ID of the tag </param>
        public void DeleteTag(TagIdentity tagIdentity) {
            ArgumentValidator.ValidateForNotNull("tagIdentity", tagIdentity);
            ArgumentValidator.ValidateForNotNull("Name", tagIdentity.Name);
            try {
                // A tag still linked to any item in TAGGED_ITEM cannot be deleted; its links must
                // be cleared first, for example with UnTagItem or DeleteItemAssociation.
                if (IsTagInUse(tagIdentity)) {
                    //Validation to check if tag is in use
                    throw ExceptionHandler.CreateUserException(ErrorCode.TagInUseDeleteRestricted, new UserException());
                }

                const string StoredProcedureName = @"DELETE FROM TAG WHERE NAME = @Name";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                accessor.AddInParameter(command, "@Name", DbType.String, tagIdentity.Name);
                // Deleting a name that has no row runs without error.
                accessor.ExecuteNonQuery(command);

            } catch (UserException ue) {
                // Any UserException raised inside the try, including the in-use one above, is
                // rewrapped with the TagInUseDeleteRestricted code.
                throw ExceptionHandler.CreateUserException(ErrorCode.TagInUseDeleteRestricted, ue);
            } catch (Microsoft.Data.SqlClient.SqlException ex) {
                // Only SqlClient exceptions are turned into system errors here; other exceptions
                // pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, ex);
            }
        }

        /// <summary>
        /// WHEN A ITEM GET MARKED AS DELETED, THIS WOULD
        /// REMOVE THE ASSOCIATION BETWEEN THE TAGS
        /// AND THE ITEM, THIS WOULD ONLY  DELETE THE
        /// ASSOCITION, ITEM WILL STILL REMAIN
        /// IN THE SYSTEM , BECAUSE WE ARE NOT DELETING
        /// PROCESS OR TASK IT IS NOT NECESSARY TO CHECK FOR
        /// REFERENTIAL INTEGRITY AND DOES NOT
        /// REQUIRE ANY LOCKING
        /// </summary>
        /// <param name="tags">THE LIST OF TAGS FOR THE ITEM</param>
        /// <param name="itemId">THE ID OF THE ITEM</param>
        public void DeleteTagItemAssociations(TagIdentityCollection tags, string itemId) {
            // A null or empty list does nothing, which also keeps the statement from getting an
            // empty IN ( ) clause.
            if (tags != null && tags.Count > 0) {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                StringBuilder tagsSelect = new StringBuilder();
                // Example: three tags give the list @TagName0, @TagName1, @TagName2, so the
                // statement ends in TAG_NAME IN ( @TagName0, @TagName1, @TagName2).
                for (int i = 0; i < tags.Count; i++) {
                    if (tagsSelect.Length > 0)
                        tagsSelect.Append(", ");
                    tagsSelect.Append("@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));
                }
                string StoredProcedureName = "DELETE FROM TAGGED_ITEM WHERE ITEM_ID = @ItemId AND TAG_NAME IN ( " + tagsSelect.ToString() + ")";
                DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                command = accessor.GetSqlStringCommand(StoredProcedureName);
                accessor.AddInParameter(command, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemId));
                for (int i = 0; i < tags.Count; i++) {
                    // Bound with the same index numbering as the placeholder list above; a null
                    // entry in tags binds a null name.
                    accessor.AddInParameter(command, "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture), DbType.String, tags[i] != null ? tags[i].Name : null);
                }
                // There is no try block, so database errors reach the caller unwrapped.
                accessor.ExecuteNonQuery(command);
            }
        }


        #endregion


        #region PRIVATE METHODS

        /// <summary>
        /// TO CHECK IF THE TAG IS ASSOICATED TO ITEM
        /// </summary>
        /// <param name="tagIdentity">THE TAG IDENTITY</param>
        /// <returns>BOOLEAN TO INDICATE IF A TAG IS BEING USED</returns>
        private bool IsTagInUse(TagIdentity tagIdentity) {
            ArgumentValidator.ValidateForNotNull("tagIdentity", tagIdentity);
            ArgumentValidator.ValidateForNotNull("Name", tagIdentity.Name);
            // The result depends only on whether any row exists; one link from any item of any
            // type is enough.
            bool isTagInUse = false;
            string StoredProcedureName = string.Empty;
            try {
                StoredProcedureName = "SELECT ITEM_ID FROM TAGGED_ITEM WHERE TAG_NAME = @tagName";
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
                DatabaseCommand command = accessor.GetSqlStringCommand(StoredProcedureName);
                accessor.AddInParameter(command, "@tagName", DbType.String, tagIdentity.Name);
                using (DatabaseReader reader = accessor.ExecuteReader(command)) {
                    // A single Read answers the question, so no further rows are fetched, and the
                    // using block closes the reader on return.
                    if (reader.Read()) {
                        isTagInUse = true;
                    }
                    return isTagInUse;
                }
            } catch (Microsoft.Data.SqlClient.SqlException ex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, ex);
            }
        }

        /// <summary>
        /// Get the Process, Tasks, Capture Object which are tagged with every Tag
        /// in Filter provided
        /// </summary>
        /// <param name="filter"> An object filter that contains the Tags </param>
        /// <returns> Items tagged with all tags in the filter </returns>
        public TaggedItemCollection GetTaggedItems(TaggedItemFilter filter) {
            ArgumentValidator.ValidateForNotNull("filter", filter);
            TaggedItemCollection taggedItems = new TaggedItemCollection();
            // An empty filter returns an empty collection without querying; with no tags, the
            // builders below would produce empty SQL text.
            if (filter.TagIdentities.Count == 0) {
                return taggedItems;
            }
            try {
                // For Process
                string StoredProcedureName1 = @"SELECT BP.PROCESS_ID, BP.PROCESS_NAME FROM BUSINESS_PROCESS BP JOIN TAGGED_ITEM TG ON
                                BP.PROCESS_ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  BP.VERSION = (SELECT MAX(VERSION) FROM
                                BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID) AND TG.TAG_NAME = ";

                //For Form
                string StoredProcedureName2 = @"SELECT FR.ID, FR.NAME FROM FORM FR JOIN TAGGED_ITEM TG ON
                                FR.ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  FR.VERSION = (SELECT MAX(VERSION) FROM
                                FORM WHERE ID = FR.ID) AND 
                                TG.TAG_NAME  = ";

                // For Task
                string StoredProcedureName3 = @"SELECT BR.UNIQUE_ID, BR.NAME FROM BUSINESS_RULE BR JOIN TAGGED_ITEM TG ON
                                BR.PROCESS_ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  BR.VERSION = (SELECT MAX(VERSION) FROM
                                BUSINESS_RULE WHERE PROCESS_ID = BR.PROCESS_ID) AND
                                TG.TAG_NAME  = ";

                //For SKIN
                string StoredProcedureName4 = @"SELECT SK.SKIN_ID, SK.NAME FROM PROCESS_SKIN SK JOIN TAGGED_ITEM TG ON
                                SK.SKIN_ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  SK.VERSION = (SELECT MAX(VERSION) FROM
                                PROCESS_SKIN WHERE SKIN_ID = SK.SKIN_ID) AND
                                TG.TAG_NAME = ";

                //For forms OLD
                string StoredProcedureName5 = @"SELECT CG.ID, CG.NAME FROM CAPTURE_OBJECT CG JOIN TAGGED_ITEM TG ON
                                CG.ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  CG.VERSION = (SELECT MAX(VERSION) FROM
                                CAPTURE_OBJECT WHERE ID = CG.ID) AND
                                TG.TAG_NAME = ";

                //For ADVANCED FORM
                string StoredProcedureName6 = @"SELECT CG.ID, CG.NAME FROM CAPTURE_OBJECT CG JOIN TAGGED_ITEM TG ON
                                CG.ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  CG.VERSION = (SELECT MAX(VERSION) FROM
                                CAPTURE_OBJECT WHERE ID = CG.ID) AND
                                TG.TAG_NAME = ";

                //For CLASSIC_FORM
                string StoredProcedureName7 = @"SELECT CG.ID, CG.NAME FROM CAPTURE_OBJECT CG JOIN TAGGED_ITEM TG ON
                                CG.ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  CG.VERSION = (SELECT MAX(VERSION) FROM
                                CAPTURE_OBJECT WHERE ID = CG.ID) AND
                                TG.TAG_NAME = ";

                // FOR FORMTEMPLATE
                string StoredProcedureName8 = @"SELECT FT.ID, FT.NAME FROM FORM_TEMPLATE FT JOIN TAGGED_ITEM TG ON
                                FT.ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  FT.VERSION = (SELECT MAX(VERSION) FROM
                                FORM_TEMPLATE WHERE ID = FT.ID) AND
                                TG.TAG_NAME = ";

                //For LOGICSTUDIO PROCESS
                string StoredProcedureName9 = @"SELECT BP.PROCESS_ID, BP.PROCESS_NAME FROM BUSINESS_PROCESS BP JOIN TAGGED_ITEM TG ON
                                BP.PROCESS_ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  BP.VERSION = (SELECT MAX(VERSION) FROM
                                BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID) AND
                                TG.TAG_NAME  = ";

                //For DATAMODEL
                string StoredProcedureName10 = @"SELECT DM.UNIQUE_ID, DM.NAME FROM DATA_MODEL DM JOIN TAGGED_ITEM TG ON
                                DM.UNIQUE_ID = TG.ITEM_ID WHERE TG.ITEM_TYPE = @TagItemType AND  DM.VERSION = (SELECT MAX(VERSION) FROM
                                DATA_MODEL WHERE UNIQUE_ID = DM.UNIQUE_ID) AND
                                TG.TAG_NAME = ";

                // Each template above keeps only the highest VERSION row of its item and ends in
                // TG.TAG_NAME =, so appending a tag parameter name completes a SELECT of
                // latest-version items carrying that tag.
                StringBuilder proc1 = new StringBuilder();
                StringBuilder proc2 = new StringBuilder();
                StringBuilder proc3 = new StringBuilder();
                StringBuilder proc4 = new StringBuilder();
                StringBuilder proc5 = new StringBuilder();
                StringBuilder proc6 = new StringBuilder();
                StringBuilder proc7 = new StringBuilder();
                StringBuilder proc8 = new StringBuilder();
                StringBuilder proc9 = new StringBuilder();
                StringBuilder proc10 = new StringBuilder();

                // Chaining one SELECT per tag with INTERSECT keeps only items that carry every
                // tag. Example with tags A and B: proc1 becomes query1 + @TagName0 INTERSECT
                // query1 + @TagName1, which returns processes tagged with both. @TagItemType
                // appears in every segment but is bound once per command.
                for (int i = 0; i < filter.TagIdentities.Count; i++) {
                    if (proc1.Length > 0)
                        proc1.Append(" INTERSECT ");
                    proc1.Append(StoredProcedureName1 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc2.Length > 0)
                        proc2.Append(" INTERSECT ");
                    proc2.Append(StoredProcedureName2 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc3.Length > 0)
                        proc3.Append(" INTERSECT ");
                    proc3.Append(StoredProcedureName3 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc4.Length > 0)
                        proc4.Append(" INTERSECT ");
                    proc4.Append(StoredProcedureName4 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc5.Length > 0)
                        proc5.Append(" INTERSECT ");
                    proc5.Append(StoredProcedureName5 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc6.Length > 0)
                        proc6.Append(" INTERSECT ");
                    proc6.Append(StoredProcedureName6 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc7.Length > 0)
                        proc7.Append(" INTERSECT ");
                    proc7.Append(StoredProcedureName7 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc8.Length > 0)
                        proc8.Append(" INTERSECT ");
                    proc8.Append(StoredProcedureName8 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc9.Length > 0)
                        proc9.Append(" INTERSECT ");
                    proc9.Append(StoredProcedureName9 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                    if (proc10.Length > 0)
                        proc10.Append(" INTERSECT ");
                    proc10.Append(StoredProcedureName10 + "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture));

                }
                StoredProcedureName1 = proc1.ToString();
                StoredProcedureName2 = proc2.ToString();
                StoredProcedureName3 = proc3.ToString();
                StoredProcedureName4 = proc4.ToString();
                StoredProcedureName5 = proc5.ToString();
                StoredProcedureName6 = proc6.ToString();
                StoredProcedureName7 = proc7.ToString();
                StoredProcedureName8 = proc8.ToString();
                StoredProcedureName9 = proc9.ToString();
                StoredProcedureName10 = proc10.ToString();

                // Ten query texts serve thirteen item types. Query 3 runs for Task, Decision, Web
                // and Process_Dialog, each with its own @TagItemType value, and queries 5 to 7
                // share the same text with different types bound. Results accumulate in one
                // collection, and BuildTaggeditems drops ids already present, so the order of
                // these calls decides which type an id is reported under.
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName1, TagItemType.Process);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName2, TagItemType.Form);
                // Query 3 returns BUSINESS_RULE.UNIQUE_ID but matches tags on
                // BUSINESS_RULE.PROCESS_ID, so the ids reported for these types are rule ids whose
                // PROCESS_ID value carries the tags.
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName3, TagItemType.Task);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName3, TagItemType.Decision);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName3, TagItemType.Web);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName3, TagItemType.Process_Dialog);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName4, TagItemType.Process_Skin);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName5, TagItemType.Classic_Form);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName6, TagItemType.Form_Entry);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName7, TagItemType.Druplet);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName8, TagItemType.FormTemplate);
                // Logic_Studio_Process reads BUSINESS_PROCESS just like the Process call; a
                // PROCESS_ID already added as Process is skipped here.
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName9, TagItemType.Logic_Studio_Process);
                BuildTaggeditems(filter.TagIdentities, taggedItems, StoredProcedureName10, TagItemType.DataModel);

            } catch (DbException e) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreProcedureError, e);
            }
            return taggedItems;
        }

        /// <summary>
        /// Runs one prebuilt INTERSECT query for a single item type and appends its rows to
        /// taggedItems. Parameters are numbered in the enumeration order of tags, which must match
        /// the numbering GetTaggedItems used when it built the SQL, so both walk the same
        /// collection. A DbException raised here is not caught locally and reaches the catch in
        /// GetTaggedItems.
        /// </summary>
        private void BuildTaggeditems(TagIdentityCollection tags, TaggedItemCollection taggedItems, string sql, TagItemType itemType) {
            DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Transactional);
            DatabaseCommand command = accessor.GetSqlStringCommand(sql);
            // The (short) cast matches DbType.Int16 and the ITEM_TYPE values written by TagItem.
            accessor.AddInParameter(command, "@TagItemType", DbType.Int16, (short)itemType);
            int i = 0;
            foreach (TagIdentity tag in tags) {
                accessor.AddInParameter(command, "@TagName" + Convert.ToString(i, CultureInfo.InvariantCulture), DbType.String, tag.Name);
                i++;
            }
            using (DatabaseReader reader = accessor.ExecuteReader(command)) {
                while (reader.Read()) {
                    TaggedItem taggedItem = new TaggedItem();
                    taggedItem.ItemIdentity = new TagItemIdentity();
                    // Every query passed in selects the binary id first and the name second, so
                    // this same positional read works for all item types.
                    taggedItem.ItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    taggedItem.ItemIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    taggedItem.ItemIdentity.ItemType = itemType;
                    // Duplicates are detected by id alone, across all item types collected so far,
                    // with a linear scan for each row; the first item added for an id wins.
                    if (!taggedItems.Any(item => item.ItemIdentity.Id == taggedItem.ItemIdentity.Id)) {
                        taggedItems.Add(taggedItem);
                    }
                }
            }
        }

        #endregion
    }
}
