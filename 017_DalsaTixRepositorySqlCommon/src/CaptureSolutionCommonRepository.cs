/*
 * Stores, reads, locks and deletes capture solutions, together with their artefact associations,
 * in the CAPTURE_SOLUTION and CAPTURE_SOLUTION_ASSOCIATION tables. Each save inserts a new row
 * keyed by ID and VERSION. Most reads therefore pick the row whose VERSION equals the maximum for
 * that ID. The full solution object travels as XML in DATA_XML, while process, classification
 * group, category, lock holder and folder ids are also kept in their own binary columns for joins
 * and filters. Every method builds its own DatabaseAccessor from MainDBConnectionString and turns
 * a DbException into a system exception. Rule breaches such as a held lock, a missing row or a
 * taken name are raised as user exceptions.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using StringCollection = System.Collections.Specialized.StringCollection;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Repository for capture solutions; it keeps no state between calls apart from the
    /// RootCategoryId constant and the connection string inherited from BaseRepository.
    /// </summary>
    public class CaptureSolutionCommonRepository : BaseRepository, ICaptureSolutionRepository
    {
        private const string RootCategoryId = "DF6F07856D1D47BBB68F35901162EAD1";

        #region Public Methods

        /// <summary>
        /// Inserts the solution as a new (ID, VERSION) row and returns its id, name and version; it
        /// never updates an existing row, so saving the same version twice fails on the primary
        /// key. It also mutates the passed object: it may fill CategoryIdentity and always sets
        /// LastModifiedBy to the saving resource.
        /// </summary>
        public CaptureSolutionIdentity SaveCaptureSolution(ResourceIdentity resourceIdentity, CaptureSolution captureSolution)
        {
            string strSQL = string.Empty;
            CaptureSolutionIdentity identity = new CaptureSolutionIdentity();

            try
            {
                #region parameter validation
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolution Name", captureSolution.Name);
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // A plain INSERT on every save means each saved version accumulates as its own
                // row; readers elsewhere select the latest one with MAX(VERSION).
                strSQL = @"INSERT INTO CAPTURE_SOLUTION(ID, VERSION, NAME, CATEGORY_ID, DATA_XML, PROCESS_ID, CLASSIFICATION_GROUP_ID, TRAINING_DOCUMENTS_FOLDER_ID, GENERATE_MFP_FORM, LAST_MODIFIED_BY, LAST_MODIFIED_DATE, LOCKED_BY)
					                             VALUES(@ID, @Version, @Name, @CategoryId, @DataXml, @ProcessId, @GroupId, @DocFolderId, @GenerateMFP, @LastModifiedBy, @LastModifiedDate, @LockedBy)";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                //set the category when saving for the first time
                if (captureSolution.CategoryIdentity != null && string.IsNullOrEmpty(captureSolution.CategoryIdentity.Id))
                {
                    // This runs only for a non-null category with an empty Id, and it writes the
                    // caller's working category back into the object. It has to happen before
                    // @CategoryId is bound below and before the object is serialised, so that both
                    // the column and the XML carry the same category.
                    ResourceCommonRepository resourceCommonRepository = new ResourceCommonRepository();
                    CategoryIdentity workingCategory = resourceCommonRepository.GetWorkingCategory(resourceIdentity);
                    captureSolution.CategoryIdentity = workingCategory;
                }

                // String ids are stored as binary columns; every id in this class passes through
                // BinaryConverter in both directions, so any new id column needs the same
                // conversion.
                dba.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolution.Id));
                // The column gets the trimmed name; CheckIsNameInUseForAnotherCaptureSolution also
                // trims before comparing, which keeps the two consistent.
                dba.AddInParameter(dbCommand, "@Name", DbType.String, captureSolution.Name.Trim());
                dba.AddInParameter(dbCommand, "@Version", DbType.Double, captureSolution.Version);
                dba.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolution.CategoryIdentity.Id));
                dba.AddInParameter(dbCommand, "@GenerateMFP", DbType.Int16, captureSolution.GenerateMFPForms);

                // ProcessIdentity, ClassificationGroupIdentity and LockedBy are dereferenced
                // without a null check, so they must be non-null objects; an empty Id in any of
                // them is stored as a database NULL instead.
                if (!string.IsNullOrEmpty(captureSolution.ProcessIdentity.Id))
                {
                    dba.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolution.ProcessIdentity.Id));
                }
                else
                {
                    dba.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, DBNull.Value);
                }

                if (!string.IsNullOrEmpty(captureSolution.ClassificationGroupIdentity.Id))
                {
                    dba.AddInParameter(dbCommand, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolution.ClassificationGroupIdentity.Id));
                }
                else
                {
                    dba.AddInParameter(dbCommand, "@GroupId", DbType.Binary, DBNull.Value);
                }

                // The uploaded documents folder goes into TRAINING_DOCUMENTS_FOLDER_ID, which
                // GetAllTrainingDocumentsFolderIds later reads back across all rows.
                if (!string.IsNullOrEmpty(captureSolution.UploadedDocsFolderId))
                {
                    dba.AddInParameter(dbCommand, "@DocFolderId", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolution.UploadedDocsFolderId));
                }
                else
                {
                    dba.AddInParameter(dbCommand, "@DocFolderId", DbType.Binary, DBNull.Value);
                }

                // The modification date comes from the object, but the modifier column comes from
                // the caller's resource id, not from the object's own LastModifiedBy.
                dba.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, captureSolution.LastModified);
                dba.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                if (!string.IsNullOrEmpty(captureSolution.LockedBy.Id))
                {
                    dba.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolution.LockedBy.Id));
                }
                else
                {
                    dba.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, DBNull.Value);
                }

                // This assignment must come before ConvertToXml so that the DATA_XML snapshot
                // records the same modifier as the LAST_MODIFIED_BY column.
                captureSolution.LastModifiedBy = resourceIdentity;

                string captureSolutionDataDocument = XmlConverter.ConvertToXml(captureSolution);

                dba.AddInParameter(dbCommand, "@DataXml", DbType.String, captureSolutionDataDocument);
                // The affected-row count is not checked; a failed insert is reported only through
                // the DbException handler below.
                dba.ExecuteNonQuery(dbCommand);


                // The returned identity is copied from the object after the insert, so it reflects
                // any category filled in above but not a database-generated value.
                identity.Id = captureSolution.Id;
                identity.Name = captureSolution.Name;
                identity.Version = captureSolution.Version;
            }
            catch (DbException dbe)
            {
                //check for primary key violation
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbe, DatabaseType.Current))
                {
                    // A primary key clash means this ID and VERSION already exist; it is reported
                    // to the user as ObjectNameAlreadyInUse rather than as a database fault.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ObjectNameAlreadyInUse, dbe);
                }
                else
                {
                    // Any other database error is wrapped as a system exception with the original
                    // exception attached.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
                }
            }
            return identity;
        }

        /// <summary>
        /// Places a lock on the latest version only. Re-locking by the current holder succeeds,
        /// because the WHERE clause also accepts a row already locked by the same resource.
        /// </summary>
        public void LockCaptureSolution(CaptureSolutionIdentity captureSolutionIdentity, ResourceIdentity resourceIdentity)
        {
            string strSQL = string.Empty;

            try
            {
                #region parameter validation
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionIdentity Id", captureSolutionIdentity.Id);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // The three conditions together mean that only the highest version row is touched,
                // and only if it is unlocked or already locked by @ResourceId. For example, with
                // versions 0.1 and 0.2, only the 0.2 row changes.
                strSQL = @"UPDATE CAPTURE_SOLUTION 
                               SET LOCKED_BY = @ResourceId 
                           WHERE 
                               ID = @Id  
                               AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = @Id)
                               AND (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // A count of zero covers both "locked by someone else" and "no row for this ID";
                // both cases surface as ObjectIsLockedByOtherUser.
                if (dba.ExecuteNonQuery(dbCommand) == 0)

                {
                    // This user exception is not a DbException, so it passes out of the catch
                    // block below unchanged.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ObjectIsLockedByOtherUser, null);
                }

            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }

        /// <summary>
        /// Clears the lock on the latest version if the caller holds it or it is already clear. An
        /// already unlocked row still matches and counts as affected, so unlocking twice does not
        /// fail.
        /// </summary>
        public void UnlockCaptureSolution(CaptureSolutionIdentity captureSolutionIdentity, ResourceIdentity resourceIdentity)
        {
            string strSQL = string.Empty;

            try
            {
                #region parameter validation
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionIdentity Id", captureSolutionIdentity.Id);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // The predicate has the same shape as in LockCaptureSolution, so a lock held by
                // another resource leaves zero rows affected.
                strSQL = @"UPDATE CAPTURE_SOLUTION 
                               SET LOCKED_BY = NULL 
                           WHERE 
                               ID = @Id  
                               AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = @Id)
                               AND  (LOCKED_BY IS NULL OR LOCKED_BY = @ResourceId)";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // Zero rows means another resource holds the lock or the ID has no row; both cases
                // raise ObjectCouldNotBeUnlocked.
                if (dba.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ObjectCouldNotBeUnlocked, null);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }

        /// <summary>
        /// Clears the lock on the latest version whoever holds it. Unlike UnlockCaptureSolution,
        /// there is no resource check.
        /// </summary>
        public void ForceUnlockCaptureSolution(CaptureSolutionIdentity captureSolutionIdentity)
        {
            string strSQL = string.Empty;

            try
            {
                #region parameter validation
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionIdentity Id", captureSolutionIdentity.Id);
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // Without a LOCKED_BY predicate, the only way to affect zero rows is for the ID to
                // have no row at all.
                strSQL = @"UPDATE CAPTURE_SOLUTION 
                               SET LOCKED_BY = NULL 
                           WHERE 
                               ID = @Id  
                               AND VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = @Id)";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));

                if (dba.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ObjectCouldNotBeUnlocked, null);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }

        /// <summary>
        /// Publishing stores the solution exactly as SaveCaptureSolution does, inserting whatever
        /// version the object carries. The caller's resource is validated inside
        /// SaveCaptureSolution, not here.
        /// </summary>
        public void PublishCaptureSolution(ResourceIdentity resourceIdentity, CaptureSolution captureSolution)
        {
            #region parameter validation
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            #endregion

            try
            {
                // SaveCaptureSolution already converts DbException into user or system exceptions,
                // so those exceptions pass through this call unchanged.
                this.SaveCaptureSolution(resourceIdentity, captureSolution);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }

        /// <summary>
        /// Records one link from a specific solution version to an artefact. Associations are keyed
        /// by solution ID and VERSION, so each saved version has its own set, which
        /// GetAssociatedArtefacts reads back.
        /// </summary>
        public void AddAssociationToDB(CaptureSolutionIdentity captureSolutionIdentity, CaptureSolutionArtefactType artefactType, string artefactId)
        {
            string strSQL = string.Empty;

            try
            {
                #region parameter validation
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                ArgumentValidator.ValidateForNotNull("artefactId", artefactId);
                ArgumentValidator.ValidateForNotNull("artefactType", artefactType);
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity.Version", captureSolutionIdentity.Version);                
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // This is a plain insert with no duplicate check in the code; any constraint on
                // the table decides what happens when the same link is added twice.
                strSQL = @"INSERT INTO CAPTURE_SOLUTION_ASSOCIATION(CAPTURE_SOLUTION_ID, VERSION, ARTEFACT_TYPE, ARTEFACT_ID)
					                             VALUES(@CaptureSolutionID, @Version, @ArtefactType, @ArtefactId)";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                dba.AddInParameter(dbCommand, "@CaptureSolutionID", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));
                dba.AddInParameter(dbCommand, "@Version", DbType.Decimal, captureSolutionIdentity.Version);
                // The enum value is bound directly as an Int16; GetAssociatedArtefacts and
                // IsArtefactInCaptureSolution compare ARTEFACT_TYPE against the same enum values.
                dba.AddInParameter(dbCommand, "@ArtefactType", DbType.Int16, artefactType);
                dba.AddInParameter(dbCommand, "@ArtefactId", DbType.Binary, BinaryConverter.ConvertStringToByte(artefactId));

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }

        /// <summary>
        /// Re-encrypts the stored blob storage access key of every solution row that has Azure Blob
        /// Storage import enabled, moving it from the old security key to the new one. It rewrites
        /// only DATA_XML, one row per statement.
        /// </summary>
        public void EncryptWithNewSecurityKey(string oldSecurityKey, string newSecurityKey)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("oldSecurityKey", oldSecurityKey);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);

            try
            {
                // Get all Capture Solutions which have Azure Blob Storage Import enabled
                var captureSolutions = GetCaptureSolutions(oldSecurityKey);

                // Each update targets the exact ID and VERSION of the deserialised solution,
                // because the reading query returns every version row and each row must keep its
                // own re-encrypted copy.
                const string conditionSql = "ID=@Id AND VERSION=@Version";

                const string sql = "UPDATE CAPTURE_SOLUTION SET DATA_XML = @DataXml WHERE " + conditionSql;

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // One command object is reused for every row; its parameters are cleared and bound
                // again on each pass.
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                foreach (var captureSolution in captureSolutions)
                {
                    // The salt is derived from the solution id, so every version of the same
                    // solution uses the same salt, and encryption and decryption here must both
                    // use it.
                    string salt = PasswordEncryption.GetAesSaltValue(captureSolution.Id);

                    // Decryption uses the old key and re-encryption uses the new one with the same
                    // salt; only StorageAccountAccessKey changes, and every other setting is
                    // reserialised as it was read.
                    var decryptAccessKey = PasswordEncryption.Decrypt(captureSolution.AzureBlobStorageImportSettings.StorageAccountAccessKey, salt, oldSecurityKey);

                    captureSolution.AzureBlobStorageImportSettings.StorageAccountAccessKey = PasswordEncryption.Encrypt(decryptAccessKey, salt, newSecurityKey);

                    var captureSolutionDataDocument = XmlConverter.ConvertToXml(captureSolution);

                    // Without this Clear, the second iteration would add duplicate @DataXml, @Id
                    // and @Version parameters to the reused command.
                    databaseCommand.Command.Parameters.Clear();

                    databaseAccessor.AddInParameter(databaseCommand, "@DataXml", DbType.String, captureSolutionDataDocument);
                    databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolution.Id));
                    // The version is bound as a double to match how SaveCaptureSolution wrote it,
                    // so the WHERE clause finds the same row.
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, captureSolution.Version);

                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }
        #endregion

        #region Methods that delete objects

        /// <summary>
        /// Deletes either one version (ID plus the identity's Version) or every version of the ID,
        /// and raises ObjectNotFound if nothing was removed. It does not touch
        /// CAPTURE_SOLUTION_ASSOCIATION rows; RemoveAssociationFromDB handles those.
        /// </summary>
        public void DeleteCaptureSolution(CaptureSolutionIdentity captureSolutionIdentity, bool deleteAllVersions)
        {
            string strSQL = string.Empty;

            try
            {
                #region parameter validations
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionIdentity Id", captureSolutionIdentity.Id);
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                strSQL = @"DELETE FROM CAPTURE_SOLUTION 
                           WHERE ID = @Id ";

                // The SQL text and the parameter list are both driven by deleteAllVersions, so
                // @Version appears in the statement exactly when it is bound.
                if (!deleteAllVersions)
                {
                    strSQL += " AND VERSION = @Version";
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));
                if (!deleteAllVersions)
                {
                    dba.AddInParameter(dbCommand, "@Version", DbType.Double, captureSolutionIdentity.Version);
                }
                // Zero rows means the ID, or the given version, has no row; for example, deleting
                // version 0.3 of a solution that only has 0.1 and 0.2 raises ObjectNotFound.
                if (dba.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ObjectNotFound, null);
                }

            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }

        #endregion

        #region Methods that remove associations

        /// <summary>
        /// Deletes association rows for a solution, optionally narrowed to one version and/or one
        /// artefact. Unlike DeleteCaptureSolution, deleting nothing is not treated as an error.
        /// </summary>
        public void RemoveAssociationFromDB(CaptureSolutionIdentity captureSolutionIdentity, string artefactId, bool deleteAllAssociations, bool deleteAllVersions)
        {
            string strSQL = string.Empty;

            try
            {
                #region parameter validation
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                ArgumentValidator.ValidateForNotNull("deleteAll", deleteAllAssociations);                
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                strSQL = @"DELETE FROM CAPTURE_SOLUTION_ASSOCIATION where CAPTURE_SOLUTION_ID = @CaptureSolutionID";


                // The predicates are appended in the same order as the matching parameters are
                // bound further down, each under the same flag.
                if (!deleteAllVersions)
                {
                    strSQL += " AND VERSION = @Version";
                }

                if (!deleteAllAssociations)
                {
                    // artefactId is required only when a single association is removed; with
                    // deleteAllAssociations set, it may be null.
                    ArgumentValidator.ValidateForNotNull("artefactId", artefactId);
                    strSQL += " AND ARTEFACT_ID = @ArtefactId";
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                dba.AddInParameter(dbCommand, "@CaptureSolutionID", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));

                if (!deleteAllAssociations)
                {
                    dba.AddInParameter(dbCommand, "@ArtefactId", DbType.Binary, BinaryConverter.ConvertStringToByte(artefactId));
                }

                if (!deleteAllVersions)
                {
                    dba.AddInParameter(dbCommand, "@Version", DbType.Double, captureSolutionIdentity.Version);
                }

                // The affected-row count is ignored, so removing an association that does not
                // exist completes silently.
                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }

        #endregion

        #region Methods that get objects

        /// <summary>
        /// Builds the list of latest-version solution summaries for a filter by appending
        /// predicates to a base query, binding matching parameters, and mapping each row by column
        /// position. Each SQL fragment added here needs the parameter it uses bound below under the
        /// same condition.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public CaptureSolutionSummaryCollection GetCaptureSolutions(CaptureSolutionFilter captureSolutionFilter, ResourceIdentity resourceIdentity)
        {
            CaptureSolutionSummaryCollection captureSolutions = new CaptureSolutionSummaryCollection();
            string categoryId = String.Empty;
            string searchText = string.Empty;

            try
            {

                #region parameter validation
                ArgumentValidator.ValidateForNotNull("captureSolutionFilter", captureSolutionFilter);
                ArgumentValidator.ValidateForNotNull("categoryIdentity", captureSolutionFilter.CategoryIdentity);                
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // The first predicate keeps only the highest version per solution. The BP.VERSION
                // part keeps solutions with no process, where the left join yields NULL, and
                // otherwise keeps only the join row for the latest process version, so each
                // solution appears once. The column order fixes the indexes 0 to 13 read below.
                string strSQL = @"SELECT CS.ID, CS.NAME, CS.VERSION, CS.LAST_MODIFIED_BY, LAST_MODIFIED_RESOURCE.RESOURCE_NAME, CS.LAST_MODIFIED_DATE, CS.LOCKED_BY, LOCKED_BY_RESOURCE.RESOURCE_NAME, BP.CNJ_FORM_ID, BP.CNJ_FORM_NAME, CS.PROCESS_ID, BP.PROCESS_NAME, BP.VERSION, CS.DATA_XML
                                     FROM CAPTURE_SOLUTION CS
                                        LEFT OUTER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = CS.PROCESS_ID
                                        LEFT OUTER JOIN AW_RESOURCE LOCKED_BY_RESOURCE ON LOCKED_BY_RESOURCE.RESOURCE_ID = CS.LOCKED_BY
                                        LEFT OUTER JOIN AW_RESOURCE LAST_MODIFIED_RESOURCE ON LAST_MODIFIED_RESOURCE.RESOURCE_ID = CS.LAST_MODIFIED_BY 
                                     WHERE 
                                        CS.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = CS.ID) 
                                        AND 
                                            (
                                             BP.VERSION IS NULL OR
                                             BP.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)
                                             ) ";

                // When MFP solutions are hidden, the bound value is Convert.ToInt16(false), which
                // is 0, so only rows with GENERATE_MFP_FORM = 0 remain. When they are shown, no
                // predicate is added and both kinds are listed.
                if (!captureSolutionFilter.ShowMFPSolutions)
                {
                    strSQL += " AND CS.GENERATE_MFP_FORM = @showMFPSolutions ";
                }

                // The category is chosen in three ways. With no category and no search text, the
                // user's working category is used. With a category, that category is used. With
                // only search text, no category predicate is added, so the search spans all
                // categories. The root category also disables the predicate.
                if ((String.IsNullOrEmpty(captureSolutionFilter.CategoryIdentity.Id)) && (String.IsNullOrEmpty(captureSolutionFilter.SearchText)))
                {
                    //Get the working category for this user
                    ResourceCommonRepository resourceCommonRepository = new ResourceCommonRepository();
                    CategoryIdentity workingCategory = resourceCommonRepository.GetWorkingCategory(resourceIdentity);
                    categoryId = workingCategory.Id;
                    if (workingCategory.Id != RootCategoryId)
                    {
                        strSQL += " AND CS.CATEGORY_ID = @CategoryId ";
                    }
                }
                else if (!String.IsNullOrEmpty(captureSolutionFilter.CategoryIdentity.Id))
                {
                    // categoryId is set here and in the branch above, and is read again when
                    // @CategoryId is bound, so both places must agree on when the predicate
                    // exists.
                    categoryId = captureSolutionFilter.CategoryIdentity.Id;
                    if (captureSolutionFilter.CategoryIdentity.Id != RootCategoryId)
                    {
                        strSQL += " AND CS.CATEGORY_ID = @CategoryId ";
                    }
                }

                // Access filtering applies only if at least one access flag is set and the
                // resource has an id. The subquery accepts tokens on the same solution version
                // granted to the resource directly or to any group it is a member of.
                if (captureSolutionFilter.ApplyMaintenanceAccess || captureSolutionFilter.ApplyCreationAccess)
                {
                    //Check the access of the  resource   
                    if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                    {
                        strSQL += " AND CS.ID IN (Select ACCESS.OWNER_ID from ACCESS_TOKEN ACCESS where ACCESS.VERSION = CS.VERSION " +
                                                   " AND ACCESS.ACCESS_TYPE IN (@MaintenanceAccessType, @CreationAccessType) AND (ACCESS.RESOURCE_ID = @ResourceID OR " +
                                                   "ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) )";
                    }
                }

                if (!String.IsNullOrEmpty(captureSolutionFilter.SearchText))
                {
                    searchText = captureSolutionFilter.SearchText;
                    strSQL += " AND CS.NAME LIKE @SearchText ";
                }

                // Status 0 or below adds no version predicate. Published keeps versions of 1 or
                // more; any other positive status keeps versions below 1. For example, 0.4 counts
                // as unpublished, while 1.0 and 2.3 count as published.
                if (captureSolutionFilter.Status > 0)
                {
                    if (captureSolutionFilter.Status == (int)CaptureSolutionStatus.Published)
                    {
                        strSQL += " AND CS.VERSION >= 1 ";
                    }
                    else
                    {
                        strSQL += " AND CS.VERSION < 1 ";
                    }
                }

                // Sorting is by solution name; CS.NAME is the only NAME column selected, since the
                // joined names come from other columns.
                strSQL += " ORDER BY NAME ASC";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                // @ResourceId and the two access types are always bound, even when the SQL does not
                // use them. An access type that the filter does not ask for is NULL, which IN never
                // matches.
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                // The casts to short box the enum values as Int16 to match the declared DbType;
                // the conditional needs object on both sides so that DBNull.Value can be the
                // alternative.
                dba.AddInParameter(dbCommand, "@MaintenanceAccessType", DbType.Int16, captureSolutionFilter.ApplyMaintenanceAccess ? (object)(short)AccessType.MaintenanceAccess : DBNull.Value);
                dba.AddInParameter(dbCommand, "@CreationAccessType", DbType.Int16, captureSolutionFilter.ApplyCreationAccess ? (object)(short)AccessType.CreationAccess : DBNull.Value);

                if (!captureSolutionFilter.ShowMFPSolutions)
                {
                    dba.AddInParameter(dbCommand, "@showMFPSolutions", DbType.Int16, Convert.ToInt16(captureSolutionFilter.ShowMFPSolutions, CultureInfo.InvariantCulture));
                }

                // @CategoryId is bound whenever categoryId differs from the root id, which also
                // covers the search-only case where categoryId is still empty.
                if (categoryId != RootCategoryId)
                {
                    dba.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
                }

                if (!String.IsNullOrEmpty(captureSolutionFilter.SearchText))
                {
                    // The text is wrapped in % on both sides, so LIKE matches it anywhere in the
                    // name; for example, "inv" matches "Invoices 2" subject to the database
                    // collation.
                    dba.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + searchText + "%");
                }
                
                // Each row becomes one summary; the reader is disposed when the loop ends or an
                // exception escapes.
                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        CaptureSolutionSummary captureSolution = new CaptureSolutionSummary();

                        captureSolution.LastModifiedBy = new ResourceIdentity();
                        captureSolution.Id = new CaptureSolutionIdentity();
                        // The id, name and version come from columns 0 to 2 and are read without
                        // null checks, since they are the row's key and name.
                        captureSolution.Id.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        captureSolution.Id.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        captureSolution.Id.Version = Convert.ToDouble(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        captureSolution.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                        captureSolution.LastModifiedBy.Name = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        captureSolution.LastModified = Convert.ToDateTime(dr.GetColumnValue(5), CultureInfo.InvariantCulture);
                        ResourceIdentity lockedByResourceIdentity = null;
                        // LockedBy stays null for an unlocked solution. When the lock column is
                        // set but the joined resource row is missing, the name falls back to the
                        // localised "Deleted" string, so the caller can still show who held the
                        // lock.
                        if (!dr.IsDBNull(6))
                        {
                            lockedByResourceIdentity = new ResourceIdentity();
                            lockedByResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(6));
                            if (!dr.IsDBNull(7))
                            {
                                lockedByResourceIdentity.Name = Convert.ToString(dr.GetColumnValue(7), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                lockedByResourceIdentity.Name = Strings.GetString(StringName.Deleted);
                            }
                        }
                        captureSolution.LockedBy = lockedByResourceIdentity;
                        captureSolution.ScanCNJForm = null;
                        // The form comes from the solution's process, through the BUSINESS_PROCESS
                        // join. The link is the trimmed form name plus ".form"; for example,
                        // "Claims" becomes "Claims.form".
                        if (!dr.IsDBNull(8))
                        {
                            captureSolution.ScanCNJForm = new FormIdentity();
                            captureSolution.ScanCNJForm.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(8));
                            captureSolution.ScanCNJForm.Name = Convert.ToString(dr.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                            captureSolution.ScanCNJFormLink = captureSolution.ScanCNJForm.Name + ".form";
                        }
                        // ProcessIdentity is replaced only when PROCESS_ID is set; its version is
                        // filled only when the joined latest process row exists.
                        if (!dr.IsDBNull(10))
                        {
                            captureSolution.ProcessIdentity = new ProcessIdentity();
                            captureSolution.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(10));
                            captureSolution.ProcessIdentity.Name = Convert.ToString(dr.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                            if (!dr.IsDBNull(12))
                            {
                                captureSolution.ProcessIdentity.Version = Convert.ToDouble(dr.GetColumnValue(12), CultureInfo.InvariantCulture);
                            }
                        }

                        // The whole DATA_XML document is deserialised only to copy Description,
                        // Image and PackageId, which are not stored in separate columns.
                        CaptureSolution captureSolutionForLog = (CaptureSolution)XmlConverter.ConvertFromXml(Convert.ToString(dr.GetColumnValue(13), CultureInfo.InvariantCulture), typeof(CaptureSolution));

                        captureSolution.Description = captureSolutionForLog.Description;
                        captureSolution.Image = captureSolutionForLog.Image;
                        captureSolution.PackageId = captureSolutionForLog.PackageId;

                        captureSolutions.Add(captureSolution);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return captureSolutions;
        }

        /// <summary>
        /// Returns the summary of the latest version of one solution, using the same joins and
        /// column positions as the list query. If no row matches, it raises ObjectHasBeenDeleted
        /// instead of returning an empty summary.
        /// </summary>
        public CaptureSolutionSummary GetCaptureSolutionSummary(CaptureSolutionIdentity captureSolutionIdentity)
        {
            CaptureSolutionSummary captureSolutionSummary = new CaptureSolutionSummary();

            try
            {
                #region parameter validation
                ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // This matches the list query's SELECT and joins with an added CS.ID filter, so
                // the indexes read below match those in GetCaptureSolutions.
                string strSQL = @"SELECT CS.ID, CS.NAME, CS.VERSION, CS.LAST_MODIFIED_BY, LAST_MODIFIED_RESOURCE.RESOURCE_NAME, CS.LAST_MODIFIED_DATE, CS.LOCKED_BY, LOCKED_BY_RESOURCE.RESOURCE_NAME, BP.CNJ_FORM_ID, BP.CNJ_FORM_NAME, CS.PROCESS_ID, BP.PROCESS_NAME, BP.VERSION, CS.DATA_XML
                               FROM CAPTURE_SOLUTION CS
                                   LEFT OUTER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = CS.PROCESS_ID
                                   LEFT OUTER JOIN AW_RESOURCE LOCKED_BY_RESOURCE ON LOCKED_BY_RESOURCE.RESOURCE_ID = CS.LOCKED_BY
                                   LEFT OUTER JOIN AW_RESOURCE LAST_MODIFIED_RESOURCE ON LAST_MODIFIED_RESOURCE.RESOURCE_ID = CS.LAST_MODIFIED_BY 
                               WHERE 
                                   CS.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = CS.ID)
                                   AND CS.ID = @Id
                                   AND 
                                       (
                                        BP.VERSION IS NULL OR
                                        BP.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)
                                       )";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));
                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    // Only the first row is read. The latest-version and latest-process predicates
                    // leave at most one row per solution, unless versions are duplicated.
                    if (dr.Read())
                    {
                        captureSolutionSummary.LastModifiedBy = new ResourceIdentity();
                        captureSolutionSummary.Id = new CaptureSolutionIdentity();

                        captureSolutionSummary.Id.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        captureSolutionSummary.Id.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        captureSolutionSummary.Id.Version = Convert.ToDouble(dr.GetColumnValue(2), CultureInfo.InvariantCulture);
                        captureSolutionSummary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                        captureSolutionSummary.LastModifiedBy.Name = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                        captureSolutionSummary.LastModified = Convert.ToDateTime(dr.GetColumnValue(5), CultureInfo.InvariantCulture);
                        ResourceIdentity lockedByResourceIdentity = null;
                        if (!dr.IsDBNull(6))
                        {
                            lockedByResourceIdentity = new ResourceIdentity();
                            lockedByResourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(6));
                            if (!dr.IsDBNull(7))
                            {
                                lockedByResourceIdentity.Name = Convert.ToString(dr.GetColumnValue(7), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                lockedByResourceIdentity.Name = Strings.GetString(StringName.Deleted);
                            }
                        }
                        captureSolutionSummary.LockedBy = lockedByResourceIdentity;
                        captureSolutionSummary.ScanCNJForm = null;
                        if (!dr.IsDBNull(8))
                        {
                            captureSolutionSummary.ScanCNJForm = new FormIdentity();
                            captureSolutionSummary.ScanCNJForm.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(8));
                            captureSolutionSummary.ScanCNJForm.Name = Convert.ToString(dr.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
                            captureSolutionSummary.ScanCNJFormLink = captureSolutionSummary.ScanCNJForm.Name + ".form";
                        }

                        if (!dr.IsDBNull(10))
                        {
                            captureSolutionSummary.ProcessIdentity = new ProcessIdentity();
                            captureSolutionSummary.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(10));
                            captureSolutionSummary.ProcessIdentity.Name = Convert.ToString(dr.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                            if (!dr.IsDBNull(12))
                            {
                                captureSolutionSummary.ProcessIdentity.Version = Convert.ToDouble(dr.GetColumnValue(12), CultureInfo.InvariantCulture);
                            }
                        }

                        CaptureSolution captureSolutionForLog = (CaptureSolution)XmlConverter.ConvertFromXml(Convert.ToString(dr.GetColumnValue(13), CultureInfo.InvariantCulture), typeof(CaptureSolution));

                        // Unlike the list query, only PackageId is copied from the XML here;
                        // Description and Image are left at their defaults.
                        captureSolutionSummary.PackageId = captureSolutionForLog.PackageId;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ObjectHasBeenDeleted, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return captureSolutionSummary;
        }

        /// <summary>
        /// Finds the image asset id stored in the XML of the solution that uses the given process,
        /// and reports it as a PNG asset.
        /// </summary>
        public AssetIdentity GetCaptureSolutionImage(ProcessIdentity processIdentity)
        {
            AssetIdentity assetIdentity = new AssetIdentity();
            try
            {
                #region parameter validation
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                #endregion

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // FLOOR(MAX(VERSION)) selects the whole-numbered version at or below the latest.
                // For example, with a maximum of 2.3 the row with version 2 is used; with a
                // maximum of 0.4 the target is version 0, and if no such row exists, the method
                // raises ObjectHasBeenDeleted.
                string strSQL = @"SELECT CS.DATA_XML.value('(/CaptureSolution/Image/Id)[1]', 'nvarchar(32)') AS IMAGE_ID
                               FROM CAPTURE_SOLUTION CS
                               WHERE 
                                   CS.VERSION = (SELECT FLOOR(MAX(VERSION)) FROM CAPTURE_SOLUTION WHERE ID = CS.ID)
                                   AND CS.PROCESS_ID = @Id";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    if (dr.Read())
                    {
                        assetIdentity.Id = Convert.ToString(dr.GetColumnValue("IMAGE_ID"), CultureInfo.InvariantCulture);
                        // The asset type is fixed to Png, whatever the image actually is; the id
                        // read from the XML is at most the first matching node.
                        assetIdentity.AssetType = AssetType.Png;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ObjectHasBeenDeleted, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return assetIdentity;
        }

        /// <summary>
        /// Loads one full solution from its XML. It uses a given positive version or else the
        /// latest, overlays the process, group, lock and form link from the table columns, and
        /// finally loads its access tokens. A missing row raises ObjectHasBeenDeleted.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public CaptureSolution GetCaptureSolution(CaptureSolutionIdentity identity, ResourceIdentity resourceIdentity)
        {
            CaptureSolution captureSolution = null;

            #region parameter validations
            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
               
            
            // The WHERE clause deliberately ends in AND; one of the two version predicates below
            // is always appended, followed by the process-version predicate.
            string strSQL = @"SELECT CS.DATA_XML, CS.PROCESS_ID, CS.CLASSIFICATION_GROUP_ID, CS.LOCKED_BY, BP.CNJ_FORM_NAME
                                FROM CAPTURE_SOLUTION CS
                                    LEFT OUTER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = CS.PROCESS_ID
                                WHERE ID = @Id AND ";


                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // A version of 0 or below means "latest"; for example, Version 1.2 selects that
                // row, while Version 0 selects the highest existing version.
                if (identity.Version > 0)
                {
                    strSQL += " CS.VERSION = @Version ";
                }
                else
                {
                    strSQL += " CS.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = CS.ID) ";
                }
                strSQL += @" AND (BP.VERSION IS NULL OR
                              BP.VERSION = (SELECT MAX(BUSINESS_PROCESS.VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID))";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));

                if (identity.Version > 0)
                {
                    dba.AddInParameter(dbCommand, "@Version", DbType.Double, identity.Version);
                }

                    using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                    {
                        if (dr.Read())
                        {
                            // The deserialised object is the base; the column values set below
                            // replace the ids it carried, so the table columns, not the XML,
                            // decide the process, group and lock.
                            if (dr.GetColumnValue(0) != null)
                            {
                                captureSolution = (CaptureSolution)XmlConverter.ConvertFromXml(Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(CaptureSolution));
                            }

                            // Unlike the summaries, process, group and lock are always non-null
                            // objects here; a NULL column yields an identity with an empty or null
                            // Id instead of null.
                            ProcessIdentity processIdentity = new ProcessIdentity();

                            if (!dr.IsDBNull(1))
                            {
                                processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(1));
                            }

                            captureSolution.ProcessIdentity = processIdentity;

                            ClassificationGroupIdentity groupId = new ClassificationGroupIdentity();

                            if (!dr.IsDBNull(2))
                            {
                                groupId.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(2));
                            }

                            captureSolution.ClassificationGroupIdentity = groupId;

                            ResourceIdentity lockedByResource = new ResourceIdentity();

                            if (!dr.IsDBNull(3))
                            {
                                lockedByResource.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                            }
                            if (!dr.IsDBNull(4))
                            {
                                // The link is the trimmed process form name plus ".form", built
                                // the same way as in the summary queries.
                                captureSolution.ScanCNJFormLink = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                                captureSolution.ScanCNJFormLink = captureSolution.ScanCNJFormLink + ".form";
                            }

                            captureSolution.LockedBy = lockedByResource;

                            //DownloadImagesAndData has been obsoleted. Dont call it . Use ExportChannelType ExportChennelType.ImageFile === DownloadImagesAndData
                            if (captureSolution.DownloadImagesAndData && captureSolution.ExportChannelType == ExportChannelType.Scan)
                            {
                                // This rewrite changes only the returned object; the stored XML
                                // keeps its old values until the solution is saved again.
                                captureSolution.ExportChannelType = ExportChannelType.ImageFile;
                            }
                        }
                        else
                        {
                            // A missing row, whether from a wrong id or a version that no longer
                            // exists, raises ObjectHasBeenDeleted.
                            throw ExceptionHandler.CreateUserException(ErrorCode.ObjectHasBeenDeleted, null);
                        }
                    }
                // Access tokens are loaded after the reader is closed, using the Id and Version
                // taken from the deserialised solution.
                GetAccessTokens(captureSolution);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            #endregion
            return captureSolution;
        }

        /// <summary>
        /// Collects the process, classification group, extraction group and forms linked to a
        /// solution, from either the latest association version or every version. The process and
        /// group slots are overwritten by later rows, while forms accumulate in a list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public CaptureSolutionArtefacts GetAssociatedArtefacts(CaptureSolutionIdentity captureSolutionIdentity, bool allVersions)
        {
            #region parameter validations
            ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);
            ArgumentValidator.ValidateForNotNull("captureSolutionIdentity Id", captureSolutionIdentity.Id);
            #endregion

            CaptureSolutionArtefacts artefacts = new CaptureSolutionArtefacts();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // Each join also matches on ARTEFACT_TYPE, so for any association row only the
                // table for its own type can produce values; the other column groups come back
                // NULL. Each joined artefact is restricted to its own latest version.
                string strSQL = @"SELECT DISTINCT CSA.ARTEFACT_TYPE, 
		                        CLS.ID, CLS.NAME, CLS.VERSION, 
		                        EXT.ID, EXT.NAME, EXT.VERSION, 
		                        BP.PROCESS_ID, BP.PROCESS_NAME, BP.VERSION,
		                        F.ID, F.NAME, F.VERSION
                                     FROM CAPTURE_SOLUTION_ASSOCIATION CSA
                                        LEFT OUTER JOIN CAPTURE_OBJECT CLS ON CLS.ID = CSA.ARTEFACT_ID AND ARTEFACT_TYPE = @ObjectTypeClassGroup
										AND	CLS.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = CLS.ID)	
										LEFT OUTER JOIN CAPTURE_OBJECT EXT ON EXT.ID = CSA.ARTEFACT_ID AND ARTEFACT_TYPE = @ObjectTypeDocGroup
										AND	EXT.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = EXT.ID)	
                                        LEFT OUTER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = CSA.ARTEFACT_ID AND ARTEFACT_TYPE = @ObjectTypeProcess
										AND	BP.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)	
                                        LEFT OUTER JOIN FORM F ON F.ID = CSA.ARTEFACT_ID AND ARTEFACT_TYPE = @ObjectTypeForm
										AND	F.VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = F.ID)
                                     WHERE 
                                        CSA.CAPTURE_SOLUTION_ID = @Id ";

                // With allVersions false, only associations recorded for the highest association
                // version of this solution are read. With true, every version's rows are read and
                // DISTINCT removes repeated links.
                if (!allVersions)
                {
                    strSQL += " AND CSA.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION_ASSOCIATION WHERE CAPTURE_SOLUTION_ID = CSA.CAPTURE_SOLUTION_ID) ";
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));
                // The four type parameters are bound from the same enum that AddAssociationToDB
                // stored, so the joins can recognise each row's type.
                dba.AddInParameter(dbCommand, "@ObjectTypeClassGroup", DbType.Int16, Convert.ToInt16(CaptureSolutionArtefactType.ClassificationGroup, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ObjectTypeDocGroup", DbType.Int16, Convert.ToInt16(CaptureSolutionArtefactType.DocumentGroup, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ObjectTypeProcess", DbType.Int16, Convert.ToInt16(CaptureSolutionArtefactType.BusinessProcess, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ObjectTypeForm", DbType.Int16, Convert.ToInt16(CaptureSolutionArtefactType.Form, CultureInfo.InvariantCulture));

                using (DatabaseReader drs = dba.ExecuteReader(dbCommand))
                {
                    while (drs.Read())
                    {
                        // Column 0 holds the stored type; the branches below read only the column
                        // group for that type: process 7 to 9, form 10 to 12, classification 1 to
                        // 3, document group 4 to 6.
                        CaptureSolutionArtefactType artefactType = (CaptureSolutionArtefactType)Convert.ToInt16(drs.GetColumnValue(0), CultureInfo.InvariantCulture);

                        if (artefactType == CaptureSolutionArtefactType.BusinessProcess) //Process
                        {
                            if (!drs.IsDBNull(7))
                            {
                                // The single ProcessIdentity slot is overwritten on each process
                                // row, so with allVersions true, the last process row read is the
                                // one returned.
                                artefacts.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])drs.GetColumnValue(7));
                                artefacts.ProcessIdentity.Name = Convert.ToString(drs.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                                artefacts.ProcessIdentity.Version = Convert.ToDouble(drs.GetColumnValue(9), CultureInfo.InvariantCulture);
                            }
                        }
                        else if (artefactType == CaptureSolutionArtefactType.Form) //Form
                        {
                            // Form rows whose form no longer exists come back with NULL columns
                            // and are skipped, as are such rows for the other types.
                            if (!drs.IsDBNull(10))
                            {
                                FormIdentity formIdentity = new FormIdentity();
                                formIdentity.Id = BinaryConverter.ConvertByteToString((byte[])drs.GetColumnValue(10));
                                formIdentity.Name = Convert.ToString(drs.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                                formIdentity.Version = Convert.ToDouble(drs.GetColumnValue(12), CultureInfo.InvariantCulture);
                                // Forms are appended, so a solution linked to several forms
                                // returns them all, each at its latest form version.
                                artefacts.FormIdentities.Add(formIdentity);
                            }
                        }
                        else if (artefactType == CaptureSolutionArtefactType.ClassificationGroup) //ClsofierID
                        {
                            if (!drs.IsDBNull(1))
                            {
                                // As with the process, the classification and extraction slots
                                // hold one identity each, and a later row replaces an earlier one.
                                artefacts.ClassificationGroupIdentity.Id = BinaryConverter.ConvertByteToString((byte[])drs.GetColumnValue(1));
                                artefacts.ClassificationGroupIdentity.Name = Convert.ToString(drs.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                                artefacts.ClassificationGroupIdentity.Version = Convert.ToDouble(drs.GetColumnValue(3), CultureInfo.InvariantCulture);
                            }
                        }
                        else if (artefactType == CaptureSolutionArtefactType.DocumentGroup) //Doc Group Id
                        {
                            if (!drs.IsDBNull(4))
                            {
                                artefacts.ExtractionGroupIdentity.Id = BinaryConverter.ConvertByteToString((byte[])drs.GetColumnValue(4));
                                artefacts.ExtractionGroupIdentity.Name = Convert.ToString(drs.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                                artefacts.ExtractionGroupIdentity.Version = Convert.ToDouble(drs.GetColumnValue(6), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return artefacts;
        }

        /// <summary>
        /// Raises NameAlreadyInUse if any row with the trimmed name exists for a different solution
        /// id. With no id given, any row with that name counts, which suits a solution that has not
        /// been saved yet.
        /// </summary>
        public void CheckIsNameInUseForAnotherCaptureSolution(string captureSolutionId, string captureSolutionName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionName", captureSolutionName);

            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand dbCommand = null;

                // All versions are searched, so a name used only by an older version of another
                // solution still counts as taken; the database collation decides case sensitivity.
                strSQL = @"SELECT NAME 
                        FROM CAPTURE_SOLUTION  
                        WHERE NAME = @Name ";

                // Excluding the solution's own id lets it keep its name across versions without
                // clashing with itself.
                if (!String.IsNullOrEmpty(captureSolutionId))
                {
                    strSQL += " AND ID != @Id ";
                }

                dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@Name", DbType.String, captureSolutionName.Trim());

                if (!String.IsNullOrEmpty(captureSolutionId))
                {
                    dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionId));
                }

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    // One row is enough; the exception leaves the using block, which disposes the
                    // reader.
                    if (dr.Read())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NameAlreadyInUse, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }

        /// <summary>
        /// Despite the name, this returns the version after the stored maximum. It reads
        /// MAX(VERSION) for the id, or 0.0 when there are no rows, and applies
        /// CaptureSolution.IncrementVersion with the major or minor choice.
        /// </summary>
        public double GetCaptureSolutionMaxVersion(string captureSolutionId, bool nextMajorVersion)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionId", captureSolutionId);

            double maxVersion = 0.0;

            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand dbCommand = null;

                strSQL = @"SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = @Id";

                dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionId));

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    // MAX over no rows returns one NULL row, and that is why the IsDBNull check
                    // keeps maxVersion at 0.0 for a new id.
                    if (dr.Read() && !dr.IsDBNull(0))
                    {
                        maxVersion = Convert.ToDouble(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // A temporary solution is used so that the result follows the same increment rule
                // that CaptureSolution applies to itself.
                CaptureSolution tempSolution = new CaptureSolution() {Version = maxVersion};
                tempSolution.IncrementVersion(nextMajorVersion);
                maxVersion = tempSolution.Version;
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return maxVersion;
        }

        /// <summary>
        /// Returns the resource locking the latest version of a capture object, or null. Null
        /// covers both an unlocked object and an id with no row, and only the resource Id is
        /// filled, not its name.
        /// </summary>
        public ResourceIdentity IsDocumentGroupLocked(DocumentGroupIdentity documentGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

            ResourceIdentity lockedBy = null;
            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand dbCommand = null;

                // The same @DocumentGroupId parameter is used twice, once for the row and once for
                // the latest-version subquery.
                strSQL = @"SELECT LOCKED_BY_USER FROM CAPTURE_OBJECT WHERE ID = @DocumentGroupId AND VERSION =
                            (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @DocumentGroupId)";

                dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@DocumentGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupIdentity.Id));

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    // An empty result set and a NULL LOCKED_BY_USER both leave lockedBy null.
                    if (dr.Read() && !dr.IsDBNull(0))
                    {
                        lockedBy = new ResourceIdentity();
                        lockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
            catch (UserException)
            {
                // User exceptions are rethrown as they are, so only DbException is wrapped as a
                // system exception.
                throw;
            }

            return lockedBy;
        }

        /// <summary>
        /// Works the same way as IsDocumentGroupLocked against CAPTURE_OBJECT, only under a
        /// different parameter name; null means unlocked or not found.
        /// </summary>
        public ResourceIdentity IsClassificationGroupLocked(ClassificationGroupIdentity classificationGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

            ResourceIdentity lockedBy = null;
            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand dbCommand = null;

                strSQL = @"SELECT LOCKED_BY_USER FROM CAPTURE_OBJECT WHERE ID = @ClassificationGroupId AND VERSION = 
                                        (SELECT MAX(VERSION) FROM CAPTURE_OBJECT WHERE ID = @ClassificationGroupId)";

                dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@ClassificationGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(classificationGroupIdentity.Id));

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    if (dr.Read() && !dr.IsDBNull(0))
                    {
                        lockedBy = new ResourceIdentity();
                        lockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
            catch (UserException)
            {
                throw;
            }

            return lockedBy;
        }

        /// <summary>
        /// Reports who holds the lock on the latest version of a solution, or null.
        /// LockCaptureSolution and UnlockCaptureSolution act on the same row.
        /// </summary>
        public ResourceIdentity IsCaptureSolutionLocked(CaptureSolutionIdentity captureSolutionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("captureSolutionIdentity", captureSolutionIdentity);

            ResourceIdentity lockedBy = null;
            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand dbCommand = null;

                // Only the highest version row is read, matching the row that the lock and unlock
                // statements update.
                strSQL = @"SELECT LOCKED_BY FROM CAPTURE_SOLUTION WHERE ID = @CaptureSolutionId AND VERSION = 
                                        (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = @CaptureSolutionId)";

                dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@CaptureSolutionId", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionIdentity.Id));

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    if (dr.Read() && !dr.IsDBNull(0))
                    {
                        lockedBy = new ResourceIdentity();
                        lockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
            catch (UserException)
            {
                throw;
            }

            return lockedBy;
        }

        /// <summary>
        /// Lists the solutions whose latest association version links to the given artefact, one
        /// entry per solution with id and name. Only the Id and Name of each identity are set.
        /// </summary>
        public CaptureSolutionIdentityCollection IsArtefactInCaptureSolution(CaptureSolutionArtefactType artefactType, string artefactId)
        {
            ArgumentValidator.ValidateForNotNull("artefactId", artefactId);

            CaptureSolutionIdentityCollection captureSolutions = new CaptureSolutionIdentityCollection();

            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand dbCommand = null;

                // DISTINCT is needed because joining to CAPTURE_SOLUTION multiplies each matching
                // association by the number of solution rows for that id.
                strSQL = @"SELECT DISTINCT ID, NAME FROM CAPTURE_SOLUTION CS
                        inner join CAPTURE_SOLUTION_ASSOCIATION CSA ON CS.ID = CSA.CAPTURE_SOLUTION_ID
                        WHERE 
                        ID = CSA.CAPTURE_SOLUTION_ID 
                        AND CSA.ARTEFACT_ID = @artefactId  
                        AND CSA.ARTEFACT_TYPE = @artefactType
                        AND CSA.VERSION = (select MAX(VERSION) FROM CAPTURE_SOLUTION_ASSOCIATION where CAPTURE_SOLUTION_ID = CS.ID)";

                dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@artefactId", DbType.Binary, BinaryConverter.ConvertStringToByte(artefactId));

                // A document group is searched as a classification group association; the enum is
                // remapped before binding, so the DocumentGroup value itself is never queried.
                if (artefactType == CaptureSolutionArtefactType.DocumentGroup)
                {
                    artefactType = CaptureSolutionArtefactType.ClassificationGroup;
                }

                dba.AddInParameter(dbCommand, "@artefactType", DbType.Int16, artefactType);

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    while (dr.Read())
                    {
                        CaptureSolutionIdentity captureSolutionIdentity = new CaptureSolutionIdentity();
                        captureSolutionIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        captureSolutionIdentity.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        captureSolutions.Add(captureSolutionIdentity);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return captureSolutions;
        }

        /// <summary>
        /// Returns every distinct training documents folder id referenced by any version of any
        /// solution, so a folder used only by an older version is still included.
        /// </summary>
        public StringCollection GetAllTrainingDocumentsFolderIds()
        {
            var result = new StringCollection();
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);
                // DISTINCT removes repeats across solutions and versions, and the IS NOT NULL
                // filter lets the byte[] cast below run without a null check.
                const string sql = 
                    @"SELECT
                              DISTINCT TRAINING_DOCUMENTS_FOLDER_ID
                            FROM
                              CAPTURE_SOLUTION
                            WHERE
                              TRAINING_DOCUMENTS_FOLDER_ID IS NOT NULL;";

                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                using (var dr = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (dr.Read())
                    {
                        var val = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        result.Add(val);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return result;
        }

        /// <summary>
        /// Counts solutions rather than rows: COUNT(DISTINCT ID) counts each id once however many
        /// versions it has. For example, ids A (0.1 and 1.0) and B (1.0) give 2.
        /// </summary>
        public int GetNumberOfQuickCaptureSolutions()
        {
            int count = 0;
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                string strSQL = "SELECT COUNT(DISTINCT ID) FROM CAPTURE_SOLUTION";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(strSQL);

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    if (dr.Read())
                    {
                        count = Convert.ToInt32(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return count;
        }

        /// <summary>
        /// Returns true only if a row exists for the exact id and version. Another version of the
        /// same id does not count.
        /// </summary>
        public bool HasCaptureSolutionBeenSaved( CaptureSolutionIdentity identity )
        {
            ArgumentValidator.ValidateForNotNull("identity", identity );

            try
            {
                const string sql = " Select ID\r\n" +
                                   "\t\t\t\t\t\t\t    FROM CAPTURE_SOLUTION\r\n" +
                                   "\t\t\t\t\t\t\t    WHERE ID = @Id AND VERSION = @Version";

                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

            
                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id) );
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, identity.Version );

               

                using( DatabaseReader dr = databaseAccessor.ExecuteReader( databaseCommand ) )
                {
                    if (dr.Read())
                    {
                        // Returning from inside the using block still disposes the reader before
                        // the method exits.
                        return true;
                    }
              
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return false;
        }

        /// <summary>
        /// Reads PackageId from the latest version's XML on the database side, without
        /// deserialising the whole document. A missing row raises ObjectHasBeenDeleted.
        /// </summary>
        public string GetPackageId(string captureSolutionId)
        {
            #region parameter validations
            ArgumentValidator.ValidateStringForNotNullOrEmpty("captureSolutionId", captureSolutionId);
            #endregion

            string packageId = null;

            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);
                DatabaseCommand dbCommand = null;

                // This uses the xml column's value() method with an XPath that takes the first
                // PackageId node. A row whose XML lacks the node still returns a row, with a NULL
                // value.
                strSQL = @"SELECT DATA_XML.value('(/CaptureSolution/PackageId)[1]', 'nvarchar(32)')
                        FROM CAPTURE_SOLUTION AS CS
                        WHERE ID = @Id AND CS.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_SOLUTION WHERE ID = CS.ID)";

                dbCommand = dba.GetSqlStringCommand(strSQL);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionId));

                using (DatabaseReader dr = dba.ExecuteReader(dbCommand))
                {
                    if (dr.Read())
                    {
                        packageId = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // No row means the id does not exist, which is reported the same way as in
                        // the other single-solution reads.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ObjectHasBeenDeleted, null);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return packageId;
        }

        /// <summary>
        /// Returns the stored access key from the latest version's XML exactly as stored, so it is
        /// still encrypted with the current security key. If there is no row, the result is an
        /// empty string.
        /// </summary>
        public string GetAzureBlobStorageAccessKey(string captureSolutionId)
        {
            var accessKey = string.Empty;

            try
            {
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                // TOP 1 with ORDER BY VERSION DESC picks the latest version, in the same way as
                // the MAX(VERSION) subqueries elsewhere.
                const string sql = @"SELECT TOP 1 DATA_XML.value('(/CaptureSolution/AzureBlobStorageImportSettings/StorageAccountAccessKey)[1]', 'VARCHAR(MAX)') FROM CAPTURE_SOLUTION WHERE ID = @Id ORDER BY VERSION DESC";

                var databaseCommand = databaseAccessor.GetSqlStringCommand(sql);

                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(captureSolutionId));

                using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // Convert.ToString turns a missing node, which arrives as NULL, into an
                        // empty string rather than null.
                        accessKey = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException databaseException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, databaseException);
            }

            return accessKey;
        }
        
        /// <summary>
        /// Fetches the count of the number of capture solutions that use Gen AI as the classification type
        /// Has to be used carefully since DATA_XML column can be huge 
        /// Not to be run frequently
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfCaptureSolutionsEnabledForGenAiClassification()
        {
            try
            {
                var dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Current);

                // ROW_NUMBER over each ID, ordered by VERSION descending, marks the latest version
                // as 1, so the count covers one row per solution. A solution whose latest XML
                // lacks the node yields NULL, and the <> comparison does not count it.
                const string sql = @"
                WITH RankedSolutions AS (
                    SELECT 
                        ID,
                        VERSION,
                        DATA_XML,
                        ROW_NUMBER() OVER (PARTITION BY ID ORDER BY VERSION DESC) AS RowNumber
                    FROM CAPTURE_SOLUTION
                )
                SELECT COUNT(ID)
                FROM RankedSolutions
                WHERE RowNumber = 1 
                  AND DATA_XML.value('(/CaptureSolution/GenerativeAIClassificationType/text())[1]', 'NVARCHAR(MAX)') <> 'GenerativeAIClsNotUsed'";

                var dbCommand = dba.GetSqlStringCommand(sql);
                // The timeout comes from application settings instead of the command default,
                // because this query scans and parses DATA_XML for every row.
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // ExecuteScalar returns the single COUNT value, converted here to int.
                var numberOfCaptureSolutionsUsingGenAi = Convert.ToInt32(dba.ExecuteScalar(dbCommand), CultureInfo.InvariantCulture);
                return numberOfCaptureSolutionsUsingGenAi;
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }
        }
        



        #endregion

        #region Internal methods
        /// <summary>
        /// Gets all Capture Solutions which have enabled Azure Blob Storage Import
        /// </summary>
        /// <returns>
        /// Collection of Capture Solutions
        /// </returns>
        internal CaptureSolutionCollection GetCaptureSolutions(string oldSecurityKey)
        {
            var captureSolutions = new CaptureSolutionCollection();

            try
            {
                // The query reads DATA_XML from every row, so each saved version is returned
                // separately; EncryptWithNewSecurityKey relies on this to update every version.
                const string sql = "SELECT DATA_XML FROM CAPTURE_SOLUTION";

                var dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Current);

                var dbCommand = dba.GetSqlStringCommand(sql);

                using (var databaseReader = dba.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        // Only non-null column values are deserialised; each resulting object
                        // carries its own Id and Version from the XML.
                        if (databaseReader.GetColumnValue(0) != null)
                        {
                            var captureSolution = (CaptureSolution)XmlConverter.ConvertFromXml(Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(CaptureSolution));

                            // Solutions without settings, or with import disabled, are skipped, so
                            // their stored keys are left as they are.
                            if (captureSolution.AzureBlobStorageImportSettings != null && captureSolution.AzureBlobStorageImportSettings.Enabled)
                            {
                                captureSolutions.Add(captureSolution);
                            }
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ExceptionOccurredAccessingDatabase, dbe);
            }

            return captureSolutions;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reloads the solution's access lists from the security repository for its Id and Version.
        /// Maintenance tokens and functional resources are filled from one collection.
        /// </summary>
        private void GetAccessTokens(CaptureSolution solution)
        {
            // A null solution or Id makes this a no-op; GetCaptureSolution calls it after loading,
            // with the Id taken from the XML.
            if (solution != null && solution.Id != null)
            {
                ResourceAccessCollection resourceAccessCollection = RepositoryFactory.CreateSecurityRepository().GetResourceAccessTokens(solution.Id, solution.Version);

                // Both lists are cleared first, so values that came from the XML are replaced
                // rather than merged with the repository's tokens.
                solution.MaintenanceAccessTokens.Clear();
                solution.FunctionalAccessResources.Clear();
                //set maintenance tokens and functional resources from this collection
                foreach (ResourceAccess ra in resourceAccessCollection)
                {
                    // Maintenance tokens keep the whole ResourceAccess; every other access type
                    // adds only its ResourceIdentity to FunctionalAccessResources.
                    if (ra.AccessType == AccessType.MaintenanceAccess)
                    {
                        solution.MaintenanceAccessTokens.Add(ra);
                    }
                    else  //if the access type is not maintenance. it has to be creation. 
                    //and with this the resource has been given the functional access that has been given so far in security tokens
                    {
                        solution.FunctionalAccessResources.Add(ra.ResourceIdentity);
                    }
                }
            }
        }

        #endregion
    }
}
