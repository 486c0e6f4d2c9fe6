/*
 * Exposes capture-document operations to SDK callers and forwards each one to a core capture
 * document service. Every method follows the same path. It checks its arguments, opens a new core
 * channel factory for that one call and creates a channel. It then converts the SDK model
 * arguments into core model objects, calls the matching core operation and converts any result
 * back into SDK model types. No state is kept between calls, and any exception, including a failed
 * argument check, is rethrown as the fault that ExceptionHandler.ProcessExceptionAsFault builds.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Security;
using ICaptureDocumentService = DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService;
using TableFieldIdentity = Agility.Sdk.Model.Capture.TableFieldIdentity;
using FieldIdentityCollection = Agility.Sdk.Model.Capture.FieldIdentityCollection;
using FieldIdentity = Agility.Sdk.Model.Capture.FieldIdentity;
using ReportingData = Agility.Sdk.Model.Capture.ReportingData;
using RowIndexCollection = Agility.Sdk.Model.Capture.RowIndexCollection;
using RuntimeFieldIdentity = Agility.Sdk.Model.Capture.RuntimeFieldIdentity;
using FieldStatusCollection = Agility.Sdk.Model.Capture.FieldStatusCollection;
using RuntimeFieldCollection = Agility.Sdk.Model.Capture.RuntimeFieldCollection;
using FieldAlternativeCollection = Agility.Sdk.Model.Capture.FieldAlternativeCollection;
using FieldAlternativesCollection = Agility.Sdk.Model.Capture.FieldAlternativesCollection;
using Document = Agility.Sdk.Model.Capture.Document;
using DocumentCollection = Agility.Sdk.Model.Capture.DocumentCollection;
using DocumentSearchCriteria = Agility.Sdk.Model.Capture.DocumentSearchCriteria;

namespace Agility.Sdk.Services
{
    public partial class CaptureDocumentService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.ICaptureDocumentService
    {

        /// <summary>
        /// Writes field values onto a folder by wrapping the folder id in a core CaptureObject and
        /// sending the converted runtime fields to the core service. Both validations run inside
        /// the try block, so an empty folderId or a null runtimeFields reaches the caller as a
        /// processed fault rather than as a raw argument exception. An empty runtimeFields
        /// collection passes validation and is forwarded as an empty core collection.
        /// </summary>
        public void UpdateFolderFieldValues(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldCollection runtimeFields)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("runtimeFields", runtimeFields);


                // The factory is created per call and disposed when the using block ends, so the
                // channel from CreateChannel is only used inside this block and never outlives the
                // call.
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreRuntimeFields = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();

                    // Conversion fills the pre-built core collection in place instead of returning
                    // a new one, so the target must be created first.
                    runtimeFields.ConvertCollectionToCoreModel(coreRuntimeFields);

                    // A default core ReportingData is built first so that the core call always
                    // receives a non-null object. It is replaced by the converted value only when
                    // the caller supplied one.
                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    // Only FolderId is set on the capture object; the core service sees a
                    // folder-level target with no document id.
                    var coreCaptureObject = new DalsaTix.Core.Model.Capture.CaptureObject{ FolderId = folderId };

                    // The casts give the two null arguments a type, so the call binds to the
                    // overload whose last two parameters are ResourceIdentity and
                    // ResourceSummaryCollection.
                    coreDocumentService.UpdateFolderFieldValues(sessionId, coreReportingData, 
                                                                coreCaptureObject, 
                                                                coreRuntimeFields, 
                                                                (ResourceIdentity)null, (ResourceSummaryCollection)null);

                }
            }
            catch (Exception ex)
            {
                // The true flag is passed by every method in this class. Whatever the processor
                // returns is thrown, so no exception leaves these methods unprocessed.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            
        }

        /// <summary>
        /// Reads a table field's value for one document as a DataSet by converting the table field
        /// identity and addressing the document through a CaptureObject that carries only
        /// DocumentId.
        /// </summary>
        public DataSet GetDocumentTableFieldValue(string sessionId, ReportingData reportingData, string documentId, TableFieldIdentity tableFieldIdentity)
        {
            // Declared outside the try block and left null until the identity is converted; it is
            // only read inside the using block below.
            DalsaTix.Core.Model.Capture.TableFieldIdentity serverModelTableFieldIdentity = null;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("tableFieldIdentity", tableFieldIdentity);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    if (tableFieldIdentity != null)
                    {
                        serverModelTableFieldIdentity = tableFieldIdentity.ConvertToCoreModel();
                    }

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    var coreCaptureObject = new DalsaTix.Core.Model.Capture.CaptureObject{ DocumentId = documentId };

                    // The DataSet comes straight from the core service and is returned to the
                    // caller without conversion into an SDK type.
                    using (DataSet result = coreDocumentService.GetDocumentTableFieldValue(sessionId, coreReportingData,
                                                                     coreCaptureObject,
                                                                     serverModelTableFieldIdentity, (ResourceIdentity)null))
                    {
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            
        }

        /// <summary>
        /// Inserts exactly one row by delegating to the core InsertTableFieldRows with a count of
        /// 1. For example, rowIndex 3 becomes a core request to insert 1 row at index 3. rowIndex
        /// is not range-checked here; any limit on it is left to the core service.
        /// </summary>
        public void InsertTableFieldRow(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int rowIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tableFieldId", tableFieldId);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    // The literal 1 is the row count. The single-row operation therefore reuses
                    // the multi-row core operation instead of calling a core single-row method.
                    coreDocumentService.InsertTableFieldRows(sessionId, coreReportingData, documentId, tableFieldId, rowIndex, 1);

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            
        }

        /// <summary>
        /// Inserts rowsNumber rows at insertIndex in the named table field. Unlike the single-row
        /// variant, the count is validated, so a count of 0 or a negative count is rejected before
        /// any channel is opened. insertIndex itself is passed through unchecked.
        /// </summary>
        public void InsertTableFieldRows(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int insertIndex, int rowsNumber)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tableFieldId", tableFieldId);
                // This check runs before the factory is created, so a rejected count costs no
                // connection and surfaces as a processed fault through the catch block.
                ArgumentValidator.ValidateCountGreaterThanZero("rowsNumber", rowsNumber);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    coreDocumentService.InsertTableFieldRows(sessionId, coreReportingData, documentId, tableFieldId, insertIndex, rowsNumber);

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            
        }

        /// <summary>
        /// Deletes the rows whose indexes are given, converting the SDK index collection into a
        /// core one. Only a null collection is rejected; an empty collection is forwarded, and what
        /// the core service does with it is not decided here.
        /// </summary>
        public void DeleteTableFieldRow(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, RowIndexCollection rowIndexes)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tableFieldId", tableFieldId);
                ArgumentValidator.ValidateForNotNull("rowIndexes", rowIndexes);


                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreRowIndexes = new DalsaTix.Core.Model.Capture.RowIndexCollection();

                    // The SDK indexes are copied into the freshly created core collection before
                    // the call, so the core service receives the converted values rather than the
                    // SDK objects.
                    rowIndexes.ConvertCollectionToCoreModel(coreRowIndexes);

                    DalsaTix.Core.Model.Capture.ReportingData coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    // Document and table field are passed as plain ids here instead of a
                    // CaptureObject, matching the core signature for row deletion.
                    coreDocumentService.DeleteTableFieldRow(sessionId, coreReportingData, 
                                                            documentId, tableFieldId, 
                                                            coreRowIndexes);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Asks the core service to interpolate the table field around selectedIndex. The index is
        /// forwarded as given and is not bounds-checked in this method.
        /// </summary>
        public void InterpolateTableField(string sessionId, ReportingData reportingData, string documentId, string tableFieldId, int selectedIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("tableFieldId", tableFieldId);

                // Uses var for the factory; it is the same type as the explicitly typed factories
                // in the other methods, because every method obtains it from
                // CreateCoreCaptureDocumentServiceChannelFactory.
                using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    coreDocumentService.InterpolateTableField(sessionId, coreReportingData, 
                                                              documentId, tableFieldId, selectedIndex);

                }

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sets the status of one document field. The short documentFieldStatus is cast to
        /// FieldStatusUpdateAction before the call. A C# cast from an integer to an enum does not
        /// check that the value matches a named member, so an unmatched short is still forwarded.
        /// </summary>
        public void SetDocumentFieldStatus(string sessionId, ReportingData reportingData, string documentId, RuntimeFieldIdentity fieldIdentity, short documentFieldStatus, string message, object fieldValue)
        {
            DalsaTix.Core.Model.Capture.RuntimeFieldIdentity coreRuntimeFieldIdentity = null;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    // The identity is converted only after both validations pass, so
                    // ConvertToCoreModel is never called on a null fieldIdentity.
                    coreRuntimeFieldIdentity = fieldIdentity.ConvertToCoreModel();

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    var coreCaptureObject = new DalsaTix.Core.Model.Capture.CaptureObject { DocumentId = documentId };

                    // fieldValue is passed as object without conversion, so the caller's value
                    // type reaches the core service unchanged.
                    coreDocumentService.SetDocumentFieldStatus(sessionId, coreReportingData,
                                                               coreCaptureObject,
                                                               coreRuntimeFieldIdentity,
                                                               (FieldStatusUpdateAction)documentFieldStatus, message, fieldValue);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


        /// <summary>
        /// Sets statuses for many document fields in one core call. The SDK status collection is
        /// converted into a new core collection first. A null collection is rejected, but an empty
        /// one is forwarded.
        /// </summary>
        public void SetDocumentFieldsStatus(string sessionId, ReportingData reportingData, string documentId, FieldStatusCollection fieldsStatus)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("fieldsStatus", fieldsStatus);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreFieldsStatus = new DalsaTix.Core.Model.Capture.FieldStatusCollection();

                    fieldsStatus.ConvertCollectionToCoreModel(coreFieldsStatus);

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    // The document is addressed by its id string here rather than through a
                    // CaptureObject as in the single-field status method.
                    coreDocumentService.SetDocumentFieldsStatus(sessionId, coreReportingData, documentId,
                                                               coreFieldsStatus);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            
        }

        /// <summary>
        /// Folder counterpart of SetDocumentFieldsStatus. It follows the same steps but validates
        /// and forwards a folder id, and the core call is SetFolderFieldsStatus.
        /// </summary>
        public void SetFolderFieldsStatus(string sessionId, ReportingData reportingData, string folderId, FieldStatusCollection fieldsStatus)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("fieldsStatus", fieldsStatus);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreFieldsStatus = new DalsaTix.Core.Model.Capture.FieldStatusCollection();

                    fieldsStatus.ConvertCollectionToCoreModel(coreFieldsStatus);

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    coreDocumentService.SetFolderFieldsStatus(sessionId, coreReportingData, folderId,
                                                               coreFieldsStatus);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            
        }

        /// <summary>
        /// Sets the status of one folder field. Unlike the document variant, folderFieldStatus is
        /// forwarded as a short with no cast to FieldStatusUpdateAction, and the folder is passed
        /// as an id rather than a CaptureObject.
        /// </summary>
        public void SetFolderFieldStatus(string sessionId, ReportingData reportingData, string folderId, RuntimeFieldIdentity fieldIdentity, short folderFieldStatus, string message, object fieldValue)
        {
            DalsaTix.Core.Model.Capture.RuntimeFieldIdentity coreRuntimeFieldIdentity = null;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    coreRuntimeFieldIdentity = fieldIdentity.ConvertToCoreModel();

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    coreDocumentService.SetFolderFieldStatus(sessionId, coreReportingData, folderId,
                                                               coreRuntimeFieldIdentity,
                                                               folderFieldStatus, message, fieldValue);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns recognition alternatives for one document field, asking the core service for
        /// numberOfRowsToReturn entries. The result collection is created before the try block, so
        /// the method never returns null. When the core returns null or an empty collection, the
        /// caller gets an empty collection.
        /// </summary>
        public FieldAlternativeCollection GetDocumentFieldAlternatives(string sessionId, string documentId, FieldIdentity fieldIdentity, int numberOfRowsToReturn)
        {
            var sdkFieldAlternativeCollection = new FieldAlternativeCollection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

                using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreFieldIdentity = fieldIdentity.ConvertToCoreModel();

                    var coreFieldAlternativeCollections = coreDocumentService.GetDocumentFieldAlternatives(sessionId, documentId, 
                                                                                                coreFieldIdentity, numberOfRowsToReturn);

                    // Conversion is skipped on null or an empty result. For example, a core result
                    // with Count 0 leaves the pre-built collection empty and unconverted.
                    if (coreFieldAlternativeCollections != null && coreFieldAlternativeCollections.Count > 0)
                    {
                        sdkFieldAlternativeCollection.ConvertFromCoreModel(coreFieldAlternativeCollections);
                    }

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkFieldAlternativeCollection;

        }

        /// <summary>
        /// Same core call as GetDocumentFieldAlternatives, but the result is converted into
        /// FieldAlternative2Collection. The two methods share validation, the empty-result
        /// behaviour and the non-null return.
        /// </summary>
        public FieldAlternative2Collection GetDocumentFieldAlternatives2(string sessionId, string documentId, FieldIdentity fieldIdentity, int numberOfRowsToReturn)
        {
            var sdkFieldAlternativeCollection = new FieldAlternative2Collection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

                using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreFieldIdentity = fieldIdentity.ConvertToCoreModel();

                    var coreFieldAlternativeCollection = coreDocumentService.GetDocumentFieldAlternatives(sessionId, documentId, 
                                                                                                coreFieldIdentity, numberOfRowsToReturn);

                    if (coreFieldAlternativeCollection != null && coreFieldAlternativeCollection.Count > 0)
                    {
                        sdkFieldAlternativeCollection.ConvertFromCoreModel(coreFieldAlternativeCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkFieldAlternativeCollection;

        }

        /// <summary>
        /// Returns alternatives for several fields of one document in a single core call. Only a
        /// null fields collection is rejected; an empty one is converted and forwarded. Like the
        /// single-field methods, it returns an empty collection when the core gives back nothing.
        /// </summary>
        public FieldAlternativesCollection GetDocumentFieldsAlternatives(string sessionId, string documentId, FieldIdentityCollection fields, int numberOfRowsToReturn)
        {
            var sdkFieldAlternativeCollection = new FieldAlternativesCollection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateForNotNull("fields", fields);

                using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreFieldIdentityCollection = new DalsaTix.Core.Model.Capture.FieldIdentityCollection();

                    // The SDK identities are copied into the core collection before the call,
                    // because the core service takes the core model type.
                    fields.ConvertCollectionToCoreModel(coreFieldIdentityCollection);

                    var coreFieldsAlternativesCollection = coreDocumentService.GetDocumentFieldsAlternatives(sessionId, documentId, 
                                                                                                              coreFieldIdentityCollection, numberOfRowsToReturn);

                    if (coreFieldsAlternativesCollection != null && coreFieldsAlternativesCollection.Count > 0)
                    {
                        sdkFieldAlternativeCollection.ConvertFromCoreModel(coreFieldsAlternativesCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkFieldAlternativeCollection;

        }

        /// <summary>
        /// Second-format variant of GetDocumentFieldsAlternatives. It is stricter on input:
        /// ValidateListForNotNullOrEmpty rejects an empty fields list as well as null. The result
        /// is converted into FieldAlternatives2Collection.
        /// </summary>
        public FieldAlternatives2Collection GetDocumentFieldsAlternatives2(string sessionId, string documentId, Sdk.Model.Capture.FieldIdentityCollection fields, int numberOfRowsToReturn)
        {
            var sdkFieldAlternativesCollection = new FieldAlternatives2Collection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateListForNotNullOrEmpty("fields", fields);

                using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreFieldIdentityCollection = new DalsaTix.Core.Model.Capture.FieldIdentityCollection();

                    fields.ConvertCollectionToCoreModel(coreFieldIdentityCollection);

                    var coreFieldsAlternativesCollection = coreDocumentService.GetDocumentFieldsAlternatives(sessionId, documentId, 
                                                                                                              coreFieldIdentityCollection, numberOfRowsToReturn);

                    if (coreFieldsAlternativesCollection != null && coreFieldsAlternativesCollection.Count > 0)
                    {
                        sdkFieldAlternativesCollection.ConvertFromCoreModel(coreFieldsAlternativesCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkFieldAlternativesCollection;

        }

        /// <summary>
        /// Sets a document's overall status and message. The short status is forwarded as is, and
        /// only documentId is validated; message may be anything the core service accepts.
        /// </summary>
        public void SetDocumentStatus(string sessionId, ReportingData reportingData, string documentId, short documentStatus, string message)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreDocumentService = factory.CreateChannel();

                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    coreDocumentService.SetDocumentStatus(sessionId, coreReportingData, documentId,
                                                            documentStatus, message);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Fetches one document and converts it into the SDK Document model. The return value
        /// starts as null and stays null when the core service finds nothing, so callers must
        /// handle a null result. This differs from the alternatives methods, which return an empty
        /// collection.
        /// </summary>
        public Document GetDocument(string sessionId, ReportingData reportingData, string documentId)
        {
            Document document = null;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

                using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreCaptureDocumentService = factory.CreateChannel();
                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    var coreCaptureObject = new DalsaTix.Core.Model.Capture.CaptureObject{ DocumentId = documentId };

                    // The document is addressed through a CaptureObject carrying only DocumentId.
                    // The fourth argument is always false in this method.
                    var coreDocument = coreCaptureDocumentService.GetDocument(sessionId, coreReportingData, 
                                                                              coreCaptureObject, false);

                    if (coreDocument != null)
                    {
                        // A new SDK Document is created only when the core returned one, and it is
                        // then filled from the core document in place.
                        document = new Document();
                        document.ConvertFromCoreModel(coreDocument);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return document;
        }

        /// <summary>
        /// Searches documents using criteria converted into the core model. Only the criteria are
        /// validated. The result is null when the core returns null, and otherwise it is a
        /// converted collection, which may be empty if the core returned an empty one.
        /// </summary>
        public DocumentCollection SearchDocuments(string sessionId, ReportingData reportingData, DocumentSearchCriteria documentSearchCriteria)
        {
            DocumentCollection documents = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("documentSearchCriteria", documentSearchCriteria);

                using (var factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var coreCaptureDocumentService = factory.CreateChannel();
                    var coreReportingData = new DalsaTix.Core.Model.Capture.ReportingData();

                    if (reportingData != null)
                    {
                        coreReportingData = reportingData.ConvertToCoreModel();
                    }

                    // Conversion happens after validation, so ConvertToCoreModel is never reached
                    // with null criteria.
                    var coreDocumentSearchCriteria = documentSearchCriteria.ConvertToCoreModel();

                    var coreDocuments = coreCaptureDocumentService.SearchDocuments(sessionId, coreReportingData, coreDocumentSearchCriteria);

                    // Unlike the alternatives methods, this checks only for null, not for Count.
                    // An empty core result therefore yields an empty SDK collection rather than
                    // null.
                    if (coreDocuments != null)
                    {
                        documents = new DocumentCollection();
                        documents.ConvertFromCoreModel(coreDocuments);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return documents;
        }
    }
}
