/*
 * Exposes document, folder and page operations of the capture service: each public method checks
 * its arguments, validates the session, creates a new CaptureDocumentProcessor and hands the call
 * to it, and these methods keep no state of their own between calls. Failures inside each try
 * block are thrown as the value HandleCaptureException returns, and the two field-property
 * updaters first turn a DocumentServicesException with an InvalidConnection code into an
 * AuthFailed user exception. Writes, and also the annotation and page-property reads, require a
 * GetFilesForExport or DocumentExtensions ACL with Write permission, while the extension getters
 * and the export use the session overload that asks for no ACL or permission. Most methods check
 * arguments before their try block, so those failures skip HandleCaptureException; three methods
 * check them inside it.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Annotations;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System;
using System.Collections.Generic;
using System.Linq;
using FileRetrievingOptions = DalsaTix.Core.Model.Capture.FileRetrievingOptions;
using BinaryData = DalsaTix.Core.Model.Capture.BinaryData;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using FieldProperties = DalsaTix.Core.Model.Capture.FieldProperties;
    /// <summary>
    ///  Implements the Capture service.
    /// </summary>
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        /// <summary>
        /// Updates the specified field property values in the folder or document .
        /// </summary>
        /// <param name="sessionId">The identifier of the session that the operation should execute in. </param>
        /// <param name="reportingData">An Object containing information related to the transaction, on which the operation is to be completed.</param>
        /// <param name="documentId">The unique identifier of the document.</param>
        /// <param name="fieldProperties">A collection of FieldProperties which represents the field values for a document or folder.</param>
        public void UpdateDocumentFieldPropertyValues(string sessionId, ReportingData reportingData, string documentId, FieldPropertiesCollection fieldProperties)
        {
            // The whole body, argument checks included, sits inside the try, so a null or empty
            // documentId or a null fieldProperties also reaches the catch below.
            try
            {
                // sessionId is passed by ref, so any value the validator writes back is the one
                // later given to SetFolderOrDocumentFieldPropertyValues; the session must hold the
                // GetFilesForExport ACL with Write permission.
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.GetFilesForExport }, PermissionType.Write, false, false, true);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("fieldProperties", fieldProperties);
                // Two processors are used in the document variant: CaptureProcessor receives the
                // identity population calls and CaptureDocumentProcessor performs the write,
                // whereas the folder variant below sends both kinds of call to
                // CaptureDocumentProcessor.
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                CaptureProcessor captureProcessor = new CaptureProcessor();
                RuntimeFieldIdentityCollection fieldIdentityCollection = new RuntimeFieldIdentityCollection();

                // Collects the Identity of every field property, in collection order, so all of
                // them are handed over in one batch; an empty fieldProperties yields an empty
                // batch.
                foreach (FieldProperties fp in fieldProperties)
                {
                    fieldIdentityCollection.Add(fp.Identity);
                }

                // The request object sets only DocumentId, where the folder variant sets only
                // FolderId; this is the only difference between the two request objects.
                CaptureObject requestObject = new CaptureObject() { DocumentId = documentId };
                // The whole batch of identities goes over in one call together with the request
                // object, before any system property is handled.
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentityCollection, requestObject);

                // Every system property of every field property is passed with
                // ObjectType.DocumentFolder, the same object type the folder variant uses, and
                // this runs before the write so the setter receives the collection after these
                // calls.
                foreach (FieldProperties fieldProperty in fieldProperties)
                {
                    foreach (FieldSystemProperty systemProperty in fieldProperty.PropertyCollection)
                    {
                        captureProcessor.PopulateSystemPropertyIdentities(systemProperty.SystemFieldIdentity, ObjectType.DocumentFolder);
                    }
                }

                // Passes false here and true in the folder variant, each time with the same
                // fieldProperties collection the identity steps above worked on.
                captureDocumentProcessor.SetFolderOrDocumentFieldPropertyValues(sessionId, reportingData, documentId, false, fieldProperties);
            }
            catch (Exception ex)
            {
                // The as-cast with ?. yields null for any other exception type, so the comparison
                // is false and only a DocumentServicesException whose code is InvalidConnection
                // takes this branch.
                if ((ex as DocumentServicesException)?.ErrorCode == DSErrorCode.InvalidConnection)
                {
                    // The connection failure is reported to the caller as AuthFailed, passing
                    // along the original exception and its message, or an empty string when that
                    // message is null.
                    throw ExceptionHandler.CreateUserException(ErrorCode.AuthFailed, ex, ((DocumentServicesException)ex).Message ?? string.Empty);
                }

                // Every other failure, including argument validation errors raised above, is
                // thrown as the exception HandleCaptureException returns.
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Updates the specified field property values in the folder or document .
        /// </summary>
        /// <param name="sessionId">The identifier of the session that the operation should execute in. </param>
        /// <param name="reportingData">An Object containing information related to the transaction, on which the operation is to be completed.</param>
        /// <param name="folderId">The unique identifier of the folder.</param>
        /// <param name="fieldProperties">A collection of FieldProperties which represents the field values for a document or folder.</param>
        public void UpdateFolderFieldPropertyValues(string sessionId, ReportingData reportingData, string folderId, FieldPropertiesCollection fieldProperties)
        {
            // Same flow as the document variant, with folderId in place of documentId; argument
            // checks are again inside the try.
            try
            {
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.GetFilesForExport }, PermissionType.Write, false, false, true);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("fieldProperties", fieldProperties);
                // No CaptureProcessor is created here; the runtime and system identity population
                // calls below both go to CaptureDocumentProcessor.
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                RuntimeFieldIdentityCollection fieldIdentityCollection = new RuntimeFieldIdentityCollection();

                foreach (FieldProperties fp in fieldProperties)
                {
                    fieldIdentityCollection.Add(fp.Identity);
                }

                // Only FolderId is set on the request object, so the batch of identities is tied
                // to the folder id rather than a document id.
                CaptureObject requestObject = new CaptureObject() { FolderId = folderId };
                captureDocumentProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentityCollection, requestObject);

                foreach (FieldProperties fieldProperty in fieldProperties)
                {
                    foreach (FieldSystemProperty systemProperty in fieldProperty.PropertyCollection)
                    {
                        // System properties of folder fields are populated with
                        // ObjectType.DocumentFolder, exactly as for documents.
                        captureDocumentProcessor.PopulateSystemPropertyIdentities(systemProperty.SystemFieldIdentity, ObjectType.DocumentFolder);
                    }
                }

                // true here versus false in the document variant, and the id passed is the folder
                // id.
                captureDocumentProcessor.SetFolderOrDocumentFieldPropertyValues(sessionId, reportingData, folderId, true, fieldProperties);
            }
            catch (Exception ex)
            {
                // Same mapping as the document variant: only an InvalidConnection
                // DocumentServicesException becomes AuthFailed; everything else goes to
                // HandleCaptureException.
                if ((ex as DocumentServicesException)?.ErrorCode == DSErrorCode.InvalidConnection)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.AuthFailed, ex, ((DocumentServicesException)ex).Message ?? string.Empty);
                }

                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Updates the corrections made to the words in the text content of a document page.
        /// </summary>
        /// <param name="sessionId">The identifier of the session that the operation should execute in.</param>
        /// <param name="reportingData">An Object containing information related to the transaction, on which the operation is to be completed.</param>
        /// <param name="documentId">The unique identifier of the document.</param>
        /// <param name="pageId">The unique identifier of the text block.</param>
        /// <param name="wordUpdates">A collection of objects containing the corrections to the words in the text content of the document page.</param>
        public void UpdateWords(string sessionId, ReportingData reportingData, string documentId, string pageId, WordUpdateCollection wordUpdates)
        {
            // Argument checks sit inside the try, so a null or empty documentId or pageId, or a
            // null wordUpdates, reaches HandleCaptureException like any processor failure.
            try
            {
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.GetFilesForExport }, PermissionType.Write, false, false, true);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
                ArgumentValidator.ValidateForNotNull("wordUpdates", wordUpdates);

                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // All word-correction handling is done by the processor; this method only
                // validates and forwards the collection and ids as given.
                captureDocumentProcessor.UpdateWords(sessionId, reportingData, documentId, pageId, wordUpdates);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Get the annotations which have been found for the document.
        /// </summary>
        /// <param name="sessionId">The identifier of the session that the operation should execute in.</param>
        /// <param name="documentId">The unique identifier of the document.</param>
        /// <param name="includeStickyNotes">Specifies whether sticky notes are included.</param>
        /// <returns>
        /// An object containing annotation details.
        /// </returns>
        public AnnotationDataCollection GetAnnotations(string sessionId, string documentId, bool includeStickyNotes)
        {
            // documentId is checked before the try, so its failure propagates directly instead of
            // through HandleCaptureException.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            try
            {
                // Although this method only reads, the session must hold the GetFilesForExport ACL
                // with Write permission.
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.GetFilesForExport }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // The result is keyed: each entry's Key is passed to the converters alongside that
                // entry's annotations and sticky notes.
                var entitiesList = captureDocumentProcessor.GetAnnotationEntities(sessionId, documentId);

                AnnotationDataCollection annotations = new AnnotationDataCollection();
                // The imaging library loader is initialised only when at least one entity exists;
                // with none, an empty collection is returned and the loader is never called.
                if (entitiesList.Count > 0)
                {
                    global::Galtarix.CEBPM.DataLayer.Imaging.AtalasoftLibrariesLoader.Init(true);
                    // The single annotations collection is handed to every converter call and then
                    // returned, so whatever the converters add to it across all entries is the
                    // result.
                    foreach (var item in entitiesList)
                    {
                        ConvertAnnotations(item.Value.Annotations, item.Key, annotations);

                        // Sticky notes are converted only when requested, while annotations are
                        // converted for every entry regardless of the flag.
                        if (includeStickyNotes)
                        {
                            ConvertStickyNotes(item.Value.StickyNotes, item.Key, annotations);
                        }
                    }
                }

                return annotations;
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets the files of a document for export.
        /// </summary>
        /// <param name="sessionId">The identifier of the session that the operation should execute in.</param>
        /// <param name="streamProvider">The provider of the export file streams.</param>
        /// <param name="documentId">The unique identifier of the document.</param>
        /// <param name="renditionNumber">The rendition number.</param>
        /// <param name="options">The file retrieving options.</param>
        /// <returns>The exported document data.</returns>
        public IEnumerable<ExportDocumentData> GetDocumentFilesForExport(string sessionId, ExportFileProvider streamProvider, string documentId, short renditionNumber, FileRetrievingOptions options)
        {
            // No argument checks are made here; documentId, renditionNumber, options and
            // streamProvider go to the processor as given, and the session check asks for no ACL
            // or permission.
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // Select is deferred: the projection, and any iteration of the processor's
                // sequence, runs when the caller enumerates the result after this method has
                // returned, so exceptions raised then are outside this try; Stream is assigned as
                // is, leaving its disposal to whoever consumes the result.
                return captureDocumentProcessor.GetDocumentFilesForExport(sessionId, documentId, renditionNumber, options, streamProvider)
                    .Select(fileData => new ExportDocumentData { DisplayName = fileData.DisplayName, MimeType = fileData.MimeType, Stream = fileData.Stream, SourceFileName = fileData.SourceFileName });
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Deletes the named extension of a document.
        /// </summary>
        public void DeleteExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            // Both documentId and name must be non-empty, and they are checked before the try, so
            // these failures bypass HandleCaptureException.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            try
            {
                // Extension writes and deletes require the DocumentExtensions ACL with Write
                // permission, unlike field, word and source-file updates, which require
                // GetFilesForExport.
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.DocumentExtensions }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.DeleteExtension(sessionId, reportingData, documentId, name);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Saves a binary extension on a document.
        /// </summary>
        public void SaveBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name, string mimeType, byte[] data)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
            // data is only checked for null, so an empty byte array passes and is forwarded to the
            // processor.
            ArgumentValidator.ValidateForNotNull("data", data);
            try
            {
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.DocumentExtensions }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // reportingData is forwarded without any check, in this and every other extension
                // method.
                captureDocumentProcessor.SaveBinaryExtension(sessionId, reportingData, documentId, name, mimeType, data);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets a binary extension of a document.
        /// </summary>
        public BinaryData GetBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            try
            {
                // Reading an extension uses the session overload with AclType.None and
                // PermissionType.None, unlike SaveBinaryExtension, which needs DocumentExtensions
                // with Write.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // The processor's BinaryData is returned as is, with no further handling here.
                return captureDocumentProcessor.GetBinaryExtension(sessionId, reportingData, documentId, name);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Saves a binary extension on a document page.
        /// </summary>
        public void SavePageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name, string mimeType, byte[] data)
        {
            // All four strings and the byte array are checked before the session is validated, so
            // a bad argument is reported even when the session would also fail.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
            ArgumentValidator.ValidateForNotNull("data", data);
            try
            {
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.DocumentExtensions }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // pageId joins documentId here, so the extension is stored per page rather than on
                // the document itself.
                captureDocumentProcessor.SavePageBinaryExtension(sessionId, reportingData, documentId, pageId, name, mimeType, data);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets a binary extension of a document page.
        /// </summary>
        public BinaryData GetPageBinaryExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            try
            {
                // Same no-ACL session check as the document-level getter.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetPageBinaryExtension(sessionId, reportingData, documentId, pageId, name);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Saves a text extension on a document page.
        /// </summary>
        public void SavePageTextExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name, string text)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            // text uses the null-only check rather than the string check applied to the ids and
            // name, so an empty string is accepted as content.
            ArgumentValidator.ValidateForNotNull("text", text);
            try
            {
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.DocumentExtensions }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.SavePageTextExtension(sessionId, reportingData, documentId, pageId, name, text);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets a text extension of a document page.
        /// </summary>
        public string GetPageTextExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // The returned string comes straight from the processor.
                return captureDocumentProcessor.GetPageTextExtension(sessionId, reportingData, documentId, pageId, name);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets several text extensions of a document page.
        /// </summary>
        public StringCollection GetPageTextExtensions(string sessionId, ReportingData reportingData, string documentId, string pageId, string[] names)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            // The array must be non-null and non-empty, and then every element must be a non-empty
            // string; a failing element is reported under the parameter name "name", not "names".
            ArgumentValidator.ValidateListForNotNullOrEmpty("names", names);
            foreach (string extensionName in names)
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", extensionName);
            }

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // The caller's names array is forwarded as given, after every element has passed
                // the check above.
                return captureDocumentProcessor.GetPageTextExtensions(sessionId, reportingData, documentId, pageId, names);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets the property values of the requested pages of a document.
        /// </summary>
        public PagePropertiesCollection GetPagePropertyValues(string sessionId, string documentId, PagePropertiesIdentityCollection pagePropertyIdentityValues)
        {
            // Only the identity collection is checked; documentId is not validated here and goes
            // straight to the processor.
            ArgumentValidator.ValidateForNotNull("pagePropertyIdentityValues", pagePropertyIdentityValues);
            try
            {
                // Reading page properties requires the same GetFilesForExport ACL with Write
                // permission as the field updates.
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.GetFilesForExport }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                CaptureProcessor captureProcessor = new CaptureProcessor();

                // First pass: only system identities with a non-blank Name are populated for
                // ObjectType.Page; null, empty or whitespace-only names are skipped.
                foreach (PagePropertiesIdentity pageIdentity in pagePropertyIdentityValues)
                {
                    foreach (FieldSystemPropertyIdentity systemIdentity in pageIdentity.SystemProperties)
                    {
                        if (!string.IsNullOrWhiteSpace(systemIdentity.Name))
                        {
                            captureProcessor.PopulateSystemPropertyIdentities(systemIdentity, ObjectType.Page);
                        }
                    }
                }

                // The result is read by position below, so it must list pages in request order
                // with at least as many properties per page as the request; an index past its end
                // fails inside the try and goes to HandleCaptureException.
                PagePropertiesCollection pageProperties = captureDocumentProcessor.GetPagePropertyValues(sessionId, documentId, pagePropertyIdentityValues);

                // Second pass copies each requested Name onto the matching result slot by
                // position. For example, a page asking for properties named A, null and B has A
                // written to slot 0 and B to slot 2, while slot 1 keeps what the processor
                // returned.
                int pageIndex = 0;
                foreach (PagePropertiesIdentity pageIdentity in pagePropertyIdentityValues)
                {
                    int propertyIndex = 0;
                    // propertyIndex advances for every identity, including those with null names,
                    // so later slots stay aligned with the request.
                    foreach (FieldSystemPropertyIdentity systemIdentity in pageIdentity.SystemProperties)
                    {
                        // Only null is skipped here, unlike the first pass, so an empty or
                        // whitespace-only name is still copied back although it was never
                        // populated.
                        if (systemIdentity.Name != null)
                        {
                            // Overwrites the name the result carries in that slot with the
                            // caller's own, so the caller gets back the names it sent.
                            pageProperties[pageIndex].PropertyCollection[propertyIndex].SystemFieldIdentity.Name = systemIdentity.Name;
                        }

                        propertyIndex++;
                    }

                    // pageIndex moves on once per requested page, so result page n is always
                    // matched with requested page n.
                    pageIndex++;
                }

                return pageProperties;
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Deletes the named extension of a document page.
        /// </summary>
        public void DeletePageExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, string extensionName)
        {
            // The extension name is validated under the parameter name extensionName, unlike the
            // document and folder delete methods, which use name.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("extensionName", extensionName);
            try
            {
                // Deleting a page extension needs DocumentExtensions with Write, the same as
                // saving one.
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.DocumentExtensions }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.DeletePageExtension(sessionId, reportingData, documentId, pageId, extensionName);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Saves a binary extension on a folder.
        /// </summary>
        public void SaveFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name, string mimeType, byte[] data)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
            // As with documents, data is only checked for null, so an empty array is saved.
            ArgumentValidator.ValidateForNotNull("data", data);
            try
            {
                // Folder extensions use the same DocumentExtensions ACL and Write permission as
                // document and page extensions.
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.DocumentExtensions }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.SaveFolderBinaryExtension(sessionId, reportingData, folderId, name, mimeType, data);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets a binary extension of a folder.
        /// </summary>
        public BinaryData GetFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            try
            {
                // Reads of folder extensions, like those of documents and pages, ask for no ACL or
                // permission.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetFolderBinaryExtension(sessionId, reportingData, folderId, name);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Saves a text extension on a folder.
        /// </summary>
        public void SaveFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name, string text)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            // text is only checked for null, so an empty folder text extension can be saved.
            ArgumentValidator.ValidateForNotNull("text", text);
            try
            {
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.DocumentExtensions }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.SaveFolderTextExtension(sessionId, reportingData, folderId, name, text);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Gets a text extension of a folder.
        /// </summary>
        public string GetFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            try
            {
                // Same no-ACL session check as the other extension getters; the string is returned
                // straight from the processor.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                return captureDocumentProcessor.GetFolderTextExtension(sessionId, reportingData, folderId, name);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Deletes the named extension of a folder.
        /// </summary>
        public void DeleteFolderExtension(string sessionId, ReportingData reportingData, string folderId, string name)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
            try
            {
                // Deleting a folder extension needs DocumentExtensions with Write, the same as
                // saving one.
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.DocumentExtensions }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                captureDocumentProcessor.DeleteFolderExtension(sessionId, reportingData, folderId, name);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Updates the source file of a document.
        /// </summary>
        public void UpdateSourceFile(string sessionId, ReportingData reportingData, string documentId, DocumentSourceFile sourceFile)
        {
            // documentId and sourceFile are both checked before the try, so these failures bypass
            // HandleCaptureException.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("sourceFile", sourceFile);
            try
            {
                // Replacing the source file uses the GetFilesForExport ACL with Write, as field
                // and word updates do, not the DocumentExtensions ACL.
                SessionValidator.Validate(ref sessionId, new AclTypeCollection { AclType.GetFilesForExport }, PermissionType.Write, false, false, true);
                CaptureDocumentProcessor captureDocumentProcessor = new CaptureDocumentProcessor();
                // The sourceFile object is forwarded as given; nothing here inspects its contents.
                captureDocumentProcessor.UpdateSourceFile(sessionId, reportingData, documentId, sourceFile);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }
    }
}
