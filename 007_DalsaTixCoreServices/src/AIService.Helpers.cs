/*
 * Private helpers of the AI service that prepare inputs for prompt execution and push capture
 * documents into a retrieval index. Several of them fetch related data: matching variables, form
 * data models, a session from the user service and proxy info from the server service, each
 * opening and disposing its own channel factory. GetDocumentOrNarration turns a capture document
 * or a supplied base64 string into either narration text or an image data URI, and reports failure
 * either as an exception or, for form actions, as a failed GenerativeAIOutput. Indexing starts in
 * AddUpdateDocumentOrFolderDocuments: GetDocumentsStream gathers one document or a folder's
 * documents, and each one is validated, analysed, chunked, embedded and written chunk by chunk to
 * the index. Page counts accumulate through a ref parameter and the summed token usage is
 * returned.
 */
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Integration.RagAI;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Security;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.Web;
using System.Linq;
using System.ServiceModel.Activation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using DalsaTix.Core.Model.Attachments;
using System.Globalization;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Implement methods of the IAI Service
    /// </summary>
    public partial class AIService : DefaultServiceBehavior, IAIService
    {
        #region Private Methods
        /// <summary>
        /// Gets the variables of the total collection that match the given identities, with their values cleared
        /// </summary>
        /// <param name="totalVariableCollection"></param>
        /// <param name="inputOrOutputVariableCollection"></param>
        /// <returns></returns>
        private VariableCollection GetVariableCollection(VariableCollection totalVariableCollection, VariableIdentityCollection inputOrOutputVariableCollection)
        {
            // The result keeps the order of the identity collection, and an identity listed twice
            // adds the same found variable twice.
            VariableCollection variableCollection = new VariableCollection();
            foreach (VariableIdentity variable in inputOrOutputVariableCollection)
            {
                // Matching is by identity id only. Every identity is expected to exist in the
                // total collection, because the result is used on the next line without a null
                // check.
                Variable variableFound = totalVariableCollection.Find(item => item.Identity.Id == variable.Id);
                variableFound.Value = null;
                variableCollection.Add(variableFound);
            }
            return variableCollection;
        }

        /// <summary>
        /// Handle Errors
        /// </summary>
        /// <param name="msg">error message</param>
        /// <param name="ex">exception object</param>
        /// <exception cref="UserException">throws UserException</exception>
        private void LogAndThrowError(string msg, Exception ex)
        {
            // Logs first so the original message and exception are recorded before the fault is
            // built. The method never returns normally.
            Logger.LogErrorMessage(msg, ex);
            // The processed user exception is thrown from here, so callers can treat a call to
            // this method as the end of their control flow.
            throw ExceptionHandler.LogUserExceptionAndProcessAsFault(ex);
        }

        /// <summary>
        /// Validate the sessionID and return the administrative session object based on the sessionID
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        private Session ValidateSession(string sessionId)
        {
            Session adminSession;
            // The factory lives only for this one call and is disposed right after. The returned
            // session is whatever the user service reports for the given id.
            using (CoreServiceChannelFactory<IUserService> channelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                adminSession = channelFactory.CreateChannel().ValidateSession(sessionId);
            }
            return adminSession;
        }
        /// <summary>
        /// Get the maximum node id from the process nodes and increase it by 1 so that that node can be used for the end node
        /// </summary>
        /// <param name="process"></param>
        /// <returns></returns>
        private int GetMaxNodeIdFromProcessNodes(Process process)
        {
            // Ids are stored as short, matching the node identity type. The later addition of 1 is
            // done as int.
            List<short> nodeIds = new List<short>();
            foreach (Node node in process.Nodes)
            {
                nodeIds.Add(node.Identity.Id);
            }
            // Example: node ids 1, 2 and 5 give 6. A process with no nodes makes Max throw
            // InvalidOperationException.
            return (nodeIds.Max() + 1);
        }
        /// <summary>
        /// Updates the id of the end node of the process with the maximum node id 
        /// </summary>
        /// <param name="process"></param>
        /// <param name="maxNodeId"></param>
        private void UpdateEndNodeIdWithMaxNodeId(Process process, int maxNodeId)
        {
            // Each End node gets the new id. Destinations elsewhere in the process that point to
            // an End node still carrying the placeholder id -1 are then redirected to it.
            foreach(Node node in process.Nodes)
            {
                if (node.NodeType == NodeType.End)
                {
                    // The cast back to short is needed because node identity ids are short.
                    node.Identity.Id = (short)maxNodeId;
                    // All nodes are rescanned for every End node found. Once the first End node
                    // has claimed the -1 placeholders, a later End node receives the same id but
                    // rewrites no destinations.
                    foreach (Node tempNode in process.Nodes)
                    {
                        foreach(NodeSummary destination in tempNode.Destinations)
                        {
                            if (destination.Identity.NodeType == NodeType.End && destination.Identity.Id == -1)
                            {
                                destination.Identity.Id = node.Identity.Id;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets the Local Form Data Models from the Form
        /// </summary>
        /// <param name="inputs">the FormIdentity reference is passed in the input</param>
        /// <returns>List of Data Models</returns>
        private DataModelCollection GetFormLocalDataModels(GenerativeAIPromptInputs inputs)
        {
            DataModelCollection formDataModels = new DataModelCollection();
            // With no form identity or a blank id, the empty collection is returned and no form
            // service call is made.
            if (inputs.FormIdentity != null && !string.IsNullOrWhiteSpace(inputs.FormIdentity.Id))
            {
                // The form is looked up as a runtime form on the named default site. The site name
                // is a fixed literal here.
                RuntimeFormIdentity runtimeFormIdentity = new RuntimeFormIdentity();
                runtimeFormIdentity.FormIdentity = inputs.FormIdentity;
                runtimeFormIdentity.SiteIdentity = new SiteIdentity();
                runtimeFormIdentity.SiteIdentity.Name = "TaldeRoWorkspace";
                runtimeFormIdentity.IsDefaultSite = true;

                FormService fs = new FormService();
                // The form data from the cache supplies up to three data model lists, which are
                // appended below.
                FormCacheData formCacheData = fs.GetFormCacheData(runtimeFormIdentity);

                // Models are appended in a fixed order: main form, then mobile, then tablet.
                // Nothing is deduplicated, so a model in several layouts appears more than once.
                if (formCacheData.FormData.FormDataModels != null && formCacheData.FormData.FormDataModels.Count > 0)
                {
                    formDataModels.AddRange(formCacheData.FormData.FormDataModels);
                }
                if (formCacheData.FormData.MobileForm != null && formCacheData.FormData.MobileForm.FormDataModels != null && formCacheData.FormData.MobileForm.FormDataModels.Count > 0)
                {
                    formDataModels.AddRange(formCacheData.FormData.MobileForm.FormDataModels);
                }
                if (formCacheData.FormData.TabletForm != null && formCacheData.FormData.TabletForm.FormDataModels != null && formCacheData.FormData.TabletForm.FormDataModels.Count > 0)
                {
                    formDataModels.AddRange(formCacheData.FormData.TabletForm.FormDataModels);
                }
            }
            return formDataModels;
        }

        /// <summary>
        /// Get the document or the narration based on the document Id, source format type and image data and the file type
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="sourceFormat"></param>
        /// <param name="isFormAction"></param>
        /// <param name="base64String"></param>
        /// <param name="documentFileType"></param>
        /// <returns></returns>
        private (string documentImageData, string narrativeText, GenerativeAIOutput promptInvocationResponse) GetDocumentOrNarration(string documentId, AISourceFormatType sourceFormat, bool isFormAction, string base64String, DocumentFileType documentFileType)
        {
            // The defaults are what the caller gets when neither a document id nor base64 data is
            // given: null image, empty narration and no response object.
            string documentImageData = null;
            string narrativeText = string.Empty;
            GenerativeAIOutput promptInvocationResponse = null;

            if (!string.IsNullOrEmpty(documentId))
            {
                try
                {
                    CaptureDocumentProcessor processor = new CaptureDocumentProcessor();

                    // Only the Text source format yields narration. Every other format is treated
                    // as an image request.
                    if (sourceFormat == AISourceFormatType.Text)
                    {
                        Logger.LogMessage("GetDocumentOrNarration :: Get narration from document Id = {0}", documentId);
                        narrativeText = processor.GetNarrativeText(documentId);                        
                    }
                    else
                    {
                        // Base64 data supplied by the caller takes precedence over fetching the
                        // stored file, so no capture lookup happens in that case.
                        if (!string.IsNullOrEmpty(base64String))
                        {
                            // The data URI has the form "data:image/<type>;base64,<data>", where
                            // the type is the enum name of the document file type.
                            documentImageData = string.Format(CultureInfo.InvariantCulture, "data:image/{0};base64,{1}", GetImageTypeBasedOnDocumentFileType(documentFileType), base64String);
                        }
                        else 
                        {
                            // Fetches the raw stored file for the requested file type as bytes,
                            // which are then base64-encoded and wrapped into the same data URI
                            // form.
                            byte[] fileAsBytes = (byte[])CaptureVariableProcessor.GetCaptureDocumentFileData(documentId, (short) documentFileType, true);
                            documentImageData = Convert.ToBase64String(fileAsBytes);
                            // The short cast here and the enum passed on the other branches both
                            // resolve to the same enum name in
                            // GetImageTypeBasedOnDocumentFileType.
                            documentImageData = string.Format(CultureInfo.InvariantCulture, "data:image/{0};base64,{1}", GetImageTypeBasedOnDocumentFileType((short)documentFileType), documentImageData);
                        }
                    }
                }
                catch (Exception e)
                {
                    // For non-form callers, the failure becomes a user exception carrying the
                    // innermost exception.
                    if (!isFormAction)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DocumentImageOrNarrationGeneration, e.GetBaseException());
                    }

                    // for form actions, hide the exception and provide custom error message
                    promptInvocationResponse = new GenerativeAIOutput();
                    promptInvocationResponse.ExecutionFailed = true;
                    promptInvocationResponse.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.DocumentImageOrNarrationGenerationFailed);                    
                }

            }
            else if (!string.IsNullOrEmpty(base64String))
            {
                // Without a document id, caller-supplied base64 data is still wrapped as an image.
                documentImageData = string.Format(CultureInfo.InvariantCulture, "data:image/{0};base64,{1}", GetImageTypeBasedOnDocumentFileType(documentFileType), base64String);
            }

            // returning tuple of (documentImageData, narrativeText, promptInvocationResponse) 
            return (documentImageData, narrativeText, promptInvocationResponse);
        }

        /// <summary>
        /// Accepts either a boxed short or any other object. A short is converted to the matching
        /// DocumentFileType name, and anything else, including a boxed DocumentFileType, uses its
        /// own ToString.
        /// </summary>
        private string GetImageTypeBasedOnDocumentFileType(object documentFileType)
        {
            if(documentFileType is short)
            {
                return ((DocumentFileType)(short)documentFileType).ToString();
            }
            return documentFileType.ToString();
        }
        /// <summary>
        /// Retrieving document as base64 Array
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class",
        Justification = "No need to avoid excessive class coupling")]
        private List<RagSourceDocumentData> GetDocumentsStream(string sessionId, AddUpdateDocsRagActivitySettings settings)
        {
            CaptureObject captureObject = new CaptureObject();
            List<RagSourceDocumentData> docs = new List<RagSourceDocumentData>();
            // A document id selects the single-document branch; otherwise the whole folder named
            // in the settings is read.
            if (!string.IsNullOrEmpty(settings.DocumentId))
            {
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService captureDocumentService = factory.CreateChannel();


                    RagSourceDocumentData document = new RagSourceDocumentData();
                    DocumentFileOptions options = new DocumentFileOptions();
                    
                    // Document metadata is fetched first so that its MIME type can be checked
                    // before the file content is downloaded.
                    Document doc = captureDocumentService.GetDocument(sessionId, new ReportingData(), new CaptureObject() {  DocumentId = settings.DocumentId }, false);
                    // The MIME type is mapped to a default extension without the dot, for example
                    // ".pdf" becomes "pdf", and is compared case-insensitively with the requested
                    // type.
                    string documentFileType = CaptureDocumentProcessor.GetDefaultExtension(doc.MimeType).Replace(".", string.Empty);
                    
                    if (documentFileType.ToUpperInvariant() != settings.MimeType.ToUpperInvariant())
                    {
                        // A mismatch is accepted when the requested type is Unknown, when the
                        // extension is JPG and JPEG was requested, or when it is HTM and HTML was
                        // requested. Example: "jpg" against "jpeg" passes, while "png" against
                        // "pdf" throws AIRAGUnSupported.
                        if (settings.MimeType != DocumentFileType.Unknown.ToString())
                        {
                            if (documentFileType.ToUpperInvariant() != "JPG" && documentFileType.ToUpperInvariant() != "HTM" ||
                                 (documentFileType.ToUpperInvariant() == "JPG" && settings.MimeType.ToUpperInvariant() != "JPEG") ||
                                 (documentFileType.ToUpperInvariant() == "HTM" && settings.MimeType.ToUpperInvariant() != "HTML"))
                                throw ExceptionHandler.CreateUserException(ErrorCode.AIRAGUnSupported, null);
                        }
                    }

                    document.DocumentMimeType = settings.MimeType;

                    // With an Unknown request, the actual extension becomes the document's MIME
                    // type so later steps such as the DOCX page rule see the real type.
                    if (settings.MimeType == DocumentFileType.Unknown.ToString())
                    {
                        document.DocumentMimeType = documentFileType;
                    }

                    // The content is read with default file options. Only the id comes from the
                    // settings.
                    document.DocumentStream = captureDocumentService.GetDocumentFile(sessionId, new ReportingData(), settings.DocumentId, options);
                    document.DocumentName = doc.FileName;
                    document.DocumentId = settings.DocumentId;
                    if (doc.DocumentType != null && !string.IsNullOrWhiteSpace(doc.DocumentType.Identity.Id))
                    {
                        document.DocumentTypeId = doc.DocumentType.Identity.Id;
                    }
                    docs.Add(document);
                }
            }
            else
            {
                captureObject.FolderId = settings.FolderId;
                Folder folder = new Folder();
                using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService captureDocumentService = factory.CreateChannel();
                    // The folder is fetched once with its own short-lived factory. Each document
                    // below then opens a fresh factory.
                    folder = captureDocumentService.GetFolder(sessionId, new ReportingData(), new CaptureObject() { FolderId = settings.FolderId });
                }
                foreach (Document doc in folder.Documents)
                {
                    using (CoreServiceChannelFactory<ICaptureDocumentService> factory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                    {
                        ICaptureDocumentService captureDocumentService = factory.CreateChannel();

                        string documentMimeType = string.Empty;
                        // An empty type is passed to GetDocumentFileData when the request is
                        // Unknown; otherwise the requested type is passed through.
                        if (settings.MimeType != DocumentFileType.Unknown.ToString())
                        {
                            documentMimeType = settings.MimeType;
                        }

                        //Adding condition to not throw exception in case the document don't have a mimetype:
                        if (!string.IsNullOrEmpty(doc.MimeType))
                        {
                            string documentFileType = CaptureDocumentProcessor.GetDefaultExtension(doc.MimeType).Replace(".", string.Empty);

                            if (documentFileType.ToUpperInvariant() != settings.MimeType.ToUpperInvariant())
                            {
                                if (settings.MimeType != DocumentFileType.Unknown.ToString())
                                {
                                    if (documentFileType.ToUpperInvariant() != "JPG" && documentFileType.ToUpperInvariant() != "HTM" ||
                                         (documentFileType.ToUpperInvariant() == "JPG" && settings.MimeType.ToUpperInvariant() != "JPEG") ||
                                         (documentFileType.ToUpperInvariant() == "HTM" && settings.MimeType.ToUpperInvariant() != "HTML"))
                                        throw ExceptionHandler.CreateUserException(ErrorCode.AIRAGUnSupported, null);
                                }
                            }
                        }

                        RagSourceDocumentData document = new RagSourceDocumentData();
                        DocumentSourceFile docSourceFile = captureDocumentService.GetDocumentFileData(sessionId, new ReportingData(), doc.Id, documentMimeType);
                        document.DocumentStream = docSourceFile.SourceFile;
                        document.DocumentName = doc.FileName;
                        document.DocumentId = doc.Id;
                        document.DocumentMimeType = settings.MimeType;

                        // The second check uses the MIME type of the file actually returned. A
                        // conversion to another format is therefore caught even when the stored
                        // document passed the first check.
                        string documentMimeTypeCheck = CaptureDocumentProcessor.GetDefaultExtension(docSourceFile.MimeType).Replace(".", string.Empty);

                        if (documentMimeTypeCheck.ToUpperInvariant() != settings.MimeType.ToUpperInvariant())
                        {
                            if (settings.MimeType != DocumentFileType.Unknown.ToString())
                            {
                                if (documentMimeTypeCheck.ToUpperInvariant() != "JPG" && documentMimeTypeCheck.ToUpperInvariant() != "HTM" ||
                                     (documentMimeTypeCheck.ToUpperInvariant() == "JPG" && settings.MimeType.ToUpperInvariant() != "JPEG") ||
                                     (documentMimeTypeCheck.ToUpperInvariant() == "HTM" && settings.MimeType.ToUpperInvariant() != "HTML"))
                                    throw ExceptionHandler.CreateUserException(ErrorCode.AIRAGUnSupported, null);
                            }
                        }

                        // As in the single-document branch, an Unknown request takes the returned
                        // file's extension as the MIME type.
                        if (settings.MimeType == DocumentFileType.Unknown.ToString())
                        {
                            document.DocumentMimeType = documentMimeTypeCheck;
                        }

                        if (doc.DocumentType != null && !string.IsNullOrWhiteSpace(doc.DocumentType.Identity.Id))
                        {
                            document.DocumentTypeId = doc.DocumentType.Identity.Id;
                        }
                        // Any document that fails a type check throws before it is added, which
                        // aborts the whole folder, including documents already gathered.
                        docs.Add(document);
                    }
                }
            }
            return docs;
        }
        /// <summary>
        /// update indexes that are not processed
        /// </summary>
        /// <param name="aiRagIntegrationSettings"></param>
        /// <param name="newIndexes"></param>
        /// <param name="ragStorageAccessor"></param>
        /// <param name="azureRagDocumentStorageSearchSettings"></param>
        private void UpdateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, List<AzureAISearchIndex> newIndexes, RagStorageAccessor ragStorageAccessor, AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings)
        {
            
            // Collects the configured indexes that are not in newIndexes.
            List<AzureAISearchIndex> inProcessIndexes = new List<AzureAISearchIndex>();
            
            foreach (AzureAISearchIndex index in azureRagDocumentStorageSearchSettings.Indexes)
            {
                // An index is kept when no entry of newIndexes has the same name, so with an empty
                // newIndexes every configured index is kept.
                if (newIndexes.Count == 0 || newIndexes.All(i => i.Name != index.Name))
                {
                    inProcessIndexes.Add(index);
                }
            }

            // The storage accessor is only called when at least one index remains.
            if (inProcessIndexes.Count > 0)
            {
                ragStorageAccessor.UpdateIndexes(aiRagIntegrationSettings, inProcessIndexes);
            }
        }
        #endregion
        /// <summary>
        /// Get the AI Proxy Service License Info
        /// </summary>
        /// <param name="generateNewKey"></param>
        /// <param name="performLLMLicenseValidation"></param>
        /// <returns></returns>
        private AIProxyServiceInfo GetAIProxyServiceInfo(bool generateNewKey, bool performLLMLicenseValidation)
        {
            AIProxyServiceInfo aiProxyServiceInfo = null;
            using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                // Uses the global system session rather than a caller's session. The channel
                // factory is disposed right after the call.
                aiProxyServiceInfo = channelFactory.CreateChannel().GetAIProxyServiceInfo(GlobalSettings.SystemSessionId, generateNewKey, performLLMLicenseValidation);
            }
            return aiProxyServiceInfo;
        }
        /// <summary>
        /// Add or Update Document or Folder Documents
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="settings"></param>
        /// <param name="aiRagIntegrationSettings"></param>
        /// <param name="pageCount"></param>
        /// <param name="validateIndexFields"></param>
        /// <returns></returns>
        private int AddUpdateDocumentOrFolderDocuments(string sessionId, AddUpdateDocsRagActivitySettings settings, AIRagIntegrationSettings aiRagIntegrationSettings,  ref int pageCount, bool validateIndexFields)
        {
            Logger.LogMessage("Begin GetDocumentsStream", LogCategory.DocumentService);
            // All document streams are gathered before any indexing starts, so a type error from
            // GetDocumentsStream stops the run before anything is written.
            List<RagSourceDocumentData> docs = GetDocumentsStream(sessionId, settings);
            Logger.LogMessage("Finished GetDocumentsStream", LogCategory.DocumentService);
            int tokenCount = 0;
            // The storage type and chunker type from the configuration decide which accessor and
            // chunker implementations are used for every document in this call.
            RagStorageAccessor ragStorageAccessor = RagStorageAccessorFactory.CreateRagStorageAccessor(aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType);
            RagDocumentChunker chunker = RagDocumentChunkerFactory.CreateRagDocumentChunker(aiRagIntegrationSettings.RagConfigurationSettings.AIRagDocumentChunkerType);
            bool performLLMLicenseValidation = true;
            foreach (RagSourceDocumentData doc in docs)
            {
                Logger.LogMessage("Begin ValidateDocument", LogCategory.DocumentService);
                // License validation is requested only for the first document's ValidateDocument.
                // The flag is cleared right after that first call.
                settings.PerformLLMLicenseValidation = performLLMLicenseValidation;
                bool validated = ragStorageAccessor.ValidateDocument(doc, aiRagIntegrationSettings,settings, doc.DocumentId);
                performLLMLicenseValidation = false;
                Logger.LogMessage("Finished ValidateDocument", LogCategory.DocumentService);
                // Documents that fail validation are skipped silently. They add no pages and no
                // tokens.
                if (validated)
                {
                    Logger.LogMessage("Begin AnalyseDocument", LogCategory.DocumentService);
                    RagOutput analysedObject = ragStorageAccessor.AnalyseDocument(aiRagIntegrationSettings, settings, doc);
                    Logger.LogMessage("Finished AnalyseDocument", LogCategory.DocumentService);
                    Logger.LogMessage("Begin GetDocumentObjectModel", LogCategory.DocumentService);
                    RagOutput documentObject = chunker.GetDocumentObjectModel(analysedObject, aiRagIntegrationSettings, settings);
                    Logger.LogMessage("Finished GetDocumentObjectModel", LogCategory.DocumentService);

                    Logger.LogMessage("Begin GetChunks", LogCategory.DocumentService);
                    //Set page string
                    if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagStorageType == AIRagStorageType.AIContentAnalyzer)
                    {
                        // Content-analyzer responses wrap the analysis in a "result" property.
                        // Unwrapping it lets both storage types reach the same "analyzeResult"
                        // parsing below.
                        string result = JObject.Parse(documentObject.ResponseText).GetValue("result").ToString();
                        documentObject.ResponseText = result;
                    }

                    // The response text must be JSON with an "analyzeResult" object; its page list
                    // drives the page count.
                    DocumentObjectModel dom = JsonConvert.DeserializeObject<DocumentObjectModel>(JObject.Parse(documentObject.ResponseText).GetValue("analyzeResult").ToString());
                    Logger.LogMessage("Begin Get and verify page count", LogCategory.DocumentService);
                    // A DOCX document counts as one page, and every other type adds its analysed
                    // page count. Example: a three-page PDF plus one DOCX raises the caller's
                    // pageCount by 4, on top of its incoming value.
                    if (doc.DocumentMimeType.ToUpperInvariant() == "DOCX")
                    {
                        pageCount += 1;
                    }
                    else
                    {
                        pageCount += dom.pages.Count;
                    }
                    Logger.LogMessage("End Get and verify  page count", LogCategory.DocumentService);
                    List<RagDocumentChunk> chunks = chunker.GetChunks(dom, doc);
                    Logger.LogMessage("Finished GetChunks", LogCategory.DocumentService);
                    Logger.LogMessage("Number of Chunks" + chunks.Count.ToString(), LogCategory.DocumentService);

                    //Following block creates all the embeddings and then updates the document
                    Logger.LogMessage("Start CreateEmbeddingObject", LogCategory.DocumentService);
                    // Each entry pairs a chunk with its embedding string. The tasks are created
                    // already completed from values computed sequentially, so reading Result later
                    // does not wait.
                    List<Task<(RagDocumentChunk, string)>> taskList = new List<Task<(RagDocumentChunk, string)>>();
                    AIProxyServiceInfo aiProxyServiceInfo = null;
                    // Proxy service info is only fetched for the HardCoded chunker type; for other
                    // types a null is passed to the chunker and the storage accessor.
                    if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagDocumentChunkerType == AIRagDocumentChunkerType.HardCoded)
                    {
                        Logger.LogMessage("Before GetAIProxyServiceInfo", LogCategory.DocumentService);
                        // The license flag has already been cleared for the first document, so
                        // this call always passes false for LLM license validation.
                        aiProxyServiceInfo = GetAIProxyServiceInfo(false, performLLMLicenseValidation);
                        Logger.LogMessage("After GetAIProxyServiceInfo", LogCategory.DocumentService);
                    }

                    // Vectorized field setup runs once per validated document, before its chunks
                    // are embedded.
                    PopulateVectorizedFields(settings, aiRagIntegrationSettings);
                    PopulateNonEnrichedVectorizedFieldValues(settings, aiRagIntegrationSettings, aiProxyServiceInfo);
                    foreach (RagDocumentChunk ragDocumentChunk in chunks)
                    {
                        Logger.LogMessage("Begin CreateEmbeddingObject", LogCategory.DocumentService);
                        // One embedding request is made per chunk, using only that chunk's
                        // content.
                        RagOutput embeddingsObject = chunker.CreateEmbeddingObject(aiRagIntegrationSettings, ragDocumentChunk.Content, settings, analysedObject, aiProxyServiceInfo);
                        string embedString = string.Empty;
                        if (aiRagIntegrationSettings.RagConfigurationSettings.AIRagDocumentChunkerType == AIRagDocumentChunkerType.HardCoded)
                        {
                            // The HardCoded chunker reports token usage and the embedding string
                            // directly on its output.
                            tokenCount += embeddingsObject.TotalTokens;
                            embedString = embeddingsObject.EmbeddedString;
                        }
                        else
                        {
                            // Other chunkers return raw JSON. Tokens come from usage.total_tokens,
                            // and the embedding is the first entry under data, serialized back to
                            // a string.
                            JObject responseBody = JObject.Parse(embeddingsObject.ResponseText);
                            tokenCount += ((int)responseBody["usage"]["total_tokens"]);
                            embedString = ((JObject)responseBody["data"][0])["embedding"].ToString();
                        }
                        // The token total keeps growing across all chunks of all documents and
                        // becomes the return value.
                        taskList.Add(Task.FromResult((ragDocumentChunk, embedString)));
                        Logger.LogMessage("Finished CreateEmbeddingObject", LogCategory.DocumentService);
                    }
                    Logger.LogMessage("End CreateEmbeddingObject", LogCategory.DocumentService);

                    try
                    {
                        Logger.LogMessage("Start UpdateDocumentIndex", LogCategory.DocumentService);
                        for (int i = 0; i < taskList.Count; i++)
                        {
                            Logger.LogMessage("Start GetIndexFieldValueFromSyncProcess", LogCategory.DocumentService);
                            // Index field values are derived from each chunk's content before that
                            // chunk is validated and written, so values can differ from chunk to
                            // chunk.
                            GetIndexFieldValueFromSyncProcess(aiRagIntegrationSettings, aiProxyServiceInfo, settings, taskList[i].Result.Item1.Content);
                            Logger.LogMessage("Finished GetIndexFieldValueFromSyncProcess", LogCategory.DocumentService);

                            //Requires validate index field to be true only in the case of vectorized field;
                            if (validateIndexFields)
                            {
                                // Runs once per chunk, after the field values for that chunk have
                                // been set.
                                AzureRagCommon.ValidateAIRagIndexFieldValues(aiRagIntegrationSettings, settings.AzureAISearchIndex, settings.RagFilters, true, false);
                            }
                            Logger.LogMessage("Begin UpdateDocumentIndex" + i.ToString(), LogCategory.DocumentService);
                            // Each chunk is written to the index as its own entry, together with
                            // the analysis output and the embedding pair.
                            ragStorageAccessor.UpdateDocumentIndex(aiRagIntegrationSettings, analysedObject, taskList[i], settings, string.Empty, aiProxyServiceInfo);
                            Logger.LogMessage("Finished UpdateDocumentIndex" + i.ToString(), LogCategory.DocumentService);

                        }
                        Logger.LogMessage("End UpdateDocumentIndex", LogCategory.DocumentService);
                        
                    }
                    catch(Exception)
                    {
                        //Failed to update the document into the index as chunks
                        //Delete all the vectorized chunk reference
                        DeleteChunksOnError(settings, aiRagIntegrationSettings, "TA_SYSTEM_CAPTURE_DOC_ID", doc.DocumentId);
                        // The bare throw keeps the original exception and stack trace for the
                        // caller after cleanup.
                        throw;
                    }
                }
            }
            // The token sum covers every chunk embedded in this call. The page total is returned
            // separately through the ref parameter.
            return tokenCount;
        }
    }
}
