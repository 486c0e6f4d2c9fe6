/*
 * Partial class members that create a capture document through the SDK document services, update
 * field property values on a folder or document, and raise a user error for invalid field name and
 * value pairs. InternalCreateDocument fills one DocumentDataInput from page images, page data, a
 * file path or raw bytes, then creates the document through either the folder-based or the
 * in-memory service, and disposes every stream it opened in a finally block. The two update
 * methods classify changed fields and attach an after-change handler to the SDK handler, so
 * validation results are recomputed once the SDK applies the change. ThrowFieldSecurityException
 * formats the offending pairs into one message and always throws.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Transactions;
using DalsaTix.Common;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using DalsaTix.Azure.Common;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Model.SpaPackages;
using Bookmark = DalsaTix.Core.Model.Capture.Pdf.PdfBookmark;
using DocumentIdentity = DalsaTix.Core.Model.Capture.DocumentIdentity;
using DocumentTypeIdentity = DalsaTix.Core.Model.Capture.DocumentTypeIdentity;
using ThinClientServices = Galtarix.CEBPM.ThinClient.DocumentServices;
using StreamData = Galtarix.CEBPM.ThinClient.DocumentServices.StreamData;
using DocumentDataInput = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentDataInput;

#endregion

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// The Document processor to process capture requests
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Class need to have more methods")]
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        #region Create methods

        /// <summary>
        /// Create the Document in the context of folder type and document.
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="parentCaptureObject">the capture object parent container</param>
        /// <param name="filePath">the document file path</param>
        /// <param name="folderTypeId">the optional folder type id of the parent folder</param>
        /// <param name="pageImages">an array of page image data</param>
        /// <param name="pageDataList">an array of page data objects</param>
        /// <param name="insertIndex">an integer value to specify the position where the document needs to be created within the folder.</param>
        /// <param name="contextInfo">the common info object</param>
        /// <param name="documentFieldIdentityValuePairs">the document runtime fields collection</param>
        /// <param name="folderFieldIdentityValuePairs">the folder runtime fields collection</param>
        /// <param name="data">the incoming bytes of the document</param>
        /// <param name="mimeType">the mime type name of the incoming bytes parameter</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "object is disposed in finally")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Required until method is refactored")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Required until method is refactored")]
        private CaptureObject InternalCreateDocument(string sessionId, CaptureObject parentCaptureObject,
            string filePath, int insertIndex, string folderTypeId,
            PageImageDataCollection pageImages, PageDataCollection pageDataList,
            ThinClientServices.CommonInfo contextInfo, IList<FieldIdentityValuePair> documentFieldIdentityValuePairs,
            IList<FieldIdentityValuePair> folderFieldIdentityValuePairs, byte[] data, string mimeType)
        {
            // Read from the ambient capture context and passed by reference to InternalAddPages,
            // which may replace it.
            var batchId = CaptureContextData.Current.BatchId;
            ThinClientServices.DocumentIdentity docIdentity;
            // Set only when page data streams were handed to the input, so the finally block knows
            // to dispose them.
            var hasPageDataList = false;
            DocumentDataInput documentDataInput = null;

            try
            {
                // Page images take priority: page data is looked at only when there are no images.
                if (pageImages != null && pageImages.Count > 0)
                {
                    documentDataInput = InternalAddPages(sessionId, contextInfo.ActivityType, pageImages, ref batchId);
                }
                else
                {
                    // Without images the input starts empty and may stay without pages when
                    // neither list has entries.
                    documentDataInput = new DocumentDataInput();
                    if (pageDataList != null && pageDataList.Count > 0)
                    {
                        hasPageDataList = true;
                        // The streams in this list belong to this method from here on and are
                        // disposed in the finally block.
                        documentDataInput.PageDataList = GetPageDataInformationToCreateDocument(pageDataList, sessionId, true);
                    }
                }

                // For document fields
                documentDataInput.Properties = documentFieldIdentityValuePairs;

                documentDataInput.MimeType = mimeType;

                // Asks the service to produce thumbnails for the created document.
                documentDataInput.GenerateThumbnails = true;

                // Disposed at the end of the block, after the document has been created.
                using (var sdkDocumentServices = GetSdkDocumentServices(contextInfo))
                {
                    // The concrete service decides the creation path: if it also implements
                    // IDocumentServicesInMemory, the document is built in memory instead of in a
                    // stored folder.
                    var sdkDocumentServicesInMemory = sdkDocumentServices as IDocumentServicesInMemory;
                    var hasInMemorySupport = sdkDocumentServicesInMemory != null;

                    if (!string.IsNullOrEmpty(filePath))
                    {
                        documentDataInput.FilePath = new FilePathData { FilePath = filePath };
                        if (hasInMemorySupport)
                        {
                            // The file is opened as a stream only for the in-memory path; the
                            // folder-based path gets just the path.
                            var fileStream = File.OpenRead(documentDataInput.FilePath.FilePath);
                            var extension = Path.GetExtension(documentDataInput.FilePath.FilePath);
                            // The mime type is taken from the file extension here, which overrides
                            // the mimeType argument set above.
                            documentDataInput.MimeType = ThinClientServices.Utils.ToMimeType(extension);
                            documentDataInput.StreamData = new StreamData {Stream = fileStream};
                        }
                    }

                    if (data != null)
                    {
                        // Raw bytes take precedence over a stream opened from filePath just above.
                        // That earlier stream is disposed here before it is replaced.
                        var previousStreamData = documentDataInput.StreamData as StreamData;
                        if (previousStreamData != null && previousStreamData.Stream != null)
                        {
                            previousStreamData.Stream.Dispose();
                        }
                        // When data is given without a file path, this is the only stream on the
                        // input; either way it is disposed in the finally block.
                        documentDataInput.StreamData = new StreamData { Stream = new MemoryStream(data) };
                    }

                    if (!hasInMemorySupport)
                    {
                        // The folder-based call places the document in the parent folder at
                        // insertIndex and returns identities, of which the first is used because
                        // only one input is passed.
                        docIdentity = sdkDocumentServices.CreateDocuments(parentCaptureObject.FolderId,
                            this.GetFolderTypeXmlValue(folderTypeId), folderFieldIdentityValuePairs,
                            new List<DocumentDataInput>() { documentDataInput }, insertIndex).First();
                    }
                    else
                    {

                        var dataInputsInMemory = new List<DocumentDataInput>() { documentDataInput };
                        // The in-memory call takes no folder id and always passes -1 as the
                        // position, so parentCaptureObject and insertIndex are not used on this
                        // path.
                        docIdentity = sdkDocumentServicesInMemory.CreateDocumentsInMemory(this.GetFolderTypeXmlValue(folderTypeId),
                            folderFieldIdentityValuePairs, dataInputsInMemory, -1).First();
                    }

                }
            }
            finally
            {
                // Runs even when creation throws, so page data streams, a file stream and byte
                // streams are not left open.
                if (hasPageDataList)
                {
                    foreach (var pageData in documentDataInput.PageDataList)
                    {
                        if (pageData.Stream != null)
                        {
                            pageData.Stream.Dispose();
                        }
                    }
                }

                // documentDataInput can still be null here if InternalAddPages threw before
                // returning.
                var streamData = documentDataInput == null ? null : documentDataInput.StreamData as StreamData;
                if (streamData != null)
                {
                    streamData.Stream.Dispose();
                }
            }

            // Only the identities returned by the service are copied into the new capture object.
            return new CaptureObject { DocumentId = docIdentity.DocumentId, FolderId = docIdentity.FolderId };
        }
        #endregion

        # region SetPropertyValues

        /// <summary>
        /// Sets the property values of the field for either a folder or a document
        /// </summary>
        /// <param name="sessionId">the session id of the session</param>
        /// <param name="reportingData">the reporting info object</param>
        /// <param name="objectId">the object id of the folder or the document</param>
        /// <param name="isFolder">the flag for determining the type of the object - folder or a document</param>
        /// <param name="propValues">the field values of the folder or document</param>
        /// <param name="fieldProperties">the field properties of the folder or the document.</param>
        private void InternalSetFolderOrDocumentFieldPropertyValues(string sessionId, ReportingData reportingData,
            string objectId, bool isFolder, FieldPropertiesCollection propValues, List<ThinClientServices.FieldProperties> fieldProperties)
        {
            // The flag is true when there is no reporting data or the change is marked as a system
            // change.
            using (new ReportingCallModeScope(reportingData == null || reportingData.IsSystemChange))
            {
                // The service is opened with a null common info and is disposed after the update
                // and its after-change handler have run.
                using (
                    var ds = GetSdkDocumentServices(sessionId,
                        reportingData, (DalsaTix.Core.Model.Capture.CommonInfo)null, true))
                {
                    // A field counts as a value change when its property collection has a system
                    // property whose id is in this array.
                    var valueChangeIds = new[]
                    {
                        "0B8889DC16EA4F32AFFED1A48E49A720",
                        "7B49061284174B879EA932DB4C281B37",
                        "83F76FDE24BB497FAD36D8F5A55758D0"
                    };
                    // A field counts as a status change when any of its system properties has an
                    // id in this array.
                    var statusChangeIds = new[]
                    {
                        "4184C3017CA2469284753D99A9167569",
                        "D0D4F7EB416C4E91BD8A10FC805D5390",
                        "384FA246ECF1459AADB808396B01E9A7"
                    };

                    System.Predicate<FieldSystemProperty> isFieldValueChanged = p => valueChangeIds.Contains(p.SystemFieldIdentity.Id);
                    System.Predicate<FieldSystemProperty> isFieldStatusChanged = p => statusChangeIds.Contains(p.SystemFieldIdentity.Id);

                    // Identities of fields from propValues that carry at least one value-change
                    // property; a field can also appear in statusChangeFields.
                    var fieldChangeProps =
                        propValues
                            .Where(fp => fp.PropertyCollection.Exists(isFieldValueChanged))
                            .Select(fp => fp.Identity)
                            .ToArray();
                    var statusChangeFields =
                        propValues
                            .Where(fp => fp.PropertyCollection.Exists(isFieldStatusChanged))
                            .Select(fp => fp.Identity).ToArray();

                    // The same rule is applied to folders and documents: status changes win over
                    // plain value changes, and with neither kind the handler gets no
                    // AfterChangeHandler.
                    if (isFolder)
                    {
                        var folderHandler = new FolderSdkHandler();
                        if (statusChangeFields.Any())
                        {
                            // Syncs the union of both sets; for example, with field A a value
                            // change and field B a status change, the union is {B, A}, and a field
                            // in both appears once.
                            folderHandler.AfterChangeHandler = folder => SyncValidationResultsAfterFieldChange(ds, statusChangeFields.Union(fieldChangeProps).ToArray(), folder, folder.Fields);
                        }
                        else if (fieldChangeProps.Any())
                        {
                            // Reached only when no status change is present, so just the
                            // value-changed identities are updated.
                            folderHandler.AfterChangeHandler = folder => UpdateValidationResultsAfterFieldChange(ds, folder, fieldChangeProps);
                        }

                        // fieldProperties is what gets written; propValues was used only to choose
                        // the after-change handler.
                        ds.UpdateFolderFieldProperties(objectId, fieldProperties,
                            folderHandler);
                    }
                    else
                    {
                        var documentHandler = new DocumentSdkHandler();
                        if (statusChangeFields.Any())
                        {
                            documentHandler.AfterChangeHandler = document => SyncValidationResultsAfterFieldChange(ds, statusChangeFields.Union(fieldChangeProps).ToArray(), document, document.Fields);
                        }
                        else if (fieldChangeProps.Any())
                        {
                            documentHandler.AfterChangeHandler = document => UpdateValidationResultsAfterFieldChange(ds, document, fieldChangeProps);
                        }

                        // Same selection as the folder branch, applied to a document and its
                        // fields.
                        ds.UpdateDocumentFieldProperties(objectId, fieldProperties, false, documentHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Internal call to update the Document fields
        /// </summary>
        /// <param name="sessionId">the session id of the session</param>
        /// <param name="reportingData">the reporting info object</param>
        /// <param name="docId">the id of the document to update</param>
        /// <param name="runtimeFields">the runtime fields to update</param>
        /// <param name="sdkHandler">the sdk document handler object</param>
        /// <param name="docServiceFields">the submitted document fields</param>
        private void InternalUpdateDocumentFields(string sessionId, ReportingData reportingData, string docId,
            RuntimeFieldCollection runtimeFields, DocumentSdkHandler sdkHandler, List<FieldIdentityValuePair> docServiceFields)
        {
            var commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            // Builds the SDK context info from the session and reporting data before any service
            // is opened.
            var contextInfo = this.PopulateCommonInfo(sessionId, commonInfo, reportingData, true);
            
            // The scope is requested with TransactionScopeOption.Suppress, so the update runs
            // outside any ambient transaction of the caller.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                using (new ReportingCallModeScope(reportingData == null || reportingData.IsSystemChange))
                {
                    using (var ds = GetSdkDocumentServices(contextInfo))
                    {
                        // Overwrites any AfterChangeHandler the caller set, but only when there
                        // are runtime fields; with an empty collection the caller's handler stays
                        // as given.
                        if (runtimeFields.Any())
                        {
                            sdkHandler.AfterChangeHandler =
                                doc =>
                                    UpdateValidationResultsAfterFieldChange(ds, doc,
                                        runtimeFields.GetRuntimeFieldIdentityCollection());
                        }

                        // Writes docServiceFields; runtimeFields supply only the identities whose
                        // validation results are updated afterwards.
                        ds.UpdateDocumentPropertyValues(docId, docServiceFields, sdkHandler);
                    }
                }

                // Completed only after the update returns; an exception skips this and leaves the
                // scope uncompleted.
                scope.Complete();
            }
        }
        #endregion // SetPropertyValues

        #region private methods

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider",
            MessageId = "System.String.Format(System.String,System.Object,System.Object)",
            Justification = "No need to localize the field name value pair")]
        private void ThrowFieldSecurityException(Dictionary<string, string> fieldErrorList)
        {
            // Each entry becomes "[key,value], "; for example, {F1: x, F2: y} gives "[F1,x],
            // [F2,y], ".
            var sb = new StringBuilder();
            foreach (var errorItem in fieldErrorList)
            {
                sb.Append(string.Format("[{0},{1}]", errorItem.Key, errorItem.Value)).Append(", ");
            }

            // Removes the final ", " so the example above ends as "[F1,x], [F2,y]".
            sb = sb.Remove(sb.Length - 2, 2);
            // The method never returns normally: it always throws a user exception with this error
            // code and the joined pairs as its one argument.
            throw ExceptionHandler.CreateUserException(ErrorCode.FieldPropertyNameValueCombinationInvalid, null,
                new object[] { sb.ToString() });
        }
        
        #endregion // private methods
    }
}
