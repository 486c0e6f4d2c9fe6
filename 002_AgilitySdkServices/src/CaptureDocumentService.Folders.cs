namespace Agility.Sdk.Services
{
    using System;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.Services;
    using DeletionResult = Agility.Sdk.Model.DeletionResult;
    using BinaryData = Agility.Sdk.Model.Capture.BinaryData;

    public partial class CaptureDocumentService : DefaultSdkServiceBehavior, ICaptureDocumentService
    {

        /// <summary>
        ///     Retrieves a collection of all masked words for a given document page.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="documentId"> The document id. </param>
        /// <param name="pageIndex"> The page index. </param>
        /// <returns> The masked words. </returns>
        /// <exception cref="InvalidParameterException"> 
        /// documentId - documentId is null, empty or consists of spaces. <br/>
        /// pageIndex - pageIndex is a negative integer
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="SystemException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public WordCollection GetAllMaskedWords(string sessionId, string documentId, int pageIndex)
        {
            try
            {
                // Validation runs before the channel factory is created, so bad arguments fail
                // without any call to the core service.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // pageIndex 0 is accepted; only negative values are rejected.
                ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);

                // The factory is disposed when the using block exits, including when the core call
                // throws.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // A new channel is created for this single call and is not reused by other
                    // methods.
                    DalsaTix.Core.Model.Capture.WordCollection resultModel = factory.CreateChannel().GetAllMaskedWords(sessionId, documentId, pageIndex);
                    // Each core word is copied into a new SDK word, so the returned collection
                    // does not share items with the core result.
                    WordCollection result = new WordCollection();
                    // An empty core result produces an empty collection rather than null.
                    foreach (DalsaTix.Core.Model.Capture.Word item in resultModel)
                    {
                        result.Add(new Model.Capture.Word
                        {
                            Confidence = item.Confidence,
                            Height = item.Height,
                            IndexInTextLine = item.IndexInTextLine,
                            Left = item.Left,
                            LineIndex = item.LineIndex,
                            PageIndex = item.PageIndex,
                            RightToLeft = item.RightToLeft,
                            Text = item.Text,
                            Top = item.Top,
                            Width = item.Width,
                        });

                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including validation failures, is turned into a fault by the
                // shared handler before it leaves the service.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Retrieves all page masks for a page.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="documentId"> The document id. </param>
        /// <param name="pageIndex"> The page index. </param>
        /// <returns> The page masks. </returns>
        /// <exception cref="InvalidParameterException"> 
        /// documentId - documentId is null, empty or consists of spaces. <br/>
        /// pageIndex - pageIndex is a negative integer
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public PageMaskCollection GetAllPageMasks(string sessionId, string documentId, int pageIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // Zero is a valid page index; only negatives fail.
                ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Capture.PageMaskCollection resultModel = factory.CreateChannel().GetAllPageMasks(sessionId, documentId, pageIndex);

                    // The masks are copied field by field into SDK models; an empty core result
                    // gives an empty collection.
                    PageMaskCollection result = new PageMaskCollection();
                    foreach (DalsaTix.Core.Model.Capture.PageMask item in resultModel)
                    {
                        result.Add(new PageMask
                        {
                            MaskId = item.MaskId,
                            DocId = item.DocId,
                            PageId = item.PageId,
                            ImageId = item.ImageId,

                            Top = item.Top,
                            Height = item.Height,
                            Left = item.Left,
                            Width = item.Width,
                            Color = item.Color,

                        });

                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                // All failures, including local validation, are rethrown as faults.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Checks whether the page's rendition is defined or not.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="documentId"> The document id. </param>
        /// <param name="pageId"> The page id. </param>
        /// <param name="renditionNumber"> The rendition number. </param>
        /// <returns> The is page rendition defined. </returns>
        /// <exception cref="InvalidParameterException"> 
        /// documentId - documentId is null, empty or consists of spaces. <br/>
        /// pageId - pageId is null, empty or consists of spaces. <br/>
        /// renditionNumber - renditionNumber is a zero or negative integer.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public bool IsPageRenditionDefined(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
                // renditionNumber must be at least 1, so 0 or a negative value fails before any
                // channel is opened.
                ArgumentValidator.ValidateCountGreaterThanZero("renditionNumber", renditionNumber);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // The boolean from the core service is returned as is, with no model
                    // conversion.
                    return factory.CreateChannel().IsPageRenditionDefined(sessionId, documentId, pageId, renditionNumber);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Gets a rendition of a page.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         * The <c>encodedImageImage</c> property of the return object is obsolete and will be removed in future versions.<br/>
        ///         * Please use <see cref="GetImageRendition"/> to extract the encoded image binary. <br/>
        ///         * The returned image is of the type defined by the media type of the rendition.
        ///     </para>
        /// </remarks>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="documentId"> The document id. </param>
        /// <param name="pageId"> The page id. </param>
        /// <param name="renditionNumber"> The rendition number. </param>
        /// <returns> The page's image summary. </returns>
        /// <exception cref="InvalidParameterException"> 
        /// documentId - documentId is null, empty or consists of spaces. <br/>
        /// pageId - pageId is null, empty or consists of spaces. <br/>
        /// renditionNumber - renditionNumber is a zero or negative integer.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public ImageSummary GetPageRenditionImageSummary(string sessionId, string documentId, string pageId, short renditionNumber)
        {
            // Created before the try so the converted result is returned from inside the using
            // block; a failure rethrows and never returns this instance.
            ImageSummary pageRendition = new ImageSummary();
            try
            {
                // Only the two identifiers are checked here; renditionNumber is forwarded without
                // a local range check.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var pageRenditionSummary = factory.CreateChannel().GetPageRenditionImageSummary(sessionId, documentId, pageId, renditionNumber);
                    // The core summary is copied into the SDK model by its own conversion method
                    // rather than field by field.
                    pageRendition.ConvertFromCoreModel(pageRenditionSummary);
                    return pageRendition;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Rotates the original pages. This method is DEPRECATED, please use RotatePagesRendition instead.
        /// </summary>
        /// 
        /// <remarks>
        ///     <para>
        ///         * This method will rotate the original document pages. <br/>
        ///         * All the data and metadata associated with the original document pages will be kept - this includes thumbnails, renditions, OCG and extracted text data.<br/>
        ///         * Each re-rotate operation will be a history event of the document. This event can be later identified by examining the event Parameters property, if the application is utilizing Services::GetDocumentHistory method. <br/>
        ///         * This method can be applied during the BIND/ARCHIVE steps while the document is still in Miami (Disk). The recommended way to re-rotate the original pages is using Scripting.
        ///     </para>
        /// </remarks>
        /// 
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData"> The reporting data. </param>
        /// <param name="documentId"> The document id. </param>
        /// <param name="pageIndexes"> The page indexes. </param>
        /// <param name="rotationAngle"> The rotation angle. </param>
        /// <param name="preserveTextData"> Indicates whether the text data should be preserved or not. </param>
        /// <exception cref="InvalidParameterException"> 
        /// documentId - documentId is null, empty or consists of spaces. <br/>
        /// pageIndexes - pageIndexes is null or empty PageIndexCollection. <br/>
        /// rotationAngle - rotationAngle is not one of the values: 0, 90, 180 or 270.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public void RotatePages(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes, short rotationAngle, bool preserveTextData)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                // An empty page index collection is rejected as well as null, so the core service
                // always gets at least one page to rotate.
                ArgumentValidator.ValidateListForNotNullOrEmpty("pageIndexes", pageIndexes);
                // Only the four quarter-turn angles pass; any other value, including negatives or
                // 360, is rejected before the core service is contacted.
                ArgumentValidator.ValidateAgainstPossibleValues("rotationAngle", rotationAngle, new short[] { 0, 90, 180, 270 });
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService service = factory.CreateChannel();
                    // A default core reporting model is sent when the caller passes null, so the
                    // core call never receives a null reporting argument.
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    DalsaTix.Core.Model.Capture.PageIndexCollection pageIndexesModel = new DalsaTix.Core.Model.Capture.PageIndexCollection();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    // The SDK page indexes are copied into the freshly created core collection,
                    // which is the one sent to the service.
                    pageIndexes.ConvertCollectionToCoreModel(pageIndexesModel);
                    service.RotatePages(sessionId, reportingDataModel, documentId, pageIndexesModel, rotationAngle, preserveTextData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Rotates the pages.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="documentId"> The document id. </param>
        /// <param name="pageIndexes"> The page indexes. </param>
        /// <param name="rotationAngle"> The rotation angle. </param>
        /// <param name="renditionNumber"> The rendition number. </param>
        /// 
        /// <remarks>
        ///     <para>
        ///         * This method will rotate the renditions of an existing document page. <br/> 
        ///         * Supported renditions are: ADF, PDF, PDF/A and html thumbnails.<br/>
        ///         * Original document pages should be rotated with the <c>RotatePages</c> method.<br/>
        ///         * All the associated data with the document pages will be kept - this includes thumbnails, push renditions, OCG and extracted text data.<br/>
        ///         * Each re-rotate operation will be a history event of the document. This event can be later identified from examining the event Parameters property, if the application is utilizing Services::GetDocumentHistory.<br/>
        ///         * This method can be applied during the DATA CAPTURE, BIND/ARCHIVE steps while the document is still in Miami (Disk). The recommended way to re-rotate document pages is using Scripting.<br/>
        ///         * In the case when a valid rendition number parameter is not defined (i.e. rendition number is 0, or the document does not contain such renditions) the operation will take no action.
        ///     </para>
        /// </remarks>
        /// <exception cref="InvalidParameterException"> 
        /// documentId - documentId is null, empty or consists of spaces. <br/>
        /// pageIndexes - pageIndexes is null or empty PageIndexCollection. <br/>
        /// rotationAngle - rotationAngle is not one of the values: 0, 90, 180 or 270. <br/>
        /// renditionNumber - renditionNumber is a zero or negative integer.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public void RotatePagesRendition(string sessionId, ReportingData reportingData, string documentId, PageIndexCollection pageIndexes, short rotationAngle, short renditionNumber)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
                ArgumentValidator.ValidateListForNotNullOrEmpty("pageIndexes", pageIndexes);
                // Same angle set as RotatePages: only 0, 90, 180 and 270 are accepted.
                ArgumentValidator.ValidateAgainstPossibleValues("rotationAngle", rotationAngle, new short[] { 0, 90, 180, 270 });
                // renditionNumber must be at least 1; a value of 0 is rejected here and does not
                // reach the core service.
                ArgumentValidator.ValidateCountGreaterThanZero("renditionNumber", renditionNumber);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService service = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    DalsaTix.Core.Model.Capture.PageIndexCollection pageIndexesModel = new DalsaTix.Core.Model.Capture.PageIndexCollection();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    pageIndexes.ConvertCollectionToCoreModel(pageIndexesModel);
                    service.RotatePagesRendition(sessionId, reportingDataModel, documentId, pageIndexesModel, rotationAngle, renditionNumber);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Gets the document type image.
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         * Please use the Factory Services GetCategoryImage method to obtain the category image.
        ///     </para>
        /// </remarks>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="documentTypeIdentity"> The document type identity. </param>
        /// <returns> The array of bytes containing the image data </returns>
        /// <exception cref="InvalidParameterException"> documentTypeIdentity - documentTypeIdentity is null.</exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public byte[] GetDocumentTypeImage(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            try
            {
                // Only null is rejected; the identity's contents are left to the core service
                // after conversion.
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    // The byte array from the core service is returned directly without copying.
                    return factory.CreateChannel().GetDocumentTypeImage(sessionId, documentTypeIdentity.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Sets the status of the folder.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData"> The reporting data. </param>
        /// <param name="folderId"> The folder Id value. </param>
        /// <param name="folderStatus"> The folder status. </param>
        /// <param name="message"> The message. </param>
        /// <exception cref="InvalidParameterException"> folderId - folderId is null, empty or consists of spaces.</exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public void SetFolderStatus(string sessionId, ReportingData reportingData, string folderId, short folderStatus, string message)
        {
            try
            {
                // folderStatus and message are not checked here and go to the core service
                // unchanged.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();
                    // A default reporting model replaces a null reportingData so the core call
                    // gets a non-null argument.
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    channel.SetFolderStatus(sessionId, reportingDataModel, folderId, folderStatus, message);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Retrieves a specific folder.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData"> The reporting data. </param>
        /// <param name="folderId"> The folder id. </param>
        /// <returns> The specified folder (if exists). </returns>
        /// <exception cref="InvalidParameterException"> folderId - folderId is null, empty or consists of spaces.</exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public Folder GetFolder(string sessionId, ReportingData reportingData, string folderId)
        {
            // Stays null when the core service returns no folder, so callers receive null rather
            // than an empty Folder.
            Folder folder = null;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    // The folder is looked up through a capture object that carries only the
                    // folder id.
                    DalsaTix.Core.Model.Capture.CaptureObject captureObject = new DalsaTix.Core.Model.Capture.CaptureObject { FolderId = folderId };
                    DalsaTix.Core.Model.Capture.Folder result = channel.GetFolder(sessionId, reportingDataModel, captureObject);
                    // A null core result is passed back as null instead of being converted.
                    if (result != null)
                    {
                        folder = new Folder();
                        folder.ConvertFromCoreModel(result);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return folder;
        }

        /// <summary>
        ///     Searches for folders in the documents in the Review step whose metadata matches the criteria passed to the method.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData"> The reporting data. </param>
        /// <param name="folderSearchCriteria"> The folder search criteria. </param>
        /// <returns> The list of folders, matching the search criteria. </returns>
        /// <exception cref="InvalidParameterException"> folderSearchCriteria - folderSearchCriteria is null.</exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public FolderCollection SearchFolders(string sessionId, ReportingData reportingData, FolderSearchCriteria folderSearchCriteria)
        {
            // Stays null when the core search returns null; an empty core collection still yields
            // an empty SDK collection.
            FolderCollection folders = null;
            try
            {
                // Only a null criteria object is rejected; its contents are checked by the core
                // service.
                ArgumentValidator.ValidateForNotNull("folderSearchCriteria", folderSearchCriteria);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Capture.FolderSearchCriteria folderSearchCriteriaModel = folderSearchCriteria.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.FolderCollection result = channel.SearchFolders(sessionId, reportingDataModel, folderSearchCriteriaModel);
                    // Conversion is skipped for a null result, so null is returned to the caller.
                    if (result != null)
                    {
                        folders = new FolderCollection();
                        folders.ConvertFromCoreModel(result);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return folders;
        }

        /// <summary>
        ///     Creates a new folder.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="parentId"> The parent id. </param>
        /// <param name="runtimeFields"> The runtime fields. </param>
        /// <param name="insertIndex"> Index where the folder will be added. If the index is 0, the folder will be added as first child of the parent, If the index is -1, the folder will be added as last child of the parent.</param>
        /// <param name="folderTypeCategory"> The folder type category. </param>
        /// <param name="folderTypeIdentity"> The folder type identity. </param>
        /// <returns> The new folder id. </returns>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public string CreateFolder(string sessionId, ReportingData reportingData, string parentId, RuntimeFieldCollection runtimeFields, Int32 insertIndex, CategoryIdentity folderTypeCategory, FolderTypeIdentity folderTypeIdentity)
        {
            // No argument is validated here; parentId, insertIndex and the identities are passed
            // to the core service as they are, and it decides what is valid.
            try
            {
                // An empty collection is sent when runtimeFields is null, so the core service
                // never receives a null runtime field list.
                DalsaTix.Core.Model.Capture.RuntimeFieldCollection runtimeFieldsModel = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
                // Stays null when no folder type identity is given, so the core service receives
                // null for it, whereas the category below falls back to an empty instance.
                DalsaTix.Core.Model.Capture.FolderTypeIdentity folderTypeIdentityModel = null;
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();
                    if (runtimeFields != null)
                    {
                        runtimeFields.ConvertCollectionToCoreModel(runtimeFieldsModel);
                    }
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    // An empty category identity is sent when folderTypeCategory is null, so the
                    // core call always receives a non-null category.
                    DalsaTix.Core.Model.Categories.CategoryIdentity folderTypeCategoryModel = new DalsaTix.Core.Model.Categories.CategoryIdentity();

                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    if (folderTypeCategory != null)
                    {
                        folderTypeCategoryModel = folderTypeCategory.ConvertToCoreModel();
                    }
                    if (folderTypeIdentity != null)
                    {
                        folderTypeIdentityModel = new DalsaTix.Core.Model.Capture.FolderTypeIdentity();
                        folderTypeIdentityModel = folderTypeIdentity.ConvertToCoreModel();
                    }

                    // insertIndex goes through unchanged, so 0 and -1 keep the meanings described
                    // in the parameter documentation.
                    return channel.CreateFolder(sessionId, reportingDataModel, parentId, runtimeFieldsModel, insertIndex, folderTypeCategoryModel, folderTypeIdentityModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Deletes a particular folder.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="folderId"> The folder id. </param>
        /// <param name="reportingData"> The reporting data. Must be passed with <c>markCompleted</c> = <c>true</c> to correctly finish the reporting.</param>
        /// <param name="failOnError">
        ///     if set to <c>true</c> fail with the exception when error occurs.
        ///     otherwsie method will swallow the exception and return the delete result.
        /// </param>
        /// <returns> The <see cref="DeletionResult"/> class instance. </returns>
        /// <exception cref="InvalidParameterException"> folderId - folderId is null, empty or consists of spaces.</exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        /// <remarks> For deleting online learning folders,use the new method <see cref="DeleteFolder2"/>.</remarks>
        public DeletionResult DeleteFolder(string sessionId, string folderId, ReportingData reportingData, bool failOnError)
        {
            try
            {
                // This validation sits inside the try, so with failOnError false a blank folderId
                // is reported through DeletionResult.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    else
                    {
                        // With no reporting data supplied, a fresh core model is marked completed
                        // so the deletion still closes its reporting; caller-supplied data is
                        // converted as given and keeps whatever MarkCompleted value it carries.
                        reportingDataModel.MarkCompleted = true;
                    }
                    // The last argument is fixed to false, so this overload never asks the core
                    // service to allow deleting an online learning folder; DeleteFolder2 passes
                    // the caller's choice instead.
                    DalsaTix.Core.Model.DeletionResult resultModel = channel.DeleteFolder(sessionId, folderId, reportingDataModel, failOnError, false);
                    DeletionResult result = new DeletionResult();
                    // The core deletion result is converted into a new SDK result even on success.
                    result.ConvertFromCoreModel(resultModel);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // With failOnError false, any failure, including an argument validation failure or
                // a channel error, is returned as an unsuccessful DeletionResult carrying only the
                // exception message, and no fault is raised.
                if (failOnError)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
                // ErrorInfo holds only ex.Message, so the exception type and inner exceptions are
                // not passed back to the caller in this path.
                return new DeletionResult { Succeeded = false, ErrorInfo = ex.Message };
            }
        }

        /// <summary>
        ///     Deletes a particular folder.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="folderId"> The folder id. </param>
        /// <param name="reportingData"> The reporting data. Must be passed with <c>markCompleted</c> = <c>true</c> to correctly finish the reporting.</param>
        /// <param name="failOnError">
        ///     if set to <c>true</c> fail with the exception when error occurs.
        ///     otherwsie method will swallow the exception and return the delete result.
        /// </param>
        /// <param name="allowDeleteOnlineLearningFolder">if set to <c>true</c> allow deleting of online learning folder, otherwise system will not allow to delete any online folder.</param>
        /// <returns> The <see cref="DeletionResult"/> class instance. </returns>
        /// <exception cref="InvalidParameterException"> folderId - folderId is null, empty or consists of spaces.</exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public DeletionResult DeleteFolder2(string sessionId, string folderId, ReportingData reportingData, bool failOnError, bool allowDeleteOnlineLearningFolder)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    else
                    {
                        // Same rule as DeleteFolder: a missing reportingData becomes a new model
                        // with MarkCompleted set, so the reporting is finished.
                        reportingDataModel.MarkCompleted = true;
                    }
                    // failOnError is forwarded to the core service as well as used locally, and
                    // allowDeleteOnlineLearningFolder is passed through unchanged.
                    DalsaTix.Core.Model.DeletionResult resultModel = channel.DeleteFolder(sessionId, folderId, reportingDataModel, failOnError, allowDeleteOnlineLearningFolder);
                    DeletionResult result = new DeletionResult();
                    result.ConvertFromCoreModel(resultModel);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Validation errors are also caught here, so a blank folderId with failOnError
                // false yields a failed DeletionResult rather than an InvalidParameterException
                // fault.
                if (failOnError)
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
                return new DeletionResult { Succeeded = false, ErrorInfo = ex.Message };
            }
        }

        /// <summary>
        ///     Splits the specified folder at a given page in one of the documents, which are part of the folder.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData"> The reporting data. </param>
        /// <param name="folderId"> The folder id. </param>
        /// <param name="index"> The one-based index. </param>
        /// <returns> The new folder Id. </returns>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        /// <remarks> For splitting online learning folders, use the new method <see cref="SplitFolder2"/>.</remarks>
        public string SplitFolder(string sessionId, ReportingData reportingData, string folderId, Int32 index)
        {
            // Initialised to empty; the value is only replaced by the core result, since any
            // failure rethrows and never reaches the return.
            string newFolderId = string.Empty;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                // Only negative values are rejected here, so an index of 0 reaches the core
                // service, which decides whether it is accepted.
                ArgumentValidator.ValidateNumberForNegative("index", index);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    // The trailing false selects the split variant that does not permit online
                    // learning folders; SplitFolder2 is identical apart from passing true.
                    newFolderId = channel.SplitFolder(sessionId, reportingDataModel, folderId, index, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return newFolderId;
        }

        /// <summary>
        ///     Splits the specified folder at a given page in one of the documents, which are part of the folder.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData"> The reporting data. </param>
        /// <param name="folderId"> The folder id. </param>
        /// <param name="index"> The one-based index. </param>
        /// <returns> The new folder Id. </returns>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public string SplitFolder2(string sessionId, ReportingData reportingData, string folderId, Int32 index)
        {
            string newFolderId = string.Empty;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateNumberForNegative("index", index);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    // The trailing true is the only difference from SplitFolder and lets the core
                    // service split online learning folders.
                    newFolderId = channel.SplitFolder(sessionId, reportingDataModel, folderId, index, true);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return newFolderId;
        }

        /// <summary>
        ///     Moves the folder.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData"> The reporting data. </param>
        /// <param name="folderId"> The folder Id value. </param>
        /// <param name="toFolderId"> The to folder id. </param>
        /// <param name="insertIndex"> The index to insert. </param>
        /// <exception cref="InvalidParameterException"> 
        /// folderId - folderId is null, empty or consists of spaces.<br/>
        /// toFolderId - toFolderId is null, empty or consists of spaces.<br/>
        /// insertIndex - insertIndex is a negative integer.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public void MoveFolder(string sessionId, ReportingData reportingData, string folderId, string toFolderId, Int32 insertIndex)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                // Both the source and the target folder ids must be non-blank.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("toFolderId", toFolderId);
                // insertIndex 0 is accepted; only negative positions are rejected.
                ArgumentValidator.ValidateNumberForNegative("insertIndex", insertIndex);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    channel.MoveFolder(sessionId, reportingDataModel, folderId, toFolderId, insertIndex);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Saves the folder binary extension.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData"> The reporting data. </param>
        /// <param name="folderId"> The folder id. </param>
        /// <param name="name"> The name. </param>
        /// <param name="mimeType"> Type of the MIME. </param>
        /// <param name="data"> The data. </param>
        /// <exception cref="InvalidParameterException"> 
        /// folderId - folderId is null, empty or consists of spaces.<br/>
        /// name - name is null, empty or consists of spaces.<br/>
        /// mimeType - mimeType is null, empty or consists of spaces.<br/>
        /// data - data is null.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public void SaveFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name, string mimeType, byte[] data)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                // mimeType is only checked for being blank; its format is not checked here.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
                // data only has to be non-null; an empty array is passed through to the core
                // service.
                ArgumentValidator.ValidateForNotNull("data", data);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    channel.SaveFolderBinaryExtension(sessionId, reportingDataModel, folderId, name, mimeType, data);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Gets the folder binary extension.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId"> The folder id. </param>
        /// <param name="name"> The name of the extension. </param>
        /// <returns> The extension's binary data. </returns>
        /// <exception cref="InvalidParameterException"> 
        /// folderId - folderId is null, empty or consists of spaces. <br/>
        /// name - name is null, empty or consists of spaces.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public BinaryData GetFolderBinaryExtension(string sessionId, ReportingData reportingData, string folderId, string name)
        {
            // Created up front and filled by conversion; a failure rethrows, so this instance is
            // only returned after a successful call.
            BinaryData binaryData = new BinaryData();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    var coreBinaryData = channel.GetFolderBinaryExtension(sessionId, reportingDataModel, folderId, name);
                    binaryData.ConvertFromCoreModel(coreBinaryData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return binaryData;
        }

        /// <summary>
        ///     Saves the folder text extension.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId"> The folder id. </param>
        /// <param name="name"> The name. </param>
        /// <param name="text"> The text. </param>
        /// <exception cref="InvalidParameterException"> 
        /// folderId - folderId is null, empty or consists of spaces. <br/>
        /// name - name is null, empty or consists of spaces. <br/>
        /// text - text is null.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public void SaveFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name, string text)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                // text only has to be non-null, so an empty string is forwarded and saved.
                ArgumentValidator.ValidateForNotNull("text", text);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    channel.SaveFolderTextExtension(sessionId, reportingDataModel, folderId, name, text);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        ///     Gets the folder text extension.
        /// </summary>
        /// <param name="sessionId"> The session id. </param>
        /// <param name="reportingData">The reporting data.</param>
        /// <param name="folderId"> The folder id. </param>
        /// <param name="name"> The name. </param>
        /// <returns> The extension's text. </returns>
        /// <exception cref="InvalidParameterException"> 
        /// folderId - folderId is null, empty or consists of spaces. <br/>
        /// name - name is null, empty or consists of spaces.
        /// </exception>
        /// <exception cref="InvalidSessionException">sessionId - A session was not established with the server.</exception>
        /// <exception cref="ProjectLockedException"> projectName - The specified <paramref name="projectName"/> is currently in exclusive mode.</exception>
        /// <exception cref="ProjectLoadingException"> projectName - The specified <paramref name="projectName"/> is currently being loaded.</exception>
        /// <exception cref="ProjectUnAvailableException"> projectName - The specified <paramref name="projectName"/> is unavailable.</exception>
        /// <exception cref="ReloginException">
        /// sessionId - The specified <paramref name="sessionId"/> is invalid. <br/>
        /// -or- <br/>
        /// The session expired. <br/>
        /// -or- <br/>
        /// The specified <paramref name="user"/> was not authenticated.
        /// </exception>
        /// <exception cref="LogOnException">
        /// sessionId - Could not find a session with the specified session id. <br/>
        /// -or- <br/>
        /// The user is not logged in. Call the Session Service Logon method first to obtain a session identifier.
        /// </exception>
        /// <exception cref="AccessDeniedException">sessionId - The user does not have the specific rights to complete the request</exception>
        /// <exception cref="FaultException">Common fault exception will be return for any other unexpected exception.</exception>
        public string GetFolderTextExtension(string sessionId, ReportingData reportingData, string folderId, string name)
        {
            // Starts empty but is always overwritten by the core result before return, including a
            // null result from the core service.
            string textExtension = string.Empty;
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService channel = factory.CreateChannel();

                    DalsaTix.Core.Model.Capture.ReportingData reportingDataModel = new DalsaTix.Core.Model.Capture.ReportingData();
                    if (reportingData != null)
                    {
                        reportingDataModel = reportingData.ConvertToCoreModel();
                    }
                    textExtension = channel.GetFolderTextExtension(sessionId, reportingDataModel, folderId, name);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return textExtension;
        }
    }
}
