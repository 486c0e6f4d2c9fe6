/*
 * Stores and reads document type variants and their activity variants in the SQL Server tables
 * DOC_TYPE_VARIANT and DOC_TYPE_ACTIVITY_VARIANT, where rows are identified by a binary unique id
 * and a numeric version. Saving does not change variant content in place: SaveVariant inserts a
 * new row, giving a new variant a GUID and version 1 and an existing one its next version, and
 * then inserts the activity variant rows against that same id and version. Readers pick either an
 * exact version or the highest one through MAX(VERSION) subqueries, rebuild ignored-field
 * collections from the wrapped XML the writers store, and attach the activity variants of the
 * version they read. Locking is a LOCKED_BY column on the latest version row, set and cleared by
 * conditional updates that report failure through the affected-row count. Database errors become
 * user exceptions for key and name clashes and system exceptions otherwise, while import calls
 * collect clashes as duplicate entries instead of throwing.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Search;
    using DalsaTix.Integration.Common.Xml;
    using DalsaTix.Repository.SqlCommon.SqlGenerators;

    /// <summary>
    /// Repository class for DocumentTypeVariant
    /// </summary>
    public class DocumentTypeVariantCommonRepository : BaseRepository, IDocumentTypeVariantRepository
    {
        /// <summary>
        /// Base version
        /// </summary>
        private const double BASEVERSION = 1;

        /// <summary>
        /// Adds document type variants.
        /// </summary>
        /// <param name="documentTypeVariants">The document type variants.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        /// <returns>Returns the import item validation data </returns>
        public ProcessImportItemValidationData AddDocumentTypeVariants(DocumentTypeVariantCollection documentTypeVariants, ResourceIdentity lastModifiedResource)
        {
            // Runs each variant through AddVariant in import mode and merges the per-variant
            // results into one object. In import mode AddVariant turns id and name clashes into
            // DuplicateData entries and other user errors into ImportErrorDetails, so one bad
            // variant does not stop the rest. Only an exception escaping AddVariant ends the loop,
            // and variants inserted by earlier iterations stay in the database.
            ArgumentValidator.ValidateForNotNull("documentTypeVariants", documentTypeVariants);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            ProcessImportItemValidationData processImportItemValidationData = new ProcessImportItemValidationData();

            foreach (DocumentTypeVariant variant in documentTypeVariants)
            {
                try
                {
                    ProcessImportItemValidationData processImportItemValidationDataForVariant = this.AddVariant(variant, lastModifiedResource, true);
                    // AddVariant adds at most one duplicate entry per call, because only one of
                    // its catch clauses can run, so copying element 0 carries over the whole
                    // duplicate result for this variant. ModifiedData is merged the same way,
                    // taking only its first element when one is present.
                    if (processImportItemValidationDataForVariant.DuplicateData != null && processImportItemValidationDataForVariant.DuplicateData.Count > 0)
                    {
                        processImportItemValidationData.DuplicateData.Add(processImportItemValidationDataForVariant.DuplicateData[0]);
                    }

                    if (processImportItemValidationDataForVariant.ModifiedData != null && processImportItemValidationDataForVariant.ModifiedData.Count > 0)
                    {
                        processImportItemValidationData.ModifiedData.Add(processImportItemValidationDataForVariant.ModifiedData[0]);
                    }

                    // Error details are copied one by one, since in import mode AddVariant reports
                    // a user error for the variant here instead of throwing it.
                    if (processImportItemValidationDataForVariant.ImportErrorDetailsCollection != null)
                    {
                        foreach (ImportErrorDetails importErrorDetails in processImportItemValidationDataForVariant.ImportErrorDetailsCollection)
                        {
                            processImportItemValidationData.ImportErrorDetailsCollection.Add(importErrorDetails);
                        }
                    }
                }
                catch (DbException err)
                {
                    // A DbException reaching this point is wrapped as an Unknown system exception
                    // and aborts the import of the remaining variants in the collection.
                    throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, err);
                }
            }

            return processImportItemValidationData;
        }

        /// <summary>
        /// Adds a document type variant.
        /// </summary>
        /// <param name="documentTypeVariant">The document type variant.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns>Returns the import item validation data </returns>
        public ProcessImportItemValidationData AddVariant(DocumentTypeVariant documentTypeVariant, ResourceIdentity lastModifiedResource, bool isImport)
        {
            // Stamps the variant with the modifying resource and, when unset, the current time,
            // then saves it through SaveVariant. isImport decides how failures surface: for
            // imports, clashes on the id or the name become a duplicate entry and other user
            // errors become an error entry in the returned data, while for interactive saves the
            // exceptions are thrown. When the save succeeds the returned object carries no entries
            // added by this method.
            ArgumentValidator.ValidateForNotNull("documentTypeVariant", documentTypeVariant);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);

            ProcessImportItemValidationData processImportItemValidationData = new ProcessImportItemValidationData();

            try
            {
                documentTypeVariant.LastModifiedByUser = lastModifiedResource.Id;
                DateTime datetimenow = DateTime.Now;
                // LastModifiedDateTime is only filled when it still holds the default DateTime
                // value, so an imported variant keeps the timestamp it arrived with while a new
                // one gets the present local time.
                if (documentTypeVariant.LastModifiedDateTime == default(DateTime))
                {
                    documentTypeVariant.LastModifiedDateTime = datetimenow;
                }

                // SaveVariant can throw a UserException itself when its name check fails before
                // any insert runs, which is why both exception types are caught below.
                this.SaveVariant(documentTypeVariant, isImport);
            }
            catch (DbException dbException)
            {
                // For imports, both a primary-key violation and a unique-constraint violation are
                // recorded as a duplicate, identified by the variant's id and name, rather than
                // thrown; any other database error still aborts with an Unknown system exception.
                if (isImport)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                    {
                        ProcessImportDuplicateItem processImportDuplicateItem = new ProcessImportDuplicateItem();
                        processImportDuplicateItem.Id = documentTypeVariant.VariantIdentity.Id;
                        processImportDuplicateItem.Name = documentTypeVariant.VariantIdentity.Name;
                        processImportItemValidationData.DuplicateData.Add(processImportDuplicateItem);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, dbException);
                    }
                }
                else
                {
                    // Outside imports only the unique-constraint case becomes a user-facing error;
                    // a primary-key clash falls through to the Unknown system exception that
                    // follows.
                    if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.UniqueDocumentTypeVariantName, dbException);
                    }

                    throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, dbException);
                }
            }
            catch (UserException userException)
            {
                // An exception created in the DbException handler above is not caught by this
                // clause, because a catch clause only sees exceptions thrown from its try block;
                // this clause handles the UserException raised by the name check inside
                // SaveVariant.
                if (isImport)
                {
                    // Name and id clashes reported as user errors are folded into the same
                    // duplicate list as database clashes, so an import caller sees one kind of
                    // entry for both.
                    if (userException.ErrorCode == ErrorCode.UniqueDocumentTypeVariantName || userException.ErrorCode == ErrorCode.DocumentTypeVariantIdAlreadyExists)
                    {
                        ProcessImportDuplicateItem processImportDuplicateItem = new ProcessImportDuplicateItem();
                        processImportDuplicateItem.Id = documentTypeVariant.VariantIdentity.Id;
                        processImportDuplicateItem.Name = documentTypeVariant.VariantIdentity.Name;
                        processImportItemValidationData.DuplicateData.Add(processImportDuplicateItem);
                    }
                    else
                    {
                        // Any other user error is recorded with the exception message against the
                        // variant's id and name, and the import carries on with the next variant.
                        ImportErrorDetails importItemValidationError = new ImportErrorDetails();
                        importItemValidationError.Id = documentTypeVariant.VariantIdentity.Id;
                        importItemValidationError.Name = documentTypeVariant.VariantIdentity.Name;
                        importItemValidationError.Error = userException.Message;
                        processImportItemValidationData.ImportErrorDetailsCollection.Add(importItemValidationError);
                    }
                }
                else
                {
                    // A bare throw passes the UserException on to interactive callers with its
                    // original stack trace.
                    throw;
                }
            }

            return processImportItemValidationData;
        }

        /// <summary>
        /// Saves the document type variant.
        /// </summary>
        /// <param name="documentTypeVariant">The document type variant.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns>Returns the identity of the document type variant</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        public VariantIdentity SaveDocumentTypeVariant(DocumentTypeVariant documentTypeVariant, bool isImport = false)
        {
            // Public save path for interactive use; isImport defaults to false, so an existing
            // variant is stored as its next version. Database clashes are translated into two
            // specific user errors, while the UserException from the name check in SaveVariant is
            // not caught here and reaches the caller unchanged.
            ArgumentValidator.ValidateForNotNull("documentTypeVariant", documentTypeVariant);

            VariantIdentity documentTypeVariantIdentity = new VariantIdentity();
            try
            {
                // The identity SaveVariant returns is the variant's own VariantIdentity object,
                // now holding the generated id or the new version, so the placeholder created
                // above is replaced.
                documentTypeVariantIdentity = this.SaveVariant(documentTypeVariant, isImport);
            }
            catch (DbException dbException)
            {
                // Primary-key violations map to DocumentTypeVariantIdAlreadyExists,
                // unique-constraint violations to UniqueDocumentTypeVariantName, and any other
                // database error to an Unknown system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeVariantIdAlreadyExists, dbException);
                }
                else if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueDocumentTypeVariantName, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, dbException);
            }

            return documentTypeVariantIdentity;
        }

        /// <summary>
        /// Copies the document type variant.
        /// </summary>
        /// <param name="variantIdentity">The document type variant identity.</param>
        /// <param name="resource">The resource.</param>
        /// <returns>Returns the copied document type variant</returns>
        public DocumentTypeVariant CopyDocumentTypeVariant(VariantIdentity variantIdentity, ResourceIdentity resource)
        {
            // Loads a variant, turns it into a new variant with its own id, version 1 and a free
            // name, and saves it together with copies of its activity variants. The copy is
            // stamped with the copying resource as last modifier and as lock holder, so the new
            // variant is stored already locked to that resource.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            DocumentTypeVariant documentTypeVariant = null;
            try
            {
                // GetDocumentTypeVariant returns the highest version when the identity's version
                // is 0 and otherwise that exact version, together with that version's activity
                // variants.
                documentTypeVariant = this.GetDocumentTypeVariant(variantIdentity);
                documentTypeVariant.LastModifiedByUser = resource.Id;
                documentTypeVariant.LastModifiedDateTime = DateTime.Now;
                documentTypeVariant.LockedBy = resource;
                // Clearing the id and setting version 0 makes SaveVariant treat the copy as new:
                // it generates a fresh GUID and assigns BASEVERSION, so the copy starts at version
                // 1 whatever version the source had.
                documentTypeVariant.VariantIdentity.Id = null;
                documentTypeVariant.VariantIdentity.Version = 0;
                // The id is already null here, so GetUniqueDocumentVariantCopyName treats any
                // variant with the candidate name in the same document type as taken, including
                // the source itself. For a source named Invoice, the first candidate Invoice is
                // therefore taken and the loop moves on to the helper's name for copy 1, then copy
                // 2, until a name is free.
                documentTypeVariant.VariantIdentity.Name = this.GetUniqueDocumentVariantCopyName(documentTypeVariant.VariantIdentity.Name, documentTypeVariant.VariantIdentity.Id, documentTypeVariant.DocTypeIdentity, 1);

                foreach (DocumentTypeActivityVariant documentTypeActivityVariant in documentTypeVariant.ActivityVariants)
                {
                    // Clearing each activity variant id makes SaveActivityVariants generate new
                    // GUIDs for them. The parent identity fields are cleared too, but
                    // SaveActivityVariants writes the parent id and version taken from the variant
                    // being saved, not from these fields.
                    documentTypeActivityVariant.ActivityVariantIdentity.Id = null;
                    documentTypeActivityVariant.DocumentVariantIdentity.Id = null;
                    documentTypeActivityVariant.DocumentVariantIdentity.Version = 0;
                }

                // SaveVariant repeats the name check before inserting and, on success, writes the
                // variant row and then every activity variant row of the copy.
                documentTypeVariant = this.SaveCopyOfVariant(documentTypeVariant);
            }
            catch (DbException dbException)
            {
                // Id and name clashes during the copy map to the same user errors as an ordinary
                // save; other database errors become an Unknown system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeVariantIdAlreadyExists, dbException);
                }
                else if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueDocumentTypeVariantName, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, dbException);
            }

            return documentTypeVariant;
        }

        /// <summary>
        /// Copies the activity variant.
        /// </summary>
        /// <param name="documentVariantIdentity">The document variant identity.</param>
        /// <param name="activityVariantIdentity">The activity variant identity.</param>
        /// <returns>Returns the copied activity variant</returns>
        public DocumentTypeActivityVariant CopyActivityVariant(VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            // Copies one activity variant within the same document variant version under a new id
            // and a generated name. The first name is built with copy number 1, and copyNumber is
            // then 2, which SaveCopyOfActivityVariant uses for its first retry when that name is
            // already taken.
            ArgumentValidator.ValidateForNotNull("activityVariantIdentity", activityVariantIdentity);
            ArgumentValidator.ValidateForNotNull("documentVariantIdentity", documentVariantIdentity);

            DocumentTypeActivityVariant documentTypeActivityVariant = null;
            try
            {
                // The activity variant is looked up by id when the passed identity has one and by
                // name otherwise, within the given document variant id and version.
                documentTypeActivityVariant = this.GetActivityVariant(documentVariantIdentity, activityVariantIdentity);
                documentTypeActivityVariant.ActivityVariantIdentity.Id = null;

                short copyNumber = 1;
                // The postfix increment passes 1 to GetNewVariantName and leaves copyNumber at 2
                // for the following call.
                documentTypeActivityVariant.ActivityVariantIdentity.Name = this.GetNewVariantName(documentTypeActivityVariant.ActivityVariantIdentity.Name, copyNumber++);
                // The retry base name is the Name on the identity passed in, not the name read
                // from the row.
                documentTypeActivityVariant = this.SaveCopyOfActivityVariant(documentTypeActivityVariant, activityVariantIdentity.Name, copyNumber);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeActivityVariantIdAlreadyExists, dbException);
                }
                else if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueDocumentTypeActivityVariantName, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, dbException);
            }

            return documentTypeActivityVariant;
        }

        /// <summary>
        ///  Adds an activity variant.
        /// </summary>
        /// <param name="activityVariant">The document type activity variant.</param>
        /// <returns>Returns the added activity varaint</returns>
        public ActivityVariantIdentity AddActivityVariant(DocumentTypeActivityVariant activityVariant)
        {
            // Inserts one activity variant row against the document variant id and version it
            // carries, and returns its id and name. The id is generated when absent; id and name
            // clashes become user errors naming the activity variant, and other database errors
            // become an Unknown system exception.
            ArgumentValidator.ValidateForNotNull("activityVariant", activityVariant);

            ActivityVariantIdentity activityVariantIdentity = new ActivityVariantIdentity();
            try
            {
                activityVariantIdentity = this.SaveActivityVariant(activityVariant);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeActivityVariantIdAlreadyExists, dbException);
                }
                else if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueDocumentTypeActivityVariantName, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, dbException);
            }

            return activityVariantIdentity;
        }

        /// <summary>
        /// Saves the variant.
        /// </summary>
        /// <param name="documentTypeVariant">The document type variant.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns>Returns the variant identity</returns>
        private VariantIdentity SaveVariant(DocumentTypeVariant documentTypeVariant, bool isImport = false)
        {
            // Every save inserts a new row: a new variant gets a GUID and version 1, an existing
            // one gets its next version outside imports, and an imported one keeps the version it
            // carries. The name check runs first, while a new variant's id is still empty, so any
            // existing variant with this name in the same document type makes it fail.
            if (!this.IsVariantNameUnique(documentTypeVariant.VariantIdentity.Name, documentTypeVariant.VariantIdentity.Id, documentTypeVariant.DocTypeIdentity))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.UniqueDocumentTypeVariantName);
            }

            DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // Before a new version row is written, any lock on the existing rows of this variant
            // is cleared, so earlier versions are not left locked; the new row takes its lock from
            // the LockedBy value being saved.
            if (documentTypeVariant.VariantIdentity != null && !string.IsNullOrEmpty(documentTypeVariant.VariantIdentity.Id))
            {
                this.UpdateVariantLock(documentTypeVariant.VariantIdentity);
            }

            // The statement is always an INSERT, so earlier versions remain as separate rows next
            // to the one written now.
            string query = "INSERT INTO DOC_TYPE_VARIANT (UNIQUE_ID,NAME,VERSION,DESCRIPTION,DOC_TYPE_ID,DOC_TYPE_VERSION,IGNORED_FIELDS,ACTIVE_FROM_DATE, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATE, LOCKED_BY) VALUES\r\n                            (@ID,@NAME,@VERSION,@DESCRIPTION,@DOCTYPEID,@DOCTYPEVERSION,@IGNORED_FIELDS,@ACTIVE_FROM_DATE, @LAST_MODIFIED_BY, @LAST_MODIFIED_DATE, @LOCKED_BY)";
            DatabaseCommand cmd = dba.GetSqlStringCommand(query);
            // Example: a variant with no id gets a fresh GUID and version 1, while an existing
            // variant stored as versions 1 to 3 is saved as version 4 when isImport is false,
            // because GetNextVariantVersion adds 1 to MAX(VERSION).
            if (string.IsNullOrEmpty(documentTypeVariant.VariantIdentity.Id))
            {
                documentTypeVariant.VariantIdentity.Id = BinaryConverter.GenerateGuid();
                documentTypeVariant.VariantIdentity.Version = BASEVERSION;
            }
            else if (!isImport)
            {
                // Need to increment the version of the variant as we are updating an existing variant
                documentTypeVariant.VariantIdentity.Version = this.GetNextVariantVersion(documentTypeVariant.VariantIdentity);
            }

            // Ids travel as strings in the model and are converted to bytes for the binary
            // columns; the same conversion is applied to the document type, modifier and lock
            // holder ids.
            dba.AddInParameter(cmd, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeVariant.VariantIdentity.Id));
            dba.AddInParameter(cmd, "@NAME", DbType.String, documentTypeVariant.VariantIdentity.Name);
            dba.AddInParameter(cmd, "@VERSION", DbType.Decimal, documentTypeVariant.VariantIdentity.Version);
            dba.AddInParameter(cmd, "@DESCRIPTION", DbType.String, documentTypeVariant.Description);
            dba.AddInParameter(cmd, "@DOCTYPEID", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeVariant.DocTypeIdentity.Id));
            dba.AddInParameter(cmd, "@DOCTYPEVERSION", DbType.Decimal, documentTypeVariant.DocTypeIdentity.Version);
            // Ignored fields are stored as the serialized collection with its XML declaration
            // removed and wrapped in a VariantFieldCollection element. The declaration has to go
            // because XML allows it only at the very start of a document, and the readers in this
            // class take the wrapper's inner XML and deserialize that back into the collection.
            string dataXml = XmlConverter.ConvertToXml(documentTypeVariant.IgnoredFields);
            StringBuilder sb = new StringBuilder();
            sb.Append("<VariantFieldCollection>");
            dataXml = dataXml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
            sb.Append(dataXml);
            sb.Append("</VariantFieldCollection>");
            dba.AddInParameter(cmd, "@IGNORED_FIELDS", DbType.String, sb.ToString());
            // ValidFrom may be null; the active-variant queries treat a NULL ACTIVE_FROM_DATE as
            // active at any time.
            dba.AddInParameter(cmd, "@ACTIVE_FROM_DATE", DbType.DateTime, documentTypeVariant.ValidFrom);
            dba.AddInParameter(cmd, "@LAST_MODIFIED_BY", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeVariant.LastModifiedByUser));
            dba.AddInParameter(cmd, "@LAST_MODIFIED_DATE", DbType.DateTime, documentTypeVariant.LastModifiedDateTime);

            // LockedBy itself must be present here, only its Id may be empty; an empty id is
            // stored as NULL, which the lock queries read as not locked.
            if (!string.IsNullOrEmpty(documentTypeVariant.LockedBy.Id))
            {
                dba.AddInParameter(cmd, "@LOCKED_BY", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeVariant.LockedBy.Id));
            }
            else
            {
                dba.AddInParameter(cmd, "@LOCKED_BY", DbType.Binary, DBNull.Value);
            }

            // The variant row is written before the activity rows, and the version set above must
            // already be final because SaveActivityVariants writes the same id and version into
            // each activity row.
            dba.ExecuteNonQuery(cmd);

            this.SaveActivityVariants(documentTypeVariant);

            return documentTypeVariant.VariantIdentity;
        }

        /// <summary>
        /// Updates the variant lock.
        /// </summary>
        /// <param name="variantIdentity">The document type variant Identity.</param>
        private void UpdateVariantLock(VariantIdentity variantIdentity)
        {
            // Clears LOCKED_BY on every stored version of the variant, not only the latest one.
            // Rows already unlocked are left alone by the IS NOT NULL condition, and a variant
            // with no rows makes the update a no-op.
            ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("Variant Id", variantIdentity.Id);

            try
            {
                string sql = @"UPDATE DOC_TYPE_VARIANT 
                                SET LOCKED_BY = NULL  
                                WHERE UNIQUE_ID = @VariantId AND LOCKED_BY IS NOT NULL";

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sql);
                dba.AddInParameter(dbCommand, "@VariantId", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }
        }

        /// <summary>
        /// Saves the activity variant.
        /// </summary>
        /// <param name="activityVariant">The document type activity variant.</param>
        /// <returns>Returns the activity variant</returns>
        private ActivityVariantIdentity SaveActivityVariant(DocumentTypeActivityVariant activityVariant)
        {
            // Preconditions: the activity variant has a name and its parent document variant has
            // an id and a version. The version is cast to int before the count check, so a version
            // such as 0.5 is checked as 0.
            ArgumentValidator.ValidateForNotNull("Activity Variant Name", activityVariant.ActivityVariantIdentity.Name);
            ArgumentValidator.ValidateForNotNull("Document Variant Id", activityVariant.DocumentVariantIdentity.Id);
            ArgumentValidator.ValidateCountGreaterThanZero("Document Variant Version", (int)activityVariant.DocumentVariantIdentity.Version);

            ActivityVariantIdentity activityVariantIdentity = new ActivityVariantIdentity();

            DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            string query = "INSERT INTO DOC_TYPE_ACTIVITY_VARIANT (UNIQUE_ID, VARIANT_ID, VARIANT_VERSION, NAME, IGNORED_FIELDS) VALUES\r\n                         (@ID, @VARIANT_ID, @VARIANT_VERSION, @NAME, @IGNORED_FIELDS)";
            DatabaseCommand cmd = dba.GetSqlStringCommand(query);

            // A missing id gets a new GUID that is written back onto the passed object, so a retry
            // with the same object reuses that id.
            if (string.IsNullOrEmpty(activityVariant.ActivityVariantIdentity.Id))
            {
                activityVariant.ActivityVariantIdentity.Id = BinaryConverter.GenerateGuid();
            }

            dba.AddInParameter(cmd, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(activityVariant.ActivityVariantIdentity.Id));
            dba.AddInParameter(cmd, "@VARIANT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(activityVariant.DocumentVariantIdentity.Id));
            // Unlike SaveActivityVariants, the parent id and version come from the activity
            // variant's own DocumentVariantIdentity.
            dba.AddInParameter(cmd, "@VARIANT_VERSION", DbType.Decimal, activityVariant.DocumentVariantIdentity.Version);
            dba.AddInParameter(cmd, "@NAME", DbType.String, activityVariant.ActivityVariantIdentity.Name);
            // Ignored fields use the same wrapped XML format as the variant row, so
            // GetActivityVariant and GetDocumentTypeActivityVariants can read them back.
            string dataXml = XmlConverter.ConvertToXml(activityVariant.IgnoredFields);
            StringBuilder sb = new StringBuilder();
            sb.Append("<VariantFieldCollection>");
            dataXml = dataXml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
            sb.Append(dataXml);
            sb.Append("</VariantFieldCollection>");
            dba.AddInParameter(cmd, "@IGNORED_FIELDS", DbType.String, sb.ToString());

            dba.ExecuteNonQuery(cmd);
            // The returned identity is a new object holding only the id and name; its version is
            // left unset.
            activityVariantIdentity.Id = activityVariant.ActivityVariantIdentity.Id;
            activityVariantIdentity.Name = activityVariant.ActivityVariantIdentity.Name;

            return activityVariantIdentity;
        }

        /// <summary>
        /// Saves the activity variants.
        /// </summary>
        /// <param name="documentTypeVariant">The document type variant</param>
        private void SaveActivityVariants(DocumentTypeVariant documentTypeVariant)
        {
            // Inserts one DOC_TYPE_ACTIVITY_VARIANT row per activity variant, each tied to the
            // parent variant's id and the version SaveVariant has just assigned. A null or empty
            // collection writes nothing.
            DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            if (documentTypeVariant.ActivityVariants != null)
            {
                // Each row is sent as its own command and ExecuteNonQuery call, in collection
                // order.
                foreach (DocumentTypeActivityVariant activityVariant in documentTypeVariant.ActivityVariants)
                {
                    string query = "INSERT INTO DOC_TYPE_ACTIVITY_VARIANT (UNIQUE_ID, VARIANT_ID, VARIANT_VERSION, NAME, IGNORED_FIELDS) VALUES\r\n                            (@ID, @VARIANT_ID, @VARIANT_VERSION, @NAME, @IGNORED_FIELDS)";
                    DatabaseCommand cmd = dba.GetSqlStringCommand(query);
                    // Missing ids are generated and written back onto the activity variant, which
                    // is how the ids cleared by CopyDocumentTypeVariant become new ones.
                    if (string.IsNullOrEmpty(activityVariant.ActivityVariantIdentity.Id))
                    {
                        activityVariant.ActivityVariantIdentity.Id = BinaryConverter.GenerateGuid();
                    }

                    dba.AddInParameter(cmd, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(activityVariant.ActivityVariantIdentity.Id));
                    dba.AddInParameter(cmd, "@VARIANT_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeVariant.VariantIdentity.Id));
                    dba.AddInParameter(cmd, "@VARIANT_VERSION", DbType.Decimal, documentTypeVariant.VariantIdentity.Version);
                    dba.AddInParameter(cmd, "@NAME", DbType.String, activityVariant.ActivityVariantIdentity.Name);
                    string dataXml = XmlConverter.ConvertToXml(activityVariant.IgnoredFields);
                    StringBuilder sb = new StringBuilder();
                    sb.Append("<VariantFieldCollection>");
                    dataXml = dataXml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                    sb.Append(dataXml);
                    sb.Append("</VariantFieldCollection>");
                    dba.AddInParameter(cmd, "@IGNORED_FIELDS", DbType.String, sb.ToString());

                    dba.ExecuteNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Saves the copy of variant.
        /// </summary>
        /// <param name="documentTypeVariant">The document type variant.</param>
        /// <returns>Returns the saved document type variant</returns>
        private DocumentTypeVariant SaveCopyOfVariant(DocumentTypeVariant documentTypeVariant)
        {
            // Wraps SaveVariant for copies with isImport left false; the copy arrives with a null
            // id and version 0, so it is inserted as a new variant at version 1. Only primary-key
            // violations get a specific user error here; every other database error, including a
            // unique-constraint one, becomes an Unknown system exception.
            ArgumentValidator.ValidateForNotNull("documentTypeVariant", documentTypeVariant);

            try
            {
                this.SaveVariant(documentTypeVariant);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeVariantIdAlreadyExists, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, dbException);
            }

            return documentTypeVariant;
        }

        /// <summary>
        /// Saves the copy of activity variant.
        /// </summary>
        /// <param name="activityVariant">The document type activity variant.</param>
        /// <param name="originalName">Name of the original.</param>
        /// <param name="copyNumber">The copy number.</param>
        /// <returns>Returns the document type activity variant</returns>
        private DocumentTypeActivityVariant SaveCopyOfActivityVariant(DocumentTypeActivityVariant activityVariant, string originalName, short copyNumber)
        {
            // Inserts the copy and, when the name clashes with a unique constraint, renames it
            // from the original name with the next copy number and tries again by recursion. Trace
            // from CopyActivityVariant: the first insert uses copy 1 and receives copyNumber 2; if
            // that name is taken, copy 2 is tried and 3 is passed on, and so on until an insert
            // succeeds or fails for another reason.
            ArgumentValidator.ValidateForNotNull("activityVariant", activityVariant);

            try
            {
                this.SaveActivityVariant(activityVariant);
            }
            catch (DbException dbException)
            {
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeActivityVariantIdAlreadyExists, dbException);
                }
                else if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    // The postfix increment uses the current number for this name and hands the
                    // next one to the recursive call; the activity variant keeps the GUID assigned
                    // on its first attempt.
                    activityVariant.ActivityVariantIdentity.Name = this.GetNewVariantName(originalName, copyNumber++);
                    activityVariant = this.SaveCopyOfActivityVariant(activityVariant, originalName, copyNumber);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, dbException);
                }
            }

            // On success the same object comes back, carrying whichever name was finally inserted.
            return activityVariant;
        }

        /// <summary>
        /// Gets the new name of the variant.
        /// </summary>
        /// <param name="variantName">The variant name.</param>
        /// <param name="copyNumber">The copy number.</param>
        /// <returns>Returns the unique variant name</returns>
        private string GetNewVariantName(string variantName, short copyNumber)
        {
            // Copy names come from the shared StringHelper, built from the base name and copy
            // number with 40 passed as the length argument; the exact format is decided by the
            // helper.
            return StringHelper.GetDuplicateName(variantName, copyNumber, 40);
        }

        /// <summary>
        /// Gets the name of the unique document variant copy.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="variantId">The variant id.</param>
        /// <param name="documentTypeIdentity">Identity of the document type.</param>
        /// <param name="copyNumber">The copy number.</param>
        /// <returns>Returns the unique document variant copy name</returns>
        private string GetUniqueDocumentVariantCopyName(string originalName, string variantId, DocumentTypeIdentity documentTypeIdentity, short copyNumber)
        {
            // Starts with the original name and, while IsVariantNameUnique rejects it, asks
            // GetNewVariantName for the name with the current copy number and then increments it.
            // The base is always originalName, so candidates are copy 1, copy 2 and so on of the
            // original rather than copies of copies.
            string newDocumentVariantName = originalName;

            while (!this.IsVariantNameUnique(newDocumentVariantName, variantId, documentTypeIdentity))
            {
                newDocumentVariantName = this.GetNewVariantName(originalName, copyNumber++);
            }

            return newDocumentVariantName;
        }

        /// <summary>
        /// Determines whether [is variant name unique] [the specified variant name].
        /// </summary>
        /// <param name="variantName">Name of the variant.</param>
        /// <param name="existingVariantId">The existing variant id.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Returns true/false</returns>
        private bool IsVariantNameUnique(string variantName, string existingVariantId, DocumentTypeIdentity documentTypeIdentity)
        {
            // Looks up a variant with this name in the same document type, across all versions,
            // and reads only the first row returned. The name counts as free when no row exists,
            // or when that row's id equals existingVariantId and the id is not empty. Example:
            // saving variant X again under its own name returns true, while a new variant, whose
            // id is still empty, under a name already used returns false.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Variant Name", variantName);
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Document Type Id", documentTypeIdentity.Id);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The query does not filter by version, so a name held by any stored version of
                // another variant in this document type makes the name unavailable.
                StringBuilder selectQuery = new StringBuilder(@" SELECT UNIQUE_ID
					         FROM DOC_TYPE_VARIANT
					         WHERE NAME = @Name
                             AND DOC_TYPE_ID = @DocTypeId");
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery.ToString());
                dba.AddInParameter(dbCommand, "@Name", DbType.String, variantName);
                dba.AddInParameter(dbCommand, "@DocTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        // The comparison is an ordinal string comparison on the converted id, so
                        // existingVariantId only matches when it has the same textual form
                        // ConvertByteToString produces.
                        if (BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)) != existingVariantId || string.IsNullOrEmpty(existingVariantId))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }
        }

        /// <summary>
        /// To delete a document type variant
        /// </summary>
        /// <param name="variantIdentity">Identity of the variant.</param>
        /// <param name="deleteSpecificVersion">true is we need to delelte a spcific version, false if we need to delete upto a particular version.</param>
        public void DeleteDocumentTypeVariant(VariantIdentity variantIdentity, bool deleteSpecificVersion)
        {
            // Deletes variant rows and then the matching activity variant rows under the same
            // version rule. With deleteSpecificVersion the exact version goes; otherwise version 0
            // removes every version and any other number removes that version and all older ones.
            // Example: stored versions 1 to 5 and version 3 with deleteSpecificVersion false leave
            // versions 4 and 5.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("Document Variant Id", variantIdentity.Id);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sql = string.Empty;

                if (deleteSpecificVersion)
                {
                    sql = "DELETE FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @Id AND VERSION = @Version";
                }
                else if (variantIdentity.Version == 0)
                {
                    sql = "DELETE FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @Id";
                }
                else
                {
                    sql = "DELETE FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @Id AND VERSION <= @Version";
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sql);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                // @Version is only bound for a non-zero version, matching the branch that deletes
                // all versions without referring to it.
                if (variantIdentity.Version != 0)
                {
                    dba.AddInParameter(dbCommand, "@Version", DbType.Double, variantIdentity.Version);
                }

                dba.ExecuteNonQuery(dbCommand);
                // Activity rows are removed after the variant rows with the same id and version
                // rule, so the activity variants of each deleted version go with it.
                this.DeleteActivityVariants(variantIdentity, deleteSpecificVersion);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }
        }

        /// <summary>
        /// Deletes the activity variants.
        /// </summary>
        /// <param name="documentVariantIdentity">The document variant identity.</param>
        /// <param name="activityVariantIdentity">The activity variant identity.</param>
        public void DeleteActivityVariant(VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            // Removes an activity variant from one document variant version, identified by its id
            // when the id is not null and by its name otherwise. The version check casts to int
            // first, so a version of 0.5 is checked as 0.
            ArgumentValidator.ValidateForNotNull("documentVariantIdentity", documentVariantIdentity);
            ArgumentValidator.ValidateForNotNull("activityVariantIdentity", activityVariantIdentity);
            ArgumentValidator.ValidateForNotNull("Document Variant Id", documentVariantIdentity.Id);
            ArgumentValidator.ValidateCountGreaterThanZero("Document Variant Version", (int)documentVariantIdentity.Version);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder sql = new StringBuilder();
                sql.Append("DELETE FROM DOC_TYPE_ACTIVITY_VARIANT WHERE VARIANT_ID = @ID AND VARIANT_VERSION = @Version");

                // Only a null id switches the match to the name; an empty string still selects the
                // id condition.
                if (activityVariantIdentity.Id != null)
                {
                    sql.Append(" AND UNIQUE_ID = @ActivityVariantId");
                }
                else
                {
                    sql.Append(" AND NAME = @Name");
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sql.ToString());
                dba.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(documentVariantIdentity.Id));
                if (documentVariantIdentity.Version != 0)
                {
                    dba.AddInParameter(dbCommand, "@Version", DbType.Double, documentVariantIdentity.Version);
                }

                if (activityVariantIdentity.Id != null)
                {
                    dba.AddInParameter(dbCommand, "@ActivityVariantId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityVariantIdentity.Id));
                }
                else
                {
                    dba.AddInParameter(dbCommand, "@Name", DbType.String, activityVariantIdentity.Name);
                }

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }
        }

        /// <summary>
        /// Deletes the activity variants.
        /// </summary>
        /// <param name="variantIdentity">The document type variant Identity.</param>
        /// <param name="deleteSpecificVersion">The delete specific version.</param>
        private void DeleteActivityVariants(VariantIdentity variantIdentity, bool deleteSpecificVersion)
        {
            // Applies the same version rule as DeleteDocumentTypeVariant to
            // DOC_TYPE_ACTIVITY_VARIANT through VARIANT_ID and VARIANT_VERSION: the exact version,
            // every version when the version is 0, or that version and all older ones.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string sql = string.Empty;

                if (deleteSpecificVersion)
                {
                    sql = "DELETE FROM DOC_TYPE_ACTIVITY_VARIANT WHERE VARIANT_ID = @ID AND VARIANT_VERSION = @Version";
                }
                else if (variantIdentity.Version == 0)
                {
                    sql = "DELETE FROM DOC_TYPE_ACTIVITY_VARIANT WHERE VARIANT_ID = @ID";
                }
                else
                {
                    sql = "DELETE FROM DOC_TYPE_ACTIVITY_VARIANT WHERE VARIANT_ID = @ID AND VARIANT_VERSION <= @Version";
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sql);
                dba.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                if (variantIdentity.Version != 0)
                {
                    dba.AddInParameter(dbCommand, "@Version", DbType.Double, variantIdentity.Version);
                }

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
               throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }
        }

        /// <summary>
        /// Determines whether [is variant locked] [the specified variant ID].
        /// </summary>
        /// <param name="variantIdentity">The document type variant identity.</param>
        /// <returns>Returns resource identity </returns>
        public ResourceIdentity IsVariantLocked(VariantIdentity variantIdentity)
        {
            // Returns the resource holding the lock on the variant's latest version. The result is
            // never null: when the latest version is unlocked or the variant has no rows, the
            // ResourceIdentity comes back without its id being set, so callers test its Id.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("variantIdentity ID", variantIdentity.Id);
            ResourceIdentity resourceIdentity = new ResourceIdentity();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The lock is only looked for on the row at MAX(VERSION), the same row LockVariant
                // and UnlockVariant act on.
                string selectQuery = @"SELECT LOCKED_BY FROM DOC_TYPE_VARIANT WHERE 
							UNIQUE_ID = @ID 
                            AND VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @ID)
							AND LOCKED_BY IS NOT NULL";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                dba.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Gets the latest document type activity variants.
        /// </summary>
        /// <param name="variantIdentity">The document type activity variant.</param>
        /// <returns>Returns the latest document type activity variant</returns>
        public DocumentTypeActivityVariantCollection GetLatestDocumentTypeActivityVariants(VariantIdentity variantIdentity)
        {
            // Reads the activity variants attached to the highest stored version of the given
            // variant, whatever version the argument holds. Each result gets the argument's id,
            // version and name as its parent identity, and only rows whose IGNORED_FIELDS is
            // non-null and non-empty are added to the collection.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

            DocumentTypeActivityVariantCollection documentTypeActivityVariants = new DocumentTypeActivityVariantCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The subquery resolves the latest version from DOC_TYPE_VARIANT, so the
                // argument's version plays no part in choosing rows.
                string selectQuery = @" SELECT V.UNIQUE_ID, V.NAME, V.IGNORED_FIELDS
                                FROM DOC_TYPE_ACTIVITY_VARIANT V
                                WHERE V.VARIANT_VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @Id) AND
                                V.VARIANT_ID = @Id";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        DocumentTypeActivityVariant activityVariant = new DocumentTypeActivityVariant();
                        activityVariant.DocumentVariantIdentity.Id = variantIdentity.Id;
                        activityVariant.DocumentVariantIdentity.Version = variantIdentity.Version;
                        activityVariant.DocumentVariantIdentity.Name = variantIdentity.Name;
                        activityVariant.ActivityVariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        activityVariant.ActivityVariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(2))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                // Parses the stored text, selects the VariantFieldCollection
                                // wrapper written by the save methods and deserializes its inner
                                // XML back into a collection.
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                activityVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));

                                documentTypeActivityVariants.Add(activityVariant);
                            }
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return documentTypeActivityVariants;
        }

        /// <summary>
        /// Gets the document type variant.
        /// </summary>
        /// <param name="variantIdentity">The document type variant identity.</param>
        /// <returns>Returns the document type variant</returns>
        public DocumentTypeVariant GetDocumentTypeVariant(VariantIdentity variantIdentity)
        {
            // Reads one variant row, choosing the highest version when the identity's version is 0
            // and that exact version otherwise, and then loads that version's activity variants.
            // When no row matches, an empty DocumentTypeVariant is returned rather than null.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

            DocumentTypeVariant docTypeVariant = new DocumentTypeVariant();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The left join to AW_RESOURCE supplies the lock holder's name; an unlocked row
                // still comes back, with NULLs in those columns.
                StringBuilder selectQuery = new StringBuilder(@" SELECT V.UNIQUE_ID,V.NAME,V.VERSION,V.DESCRIPTION,V.DOC_TYPE_ID,V.DOC_TYPE_VERSION,V.IGNORED_FIELDS,V.ACTIVE_FROM_DATE,V.LAST_MODIFIED_RESOURCE,V.LAST_MODIFIED_DATE,V.LOCKED_BY,R.RESOURCE_NAME
                                                         FROM DOC_TYPE_VARIANT V
                                                         LEFT JOIN AW_RESOURCE R ON V.LOCKED_BY = R.RESOURCE_ID
                                                         WHERE UNIQUE_ID = @Id");
                if (variantIdentity.Version == 0.0)
                {
                    selectQuery.Append(" AND VERSION IN (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @Id)");
                }
                else
                {
                    selectQuery.Append(" AND VERSION = @Version");
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery.ToString());
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                // @Version is bound in both cases; the latest-version query simply does not refer
                // to it.
                dba.AddInParameter(dbCommand, "@Version", DbType.Decimal, variantIdentity.Version);
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        docTypeVariant.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        docTypeVariant.VariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        docTypeVariant.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        docTypeVariant.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        docTypeVariant.DocTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        docTypeVariant.DocTypeIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The IGNORED_FIELDS text is decoded only when it is non-null and
                        // non-empty; otherwise IgnoredFields keeps whatever the new object holds.
                        if (!dataReader.IsDBNull(6))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                docTypeVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));
                            }
                        }

                        // A NULL ACTIVE_FROM_DATE becomes a null ValidFrom, which the
                        // active-variant queries treat as active at any time.
                        if (!dataReader.IsDBNull(7))
                        {
                            docTypeVariant.ValidFrom = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            docTypeVariant.ValidFrom = null;
                        }

                        docTypeVariant.LastModifiedByUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                        docTypeVariant.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // The lock holder's id and name are only set when LOCKED_BY is present;
                        // otherwise LockedBy stays as constructed.
                        if (!dataReader.IsDBNull(10))
                        {
                            docTypeVariant.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(10));
                            docTypeVariant.LockedBy.Name = Convert.ToString(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        }
                    }
                }

                if (docTypeVariant != null)
                {
                    // Activity variants are loaded with the identity just read, so they belong to
                    // the exact version returned, including when version 0 resolved to the latest.
                    docTypeVariant.ActivityVariants = this.GetDocumentTypeActivityVariants(docTypeVariant.VariantIdentity);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return docTypeVariant;
        }

        /// <summary>
        /// Gets the document type variant.
        /// </summary>
        /// <param name="variantName">Name of the variant.</param>
        /// <param name="documentTypeId">The document type identity.</param>
        /// <returns>Returns the document type variant</returns>
        public DocumentTypeVariant GetLatestActiveDocumentTypeVariant(string variantName, string documentTypeId)
        {
            // Returns the highest version of the named variant in the given document type that is
            // active now, meaning its ACTIVE_FROM_DATE is on or before the current local time or
            // is NULL. Example: versions 1 and 2 active in the past and 3 dated in the future give
            // version 2. No match returns an empty DocumentTypeVariant rather than null.
            DocumentTypeVariant docTypeVariant = new DocumentTypeVariant();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // ORDER BY VERSION DESC puts the newest active version first, and only that first
                // row is read.
                StringBuilder selectQuery = new StringBuilder(@" SELECT UNIQUE_ID,NAME,VERSION,DESCRIPTION,DOC_TYPE_ID,DOC_TYPE_VERSION,IGNORED_FIELDS,ACTIVE_FROM_DATE,LAST_MODIFIED_RESOURCE,LAST_MODIFIED_DATE,LOCKED_BY
                                                         FROM DOC_TYPE_VARIANT
                                                         WHERE NAME = @Name AND DOC_TYPE_ID = @Id 
                                                         AND (ACTIVE_FROM_DATE <= @ActiveFromDate OR ACTIVE_FROM_DATE IS NULL) 
                                                         ORDER BY VERSION DESC");

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery.ToString());
                dba.AddInParameter(dbCommand, "@Name", DbType.String, variantName);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeId));
                dba.AddInParameter(dbCommand, "@ActiveFromDate", DbType.DateTime, DateTime.Now);
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        docTypeVariant.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        docTypeVariant.VariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        docTypeVariant.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        docTypeVariant.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        docTypeVariant.DocTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        docTypeVariant.DocTypeIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(6))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                docTypeVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));
                            }
                        }

                        if (!dataReader.IsDBNull(7))
                        {
                            docTypeVariant.ValidFrom = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            docTypeVariant.ValidFrom = null;
                        }

                        docTypeVariant.LastModifiedByUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                        docTypeVariant.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // Only the lock holder's id is read here; its name stays unset because
                        // this query does not join the resource table.
                        if (!dataReader.IsDBNull(10))
                        {
                            docTypeVariant.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(10));
                        }
                    }
                }

                if (docTypeVariant != null)
                {
                    docTypeVariant.ActivityVariants = this.GetDocumentTypeActivityVariants(docTypeVariant.VariantIdentity);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return docTypeVariant;
        }

        /// <summary>
        /// Gets the document type variant.
        /// </summary>
        /// <param name="variantName">Name of the variant.</param>
        /// <param name="documentTypeId">The document type identity.</param>
        /// <param name="documentTypeVersion">The document type version.</param>
        /// <returns>Returns the document type variant</returns>
        public VariantIdentity GetLatestDocumentTypeVariantIdentity(string variantName, string documentTypeId, double documentTypeVersion)
        {
            // Finds the highest version of the named variant saved against a given document type
            // version, or against the document type's highest version in CAPTURE_DOCUMENT_TYPE
            // when documentTypeVersion is 0 or negative. Only id, name and version are read, and
            // null is returned when nothing matches, unlike the readers that return an empty
            // variant.
            VariantIdentity variantIdentity = null;
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // ORDER BY VERSION DESC together with a single Read keeps just the newest matching
                // version.
                StringBuilder selectQuery = new StringBuilder(@" SELECT UNIQUE_ID,NAME,VERSION,DOC_TYPE_VERSION,LOCKED_BY
                                                         FROM DOC_TYPE_VARIANT
                                                         WHERE NAME = @Name AND DOC_TYPE_ID = @Id");
                if (documentTypeVersion > 0)
                {
                    selectQuery.Append(" AND DOC_TYPE_VERSION = @Version ORDER BY VERSION DESC");
                }
                else
                {
                    selectQuery.Append(@" AND DOC_TYPE_VERSION = (SELECT MAX(VERSION) FROM CAPTURE_DOCUMENT_TYPE
                                                           WHERE ID = @Id)  ORDER BY VERSION DESC");
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery.ToString());
                dba.AddInParameter(dbCommand, "@Name", DbType.String, variantName);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeId));
                // @Version is bound only for the explicit-version form; the other form takes the
                // version from CAPTURE_DOCUMENT_TYPE.
                if (documentTypeVersion > 0)
                {
                    dba.AddInParameter(dbCommand, "@Version", DbType.Decimal, documentTypeVersion);
                }

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        variantIdentity = new VariantIdentity();
                        variantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        variantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        variantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return variantIdentity;
        }

        /// <summary>
        /// Gets the document type variant.
        /// </summary>
        /// <param name="documentTypeId">The document type identity.</param>
        /// <returns>Returns the document type variants</returns>
        public DocumentTypeVariantCollection GetLatestActiveAndAboveDocumentTypeVariants(string documentTypeId)
        {
            // Returns, for each variant of the document type, the version active now and every
            // newer version. The threshold per variant is the highest version active at the
            // current time; when no version is active yet, ISNULL falls back to the highest
            // future-dated version.
            DocumentTypeVariantCollection docTypeVariants = new DocumentTypeVariantCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Example: versions 1 and 2 active in the past and 3 dated in the future give
                // threshold 2, so versions 2 and 3 are returned; with only future-dated versions 3
                // and 4 the threshold is 4 and just version 4 comes back. Rows arrive grouped by
                // id with versions descending.
                StringBuilder selectQuery = new StringBuilder(@"SELECT UNIQUE_ID,NAME,VERSION,DESCRIPTION,DOC_TYPE_ID,DOC_TYPE_VERSION,IGNORED_FIELDS,ACTIVE_FROM_DATE,LAST_MODIFIED_RESOURCE,LAST_MODIFIED_DATE,LOCKED_BY
                                                        FROM DOC_TYPE_VARIANT b 
                                                        WHERE b.VERSION >= ISNULL(( SELECT MAX(a.VERSION) FROM DOC_TYPE_VARIANT a 
                                                                                    WHERE DOC_TYPE_ID = @Id
                                                                                    AND (ACTIVE_FROM_DATE <= @ActiveFromDate or ACTIVE_FROM_DATE IS NULL)
					                                                                AND a.UNIQUE_ID = b.UNIQUE_ID), 
                                                                                  ( SELECT MAX(a.VERSION) FROM DOC_TYPE_VARIANT a 
                                                                                    WHERE DOC_TYPE_ID = @Id
                                                                                    AND (ACTIVE_FROM_DATE > @ActiveFromDate)
					                                                                AND a.UNIQUE_ID = b.UNIQUE_ID)) 
                                                        AND b.DOC_TYPE_ID = @Id ORDER BY b.UNIQUE_ID, b.VERSION DESC");

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery.ToString());
                // One timestamp is taken and bound once, so both subqueries compare against the
                // same instant.
                DateTime dateTimeNow = DateTime.Now;
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeId));
                dba.AddInParameter(dbCommand, "@ActiveFromDate", DbType.DateTime, dateTimeNow);
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        DocumentTypeVariant docTypeVariant = new DocumentTypeVariant();
                        docTypeVariant.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        docTypeVariant.VariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        docTypeVariant.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        docTypeVariant.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        docTypeVariant.DocTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        docTypeVariant.DocTypeIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(6))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                docTypeVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));
                            }
                        }

                        if (!dataReader.IsDBNull(7))
                        {
                            docTypeVariant.ValidFrom = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            docTypeVariant.ValidFrom = null;
                        }

                        docTypeVariant.LastModifiedByUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                        docTypeVariant.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(10))
                        {
                            docTypeVariant.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(10));
                        }

                        docTypeVariants.Add(docTypeVariant);
                    }
                }

                docTypeVariants.Reverse();
                // Each returned version gets the activity variants stored for that exact id and
                // version, which costs one extra query per row.
                foreach (DocumentTypeVariant docTypeVariant in docTypeVariants)
                {
                    docTypeVariant.ActivityVariants = this.GetDocumentTypeActivityVariants(docTypeVariant.VariantIdentity);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return docTypeVariants;
        }

        /// <summary>
        /// Get the list of latest variants matching a list of variant names before the current date for a document type.
        /// </summary>
        /// <param name="variantNames">List of document variant names.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>List of latest document variants</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Method is fine")]
        public DocumentTypeVariantCollection GetNamedLatestActiveDocVariants(ICollection<string> variantNames, DocumentTypeIdentity documentTypeIdentity)
        {
            // Returns the latest active version of each variant whose name is in the list, limited
            // to one document type id and version. For each id, the subquery picks the highest
            // version on that document type version with a listed name and an ACTIVE_FROM_DATE on
            // or before now or NULL, and the left join adds the document type's name.
            ArgumentValidator.ValidateForNotNull("Document Type Identity", documentTypeIdentity);
            ArgumentValidator.ValidateForNotNull("Variant Names", variantNames);

            DocumentTypeVariantCollection docTypeVariants = new DocumentTypeVariantCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string selectQuery = @"SELECT UNIQUE_ID,V.NAME,V.VERSION,V.DESCRIPTION,V.DOC_TYPE_ID,V.DOC_TYPE_VERSION,V.IGNORED_FIELDS,V.ACTIVE_FROM_DATE,V.LAST_MODIFIED_RESOURCE,V.LAST_MODIFIED_DATE,V.LOCKED_BY,DOCTYPE.NAME
                                                        FROM DOC_TYPE_VARIANT V 
                                                        LEFT JOIN CAPTURE_DOCUMENT_TYPE DOCTYPE ON V.DOC_TYPE_ID = DOCTYPE.ID AND V.DOC_TYPE_VERSION = DOCTYPE.VERSION
                                                        WHERE V.VERSION = ( SELECT MAX(a.VERSION) FROM DOC_TYPE_VARIANT a 
                                                                            WHERE DOC_TYPE_ID = @Id And DOC_TYPE_VERSION = @Version
                                                                            AND NAME {0} 
                                                                            AND (ACTIVE_FROM_DATE <= @ActiveFromDate or ACTIVE_FROM_DATE IS NULL)
					                                                        AND a.UNIQUE_ID = V.UNIQUE_ID )
                                                        AND V.DOC_TYPE_ID = @Id AND V.DOC_TYPE_VERSION = @Version ORDER BY V.NAME, V.VERSION DESC";

                DatabaseParameterCollection dbParameterCollection = new DatabaseParameterCollection();
                // The generator builds the IN operator text for the names and fills
                // dbParameterCollection with the matching parameters, which are added to the
                // command once the text has been formatted in.
                string listTypes = new CommonSqlGenerator().GenerateSqlForInOperator(variantNames.Select(x => x), DbType.String, dbParameterCollection);
                // string.Format replaces the {0} placeholder after NAME; the query text contains
                // no other braces, so the rest is left unchanged.
                selectQuery = string.Format(CultureInfo.InvariantCulture, selectQuery, listTypes);
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                dba.AddInParameters(dbCommand, dbParameterCollection);
                DateTime dateTimeNow = DateTime.Now;
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                dba.AddInParameter(dbCommand, "@ActiveFromDate", DbType.DateTime, dateTimeNow);
                dba.AddInParameter(dbCommand, "@Version", DbType.Decimal, documentTypeIdentity.Version);
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        DocumentTypeVariant docTypeVariant = new DocumentTypeVariant();

                        docTypeVariant.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        docTypeVariant.VariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        docTypeVariant.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        docTypeVariant.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        docTypeVariant.DocTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        docTypeVariant.DocTypeIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // Column 11 is the document type's name from the left join to
                        // CAPTURE_DOCUMENT_TYPE on the variant's document type id and version.
                        docTypeVariant.DocTypeIdentity.Name = Convert.ToString(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        if (!dataReader.IsDBNull(6))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                docTypeVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));
                            }
                        }

                        if (!dataReader.IsDBNull(7))
                        {
                            docTypeVariant.ValidFrom = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            docTypeVariant.ValidFrom = null;
                        }

                        docTypeVariant.LastModifiedByUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                        docTypeVariant.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(10))
                        {
                            docTypeVariant.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(10));
                        }

                        docTypeVariants.Add(docTypeVariant);
                    }
                }

                foreach (DocumentTypeVariant docTypeVariant in docTypeVariants)
                {
                    docTypeVariant.ActivityVariants = this.GetDocumentTypeActivityVariants(docTypeVariant.VariantIdentity);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return docTypeVariants;
        }

        /// <summary>
        /// Gets the latest document type variants.
        /// </summary>
        /// <param name="documentTypeId">The document type identity.</param>
        /// <returns>Returns the latest document type variants</returns>
        public DocumentTypeVariantCollection GetLatestDocumentTypeVariants(string documentTypeId)
        {
            // Returns the highest stored version of every variant of the document type, regardless
            // of document type version, active date or lock. Rows arrive ordered by id, and each
            // is completed with its own version's activity variants.
            DocumentTypeVariantCollection docTypeVariants = new DocumentTypeVariantCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The correlated subquery keeps, for each UNIQUE_ID, only the row at that id's
                // highest version within this document type.
                StringBuilder selectQuery = new StringBuilder(@"SELECT UNIQUE_ID,NAME,VERSION,DESCRIPTION,DOC_TYPE_ID,DOC_TYPE_VERSION,IGNORED_FIELDS,ACTIVE_FROM_DATE,LAST_MODIFIED_RESOURCE,LAST_MODIFIED_DATE,LOCKED_BY
                                                        FROM DOC_TYPE_VARIANT b 
                                                        WHERE b.VERSION = ( SELECT MAX(a.VERSION) FROM DOC_TYPE_VARIANT a 
                                                                                   WHERE DOC_TYPE_ID = @Id
					                                                               AND a.UNIQUE_ID = b.UNIQUE_ID)
                                                        AND b.DOC_TYPE_ID = @Id ORDER BY b.UNIQUE_ID, b.VERSION DESC");

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery.ToString());
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeId));
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        DocumentTypeVariant docTypeVariant = new DocumentTypeVariant();
                        docTypeVariant.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        docTypeVariant.VariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        docTypeVariant.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        docTypeVariant.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        docTypeVariant.DocTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        docTypeVariant.DocTypeIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(6))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                docTypeVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));
                            }
                        }

                        if (!dataReader.IsDBNull(7))
                        {
                            docTypeVariant.ValidFrom = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            docTypeVariant.ValidFrom = null;
                        }

                        docTypeVariant.LastModifiedByUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
                        docTypeVariant.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(10))
                        {
                            docTypeVariant.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(10));
                        }

                        docTypeVariants.Add(docTypeVariant);
                    }
                }

                foreach (DocumentTypeVariant docTypeVariant in docTypeVariants)
                {
                    docTypeVariant.ActivityVariants = this.GetDocumentTypeActivityVariants(docTypeVariant.VariantIdentity);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return docTypeVariants;
        }

        /// <summary>
        /// Gets the latest document type variant summaries.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Returns the latest document type variant summaries</returns>
        public VariantSummaryCollection GetLatestDocumentTypeVariantSummaries(DocumentTypeIdentity documentTypeIdentity)
        {
            // Builds light summaries, sorted by name, for the highest version of each variant
            // saved against the given document type version. Example: a variant with versions 1
            // and 2 on document type version 1 and version 3 on version 2 is returned as version 2
            // when document type version 1 is asked for.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

            VariantSummaryCollection documentTypeVariantSummaries = new VariantSummaryCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The subquery is correlated on UNIQUE_ID, so each variant is compared with its
                // own highest version on that document type version.
                string selectQuery = @" SELECT V.UNIQUE_ID, V.NAME, V.VERSION, V.DOC_TYPE_ID, V.LOCKED_BY, RES.RESOURCE_NAME, RES.RESOURCE_TYPE
                                FROM DOC_TYPE_VARIANT V
                                LEFT JOIN AW_RESOURCE RES ON V.LOCKED_BY = RES.RESOURCE_ID
                                WHERE V.VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = V.UNIQUE_ID AND DOC_TYPE_VERSION = @Version) 
                                AND V.DOC_TYPE_ID = @Id ORDER BY V.NAME ASC";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                dba.AddInParameter(dbCommand, "@Version", DbType.Decimal, documentTypeIdentity.Version);
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        VariantSummary documentTypeVariantSummary = new VariantSummary();
                        VariantIdentity variantSummary = new VariantIdentity();
                        ResourceIdentity lockedBy = null;
                        variantSummary.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        variantSummary.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        variantSummary.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // LockedBy stays null for unlocked variants; when locked, the resource
                        // name and type come from the left-joined AW_RESOURCE row, with the type
                        // read as a 16-bit number and cast to ResourceType.
                        if (!dataReader.IsDBNull(4))
                        {
                            lockedBy = new ResourceIdentity()
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4)),
                                Name = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture),
                                ResourceType = (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture)
                            };
                        }

                        documentTypeVariantSummary.VariantIdentity = variantSummary;
                        documentTypeVariantSummary.LockedBy = lockedBy;
                        documentTypeVariantSummaries.Add(documentTypeVariantSummary);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return documentTypeVariantSummaries;
        }

        /// <summary>
        /// Search Variants based on the document group filter
        /// </summary>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>Search Variants for the search text which user has access.</returns>
        public SearchArtifactsResultCollection SearchDocumentVariants(DocumentGroupFilter documentGroupFilter)
        {
            // Finds variants whose name contains the search text and whose document group the
            // resource may see. A row qualifies when the capture object's latest version is a
            // document group or shared object, the resource or one of its groups has category
            // access, and it holds a view access token for that object version, again directly or
            // through a group.
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);

            SearchArtifactsResultCollection docVariantResults = new SearchArtifactsResultCollection();
            bool applyCategoryFilter = false;
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder docVariantQuery = new StringBuilder();

                // DISTINCT collapses the repeats the category-access and access-token joins
                // produce when the resource reaches an object both directly and through groups, or
                // through several groups. Document types with an empty or NULL name are shown
                // under the localized root document type name.
                docVariantQuery.Append(
                    @"SELECT DISTINCT DTV.UNIQUE_ID, DTV.NAME, DTV.VERSION, DTV.DOC_TYPE_ID, DTV.DOC_TYPE_VERSION, DTV.LOCKED_BY, RES.RESOURCE_NAME, RES.RESOURCE_TYPE,
                             CASE WHEN CD.NAME ='' OR CD.NAME IS NULL THEN @RootDocumentType ELSE CD.NAME END AS DOCUMENTTYPE_NAME, CO.NAME AS DOCUMENTGROUP_NAME
                             FROM DOC_TYPE_VARIANT DTV
                             LEFT JOIN AW_RESOURCE RES ON DTV.LOCKED_BY = RES.RESOURCE_ID
                             JOIN CAPTURE_DOCUMENT_TYPE CD on CD.ID = DTV.DOC_TYPE_ID AND CD.VERSION = DTV.DOC_TYPE_VERSION
                             JOIN CAPTURE_OBJECT CO on CO.ID = CD.DOCUMENT_GROUP_ID AND CO.VERSION = CD.VERSION
                             LEFT JOIN CATEGORY_ACCESS ON CO.CATEGORY_ID = CATEGORY_ACCESS.CATEGORY_ID, ACCESS_TOKEN 		
                             WHERE  CO.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT CO2 WHERE CO.ID = CO2.ID  )
                             AND ( OBJECT_TYPE = @ObjectTypeDocGroup OR OBJECT_TYPE = @ObjectTypeShared )  
                             AND (
                                        CATEGORY_ACCESS.RESOURCE_ID = @ResourceId
                                        OR CATEGORY_ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)
                                    ) ");

                // The category condition is added only for a category with a non-empty id that
                // differs from the fixed id in this test; for that id, or with no category, every
                // category the resource can access is searched.
                if (documentGroupFilter.Category != null && !string.IsNullOrEmpty(documentGroupFilter.Category.Id) && documentGroupFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    docVariantQuery.Append(" AND CO.CATEGORY_ID = @CategoryId ");
                    applyCategoryFilter = true;
                }

                // ACCESS_TOKEN enters the FROM clause through a comma, so these conditions are
                // what tie its rows to the capture object's id and version.
                docVariantQuery.Append(
                    @" AND CO.ID = ACCESS_TOKEN.OWNER_ID
                             AND CO.VERSION = ACCESS_TOKEN.VERSION 
                             AND ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND (ACCESS_TOKEN.RESOURCE_ID = @ResourceId 
                             OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))
                             AND DTV.NAME LIKE @SearchText ");

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(docVariantQuery.ToString());

                // Every parameter named in the text is bound here; @CategoryId only when its
                // condition was appended, since applyCategoryFilter drives both.
                dba.AddInParameter(dbCommand, "@RootDocumentType", DbType.String, Strings.GetString(Agility.Common.StringName.RootDocumentType));
                dba.AddInParameter(dbCommand, "@ObjectTypeDocGroup", DbType.Int16, Convert.ToInt16(CaptureObjectType.DocumentGroup, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ObjectTypeShared", DbType.Int16, Convert.ToInt16(CaptureObjectType.Shared, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupFilter.Resource.Id));
                if (applyCategoryFilter)
                {
                    dba.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupFilter.Category.Id));
                }

                dba.AddInParameter(dbCommand, "@AccessType", DbType.Int16, (short)AccessType.ViewAccess);
                // The text is wrapped in % on both sides so it matches anywhere in the name; an
                // empty search text gives %%, which matches every name.
                dba.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + documentGroupFilter.SearchText + "%");

                using (DatabaseReader documentVariantResults = dba.ExecuteReader(dbCommand))
                {
                    while (documentVariantResults.Read())
                    {
                        DocumentTypeVariant docVariant = new DocumentTypeVariant();
                        VariantIdentity variantIdentity = new VariantIdentity();
                        ResourceIdentity lockedBy = null;

                        string id = BinaryConverter.ConvertByteToString((byte[])documentVariantResults.GetColumnValue(3));
                        double version = Convert.ToDouble(documentVariantResults.GetColumnValue(4), CultureInfo.InvariantCulture);
                        docVariant.DocTypeIdentity = new DocumentTypeIdentity() { Id = id, Version = version };
                        variantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])documentVariantResults.GetColumnValue(0));
                        variantIdentity.Name = Convert.ToString(documentVariantResults.GetColumnValue(1), CultureInfo.InvariantCulture);
                        variantIdentity.Version = Convert.ToDouble(documentVariantResults.GetColumnValue(2), CultureInfo.InvariantCulture);
                        docVariant.VariantIdentity = variantIdentity;

                        if (!documentVariantResults.IsDBNull(5))
                        {
                            lockedBy = new ResourceIdentity()
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])documentVariantResults.GetColumnValue(5)),
                                Name = Convert.ToString(documentVariantResults.GetColumnValue(6), CultureInfo.InvariantCulture),
                                ResourceType = (ResourceType)Convert.ToInt16(documentVariantResults.GetColumnValue(7), CultureInfo.InvariantCulture)
                            };
                        }

                        string documentTypeName = Convert.ToString(documentVariantResults.GetColumnValue(8), CultureInfo.InvariantCulture);
                        string documentGroupName = Convert.ToString(documentVariantResults.GetColumnValue(9), CultureInfo.InvariantCulture);

                        docVariant.LockedBy = lockedBy;

                        SearchArtifactsResult searchResult = new SearchArtifactsResult();
                        searchResult.Id = docVariant.VariantIdentity.Id;
                        searchResult.Name = docVariant.VariantIdentity.Name;
                        searchResult.Version = docVariant.VariantIdentity.Version;
                        searchResult.DocumentTypeIdentity = docVariant.DocTypeIdentity;
                        searchResult.SearchItemType = SearchItemType.DocVariant;
                        // A result counts as locked only when a lock holder with a non-empty id
                        // was read.
                        searchResult.IsItemLocked = docVariant.LockedBy != null && !string.IsNullOrEmpty(docVariant.LockedBy.Id);
                        // The description reads group, document type and variant name separated by
                        // dashes, for example Finance - Invoice - Scanned.
                        searchResult.Description = documentGroupName + " - " + documentTypeName + " - " + docVariant.VariantIdentity.Name;
                        docVariantResults.Add(searchResult);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return docVariantResults;
        }

        /// <summary>
        /// Search Variants based on the document group filter
        /// </summary>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>Search Variants for the search text which user has access.</returns>
        public SearchArtifactsResultCollection SearchDocumentTypes(DocumentGroupFilter documentGroupFilter)
        {
            // Applies the same access rules as SearchDocumentVariants to document types instead of
            // variants. The access-filtered rows sit in a derived table named TEMP so the outer
            // WHERE can filter on DOCTYPENAME, the computed name that substitutes the localized
            // root name, because a WHERE clause cannot refer to a select-list alias at its own
            // level.
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);

            SearchArtifactsResultCollection documentTypeResults = new SearchArtifactsResultCollection();
            bool applyCategoryFilter = false;
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder documentTypeResultQuery = new StringBuilder();

                documentTypeResultQuery.Append(
                    @" SELECT DISTINCT ID, VERSION, DOCTYPENAME, DOCUMENTGROUP_NAME FROM (SELECT CDT.ID, CDT.VERSION,
                                    CASE WHEN CDT.NAME ='' OR CDT.NAME IS NULL THEN @RootDocumentType ELSE CDT.NAME END AS DOCTYPENAME, CO.NAME AS DOCUMENTGROUP_NAME
                                FROM
                                CAPTURE_DOCUMENT_TYPE CDT
                                JOIN CAPTURE_OBJECT CO ON CO.ID = CDT.DOCUMENT_GROUP_ID AND CO.VERSION = CDT.VERSION
                                LEFT JOIN CATEGORY_ACCESS ON CO.CATEGORY_ID = CATEGORY_ACCESS.CATEGORY_ID, ACCESS_TOKEN
                                WHERE  CO.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT CO2 WHERE CO.ID = CO2.ID)
                                AND ( OBJECT_TYPE = @ObjectTypeDocGroup OR OBJECT_TYPE = @ObjectTypeShared )  
                                AND (
                                        CATEGORY_ACCESS.RESOURCE_ID = @ResourceId
                                        OR CATEGORY_ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)
                                    ) ");

                if (documentGroupFilter.Category != null && !string.IsNullOrEmpty(documentGroupFilter.Category.Id) && documentGroupFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    documentTypeResultQuery.Append(" AND CO.CATEGORY_ID = @CategoryId ");
                    applyCategoryFilter = true;
                }

                documentTypeResultQuery.Append(
                    @" AND CO.ID = ACCESS_TOKEN.OWNER_ID
                             AND CO.VERSION = ACCESS_TOKEN.VERSION 
                             AND ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND (ACCESS_TOKEN.RESOURCE_ID = @ResourceId 
                             OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))) TEMP
                             WHERE DOCTYPENAME LIKE @SearchText ");

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(documentTypeResultQuery.ToString());

                dba.AddInParameter(dbCommand, "@RootDocumentType", DbType.String, Strings.GetString(Agility.Common.StringName.RootDocumentType));
                dba.AddInParameter(dbCommand, "@ObjectTypeDocGroup", DbType.Int16, Convert.ToInt16(CaptureObjectType.DocumentGroup, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ObjectTypeShared", DbType.Int16, Convert.ToInt16(CaptureObjectType.Shared, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupFilter.Resource.Id));
                if (applyCategoryFilter)
                {
                    dba.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupFilter.Category.Id));
                }

                dba.AddInParameter(dbCommand, "@AccessType", DbType.Int16, (short)AccessType.ViewAccess);
                dba.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + documentGroupFilter.SearchText + "%");

                using (DatabaseReader documentTypeResult = dba.ExecuteReader(dbCommand))
                {
                    while (documentTypeResult.Read())
                    {
                        // Each result uses the document type's id and version both as its own
                        // identity and as its DocumentTypeIdentity.
                        string id = BinaryConverter.ConvertByteToString((byte[])documentTypeResult.GetColumnValue(0));
                        double version = Convert.ToDouble(documentTypeResult.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string name = Convert.ToString(documentTypeResult.GetColumnValue(2), CultureInfo.InvariantCulture);
                        string documentGroupName = Convert.ToString(documentTypeResult.GetColumnValue(3), CultureInfo.InvariantCulture);

                        SearchArtifactsResult searchResult = new SearchArtifactsResult();
                        searchResult.Id = id;
                        searchResult.Name = name;
                        searchResult.Version = version;
                        searchResult.DocumentTypeIdentity = new DocumentTypeIdentity()
                        {
                            Id = id,
                            Name = name,
                            Version = version
                        };
                        searchResult.SearchItemType = SearchItemType.Document;
                        searchResult.Description = documentGroupName + " - " + name;
                        documentTypeResults.Add(searchResult);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return documentTypeResults;
        }

        /// <summary>
        /// Search Activity Variants based on the document group filter
        /// </summary>
        /// <param name="documentGroupFilter">The document group filter.</param>
        /// <returns>Search Variants for the search text which user has access.</returns>
        public SearchArtifactsResultCollection SearchActivityVariants(DocumentGroupFilter documentGroupFilter)
        {
            // Applies the same access rules as the other searches, matched against activity
            // variant names. Each activity row is joined to the exact document variant version it
            // belongs to, so every stored version of a variant can yield a result.
            ArgumentValidator.ValidateForNotNull("documentGroupFilter", documentGroupFilter);

            SearchArtifactsResultCollection activityVariantResults = new SearchArtifactsResultCollection();
            bool applyCategoryFilter = false;
            ActivityVariantSummaryCollection allActivityVariants = new ActivityVariantSummaryCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder activityvariantResultQuery = new StringBuilder();

                activityvariantResultQuery.Append(
                    @"SELECT DISTINCT  A.UNIQUE_ID, A.VARIANT_ID, A.NAME, D.UNIQUE_ID, D.NAME, D.VERSION,
                             CASE WHEN CD.NAME ='' OR CD.NAME IS NULL THEN @RootDocumentType ELSE CD.NAME END AS DOCUMENTTYPE_NAME, CO.NAME AS DOCUMENTGROUP_NAME, D.NAME AS DOCUMENTTYPE_VARIANT_NAME
                                FROM DOC_TYPE_ACTIVITY_VARIANT A
                                JOIN DOC_TYPE_VARIANT D ON A.VARIANT_ID = D.UNIQUE_ID AND A.VARIANT_VERSION = D.VERSION
                                JOIN CAPTURE_DOCUMENT_TYPE CD on CD.ID = D.DOC_TYPE_ID AND CD.VERSION = D.DOC_TYPE_VERSION
                                JOIN CAPTURE_OBJECT CO on CO.ID = CD.DOCUMENT_GROUP_ID AND CO.VERSION = CD.VERSION
                                LEFT JOIN CATEGORY_ACCESS ON CO.CATEGORY_ID = CATEGORY_ACCESS.CATEGORY_ID, ACCESS_TOKEN
                                WHERE  CO.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_OBJECT CO2 WHERE CO.ID = CO2.ID  )
                                AND ( OBJECT_TYPE = @ObjectTypeDocGroup OR OBJECT_TYPE = @ObjectTypeShared )
                                AND (
                                        CATEGORY_ACCESS.RESOURCE_ID = @ResourceId
                                        OR CATEGORY_ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)
                                    ) ");

                if (documentGroupFilter.Category != null && !string.IsNullOrEmpty(documentGroupFilter.Category.Id) && documentGroupFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    activityvariantResultQuery.Append(" AND CO.CATEGORY_ID = @CategoryId ");
                    applyCategoryFilter = true;
                }

                // This fragment starts directly with AND, so the text appended before it has to
                // keep its trailing space for the SQL to stay valid.
                activityvariantResultQuery.Append(
                @"AND CO.ID = ACCESS_TOKEN.OWNER_ID
                                AND CO.VERSION = ACCESS_TOKEN.VERSION 
                                AND ACCESS_TOKEN.ACCESS_TYPE = @AccessType  AND (ACCESS_TOKEN.RESOURCE_ID = @ResourceId 
                                OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))
                                AND A.NAME like @SearchText");

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(activityvariantResultQuery.ToString());
                dba.AddInParameter(dbCommand, "@RootDocumentType", DbType.String, Strings.GetString(Agility.Common.StringName.RootDocumentType));
                dba.AddInParameter(dbCommand, "@ObjectTypeDocGroup", DbType.Int16, Convert.ToInt16(CaptureObjectType.DocumentGroup, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ObjectTypeShared", DbType.Int16, Convert.ToInt16(CaptureObjectType.Shared, CultureInfo.InvariantCulture));
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupFilter.Resource.Id));
                if (applyCategoryFilter)
                {
                    dba.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupFilter.Category.Id));
                }

                dba.AddInParameter(dbCommand, "@AccessType", DbType.Int16, (short)AccessType.ViewAccess);
                dba.AddInParameter(dbCommand, "@SearchText", DbType.String, "%" + documentGroupFilter.SearchText + "%");

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ActivityVariantSummary activityVariantSummary = new ActivityVariantSummary();
                        // The document variant identity comes from the joined variant: its id from
                        // VARIANT_ID and its version and name from the variant row of that
                        // version.
                        activityVariantSummary.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        activityVariantSummary.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        activityVariantSummary.VariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        activityVariantSummary.ActivityVariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        activityVariantSummary.ActivityVariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        string documentTypeName = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        string documentGroupName = Convert.ToString(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        string documentTypeVariantName = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        allActivityVariants.Add(activityVariantSummary);

                        SearchArtifactsResult searchResult = new SearchArtifactsResult();
                        searchResult.Id = activityVariantSummary.ActivityVariantIdentity.Id;
                        searchResult.Name = activityVariantSummary.ActivityVariantIdentity.Name;
                        searchResult.DocumentVariantIdentity = activityVariantSummary.VariantIdentity;
                        searchResult.SearchItemType = SearchItemType.ActivityVariant;
                        // The description lists group, document type, document variant and
                        // activity variant names separated by dashes.
                        searchResult.Description = string.Format(CultureInfo.InvariantCulture, "{0} - {1} - {2} - {3}", documentGroupName, documentTypeName, documentTypeVariantName, activityVariantSummary.ActivityVariantIdentity.Name);
                        activityVariantResults.Add(searchResult);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return activityVariantResults;
        }

        /// <summary>
        /// Gets the document type variant summaries.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Returns the document type variant summaries</returns>
        public VariantSummaryCollection GetAllDocumentTypeVariantSummariesForVersion(DocumentTypeIdentity documentTypeIdentity)
        {
            // Lists every stored version of every variant saved against one document type id and
            // version, not only the latest, in no defined order, with lock holder details where
            // present.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

            VariantSummaryCollection documentTypeVariantSummaries = new VariantSummaryCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string selectQuery = @" SELECT V.UNIQUE_ID, V.NAME, V.VERSION, V.DOC_TYPE_ID, V.LOCKED_BY, RES.RESOURCE_NAME, RES.RESOURCE_TYPE
                                FROM DOC_TYPE_VARIANT V LEFT JOIN AW_RESOURCE RES ON V.LOCKED_BY = RES.RESOURCE_ID
                                WHERE V.DOC_TYPE_ID = @Id AND V.DOC_TYPE_VERSION = @Version";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                dba.AddInParameter(dbCommand, "@Version", DbType.Decimal, documentTypeIdentity.Version);

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        VariantSummary documentTypeVariantSummary = new VariantSummary();
                        VariantIdentity variantSummary = new VariantIdentity();
                        ResourceIdentity lockedBy = null;
                        variantSummary.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        variantSummary.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        variantSummary.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(4))
                        {
                            lockedBy = new ResourceIdentity()
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4)),
                                Name = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture),
                                ResourceType = (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture)
                            };
                        }

                        documentTypeVariantSummary.VariantIdentity = variantSummary;
                        documentTypeVariantSummary.LockedBy = lockedBy;
                        documentTypeVariantSummaries.Add(documentTypeVariantSummary);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return documentTypeVariantSummaries;
        }

        /// <summary>
        /// Gets all document type variants.
        /// </summary>
        /// <returns>Returns the document type variant summaries</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Naming is correct")]
        public VariantSummaryCollection GetAllDocumentTypeVariants()
        {
            // Returns a summary of the highest version of every variant in the database, with its
            // lock holder and the category of its document type. The category comes from the
            // capture objects serving as document group for the document type's highest version;
            // MAX reduces them to one id, and the same expression is repeated to look up the
            // category name.
            VariantSummaryCollection documentTypeVariantSummaries = new VariantSummaryCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The WHERE clause keeps only rows equal to their id's MAX(VERSION), giving one
                // row per variant.
                string selectQuery = @" SELECT V.UNIQUE_ID, V.NAME, V.VERSION, V.DOC_TYPE_ID, V.LOCKED_BY, RES.RESOURCE_NAME, RES.RESOURCE_TYPE,  (
                                SELECT MAX(CO.CATEGORY_ID)  FROM CAPTURE_OBJECT CO
                                JOIN CAPTURE_DOCUMENT_TYPE CDT ON CO.ID = CDT.DOCUMENT_GROUP_ID
                                WHERE CDT.ID = V.DOC_TYPE_ID
                                AND CDT.VERSION = (SELECT MAX(VERSION)
                                FROM CAPTURE_DOCUMENT_TYPE  WHERE ID = V.DOC_TYPE_ID )) AS CATEGORY_ID,
	                            (SELECT NAME FROM CATEGORY WHERE CATEGORY_ID=(SELECT MAX(CO.CATEGORY_ID) FROM CAPTURE_OBJECT CO
                                JOIN CAPTURE_DOCUMENT_TYPE CDT ON CO.ID = CDT.DOCUMENT_GROUP_ID
                                WHERE CDT.ID = V.DOC_TYPE_ID AND CDT.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_DOCUMENT_TYPE WHERE ID = V.DOC_TYPE_ID))) AS CATEGORY_NAME
                                FROM DOC_TYPE_VARIANT V
                                LEFT JOIN AW_RESOURCE RES
                                    ON V.LOCKED_BY = RES.RESOURCE_ID
                                WHERE V.VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = V.UNIQUE_ID)";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        VariantSummary documentTypeVariantSummary = new VariantSummary();
                        VariantIdentity variantSummary = new VariantIdentity();
                        ResourceIdentity lockedBy = null;
                        CategoryIdentity documentTypeCategory = null;
                        variantSummary.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        variantSummary.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        variantSummary.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(4))
                        {
                            lockedBy = new ResourceIdentity()
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4)),
                                Name = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture),
                                ResourceType = (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture)
                            };
                        }

                        // Category stays null when no document group category was found for the
                        // variant's document type.
                        if (!dataReader.IsDBNull(7))
                        {
                            documentTypeCategory = new CategoryIdentity()
                            {
                                Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7)),
                                Name = Convert.ToString(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture)
                            };
                        }

                        documentTypeVariantSummary.VariantIdentity = variantSummary;
                        documentTypeVariantSummary.LockedBy = lockedBy;
                        documentTypeVariantSummary.Category = documentTypeCategory;
                        documentTypeVariantSummaries.Add(documentTypeVariantSummary);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return documentTypeVariantSummaries;
        }

        /// <summary>
        /// Gets the activity variant summary collection.
        /// </summary>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <returns>Returns the activity variant summary collection</returns>
        public ActivityVariantSummaryCollection GetActivityVariantSummaryCollection(VariantIdentity variantIdentity)
        {
            // Lists the activity variants stored for the highest version of the given variant. The
            // parent version comes from the row, so it is the latest, while the parent name is
            // copied from the argument.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

            ActivityVariantSummaryCollection activityVariantSummaryCollection = new ActivityVariantSummaryCollection();
            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // VARIANT_VERSION must equal the variant's MAX(VERSION), so activity variants of
                // older versions are not listed.
                string selectQuery = @" SELECT V.UNIQUE_ID, V.VARIANT_ID, V.VARIANT_VERSION, V.NAME
                                FROM DOC_TYPE_ACTIVITY_VARIANT V
                                WHERE V.VARIANT_VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @Id) AND
                                V.VARIANT_ID = @Id";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ActivityVariantSummary activityVariantSummary = new ActivityVariantSummary();
                        activityVariantSummary.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                        activityVariantSummary.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        activityVariantSummary.VariantIdentity.Name = variantIdentity.Name;
                        activityVariantSummary.ActivityVariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        activityVariantSummary.ActivityVariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        activityVariantSummaryCollection.Add(activityVariantSummary);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return activityVariantSummaryCollection;
        }

        /// <summary>
        /// Gets the visible document type fields for variant.
        /// </summary>
        /// <param name="docTypeId">The doc type id.</param>
        /// <param name="documentVariantName">Name of the document variant.</param>
        /// <param name="variantVersion">The variant version.</param>
        /// <returns>Returns the variant field identity collection</returns>
        public VariantFieldIdentityCollection GetVisibleDocumentTypeFieldsForVariant(string docTypeId, string documentVariantName, double variantVersion)
        {
            // Lists the field names a variant leaves visible on its document type, with table
            // columns written as Table.Column. The document type comes from the capture
            // configuration repository; a missing one raises DocTypeDoesNotExist, and a missing
            // variant raises DocTypeVariantDoesNotExist from the lookup below.
            VariantFieldIdentityCollection fields = new VariantFieldIdentityCollection();
            DalsaTix.Core.Model.Capture.DocumentType docType = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentType(new DocumentTypeIdentity() { Id = docTypeId });
            if (docType != null)
            {
                // A variantVersion of 0 selects the variant's highest version and any other value
                // must match exactly; in both cases the row must sit on the highest document type
                // version that any variant of this type uses.
                DocumentTypeVariant variant = this.GetDocumentTypeVariantUsingNameAndVersion(documentVariantName, variantVersion, docType.Identity);
                foreach (FieldGroup fieldGroup in docType.FieldGroups)
                {
                    foreach (CaptureField field in fieldGroup.Fields)
                    {
                        // Ignored entries are matched to capture fields by id, not by name.
                        VariantField ignoredField = variant.IgnoredFields.FirstOrDefault(f => f.Id == field.Identity.Id);
                        if (ignoredField == null)
                        {
                            // A field with no ignored entry is fully visible: its name is added
                            // and, for a table, each of its columns after it.
                            fields.Add(new VariantFieldIdentity() { Name = field.Name });

                            // Table field
                            if (field.FieldType == CaptureFieldType.Table)
                            {
                                foreach (CaptureField column in ((TableField)field).FieldColumns)
                                {
                                    fields.Add(new VariantFieldIdentity() { Name = field.Name + "." + column.Name });
                                }
                            }
                        }
                        else if (field.FieldType == CaptureFieldType.Table && ignoredField.IgnoredColumns.Count > 0)
                        {
                            // An ignored table that lists ignored columns is only partly hidden:
                            // the table name stays and only the unlisted columns are added.
                            // Example: table Items with columns Qty and Price and Price ignored
                            // yields Items and Items.Qty. An ignored non-table field, or an
                            // ignored table with no listed columns, is left out entirely.
                            fields.Add(new VariantFieldIdentity() { Name = field.Name });
                            foreach (CaptureField column in ((TableField)field).FieldColumns)
                            {
                                if (ignoredField.IgnoredColumns.FirstOrDefault(col => col.Id == column.Identity.Id) == null)
                                {
                                    fields.Add(new VariantFieldIdentity() { Name = field.Name + "." + column.Name });
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DocTypeDoesNotExist);
            }

            return fields;
        }

        /// <summary>
        /// Gets the maximum variant version.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <returns>Returns the maximum variatn version</returns>
        public double GetMaximumVariantVersion(VariantIdentity identity)
        {
            // Returns MAX(VERSION) over every stored row of the variant, or 0 when it has none.
            return this.GetLatestVariantVersion(identity);
        }

        /// <summary>
        /// Gets the document variants to delete which has more versions than the required to retain on the system
        /// </summary>
        /// <param name="numberToRetain">Number of versions to retain</param>
        /// <returns>Identity collection of Variants to delete</returns>
        public VariantIdentityCollection GetDocumentVariantsToDelete(short numberToRetain)
        {
            // Returns the id of each variant with more stored versions than numberToRetain.
            // Example: with numberToRetain 3, a variant stored as versions 1 to 5 is returned and
            // one with exactly three versions is not. NOLOCK lets the read go ahead without
            // waiting for locks held by other transactions, and so it may see uncommitted rows.
            VariantIdentityCollection variantIdentityCollection = new VariantIdentityCollection();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string query = @"SELECT UNIQUE_ID FROM DOC_TYPE_VARIANT WITH (NOLOCK)
                                GROUP BY UNIQUE_ID HAVING COUNT(UNIQUE_ID) > @NumberToRetain";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
                dba.AddInParameter(dbCommand, "@NumberToRetain", DbType.Int16, numberToRetain);
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        VariantIdentity variantIdentity = new VariantIdentity();
                        variantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        variantIdentityCollection.Add(variantIdentity);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return variantIdentityCollection;
        }

        /// <summary>
        /// Get the document variant to delete based on number of versions allowed to retain on the system
        /// </summary>
        /// <param name="uniqueId">Unique Id of the Variant</param>
        /// <returns>Variant identity of the Document Variant to Delete</returns>
        public VariantIdentity GetDocumentVariantToDelete(string uniqueId)
        {
            // Works out the version up to which old rows of a variant may go: the lowest of its
            // newest N + 1 versions, with N read from the retention settings. Example: versions 1
            // to 5 with N of 2 give the set 5, 4, 3 and the result 3, so DeleteDocumentTypeVariant
            // with deleteSpecificVersion false would remove versions 1 to 3 and keep 4 and 5.
            ArgumentValidator.ValidateForNotNull("uniqueId", uniqueId);

            VariantIdentity variantIdentity = new VariantIdentity();
            variantIdentity.Id = uniqueId;

            DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            // With fewer stored versions than N + 1 the set holds all of them; for versions 1 and
            // 2 with N of 2 the result is 1.
            string query = @"SELECT MIN(VERSION) FROM DOC_TYPE_VARIANT WITH (NOLOCK) WHERE VERSION IN  
                             (SELECT TOP (@MaxToRetain + 1) VERSION FROM DOC_TYPE_VARIANT WITH (NOLOCK) 
                            WHERE UNIQUE_ID = @UniqueId ORDER BY VERSION DESC)";

            DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
            dba.AddInParameter(dbCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueId));
            dba.AddInParameter(dbCommand, "@MaxToRetain", DbType.Int32, ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfActivityVariantVersions);

            // This method has no DbException handler, so database errors here reach the caller
            // unconverted; when no version is found, Version keeps its initial value.
            using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
            {
                if (dataReader.Read() && !dataReader.IsDBNull(0))
                {
                    variantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }
            }

            // The name is taken from the latest version by a separate query.
            variantIdentity.Name = this.GetDocumentVariantName(uniqueId);

            return variantIdentity;
        }

        /// <summary>
        /// Gets the name of the document variant.
        /// </summary>
        /// <param name="uniqueId">The unique id.</param>
        /// <returns>Returns the document variant name</returns>
        private string GetDocumentVariantName(string uniqueId)
        {
            // Returns the name on the variant's highest version, or an empty string when no row or
            // a NULL name is found.
            ArgumentValidator.ValidateForNotNull("uniqueId", uniqueId);

            string query = string.Empty;
            string captureName = string.Empty;

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                query = @"SELECT NAME	FROM DOC_TYPE_VARIANT 
				        WHERE UNIQUE_ID = @UniqueId AND VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT
                         WHERE UNIQUE_ID = @UniqueId)";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
                dba.AddInParameter(dbCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueId));

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        captureName = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return captureName;
        }

        /// <summary>
        /// Gets the activity vaiant for the document variant.
        /// </summary>
        /// <param name="documentVariantIdentity">The document variant identity.</param>
        /// <param name="activityVariantIdentity">The activity variant identity.</param>
        /// <returns>Returns the document type activity variant</returns>
        private DocumentTypeActivityVariant GetActivityVariant(VariantIdentity documentVariantIdentity, ActivityVariantIdentity activityVariantIdentity)
        {
            // Reads one activity variant of a document variant version, by id when the identity
            // has one and by name otherwise. When nothing matches, the new empty activity variant
            // is returned, so callers such as CopyActivityVariant carry on with blank identities.
            DocumentTypeActivityVariant activityVariant = new DocumentTypeActivityVariant();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string selectQuery = string.Empty;

                // Only a null id switches the lookup to the name; an empty id is still used as the
                // key.
                if (activityVariantIdentity.Id != null)
                {
                    selectQuery = @"SELECT UNIQUE_ID, NAME, IGNORED_FIELDS 
                            FROM DOC_TYPE_ACTIVITY_VARIANT
                            WHERE VARIANT_ID = @Id And VARIANT_VERSION = @Version And UNIQUE_ID = @ActivityVariantId";
                }
                else
                {
                    selectQuery = @"SELECT UNIQUE_ID, NAME, IGNORED_FIELDS 
                            FROM DOC_TYPE_ACTIVITY_VARIANT
                            WHERE VARIANT_ID = @Id And VARIANT_VERSION = @Version And NAME = @ActivityVariantName";
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(documentVariantIdentity.Id));
                dba.AddInParameter(dbCommand, "@Version", DbType.Decimal, documentVariantIdentity.Version);
                if (activityVariantIdentity.Id != null)
                {
                    dba.AddInParameter(dbCommand, "@ActivityVariantId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityVariantIdentity.Id));
                }
                else
                {
                    dba.AddInParameter(dbCommand, "@ActivityVariantName", DbType.String, activityVariantIdentity.Name);
                }

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        // The parent identity is copied from the argument, while the activity
                        // identity and ignored fields come from the row.
                        activityVariant.DocumentVariantIdentity.Id = documentVariantIdentity.Id;
                        activityVariant.DocumentVariantIdentity.Version = documentVariantIdentity.Version;
                        activityVariant.DocumentVariantIdentity.Name = documentVariantIdentity.Name;
                        activityVariant.ActivityVariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        activityVariant.ActivityVariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(2))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                activityVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));
                            }
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return activityVariant;
        }

        /// <summary>
        /// Gets the document type activity variants.
        /// </summary>
        /// <param name="variantIdentity">The document type variant Identity</param>
        /// <returns>Returns the document type activity variants</returns>
        private DocumentTypeActivityVariantCollection GetDocumentTypeActivityVariants(VariantIdentity variantIdentity)
        {
            // Reads the activity variants of one exact variant id and version, giving each the
            // passed identity as its parent. Only rows whose IGNORED_FIELDS is non-null and
            // non-empty are added to the collection. Every variant reader in this class uses it to
            // fill ActivityVariants.
            DocumentTypeActivityVariantCollection activityVariants = new DocumentTypeActivityVariantCollection();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string selectQuery = @"SELECT UNIQUE_ID, NAME, IGNORED_FIELDS 
                             FROM DOC_TYPE_ACTIVITY_VARIANT
                             WHERE VARIANT_ID = @Id And VARIANT_VERSION = @Version";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                dba.AddInParameter(dbCommand, "@Version", DbType.Decimal, variantIdentity.Version);
                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        DocumentTypeActivityVariant activityVariant = new DocumentTypeActivityVariant();

                        activityVariant.DocumentVariantIdentity.Id = variantIdentity.Id;
                        activityVariant.DocumentVariantIdentity.Version = variantIdentity.Version;
                        activityVariant.DocumentVariantIdentity.Name = variantIdentity.Name;
                        activityVariant.ActivityVariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        activityVariant.ActivityVariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(2))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                activityVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));

                                activityVariants.Add(activityVariant);
                            }
                        }
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return activityVariants;
        }

        /// <summary>
        /// Gets the next variant version.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <returns>Returns the next variant version</returns>
        private double GetNextVariantVersion(VariantIdentity identity)
        {
            // Example: stored versions 1, 2 and 3 give 4, and a variant with no rows gives 1, the
            // same value as BASEVERSION.
            return this.GetLatestVariantVersion(identity) + 1;
        }

        /// <summary>
        /// Gets the latest variant version.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <returns>Returns the variant version</returns>
        private double GetLatestVariantVersion(VariantIdentity identity)
        {
            // MAX over no rows yields a single NULL, which the IsDBNull check turns into the
            // default 0.
            ArgumentValidator.ValidateForNotNull("VariantIdentity", identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("VariantIdentity Id", identity.Id);

            double version = 0;
            try
            {
                string query = string.Empty;
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                query = "SELECT MAX(VERSION) AS VER FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @Id";

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(query);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        version = Convert.ToDouble(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException exception)
            {
               throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return version;
        }

        /// <summary>
        /// Gets the document type variant using the variant name.
        /// </summary>
        /// <param name="variantName">Name of the variant.</param>
        /// <param name="variantVersion">Version of the variant.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>Returns the doucment type variant</returns>
        private DocumentTypeVariant GetDocumentTypeVariantUsingNameAndVersion(string variantName, double variantVersion, DocumentTypeIdentity documentTypeIdentity)
        {
            // Finds a variant by name within a document type, at its highest version when
            // variantVersion is 0 and at the given version otherwise. Both forms also require the
            // row's document type version to equal the highest DOC_TYPE_VERSION among all variants
            // of that type. Example: a variant saved only on document type version 1 is not found
            // once another variant of the type exists on version 2, and DocTypeVariantDoesNotExist
            // is thrown.
            ArgumentValidator.ValidateForNotNull("Document Type Identity", documentTypeIdentity);

            DocumentTypeVariant docTypeVariant = null;

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder selectQuery = new StringBuilder();
                if (variantVersion == 0)
                {
                    selectQuery.Append(@"SELECT UNIQUE_ID, NAME, VERSION, DESCRIPTION, DOC_TYPE_ID, IGNORED_FIELDS, ACTIVE_FROM_DATE, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATE, LOCKED_BY, DOC_TYPE_VERSION
                                 FROM DOC_TYPE_VARIANT DOCVARIANT
                                 WHERE DOCVARIANT.NAME = @VariantName
                                 AND DOCVARIANT.VERSION = (SELECT MAX(VERSION)
                                                           FROM DOC_TYPE_VARIANT
                                                           WHERE DOC_TYPE_ID = @DocTypeId
                                                           AND NAME = @VariantName)
                                 AND DOCVARIANT.DOC_TYPE_ID = @DocTypeId
                                 AND DOCVARIANT.DOC_TYPE_VERSION = (SELECT MAX(DOC_TYPE_VERSION)
                                                                    FROM DOC_TYPE_VARIANT
                                                                    WHERE DOC_TYPE_ID = @DocTypeId)");
                }
                else
                {
                    selectQuery.Append(@"SELECT UNIQUE_ID, NAME, VERSION, DESCRIPTION, DOC_TYPE_ID, IGNORED_FIELDS, ACTIVE_FROM_DATE, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATE, LOCKED_BY, DOC_TYPE_VERSION
                                 FROM DOC_TYPE_VARIANT DOCVARIANT
                                 WHERE DOCVARIANT.NAME = @VariantName
                                 AND DOCVARIANT.VERSION = @VariantVersion
                                 AND DOCVARIANT.DOC_TYPE_ID = @DocTypeId
                                 AND DOCVARIANT.DOC_TYPE_VERSION = (SELECT MAX(DOC_TYPE_VERSION)
                                                                    FROM DOC_TYPE_VARIANT
                                                                    WHERE DOC_TYPE_ID = @DocTypeId)");
                }

                DatabaseCommand dbCommand = dba.GetSqlStringCommand(selectQuery.ToString());
                dba.AddInParameter(dbCommand, "@VariantName", DbType.String, variantName);
                dba.AddInParameter(dbCommand, "@DocTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                dba.AddInParameter(dbCommand, "@ActiveFromDate", DbType.DateTime, DateTime.Now);
                if (variantVersion > 0)
                {
                    dba.AddInParameter(dbCommand, "@VariantVersion", DbType.Decimal, variantVersion);
                }

                using (DatabaseReader dataReader = dba.ExecuteReader(dbCommand))
                {
                    if (dataReader.Read())
                    {
                        docTypeVariant = new DocumentTypeVariant();
                        docTypeVariant.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        docTypeVariant.VariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        docTypeVariant.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        docTypeVariant.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        docTypeVariant.DocTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
                        // This query lists DOC_TYPE_VERSION last, so column positions differ from
                        // the other readers: the document type version is at 10, ignored fields at
                        // 5 and the lock holder at 9.
                        docTypeVariant.DocTypeIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(5))
                        {
                            string strIgnoredFields = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(strIgnoredFields))
                            {
                                string xmlString = XmlHelper.GetXmlDocument(strIgnoredFields, null).SelectNodes("VariantFieldCollection").Item(0).InnerXml;
                                docTypeVariant.IgnoredFields = (VariantFieldCollection)XmlConverter.ConvertFromXml(xmlString, typeof(VariantFieldCollection));
                            }
                        }

                        if (!dataReader.IsDBNull(6))
                        {
                            docTypeVariant.ValidFrom = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            docTypeVariant.ValidFrom = null;
                        }

                        docTypeVariant.LastModifiedByUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
                        docTypeVariant.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        if (!dataReader.IsDBNull(9))
                        {
                            docTypeVariant.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(9));
                        }

                        docTypeVariant.ActivityVariants = this.GetDocumentTypeActivityVariants(docTypeVariant.VariantIdentity);
                    }
                    else
                    {
                        // This UserException is not a DbException, so the handler below lets it
                        // reach the caller as it is.
                        throw ExceptionHandler.CreateUserException(ErrorCode.DocTypeVariantDoesNotExist);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }

            return docTypeVariant;
        }

        /// <summary>
        /// Locks the variant.
        /// </summary>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        public void LockVariant(VariantIdentity variantIdentity, ResourceIdentity resourceIdentity)
        {
            // Sets the lock holder on the variant's latest version only while that row is
            // unlocked. Zero affected rows, whether because any resource, including the same one,
            // already holds the lock or because no row matches the id, raises
            // DocumentTypeVariantAlreadyLocked, which passes through the DbException handler.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The id, latest-version and IS NULL conditions are checked within the same UPDATE
                // statement that sets the lock, rather than by a separate read before the write.
                string updateQuery = @"UPDATE DOC_TYPE_VARIANT SET LOCKED_BY = @ResourceId WHERE 
								UNIQUE_ID = @ID 
                                AND VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @ID)
                                AND LOCKED_BY IS NULL";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(updateQuery);
                dba.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                if (dba.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeVariantAlreadyLocked);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }
        }

        /// <summary>
        /// Unlocks the variant.
        /// </summary>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void UnlockVariant(VariantIdentity variantIdentity, bool force, ResourceIdentity resourceIdentity)
        {
            // Clears the lock on the variant's latest version. Without force the row must be
            // locked by the given resource; with force any lock is cleared and resourceIdentity is
            // only validated.
            ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Variant Id", variantIdentity.Id);
            ArgumentValidator.ValidateForNotNull("LockedBy", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LockedBy Id", resourceIdentity.Id);

            try
            {
                string updateQuery = string.Empty;
                if (!force)
                {
                    updateQuery = @"UPDATE DOC_TYPE_VARIANT SET 
                            LOCKED_BY = NULL   
							WHERE UNIQUE_ID = @ID 
                            AND VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @ID)
                            AND LOCKED_BY = @ResourceId";
                }
                else
                {
                    updateQuery = @"UPDATE DOC_TYPE_VARIANT SET 
                            LOCKED_BY = NULL   
							WHERE UNIQUE_ID = @ID
                            AND VERSION = (SELECT MAX(VERSION) FROM DOC_TYPE_VARIANT WHERE UNIQUE_ID = @ID)";
                }

                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(updateQuery);
                dba.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                if (!force)
                {
                    dba.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }

                // Zero affected rows raises DocumentTypeVariantAlreadyUnLocked. Without force this
                // covers a lock held by another resource, no lock at all, or an unknown id; with
                // force the update matches the latest row even when it is already unlocked, so
                // only an unknown id raises the error.
                if (dba.ExecuteNonQuery(dbCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocumentTypeVariantAlreadyUnLocked);
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown, exception);
            }
        }

        /// <summary>
        /// Updates the activity variant.
        /// </summary>
        /// <param name="activityVariant">The document type activity variant.</param>
        public void UpdateActivityVariant(DocumentTypeActivityVariant activityVariant)
        {
            // Rewrites the name and ignored fields of one activity variant row in place, found by
            // parent id, parent version and its own id. The name is trimmed before saving, and an
            // update that matches no row raises no error.
            ArgumentValidator.ValidateForNotNull("activityVariant", activityVariant);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Matching on the parent version keeps the change to one version of the document
                // variant; the activity rows of other versions keep their own values.
                string sql = @"UPDATE DOC_TYPE_ACTIVITY_VARIANT SET NAME = @NewName, IGNORED_FIELDS = @IgnoredFields
						   WHERE VARIANT_ID = @VariantId AND VARIANT_VERSION = @VariantVersion
						   AND UNIQUE_ID = @Id";
                DatabaseCommand dbCommand = dba.GetSqlStringCommand(sql);
                dba.AddInParameter(dbCommand, "@NewName", DbType.String, activityVariant.ActivityVariantIdentity.Name.Trim());
                dba.AddInParameter(dbCommand, "@VariantId", DbType.Binary, BinaryConverter.ConvertStringToByte(activityVariant.DocumentVariantIdentity.Id));
                dba.AddInParameter(dbCommand, "@VariantVersion", DbType.Decimal, activityVariant.DocumentVariantIdentity.Version);
                dba.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(activityVariant.ActivityVariantIdentity.Id));

                // Ignored fields are stored in the same wrapped XML format as on insert, so the
                // readers decode them the same way.
                string dataXml = XmlConverter.ConvertToXml(activityVariant.IgnoredFields);
                StringBuilder sb = new StringBuilder();
                sb.Append("<VariantFieldCollection>");
                dataXml = dataXml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                sb.Append(dataXml);
                sb.Append("</VariantFieldCollection>");
                dba.AddInParameter(dbCommand, "@IgnoredFields", DbType.String, sb.ToString());

                dba.ExecuteNonQuery(dbCommand);
            }
            catch (DbException exception)
            {
                // A name clash on a unique constraint becomes
                // UniqueDocumentTypeActivityVariantName; other database errors become an Unknown
                // system exception.
                if (DatabaseAccessor.IsUniqueConstraintError(exception, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UniqueDocumentTypeActivityVariantName, exception);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.Unknown,exception);
            }
        }
    }
}
