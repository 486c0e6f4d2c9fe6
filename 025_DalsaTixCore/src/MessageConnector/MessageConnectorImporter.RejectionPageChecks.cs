/*
 * Turns imported message content and settings into document inputs for capture. It applies scan
 * and VRS profile options, checks attachment MIME types, decides whether files from a watched
 * folder are combined, and pulls an embedded ImportSession block out of the request XML.
 * ProcessXMLPages resolves each XML page to one or more attachments. Image pages at processing
 * level 0 are gathered into one combined document, and every other attachment becomes its own
 * document. Failed attachments are marked rejected by appending a pair of reject runtime fields
 * (GetCaptureRejectRuntimeFields), and optionally an exception page (AddExceptionPage) replaces
 * their page list.
 */
namespace DalsaTix.Core.MessageConnector
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Worker.ConnectorService;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.MessageConnector;

    #endregion

    /// <summary>
    /// Class to process XML Request.
    /// </summary>
    public partial class MessageConnectorImporter
    {
        #region MessageConnectorHelper

        #region Import Settings Helper Methods

        /// <summary>
        /// This method will give all the necessary setting related to PDF to Image profile settings
        /// </summary>
        /// <param name="messageImport">Message Import</param>
        /// <param name="documentData">Document Data Input</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private void AddVRSProfileSetting(MessageImportInterior messageImport, DocumentDataInput documentData)
        {
            // Every link from ImportDestinationMappings down to a non-empty profile identity Id
            // must be present, otherwise the document keeps its current post-creation options and
            // no service call is made.
            if (messageImport.ImportDestinationMappings != null && messageImport.ImportDestinationMappings.DocumentPreparationSettings != null && messageImport.ImportDestinationMappings.DocumentPreparationSettings.ScanProfile != null && messageImport.ImportDestinationMappings.DocumentPreparationSettings.ScanProfile.Identity != null && !string.IsNullOrEmpty(messageImport.ImportDestinationMappings.DocumentPreparationSettings.ScanProfile.Identity.Id))
            {
                TraceMessage(string.Format(CultureInfo.InvariantCulture, "Scan/VRS profile Name : {0}", messageImport.ImportDestinationMappings.DocumentPreparationSettings.ScanProfile.Identity.Name), LogCategory.Information);
                // Image MIME types ("image/tiff", "IMAGE/PNG" and so on, matched
                // case-insensitively) always get the profile; any other type gets it only when
                // ApplyVrsProfileToDocuments is set.
                if (documentData.MimeType.StartsWith("image", StringComparison.OrdinalIgnoreCase) || messageImport.ImportDestinationMappings.DocumentPreparationSettings.ApplyVrsProfileToDocuments)
                {
                    // A fresh PostCreationProcessing object is assigned, so any post-creation
                    // options already on the document are discarded rather than merged.
                    documentData.PostCreationOptions = new PostCreationProcessing();
                    documentData.PostCreationOptions.DocumentProcessingType = DocumentProcessingType.Scanning;
                    // The channel factory is disposed at the end of the using block, so the proxy
                    // is only used inside it and the profile is fetched before disposal.
                    using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        IServerService proxy = factory.CreateChannel();
                        ScanVrsProfileIdentity scanVrsProfileIdentity = messageImport.ImportDestinationMappings.DocumentPreparationSettings.ScanProfile.Identity;
                        // The full profile is loaded from the server service under the system
                        // session id, using the identity stored in the import settings.
                        ScanVrsProfile scanVrsProfile = proxy.GetScanVrsProfile(GlobalSettings.SystemSessionId, scanVrsProfileIdentity);
                        documentData.PostCreationOptions.ScanVrsProfile = scanVrsProfile;
                        // The extraction mode is converted between two enum types through its
                        // integer value, so the two enums must keep matching numeric values for
                        // the setting to carry over.
                        documentData.PostCreationOptions.PdfTextExtractionMode = (ExtractionBehaviorType)(int)messageImport.ImportDestinationMappings.DocumentPreparationSettings.TextExtractionModeSelected;
                        documentData.PostCreationOptions.TextWordSeparationChars = messageImport.ImportDestinationMappings.DocumentPreparationSettings.TextWordSeparationChars;
                        documentData.PostCreationOptions.SavePagePdfData = messageImport.ImportDestinationMappings.DocumentPreparationSettings.SavePagePdfData;
                    }
                }
            }
        }

        /// <summary>
        /// Apply Normalize and Split Images setting
        /// </summary>
        /// <param name="messageImport">Message Import</param>
        /// <param name="documentData">Document Data Input</param>
        private void ApplyNormalizeAndSplitImagesSetting(MessageImportInterior messageImport, DocumentDataInput documentData)
        {
            // Tiff splitting on the document follows the source's NormalizeImages flag directly,
            // so true there means SplitTiff is true.
            documentData.SplitTiff = messageImport.ImportSourceSettings.NormalizeImages;
        }
        #endregion

        #region Rejection Helper Methods

        /// <summary>
        /// Add document data input
        /// </summary>
        /// <param name="attachment">rec message attachment type</param>
        /// <param name="messageImport">Message import</param>
        /// <param name="runtimeDocumentFieldCollection">Collection of runtime fields associated with the document</param>
        /// <param name="runtimeDocumentCollection">Document data input collection</param>
        /// <param name="runtimeDocument">Document data input</param>
        private void AddDocumentDataInput(RecMessageAttachmentType attachment, MessageImportInterior messageImport, RuntimeFieldCollection runtimeDocumentFieldCollection, DocumentDataInputCollection runtimeDocumentCollection, DocumentDataInput runtimeDocument)
        {
            // A null document is ignored completely: nothing is added to the collection and no
            // error is raised.
            if (runtimeDocument != null)
            {
                if (runtimeDocumentFieldCollection != null && runtimeDocumentFieldCollection.Count > 0)
                {
                    // The shared document-level runtime fields are appended to the document's own
                    // fields only when there is at least one.
                    runtimeDocument.RuntimeFields.AddRange(runtimeDocumentFieldCollection);
                }

                // The document joins the collection before the error checks, so a document that is
                // rejected below, or that triggers the exception, is still in the collection.
                runtimeDocumentCollection.Add(runtimeDocument);
                // Records the attachment's file name, built by PopulateFileAttachment, as the
                // FileName runtime field.
                RuntimeField analyzePageDocumentField = new RuntimeField { Id = CaptureConfigurationConstants.FileName.Key, Value = PopulateFileAttachment(attachment) };
                runtimeDocument.RuntimeFields.Add(analyzePageDocumentField);

                // Rejection happens when CheckAndSetLastError reports an error for the attachment,
                // or when the document has neither inline Data nor a SourceFileId to read content
                // from.
                if (CheckAndSetLastError(attachment) || (runtimeDocument.Data == null && runtimeDocument.SourceFileId == null))
                {
                    SetDocumentRejected(runtimeDocument);
                    AddExceptionPage(messageImport, runtimeDocument);
                    // Having no content is fatal. The reject fields and exception page are already
                    // on the document, and then a UserException carries the last error text to the
                    // caller.
                    if (runtimeDocument.Data == null && runtimeDocument.SourceFileId == null)
                    {
                        throw new UserException("The document data is null. " + GetLastError());
                    }
                }
            }
        }

        /// <summary>
        /// Determines if a document runtime fields includes rejection field
        /// </summary>        
        /// <param name="document">Document</param>
        /// <returns>True if is rejected</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private bool IsRejected(DocumentDataInput document)
        {
            // Looks up the same field id that GetCaptureRejectRuntimeFields sets to true. A
            // document without that field counts as not rejected.
            RuntimeField rejectRuntimeField = document.RuntimeFields.Find(x => x.Id == "A6E9047F80954F12A9F17896705012C3");
            // The field's Value must hold a boxed boolean; the cast fails on any other type or on
            // null.
            return rejectRuntimeField != null && (bool)rejectRuntimeField.Value;
        }
        /// <summary>
        /// Set a Document as rejected.
        /// </summary>
        /// <param name="runtimeDocument">Runtime Document to be updated.</param>
        private void SetDocumentRejected(DocumentDataInput runtimeDocument)
        {
            // The rejection reason is taken from GetLastError. Each call appends another pair of
            // reject fields and leaves existing ones in place.
            runtimeDocument.RuntimeFields.AddRange(GetCaptureRejectRuntimeFields(GetLastError()));
        }

        /// <summary>
        /// Set a Document as rejected.
        /// </summary>
        /// <param name="runtimeDocument">Runtime Document to be updated.</param>
        /// <param name="errorMessage">Error Message to set in the field.</param>
        private void SetDocumentRejected(DocumentDataInput runtimeDocument, string errorMessage)
        {
            // Same as the overload above, but with a caller-supplied reason instead of the last
            // recorded error.
            runtimeDocument.RuntimeFields.AddRange(GetCaptureRejectRuntimeFields(errorMessage));
        }

        /// <summary>
        /// Gets Capture Reject Runtime Fields
        /// </summary>
        /// <param name="errorMessage">Error Message</param>
        /// <returns>Runtime Fields</returns>
        private RuntimeFieldCollection GetCaptureRejectRuntimeFields(string errorMessage)
        {            
            // Builds a new two-field collection on each call, so the returned fields are not
            // shared between documents.
            RuntimeFieldCollection runtimeDocumentFieldCollection = new RuntimeFieldCollection();
            // The first field is the rejection flag read back by IsRejected. The second carries
            // the reason text, which may be null or empty if the caller passes that.
            RuntimeField isRejectedField = new RuntimeField { Id = "A6E9047F80954F12A9F17896705012C3", Value = true };
            runtimeDocumentFieldCollection.Add(isRejectedField);
            RuntimeField rejectDescriptionField = new RuntimeField { Id = "A852B51DCC6A47E68146B5DA8C56BD6E", Value = errorMessage };
            runtimeDocumentFieldCollection.Add(rejectDescriptionField);
            return runtimeDocumentFieldCollection;
        }

        /// <summary>
        /// Add Exception Page
        /// </summary>
        /// <param name="messageImport">Message Import</param>
        /// <param name="runtimeDocument">Runtime Document</param>
        private void AddExceptionPage(MessageImportInterior messageImport, DocumentDataInput runtimeDocument)
        {
            // Runs only when error-handling settings exist and ask for an exception page on failed
            // preparation; otherwise the document's pages are left untouched.
            if (messageImport.ImportDestinationMappings.ErrorHandlingSettings != null && messageImport.ImportDestinationMappings.ErrorHandlingSettings.ImportExceptionPageOnFailedPreparation)
            {
                PageDataCollection pages = new PageDataCollection();
                PageData page = GetExceptionPage();
                pages.Add(page);
                // The page list is replaced, not appended to, so the rejected document ends up
                // with exactly one page, the exception page.
                runtimeDocument.PageDataList = pages;
            }
        }

        /// <summary>
        /// Set Folder Review as Valid
        /// </summary>
        /// <param name="runtimeFolderFieldCollection">Folder Field Collection</param>
        private void SetFolderReviewValid(RuntimeFieldCollection runtimeFolderFieldCollection)
        {
            // A null folder field collection is skipped. Otherwise a field with a fixed id and the
            // value true is appended, with no check for an existing one.
            if (runtimeFolderFieldCollection != null)
            {
                runtimeFolderFieldCollection.Add(new RuntimeField("D735014F88744E3899D6AB8EAA84634A") { Value = true });
            }
        }
        #endregion

        #region Mimetype and xml Checks

        /// <summary>
        /// Verify if the response contains page attachement
        /// that are on the mime type list
        /// TIF, BMP, JPG, PNG, GIF
        /// </summary>
        /// <param name="response">View message response</param>
        /// <returns>bool - true if all are from the list</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Check also should be done for ImageView")]
        private bool VerifyPageMimeTypes(ViewMessageResponse response)
        {
            TraceMessage("Entering the VerifyPageMimeTypes ...", LogCategory.Information);
            bool valid = true;
            // Checks every selected content item in order and stops at the first attachment whose
            // type is not on the image list.
            for (int index = 0; index < response.SelectedContent.Length; index++)
            {
                // Email bodies are skipped, so a message body never makes the whole response fail
                // the check.
                if (!IsEmailBody(response.SelectedContent[index]))
                {
                    string mimeType = GetMimeType(response.SelectedContent[index].BinaryFileName);
                    // MIME types are matched exactly, case-sensitively, against TIFF, PNG, BMP,
                    // GIF and JPEG variants derived from the file name.
                    if (mimeType == "image/tiff" || mimeType == "image/x-tiff" || mimeType == "image/png" || mimeType == "image/bmp" || mimeType == "image/x-windows-bmp" || mimeType == "image/gif" || mimeType == "image/jpeg" || mimeType == "image/pjpeg")
                    {
                        valid = true;
                        TraceMessage(string.Format(CultureInfo.InvariantCulture, "{0} is a valid mime type ...", mimeType), LogCategory.Information);
                    }
                    else
                    {
                        TraceMessage("Not a valid mime type ...", LogCategory.Information);
                        // One unsupported attachment makes the whole response invalid, so the
                        // ImageView items are not checked after that.
                        return false;
                    }
                }
            }

            // ImageView is optional. When present, each item's attachment is checked with the same
            // list plus "text/plain".
            if (response.ImageView != null)
            {
                for (int index = 0; index < response.ImageView.Length; index++)
                {
                    string mimeType = GetMimeType(response.ImageView[index].Attachment.BinaryFileName);
                    if (mimeType == "text/plain" || mimeType == "image/tiff" || mimeType == "image/x-tiff" || mimeType == "image/png" || mimeType == "image/bmp" || mimeType == "image/x-windows-bmp" || mimeType == "image/gif" || mimeType == "image/jpeg" || mimeType == "image/pjpeg")
                    {
                        valid = true;
                        TraceMessage(string.Format(CultureInfo.InvariantCulture, "{0} is a valid mime type ...", mimeType), LogCategory.Information);
                    }
                    else
                    {
                        TraceMessage("Not a valid mime type ...", LogCategory.Information);
                        return false;
                    }
                }
            }

            // Reaching this point means no item was rejected, including when both collections are
            // empty.
            return valid;
        }

        /// <summary>
        /// Checks if multiple attachments should be combined into a single document.
        /// </summary>
        /// <param name="response">View message response</param>
        /// <param name="messageImport">Message Import</param>
        /// <param name="rootXml">Xml root node</param>
        /// <returns>Check If Should Combine Pages</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private bool CheckIfShouldCombinePages(ViewMessageResponse response, MessageImportInterior messageImport, XmlElement rootXml)
        {
            TraceMessage("Entering CheckIfShouldCombinePages ...", LogCategory.Information);
            // Combining applies only to file-based sources. Any other source setting returns false
            // at the end.
            if (messageImport.ImportSourceSettings is FileSourceSettings)
            {
                FileSourceSettings fileSourceSettings = (FileSourceSettings)messageImport.ImportSourceSettings;
                // With subfolders not treated as separate documents, pages are never combined.
                if (!fileSourceSettings.SubfolderAsSeparateDocument)
                {
                    return false;
                }
                else
                {
                    string filepath = string.Empty;

                    // The path from PopulateFilepath is used only when it is not null; otherwise
                    // it stays empty.
                    if (PopulateFilepath(response) != null)
                    {
                        filepath = PopulateFilepath(response).ToString();
                    }

                    string filepathWithoutFilename = filepath;
                    if (!string.IsNullOrEmpty(filepathWithoutFilename))
                    {
                        // Walks back from the end past trailing backslashes and cuts them off,
                        // keeping the file name. For example "C:\In\Sub\" becomes "C:\In\Sub". A
                        // string made only of backslashes keeps its first character.
                        int lastChar = filepathWithoutFilename.Length - 1;

                        for (; lastChar > 0; lastChar--)
                        {
                            if (filepathWithoutFilename[lastChar] != '\\')
                            {
                                break;
                            }
                        }

                        filepathWithoutFilename = filepathWithoutFilename.Substring(
                            0,
                            lastChar + 1);
                    }

                    string watchedFolder = string.Empty;

                    // The watched folder is trimmed the same way ("C:\In\" becomes "C:\In"), so a
                    // trailing backslash on either side does not affect the equality test below.
                    if (!string.IsNullOrEmpty(fileSourceSettings.WatchedFolder))
                    {
                        watchedFolder = fileSourceSettings.WatchedFolder;
                        int lastChar = watchedFolder.Length - 1;

                        for (; lastChar > 0; lastChar--)
                        {
                            if (watchedFolder[lastChar] != '\\')
                            {
                                break;
                            }
                        }

                        watchedFolder = watchedFolder.Substring(
                            0,
                            lastChar + 1);
                    }

                    // This trigger mode is checked before any folder comparison, so it wins even
                    // when the path equals the watched folder.
                    if (fileSourceSettings.TriggerFileMode == 2)
                    {
                        // Always combine page when trigger single file.
                        return true;
                    }

                    // A trimmed path equal to the trimmed watched folder means the file sits at
                    // the watched folder itself, so no combining.
                    if (watchedFolder == filepathWithoutFilename)
                    {
                        // If the Watched Folder its the same, does not combine pages
                        return false;
                    }

                    // The comparison uses the untrimmed path length against the trimmed folder.
                    // With watched folder "C:\In\" and path "C:\In\Sub\a.tif" the lengths are 15
                    // against 5, so the pages are combined.
                    if (filepath.Length > watchedFolder.Length
                        && !string.IsNullOrEmpty(fileSourceSettings.WatchedFolder))
                    {
                        // In case the filepath is from inside a subfolder, we combine the pages.
                        return true;
                    }
                }
            }

            // Reached for non-file sources, or when the path is not longer than the watched
            // folder, or when no watched folder is configured.
            return false;
        }

        /// <summary>
        /// Check if uses Capture XML for overriding properties
        /// </summary>
        /// <param name="rootXml">Xml input</param>
        /// <returns>Capture Xml Data</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called")]
        private XmlData CheckIfUsingCaptureXml(XmlElement rootXml)
        {
            TraceMessage("Entering CheckIfUsingCaptureXml ...", LogCategory.Information);
            XmlData importSessionData = null;

            try
            {
                // Works on the serialized text of the root element, not the DOM, so the
                // ImportSession block is found wherever it is nested.
                string xmlString = rootXml.OuterXml;
                // Case-insensitive search for the first opening tag. With no ImportSession element
                // the method returns null and no validation takes place.
                int startOffset = xmlString.IndexOf("<ImportSession", StringComparison.OrdinalIgnoreCase);

                if (startOffset == -1)
                {
                    return importSessionData;
                }

                int endOffset = xmlString.IndexOf("</ImportSession>", StringComparison.OrdinalIgnoreCase);

                // A missing closing tag, or one that appears before the opening tag, also yields
                // null.
                if (endOffset == -1 || endOffset < startOffset)
                {
                    return importSessionData;
                }

                // Moves the end past the closing tag so the substring includes it. For
                // "<R><ImportSession/>…" text where the open tag starts at 3 and the close tag at
                // 40, the extracted length is 40 + 16 − 3 = 53 characters.
                endOffset += "</ImportSession>".Length;

                // The extracted fragment is parsed into its own XmlData, with the first closing
                // tag ending the block.
                importSessionData = new XmlData(xmlString.Substring(startOffset, endOffset - startOffset));

                XPathNavigator xmlNavigator = importSessionData.XmlDocument.CreateNavigator();
                importSessionData.XmlNode = xmlNavigator;
                // Schema validation runs after the navigator is set, so a validation failure
                // happens on an already-built XmlData object.
                new XmlValidation().SchemaValidation(importSessionData.XmlDocument, "MessageImportSessionSchema.xsd");
            }
            catch (UserException ex)
            {
                // A UserException with this specific error code is not treated as fatal: whatever
                // XmlData was built so far is returned, which is null if parsing itself failed.
                if ((int)ex.ErrorCode == -2147199727)
                {
                    return importSessionData;
                }
                else
                {
                    // Any other UserException propagates unchanged, and exceptions of other types
                    // are not caught here at all.
                    throw;
                }
            }

            return importSessionData;
        }
        #endregion
        #endregion

        #region XmlHelper

        #region PagesXMLHelper
        /// <summary>
        /// Process Pages, any invalid page file should reject the document and add an exception page.
        /// </summary>
        /// <param name="service">Service Channel to use GetBase64StreamChunk operation to retrieve a file.</param>
        /// <param name="pages">Pages</param>
        /// <param name="attachments">Attachments</param>
        /// <param name="xmlPageTagProcessingLevel">Xml Page Tag Processing Level</param>
        /// <param name="messageImport">Message Import</param>
        /// <param name="documentTypeIdentity">Document Type Identity</param>
        /// <param name="runtimeDocumentFields">Runtime Document Fields</param>
        /// <param name="processedFiles">Number of processed files</param>
        /// <returns>Document Data Input Collection</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private DocumentDataInputCollection ProcessXMLPages(tsl1Service service, Page[] pages, List<RecMessageAttachmentType> attachments, short xmlPageTagProcessingLevel, MessageImportInterior messageImport, DocumentTypeIdentity documentTypeIdentity, RuntimeFieldCollection runtimeDocumentFields, StringCollection processedFiles)
        {
            // Collects one document per non-image or higher-level attachment, plus, at the end, at
            // most one combined document for level-0 image pages.
            DocumentDataInputCollection documentDataInputCollection = new DocumentDataInputCollection();
            // Image page data from all pages is gathered here across the whole loop and only
            // turned into a document after every page has been handled.
            PageDataCollection pageDataCollection = new PageDataCollection();

            UserException userException;
            foreach (Page page in pages)
            {
                // Pages without an ImportFileName are skipped and add nothing to processedFiles.
                if (!string.IsNullOrEmpty(page.ImportFileName))
                {
                    // ImportFileName from  remote machine might not be same as local machine.
                    // Always use with the file name only.
                    var importFileNameWithoutPath = string.Empty;
                    try
                    {
                        // Only the file name part is kept and trimmed. If the path has invalid
                        // characters, the exception is swallowed and the name stays empty.
                        importFileNameWithoutPath = Path.GetFileName(page.ImportFileName).Trim();
                    }
                    catch (ArgumentException) {
                    
                    }
                    List<RecMessageAttachmentType> referencedAttachments = new List<RecMessageAttachmentType>();
                    // Resolution order: exact trimmed name, then the same name with a PDF
                    // extension, then the concatenated-PDF attachment, then one already marked as
                    // added, and finally any files extracted from the named file.
                    RecMessageAttachmentType referencedAttachment = attachments.Find(
                        x => x.BinaryFileName.Trim() == importFileNameWithoutPath);
                    if (referencedAttachment == null)
                    {
                        // For example "scan.tif" becomes "scan.PDF". The comparison with == is
                        // case-sensitive, so only an attachment named with an upper-case "PDF"
                        // extension matches.
                        string importFileNameWithoutPathNormalized = Path.ChangeExtension(importFileNameWithoutPath, "PDF");
                        referencedAttachment = attachments.Find(
                            x => x.BinaryFileName.Trim() == importFileNameWithoutPathNormalized);
                                
                        if (referencedAttachment == null)
                        {
                            // This fallback and the next ignore the page's file name, so any
                            // unmatched page resolves to the concatenated PDF attachment if the
                            // message has one.
                            referencedAttachment = attachments.Find(
                            x => x.Application == this.concatenatedPDFForImport);

                            if (referencedAttachment == null)
                            {
                                referencedAttachment = attachments.Find(
                                x => x.Application == this.concatenatedPDFAddedToImport);
                            }
                        }
                    }

                    // Extracted attachments are searched only when no direct match was found, and
                    // all of them are taken, so one page can expand into several documents.
                    if (referencedAttachment == null)
                    {
                        List<RecMessageAttachmentType> extractedAttachments = attachments.FindAll(
                            x => x.ExtractedFromFile == importFileNameWithoutPath);

                        if (extractedAttachments != null && extractedAttachments.Count > 0)
                        {
                            referencedAttachments.AddRange(extractedAttachments);
                        }
                    }

                    if (referencedAttachment != null)
                    {
                        referencedAttachments.Add(referencedAttachment);
                    }

                    // An unresolvable page aborts the whole method. The warning is logged, the
                    // exception goes through ExceptionHandler, and it is then thrown, so no
                    // partial collection is returned.
                    if (referencedAttachments.Count == 0)
                    {
                        StringBuilder exceptionMessageBuilder = new StringBuilder("Cannot find referenced file: " + page.ImportFileName);
                        Logger.LogMessage(exceptionMessageBuilder.ToString(), LogCategory.Warning);
                        userException = ExceptionHandler.CreateUserException(exceptionMessageBuilder.ToString());
                        ExceptionHandler.ProcessException(true, userException);
                        throw userException;
                    }

                    // Each resolved attachment is handled on its own, whether it came from a
                    // direct match or from extraction.
                    foreach (RecMessageAttachmentType referencedAttachemnt in referencedAttachments)
                    {
                        string mimeType = GetMimeType(referencedAttachemnt.BinaryFileName);

                        // An attachment already marked as added is skipped. The first page that
                        // reaches the concatenated PDF renames it below, so later pages resolving
                        // to it via the last fallback produce no duplicate document.
                        if (this.concatenatedPDFAddedToImport == referencedAttachemnt.Application)
                        {
                            continue;
                        }

                        // file is added to the list of processed files
                        processedFiles.Add(referencedAttachemnt.BinaryFileName);

                        // AB#5185 Rename MessageConnector file category
                        if (referencedAttachemnt.Application == this.concatenatedPDFForImport)
                        {
                            // Renaming the category here is what makes the skip above apply to
                            // every later page that resolves to the same concatenated PDF.
                            referencedAttachemnt.Application = this.concatenatedPDFAddedToImport;
                        }

                        // At processing level 0, image attachments become pages of the combined
                        // document. Everything else, including images at other levels, becomes a
                        // separate document.
                        if (xmlPageTagProcessingLevel == 0
                            && mimeType.StartsWith("image", StringComparison.OrdinalIgnoreCase))
                        {
                            // Pages whose file name could not be extracted contribute no page
                            // data, though their file name was still added to processedFiles.
                            if (!string.IsNullOrEmpty(importFileNameWithoutPath))
                            {
                                PageData pageData = new PageData();
                                pageData.MimeType = mimeType;

                                // Retrieves the binary content.
                                if (referencedAttachemnt.BinaryReference != null)
                                {
                                    // If binaryreference exists, the message is stored in chunks on a DB.
                                    pageData.Data = ProcessBinaryReference(service, messageImport.MessageConnectorPassword, mimeType, referencedAttachemnt.BinaryReference);
                                }
                                else
                                {
                                    // If BinaryReference is empty, then BinaryContent contains its value.
                                    pageData.Data = referencedAttachemnt.BinaryContent;
                                }

                                // Page order in the combined document follows page order in the
                                // XML, then attachment order within each page.
                                pageDataCollection.Add(pageData);
                            }
                        }
                        else
                        {
                            // A new field collection per document keeps runtime fields from being
                            // shared between documents in the output.
                            DocumentDataInput documentDataInput = new DocumentDataInput();
                            RuntimeFieldCollection runtimeFieldCollection = new RuntimeFieldCollection();
                            runtimeFieldCollection.Clear();
                            documentDataInput.MimeType = mimeType;

                            // AB#5938 Change MessageConnector to achieve performance with large messages
                            if (referencedAttachemnt.BinaryReference != null)
                            {
                                // For content stored by reference, the blob storage type decides
                                // the path. Non-SqlStream storage copies the content chunk by
                                // chunk, while SqlStream storage streams it; both produce a
                                // SourceFileId instead of inline Data.
                                if (GlobalSettings.GetBlobStorageType != BlobStorageType.SqlStream)
                                {
                                    // We processed the file using Chunks, Message connector will create a file in the blob storage based on the chunks downloaded from the SQL blob.
                                    documentDataInput.SourceFileId = ProcessBinaryReferenceUsingChunks(service, messageImport.MessageConnectorPassword, mimeType, referencedAttachemnt.BinaryReference);
                                }
                                else
                                {
                                    //  We need to process the file using stream from the SQL Blob to the Blob container (Azure) as a file without downloading the entire file into memory on the Message connector.
                                    //  Galtarix Eval will download the file using a SqlStream until the file is completely created in the blob container and returns with the file id as the argument. 
                                    documentDataInput.SourceFileId = ProcessBinaryReferenceUsingStream(service, messageImport.MessageConnectorPassword, mimeType, referencedAttachemnt.BinaryReference);
                                }
                            }
                            else
                            {
                                // If BinaryReference is empty, then BinaryContent contains its value.
                                documentDataInput.Data = referencedAttachemnt.BinaryContent;
                            }

                            // Every separate document gets the same document type and a copy of
                            // the shared runtime fields passed in by the caller.
                            documentDataInput.DocumentTypeIdentity = documentTypeIdentity;

                            runtimeFieldCollection.AddRange(runtimeDocumentFields);
                            documentDataInput.RuntimeFields = runtimeFieldCollection;
                            // The FileName field holds the page's referenced name, not the
                            // attachment's own name, so extracted attachments carry the name of
                            // the file they came from.
                            RuntimeField analyzePageDocumentField = new RuntimeField { Id = CaptureConfigurationConstants.FileName.Key, Value = importFileNameWithoutPath };
                            documentDataInput.RuntimeFields.Add(analyzePageDocumentField);

                            // Update the collection of documents to process.
                            documentDataInputCollection.Add(documentDataInput);

                            // If any error happened with the document, Reject and add an exception page.
                            if (CheckAndSetLastError(referencedAttachemnt))
                            {
                                // The document stays in the collection but is marked rejected with
                                // the last error text and, if configured, its pages are replaced
                                // by one exception page.
                                SetDocumentRejected(documentDataInput);
                                AddExceptionPage(messageImport, documentDataInput);
                            }
                        }
                    }
                }
            }

            // The combined image document is created only if at least one level-0 image page was
            // collected.
            if (pageDataCollection.Count > 0)
            {
                DocumentDataInput documentDataInput = new DocumentDataInput();
                RuntimeFieldCollection runtimeFieldCollection = new RuntimeFieldCollection();
                runtimeFieldCollection.Clear();
                // The combined document has no MimeType of its own (it is set to empty below) and
                // carries its content only through PageDataList.
                documentDataInput.PageDataList = pageDataCollection;
                documentDataInput.DocumentTypeIdentity = documentTypeIdentity;

                runtimeFieldCollection.AddRange(runtimeDocumentFields);
                documentDataInput.RuntimeFields = runtimeFieldCollection;
                documentDataInput.MimeType = string.Empty;
                // The FileName field joins every entry in processedFiles with ";", for example
                // "a.tif;b.tif". Entries the caller had already put into the list and non-image
                // files handled in this call are joined in too.
                RuntimeField analyzePageDocumentField = new RuntimeField { Id = CaptureConfigurationConstants.FileName.Key, Value = string.Join(";", processedFiles.ToArray()) };
                documentDataInput.RuntimeFields.Add(analyzePageDocumentField);

                // Update the collection of documents to process.
                documentDataInputCollection.Add(documentDataInput);
            }

            // The combined document, when present, is always last, after all separately created
            // documents.
            return documentDataInputCollection;
        }

        #endregion
        #endregion
    }
}
