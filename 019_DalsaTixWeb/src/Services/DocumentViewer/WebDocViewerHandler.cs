namespace DalsaTix.Web.Services.DocumentViewer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Web;
    using System.Web.Configuration;
    using System.Web.SessionState;
    using System.Xml;
    using DalsaTix.Common;
    using DalsaTix.Common.CaptureContext;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Server;
    using DalsaTix.Integration.Common.Utilities;
    using Atalasoft.Annotate;
    using Atalasoft.Exceptions;
    using Atalasoft.Imaging;
    using Atalasoft.Imaging.Codec;
    using Atalasoft.Imaging.Codec.Office;
    using Atalasoft.Imaging.Codec.Pdf;
    using Atalasoft.Imaging.WebControls;
    using Atalasoft.Licensing;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Annotate;

    /// <summary>
    /// Handles web service requests.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "OK")]
    public class WebDocViewerHandler : WebDocumentRequestHandler, IRequiresSessionState
    {
        private const string StickyNoteTimestampFormat = "/Date({0})";
        private const string DataExt = ".data";

        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "OK")]
        private static readonly DateTime BeginningOfTime;

        private string saveLocation = string.Empty;

        /// <summary>
        /// Initializes static members of the <see cref="WebDocViewerHandler"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "OK")]
        static WebDocViewerHandler()
        {
            BeginningOfTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            Atalasoft.Licensing.AtalaLicense.SetAssemblyLicense("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<License>\r\n  <Assembly>Atalasoft.dotImage</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Barcoding.Reading</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Barcoding.Writing</Assembly>\r\n  <Assembly>Atalasoft.PdfDoc</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Dicom</Assembly>\r\n  <Assembly>Atalasoft.DotTwain</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Pdfium</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Dwg</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Jbig2</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Jpeg2000</Assembly>\r\n  <Assembly>Atalasoft.WingScan</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Office</Assembly>\r\n  <Version>11.5</Version>\r\n  <Name>LICENSE_NAME_PLACEHOLDER</Name>\r\n  <ServerCPUs>2048</ServerCPUs>\r\n  <ServerIP>*</ServerIP>\r\n  <PublicKey>LICENSE_PUBLIC_KEY_PLACEHOLDER</PublicKey>\r\n  <Flag name=\"VRS\" />\r\n  <Flag name=\"AdvancedDocClean\" />\r\n  <Flag name=\"Professional\" />\r\n  <Flag name=\"All1Dand2D\" />\r\n  <Flag name=\"Document\" />\r\n  <Flag name=\"v2Signature\" />\r\n  <Signature>LICENSE_SIGNATURE_PLACEHOLDER</Signature>\r\n</License>");

            // For Excel file support
            RegisteredDecoders.Decoders.Add(new OfficeDecoder());

            // For Pdf file support
            RegisteredDecoders.Decoders.Add(new PdfDecoder());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebDocViewerHandler" /> class.
        /// </summary>
        public WebDocViewerHandler()
        {
            var appSettings = WebConfigurationManager.AppSettings;
            var originalValue = appSettings.Get("atala_uploadpath");
            this.saveLocation = FileAccessor.GetDocumentOutputFilePath(string.Empty, string.Empty);

            if (string.IsNullOrEmpty(originalValue))
            {
                appSettings.Set("atala_uploadpath", this.saveLocation);
            }

            AnnotationDataRequested += this.DocViewerAnnotationDataRequested;
            AnnotationStreamWritten += this.DocViewerAnnotationStreamWritten;
            DocumentInfoRequested += this.DocViewerDocumentInfoRequested;
            DocumentSave += this.DocViewerDocumentSave;
            ImageRequested += this.DocViewerImageRequested;
        }

        /// <summary>
        /// Requested content type
        /// </summary>
        protected enum ContentRequestType
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,

            /// <summary>
            /// SourceFile
            /// </summary>
            SourceFile = 1,

            /// <summary>
            /// Pages
            /// </summary>
            Pages = 2,

            /// <summary>
            /// FileFromExternalSource
            /// </summary>
            FileFromExternalSource = 3
        }

        /// <summary>
        /// Even raised when annotation steam is written and is to be saved on the server
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="documentSaveEventArgs">Document save event args</param>
        protected void DocViewerAnnotationStreamWritten(object sender, DocumentSaveEventArgs documentSaveEventArgs)
        {
            // Make sure we have corresponding event args
            if (documentSaveEventArgs == null)
            {
                return;
            }

            // Get page number and document name

            // FileName is the string passed in for the doc viewer WithGetInfoUrl etc. function.
            // This custom doc viewer handler uses doc+"__"+actualFilePath
            var fileNameExtraDataSeparator = new string[] { "__" };
            var annotationFileName = documentSaveEventArgs.SaveFolder.Split(fileNameExtraDataSeparator, StringSplitOptions.None);

            PopulateContextFromExtraData(documentSaveEventArgs);

            var documentId = annotationFileName[0];
            var sessionId = GetSessionId(annotationFileName[1]);
            if (GetRequestedContent(annotationFileName[2]) == ContentRequestType.Pages)
            {
                var memoryStream = (MemoryStream)documentSaveEventArgs.AnnotationStream;

                // Check if stream exists, saving a cleared form of annotation normally returns null
                if (memoryStream != null)
                {
                    using (var coreCaptureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                    {
                        var captureDocumentService = coreCaptureDocumentServiceChannelFactory.CreateChannel();

                        if (memoryStream.Length != 0)
                        {
                            using (var stream = new MemoryStream(memoryStream.ToArray(), true))
                            {
                                var xmlDocument = new XmlDocument { XmlResolver = null };

                                xmlDocument.Load(stream);

                                captureDocumentService.SaveAnnotationEntitiesAndRedactImages(sessionId, documentId, xmlDocument.InnerXml);
                                return;
                            }
                        }
                        else
                        {
                            captureDocumentService.DeleteAnnotationEntities(sessionId, documentId);
                       }
                    }
                }
            }
        }

        /// <summary>
        /// Populate annotation data for read
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Document request info passed back from atalasoft</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        protected void DocViewerAnnotationDataRequested(object sender, AnnotationDataRequestedEventArgs e)
        {
            // Make sure we have corresponding event args
            if (e == null)
            {
                return;
            }

            // FileName is the string passed in for the doc viewer WithGetInfoUrl etc. function.
            // This custom doc viewer handler uses doc+"__"+actualFilePath
            var fileNameExtraDataSeparator = new string[] { "__" };
            var annotationFileName = e.FilePath.Split(fileNameExtraDataSeparator, StringSplitOptions.None);

            var documentId = annotationFileName[1];
            var sessionId = GetSessionId(annotationFileName[0]);
            if (GetRequestedContent(annotationFileName[4]) == ContentRequestType.Pages)
            {
                using (var coreCaptureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    var captureDocumentService = coreCaptureDocumentServiceChannelFactory.CreateChannel();

                    var allowEditMasks = this.GetAllowEditMasks(sessionId);
                    var annotationEntities = captureDocumentService.GetAnnotationEntities(sessionId, documentId);
                    var layerData = new List<LayerData>(annotationEntities.Count);
                    foreach (var pageAnnotationEntity in annotationEntities)
                    {
                        var convertedLayerData = ConvertToLayerData(pageAnnotationEntity.Value, allowEditMasks);
                        layerData.Add(convertedLayerData);
                    }

                    if (layerData.Count > 0)
                    {
                        // now set our output collection with our data
                        e.Layers = layerData.ToArray();

                        // Add extra spice for multi-page offset...moved from HTTP Handler
                        if (e.Offset != 0)
                        {
                            // save off this setting, we are going to muck with it to meet our needs in this page
                            e.Layers = new ArraySegment<LayerData>(e.Layers, e.Offset, e.Length).ToArray();
                        }
                    }
                }
            }
            else
            {
                e.Layers = Array.Empty<LayerData>();
            }
        }

        /// <summary>
        /// Populate the document info
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Document request info passed back from atalasoft</param>
        protected void DocViewerDocumentInfoRequested(object sender, DocumentInfoRequestedEventArgs e)
        {
            // Make sure we have corresponding event args
            if (e == null)
            {
                return;
            }

            var tokenkSeparator = new string[] { "__" };
            var oldDocId = string.Empty;

            // FilePath  is the string passed in for the doc viewer WithGetInfoUrl etc. function.
            // This custom doc viewer handler uses doc+"__"+actualFilePath
            var annotationFileName = e.FilePath.Split(tokenkSeparator, StringSplitOptions.None);

            // Get the source url when called pages_with_source_url service
            var sourceUrl = annotationFileName.ElementAtOrDefault(5) ?? string.Empty;

            // Populate the request fields
            var sessionId = GetSessionId(annotationFileName[0]);

            // This is added to force delete the cache file in case of page scan page update scenario.
            var doNotDeleteClearedFilesSeparator = new string[] { "#" };
            var documentId = annotationFileName[1].Split(doNotDeleteClearedFilesSeparator, StringSplitOptions.None)[0];

            // force to delete the cached docId_* files when the isToBeForceDeleteClearedFiles is true and in case the current docId is different from oldDocId.
            if (annotationFileName.Length > 3)
            {
                var isToBeForceDeleteClearedFiles = false;
                if (!bool.TryParse(annotationFileName[3], out isToBeForceDeleteClearedFiles))
                {
                    isToBeForceDeleteClearedFiles = true;
                }

                if (isToBeForceDeleteClearedFiles)
                {
                    this.DeleteFiles(this.saveLocation, documentId + "*" + DataExt);
                }

                if (!string.IsNullOrEmpty(annotationFileName[2]) && annotationFileName[2] != documentId)
                {
                    oldDocId = annotationFileName[2];
                    this.DeleteFiles(this.saveLocation, oldDocId + "*" + DataExt);
                }
            }

            // get content type of Requested document, may be able to not require source in javascript
            var requestedContent = this.GetRequestedContent(annotationFileName[4]);

            var filePath = string.Empty;

            // process document info request for document pages
            switch (requestedContent)
            {
                case ContentRequestType.Pages:
                    using (var coreCaptureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                    {
                        var captureDocumentService = coreCaptureDocumentServiceChannelFactory.CreateChannel();

                        var capDoc = captureDocumentService.GetDocument(sessionId, (ReportingData)null, new CaptureObject { DocumentId = documentId }, false);

                        // get page count and size from corresponding image
                        e.PageCount = capDoc.Pages.Count;
                        if (e.PageCount > 0)
                        {
                            e.PageSize = capDoc.Pages[0].Size;
                        }
                    }

                    break;

                // process document info request for source files
                case ContentRequestType.SourceFile:
                    // get other calculated values from the source file
                    filePath = this.GetFilePath(sessionId, documentId, requestedContent, overwrite: true);
                    this.PopulateDocumentInfo(filePath, e);
                    return;

                // process document info request for files from external source
                case ContentRequestType.FileFromExternalSource:
                    if (this.IsValidLocalPath(sourceUrl) || this.IsValidSharePath(sourceUrl))
                    {
                        this.ValidateExternalFile(sessionId, sourceUrl);
                        filePath = sourceUrl;

                        // get page count, page size, color depth and resolution
                        this.PopulateDocumentInfo(filePath, e);
                    }
                    else
                    {
                        if (this.IsValidURL(sourceUrl) && !string.IsNullOrEmpty(documentId))
                        {
                            filePath = this.GetFilePath(sessionId, documentId, requestedContent, -1, string.Empty, string.Empty, true, false, sourceUrl);

                            // get page count, page size, color depth and resolution
                            this.PopulateDocumentInfo(filePath, e);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Got the image or pages request from the client, serves any data for clients
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Document request info passed back from atalasoft</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        protected void DocViewerImageRequested(object sender, ImageRequestedEventArgs e)
        {
            // Make sure we have corresponding event args
            if (e == null)
            {
                return;
            }

            var imageTokenSeparator = new string[] { "__" };
            var docTokenSeparator = new string[] { "#" };

            // FilePath  is the string passed in for the doc viewer WithGetInfoUrl etc. function.
            // This custom doc viewer handler uses doc+"__"+actualFilePath
            var annotationFileName = e.FilePath.Split(imageTokenSeparator, StringSplitOptions.None);
            var documentId = annotationFileName[1].Split(docTokenSeparator, StringSplitOptions.None)[0];
            var sourceUrl = annotationFileName.ElementAtOrDefault(5) ?? string.Empty;

            // populate the request fields
            var sessionId = GetSessionId(annotationFileName[0]);

            // get content type of requested image
            var requestedContent = this.GetRequestedContent(annotationFileName[4]);

            // process image request for document pages
            if (requestedContent == ContentRequestType.Pages)
            {
                var pageId = string.Empty;
                var imageId = string.Empty;

                if (annotationFileName.Length > 6)
                {
                    pageId = annotationFileName[5];
                    imageId = annotationFileName[6];
                }

                var allowEditMasks = this.GetAllowEditMasks(sessionId);
                e.Image = new AtalaImage(this.GetFilePath(sessionId, documentId, requestedContent, e.FrameIndex, pageId, imageId, allowEditMasks: allowEditMasks));
            }

            // process imgage request for source file
            if (requestedContent == ContentRequestType.SourceFile)
            {
                e.FilePath = this.GetFilePath(sessionId, documentId, requestedContent);
            }

            // process imgage request for file from external source
            if (requestedContent == ContentRequestType.FileFromExternalSource)
            {
                if (this.IsValidLocalPath(sourceUrl) || this.IsValidSharePath(sourceUrl))
                {
                    this.ValidateExternalFile(sessionId, sourceUrl);
                    e.FilePath = sourceUrl;
                }
                else if (this.IsValidURL(sourceUrl) && !string.IsNullOrEmpty(documentId))
                {
                    e.FilePath = this.GetFilePath(sessionId, documentId, requestedContent, webAddress: sourceUrl);
                }
            }
        }

        /// <summary>
        /// Saves document to disk when requested
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">UploadStreamEventArgs</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed")]
        [SuppressMessage("Microsoft.Naming", "CA2204", Justification = "needed")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Required")]
        protected void DocViewerDocumentSave(object sender, DocumentSaveEventArgs e)
        {
            // Make sure we have corresponding event args
            if (e == null)
            {
                return;
            }

            e.PreventDefaultSaving = true;

            // should give DocumentId and AnnotatedDocumentViewer page number
            var fileNameExtraDataSeparator = new string[] { "__" };
            var annotationFileName = e.SaveFolder.Split(fileNameExtraDataSeparator, StringSplitOptions.None);

            // Save off the post data
            // Set up stream that the doc viewer will write our annotation data to
            // we will convert this later, both AnnotatedDocumentViewer and StickyNoteEditor read string form of XML
            // saved in sticky note and annotation DB tables
            PopulateContextFromExtraData(e);

            var documentId = annotationFileName[0];
            e.AnnotationStream = new MemoryStream();

            // Clear cached Document/Page/Image files.
            var saveLocation = FileAccessor.GetDocumentOutputFilePath(string.Empty, string.Empty);
            this.DeleteFiles(saveLocation, documentId + "*" + DataExt);
        }

        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "Ok here")]
        [SuppressMessage("Microsoft.Reliability", "CA2000", Justification = "Ok here")]
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "OK here")]
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "OK here")]
        protected string GetFilePath(
                                    string sessionId,
                                    string documentId,
                                    ContentRequestType requestedContent,
                                    int pageNumber = -1,
                                    string pageId = "",
                                    string imageId = "",
                                    bool overwrite = false,
                                    bool allowEditMasks = false,
                                    string webAddress = "")
        {
            string filePath = Path.Combine(this.saveLocation, Path.GetFileName(documentId) + DataExt);

            using (var coreCaptureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                var captureDocumentService = coreCaptureDocumentServiceChannelFactory.CreateChannel();

                if (requestedContent == ContentRequestType.Pages)
                {
                    var documentFormat = "tiff";
                    var havePageIdAndImageId = !string.IsNullOrEmpty(pageId) && !string.IsNullOrEmpty(imageId);
                    Func<Stream> getDocumentStreamFunc = () =>
                    {
                        var options = new DocumentAsFileOptions
                        {
                            FileLocation = this.saveLocation,
                            FileName = documentId,
                            FileType = documentFormat
                        };
                        return captureDocumentService.GetDocumentAsFile(sessionId, documentId, options, false).SourceFile;
                    };

                    // Both pageNumber AND pageId are given when page is being edited. And then a copy of the original image has been made and assigned a new imageId.
                    if ((pageNumber != -1) || havePageIdAndImageId)
                    {
                        Func<Stream> getPageStreamFunc = () =>
                        {
                                // Both pageNumber AND pageId are given when page is being edited. And then a copy of the original image has been made and assigned a new imageId.
                                DocumentImage documentImage = null;
                            if (!allowEditMasks)
                            {
                                    documentImage = captureDocumentService.GetMaskedPageImage(sessionId, null, documentId, pageId, -1, -1, "tiff");
                            }
                            else
                            {
                                // we are using the imageId when we have the page and image Id because
                                // that is the edited image id that we used to write image masks to.
                                // this way we will show a masked image before refreshing the response
                                // from the server.
                                documentImage = captureDocumentService.GetImage(sessionId, null, imageId, -1, -1, "tiff");
                            }

                            return new MemoryStream(documentImage.Image);
                        };

                        // two cases to be covered:
                        // 1. redaction ..shows PDF in case of of PDFs
                        // 2. Image pages in case of TIF(s), JPEGs etc.
                        var pdfFileExtension = false;

                        if (!havePageIdAndImageId)
                        {
                            // get documents list
                            var capDoc = captureDocumentService.GetDocument(sessionId, null, new CaptureObject { DocumentId = documentId }, false);

                            // check if the request passed in the page number that we have in capDoc
                            if (pageNumber < capDoc.Pages.Count)
                            {
                                var capPage = capDoc.Pages[pageNumber];

                                // set pageId and imageId
                                pageId = capPage.Id;
                                imageId = capPage.ImageId;

                                // check if the incomming document is PDF, the imageId will be null in that case
                                if (imageId == null && capDoc.MimeType == "application/pdf")
                                {
                                    documentFormat = "pdf";
                                    pdfFileExtension = true;
                                }
                            }
                        }

                        filePath = Path.Combine(this.saveLocation, documentId + "_" + (pdfFileExtension ? "PDF" : pageId) + DataExt);
                        this.SafeFileSave(filePath, pdfFileExtension ? getDocumentStreamFunc : getPageStreamFunc, overwrite);
                    }
                    else
                    {
                        this.SafeFileSave(filePath, getDocumentStreamFunc, overwrite);
                    }
                }
                else if (requestedContent == ContentRequestType.SourceFile)
                {
                    Func<Stream> getDocumentStreamFunc = () => captureDocumentService.GetSourceFile(sessionId, (ReportingData)null, documentId).SourceFile;
                    this.SafeFileSave(filePath, getDocumentStreamFunc, overwrite);
                }
                else if (requestedContent == ContentRequestType.FileFromExternalSource && !string.IsNullOrEmpty(webAddress))
                {
                    if (!File.Exists(filePath))
                    {
                        using (var client = new WebClient())
                        {
                            Func<Stream> getDocumentStreamFunc = () =>
                            {
                                try
                                {
                                    return client.OpenRead(webAddress);
                                }
                                catch (Exception ex)
                                {
                                    Logger.LogMessage($"Error loading external file from {webAddress}: {ex}", LogCategory.Error);
                                    throw new CannotOpenFileException();
                                }
                            };

                            this.SafeFileSave(filePath, getDocumentStreamFunc, true);
                        }
                    }
                }
                else
                {
                    // error
                    filePath = string.Empty;
                }
            }

            return filePath;
        }

        private static string GetSessionId(string base64SessionId)
        {
            var sessionId = base64SessionId;
            if (string.IsNullOrEmpty(sessionId))
            {
                sessionId = GetSessionIdFromCookie(sessionId);
            }
            else
            {
                sessionId = Encoding.UTF8.GetString(Convert.FromBase64String(base64SessionId));

                // The Thick Client does not raise the designer program load event until the designer program is loaded, when the input data doc viewer handler loads first.
                // As a result, the ServerSettings are not pulled yet and the thick client does not know to keep the session Ids in a cookie.  So, grab
                // the session out of the cookie if that token got passed in here.
                if (sessionId == "DisallowDesignerSession")
                {
                    sessionId = GetSessionIdFromCookie(sessionId);
                }
            }

            return sessionId;
        }

        private static string GetSessionIdFromCookie(string sessionIdentifier)
        {
            var sessionId = CookieHelper.GetSessionCookie(GlobalSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie, sessionIdentifier);

            if (string.IsNullOrEmpty(sessionId))
            {
                sessionId = GetSessionIdCookieValue("WORKSPACE_SESSION_ID");

                if (string.IsNullOrEmpty(sessionId))
                {
                    sessionId = GetSessionIdCookieValue("SESSION_ID");
                    if (string.IsNullOrEmpty(sessionId))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NotAuthenticatedWithTaldeRo);
                    }
                }
            }

            return sessionId;
        }

        private static string GetSessionIdCookieValue(string cookieIdentifier)
        {
            var sessionId = string.Empty;

            var sessionCookie = CookieHelper.GetCookie(cookieIdentifier);
            if (sessionCookie != null)
            {
                sessionId = sessionCookie.Value;
            }

            return sessionId;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000", Justification = "OK here")]
        private static LayerData ConvertToLayerData(PageAnnotationEntities annotationEntities, bool allowEditMasks)
        {
            // First the annotations
            var result = new LayerData();
            foreach (var annotation in annotationEntities.Annotations)
            {
                result.Items.Add(ConvertAnnotation(annotation));
            }

            foreach (var stickyNote in annotationEntities.StickyNotes)
            {
                result.Items.Add(ConvertStickyNote(stickyNote));
            }

            // If masks are allowed, then show them to the user.
            if (allowEditMasks)
            {
                foreach (var mask in annotationEntities.Masks)
                {
                    result.Items.Add(ConvertMask(mask));
                }
            }

            return result;
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "OK")]
        private static AnnotationData ConvertAnnotation(BaseAnnotation annotation)
        {
            var freehandAnnotation = annotation as FreehandAnnotation;
            if (freehandAnnotation != null)
            {
                return ConvertFreehand(freehandAnnotation);
            }

            var lineAnnotation = annotation as LineAnnotation;
            if (lineAnnotation != null)
            {
                return ConvertLine(lineAnnotation);
            }

            var textAnnotation = annotation as TextAnnotation;
            if (textAnnotation != null)
            {
                return ConvertText(textAnnotation);
            }

            var rectangleAnnotation = annotation as RectangleAnnotation;
            if (rectangleAnnotation != null)
            {
                return ConvertRectangle(rectangleAnnotation);
            }

            throw new ArgumentOutOfRangeException("annotation");
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private static AnnotationData ConvertFreehand(FreehandAnnotation freehandAnnotation)
        {
            var color = freehandAnnotation.Outline.Color;
            var outline = new AnnotationPen(Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue), freehandAnnotation.Outline.Width);

            var data = new FreehandData(freehandAnnotation.Points.ToArray())
            {
                Rotation = freehandAnnotation.Rotation,
                Location = new PointF(freehandAnnotation.Location.X, freehandAnnotation.Location.Y),
                Outline = outline,
                Fill = null
            };

            foreach (var pair in freehandAnnotation.ExtraProperties)
            {
                data.SetExtraProperty(pair.Key, pair.Value);
            }

            data.AnnotationId = freehandAnnotation.AnnotationId ?? default(Guid);

            return data;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private static AnnotationData ConvertLine(LineAnnotation lineAnnotation)
        {
            var color = lineAnnotation.Outline.Color;
            var outline = new AnnotationPen(Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue), lineAnnotation.Outline.Width)
            {
                StartCap = new AnnotationLineCap(ConvertLineCapStyle(lineAnnotation.Outline.StartCap.Style), lineAnnotation.Outline.StartCap.Size),
                EndCap = new AnnotationLineCap(ConvertLineCapStyle(lineAnnotation.Outline.EndCap.Style), lineAnnotation.Outline.EndCap.Size)
            };

            var data = new LineData
            {
                Rotation = lineAnnotation.Rotation,
                StartPoint = new PointF(lineAnnotation.StartPoint.X, lineAnnotation.StartPoint.Y),
                EndPoint = new PointF(lineAnnotation.EndPoint.X, lineAnnotation.EndPoint.Y),
                Location = new PointF(lineAnnotation.Location.X, lineAnnotation.Location.Y),
                Outline = outline
            };

            foreach (var pair in lineAnnotation.ExtraProperties)
            {
                data.SetExtraProperty(pair.Key, pair.Value);
            }

            data.AnnotationId = lineAnnotation.AnnotationId ?? default(Guid);

            return data;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private static AnnotationData ConvertText(TextAnnotation textAnnotation)
        {
            var textFill = textAnnotation.Fill;
            var fill = Color.FromArgb(textFill.Alpha, textFill.Red, textFill.Green, textFill.Blue);

            var textOutline = textAnnotation.Outline.Color;
            var outline = new AnnotationPen(Color.FromArgb(textOutline.Alpha, textOutline.Red, textOutline.Green, textOutline.Blue), textAnnotation.Outline.Width);

            var textFont = textAnnotation.Font;
            var fontColor = textFont.Color;
            var color = Color.FromArgb(fontColor.Alpha, fontColor.Red, fontColor.Green, fontColor.Blue);
            var font = new Atalasoft.Annotate.AnnotationFont
            {
                CheckFontAvailability = false,
                Name = textFont.Name,
                Size = textFont.Size,
                Bold = textFont.Bold,
                Italic = textFont.Italic,
                Underline = false, // don't pass underline setting because Atalasoft fonts have a bug associated with creating fonts with underline
                Strikeout = false // don't pass Strikeout setting because Atalasoft fonts have a bug associated with creating fonts with strikeout
            };

            var data = new TextData
            {
                Rotation = textAnnotation.Rotation,
                Size = new SizeF(textAnnotation.Size.Width, textAnnotation.Size.Height),
                Location = new PointF(textAnnotation.Location.X, textAnnotation.Location.Y),
                Text = textAnnotation.Text,
                Font = font,
                FontBrush = new AnnotationBrush(color),
                Fill = new AnnotationBrush(fill),
                Outline = outline
            };

            foreach (var pair in textAnnotation.ExtraProperties)
            {
                data.SetExtraProperty(pair.Key, pair.Value);
            }

            data.AnnotationId = textAnnotation.AnnotationId ?? default(Guid);

            return data;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "OK")]
        private static AnnotationData ConvertRectangle(RectangleAnnotation rectangleAnnotation)
        {
            var rectangleFill = rectangleAnnotation.Fill;
            var fill = Color.FromArgb(rectangleFill.Alpha, rectangleFill.Red, rectangleFill.Green, rectangleFill.Blue);

            var rectangleOutline = rectangleAnnotation.Outline.Color;
            var outline = new AnnotationPen(Color.FromArgb(rectangleOutline.Alpha, rectangleOutline.Red, rectangleOutline.Green, rectangleOutline.Blue), rectangleAnnotation.Outline.Width);

            var data = new RectangleData
            {
                Rotation = rectangleAnnotation.Rotation,
                Size = new SizeF(rectangleAnnotation.Size.Width, rectangleAnnotation.Size.Height),
                Location = new PointF(rectangleAnnotation.Location.X, rectangleAnnotation.Location.Y),
                Fill = new AnnotationBrush(fill),
                Outline = outline
            };

            foreach (var pair in rectangleAnnotation.ExtraProperties)
            {
                data.SetExtraProperty(pair.Key, pair.Value);
            }

            data.AnnotationId = rectangleAnnotation.AnnotationId ?? default(Guid);

            return data;
        }

        private static Atalasoft.Annotate.AnnotationLineCapStyle ConvertLineCapStyle(Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle lineCapStyle)
        {
            switch (lineCapStyle)
            {
                case Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.Round:
                    return Atalasoft.Annotate.AnnotationLineCapStyle.Round;
                case Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.Square:
                    return Atalasoft.Annotate.AnnotationLineCapStyle.Square;
                case Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.Flat:
                    return Atalasoft.Annotate.AnnotationLineCapStyle.Flat;
                case Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.OpenArrow:
                    return Atalasoft.Annotate.AnnotationLineCapStyle.OpenArrow;
                case Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.ClosedArrow:
                    return Atalasoft.Annotate.AnnotationLineCapStyle.ClosedArrow;
                default:
                    throw new ArgumentOutOfRangeException("lineCapStyle");
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000", Justification = "OK here")]
        private static AnnotationData ConvertMask(Galtarix.CEBPM.ThinClient.DocumentServices.PageMask mask)
        {
            var data = new RectangleData(
                new RectangleF(mask.Left, mask.Top, mask.Width, mask.Height),
                new AnnotationBrush(mask.Color));

            data.SetExtraProperty("KTARole", "Mask");
            data.AnnotationId = mask.ExternalId ?? default(Guid);

            return data;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000", Justification = "OK here")]
        private static AnnotationData ConvertStickyNote(StickyNote stickyNote)
        {
            var data = new ReferencedImageData();

            data.Location = new PointF(stickyNote.Left, stickyNote.Top);
            data.Size = new SizeF(16, 16);
            data.SetExtraProperty("KTARole", "StickyNote");
            data.SetExtraProperty("author", stickyNote.Author);
            data.SetExtraProperty("text", stickyNote.Text);
            data.SetExtraProperty("timestamp", ConvertTimeStamp(stickyNote.Timestamp));
            data.AnnotationId = stickyNote.StickyNoteId ?? default(Guid);

            return data;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "OK here")]
        private static string ConvertTimeStamp(DateTime? dateTime)
        {
            return dateTime == null
                ? string.Format(StickyNoteTimestampFormat, DateTime.UtcNow.Subtract(BeginningOfTime).TotalMilliseconds)
                : string.Format(StickyNoteTimestampFormat, dateTime.Value.ToUniversalTime().Subtract(BeginningOfTime).TotalMilliseconds);
        }

        private void PopulateContextFromExtraData(DocumentSaveEventArgs eventArgs)
        {
            string activityInstanceIdString;
            if (this.ReturnExtraData(eventArgs, "activityInstanceId", out activityInstanceIdString))
            {
                CaptureContextData.Current.SetActivityInformation(new TaldeRoActivityContext(Guid.Parse(activityInstanceIdString), CaptureContextData.Current.ActivityContext));
                CaptureContextData.Current.ReportingSystemChangeMode = false;
            }

            string jobId;
            if (this.ReturnExtraData(eventArgs, "jobId", out jobId))
            {
                CaptureContextData.Current.ActivityContext.JobId = jobId;
            }

            string nodeId;
            if (this.ReturnExtraData(eventArgs, "nodeId", out nodeId))
            {
                CaptureContextData.Current.ActivityContext.NodeId = Convert.ToInt16(nodeId, CultureInfo.InvariantCulture);
            }

            string embeddedProcessCount;
            if (this.ReturnExtraData(eventArgs, "embeddedProcessCount", out embeddedProcessCount))
            {
                CaptureContextData.Current.ActivityContext.EmbeddedProcessCount = Convert.ToInt16(embeddedProcessCount, CultureInfo.InvariantCulture);
            }
        }

        private bool ReturnExtraData(DocumentSaveEventArgs eventArgs, string dataName, out string value)
        {
            if (eventArgs.Params.ContainsKey(dataName))
            {
                value = eventArgs.Params[dataName];
                return true;
            }

            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Reads page count, page size, color depth and resolution of the given file into the event args
        /// </summary>
        /// <param name="filePath">The file path</param>
        /// <param name="e">Document info event args to populate</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Required")]
        [SuppressMessage("Microsoft.Naming", "CA2204", Justification = "Spelling is ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "OK here")]
        private void PopulateDocumentInfo(string filePath, DocumentInfoRequestedEventArgs e)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                using (var inputStream = this.OpenFile(filePath))
                {
                    // get the documents file info
                    try
                    {
                        var decoder = RegisteredDecoders.GetDecoder(inputStream);
                        inputStream.Seek(0L, SeekOrigin.Begin);
                        var info = decoder.GetImageInfo(inputStream);
                        e.PageCount = info.FrameCount;
                        e.PageSize = info.Size;
                        e.ColorDepth = info.ColorDepth;
                        e.Resolution = info.Resolution;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogMessage($"Atalasoft error in DocViewerDocumentInfoRequested: {ex}", LogCategory.Error);
                        throw new UnsupportedFileException();
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "OK here")]
        [SuppressMessage("Microsoft.Naming", "CA2204", Justification = "needed")]
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "OK here")]
        private Stream OpenFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileDoesNotExistException();
            }

            try
            {
                return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception ex)
            {
                Logger.LogMessage($"Open file error in WebDocViewerHandler.OpenFile: {ex}", LogCategory.Error);
                throw new CannotOpenFileException();
            }
        }

        private void SafeFileSave(string filePath, Func<Stream> getStreamFunc, bool overwrite)
        {
            if (!string.IsNullOrEmpty(filePath) && getStreamFunc != null)
            {
                var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
                using (var fileLocker = new Mutex(false, fileNameWithoutExtension))
                {
                    if (fileLocker.WaitOne(TimeSpan.FromMinutes(1)))
                    {
                        try
                        {
                            if (overwrite || !File.Exists(filePath))
                            {
                                using (var newContent = getStreamFunc.Invoke())
                                {
                                    try
                                    {
                                        using (var fileStream = File.Create(filePath))
                                        {
                                            newContent.CopyTo(fileStream);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // something is wrong with that file, best to clean it up.
                                        FileAccessor.DeleteFile(filePath);
                                        throw;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            fileLocker.ReleaseMutex();
                        }
                    }
                }
            }
        }

        private ContentRequestType GetRequestedContent(string value)
        {
            var returnType = ContentRequestType.Pages;
            if (!string.IsNullOrEmpty(value))
            {
                if (Enum.TryParse<ContentRequestType>(value, true, out returnType))
                {
                    return returnType;
                }
            }

            return ContentRequestType.Pages;
        }

        private void DeleteFiles(string directory, string fileNamePattern)
        {
            var documents = Directory.GetFiles(directory, fileNamePattern);
            foreach (var document in documents)
            {
                if (File.Exists(document))
                {
                    File.Delete(document);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031", Justification = "OK here")]
        private bool GetAllowEditMasks(string sessionId)
        {
            try
            {
                using (var userServiceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    var userService = userServiceChannelFactory.CreateChannel();
                    userService.ValidateSession(sessionId, false, AclType.Capture, PermissionType.Modify, LogOnProtocol.AuthenticationProvider, false);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks a local or share file that a request names, as the core checks the file locations a client names: the
        /// session must be valid and the file must lie outside the restricted folders.
        /// </summary>
        /// <param name="sessionId">The session of the request</param>
        /// <param name="filePath">The local or share path of the file</param>
        private void ValidateExternalFile(string sessionId, string filePath)
        {
            using (var userServiceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                var userService = userServiceChannelFactory.CreateChannel();
                userService.ValidateSession(sessionId, false, AclType.None, PermissionType.NoAccess, LogOnProtocol.AuthenticationProvider, false);
            }

            if (!WhitelistValidator.ValidatePathForRestrictedFolder(filePath))
            {
                throw new CannotOpenFileException();
            }
        }

        private bool IsValidLocalPath(string localPath)
        {
            var pattern = @"^[a-zA-Z]:\\[\\\S|*\S]?.*$";
            return Regex.IsMatch(localPath, pattern);
        }

        private bool IsValidSharePath(string sharePath)
        {
            var pattern = @"^(\\)(\\[\w\.\-_]+){2,}(\\?)$";
            return Regex.IsMatch(sharePath, pattern);
        }

        private bool IsValidURL(string url)
        {
            var pattern = @"^(http(s)?:\/\/.)?(www\.)?[-a-zA-Z0-9@:%._\+~#=]{2,256}\.[a-z]{2,6}\b([-a-zA-Z0-9@:%_\+.~#?&//=]*)";
            return Regex.IsMatch(url, pattern);
        }

        /// <summary>
        /// Exception thrown when the requested file type does cannot be proccessed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1032", Justification = "OK here")]
        [Serializable]
        internal class UnsupportedFileException : AtalaException
        {
            public UnsupportedFileException()
            {
            }
        }

        /// <summary>
        /// Exception thrown when the requested file cannot be opened.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1032", Justification = "OK here")]
        [Serializable]
        internal class CannotOpenFileException : AtalaException
        {
            public CannotOpenFileException()
            {
            }
        }

        /// <summary>
        /// Exception thrown when the requested file does not exist.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1032", Justification = "OK here")]
        [Serializable]
        internal class FileDoesNotExistException : AtalaException
        {
            public FileDoesNotExistException()
            {
            }
        }
    }
}
