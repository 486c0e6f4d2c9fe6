/*
 * Wraps the capture document-service SDK for page masks, renditions, page properties, image
 * conversion, annotations, retention deletion, folder cleanup and pending binary cleanup, mapping
 * between SDK or data-layer types and the core capture model. Most public methods build a service
 * context from the session id, either directly or through BuildContextInfo or PopulateCommonInfo,
 * and open an ISdkService with GetSdkDocumentServices. They make one SDK call inside a using
 * block, so the service is disposed as soon as that call or its mapping returns. The methods share
 * no state with one another. Two pairs are meant to run in order: SearchEmptyFolders feeds
 * DeleteEmptyFolders, and TakePendingDeleteBinariesForCleanUp yields the chunks that
 * CleanUpPendingDeleteBinaries and DeletePendingDeleteBinariesChunk consume.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Security;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using DalsaTix.Core.Model.Enumerations;
#endregion
namespace DalsaTix.Core.Capture
{
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
		#region Methods

        #region GetAllMaskedWords

        /// <summary>
        /// Returns a masked word.
        /// </summary>
        /// <param name="sessionId">The session id to validate authorization.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndex">The page index.</param>
        /// <returns>
        /// List of masked word
        /// </returns>
        public WordCollection GetAllMaskedWords(string sessionId, string documentId, int pageIndex)
        {
            // The ReportingData starts empty and only feeds context building, so this read records
            // no caller-supplied reporting details.
            ReportingData reportingData = new ReportingData();
            var commonInfo = CaptureDsUtility.BuildContextInfo(sessionId, new DalsaTix.Core.Model.Capture.CommonInfo(), reportingData, true);
            // The SDK words are converted while the service is still open, and the service is
            // disposed only after the finished collection is returned.
            using (ISdkService service = GetSdkDocumentServices(commonInfo))
            {

                IList<Galtarix.CEBPM.ThinClient.DocumentServices.Word> sdkResult = service.GetAllMaskedWords(documentId, pageIndex);
                WordCollection wordCollection = new WordCollection();

                // Each SDK word is wrapped in a core model Word in the order the service returned
                // it.
                foreach (var src in sdkResult)
                    wordCollection.Add(new DalsaTix.Core.Model.Capture.Word(src));

                return wordCollection;
            }
        }

	    #endregion GetAllMaskedWords

        #region GetAllPageMasks

        /// <summary>
        /// Returns a page mask.
        /// </summary>
        /// <param name="sessionId">The session id to validate authorization.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pageIndex">The page index.</param>
        /// <returns>
        /// List of page mask
        /// </returns>
        public PageMaskCollection GetAllPageMasks(string sessionId, string documentId, int pageIndex)
        {
            // The context is built the same way as in GetAllMaskedWords: an empty ReportingData, a
            // fresh CommonInfo and a true flag.
            ReportingData reportingData = new ReportingData();
            var commonInfo = CaptureDsUtility.BuildContextInfo(sessionId, new DalsaTix.Core.Model.Capture.CommonInfo(), reportingData, true);
            using (ISdkService service = GetSdkDocumentServices(commonInfo))
            {

                IList<Galtarix.CEBPM.ThinClient.DocumentServices.PageMask> sdkResult = service.GetAllPageMasks(documentId, pageIndex);
                PageMaskCollection pageMaskCollection = new PageMaskCollection();

                // A null SDK result yields an empty PageMaskCollection instead of an exception, so
                // callers can always iterate the result.
                if (sdkResult != null)
                {
                    foreach (var src in sdkResult)
                        pageMaskCollection.Add(new DalsaTix.Core.Model.Capture.PageMask(src).EncryptProperties(sessionId));
                }

                return pageMaskCollection;
            }
        }

        #endregion GetAllPageMasks

        #region IsPageRenditionDefined

        /// <summary>
        /// Determines if a rendition is defined for a particular page of a captured document
        /// </summary>
        /// <param name="sessionId">The session id to validate authorization.</param>
        /// <param name="documentId">The identifier of captured document</param>
        /// <param name="pageId">The identifier of a captured document page</param>
        /// <param name="renditionNumber">The number of rendition</param>
        /// <returns>true if the specified rendition is defined for the given page; otherwise false</returns>
        public bool IsPageRenditionDefined(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            // The SDK addresses renditions by name, so the number is turned into text; for
            // example, renditionNumber 3 becomes "RENDITION_3". The same scheme appears in
            // GetPageRenditionImageSummary and SetPageSourceImageFromRendition.
            string renditionName = "RENDITION_" + renditionNumber.ToString();

            // A rendition counts as defined exactly when the SDK returns non-null rendition info.
            // Only the metadata lookup is made and no image data is read. The final true is the
            // same argument that GetBatchIdsForSession exposes as validateLogonState.
            using (ISdkService service = GetSdkDocumentServices(sessionId, null, null, true))
                return service.GetPageRenditionInfo(documentId, pageId, renditionName) != null;
        }

        #endregion IsPageRenditionDefined

        #region GetPageRenditionImageSummary

        /// <summary>
        /// Reads a page rendition's metadata and copies it into an ImageSummary. When the rendition
        /// does not exist, it returns a new ImageSummary with every field left at its default
        /// rather than null.
        /// </summary>
        public ImageSummary GetPageRenditionImageSummary(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            string renditionName = "RENDITION_" + renditionNumber.ToString();

            ImageSummary summary = new ImageSummary();

            using (ISdkService service = GetSdkDocumentServices(sessionId, null, null, true))
            {
                // This is the same lookup IsPageRenditionDefined uses; here the returned info is
                // kept so its properties can be copied.
                Rendition rendition = service.GetPageRenditionInfo(documentId, pageId, renditionName);

                if (rendition != null)
                {
                    // Resolution, MIME type and pixel size are copied from the rendition. Height
                    // and Width come from the rendition's Size structure.
                    summary.HorizontalResolution = rendition.HorizontalResolution;
                    summary.MimeType = rendition.MimeType;
                    summary.Height = rendition.Size.Height;
                    summary.Width = rendition.Size.Width;
                    summary.VerticalResolution = rendition.VerticalResolution;
                }
            }
            return summary;
        }

        #endregion GetPageRenditionImageSummary

        #region GetPageSummary

        /// <summary>
        /// Gets the page summary
        /// </summary>
        /// <param name="sessionId">The session id to validate authorization</param>
        /// <param name="captureObject">CaptureObject object. Can contain document id</param>
        /// <param name="pageId">The document page id.</param>
        /// <returns>
        /// PageSummary
        /// </returns>
        public PageSummary GetPageSummary(string sessionId,  CaptureObject captureObject, string pageId) 
        {
            // The page summary is the property values for the field identities from
            // InternalGetFieldIdentities, read for one page.
            var fieldIdentities = InternalGetFieldIdentities();
            return InternalGetPagePropertyValues(sessionId, captureObject, pageId, fieldIdentities);
        }

        #endregion GetPageSummary

        #region GetPagePropertyValue


        /// <summary>
        /// Gets the page property value
        /// </summary>
        /// <param name="sessionId">The session id to validate authorization</param>
        /// <param name="captureObject">CaptureObject object. Can contain document id</param>
        /// <param name="pageId">The page id.</param>
        /// <param name="fieldId">The field id.</param>
        /// <returns>
        /// DocumentFieldValue
        /// </returns>
        public DocumentFieldValue GetPagePropertyValue(string sessionId,  CaptureObject captureObject, string pageId, string fieldId)
        {
            // Only FieldId is set on the identity, so the lookup is keyed by that single field id.
            var fieldIdentity = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity { FieldId = fieldId };
            return InternalGetPagePropertyValue(sessionId,  captureObject, pageId, fieldIdentity);
        }

        #endregion GetPagePropertyValue


        #region Text Extension methods

        #region GetPagePropertyValues

        /// <summary>
        /// Gets the page properties values
        /// </summary>
        /// <param name="sessionId">The session id to validate authorization.</param>
        /// <param name="documentId">The document id.</param>
        /// <param name="pagePropertyIdentityValues">Property identity list representing pages and their properties.</param>
        /// <returns>PagePropertiesCollection</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "As Designed")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", 
            MessageId = "reportingData", Justification = "Required Parameter")]
        public PagePropertiesCollection GetPagePropertyValues(string sessionId, string documentId, PagePropertiesIdentityCollection pagePropertyIdentityValues)
        {
            // A null identity collection throws before any work is done. A null documentId, by
            // contrast, yields an empty collection without calling the service.
            ArgumentValidator.ValidateForNotNull("pagePropertyIdentityValues", pagePropertyIdentityValues);

            PagePropertiesCollection result = new PagePropertiesCollection();

            if (documentId != null && pagePropertyIdentityValues != null)
            {
                // The ambient transaction is suppressed, so this SDK read does not enlist in any
                // transaction the caller may hold open.
                using (TransactionScope txScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
                {
                    // One SDK request object is built per requested page, and all pages are sent
                    // together in a single GetPageProperties call.
                    List<Galtarix.CEBPM.ThinClient.DocumentServices.PageProperties> pagesDataToRetrieve = new List<Galtarix.CEBPM.ThinClient.DocumentServices.PageProperties>();

                    foreach (var pagePropertiesIdentity in pagePropertyIdentityValues)
                    {
                        // The request is keyed by the page id, and its property list is attached
                        // once the loop below has built it.
                        Galtarix.CEBPM.ThinClient.DocumentServices.PageProperties currentPageProperties = new Galtarix.CEBPM.ThinClient.DocumentServices.PageProperties(pagePropertiesIdentity.Id, null);

                        List<FieldIdentitySystemPropertyPair> fieldPropertyPairs =
                            new List<FieldIdentitySystemPropertyPair>();

                        foreach (var propValue in pagePropertiesIdentity.SystemProperties)
                        {
                            // Only the field id carries information in the request. The remaining
                            // constructor arguments are passed as -1, -1 and null.
                            FieldIdentitySystemPropertyPair fieldPropertyPair =
                                new FieldIdentitySystemPropertyPair(propValue.Id, -1, -1, null);
                            fieldPropertyPairs.Add(fieldPropertyPair);
                        }

                        currentPageProperties.Properties = fieldPropertyPairs;
                        pagesDataToRetrieve.Add(currentPageProperties);
                    }

                    IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.PageProperties> pageDataRetrieved;

                    // The service is opened only for the single batched call. Mapping the response
                    // happens after it has been disposed.
                    using (ISdkService service = GetSdkDocumentServices(sessionId, null, null, true))
                        pageDataRetrieved = service.GetPageProperties(documentId, pagesDataToRetrieve);

                    // Null page entries in the response are skipped, so the result may hold fewer
                    // pages than were requested.
                    foreach (Galtarix.CEBPM.ThinClient.DocumentServices.PageProperties pageProp in pageDataRetrieved)
                    {
                        if (pageProp != null)
                        {
                            FieldSystemPropertyCollection fieldsSystemProperties = new FieldSystemPropertyCollection();
                            foreach (FieldIdentitySystemPropertyPair pp in pageProp.Properties)
                            {
                                // Values of this one field id are encrypted with the session id
                                // before they leave the server, so a client can only use them
                                // within the same session. Every other field value is passed
                                // through unchanged, as is a null value of this field.
                                if (pp.FieldIdentity.FieldId == "D576DDE6FE3649CEB32DFD28845487C3" && pp.Value != null)
                                {
                                    // Encrypt is given the string form of the value.
                                    pp.Value = SymmetricEncryptionHelper.Encrypt(pp.Value.ToString(), sessionId);
                                }

                                // ConvertTcToCoreModelObject runs after any encryption above, so
                                // for the encrypted field it converts the encrypted string rather
                                // than the raw value.
                                fieldsSystemProperties.Add(new FieldSystemProperty(pp.FieldIdentity.FieldId,
                                                                                   ConvertTcToCoreModelObject(pp.Value)));
                            }

                            // The core PageProperties takes the page id from the response, not
                            // from the request.
                            DalsaTix.Core.Model.Capture.PageProperties pp2 = new DalsaTix.Core.Model.Capture.PageProperties(pageProp.Id, fieldsSystemProperties);
                            result.Add(pp2);
                        }
                    }

                    // Complete is reached only when every returned page has been mapped without an
                    // exception. Otherwise the scope is disposed uncompleted.
                    txScope.Complete();
                }
            }

            return result;
        }

        #endregion GetPagePropertyValues


        #endregion Text Extension methods

        #region SetPageSourceImageFromRendition

        /// <summary>
        /// Converts the rendition number to its "RENDITION_" name and asks the SDK to make that
        /// rendition the page's source image. Nothing is returned, and any failure surfaces from
        /// the SDK call.
        /// </summary>
        public void SetPageSourceImageFromRendition(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            string renditionName = "RENDITION_" + renditionNumber.ToString();

            using (ISdkService service = GetSdkDocumentServices(sessionId, null, null, true))
                service.SetPageSourceImageFromRendition(documentId, pageId, renditionName);
        }

        #endregion SetPageSourceImageFromRendition

        #region GetAssetImage

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            MessageId = "mimeType", Justification = "Ok")]
        public Stream GetAssetImage(string sessionId, byte[] imageData, string mimeType, int desiredHeight, int desiredWidth, DalsaTix.Core.Model.Enumerations.ImagePixelFormat imagePixelFormat)
        {
            // A null or empty mimeType switches on automatic format detection. The mimeType value
            // itself is still passed to ConvertImage.
            bool automaticDetection = string.IsNullOrEmpty(mimeType);
            // Resizing happens only when both dimensions are positive. For example, a height of
            // 600 with a width of 0 leaves the size unchanged, because resultSize stays null.
            bool shouldChangeSize = desiredHeight > 0 && desiredWidth > 0;
            bool shouldChangeFormat = imagePixelFormat != DalsaTix.Core.Model.Enumerations.ImagePixelFormat.DontChange;

            Galtarix.CEBPM.ThinClient.DocumentServices.ImagePixelFormat? documentImagePixelFormat = null;
            Size? resultSize = null;

            if (shouldChangeSize)
            {
                // Size takes width before height, which is the reverse of this method's parameter
                // order.
                resultSize = new Size(desiredWidth, desiredHeight);
            }

            if (shouldChangeFormat)
            {
                // The pixel format is mapped by numeric value: the core enum is converted to Int16
                // and cast to the SDK enum. Both enums must therefore assign the same numbers to
                // matching formats.
                documentImagePixelFormat = (Galtarix.CEBPM.ThinClient.DocumentServices.ImagePixelFormat)Convert.ToInt16(imagePixelFormat, CultureInfo.InvariantCulture);
            }

            // The service context comes from PopulateCommonInfo with a fresh CommonInfo and no
            // reporting data.
            using (ISdkService service = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new DalsaTix.Core.Model.Capture.CommonInfo(), null, true)))
            {
                // A null imageData makes the MemoryStream constructor throw ArgumentNullException.
                // The input stream and the service are both disposed once ConvertImage returns its
                // result stream.
                using (MemoryStream imageStream = new MemoryStream(imageData))
                {
                    return service.ConvertImage(imageStream, mimeType, automaticDetection, resultSize, documentImagePixelFormat);
                }
            }
        }

        #endregion GetAssetImage

        #region GetDocumentsThatCanBeDeleted


        /// <summary>
        /// Asks the SDK for documents matching the retention query and maps each one to a
        /// DocumentIdentity. The data-layer InternalId becomes DocumentId and RootInternalId
        /// becomes FolderId.
        /// </summary>
        public RetentionDocumentCollection GetDocumentsToDelete(string sessionId, Galtarix.CEBPM.DataLayer.Api.Retention.RetentionQueryData retentionQueryData)
        {
            RetentionDocumentCollection result = new RetentionDocumentCollection();
            IEnumerable<Galtarix.CEBPM.DataLayer.Api.Retention.DocumentRetentionInfo> documentIds = null;
            using (ISdkService service = GetSdkDocumentServices(sessionId, null, null, true))
                documentIds = service.FindDocuments(retentionQueryData);
            // A null query result produces an empty collection.
            if (documentIds != null)
            {
                foreach (var documentInfo in documentIds)
                {
                    var docIdentity = new DalsaTix.Core.Model.Capture.DocumentIdentity();
                    // The ids are formatted with the invariant culture, so the resulting text does
                    // not depend on the server's regional settings.
                    docIdentity.DocumentId =
                        documentInfo.InternalId.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    docIdentity.FolderId =
                        documentInfo.RootInternalId.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    result.Add(docIdentity);
                }
            }
            return result;
        }

        #endregion GetDocumentsThatCanBeDeleted


        #region GetNumberOfPendingDeleteBinaries

        public int GetNumberOfPendingDeleteBinaries(string sessionId)
        {
            // The session id is checked before any context is built or service opened, so an empty
            // id fails without touching the SDK.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);

            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            using (ISdkService service = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
            {
                return service.GetNumberOfPendingDeleteBinaries();
            }
        }

        #endregion
        
        #region TakePendingDeleteBinariesForCleanUp

        /// <summary>
        /// Asks the SDK to take pending-delete binaries and return them grouped into chunks. The
        /// sizes are validated before the service is opened, and resultChunkSize must pass the
        /// greater-than-zero check.
        /// </summary>
        public PendingDeleteBinaryChunkCollection TakePendingDeleteBinariesForCleanUp(string sessionId, int takeChunkSize, int resultChunkSize)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateNumberForNegative("takeChunkSize", takeChunkSize);
            ArgumentValidator.ValidateCountGreaterThanZero("resultChunkSize", resultChunkSize);

            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            using (ISdkService service = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
            {
                var chunkList = service.TakePendingDeleteBinariesForCleanUp(takeChunkSize, resultChunkSize);

                // Capacity is preset to the chunk count, so adding the converted chunks never
                // reallocates the list.
                var result = new PendingDeleteBinaryChunkCollection { Capacity = chunkList.Count };
                foreach (var chunk in chunkList)
                {
                    // Each data-layer chunk is converted to the core model. ConvertToDataLayer in
                    // the two cleanup methods below maps it back when it is passed on.
                    result.Add(PendingDeleteBinaryChunk.CreateFromDataLayer(chunk));
                }

                return result;
            }
        }


        #endregion

        #region CleanUpPendingDeleteBinaries

        /// <summary>
        /// Hands one previously taken chunk back to the SDK for cleanup within the given time
        /// limit. The chunk is converted to its data-layer form first, and timeLimit is passed
        /// through unchanged.
        /// </summary>
        public void CleanUpPendingDeleteBinaries(string sessionId, PendingDeleteBinaryChunk binaryChunk, TimeSpan timeLimit)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("binaryChunk", binaryChunk);

            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            using (ISdkService service = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
            {
                service.CleanUpPendingDeleteBinaries(binaryChunk.ConvertToDataLayer(), timeLimit);
            }
        }

        #endregion

        #region DeletePendingDeleteBinariesChunk

        /// <summary>
        /// Removes a chunk's record through the SDK. It uses the same validation and conversion as
        /// CleanUpPendingDeleteBinaries.
        /// </summary>
        public void DeletePendingDeleteBinariesChunk(string sessionId, PendingDeleteBinaryChunk binaryChunk)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateForNotNull("binaryChunk", binaryChunk);

            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            using (ISdkService service = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
            {
                service.DeletePendingDeleteBinariesChunk(binaryChunk.ConvertToDataLayer());
            }
        }

        #endregion

        #region SaveAnnotations

        /// <summary>
        /// Stores viewer annotations as page text extensions. Each PageAnnotation becomes one
        /// extension named "DocumentViewerAnnotation" that carries its page index and annotation
        /// XML.
        /// </summary>
        public void SaveAnnotations(string sessionId, string documentId, PageAnnotationCollection annotationsDetails)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            ArgumentValidator.ValidateForNotNull("annotationsPerPage", annotationsDetails);

            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            using (ISdkService sdkService = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
            {
                // All pages are collected first and saved in one SavePageTextExtensions call, so
                // an empty collection sends an empty list.
                List<PageTextExtension> pageTextExtensions = new List<PageTextExtension>();
                foreach (PageAnnotation pageAnnotation in annotationsDetails)
                {
                    pageTextExtensions.Add(new PageTextExtension(pageAnnotation.PageIndex, 
                        "DocumentViewerAnnotation", pageAnnotation.AnnotationXml));
                }
                sdkService.SavePageTextExtensions(documentId, pageTextExtensions);
            }
        }

        #endregion

        #region DeleteAnnotationEntities

        /// <summary>
        /// Deletes the document's annotation entities through a single SDK call after both ids pass
        /// validation.
        /// </summary>
        public void DeleteAnnotationEntities(string sessionId, string documentId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            
            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            using (var service = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
            {
                service.DeleteAnnotationEntities(documentId);
            }
        }

        #endregion

        #region GetAnnotationEntities

        /// <summary>
        /// Returns the SDK's dictionary as it stands, keyed by the integer key the SDK supplies,
        /// with no conversion to core model types.
        /// </summary>
        public IReadOnlyDictionary<int, PageAnnotationEntities> GetAnnotationEntities(string sessionId, string documentId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            using (var service = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
            {
                return service.GetAnnotationEntities(documentId);
            }
        }

        #endregion

        #region SaveAnnotationEntitiesAndRedactImages

        [SuppressMessage("Microsoft.Design", "CA1006", Justification = "OK here")]
        public void SaveAnnotationEntitiesAndRedactImages(string sessionId, string documentId,
            IReadOnlyDictionary<int, IReadOnlyList<Galtarix.CEBPM.DataLayer.Api.IAnnotation>> annotations,
            IReadOnlyDictionary<int, IReadOnlyList<StickyNote>> stickyNotes,
            IReadOnlyDictionary<int, Galtarix.TaldeRo.DocumentServices.Api.Structures.PageRectangles> masks,
            IReadOnlyDictionary<int, Galtarix.TaldeRo.DocumentServices.Api.Structures.PageRectangles> redactions)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            
            DalsaTix.Core.Model.Capture.CommonInfo commonInfo = new DalsaTix.Core.Model.Capture.CommonInfo();
            // The context is built once and reused for opening the service below.
            Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo docServicesCommonInfo = PopulateCommonInfo(sessionId, commonInfo, null, true);

            // The mask-and-redact permission is checked before the service is opened. When it is
            // denied, null is passed for both masks and redactions, while annotations and sticky
            // notes are passed through regardless.
            bool maskAndRedactAllowed = IsMaskAndRedactImagesAllowed(sessionId);
            using (var service = GetSdkDocumentServices(docServicesCommonInfo))
            {
                if (!maskAndRedactAllowed)
                {
                    masks = null;
                    redactions = null;
                }

                service.SaveAnnotationEntitiesAndRedactImages(documentId, annotations, stickyNotes, masks, redactions);
            }
        }

        #endregion


        #region GetPageMasks

        /// <summary>
        /// Returns the SDK's mask dictionary directly, without the per-mask encryption
        /// GetAllPageMasks applies.
        /// </summary>
        public Dictionary<int, Galtarix.TaldeRo.DocumentServices.Api.Structures.PageRectangles> GetPageMasks(string sessionId, string documentId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
            
            using (var service = GetSdkDocumentServices(sessionId, null, null, true))
            {
                return service.GetPageMasks(documentId);
            }
        }

        #endregion

        #region DeleteFolderDocuments

        public DeletedObjectsInfo DeleteFolderDocuments(string sessionId, FolderRetentionDataCollection retentionDocuments)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            // An empty retention list is rejected along with a null one, so the SDK never receives
            // an empty delete request.
            ArgumentValidator.ValidateListForNotNullOrEmpty("retentionDocuments", retentionDocuments);

            using (var service = GetSdkDocumentServices(sessionId, null, null, true))
            {
                // The list is presized to the input count, and each core entry becomes a
                // data-layer FolderRetentionData with the same root folder id and document ids.
                var deleteParams = new List<Galtarix.CEBPM.DataLayer.Api.FolderRetentionData>(retentionDocuments.Count);
                foreach (var document in retentionDocuments)
                {
                    deleteParams.Add(new Galtarix.CEBPM.DataLayer.Api.FolderRetentionData()
                    {
                        RootFolderId = document.RootFolderId,
                        DocumentIds = document.DocumentIds
                    });
                }
                
                return service.DeleteFolderDocuments(deleteParams);
            }
        }

        #endregion

        #region GetEmptyFolderIds

        /// <summary>
        /// Passes the time and the string folder ids to skip straight to the SDK. The numeric ids
        /// it returns are the input DeleteEmptyFolders expects.
        /// </summary>
        public IReadOnlyList<long> SearchEmptyFolders(string sessionId, DateTime fromTime, IReadOnlyList<string> folderIdsToSkip)
        {
            using (var service = GetSdkDocumentServices(sessionId, null, null, true))
            {
                return service.SearchEmptyFolders(fromTime, folderIdsToSkip);
            }
        }

        #endregion

        #region DeleteEmptyFolders

        /// <summary>
        /// Takes the numeric root folder ids found by SearchEmptyFolders and returns the SDK's list
        /// of strings unchanged.
        /// </summary>
        public IReadOnlyList<string> DeleteEmptyFolders(string sessionId, IReadOnlyList<long> emptyRootFolderIds)
        {
            using (var service = GetSdkDocumentServices(sessionId, null, null, true))
            {
                return service.DeleteEmptyFolders(emptyRootFolderIds);
            }
        }

        #endregion

        #region GetBlobStorageSize

        /// <summary>
        /// Passes the SDK's blob storage size through unchanged, using the same session-id context
        /// as the other folder and document queries.
        /// </summary>
        public long GetBlobStorageSize(string sessionId)
        {
            using (var service = GetSdkDocumentServices(sessionId, null, null, true))
            {
                return service.GetBlobStorageSize();
            }
        }

        #endregion

        #region MarkDocumentAsFinished

        /// <summary>
        /// Unlike most methods here, this one passes the caller's reportingData into the service
        /// context, so the finish operation carries those reporting details.
        /// </summary>
        public void MarkDocumentAsFinished(string sessionId, ReportingData reportingData, string documentId)
        {
            using (var service = GetSdkDocumentServices(sessionId, reportingData, null, true))
            {
                service.MarkDocumentAsFinished(documentId);
            }
        }

        #endregion

        #region GetNumberOfCreatedDocuments

        /// <summary>
        /// The time range is forwarded as given, and the count comes straight from the SDK.
        /// </summary>
        public int GetNumberOfCreatedDocuments(string sessionId, DateTime fromTime, DateTime toTime)
        {
            using (var service = GetSdkDocumentServices(sessionId, null, null, true))
            {
                return service.GetNumberOfCreatedDocuments(fromTime, toTime);
            }
        }

        #endregion

        #region MarkFolderDocumentsAsFinished

        /// <summary>
        /// This is the folder-level counterpart of MarkDocumentAsFinished, and it also forwards the
        /// caller's reportingData.
        /// </summary>
        public void MarkFolderDocumentsAsFinished(string sessionId, ReportingData reportingData, string folderId)
        {
            using (var service = GetSdkDocumentServices(sessionId, reportingData, null, true))
            {
                service.MarkFolderDocumentsAsFinished(folderId);
            }
        }

        #endregion

		#region GetCaptureObjectsRootInternalIds

        /// <summary>
        /// The isFolder flag is forwarded so the SDK knows whether the unique ids name folders or
        /// documents. The returned ids are passed back unchanged.
        /// </summary>
        public IReadOnlyList<long> GetCaptureObjectsRootInternalIds(string sessionId, IReadOnlyList<string> uniqueIds, bool isFolder)
        {
            using (var service = GetSdkDocumentServices(sessionId, null, null, true))
            {
                return service.GetRootInternalIds(uniqueIds, isFolder);
            }
        }

        #endregion

		#region GetBatchIdsForSession

        /// <summary>
        /// This is the only method here that lets the caller choose the fourth argument,
        /// validateLogonState, where every other method passes true. The session id both opens the
        /// service and selects the batches.
        /// </summary>
        public IEnumerable<string> GetBatchIdsForSession(string sessionId, bool validateLogonState)
        {
            using (var service = GetSdkDocumentServices(sessionId, null, null, validateLogonState))
            {
                return service.GetBatchIdsForSession(sessionId);
            }
        }

        #endregion
		
		#endregion Methods

    }
}
