/*
 * Entry points for folder operations (delete, split, move) and document creation in capture. Every
 * method validates its arguments, checks the session against an ACL set and permission level, and
 * then hands the work to a new CaptureDocumentProcessor. The creation methods first run a
 * "Licensing" block. It resolves folder and document type details and field identities through a
 * CaptureProcessor, filling one shared CaptureObject and PopulateFieldsOutput instances. They then
 * map a few known failures to specific user exceptions. Any other exception goes through
 * HandleCaptureException. Because SessionValidator.Validate takes sessionId by ref, the processors
 * receive whatever value the validator leaves in it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Users;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
using DeletedObjectsInfo = Galtarix.CEBPM.ThinClient.DocumentServices.DeletedObjectsInfo;
using DocumentServicesException = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesException;
using DocumentIdentity = DalsaTix.Core.Model.Capture.DocumentIdentity;
using DocumentDataInput = DalsaTix.Core.Model.Capture.DocumentDataInput;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using FieldProperties = DalsaTix.Core.Model.Capture.FieldProperties;
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        /// <summary>
        /// Deletes a folder and reports the outcome. failOnError chooses how a failure surfaces:
        /// when true, the translated exception is rethrown; when false, a DeletionResult with
        /// Succeeded false and the innermost exception message is returned instead.
        /// </summary>
        public DeletionResult DeleteFolder(string sessionId, string folderId, ReportingData reportingData, bool failOnError, bool allowDeleteOnlineLearningFolder)
        {
            try
            {
                // Null or empty folder ids are rejected here, so they reach the catch block like
                // any other failure and obey failOnError.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                // Only the CaptureDeleteDocument ACL at Write level is required, even though whole
                // folders are removed.
                var aclTypes = new AclTypeCollection { AclType.CaptureDeleteDocument };

                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write);

                // The processor returns the ids of every document and folder it deleted, and those
                // ids feed the audit entries on the next line.
                DeletedObjectsInfo deletedObjects = new CaptureDocumentProcessor().DeleteFolder(sessionId, reportingData, folderId, allowDeleteOnlineLearningFolder);
                // Auditing runs after the processor call has returned. If it throws, the catch
                // below reports a failure even though the processor step already completed.
                CaptureProcessor.AddAuditEntries(resourceIdentity, deletedObjects.DocumentIds, deletedObjects.FolderIds);
                return new DeletionResult { Succeeded = true };
            }
            catch (Exception exception)
            {
                Exception handleCaptureException = HandleCaptureException(exception);
                if (failOnError)
                {
                    throw handleCaptureException;
                }
                // GetBaseException walks InnerException to the innermost exception, so the caller
                // sees the root message rather than a wrapper's message.
                return new DeletionResult { Succeeded = false, ErrorInfo = handleCaptureException.GetBaseException().Message };
            }            
        }

        /// <summary>
        /// Splits a folder at the given index and returns the string produced by the processor.
        /// allowRootFolderSplit is passed through unchanged.
        /// </summary>
        public string SplitFolder(string sessionId, ReportingData reportingData, string folderId, int index, bool allowRootFolderSplit)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("index", index);
                // Splitting needs both the CaptureModifyFolder and CaptureAddDocument ACLs,
                // because it changes one folder and adds content elsewhere.
                var aclTypes = new AclTypeCollection { AclType.CaptureModifyFolder, AclType.CaptureAddDocument };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write, false, true);

                return new CaptureDocumentProcessor().SplitFolder(sessionId, reportingData, folderId, index, allowRootFolderSplit);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Moves a folder under toFolderId at insertIndex. Only the two ids are checked here, and
        /// insertIndex goes to the processor as given.
        /// </summary>
        public void MoveFolder(string sessionId, ReportingData reportingData, string folderId, string toFolderId, int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("toFolderId", toFolderId);
                // CaptureMoveFolder at Write level is the only ACL checked for the move.
                var aclTypes = new AclTypeCollection { AclType.CaptureMoveFolder };
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write);

                new CaptureDocumentProcessor().MoveFolder(sessionId, reportingData, folderId, toFolderId, insertIndex);
            }
            catch (Exception ex)
            {
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Adapter that packs the flat document arguments into a DocumentDataInput and forwards to
        /// CreateDocument3. activityType moves ahead of parentId in that call. All validation,
        /// licensing work and exception mapping happen in CreateDocument3.
        /// </summary>
        public DocumentIdentity CreateDocument2(string sessionId, ReportingData reportingData, string parentId,
            RuntimeFieldCollection runtimeDocumentFields, RuntimeFieldCollection runtimeFolderFields, string filePath, int insertIndex,
            string documentTypeId, string folderTypeId, FieldPropertiesCollection runtimeFieldProperties,
            ActivityType activityType, PageImageDataCollection pageImages, PageDataCollection pageDataList)
        {
            return CreateDocument3(sessionId, reportingData, activityType, parentId, runtimeFolderFields, folderTypeId,
                    new DocumentDataInput
                    {
                        DocumentTypeIdentity = new DocumentTypeIdentity { Id = documentTypeId },
                        FilePath = filePath,
                        PageDataList = pageDataList,
                        PageImages = pageImages,
                        RuntimeFields = runtimeDocumentFields,
                        RuntimeFieldProperties = runtimeFieldProperties
                    },
                     insertIndex);
        }

        /// <summary>
        /// Creates one document under parentId. It runs the licensing pre-work on the folder and
        /// document fields, then delegates to CaptureDocumentProcessor.CreateDocument3 with the
        /// original arguments.
        /// </summary>
        public DocumentIdentity CreateDocument3(string sessionId, ReportingData reportingData, ActivityType activityType, string parentId,
            RuntimeFieldCollection runtimeFolderFields, string folderTypeId, DocumentDataInput documentDataInput, int insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentDataInput", documentDataInput);
                // -1 is accepted as a special insert position and skips the negative check. Other
                // values must be zero or more, so 0 and 5 pass, -1 passes, and -2 is rejected.
                if (insertIndex != -1)
                {
                    ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);
                }

                // Creating a document is authorised by the CaptureAddFolder ACL at Write level.
                var aclTypes = new AclTypeCollection { AclType.CaptureAddFolder};

                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write);

                var captureProcessor = new CaptureProcessor();
                var captureDocumentProcessor = new CaptureDocumentProcessor();

                #region Licensing

                // These defaults stand in when parsing is skipped, so the null checks on
                // FolderType and DocumentType further down always have an object to read.
                var folderFieldValuesParsingOutput = new PopulateFieldsOutput();
                var folderTypeIdentity = new FolderTypeIdentity();
                var captureObject = new CaptureObject();
                // Folder runtime fields are parsed only when both the fields and a folder type id
                // are supplied. The same CaptureObject is later passed for the document fields.
                if (runtimeFolderFields != null && !string.IsNullOrEmpty(folderTypeId))
                {
                    folderTypeIdentity.Id = folderTypeId;
                    folderFieldValuesParsingOutput = captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeFolderFields, captureObject, null, folderTypeIdentity);
                }
                

                var documentTypeFieldValuesParsingOutput = new PopulateFieldsOutput();
                var documentTypeIdentity = new DocumentTypeIdentity();
                // Document runtime fields are parsed only when the input carries a non-empty
                // document type id. documentDataInput.DocumentTypeIdentity itself is read without
                // a null check.
                if (!string.IsNullOrEmpty(documentDataInput.DocumentTypeIdentity.Id))
                {
                    documentTypeIdentity.Id = documentDataInput.DocumentTypeIdentity.Id;
                    documentTypeFieldValuesParsingOutput = captureProcessor.PopulateRuntimeFieldsIfRequired(documentDataInput.RuntimeFields, captureObject, documentTypeIdentity);
                }

                // This repeats the condition that guarded the folder parse. It loads the folder
                // type details separately when that parse left FolderType unset.
                if (runtimeFolderFields != null
                    && !string.IsNullOrEmpty(folderTypeId)
                    && folderFieldValuesParsingOutput.FolderType == null)
                {
                    captureProcessor.PopulateDocumentFolderTypeDetails(folderFieldValuesParsingOutput, null, folderTypeIdentity);
                }

                // The same fallback for the document side: when DocumentType is still null and a
                // document type id exists, the type details are fetched directly.
                if (documentTypeFieldValuesParsingOutput.DocumentType == null
                    && !string.IsNullOrEmpty(documentDataInput.DocumentTypeIdentity.Id))
                {
                    captureProcessor.PopulateDocumentFolderTypeDetails(documentTypeFieldValuesParsingOutput, documentTypeIdentity, null);
                }

                // The identities of all supplied field properties are gathered into one
                // collection. When RuntimeFieldProperties is null, an empty collection is still
                // passed on the next line.
                var fieldIdentities = new RuntimeFieldIdentityCollection();
                if (documentDataInput.RuntimeFieldProperties != null)
                {
                    foreach (FieldProperties fieldProperty in documentDataInput.RuntimeFieldProperties)
                    {
                        fieldIdentities.Add(fieldProperty.Identity);
                    }
                }
                // Resolves the gathered identities against the document type. When no document
                // type id was given, documentTypeIdentity has no Id set.
                captureProcessor.PopulateRuntimeFieldIdentitiesIfRequired(fieldIdentities, captureObject, documentTypeIdentity);

                //RTTS-39698 Populate System Property Identity's names
                if (documentDataInput.RuntimeFieldProperties != null)
                {
                    // Every system property of every field property has its identity names filled
                    // in with ObjectType.Session as the scope. A null PropertyCollection on any
                    // entry would throw here.
                    foreach (var fieldProperty in documentDataInput.RuntimeFieldProperties)
                    {
                        foreach (var systemProperty in fieldProperty.PropertyCollection)
                        {
                            captureProcessor.PopulateSystemPropertyIdentities(systemProperty.SystemFieldIdentity, ObjectType.Session);
                        }
                    }
                }

                #endregion

                // The processor receives the caller's original arguments; the locals built above
                // are not passed in.
                return captureDocumentProcessor.CreateDocument3(sessionId, reportingData, activityType, parentId, runtimeFolderFields, folderTypeId, documentDataInput, insertIndex);
            }
            catch (Exception ex)
            {
                // Error translation order matters. Running out of all volumes becomes the
                // CreateTask user error. Two DocumentServicesException codes get their own user
                // errors. Everything else, including other DocumentServicesException codes, falls
                // to HandleCaptureException.
                if (ex is OutOfAllVolumeException) 
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTask, null);
                var documentServicesException = ex as DocumentServicesException;
                 // Only the UncreatedFolderInError case keeps the original exception and its
                 // message. A null message is replaced by an empty string.
                 if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.UncreatedFolderInError)
                     throw ExceptionHandler.CreateUserException(ErrorCode.CreateTaskInvalid, ex, documentServicesException.Message ?? string.Empty);
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.CaptureManagerJobCreateError)
                     throw ExceptionHandler.CreateUserException(ErrorCode.CreateTaskQueueJobCreationError, null);
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// The suppression covers the optional isCreateJobSync parameter below.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public DocumentIdentityCollection CreateDocuments2(string sessionId, ReportingData reportingData,
                                                           CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeFolderFields,
                                                           string folderTypeId, ActivityType activityType, DocumentDataInputCollection documentData, bool isCreateJobSync = false)
        {
            try
            {
                // documentData must be non-null. runtimeFolderFields and parentCaptureObject are
                // not checked here.
                ArgumentValidator.ValidateForNotNull("documentData", documentData);

                // The session check is chosen in three ways. RTTS and RTTS multitenant
                // deployments, and synchronous job creation under the configured customer session
                // id, both use Validate2 with no ACL at Minimum permission. All other callers need
                // CaptureAddFolder at Write level.
                if (ApplicationSettings.IsRtts || ApplicationSettings.IsRttsMultitenantDeployment)
                {
                    // Validate2 receives a new SessionSummary rather than sessionId by ref, so on
                    // these paths sessionId is forwarded exactly as the caller sent it.
                    SessionValidator.Validate2(new Core.Model.Users.SessionSummary(sessionId, true), AclType.None, PermissionType.Minimum);
                }
                else if (isCreateJobSync && sessionId == GlobalSettings.TaldeRoCustomerSessionId) 
                {
                    SessionValidator.Validate2(new Core.Model.Users.SessionSummary(sessionId, true), AclType.None, PermissionType.Minimum);
                }
                else
                {
                    var aclTypes = new AclTypeCollection { AclType.CaptureAddFolder};
                    SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write);
                }

                var captureProcessor = new CaptureProcessor();
                var captureDocumentProcessor = new CaptureDocumentProcessor();

                #region Licensing

                // Folder-level pre-work matches CreateDocument3: parse the folder fields when
                // fields and type id are both present, then load the type details if parsing left
                // FolderType null.
                var folderFieldValuesParsingOutput = new PopulateFieldsOutput();
                var folderTypeIdentity = new FolderTypeIdentity();
                var captureObject = new CaptureObject();
                if (runtimeFolderFields != null && !string.IsNullOrEmpty(folderTypeId))
                {
                    folderTypeIdentity.Id = folderTypeId;
                    folderFieldValuesParsingOutput = captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeFolderFields, captureObject, null, folderTypeIdentity);
                }

                if (runtimeFolderFields != null
                    && !string.IsNullOrEmpty(folderTypeId)
                    && folderFieldValuesParsingOutput.FolderType == null)
                {
                    captureProcessor.PopulateDocumentFolderTypeDetails(folderFieldValuesParsingOutput, null, folderTypeIdentity);
                }

                // Per document, only the system property identity names are filled in. Document
                // runtime fields and field identities are not resolved here as they are in
                // CreateDocument3.
                foreach (DocumentDataInput documentDataInput in documentData)
                {
                    //RTTS-39698 Populate System Property Identity's names
                    if (documentDataInput.RuntimeFieldProperties != null)
                    {
                        foreach (var fieldProperty in documentDataInput.RuntimeFieldProperties)
                        {
                            foreach (var systemProperty in fieldProperty.PropertyCollection)
                            {
                                captureProcessor.PopulateSystemPropertyIdentities(systemProperty.SystemFieldIdentity, ObjectType.Session);
                            }
                        }
                    }
                }
                #endregion

                // isCreateJobSync only decides the session check above; it is not passed to the
                // processor.
                return captureDocumentProcessor.CreateDocuments2(sessionId, reportingData, parentCaptureObject,
                    runtimeFolderFields, folderTypeId, activityType, documentData);
            }
            catch (Exception ex)
            {
                // The catch block maps exceptions the same way as CreateDocument3, so callers of
                // either method see the same user error codes for the same failures.
                if (ex is OutOfAllVolumeException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTask, null);
                }

                var documentServicesException = ex as DocumentServicesException;
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.UncreatedFolderInError)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTaskInvalid, ex, documentServicesException.Message ?? string.Empty);
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.CaptureManagerJobCreateError)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTaskQueueJobCreationError, null);
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Creates several documents under parentCaptureObject with a single documentTypeId and
        /// returns the resulting capture objects. Only folder-level licensing pre-work runs before
        /// delegating.
        /// </summary>
        public List<CaptureObject> CreateDocuments(string sessionId, ReportingData reportingData,
                                                           CaptureObject parentCaptureObject, RuntimeFieldCollection runtimeFolderFields,
                                                           string documentTypeId, string folderTypeId, ActivityType activityType, DocumentDataInputCollection documentData)
        {
            try
            {
                // runtimeFolderFields is required to be non-null, so in the checks below only a
                // missing folderTypeId can skip the folder parsing.
                ArgumentValidator.ValidateForNotNull("runtimeFolderFields", runtimeFolderFields);

                var aclTypes = new AclTypeCollection { AclType.CaptureAddFolder};
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write);

                var captureProcessor = new CaptureProcessor();
                var captureDocumentProcessor = new CaptureDocumentProcessor();

                #region Licensing

                var folderFieldValuesParsingOutput = new PopulateFieldsOutput();
                var folderTypeIdentity = new FolderTypeIdentity();
                if (runtimeFolderFields != null && !string.IsNullOrEmpty(folderTypeId))
                {
                    folderTypeIdentity.Id = folderTypeId;
                    // This CaptureObject is local to the block and only serves the folder parse.
                    var captureObject = new CaptureObject();

                    folderFieldValuesParsingOutput = captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeFolderFields,
                                                                                                      captureObject, null, folderTypeIdentity);
                }

                // Falls back to loading folder type details when the parse did not set FolderType.
                if (runtimeFolderFields != null
                    && !string.IsNullOrEmpty(folderTypeId)
                    && folderFieldValuesParsingOutput.FolderType == null)
                {
                    captureProcessor.PopulateDocumentFolderTypeDetails(folderFieldValuesParsingOutput, null, folderTypeIdentity);
                }

                #endregion

                // The processor gets documentTypeId separately from documentData, unlike
                // CreateDocuments2, which takes no document type id argument.
                return captureDocumentProcessor.CreateDocuments(sessionId, reportingData, parentCaptureObject,
                    runtimeFolderFields, documentTypeId, folderTypeId, activityType, documentData);
            }
            catch (Exception ex)
            {
                // The exception mapping matches the other creation methods, so
                // OutOfAllVolumeException always surfaces as the CreateTask user error.
                if (ex is OutOfAllVolumeException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTask, null);
                }

                var documentServicesException = ex as DocumentServicesException;
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.UncreatedFolderInError)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTaskInvalid, ex, documentServicesException.Message ?? string.Empty);
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.CaptureManagerJobCreateError)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTaskQueueJobCreationError, null);
                throw HandleCaptureException(ex);
            }
        }

        /// <summary>
        /// Creates one document from a non-empty list of pages and returns its CaptureObject.
        /// Folder, document and page runtime fields are resolved before delegating.
        /// </summary>
        public CaptureObject CreateDocumentWithPages(string sessionId, ReportingData reportingData, CaptureObject parentCaptureObject,
            RuntimeFieldCollection runtimeDocumentFields, RuntimeFieldCollection runtimeFolderFields, string documentTypeId, string folderTypeId, ActivityType activityType, PageDataCollection pages)
        {
            try
            {
                // An empty page list is rejected as well as null, so a document is never created
                // here without pages. Document runtime fields must also be non-null.
                ArgumentValidator.ValidateListForNotNullOrEmpty("pages", pages);
                ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeDocumentFields);

                var aclTypes = new AclTypeCollection { AclType.CaptureAddFolder};
                SessionValidator.Validate(ref sessionId, aclTypes, PermissionType.Write);

                var captureProcessor = new CaptureProcessor();
                var captureDocumentProcessor = new CaptureDocumentProcessor();

                #region Licensing

                var folderFieldValuesParsingOutput = new PopulateFieldsOutput();
                var folderTypeIdentity = new FolderTypeIdentity();
                var captureObject = new CaptureObject();
                if (runtimeFolderFields != null && !string.IsNullOrEmpty(folderTypeId))
                {
                    folderTypeIdentity.Id = folderTypeId;
                    folderFieldValuesParsingOutput = captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeFolderFields, captureObject, null, folderTypeIdentity);
                }

                var documentTypeFieldValuesParsingOutput = new PopulateFieldsOutput();
                var documentTypeIdentity = new DocumentTypeIdentity();
                // Unlike CreateDocument3, the document type id comes straight from the parameter.
                // Document fields are parsed only when it is non-empty.
                if (!string.IsNullOrEmpty(documentTypeId))
                {
                    documentTypeIdentity.Id = documentTypeId;
                    documentTypeFieldValuesParsingOutput = captureProcessor.PopulateRuntimeFieldsIfRequired(runtimeDocumentFields, captureObject, documentTypeIdentity);
                }

                if (runtimeFolderFields != null
                    && !string.IsNullOrEmpty(folderTypeId)
                    && folderFieldValuesParsingOutput.FolderType == null)
                {
                    captureProcessor.PopulateDocumentFolderTypeDetails(folderFieldValuesParsingOutput, null, folderTypeIdentity);
                }

                // When the field parse did not resolve the document type, its details are loaded
                // directly by identity.
                if (documentTypeFieldValuesParsingOutput.DocumentType == null
                    && !string.IsNullOrEmpty(documentTypeId))
                {
                    captureProcessor.PopulateDocumentFolderTypeDetails(documentTypeFieldValuesParsingOutput, documentTypeIdentity, null);
                }

                // Each page that carries its own runtime fields is parsed into the shared
                // CaptureObject without any type identity. Pages with null fields are skipped.
                foreach (var page in pages)
                {
                    if (page.RuntimeFields != null)
                    {
                        captureProcessor.PopulateRuntimeFieldsIfRequired(page.RuntimeFields, captureObject);
                    }
                }
                #endregion

                // This processor method takes reportingData as its last argument rather than its
                // second.
                return captureDocumentProcessor.CreateDocumentWithPages(sessionId, parentCaptureObject,
                    runtimeDocumentFields, runtimeFolderFields, documentTypeId, folderTypeId, activityType, pages, reportingData);
            }
            catch (Exception ex)
            {
                // Error translation is identical to the other creation entry points: volume
                // exhaustion first, then the two DocumentServicesException codes, then the generic
                // handler.
                if (ex is OutOfAllVolumeException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTask, null);
                }

                var documentServicesException = ex as DocumentServicesException;
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.UncreatedFolderInError)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTaskInvalid, ex, documentServicesException.Message ?? string.Empty);
                if (documentServicesException != null && documentServicesException.ErrorCode == DSErrorCode.CaptureManagerJobCreateError)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CreateTaskQueueJobCreationError, null);
                throw HandleCaptureException(ex);
            }
        }
    }
}
