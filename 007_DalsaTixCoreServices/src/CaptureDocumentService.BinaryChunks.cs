/*
 * Exposes capture-document operations as service entry points. Each public method checks the
 * caller's session before doing any work, and most also validate their arguments. Most then create
 * a fresh CaptureDocumentProcessor and pass the call to it. Any exception is turned into a fault
 * by HandleCaptureException or ExceptionHandler.ProcessExceptionAsFault. The binary chunk methods
 * let a caller store a payload as indexed pieces under one group id, then count, merge or delete
 * that group. Private helpers resolve a document's variant, list matching folder types, and
 * convert document-services results (exceptions, table values, sticky notes, annotations) into the
 * model's own types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Annotations;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Provides methods dealing with creating Documents folders and pages in the capture database
    /// </summary>
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        /// <summary>
        /// Replaces a document's source file with one identified by an existing file id. Both ids
        /// must be non-empty. These checks run before the try block, so an ArgumentException
        /// reaches the caller as is rather than through HandleCaptureException.
        /// </summary>
        public void UpdateSourceFileUsingFileId(string sessionId, ReportingData reportingData, string documentId, string sourceFileId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFileId", sourceFileId);

            try
            {
                var aclTypeCollection = new AclTypeCollection
                {
                    AclType.CaptureAdminCanUpdate
                };

                // The session id is passed by ref, so the value returned by validation is the one
                // handed to the processor. This call requires the CaptureAdminCanUpdate ACL with
                // Update permission, unlike the read-style methods below.
                SessionValidator.Validate(ref sessionId, aclTypeCollection, PermissionType.Update, false, false, true);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.UpdateSourceFileUsingFileId(sessionId, reportingData, documentId, sourceFileId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Removes the source file of a document, gated by the same admin update check as
        /// UpdateSourceFileUsingFileId. Only the document id is validated here; the processor
        /// decides what removal means.
        /// </summary>
        public void DeleteSourceFile(string sessionId, ReportingData reportingData, string documentId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            try
            {
                var aclTypeCollection = new AclTypeCollection
                {
                    AclType.CaptureAdminCanUpdate
                };

                SessionValidator.Validate(ref sessionId, aclTypeCollection, PermissionType.Update, false, false, true);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.DeleteSourceFile(sessionId, reportingData, documentId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Returns the processor's content summary for the document. No argument checks are done
        /// here, so a null or empty documentId is passed on to the processor as given.
        /// </summary>
        public DocumentContentSummary GetDocumentContentSummary(string sessionId, string documentId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                var captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetDocumentContentSummary(sessionId, documentId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Filters the caller-supplied word collection to those inside the rectangle given by top,
        /// left, height and width. The session only gates access; the processor receives just the
        /// words and the bounds, not the session.
        /// </summary>
        public WordCollection GetWordsInRectangle(string sessionId, WordCollection words, int top, int left, int height, int width)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetWordsInRectangle(words, top, left, height, width);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Sets the variant name on a document. It needs only a valid session, not the admin update
        /// ACL used by the source-file methods.
        /// </summary>
        public void UpdateDocumentVariant(string sessionId, string documentId, string variantName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.UpdateDocumentVariant(sessionId, documentId, variantName);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Validates the fields of either a folder or a document held in one CaptureObject. A
        /// non-empty FolderId makes it a folder; otherwise DocumentId must be non-empty. For
        /// example, an object with both ids set is treated as a folder.
        /// </summary>
        public FieldValidationResult2Collection ValidateDocumentOrFolderFields(string sessionId, CaptureObject captureObject, RuntimeFieldIdentityCollection runtimeFields)
        {
            ArgumentValidator.ValidateForNotNull("captureObject", captureObject);

            if (string.IsNullOrEmpty(captureObject.FolderId))
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", captureObject.DocumentId);
            }
            else
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", captureObject.FolderId);
            }

            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateDocumentOrFolderFields(sessionId, captureObject, runtimeFields);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Checks raw document XML and the supplied source-file binaries against a document type.
        /// The argument checks sit inside the try block, so a bad argument comes back as a fault
        /// from ProcessExceptionAsFault rather than as a plain exception. The binaries list may be
        /// empty but not null.
        /// </summary>
        public string ValidateDocumentData(string sessionId, DocumentTypeIdentity documentTypeIdentity, string documentXml, List<byte[]> sourceFileBinaries)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentXml", documentXml);
                ArgumentValidator.ValidateForNotNull("sourceFileBinaries", sourceFileBinaries);

                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.ValidateDocumentData(sessionId, documentTypeIdentity, documentXml, sourceFileBinaries);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reports which component is running validation in the current capture context. An active
        /// batch cache takes priority and yields BatchClass. Otherwise a stored component value is
        /// used only if it is a defined ValidationComponent member. An undefined stored number, or
        /// no value at all, leaves the result as None.
        /// </summary>
        public ValidationExecutionContext GetValidationExecutionContext(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);

                var captureContext = DalsaTix.Common.CaptureContext.CaptureContextData.Current;
                var component = ValidationComponent.None;
                if (captureContext.IsBatchCacheActive)
                {
                    component = ValidationComponent.BatchClass;
                }
                else if (captureContext.ComponentExecutingValidation.HasValue)
                {
                    // The stored value is cast before the check because Enum.IsDefined needs the
                    // enum-typed value to test membership.
                    var value = (ValidationComponent)captureContext.ComponentExecutingValidation.Value;
                    if (Enum.IsDefined(typeof(ValidationComponent), value))
                    {
                        component = value;
                    }
                }

                // The component travels as a short in the returned context, so callers compare
                // against the numeric enum values.
                return new DalsaTix.Core.Model.Capture.Validation.ValidationExecutionContext
                {
                    Component = (short)component
                };
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        #region Binary Chunk Storage APIs

        /// <summary>
        /// Stores one slice of a byte array as chunk chunkIndex of a group. All range checks happen
        /// before session validation, so bad input fails without touching the session. The slice is
        /// data[offset .. offset+length-1].
        /// </summary>
        public void StoreBinaryChunk(string sessionId, string chunkGroupId, int chunkIndex, byte[] data, int offset, int length)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("chunkGroupId", chunkGroupId);
            ArgumentValidator.ValidateNumberForNegative("chunkIndex", chunkIndex);
            ArgumentValidator.ValidateListForNotNullOrEmpty("data", data);
            ArgumentValidator.ValidateNumberForNegative("offset", offset);
            ArgumentValidator.ValidateCountGreaterThanZero("length", length);
            // The three checks run in order: offset must fall inside the array, length alone must
            // not exceed it, and together they must fit. For example, with a 10-byte array, offset
            // 4 and length 6 pass (4+6=10), length 7 fails the last check, and offset 10 fails the
            // first.
            if (offset >= data.Length)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ParameterOutOfRangeOfOther), "offset", "data"), "offset");
            }
            if (length > data.Length)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ParameterCannotBeGreaterThanOther), "length", "data"), "length");
            }
            if (offset + length > data.Length)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ParameterPlusOtherCannotBeGreaterThanAnOther), "offset", "length", "data"), "offset");
            }

            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.StoreBinaryChunk(sessionId, chunkGroupId, chunkIndex, data, offset, length);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Combines every stored chunk of a group into one item tagged with the given MIME type. It
        /// returns whatever string the processor produces for the result. Both the group id and the
        /// MIME type must be non-empty.
        /// </summary>
        public string MergeBinaryChunks(string sessionId, string chunkGroupId, string mimeType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("chunkGroupId", chunkGroupId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);

            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.MergeBinaryChunks(sessionId, chunkGroupId, mimeType);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Discards all chunks stored under a group id. Only a valid session is required, the same
        /// as for storing.
        /// </summary>
        public void DeleteBinaryChunks(string sessionId, string chunkGroupId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("chunkGroupId", chunkGroupId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.DeleteBinaryChunks(sessionId, chunkGroupId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Returns how many chunks the processor holds for the group. A caller can use this to
        /// confirm every index arrived before calling MergeBinaryChunks.
        /// </summary>
        public int GetBinaryChunksCount(string sessionId, string chunkGroupId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("chunkGroupId", chunkGroupId);

            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetBinaryChunksCount(sessionId, chunkGroupId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        #endregion // Binary Chunk Storage APIs

        /// <summary>
        /// Sets a document's generated PDF either from inline bytes or from a reference to stored
        /// binary data, never both. A null data with an empty id is rejected, and so is data with a
        /// non-empty id. An empty, non-null byte array counts as supplied, so it passes the first
        /// check.
        /// </summary>
        public void UpdateGeneratedPdf(string sessionId, ReportingData reportingData, string documentId, byte[] data, string binaryDataId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            if (data == null && string.IsNullOrEmpty(binaryDataId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.OneOfParametersCannotBeEmpty), "data", "binaryDataId"), "binaryDataId");
            }
            if (data != null && !string.IsNullOrEmpty(binaryDataId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.OnlyOneOfParametersCanBeSpecified), "data", "binaryDataId"), "binaryDataId");
            }

            try
            {
                AclTypeCollection fieldAclCollection = new AclTypeCollection
                {
                    AclType.CaptureAdminCanUpdate
                };
                // Updating the PDF needs the same admin update ACL as the source-file methods, and
                // the check runs only after the either/or argument rule.
                SessionValidator.Validate(ref sessionId, fieldAclCollection, PermissionType.Update, false, false, true);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.UpdateGeneratedPdf(sessionId, documentId, data, binaryDataId);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>		
        /// Finds all the DocumentTypeIdentity for a given ClassificationGroupIdentityCollection
        /// </summary>
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities(string sessionId, ClassificationGroupIdentityCollection classificationGroups)
        {
            // The result collects identities across all given classification groups in their
            // enumeration order. Only document types with a ParentDocumentType are kept, so
            // top-level types are skipped. Duplicates across groups are not removed, and an empty
            // input gives an empty collection.
            ArgumentValidator.ValidateForNotNull("classificationGroups", classificationGroups);
            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.Allow);
                var captureConfigurationReader = new CaptureConfigurationReader();
                var documentTypeIdentitites = new DocumentTypeIdentityCollection();

                // retrieve the document types for all the supplied classificationgroups
                foreach (ClassificationGroupIdentity classificationGroup in classificationGroups)
                {
                    documentTypeIdentitites.AddRange(
                        captureConfigurationReader.GetDocumentTypes(classificationGroup)
                            .Where(dt => dt.ParentDocumentType != null)
                            .Select(dt => dt.Identity));
                }
                return documentTypeIdentitites;
            }
            catch (Exception exc)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exc, true);
            }
        }

        #region Private Methods

        #region GetVariantIdentityForDocument

        /// <summary>
        /// Returns null when the document has no variant name or when no latest active variant of
        /// that name exists for the document type. The lookup runs under the system session, not
        /// the caller's. Only the first match returned is used.
        /// </summary>
        private static VariantIdentity GetVariantIdentityForDocument(
                                       CaptureDocumentProcessor captureDocumentProcessor, 
                                       string sessionId, 
                                       string documentId, 
                                       DocumentTypeIdentity documentTypeIdentity)
        {
            string variantName = captureDocumentProcessor.GetDocumentVariantName(sessionId, documentId);
            if (variantName == null)
            {
                return null;
            }
            DocumentTypeVariantService documentTypeVariantService = new DocumentTypeVariantService();
            List<string> variantNames = new List<string>();
            variantNames.Add(variantName);

            // The service is called through the IDocumentTypeVariantService interface, so this
            // resolves to that interface's implementation of the method.
            DocumentTypeVariant documentTypeVariant = ((IDocumentTypeVariantService)documentTypeVariantService).GetNamedLatestActiveDocVariants(GlobalSettings.SystemSessionId, variantNames, new DocumentTypeIdentityCollection() { documentTypeIdentity }).FirstOrDefault();
            if (documentTypeVariant != null)
            {
                return documentTypeVariant.VariantIdentity;
            }

            return null;
        }

        #endregion // GetVariantIdentityForDocument


        /// <summary>
        /// Gets an object representing the available Foldertypes and possibly the full
        /// document type metadata specified in a folder.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="parentId">The id of the Folder to start gathering 
        /// information from</param>
        /// <param name="reportingData">The Reporting Data</param>
        /// <param name="folderTypeIdentity">The folder type identity.</param>
        /// <returns>The Folder Types avaiable in the hierarchy below the 
        /// specified folder</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData",
            Justification = "for later use")]
        private FolderTypeSummaryCollection GetFolderTypes(string sessionId, string parentId,
                                                            ReportingData reportingData,
                                                            FolderTypeIdentity folderTypeIdentity)
        {
            // Chooses the candidate folder types in one of two ways. With no parentId, the
            // requested folderTypeIdentity itself is looked up as the only candidate. With a
            // parentId, the folder is read and its type's child folder types are the candidates.
            // Candidates are then kept only if they match folderTypeIdentity by id or name. The
            // result holds only identities and is empty when nothing matches.
            CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
            CaptureConfigurationService captureConfigurationService = new CaptureConfigurationService();
            FolderTypeSummaryCollection returnCollection = new FolderTypeSummaryCollection();

            CaptureObject folder = new CaptureObject();
            folder.FolderId = parentId;
            FolderTypeCollection folderTypes = null;
            if (string.IsNullOrEmpty(parentId))
            {
                // A null result from GetFolderType leaves folderTypes null, which the count check
                // below turns into an empty return.
                FolderType folderTypeForCapture = captureConfigurationService.GetFolderType(GlobalSettings.SystemSessionId, folderTypeIdentity);
                if (folderTypeForCapture != null)
                {
                    folderTypes = new FolderTypeCollection { folderTypeForCapture };
                }
            }
            else
            {
                // Only FolderId is set on the lookup object, so the processor finds the folder by
                // that id alone.
                Folder folderInfo = captureDocumentProcessor.GetFolder(sessionId, folder);
                folderTypes = captureConfigurationService.GetFolderType(GlobalSettings.SystemSessionId, folderInfo.FolderType).ChildFolderTypes;
            }

            //Now iterate the folders looking for those that exhibit the passed IDs
            if (folderTypes != null && folderTypes.Count > 0)
            {
                foreach (FolderType type in folderTypes)
                {
                    FolderTypeIdentity identity = type.Identity;
                    if (identity.EqualsByIdOrName(folderTypeIdentity))
                    {
                        returnCollection.Add(new FolderTypeSummary
                        {
                            Identity = identity,
                            
                        });
                    }
                }
            }
            return returnCollection;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This may be used again")]
        private string GetDefaultFolderTypeXml()
        {
            // Builds a folder type with fixed id and name values, serializes it, and removes a
            // leading XML declaration if there is one. The returned string then starts at the
            // folder type element.
            var folderType = new FolderType() { Name = "0BA56967F1FC42EC89758D4674149019", Description = "Default Folder Type", Status = CaptureItemStatus.Active, FieldValidators = null, FolderValidatorCollection = null };

            FolderTypeIdentity identity = new FolderTypeIdentity();
            identity.Id = "0BA56967F1FC42EC89758D4674149019";
            identity.Name = "Default Folder Type";
            folderType.Identity = identity;
            string folderTypeXml = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(folderType);

            XmlDocument folderTypeXmlDocument = XmlHelper.GetXmlDocument(folderTypeXml, null);

            // The declaration is removed only when it is the first child node; otherwise the
            // serializer's output is returned unchanged.
            if (folderTypeXmlDocument.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
            {
                folderTypeXmlDocument.RemoveChild(folderTypeXmlDocument.FirstChild);
                folderTypeXml = folderTypeXmlDocument.InnerXml;
            }
            return folderTypeXml;
        }

        /// <summary>
        /// Gets the file extension using mime type.
        /// </summary>
        /// <param name="mimeType">Type of the MIME.</param>
        /// <returns></returns>
        private string GetFileExtensionUsingMimeType(string mimeType)
        {
            // Delegates directly to the processor's static mapping from MIME type to default
            // extension.
            return CaptureDocumentProcessor.GetDefaultExtension(mimeType);
        }

        /// <summary>
        /// Converts DocumentServices Exceptions into AgilityWCF.
        /// </summary>
        /// <param name="documentServicesException">The error.</param>
        /// <returns></returns>
        private Exception HandleDocumentServicesException(Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException documentServicesException)
        {
            // Maps two document-services error codes to user exceptions and keeps the original
            // exception as the inner one. BinaryRelease becomes the encrypted-content-to-OpenXml
            // error and ProcessingFailed becomes the encrypted-PDF conversion error. Any other
            // code passes through unchanged. The method returns the processed fault for the caller
            // to throw.
            Exception agilityException = documentServicesException;
            if (documentServicesException.ErrorCode == Galtarix.CEBPM.ThinClient.DocumentServices.DSErrorCode.BinaryRelease)
            {
                agilityException = ExceptionHandler.CreateUserException(ErrorCode.EncryptedContentCannotBeConvertedToOpenXml, documentServicesException, documentServicesException.Message);
            }

            if (documentServicesException.ErrorCode == Galtarix.CEBPM.ThinClient.DocumentServices.DSErrorCode.ProcessingFailed)
            {
                agilityException = ExceptionHandler.CreateUserException(ErrorCode.ConversionOfEncryptedPdfFailed, documentServicesException, documentServicesException.Message);
            }
            return ExceptionHandler.ProcessExceptionAsFault(agilityException, true);
        }
       

        /// <summary>
        /// Converts the array to data table.
        /// </summary>
        /// <param name="jaggedArray">The jagged array.</param>
        /// <param name="dataSet">The data set.</param>
        /// <param name="columns">The columns.</param>
        private void ConvertTableFieldValueToDataSet(object jaggedArray, DataSet dataSet, IList<Galtarix.CEBPM.ThinClient.DocumentServices.TableColumn> columns)
        {
            // Turns a jagged array of table rows into a DataTable added to the data set. A null
            // value is ignored, and a non-array value throws UndefinedDataTypeRecieved. Only a
            // one-dimensional array whose first element is itself an array is converted; other
            // arrays, including empty ones, add nothing. For example, two rows [1,"a"] and [2,"b"]
            // with columns Id and Name give a two-row, two-column table.
            if (jaggedArray != null)
            {
                if (jaggedArray.GetType().IsArray)
                {
                    var array = (Array)jaggedArray;

                    if (array.Rank == 1 && array.Length > 0 && array.GetValue(0) != null && array.GetValue(0).GetType().IsArray)
                    {
                        using (var table = new DataTable())
                        {
                            // The invariant locale keeps the table's culture-sensitive behavior
                            // independent of the server's culture.
                            table.Locale = CultureInfo.InvariantCulture;
                            var jagged = (object[][])jaggedArray;
                            int rows = jagged.GetLength(0);
                            // The column count comes from the first row, and column names are
                            // taken from columns by position, so columns must hold at least that
                            // many entries.
                            int columnCount = jagged[0].Length;

                            for (int i = 0; i < columnCount; i++)
                            {
                                DataColumn dataColumn = new DataColumn(columns[i].Name);
                                table.Columns.Add(dataColumn);
                            }

                            for (int i = 0; i < rows; i++)
                            {
                                DataRow row = table.NewRow();
                                for (int j = 0; j < columnCount; j++)
                                {
                                    row[j] = jagged[i].GetValue(j);
                                }
                                table.Rows.Add(row);
                            }
                            dataSet.Tables.Add(table);
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UndefinedDataTypeRecieved, null);
                }
            }
        }

        /// <summary>
        /// Converts the sticky notes into Agility annotations.
        /// </summary>
        /// <param name="stickyNotes">The sticky notes.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="annotationDataCollection">The annotation data collection.</param>
        private void ConvertStickyNotes(IReadOnlyList<Galtarix.CEBPM.ThinClient.DocumentServices.StickyNote> stickyNotes, int pageIndex, AnnotationDataCollection annotationDataCollection)
        {
            // Adds one sticky-note annotation per note, placed at the note's left and top and
            // tagged with the page index. Each note gets a fixed 16 by 16 size rather than a size
            // from the source. A null or empty list adds nothing.
            if (stickyNotes != null && stickyNotes.Count > 0)
            {
                foreach (var stickyNote in stickyNotes)
                {
                    annotationDataCollection.Add(new StickyNoteAnnotationData
                    {
                        Location = new System.Drawing.PointF((float)stickyNote.Left, (float)stickyNote.Top),
                        Author = stickyNote.Author,
                        Text = stickyNote.Text,
                        Timestamp = stickyNote.Timestamp,
                        PageIndex = pageIndex,
                        Size = new System.Drawing.SizeF(16f, 16f)
                    });
                }
            }
        }

        /// <summary>
        /// Converts the annotations.
        /// </summary>
        /// <param name="annotations">The annotations.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="annotationDataCollection">The annotation data collection.</param>
        private void ConvertAnnotations(IReadOnlyList<Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.BaseAnnotation> annotations, int pageIndex, AnnotationDataCollection annotationDataCollection)
        {
            // Dispatches each annotation by runtime type in this order: freehand, text, line,
            // rectangle. The first match wins and continue skips the rest. A rectangle becomes a
            // highlight when its extra property annotationType equals "highlight", using a
            // case-sensitive comparison; any other rectangle becomes a redaction. Annotations of
            // any other type are dropped.
            if (annotations != null && annotations.Count > 0)
            {
                foreach (var baseAnnotation in annotations)
                {
                    var freehandData = baseAnnotation as Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.FreehandAnnotation;
                    if (freehandData != null)
                    {
                        annotationDataCollection.Add(CreateFreehandAnnotation(freehandData, pageIndex));
                        continue;
                    }

                    var textData = baseAnnotation as Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.TextAnnotation;
                    if (textData != null)
                    {
                        annotationDataCollection.Add(CreateTextAnnotation(textData, pageIndex));
                        continue;
                    }

                    var lineData = baseAnnotation as Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.LineAnnotation;
                    if (lineData != null)
                    {
                        annotationDataCollection.Add(CreateLineAnnotation(lineData, pageIndex));
                        continue;
                    }

                    var rectangleData = baseAnnotation as Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.RectangleAnnotation;
                    if (rectangleData != null)
                    {
                        if (baseAnnotation.GetExtraProperty("annotationType") == "highlight")
                        {
                            annotationDataCollection.Add(CreateHighlightAnnotation(rectangleData, pageIndex));
                        }
                        else
                        {
                            annotationDataCollection.Add(CreateRedactionAnnotation(rectangleData, pageIndex));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies location and size unchanged, rebuilds the outline as a pen, and copies every
        /// point as a double-precision System.Windows.Point.
        /// </summary>
        private FreehandAnnotationData CreateFreehandAnnotation(Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.FreehandAnnotation freehandData, int pageIndex)
        {
            var freeHandAnnotation = new FreehandAnnotationData();

            freeHandAnnotation.PageIndex = pageIndex;
            freeHandAnnotation.Location = freehandData.Location;
            freeHandAnnotation.Size = freehandData.Size;

            var pen = new AnnotationPen();
            var clr = freehandData.Outline.Color;
            // Color.FromArgb takes alpha first, then red, green and blue, matching the source
            // color's components.
            pen.Color = System.Drawing.Color.FromArgb(clr.Alpha, clr.Red, clr.Green, clr.Blue);
            pen.Width = freehandData.Outline.Width;
            pen.StartCap = new AnnotationLineCap();
            // Both caps get default AnnotationLineCap instances because the freehand source
            // supplies no cap data.
            pen.EndCap = new AnnotationLineCap();
            freeHandAnnotation.Outline = pen;

            foreach (var point in freehandData.Points)
            {
                freeHandAnnotation.Points.Add(new System.Windows.Point((double)point.X, (double)point.Y));
            }

            return freeHandAnnotation;
        }

        #endregion //Private Methods
    }
}
