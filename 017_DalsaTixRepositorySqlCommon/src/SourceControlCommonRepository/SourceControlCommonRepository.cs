/*
 * Tracks source control state for items in the SOURCE_CONTROL_ITEM table. It adds, deletes and
 * updates rows keyed by item and working folder, reads who has an item checked out, and raises
 * user exceptions when an item's check-out state forbids an action. Methods create a
 * DatabaseAccessor per call on MainDBConnectionString and bind string identities after converting
 * them to binary with BinaryConverter. SearchItems fans out to ten private per-type searches that
 * append checked-out items to one shared result collection; three of them read the capture
 * configuration repository and combine it with GetItemsSourceControlStatus. The class itself
 * declares no fields.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Data;
using System.Linq;
using System.Globalization;
using SourceControlInfo = DalsaTix.Core.Model.SourceControl.SourceControlItemSummary;

namespace DalsaTix.Repository.SqlCommon.SourceControlCommonRepository
{
    /// <summary>
    /// The main source control repository methods which is common across all database server
    /// </summary>
    public class SourceControlCommonRepository : BaseRepository, ISourceControlRepository
    {
        #region ISourceControlRepository Members
        /// <summary>
        /// Method to add items to SourceControl. The row is added only if the same item does not exist in the database.
        /// </summary>
        /// <param name="sourceControlItemSummaryCollection">The collection of objects which has to be added to source control.</param>
        /// <param name="workingFolder">The source control working folder</param>
        public void AddItemsToSourceControl(SourceControlItemSummaryCollection sourceControlItemSummaryCollection, string workingFolder)
        {
            // Adds each summary in turn through AddItemToSourceControl, all under the same working
            // folder; a null collection is rejected before any database work, while a null working
            // folder is passed through unchanged.
            ArgumentValidator.ValidateForNotNull("sourceControlItemSummaryCollection", sourceControlItemSummaryCollection);

            try
            {
                // Each item is inserted by its own call and its own command, so within this method
                // nothing groups the inserts: items processed before a failing one stay inserted.
                // Items already present are skipped, because AddItemToSourceControl ignores
                // primary key violations.
                foreach (SourceControlInfo sourceControlItemSummary in sourceControlItemSummaryCollection)
                {
                    AddItemToSourceControl(sourceControlItemSummary, workingFolder);
                }
            }
            catch (DbException dbe)
            {
                // Errors that escape are converted with ProcessExceptionAsFault, the same path as
                // AddGitFolderNameToPackage, whereas the query and update methods further down use
                // CreateSystemException with ErrorCode.Database.
                throw ExceptionHandler.ProcessExceptionAsFault(dbe);
            }
        }

        /// <summary>
        /// Method to add GitFolderName to package
        /// </summary>
        /// <param name="spapackageIdentity">The spa package identity.</param>
        public void AddGitFolderNameToPackage(SpaPackageIdentity spaPackageIdentity)
        {
            // Writes the package name into the GitFolderName element of the package's XML
            // PACKAGE_DATA column, creating the element under /SpaPackageData when it does not
            // exist yet; the row is chosen by package id and version.
            ArgumentValidator.ValidateForNotNull("spapackageIdentity", spaPackageIdentity);

            try
            {
                // The whole check-and-update runs as one SQL batch, so the XML is read into a
                // local variable and tested on the server instead of being loaded into the
                // application.
                string sqlStmt = "DECLARE @packagedata XML ";

                // When no package row matches the id and version, @packagedata stays NULL, the
                // exist() test below is not true, and the ELSE update runs but matches no rows, so
                // nothing changes and no error is raised.
                sqlStmt += "SELECT @packagedata = PACKAGE_DATA FROM SPA_PACKAGE WHERE PACKAGE_ID = @packageID AND VERSION = @version ";

                sqlStmt += "BEGIN ";

                // exist() returns 0 when the first SpaPackageData element has no GitFolderName
                // child, which selects the branch that creates the element.
                sqlStmt += "IF(SELECT @packagedata.exist('/SpaPackageData[1]/GitFolderName')) = 0 ";
                // Inserts a new GitFolderName element holding the @packageName value as the last
                // child of the first SpaPackageData element; sql:variable pulls the parameter into
                // the XQuery expression instead of concatenating it into the text.
                sqlStmt += "UPDATE SPA_PACKAGE SET PACKAGE_DATA.modify('insert(<GitFolderName>{sql:variable(\"@packageName\")}</GitFolderName>) into (/SpaPackageData[1])') WHERE PACKAGE_ID =  @packageID and               VERSION = @version ";
                sqlStmt += "ELSE ";
                // When the element already exists, only a text node with the package name is
                // inserted into the first GitFolderName element, so no second element is created.
                sqlStmt += "UPDATE SPA_PACKAGE SET PACKAGE_DATA.modify('insert text{sql:variable(\"@packageName\")} into (/SpaPackageData/GitFolderName)[1]') WHERE PACKAGE_ID           = @packageID and VERSION = @version ";

                sqlStmt += "END";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                // The package name is the value written into the XML; it also fills the
                // sql:variable references in both branches.
                databaseAccessor.AddInParameter(selectCmd, "@packageName", DbType.String, spaPackageIdentity.Name);
                // PACKAGE_ID is stored as binary, so the string identity is converted with
                // BinaryConverter before binding; the version is bound as a decimal to match the
                // VERSION comparison.
                databaseAccessor.AddInParameter(selectCmd, "@packageID", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(spaPackageIdentity.Id));
                databaseAccessor.AddInParameter(selectCmd, "@version", DbType.Decimal, spaPackageIdentity.Version);
                // A single non-query runs the whole batch; the returned row count is not examined.
                databaseAccessor.ExecuteNonQuery(selectCmd);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(dbe);
            }
        }

        /// <summary>
        /// Method to add items to SourceControl.
        /// </summary>
        /// <param name="sourceControlItemSummary">The object which has to be added to source control</param>
        /// <param name="workingFolder">The source control working folder</param>
        public void AddItemToSourceControl(SourceControlItemSummary sourceControlItemSummary, string workingFolder)
        {
            // Inserts one SOURCE_CONTROL_ITEM row for the item under the given working folder; a
            // null summary is rejected, and a row that would repeat an existing primary key is
            // silently left as it is.
            ArgumentValidator.ValidateForNotNull("sourceControlItemSummary", sourceControlItemSummary);
            try
            {
                // The row stores the item id and version, who it is checked out to, its type and
                // status as small integers, and the working folder it belongs to.
                String sqlStmt = " INSERT INTO SOURCE_CONTROL_ITEM  \r\n" +
                                    @"                    (ITEM_ID, VERSION, CHECKED_OUT_BY, ITEM_TYPE, STATUS, WORKING_FOLDER)
			    		        VALUES 
                                    (@ITEM_ID, @VERSION, @CHECKED_OUT_BY, @ITEM_TYPE, @STATUS, @WORKING_FOLDER)";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);

                //passing the arguments
                databaseAccessor.AddInParameter(selectCmd, "@ITEM_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemSummary.SourceControlItemIdentity.Id));
                // The identity version is converted to double to match the DbType.Double binding
                // used for VERSION in this table's other statements.
                databaseAccessor.AddInParameter(selectCmd, "@VERSION", DbType.Double, Convert.ToDouble(sourceControlItemSummary.SourceControlItemIdentity.Version));
                // An absent holder or one with an empty id is stored as a database NULL; the
                // check-out queries elsewhere treat a NULL CHECKED_OUT_BY as not checked out.
                if (sourceControlItemSummary.CheckedOutBy == null || string.IsNullOrEmpty(sourceControlItemSummary.CheckedOutBy.Id))
                {
                    databaseAccessor.AddInParameter(selectCmd, "@CHECKED_OUT_BY", DbType.Binary, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(selectCmd, "@CHECKED_OUT_BY", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemSummary.CheckedOutBy.Id));
                }
                // Item type and status are enum values bound as Int16; the read methods cast the
                // stored numbers back to SourceControlItemType and SourceControlItemStatus.
                databaseAccessor.AddInParameter(selectCmd, "@ITEM_TYPE", DbType.Int16, sourceControlItemSummary.ItemType);
                databaseAccessor.AddInParameter(selectCmd, "@STATUS", DbType.Int16, sourceControlItemSummary.Status);
                // The working folder is stored verbatim, so later lookups that compare
                // WORKING_FOLDER with equality must pass exactly the same string.
                databaseAccessor.AddInParameter(selectCmd, "@WORKING_FOLDER", DbType.String, workingFolder);
                databaseAccessor.ExecuteNonQuery(selectCmd);
            }
            catch (DbException dbe)
            {
                //Handles Primary Key error and fails silently
                if (!DatabaseAccessor.IsPrimaryKeyConstraintError(dbe))
                {
                    // Only a primary key violation is swallowed; every other database error is
                    // converted to a fault, which AddItemsToSourceControl lets propagate and so
                    // stops its loop.
                    throw ExceptionHandler.ProcessExceptionAsFault(dbe);
                }
            }
        }

        /// <summary>
        /// Method to delete items from SourceControl and HistoryVersion
        /// </summary>
        /// <param name="itemIdentity">The source control item.</param>
        public void DeleteItemFromSourceControl(SourceControlItemIdentity itemIdentity)
        {
            // Removes the item from source control tracking; only SOURCE_CONTROL_ITEM is touched
            // by this statement.
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);
            try
            {
                // Filters on ITEM_ID alone, so the rows for every working folder and version of
                // the item are deleted together; deleting an item that has no rows affects nothing
                // and raises no error.
                string sqlStmt = @"DELETE FROM SOURCE_CONTROL_ITEM WHERE ITEM_ID = @ItemId";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                databaseAccessor.ExecuteNonQuery(selectCmd);
            }
            catch (DbException dbe)
            {
                // Database failures are wrapped as system exceptions with ErrorCode.Database.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to update source control item status
        /// </summary>
        /// <param name="itemIdentity">The source control item.</param>
        /// <param name="itemStatus">The source control item status.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="workingFolder">The source control working folder</param>
        public void UpdateItemStatusAndLockedBy(SourceControlItemIdentity itemIdentity, SourceControlItemStatus itemStatus, ResourceIdentity resourceIdentity, string workingFolder)
        {
            // Sets the status, holder and version of an item's row in one working folder; the
            // resource identity is required even when the holder is being cleared.
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                // The update is limited to the given item in the given working folder, so the same
                // item's rows in other folders keep their status and holder; a call that matches
                // no row changes nothing and does not fail.
                string sqlStmt = @"UPDATE SOURCE_CONTROL_ITEM SET STATUS = @ItemStatus, CHECKED_OUT_BY = @CheckedOutBy, VERSION = @version WHERE ITEM_ID = @ItemId AND WORKING_FOLDER = @WorkingFolder";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemStatus", DbType.Int16, (short)itemStatus);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                databaseAccessor.AddInParameter(selectCmd, "@WorkingFolder", DbType.String, workingFolder);
                // The version is overwritten too, so the row takes on the version carried by the
                // identity passed in.
                databaseAccessor.AddInParameter(selectCmd, "@version", DbType.Double, itemIdentity.Version);
                // A CheckedOut status records the resource as holder; InSourceControl writes NULL,
                // which is how the read methods recognise a released item.
                if (itemStatus == SourceControlItemStatus.CheckedOut)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@CheckedOutBy", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }
                else if (itemStatus == SourceControlItemStatus.InSourceControl)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@CheckedOutBy", DbType.Binary, DBNull.Value);
                }
                // Only the first matching row count is relevant to the database; the method does
                // not check how many rows were updated.
                databaseAccessor.ExecuteNonQuery(selectCmd);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to get all the business process, business rule, custom application, custom service and form items in source control 
        /// whose source control status needs to be shown in Agility explorer
        /// </summary>
        /// <param name="sourceControlItemType"></param>
        /// <param name="getSharedClassification"></param>
        /// <returns></returns>
        public SourceControlItemSummaryCollection GetItemsSourceControlStatus(SourceControlItemType sourceControlItemType, bool getSharedClassification = false)
        {
            // Returns one summary per item of the requested type, with its id and status, for
            // display of source control state; the query text and its parameters are chosen by the
            // branches below.
            SourceControlItemSummaryCollection sourceControlItemSummaryCollection = new SourceControlItemSummaryCollection();

            try
            {
                // Grouping by ITEM_ID with MAX(STATUS) collapses an item's rows from several
                // working folders into one; for example rows with status 1 and 2 for the same item
                // give a single entry with status 2.
                String sqlStmt = @"SELECT ITEM_ID, MAX(STATUS) FROM SOURCE_CONTROL_ITEM WHERE ITEM_TYPE = @itemType GROUP BY ITEM_ID";

                DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                // This parameter is always added; the replacement queries below refer to their own
                // parameter names instead.
                parameters.Add(new DatabaseParameter("@itemType", DbType.Int16, (short)sourceControlItemType));

                // Extraction projects are reported together with shared capture projects, and
                // ITEM_TYPE is selected and grouped so each entry can later be flagged as shared.
                if (sourceControlItemType == SourceControlItemType.ExtractionProject)
                {
                    sqlStmt = @"SELECT ITEM_ID, MAX(STATUS),ITEM_TYPE FROM SOURCE_CONTROL_ITEM WHERE ITEM_TYPE IN(@itemTypeExtraction, @itemTypeShared) GROUP BY ITEM_ID,ITEM_TYPE";
                    parameters.Add(new DatabaseParameter("@itemTypeExtraction", DbType.Int16, (short)SourceControlItemType.ExtractionProject));
                    parameters.Add(new DatabaseParameter("@itemTypeShared", DbType.Int16, (short)SourceControlItemType.SharedCaptureProject));
                }

                // Classification groups include shared capture projects only when
                // getSharedClassification is true; otherwise the default single-type query is
                // kept.
                if (sourceControlItemType == SourceControlItemType.ClassificationGroup && getSharedClassification)
                {
                    sqlStmt = @"SELECT ITEM_ID, MAX(STATUS),ITEM_TYPE FROM SOURCE_CONTROL_ITEM WHERE ITEM_TYPE IN(@itemTypeExtraction, @itemTypeShared) GROUP BY ITEM_ID,ITEM_TYPE";
                    parameters.Add(new DatabaseParameter("@itemTypeExtraction", DbType.Int16, (short)SourceControlItemType.ClassificationGroup));
                    parameters.Add(new DatabaseParameter("@itemTypeShared", DbType.Int16, (short)SourceControlItemType.SharedCaptureProject));
                }

                // AllExports combines classification groups, extraction projects and shared
                // capture projects but groups by ITEM_ID only, so an id stored under several of
                // these types appears once and no type column is returned.
                if (sourceControlItemType == SourceControlItemType.AllExports)
                {
                    sqlStmt = @"SELECT ITEM_ID, MAX(STATUS) FROM SOURCE_CONTROL_ITEM WHERE ITEM_TYPE IN(@itemTypeClassification, @itemTypeExtraction, @itemTypeShared) GROUP BY ITEM_ID";
                    parameters.Add(new DatabaseParameter("@itemTypeClassification", DbType.Int16, (short)SourceControlItemType.ClassificationGroup));
                    parameters.Add(new DatabaseParameter("@itemTypeExtraction", DbType.Int16, (short)SourceControlItemType.ExtractionProject));
                    parameters.Add(new DatabaseParameter("@itemTypeShared", DbType.Int16, (short)SourceControlItemType.SharedCaptureProject));
                }

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);

                // All parameters collected above are bound in one call, whichever query text was
                // finally chosen.
                databaseAccessor.AddInParameters(selectCmd, parameters);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    // A null reader yields an empty collection rather than an exception.
                    if (dbReader != null)
                    {
                        while (dbReader.Read())
                        {
                            SourceControlInfo sourceControlInfo = new SourceControlInfo();
                            // Ids are read from the binary column and turned back into their
                            // string form so callers can compare them with other identities.
                            sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                            sourceControlInfo.Status = (SourceControlItemStatus)(Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture));
                            // Column 2 exists only in the two queries that select ITEM_TYPE, so it
                            // is read only under exactly the same conditions that chose those
                            // queries; adding the column to another branch requires widening this
                            // test.
                            if (sourceControlItemType == SourceControlItemType.ExtractionProject || (sourceControlItemType == SourceControlItemType.ClassificationGroup && getSharedClassification))
                            {
                                // Because these queries group by item and type, an id present both
                                // as its own type and as a shared capture project yields two
                                // entries, and only the shared one is flagged.
                                if (Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture) == (int)SourceControlItemType.SharedCaptureProject)
                                {
                                    sourceControlInfo.IsSharedCaptureProject = true;
                                }
                            }
                            // Entries are added in reader order; the queries have no ORDER BY, so
                            // callers should not rely on their sequence.
                            sourceControlItemSummaryCollection.Add(sourceControlInfo);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }

            return sourceControlItemSummaryCollection;
        }

        /// <summary>
        /// Method to check if object is in source control or if it is checked out to different resource.
        /// </summary>
        /// <param name="itemSummary">The item summary.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="validateItemWarnings">The validate item warnings.</param>
        /// <returns>
        /// Returns True/False
        /// </returns>
        public bool CheckIfItemInSourceControlOrCheckedOutToDifferentResource(SourceControlInfo itemSummary, ResourceIdentity resourceIdentity, bool validateItemWarnings)
        {
            // Reads every row of the item to decide whether it is checked out by someone else or
            // by nobody; depending on validateItemWarnings it either throws a user warning or
            // returns true for those cases.
            ArgumentValidator.ValidateForNotNull("itemSummary", itemSummary);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            bool inSourceControl = false;
            bool notInSourceControl = false;
            bool checkedOutToDifferentResource = false;
            bool inSourceControlAndCheckedOut = false;
            try
            {
                // No working folder filter is applied, so rows from all working folders of the
                // item take part in the decision.
                string sqlStmt = @"SELECT CHECKED_OUT_BY FROM SOURCE_CONTROL_ITEM WHERE ITEM_ID = @ItemId";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                // The query text refers only to @ItemId, so the other bound parameters play no
                // part in which rows come back.
                databaseAccessor.AddInParameter(selectCmd, "@checkout", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);
                databaseAccessor.AddInParameter(selectCmd, "@inSourceControl", DbType.Int16, (short)SourceControlItemStatus.InSourceControl);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemSummary.SourceControlItemIdentity.Id));
                databaseAccessor.AddInParameter(selectCmd, "@resourceIdentity", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    // Every row is inspected: a row with a holder sets inSourceControl, and a
                    // holder other than the given resource also sets
                    // checkedOutToDifferentResource; a row without a holder sets
                    // notInSourceControl.
                    while (reader.Read())
                    {
                        //if items is in source control
                        if (!reader.IsDBNull(0))
                        {
                            inSourceControl = true;
                            // The stored holder is converted to its string form and compared
                            // ordinally, so the comparison is case-sensitive and must match the
                            // format of resourceIdentity.Id exactly.
                            if (string.Compare(BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)), resourceIdentity.Id, StringComparison.Ordinal) != 0)
                                checkedOutToDifferentResource = true;
                        }
                        //if items is not checked out
                        else
                        {
                            // A single row with no holder is enough to set this flag, but it only
                            // counts further on when no row had a holder.
                            notInSourceControl = true;
                        }
                    }

                    //to show warning dialog
                    if (validateItemWarnings)
                    {

                        //case where item is not in source control but checked out
                        if (notInSourceControl && !inSourceControl)
                        {
                            // Thrown when rows exist but none has a holder; for example two rows
                            // both with NULL CHECKED_OUT_BY give notInSourceControl true and
                            // inSourceControl false.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ExportSourceControlItemCheckoutComplianceWarning, null);
                        }

                        //case where item is checked out to different resource. 
                        //Extraction projects and folder types need not be taken into consideration for this case
                        else if (checkedOutToDifferentResource && itemSummary.ItemType != SourceControlItemType.ExtractionProject && itemSummary.ItemType != SourceControlItemType.FolderType)
                        {
                            // Thrown when some row names another resource, unless the item is an
                            // extraction project or folder type, which fall through without a
                            // warning and return false.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ExportSourceControlItemCheckoutByOtherResourceWarning, null);
                        }
                    }
                    else if ((notInSourceControl && !inSourceControl) || checkedOutToDifferentResource)
                    {
                        // Without warnings the same two situations yield true: no row has a
                        // holder, or some row has a different holder; an item with no rows at all
                        // leaves every flag false.
                        inSourceControlAndCheckedOut = true;
                    }

                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
            // Returns false when the item has no rows, when all holders are the given resource, or
            // when warnings were requested and no warning applied.
            return inSourceControlAndCheckedOut;
        }

        /// <summary>
        /// Method to validate if item is checked out for unlock/delete operations
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        /// <param name="sourceControlItemType"></param>
        /// <param name="isItemDelete"></param>
        public void ValidateIfItemCheckedoutForUnlockOrDelete(SourceControlItemIdentity itemIdentity, SourceControlItemType sourceControlItemType, bool isItemDelete)
        {
            // Throws a user exception naming the item type when the item is checked out in any
            // working folder, and for deletion of an extraction script also when a business
            // process associated with it is checked out; returns normally otherwise.
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);

            bool isItemCheckedOut = false;
            try
            {
                // Any row of the item with CheckedOut status counts, regardless of working folder
                // or holder.
                string sqlStmt = @"SELECT ITEM_ID FROM SOURCE_CONTROL_ITEM WHERE STATUS = @ItemStatus AND ITEM_ID = @ItemId";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemStatus", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    if (reader.Read())
                    {
                        isItemCheckedOut = true;
                    }
                }
                // The associated-process check runs only for deletions of extraction scripts that
                // are not themselves checked out.
                if(!isItemCheckedOut && isItemDelete && sourceControlItemType == SourceControlItemType.ExtractionScript)
                {

                    // Looks for checked-out business processes whose ASSOCIATED_CASE_PROCESS_ID
                    // refers to this item; the same accessor is reused with a fresh command.
                    sqlStmt = @"SELECT ITEM_ID FROM SOURCE_CONTROL_ITEM WHERE STATUS = @ItemStatus AND ITEM_ID IN (SELECT DISTINCT PROCESS_ID FROM BUSINESS_PROCESS WHERE ASSOCIATED_CASE_PROCESS_ID = @ItemId)";

                    selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                    databaseAccessor.AddInParameter(selectCmd, "@ItemStatus", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);
                    databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                    {
                        if (reader.Read())
                        {
                            // A checked-out associated process stops the delete with a
                            // confirmation error before the item's own error mapping is reached.
                            throw ExceptionHandler.CreateUserException(ErrorCode.AutomaticAssociatedValidationScriptCheckoutConfirm, null);
                        }
                    }
                }

                //retrieving the functionality description based on the SourceControlItemType
                ErrorCode functionalityDescription = ErrorCode.BusinessProcessUnlockUnselectedItemError;
                // The business process error code is the starting value, so item types without a
                // case in the switch still report that code when checked out.
                if (isItemCheckedOut)
                {
                    // Maps the item type to its own unlock error code; the chosen code is thrown
                    // right after the switch, so a checked-out item always ends the method with an
                    // exception.
                    switch (sourceControlItemType)
                    {
                        case SourceControlItemType.BusinessProcess:
                            {
                                functionalityDescription = ErrorCode.BusinessProcessUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.ExtractionScript:
                            {
                                functionalityDescription = ErrorCode.ExtractionValidationScriptUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.BusinessRule:
                            {
                                functionalityDescription = ErrorCode.BusinessRuleUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.Form:
                            {
                                functionalityDescription = ErrorCode.FormUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.FormTemplate:
                            {
                                functionalityDescription = ErrorCode.FormTemplateUnlockUnselectedItemError;
                                break;
                            }
                        // Both classification group types share the capture project error code.
                        case SourceControlItemType.ClassificationGroup:
                        case SourceControlItemType.DefaultClassificationGroup:
                            {
                                functionalityDescription = ErrorCode.CaptureProjectUnlockUnselectedItemError;
                                break;
                            }
                        // The three extraction-related types share one error code.
                        case SourceControlItemType.ExtractionProject:
                        case SourceControlItemType.TransformationContainer:
                        case SourceControlItemType.SharedExtractionProject:
                            {
                                functionalityDescription = ErrorCode.ExtractionProjectUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.FolderType:
                            {
                                functionalityDescription = ErrorCode.FolderTypeUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.DataModel:
                            {
                                functionalityDescription = ErrorCode.DataModelUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.CustomService:
                            {
                                functionalityDescription = ErrorCode.CustomServiceUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.FormModule:
                            {
                                functionalityDescription = ErrorCode.FormModuleUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.SecurityDomain:
                            {
                                functionalityDescription = ErrorCode.SecurityDomainUnlockUnselectedItemError;
                                break;
                            }
                        case SourceControlItemType.SpaPackage:
                            {
                                functionalityDescription = ErrorCode.SpaPackageUnlockUnselectedItemError;
                                break;
                            }
                    }
                    //throwing error message
                    throw ExceptionHandler.CreateUserException(functionalityDescription, null);
                }
            }
            catch (DbException dbe)
            {
                // Database failures in either query are wrapped as system exceptions.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to validate if selected item is checked out in other working folder
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="resourceWorkingFolder">The source control working folder</param>
        public void ValidateIfItemCheckedOutInOtherWorkingFolder(SourceControlItem item, string resourceWorkingFolder)
        {
            // Throws a user warning naming the holder, their working folder and the item when the
            // item has a CheckedOut row; the method returns normally only when no such row exists.
            ArgumentValidator.ValidateForNotNull("item", item);

            ResourceIdentity resourceId = null;
            string workingFolder = String.Empty;

            try
            {
                // Rows are matched by item id and CheckedOut status only, so a row in any working
                // folder, including the caller's own, triggers the warning.
                string sqlStmt = @"SELECT CHECKED_OUT_BY, WORKING_FOLDER FROM SOURCE_CONTROL_ITEM WHERE STATUS = @ItemStatus AND ITEM_ID = @ItemId";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemStatus", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(item.Identity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    // Only the first checked-out row is read; its holder and working folder are
                    // the ones reported.
                    if (reader.Read())
                    {
                        resourceId = new ResourceIdentity();
                        resourceId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        workingFolder = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
                // A non-null resourceId is the signal that a checked-out row was found.
                if (resourceId != null)
                {
                    //Getting resource name
                    IResourceRepository resourceRepository = RepositoryFactory.CreateResourceRepository();
                    // The holder's display name is fetched through the resource repository so the
                    // message can show a name rather than an id.
                    resourceId.Name = resourceRepository.GetResourceName(resourceId);
                    // The message arguments are, in order, the holder's name, the folder where it
                    // is checked out and the item's name.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedOutBySomeOtherResourceWarning,
                        null, resourceId.Name, workingFolder, item.Identity.Name);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to check if the item is in source control
        /// </summary>
        /// <param name="itemIdentity">The source control item.</param>
        /// <param name="workingFolder">The source control working folder</param>
        /// <returns>
        /// Returns True/False
        /// </returns>
        public bool ValidateIfItemIsInSourceControl(SourceControlItemIdentity itemIdentity, string workingFolder)
        {
            // Reports whether the item has a row in the given working folder, whatever its status
            // or holder.
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);

            bool isInSourceControl = false;
            try
            {
                // Both id and working folder must match; a row for the same item in another folder
                // does not count.
                string sqlStmt = @"SELECT ITEM_ID FROM SOURCE_CONTROL_ITEM WHERE ITEM_ID = @ItemId AND WORKING_FOLDER = @workingFolder";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                databaseAccessor.AddInParameter(selectCmd, "@workingFolder", DbType.String, workingFolder);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    //if item is in source control
                    if (reader.Read())
                    {
                        // One row is enough; the reader is not advanced further.
                        isInSourceControl = true;
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
            return isInSourceControl;
        }

        /// <summary>
        /// Method to Get all the items which are checked-in to source control
        /// </summary>
        /// <param name="workingFolder">The source control working folder</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        public SourceControlItemSummaryCollection GetAllItemsInWorkingFolder(string workingFolder, ResourceIdentity resourceIdentity)
        {
            // Lists every item tracked in the given working folder with its type and holder,
            // leaving out SPA packages.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            SourceControlItemSummaryCollection sourceControlItemSummaryCollection = new SourceControlItemSummaryCollection();
            try
            {
                // Status and version are not selected, so the returned summaries carry only id,
                // type and holder.
                String sqlStmt = @"SELECT ITEM_ID, ITEM_TYPE, CHECKED_OUT_BY FROM SOURCE_CONTROL_ITEM WHERE WORKING_FOLDER = @workingFolder";

                DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                parameters.Add(new DatabaseParameter("@workingFolder", DbType.String, workingFolder));

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);

                databaseAccessor.AddInParameters(selectCmd, parameters);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    while (dbReader.Read())
                    {
                        SourceControlInfo sourceControlInfo = new SourceControlInfo();
                        sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        sourceControlInfo.ItemType = (SourceControlItemType)(Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture));
                        // A NULL holder leaves CheckedOutBy unset, so callers must test it for
                        // null.
                        if (!dbReader.IsDBNull(2))
                        {
                            sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                            sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                        }

                        // SPA package rows are read like the others but filtered out here, after
                        // the read, rather than in the SQL.
                        if (sourceControlInfo.ItemType != SourceControlItemType.SpaPackage)
                        {
                            sourceControlItemSummaryCollection.Add(sourceControlInfo);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }

            return sourceControlItemSummaryCollection;
        }

        /// <summary>
        /// Method to get the classification groups status details
        /// </summary>
        /// <param name="workingFolder">The source control working folder</param>
        /// <param name="classificationGroups">The list of classification group</param>
        /// <returns>SourceControlItemSummaryCollection</returns>
        public SourceControlItemSummaryCollection GetClassificationGroupsStatusDetails(string workingFolder, ClassificationGroupIdentityCollection classificationGroups)
        {
            // For each classification group returns a status summary, preferring its row in the
            // given working folder and otherwise falling back to a row from some other folder;
            // groups with no row anywhere are left out, so the result can be shorter than the
            // input.
            SourceControlItemSummaryCollection sourceControlItemSummaryCollection = new SourceControlItemSummaryCollection();
            ArgumentValidator.ValidateForNotNull("classificationGroups", classificationGroups);

            try
            {
                foreach (ClassificationGroupIdentity classificationIdentity in classificationGroups)
                {
                    // isUpdated records whether the given-folder query found a row and so decides
                    // whether the fallback query runs for this group.
                    bool isUpdated = false;
                    string query = @"SELECT STATUS , CHECKED_OUT_BY FROM SOURCE_CONTROL_ITEM WHERE ITEM_ID = @ItemId AND WORKING_FOLDER = @workingFolder";

                    DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                    parameters.Add(new DatabaseParameter("@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(classificationIdentity.Id)));
                    parameters.Add(new DatabaseParameter("@workingFolder", DbType.String, workingFolder));

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                    databaseAccessor.AddInParameters(databaseCommand, parameters);
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        // Only the first row is taken for the given folder.
                        if (reader.Read())
                        {
                            isUpdated = true;
                            SourceControlInfo sourceControlInfo = new SourceControlInfo();
                            sourceControlInfo.SourceControlItemIdentity.Id = classificationIdentity.Id;
                            sourceControlInfo.SourceControlItemIdentity.Name = classificationIdentity.Name;
                            sourceControlInfo.Status = (SourceControlItemStatus)(Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                            // The name comes from the input identity rather than the database, and
                            // the folder is the one the caller asked for.
                            sourceControlInfo.WorkingFolder = workingFolder;
                            if (!reader.IsDBNull(1))
                            {
                                sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                                sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                            }
                            sourceControlItemSummaryCollection.Add(sourceControlInfo);
                        }
                    }

                    // Reached when the group has no row in the requested working folder.
                    if (!isUpdated)
                    {
                        // Groups the group's rows in every other folder by folder with the highest
                        // status per folder; for example rows in folders F1 and F2 give two result
                        // rows.
                        query = @"SELECT MAX(STATUS), WORKING_FOLDER FROM SOURCE_CONTROL_ITEM WHERE ITEM_ID = @ItemId AND WORKING_FOLDER != @workingFolder GROUP BY WORKING_FOLDER";
                        databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                        // The same parameter collection, holding @ItemId and @workingFolder, is
                        // bound again to the second command.
                        databaseAccessor.AddInParameters(databaseCommand, parameters);
                        using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                        {
                            // Only the first folder row is used, and with no ORDER BY which folder
                            // comes first is left to the database.
                            if (reader.Read())
                            {
                                SourceControlInfo sourceControlInfo = new SourceControlInfo();
                                sourceControlInfo.SourceControlItemIdentity.Id = classificationIdentity.Id;
                                sourceControlInfo.SourceControlItemIdentity.Name = classificationIdentity.Name;
                                sourceControlInfo.Status = (SourceControlItemStatus)(Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture));
                                // The fallback summary records the other folder it came from and
                                // sets no CheckedOutBy, unlike the given-folder case.
                                sourceControlInfo.WorkingFolder = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                                sourceControlItemSummaryCollection.Add(sourceControlInfo);
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbException);
            }
            return sourceControlItemSummaryCollection;
        }

        /// <summary>
        /// Method to validate if associated classification groups with extraction is checked out to_ different resource
        /// </summary>
        /// <param name="classificationGroups">The list of classification group</param>
        /// <param name="loggedOnResourceIdentity">The resource identity </param>
        /// <returns>ClassificationGroupIdentityCollection</returns>
        public ClassificationGroupIdentityCollection ValidateIfAssociatedClassificationGroupsAreLockedToDifferentResource(ClassificationGroupIdentityCollection classificationGroups, ResourceIdentity loggedOnResourceIdentity)
        {
            // Returns the classification groups whose latest CAPTURE_OBJECT version is locked by a
            // resource other than the logged-on one; an empty input gives an empty result.
            ArgumentValidator.ValidateForNotNull("classificationGroups", classificationGroups);
            ArgumentValidator.ValidateForNotNull("loggedOnResourceIdentity", loggedOnResourceIdentity);

            ClassificationGroupIdentityCollection classificationGroupIdentityCollection = new ClassificationGroupIdentityCollection();
            try
            {
                foreach (ClassificationGroupIdentity classificationIdentity in classificationGroups)
                {
                    // The subquery picks the highest VERSION for the id, and LOCKED_BY_USER IS NOT
                    // NULL drops unlocked groups in SQL, so an unlocked group yields no row.
                    string query = @"SELECT ID, LOCKED_BY_USER FROM CAPTURE_OBJECT WHERE VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @ItemId) AND ID = @ItemId AND LOCKED_BY_USER IS NOT NULL";

                    DatabaseParameterCollection parameters = new DatabaseParameterCollection();
                    parameters.Add(new DatabaseParameter("@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(classificationIdentity.Id)));

                    DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                    databaseAccessor.AddInParameters(databaseCommand, parameters);
                    using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        // The lock holder is converted to its string form and compared with the
                        // logged-on id using ordinal string inequality; a group locked by the
                        // logged-on resource is not added.
                        if (reader.Read() && BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1)) != loggedOnResourceIdentity.Id)
                        {
                            classificationGroupIdentityCollection.Add(classificationIdentity);
                        }
                    }

                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbException);
            }
            return classificationGroupIdentityCollection;
        }

        /// <summary>
        /// Method to get CheckedoutId if the item is checked out to the logged on user
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        /// <param name="loggedOnResourceIdentity">The logged on resource identity.</param>
        /// <param name="ignoreResourceCheckedOutValidation"></param>
        /// <returns>The working folder where item is checked out to</returns>
        public string GetItemCheckoutWorkingFolder(SourceControlItemIdentity itemIdentity, ResourceIdentity loggedOnResourceIdentity, bool ignoreResourceCheckedOutValidation)
        {
            // Returns the working folder where the item is checked out, throwing a user exception
            // when it is not checked out at all or, unless ignoreResourceCheckedOutValidation is
            // set, when someone else holds it.
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);
            ArgumentValidator.ValidateForNotNull("loggedOnResourceIdentity", loggedOnResourceIdentity);

            ResourceIdentity resourceId = new ResourceIdentity();
            string workingFolder = string.Empty;

            try
            {
                // Filters on item id and CheckedOut status only; if several folders hold
                // checked-out rows, the first one read decides the result.
                string sqlStmt = @"SELECT CHECKED_OUT_BY, WORKING_FOLDER FROM SOURCE_CONTROL_ITEM WHERE STATUS = @ItemStatus AND ITEM_ID = @ItemId";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemStatus", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                // The query text has no @resourceIdentity placeholder, so the holder check is done
                // in code below.
                databaseAccessor.AddInParameter(selectCmd, "@resourceIdentity", DbType.Binary, BinaryConverter.ConvertStringToByte(loggedOnResourceIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    // Only the first checked-out row is examined.
                    if (reader.Read())
                    {
                        resourceId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        workingFolder = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // With ignoreResourceCheckedOutValidation true, the folder of another
                        // resource's check-out is returned instead of throwing.
                        if (!ignoreResourceCheckedOutValidation && loggedOnResourceIdentity.Id != resourceId.Id)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedOutByDifferentResourceError, null);
                        }
                    }
                    else
                    {
                        // No checked-out row raises the same error code as a different holder, so
                        // callers cannot tell the two cases apart from the code alone.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedOutByDifferentResourceError, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
            return workingFolder;
        }

        /// <summary>
        /// Method to validate if the selected item is checked out in the same working folder
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        /// <param name="loggedOnResourceIdentity">The logged on resource identity.</param>
        /// <param name="sourceControlActionType">Type of the source control action.</param>
        /// <param name="workingFolder">The source control working folder</param>
        public void ValidateFileManagerItem(SourceControlItemIdentity itemIdentity, ResourceIdentity loggedOnResourceIdentity, SourceControlActionType sourceControlActionType, string workingFolder)
        {
            // Checks whether the item's current check-out allows the requested action from the
            // given working folder and throws a user exception naming the conflict; it returns
            // normally when no rule applies.
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);
            ArgumentValidator.ValidateForNotNull("loggedOnResourceIdentity", loggedOnResourceIdentity);

            ResourceIdentity resourceId = new ResourceIdentity();

            try
            {
                // Only the first checked-out row of the item is examined; its holder and folder
                // drive every rule below.
                string sqlStmt = @"SELECT CHECKED_OUT_BY, WORKING_FOLDER FROM SOURCE_CONTROL_ITEM WHERE STATUS = @ItemStatus AND ITEM_ID = @ItemId";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemStatus", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                databaseAccessor.AddInParameter(selectCmd, "@resourceIdentity", DbType.Binary, BinaryConverter.ConvertStringToByte(loggedOnResourceIdentity.Id));

                string itemworkingfolder = string.Empty;

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    if (reader.Read())
                    {
                        resourceId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        itemworkingfolder = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // Another resource holding the item in the caller's own folder is rejected
                        // first, for any action type.
                        if (loggedOnResourceIdentity.Id != resourceId.Id && itemworkingfolder == workingFolder)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedOutByDifferentResourceSameFolderError, null);
                        }

                        // PACK-345, if the action is Get Latest, throw error if item is checked out in another working folder
                        if (sourceControlActionType == SourceControlActionType.GetLatest && !string.IsNullOrEmpty(resourceId.Id)
                          && itemworkingfolder != workingFolder)
                        {
                            // For Get Latest, any holder in a different folder is rejected and
                            // that folder is passed to the message; for example a check-out in
                            // folder F2 while working in F1 throws with F2, even when the holder
                            // is the caller.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedOutOtherResourceWorkspaceGetLatestError, null, itemworkingfolder);
                        }

                        // For Checkout, a check-out in any other folder is rejected whoever holds
                        // it; a check-out by the caller in the same folder passes all three rules.
                        if (sourceControlActionType == SourceControlActionType.Checkout
                        && itemworkingfolder != workingFolder)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedOutOtherResourceWorkspaceError, null);
                        }
                    }
                    else if (sourceControlActionType == SourceControlActionType.Checkout)
                    {
                        // With no checked-out row, only Checkout fails; other actions pass.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedoutInErrorMessages, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to check if GetLatest can be performed or not and whether item is checked out or not
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>
        /// Returns True/False
        /// </returns>
        public bool ValidateIfGetLatestCanBePerformedAndReturnIsCheckedOut(SourceControlItemIdentity itemIdentity, ResourceIdentity resourceIdentity)
        {
            // Returns true when the item is checked out to the given resource, false when it has
            // no checked-out row, and throws a user exception when someone else holds it.
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            //this flag is to indicate if the item is checkedout or not
            bool isCheckedOut = false;
            try
            {
                // Matches the item's CheckedOut rows in any working folder; only the first is
                // read.
                string sqlStmt = @"SELECT CHECKED_OUT_BY FROM SOURCE_CONTROL_ITEM WHERE ITEM_ID = @ItemId AND STATUS = @ItemStatus";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary, BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                databaseAccessor.AddInParameter(selectCmd, "@ItemStatus", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    if (reader.Read())
                    {
                        // The stored holder is turned into its string form and compared with the
                        // resource id using string equality.
                        if (BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)) == resourceIdentity.Id)
                        {
                            isCheckedOut = true;
                        }
                        else
                        {
                            // The same error code as a different holder in the same folder is
                            // used, although no folder is compared here.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ItemCheckedOutByDifferentResourceSameFolderError, innerException: null);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
            // A false result means Get Latest may go ahead with nothing checked out.
            return isCheckedOut;
        }

        /// <summary>
        /// Method to search checked-in items based on the filter criteria
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <returns></returns>
        public SourceControlItemSummaryCollection SearchItems(ResourceIdentity resourceIdentity, SourceControlItemFilter sourceControlItemFilter)
        {
            // Runs the per-type searches that the filter's item type selects and gathers their
            // checked-out items into one collection; the filter must not be null, which the
            // private searches rely on.
            ArgumentValidator.ValidateForNotNull("sourceControlItemFilter", sourceControlItemFilter);

            SourceControlItemSummaryCollection searchItemResults = new SourceControlItemSummaryCollection();

            try
            {
                SourceControlItemType itemtype = sourceControlItemFilter.ItemType;
                // An item type cast to -1 selects every search; any other value runs only the
                // search for that type, and a type with no search here returns an empty
                // collection.
                if ((int)itemtype == -1 || itemtype == SourceControlItemType.BusinessProcess)
                {
                    // Each search appends to the same collection, so with all types selected
                    // results are grouped by type in the order of these calls.
                    SearchProcesses(sourceControlItemFilter, searchItemResults);
                }

                if ((int)itemtype == -1 || itemtype == SourceControlItemType.BusinessRule)
                {
                    SearchBusinessRules(sourceControlItemFilter, searchItemResults);
                }
                if ((int)itemtype == -1 || itemtype == SourceControlItemType.CustomService)
                {
                    SearchCustomServices(sourceControlItemFilter, searchItemResults);
                }
                if ((int)itemtype == -1 || itemtype == SourceControlItemType.Form)
                {
                    SearchForms(sourceControlItemFilter, searchItemResults);
                }
                if ((int)itemtype == -1 || itemtype == SourceControlItemType.ExtractionProject)
                {
                    // Extraction projects are searched through the capture configuration
                    // repository rather than by SQL in this class.
                    SearchDocumentGroups(sourceControlItemFilter, searchItemResults);
                }

                if ((int)itemtype == -1 || itemtype == SourceControlItemType.FolderType)
                {
                    SearchFolderTypes(sourceControlItemFilter, searchItemResults);
                }
                if ((int)itemtype == -1 || itemtype == SourceControlItemType.ClassificationGroup)
                {
                    // Folder types and classification groups likewise come from the capture
                    // configuration repository.
                    SearchClassificationGroups(sourceControlItemFilter, searchItemResults);
                }

                if ((int)itemtype == -1 || itemtype == SourceControlItemType.FormTemplate)
                {
                    SearchFormTemplates(sourceControlItemFilter, searchItemResults);
                }
                if ((int)itemtype == -1 || itemtype == SourceControlItemType.DataModel)
                {
                    SearchDataModels(sourceControlItemFilter, searchItemResults);
                }
                if ((int)itemtype == -1 || itemtype == SourceControlItemType.SpaPackage)
                {
                    // SPA packages are searched last.
                    SearchPackages(sourceControlItemFilter, searchItemResults);
                }
            }
            catch (DbException dbe)
            {
                // Database failures from any search end the whole search; results already
                // collected are discarded with the exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
            return searchItemResults;
        }

        /// <summary>
        /// Method to get the item checked out to resource details.
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        /// <returns></returns>
        public ResourceIdentity GetItemCheckedOutToResourceDetails(SourceControlItemIdentity itemIdentity)
        {
            // Returns the holder of the item's check-out, or null when the item has no CheckedOut
            // row.
            ArgumentValidator.ValidateForNotNull("itemIdentity", itemIdentity);

            ResourceIdentity resourceId = null;
            try
            {
                // Rows from every working folder qualify; the first one read supplies the holder.
                String sqlStmt = @"SELECT CHECKED_OUT_BY FROM SOURCE_CONTROL_ITEM WHERE ITEM_ID = @ItemId AND STATUS = @ItemStatus";

                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt);
                databaseAccessor.AddInParameter(selectCmd, "@ItemId", DbType.Binary,BinaryConverter.ConvertStringToByte(itemIdentity.Id));
                databaseAccessor.AddInParameter(selectCmd, "@ItemStatus", DbType.Int16, (short)SourceControlItemStatus.CheckedOut);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    if (reader.Read())
                    {
                        resourceId = new ResourceIdentity();
                        // Only the id is filled in; the resource name is left for callers to look
                        // up.
                        resourceId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
            return resourceId;
        }

        /// <summary>
        /// Method to search processes
        /// </summary>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        void SearchProcesses(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends the latest version of each business process that is checked out, matching
            // the filter's name and holder, with its category and holder name.
            try
            {
                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                StringBuilder sqlStmt = new StringBuilder();
                // The LEFT OUTER JOINs bring in the holder's name and the source control row,
                // CATEGORY is joined through the WHERE clause, and the subquery keeps only each
                // process's highest VERSION.
                sqlStmt.Append(@"SELECT BUSINESS_PROCESS.PROCESS_ID, 
									BUSINESS_PROCESS.VERSION, 
									BUSINESS_PROCESS.PROCESS_NAME,
									BUSINESS_PROCESS.CATEGORY_ID, 
									CATEGORY.NAME,
									BUSINESS_PROCESS.LOCKED_BY,
									AW_RESOURCE.RESOURCE_NAME,
                                    BUSINESS_PROCESS.PROCESS_TYPE FROM BUSINESS_PROCESS  BUSINESS_PROCESS
									LEFT OUTER JOIN AW_RESOURCE ON BUSINESS_PROCESS.LOCKED_BY = AW_RESOURCE.RESOURCE_ID
                                    LEFT OUTER JOIN SOURCE_CONTROL_ITEM ON SOURCE_CONTROL_ITEM.ITEM_ID = BUSINESS_PROCESS.PROCESS_ID,
									CATEGORY   
									WHERE BUSINESS_PROCESS.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND BUSINESS_PROCESS.VERSION IN (SELECT MAX(VERSION) from BUSINESS_PROCESS BUSINESS_PROCESS2 WHERE BUSINESS_PROCESS2.PROCESS_ID=BUSINESS_PROCESS.PROCESS_ID)");

                // The name filter is applied only when a non-empty name is given; the flag records
                // whether its parameter must be bound.
                bool isNameNotNull = false;
                if (sourceControlItemFilter != null && !String.IsNullOrEmpty(sourceControlItemFilter.Name))
                {
                    // The parameter is bound later as %name%, so the name matches anywhere in
                    // PROCESS_NAME; % or _ inside the name also act as LIKE wildcards.
                    sqlStmt.Append(" AND BUSINESS_PROCESS.PROCESS_NAME LIKE @ProcessesSearchText ");
                    isNameNotNull = true;
                }

                bool isResourceIdNotNull = false;
                // A holder with a non-empty id restricts results to processes locked by that
                // resource; otherwise any locked process qualifies.
                if ((sourceControlItemFilter != null) && (sourceControlItemFilter.CheckedOutByResource != null) && (!String.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id)))
                {
                    sqlStmt.Append(" AND BUSINESS_PROCESS.LOCKED_BY = @resourceId");
                    isResourceIdNotNull = true;
                }
                else
                {
                    sqlStmt.Append(" AND BUSINESS_PROCESS.LOCKED_BY IS NOT NULL ");
                }

                // Requiring LOCKED_BY to equal the source control holder and STATUS to be
                // CheckedOut in the WHERE clause drops processes with no source control row, so
                // the outer join behaves like an inner join here.
                sqlStmt.Append(" AND BUSINESS_PROCESS.LOCKED_BY = SOURCE_CONTROL_ITEM.CHECKED_OUT_BY AND " +
                               " BUSINESS_PROCESS.PROCESS_TYPE IN (0, 1, 2) AND SOURCE_CONTROL_ITEM.STATUS = @status");
                // Results are sorted by name, then by version from highest to lowest.
                sqlStmt.Append(" ORDER BY BUSINESS_PROCESS.PROCESS_NAME ASC, BUSINESS_PROCESS.VERSION DESC ");

                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt.ToString());
                // Parameters are bound only for the clauses that were appended, so the flags must
                // stay in step with the SQL text.
                if (isResourceIdNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemFilter.CheckedOutByResource.Id));
                }
                if (isNameNotNull)
                {
                    // Example: a filter name of Invoice is bound as %Invoice%, which matches a
                    // process named Monthly Invoice Run.
                    databaseAccessor.AddInParameter(selectCmd, "@ProcessesSearchText", DbType.String, "%" + sourceControlItemFilter.Name + "%");
                }

                //passing the arguments
                databaseAccessor.AddInParameter(selectCmd, "@status", DbType.Int16, SourceControlItemStatus.CheckedOut);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    while (dbReader.Read())
                    {
                        SourceControlInfo sourceControlInfo = new SourceControlInfo();
                        // Columns are read by position, so the order in the SELECT list above must
                        // not change; column 7 holds PROCESS_TYPE.
                        ProcessType processType = (ProcessType)(Convert.ToInt16(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture));

                        // The item type comes from the process type through Enums, so processes of
                        // different kinds are reported under their own source control type.
                        sourceControlInfo.ItemType = Enums.GetSourceControlItemTypeFromProcessType(processType);
                        sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                        sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        sourceControlInfo.SourceControlItemIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Names from the database are trimmed before being returned.
                        sourceControlInfo.SourceControlItemIdentity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        sourceControlInfo.Category = new CategoryIdentity();
                        sourceControlInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        sourceControlInfo.Category.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        // The holder is set only when LOCKED_BY is present, and its name only when
                        // the joined resource row exists.
                        if (!dbReader.IsDBNull(5))
                        {
                            sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                            sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                            if (!dbReader.IsDBNull(6))
                            {
                                sourceControlInfo.CheckedOutBy.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        searchItemResults.Add(sourceControlInfo);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to search the business rules and add into the search result
        /// </summary>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        void SearchBusinessRules(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends the latest version of each business rule whose source control row is
            // CheckedOut, filtered by name and holder.
            try
            {
                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                StringBuilder sqlStmt = new StringBuilder();
                // Unlike processes, the holder comes from SOURCE_CONTROL_ITEM.CHECKED_OUT_BY and
                // the resource name is joined through it, so no lock column on BUSINESS_RULE is
                // consulted.
                sqlStmt.Append(@"SELECT BUSINESS_RULE.UNIQUE_ID, 
									BUSINESS_RULE.VERSION, 
									BUSINESS_RULE.NAME,
									BUSINESS_RULE.CATEGORY_ID, 
									CATEGORY.NAME,
									SOURCE_CONTROL_ITEM.CHECKED_OUT_BY,
									AW_RESOURCE.RESOURCE_NAME FROM BUSINESS_RULE  BUSINESS_RULE								
                                    LEFT OUTER JOIN  SOURCE_CONTROL_ITEM ON SOURCE_CONTROL_ITEM.ITEM_ID = BUSINESS_RULE.UNIQUE_ID
                                    LEFT OUTER JOIN AW_RESOURCE ON SOURCE_CONTROL_ITEM.CHECKED_OUT_BY = AW_RESOURCE.RESOURCE_ID,
									CATEGORY   
									WHERE BUSINESS_RULE.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND BUSINESS_RULE.version in (select max(version) from BUSINESS_RULE BUSINESS_RULE2 where BUSINESS_RULE2.UNIQUE_ID=BUSINESS_RULE.UNIQUE_ID)");

                bool isNameNotNull = false;
                if (sourceControlItemFilter != null && !String.IsNullOrEmpty(sourceControlItemFilter.Name))
                {
                    // Bound as %name% below, so the match is anywhere in the rule name.
                    sqlStmt.Append(" AND BUSINESS_RULE.NAME LIKE @ProcessesSearchText ");
                    isNameNotNull = true;
                }

                bool isResourceIdNotNull = false;
                if ((sourceControlItemFilter != null) && (sourceControlItemFilter.CheckedOutByResource != null) && (!String.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id)))
                {
                    sqlStmt.Append(" AND SOURCE_CONTROL_ITEM.CHECKED_OUT_BY = @resourceId");
                    isResourceIdNotNull = true;
                }
                else
                {
                    // Without a holder filter, any rule with a holder recorded in source control
                    // qualifies.
                    sqlStmt.Append(" AND SOURCE_CONTROL_ITEM.CHECKED_OUT_BY IS NOT NULL ");
                }
                // The STATUS test in the WHERE clause drops rules that have no source control row.
                sqlStmt.Append(" AND SOURCE_CONTROL_ITEM.STATUS = @status");
                sqlStmt.Append(" ORDER BY BUSINESS_RULE.NAME ASC, BUSINESS_RULE.VERSION DESC ");

                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt.ToString());

                if (isResourceIdNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemFilter.CheckedOutByResource.Id));
                }
                if (isNameNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@ProcessesSearchText", DbType.String, "%" + sourceControlItemFilter.Name + "%");
                }

                //passing the arguments
                databaseAccessor.AddInParameter(selectCmd, "@status", DbType.Int16, SourceControlItemStatus.CheckedOut);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    while (dbReader.Read())
                    {
                        SourceControlInfo sourceControlInfo = new SourceControlInfo();
                        // The item type is fixed to BusinessRule; the column positions match the
                        // SELECT list above.
                        sourceControlInfo.ItemType = SourceControlItemType.BusinessRule;
                        sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                        sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        sourceControlInfo.SourceControlItemIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        sourceControlInfo.SourceControlItemIdentity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        sourceControlInfo.Category = new CategoryIdentity();
                        sourceControlInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        sourceControlInfo.Category.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(5))
                        {
                            sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                            sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                            if (!dbReader.IsDBNull(6))
                            {
                                sourceControlInfo.CheckedOutBy.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        searchItemResults.Add(sourceControlInfo);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to search the custom services and add into the search result
        /// </summary>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        void SearchCustomServices(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends the latest version of each custom service whose source control row is
            // CheckedOut, filtered by name and holder, using the same pattern as the business rule
            // search.
            try
            {
                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                StringBuilder sqlStmt = new StringBuilder();
                // As with business rules, the holder and its name come from the source control row
                // rather than a lock column on ACTIVITY_TYPE_IMPL.
                sqlStmt.Append(@"SELECT ACTIVITY_TYPE_IMPL.UNIQUE_ID, 
									ACTIVITY_TYPE_IMPL.VERSION, 
									ACTIVITY_TYPE_IMPL.NAME,
									ACTIVITY_TYPE_IMPL.CATEGORY_ID, 
									CATEGORY.NAME,
									SOURCE_CONTROL_ITEM.CHECKED_OUT_BY,
									AW_RESOURCE.RESOURCE_NAME FROM ACTIVITY_TYPE_IMPL  ACTIVITY_TYPE_IMPL								
                                    LEFT OUTER JOIN  SOURCE_CONTROL_ITEM ON SOURCE_CONTROL_ITEM.ITEM_ID = ACTIVITY_TYPE_IMPL.UNIQUE_ID
                                    LEFT OUTER JOIN AW_RESOURCE ON SOURCE_CONTROL_ITEM.CHECKED_OUT_BY = AW_RESOURCE.RESOURCE_ID,
									CATEGORY   
									WHERE ACTIVITY_TYPE_IMPL.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND ACTIVITY_TYPE_IMPL.version in (select max(version) from ACTIVITY_TYPE_IMPL ACTIVITY_TYPE_IMPL2 where ACTIVITY_TYPE_IMPL2.UNIQUE_ID=ACTIVITY_TYPE_IMPL.UNIQUE_ID)");

                bool isNameNotNull = false;
                if (sourceControlItemFilter != null && !String.IsNullOrEmpty(sourceControlItemFilter.Name))
                {
                    sqlStmt.Append(" AND ACTIVITY_TYPE_IMPL.NAME LIKE @ProcessesSearchText ");
                    isNameNotNull = true;
                }

                bool isResourceIdNotNull = false;
                if ((sourceControlItemFilter != null) && (sourceControlItemFilter.CheckedOutByResource != null) && (!String.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id)))
                {
                    sqlStmt.Append(" AND SOURCE_CONTROL_ITEM.CHECKED_OUT_BY = @resourceId");
                    isResourceIdNotNull = true;
                }
                else
                {
                    // Without a holder filter, any custom service with a recorded holder
                    // qualifies.
                    sqlStmt.Append(" AND SOURCE_CONTROL_ITEM.CHECKED_OUT_BY IS NOT NULL ");
                }
                sqlStmt.Append(" AND SOURCE_CONTROL_ITEM.STATUS = @status");
                sqlStmt.Append(" ORDER BY ACTIVITY_TYPE_IMPL.NAME ASC, ACTIVITY_TYPE_IMPL.VERSION DESC ");

                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt.ToString());

                if (isResourceIdNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemFilter.CheckedOutByResource.Id));

                }
                if (isNameNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@ProcessesSearchText", DbType.String, "%" + sourceControlItemFilter.Name + "%");
                }

                //passing the arguments
                databaseAccessor.AddInParameter(selectCmd, "@status", DbType.Int16, SourceControlItemStatus.CheckedOut);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    while (dbReader.Read())
                    {
                        SourceControlInfo sourceControlInfo = new SourceControlInfo();
                        // The item type is fixed to CustomService for every row.
                        sourceControlInfo.ItemType = SourceControlItemType.CustomService;
                        sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                        sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        sourceControlInfo.SourceControlItemIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        sourceControlInfo.SourceControlItemIdentity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        sourceControlInfo.Category = new CategoryIdentity();
                        sourceControlInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        sourceControlInfo.Category.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(5))
                        {
                            sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                            sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                            if (!dbReader.IsDBNull(6))
                            {
                                sourceControlInfo.CheckedOutBy.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        searchItemResults.Add(sourceControlInfo);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to search the forms and add into the search result
        /// </summary>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        void SearchForms(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends the latest version of each form that is locked by the same resource that
            // holds its CheckedOut source control row, filtered by name and holder.
            try
            {
                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                StringBuilder sqlStmt = new StringBuilder();
                // The column order here differs from the process and rule searches: id, name,
                // version, lock holder, holder name, category id and category name.
                sqlStmt.Append(@"SELECT FORM.ID,
									FORM.NAME,
                                    FORM.VERSION,		
									FORM.LOCKED_BY,
                                    AW_RESOURCE.RESOURCE_NAME,
                                    FORM.CATEGORY_ID,
                                    CATEGORY.NAME
									FROM FORM FORM
                                    LEFT OUTER JOIN AW_RESOURCE ON FORM.LOCKED_BY = AW_RESOURCE.RESOURCE_ID
                                    LEFT OUTER JOIN  SOURCE_CONTROL_ITEM ON SOURCE_CONTROL_ITEM.ITEM_ID = FORM.ID ,
                                    CATEGORY 
                                    WHERE FORM.CATEGORY_ID = CATEGORY.CATEGORY_ID 
                                    AND FORM.version in (select max(version) from FORM FORM2 where FORM2.ID=FORM.ID)");

                bool isNameNotNull = false;
                if (sourceControlItemFilter != null && !String.IsNullOrEmpty(sourceControlItemFilter.Name))
                {
                    sqlStmt.Append(" AND FORM.NAME LIKE @FormsSearchText ");
                    isNameNotNull = true;
                }

                bool isResourceIdNotNull = false;
                if ((sourceControlItemFilter != null) && (sourceControlItemFilter.CheckedOutByResource != null) && (!String.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id)))
                {
                    isResourceIdNotNull = true;
                    sqlStmt.Append(" AND FORM.LOCKED_BY = @resourceId");
                }
                else
                {
                    sqlStmt.Append(" AND FORM.LOCKED_BY IS NOT NULL");
                }

                // FORM.LOCKED_BY must equal the source control holder, so a form locked by one
                // resource but checked out to another is not returned.
                sqlStmt.Append(" AND FORM.LOCKED_BY = SOURCE_CONTROL_ITEM.CHECKED_OUT_BY AND " +
                                " SOURCE_CONTROL_ITEM.STATUS = @status");
                sqlStmt.Append(" ORDER BY FORM.NAME ASC, FORM.VERSION DESC ");

                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt.ToString());

                if (isResourceIdNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemFilter.CheckedOutByResource.Id));
                }
                if (isNameNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@FormsSearchText", DbType.String, "%" + sourceControlItemFilter.Name + "%");
                }

                //passing the arguments
                databaseAccessor.AddInParameter(selectCmd, "@status", DbType.Int16, SourceControlItemStatus.CheckedOut);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {

                    while (dbReader.Read())
                    {
                        SourceControlInfo sourceControlInfo = new SourceControlInfo();
                        sourceControlInfo.ItemType = SourceControlItemType.Form;
                        sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                        // Positions follow this query's own order, with the name at 1 and the
                        // version at 2.
                        sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        sourceControlInfo.SourceControlItemIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        sourceControlInfo.SourceControlItemIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        if (!dbReader.IsDBNull(3))
                        {
                            sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                            sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                            if (!dbReader.IsDBNull(4))
                            {
                                sourceControlInfo.CheckedOutBy.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        // The category is optional here and only filled when CATEGORY_ID is not
                        // NULL.
                        if (!dbReader.IsDBNull(5))
                        {
                            sourceControlInfo.Category = new CategoryIdentity();
                            sourceControlInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                            if (!dbReader.IsDBNull(6))
                            {
                                sourceControlInfo.Category.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        searchItemResults.Add(sourceControlInfo);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to search the form templates and add into the search result
        /// </summary>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        void SearchFormTemplates(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends the latest version of each form template that is locked by the holder of its
            // CheckedOut source control row, filtered by name and holder.
            try
            {
                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                StringBuilder sqlStmt = new StringBuilder();
                // The version subquery uses = rather than IN, which works because MAX returns a
                // single value per id.
                sqlStmt.Append(@"SELECT FORM_TEMPLATE.ID, FORM_TEMPLATE.NAME, FORM_TEMPLATE.VERSION AS VERSION, FORM_TEMPLATE.CATEGORY_ID, FORM_TEMPLATE.LOCKED_BY, RES.RESOURCE_NAME,  
                                CATEGORY.NAME
                                FROM FORM_TEMPLATE FORM_TEMPLATE
                                LEFT JOIN AW_RESOURCE RES ON FORM_TEMPLATE.LOCKED_BY = RES.RESOURCE_ID
                                LEFT OUTER JOIN  SOURCE_CONTROL_ITEM ON SOURCE_CONTROL_ITEM.ITEM_ID = FORM_TEMPLATE.ID ,
                                CATEGORY
                                WHERE FORM_TEMPLATE.CATEGORY_ID = CATEGORY.CATEGORY_ID AND FORM_TEMPLATE.VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE FORM_TEMPLATE2 WHERE FORM_TEMPLATE2.ID = FORM_TEMPLATE.ID)");

                bool isNameNotNull = false;
                if (sourceControlItemFilter != null && !String.IsNullOrEmpty(sourceControlItemFilter.Name))
                {
                    sqlStmt.Append(" AND FORM_TEMPLATE.NAME LIKE @FormTemplatesSearchText ");
                    isNameNotNull = true;
                }

                bool isResourceIdNotNull = false;
                if ((sourceControlItemFilter != null) && (sourceControlItemFilter.CheckedOutByResource != null) && (!String.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id)))
                {
                    isResourceIdNotNull = true;
                    sqlStmt.Append(" AND FORM_TEMPLATE.LOCKED_BY =  @resourceId");
                }
                else
                {
                    sqlStmt.Append(" AND FORM_TEMPLATE.LOCKED_BY IS NOT NULL ");
                }
                sqlStmt.Append(" AND FORM_TEMPLATE.LOCKED_BY = SOURCE_CONTROL_ITEM.CHECKED_OUT_BY AND " +
                               " SOURCE_CONTROL_ITEM.STATUS = @status");
                sqlStmt.Append(" ORDER BY FORM_TEMPLATE.NAME ASC, FORM_TEMPLATE.VERSION DESC ");

                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt.ToString());

                if (isResourceIdNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemFilter.CheckedOutByResource.Id));
                }
                if (isNameNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@FormTemplatesSearchText", DbType.String, "%" + sourceControlItemFilter.Name + "%");
                }

                //passing the arguments
                databaseAccessor.AddInParameter(selectCmd, "@status", DbType.Int16, SourceControlItemStatus.CheckedOut);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {

                    while (dbReader.Read())
                    {
                        SourceControlInfo sourceControlInfo = new SourceControlInfo();
                        sourceControlInfo.ItemType = SourceControlItemType.FormTemplate;
                        sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                        sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        sourceControlInfo.SourceControlItemIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        sourceControlInfo.SourceControlItemIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // CheckedOutBy is always created here, even when the lock columns are
                        // NULL, unlike the other searches which leave it null.
                        sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                        if (!dbReader.IsDBNull(4))
                        {
                            sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                        }
                        if (!dbReader.IsDBNull(5))
                        {
                            // The holder name is not trimmed in this search.
                            sourceControlInfo.CheckedOutBy.Name = Convert.ToString(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                        if (!dbReader.IsDBNull(3))
                        {
                            sourceControlInfo.Category = new CategoryIdentity();
                            sourceControlInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                            if (!dbReader.IsDBNull(6))
                            {
                                sourceControlInfo.Category.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        searchItemResults.Add(sourceControlInfo);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// PACK-676: Method to search the packages and add into the search result
        /// </summary>
        /// <param name="sourceControlItemFilter">source control filter</param>
        /// <param name="searchItemResults">Result Set</param>
        void SearchPackages(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends the latest version of each SPA package that is locked by the holder of its
            // CheckedOut source control row, filtered by name and holder.
            try
            {
                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                StringBuilder sqlStmt = new StringBuilder();
                // LAST_MODIFIED_DATE is selected as column 7 but is not read below.
                sqlStmt.Append(@"SELECT SPA_PACKAGE.PACKAGE_ID, 
									SPA_PACKAGE.NAME,
                                    SPA_PACKAGE.VERSION, 
									SPA_PACKAGE.CATEGORY_ID, 
									CATEGORY.NAME,
									SPA_PACKAGE.LOCKED_BY,
									AW_RESOURCE.RESOURCE_NAME,
                                    SPA_PACKAGE.LAST_MODIFIED_DATE FROM SPA_PACKAGE  SPA_PACKAGE
                                    LEFT OUTER JOIN  SOURCE_CONTROL_ITEM ON SOURCE_CONTROL_ITEM.ITEM_ID = SPA_PACKAGE.PACKAGE_ID
									LEFT OUTER JOIN AW_RESOURCE ON 
									SPA_PACKAGE.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
									CATEGORY   
									WHERE SPA_PACKAGE.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND SPA_PACKAGE.version in (select max(version) from SPA_PACKAGE SPA_PACKAGE2 where SPA_PACKAGE2.PACKAGE_ID=SPA_PACKAGE.PACKAGE_ID)");

                bool isNameNotNull = false;
                if (sourceControlItemFilter != null && !String.IsNullOrEmpty(sourceControlItemFilter.Name))
                {
                    sqlStmt.Append(" AND SPA_PACKAGE.NAME LIKE @ProcessesSearchText ");
                    isNameNotNull = true;
                }

                bool isResourceIdNotNull = false;
                if ((sourceControlItemFilter != null) && (sourceControlItemFilter.CheckedOutByResource != null) && (!String.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id)))
                {
                    isResourceIdNotNull = true;
                    sqlStmt.Append(" AND SPA_PACKAGE.LOCKED_BY = @resourceId");
                }
                else
                {
                    sqlStmt.Append(" AND SPA_PACKAGE.LOCKED_BY IS NOT NULL ");
                }

                // The holder match and CheckedOut status limit results to packages with a matching
                // source control row.
                sqlStmt.Append(" AND SPA_PACKAGE.LOCKED_BY = SOURCE_CONTROL_ITEM.CHECKED_OUT_BY AND " +
                                " SOURCE_CONTROL_ITEM.STATUS = @status");
                sqlStmt.Append(" ORDER BY SPA_PACKAGE.NAME ASC, SPA_PACKAGE.VERSION DESC ");

                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt.ToString());
                if (isResourceIdNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemFilter.CheckedOutByResource.Id));
                }
                if (isNameNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@ProcessesSearchText", DbType.String, "%" + sourceControlItemFilter.Name + "%");
                }

                //passing the arguments
                databaseAccessor.AddInParameter(selectCmd, "@status", DbType.Int16, SourceControlItemStatus.CheckedOut);
                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    while (dbReader.Read())
                    {
                        SourceControlInfo sourceControlInfo = new SourceControlInfo();
                        sourceControlInfo.ItemType = SourceControlItemType.SpaPackage;
                        sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                        // Column positions follow this query: id, name, version, category id,
                        // category name, lock holder, holder name.
                        sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        sourceControlInfo.SourceControlItemIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        sourceControlInfo.SourceControlItemIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        sourceControlInfo.Category = new CategoryIdentity();
                        sourceControlInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        sourceControlInfo.Category.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(5))
                        {
                            sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                            sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                            if (!dbReader.IsDBNull(6))
                            {
                                sourceControlInfo.CheckedOutBy.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        searchItemResults.Add(sourceControlInfo);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to search data models  
        /// </summary>
        /// <param name="sourceControlItemFilter">source control filter</param>
        /// <param name="searchItemResults">Result Set</param>
        void SearchDataModels(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends the latest version of each data model owned by this server that is locked by
            // the holder of its CheckedOut source control row, filtered by name and holder.
            try
            {
                //generating DatabaseAccessor object
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);

                StringBuilder sqlStmt = new StringBuilder();
                // OWNER_ID is compared with the server id bound further down, so data models owned
                // by other servers are excluded.
                sqlStmt.Append(@"SELECT DATAMODEL.UNIQUE_ID, 									
									DATAMODEL.NAME,
                                    DATAMODEL.VERSION, 
									DATAMODEL.CATEGORY_ID, 
									CATEGORY.NAME,
									DATAMODEL.LOCKED_BY,
									AW_RESOURCE.RESOURCE_NAME FROM DATA_MODEL  DATAMODEL
									LEFT OUTER JOIN AW_RESOURCE ON DATAMODEL.LOCKED_BY = AW_RESOURCE.RESOURCE_ID
                                    LEFT OUTER JOIN  SOURCE_CONTROL_ITEM ON SOURCE_CONTROL_ITEM.ITEM_ID = DATAMODEL.UNIQUE_ID,
									CATEGORY   
									WHERE DATAMODEL.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND DATAMODEL.VERSION IN (SELECT MAX(VERSION) FROM DATA_MODEL DATAMODEL1 WHERE DATAMODEL1.UNIQUE_ID=DATAMODEL.UNIQUE_ID)
                                    AND DATAMODEL.OWNER_ID= @OwnerId");

                bool isNameNotNull = false;
                if (sourceControlItemFilter != null && !String.IsNullOrEmpty(sourceControlItemFilter.Name))
                {
                    sqlStmt.Append(" AND DATAMODEL.NAME LIKE @dataModelSearchText ");
                    isNameNotNull = true;
                }

                bool isResourceIdNotNull = false;
                if ((sourceControlItemFilter != null) && (sourceControlItemFilter.CheckedOutByResource != null) && (!String.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id)))
                {
                    isResourceIdNotNull = true;
                    sqlStmt.Append(" AND DATAMODEL.LOCKED_BY = @resourceId");
                }
                else
                {
                    sqlStmt.Append(" AND DATAMODEL.LOCKED_BY IS NOT NULL");
                }

                // The lock holder must equal the source control holder and the source control
                // status must be CheckedOut.
                sqlStmt.Append(" AND DATAMODEL.LOCKED_BY = SOURCE_CONTROL_ITEM.CHECKED_OUT_BY AND " +
                                " SOURCE_CONTROL_ITEM.STATUS = @status");

                sqlStmt.Append(" ORDER BY DATAMODEL.NAME ASC, DATAMODEL.VERSION DESC ");

                DatabaseCommand selectCmd = databaseAccessor.GetSqlStringCommand(sqlStmt.ToString());

                if (isResourceIdNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(sourceControlItemFilter.CheckedOutByResource.Id));
                }
                if (isNameNotNull)
                {
                    databaseAccessor.AddInParameter(selectCmd, "@dataModelSearchText", DbType.String, "%" + sourceControlItemFilter.Name + "%");
                }

                //passing the arguments
                databaseAccessor.AddInParameter(selectCmd, "@status", DbType.Int16, SourceControlItemStatus.CheckedOut);
                // The owner is GlobalSettings.ServerId converted to binary like the other ids.
                databaseAccessor.AddInParameter(selectCmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(DalsaTix.Core.Model.GlobalSettings.ServerId));

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(selectCmd))
                {
                    while (dbReader.Read())
                    {
                        SourceControlInfo sourceControlInfo = new SourceControlInfo();
                        // The item type is fixed to DataModel for every row.
                        sourceControlInfo.ItemType = SourceControlItemType.DataModel;
                        sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                        sourceControlInfo.SourceControlItemIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        sourceControlInfo.SourceControlItemIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        sourceControlInfo.SourceControlItemIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        sourceControlInfo.Category = new CategoryIdentity();
                        sourceControlInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
                        sourceControlInfo.Category.Name = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        if (!dbReader.IsDBNull(5))
                        {
                            sourceControlInfo.CheckedOutBy = new ResourceIdentity();
                            sourceControlInfo.CheckedOutBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                            if (!dbReader.IsDBNull(6))
                            {
                                sourceControlInfo.CheckedOutBy.Name = Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        searchItemResults.Add(sourceControlInfo);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to search the document groups and add into the search result
        /// </summary>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        void SearchDocumentGroups(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends checked-out extraction projects by combining the document groups from the
            // capture configuration repository with the source control statuses from
            // GetItemsSourceControlStatus.
            try
            {
                //fetching all the extraction projects
                ITransConfigRepository transConfigRepo = RepositoryFactory.CreateCaptureConfigurationRepository();
                // An empty filter asks for every document group; name and holder filtering happen
                // afterwards in memory.
                DocumentGroupSummaryCollection documentGroupSummaries = transConfigRepo.GetDocumentGroups(new DocumentGroupFilter());

                //if extraction project count is not null
                if (documentGroupSummaries != null && documentGroupSummaries.Count > 0)
                {
                    // The status list includes shared capture projects as well, because
                    // GetItemsSourceControlStatus widens the extraction project query.
                    SourceControlItemSummaryCollection sourceControlItemSummaryCollection = GetItemsSourceControlStatus(SourceControlItemType.ExtractionProject);
                    // Name filtering is delegated to the server repository; the filter is
                    // dereferenced here, which relies on SearchItems having rejected a null
                    // filter.
                    IEnumerable<DocumentGroupSummary> processedDocGroups = RepositoryFactory.CreateServerRepository().FilterDocumentGroupByName(sourceControlItemFilter.Name, documentGroupSummaries);

                    // With no holder id only locked groups remain; otherwise only groups locked by
                    // that resource, compared by id string.
                    if (sourceControlItemFilter.CheckedOutByResource == null || string.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id))
                    {
                        processedDocGroups = processedDocGroups.Where<DocumentGroupSummary>(c => c.LockedBy != null);
                    }
                    else
                    {
                        processedDocGroups = processedDocGroups.Where<DocumentGroupSummary>(c => c.LockedBy != null && c.LockedBy.Id == sourceControlItemFilter.CheckedOutByResource.Id);
                    }

                    foreach (DocumentGroupSummary documentGroupSummary in processedDocGroups)
                    {
                        // Each group is matched to its status entry by id with a search over the
                        // whole status list.
                        SourceControlInfo documentGroupStatus = sourceControlItemSummaryCollection.Find(item => item.SourceControlItemIdentity.Id == documentGroupSummary.Id);

                        // A group without a status entry, or whose highest status across folders
                        // is not CheckedOut, is skipped.
                        if (documentGroupStatus != null && documentGroupStatus.Status == SourceControlItemStatus.CheckedOut)
                        {
                            SourceControlInfo sourceControlInfo = new SourceControlInfo();
                            // The full document group is loaded for each match, so the returned
                            // identity, holder and category come from that object rather than from
                            // the summary.
                            DocumentGroup documentGroup = transConfigRepo.GetDocumentGroup(documentGroupSummary.Identity);
                            sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                            sourceControlInfo.SourceControlItemIdentity.Id = documentGroup.Identity.Id;
                            sourceControlInfo.SourceControlItemIdentity.Name = documentGroup.Identity.Name;
                            sourceControlInfo.SourceControlItemIdentity.Version = documentGroup.Identity.Version;
                            sourceControlInfo.ItemType = SourceControlItemType.ExtractionProject;
                            sourceControlInfo.CheckedOutBy = documentGroup.LockedBy;
                            sourceControlInfo.Category = documentGroup.Category;
                            searchItemResults.Add(sourceControlInfo);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to search the folder types and add into the search result
        /// </summary>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        void SearchFolderTypes(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends checked-out folder types by combining folder types from the capture
            // configuration repository with their source control statuses, in the same way as the
            // document group search.
            try
            {
                ITransConfigRepository transConfigRepo = RepositoryFactory.CreateCaptureConfigurationRepository();
                FolderTypeSummaryCollection folderTypeSummaries = transConfigRepo.GetFolderTypes(new FolderTypeFilter());
                if (folderTypeSummaries != null && folderTypeSummaries.Count > 0)
                {
                    // Statuses come from the single-type query, so folder types are matched only
                    // against rows stored as FolderType.
                    SourceControlItemSummaryCollection sourceControlItemSummaryCollection = GetItemsSourceControlStatus(SourceControlItemType.FolderType);
                    IEnumerable<FolderTypeSummary> processedFolderTypes = RepositoryFactory.CreateServerRepository().FilterFolderTypeByName(sourceControlItemFilter.Name, folderTypeSummaries);

                    if (sourceControlItemFilter.CheckedOutByResource == null || string.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id))
                    {
                        processedFolderTypes = processedFolderTypes.Where<FolderTypeSummary>(c => c.LockedBy != null);
                    }
                    else
                    {
                        processedFolderTypes = processedFolderTypes.Where<FolderTypeSummary>(c => c.LockedBy != null && c.LockedBy.Id == sourceControlItemFilter.CheckedOutByResource.Id);
                    }

                    foreach (FolderTypeSummary folderTypeSummary in processedFolderTypes)
                    {
                        SourceControlInfo folderTypeCheckOutItem = sourceControlItemSummaryCollection.Find(item => item.SourceControlItemIdentity.Id == folderTypeSummary.Id);

                        // A folder type counts as checked out only when its aggregated status
                        // entry exists and is CheckedOut.
                        if (folderTypeCheckOutItem != null && folderTypeCheckOutItem.Status == SourceControlItemStatus.CheckedOut)
                        {
                            SourceControlInfo sourceControlInfo = new SourceControlInfo();
                            // The full folder type is loaded to supply version, holder and
                            // category.
                            FolderType folderType = transConfigRepo.GetFolderType(folderTypeSummary.Identity);

                            sourceControlInfo.ItemType = SourceControlItemType.FolderType;
                            sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                            sourceControlInfo.SourceControlItemIdentity.Id = folderType.Identity.Id;
                            sourceControlInfo.SourceControlItemIdentity.Name = folderType.Identity.Name;
                            sourceControlInfo.SourceControlItemIdentity.Version = folderType.Identity.Version;
                            sourceControlInfo.CheckedOutBy = folderType.LockedBy;
                            sourceControlInfo.Category = folderType.Category;
                            searchItemResults.Add(sourceControlInfo);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        /// <summary>
        /// Method to search the classification groups and add into the search result
        /// </summary>
        /// <param name="sourceControlItemFilter">The source control item filter.</param>
        /// <param name="searchItemResults">The search item results.</param>
        void SearchClassificationGroups(SourceControlItemFilter sourceControlItemFilter, SourceControlItemSummaryCollection searchItemResults)
        {
            // Appends checked-out classification groups by combining the capture configuration
            // repository's groups with their source control statuses.
            try
            {
                ITransConfigRepository transConfigRepo = RepositoryFactory.CreateCaptureConfigurationRepository();
                ClassificationGroupSummaryCollection classificationGroupSummaries = transConfigRepo.GetClassificationGroups(new ClassificationGroupFilter());
                if (classificationGroupSummaries != null && classificationGroupSummaries.Count > 0)
                {
                    // getSharedClassification is left at false, so shared capture project rows are
                    // not part of the status list.
                    SourceControlItemSummaryCollection sourceControlItemSummaryCollection = GetItemsSourceControlStatus(SourceControlItemType.ClassificationGroup);
                    IEnumerable<ClassificationGroupSummary> processedClassificationGroups = RepositoryFactory.CreateServerRepository().FilterClassificationGroupByName(sourceControlItemFilter.Name, classificationGroupSummaries);

                    if (sourceControlItemFilter.CheckedOutByResource == null || string.IsNullOrEmpty(sourceControlItemFilter.CheckedOutByResource.Id))
                    {
                        processedClassificationGroups = processedClassificationGroups.Where<ClassificationGroupSummary>(c => c.LockedBy != null);
                    }
                    else
                    {
                        processedClassificationGroups = processedClassificationGroups.Where<ClassificationGroupSummary>(c => c.LockedBy != null && c.LockedBy.Id == sourceControlItemFilter.CheckedOutByResource.Id);
                    }

                    foreach (ClassificationGroupSummary classificationGroupSummary in processedClassificationGroups)
                    {
                        SourceControlInfo classificationGroupCheckOutItem = sourceControlItemSummaryCollection.Find(item => item.SourceControlItemIdentity.Id == classificationGroupSummary.Id);
                        // A group is included only when its aggregated status entry exists and is
                        // CheckedOut.
                        if (classificationGroupCheckOutItem != null && classificationGroupCheckOutItem.Status == SourceControlItemStatus.CheckedOut)
                        {
                            SourceControlInfo sourceControlInfo = new SourceControlInfo();
                            ClassificationGroup classificationGroup = transConfigRepo.GetClassificationGroup(classificationGroupSummary.Identity);

                            sourceControlInfo.ItemType = SourceControlItemType.ClassificationGroup;
                            sourceControlInfo.SourceControlItemIdentity = new SourceControlItemIdentity();
                            sourceControlInfo.SourceControlItemIdentity.Id = classificationGroup.Identity.Id;
                            sourceControlInfo.SourceControlItemIdentity.Name = classificationGroup.Identity.Name;
                            sourceControlInfo.SourceControlItemIdentity.Version = classificationGroup.Identity.Version;
                            sourceControlInfo.CheckedOutBy = classificationGroup.LockedBy;
                            sourceControlInfo.Category = classificationGroup.Category;
                            // This is the only search that also fills Status, taken from the
                            // summary's SourceControlStatus rather than from the status list.
                            sourceControlInfo.Status = classificationGroupSummary.SourceControlStatus;
                            searchItemResults.Add(sourceControlInfo);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Database, dbe);
            }
        }

        #endregion ISourceControlRepository Members
    }
}
