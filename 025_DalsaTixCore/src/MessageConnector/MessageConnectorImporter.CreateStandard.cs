using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using DalsaTix.Common;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Worker.ConnectorService;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.MessageConnector;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;

namespace DalsaTix.Core.MessageConnector
{
#pragma warning restore SA1600 // ElementMustBeDocumented

    #region Message Connector Importer

    /// <summary>
    ///   <para> Contains methods for importing messages into Galtarix Capture using Galtarix Message Connector to retrieve messages.</para>
    /// </summary>
    public partial class MessageConnectorImporter
    {
#pragma warning restore SA1600 // ElementMustBeDocumented
        #region Private Methods
        /// <summary>
        /// Populate the Import source recipients
        /// </summary>
        /// <param name="response">Message Connector response</param>
        /// <returns>Import source recipients</returns>
        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required." )]
        [SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required." )]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions" )]
        [SuppressMessage( "Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters" )]
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required." )]
        private object PopulateImportSourceRecipients( ViewMessageResponse response )
        {
            // Falls back in order: the routing's original recipient list, then the first recipient
            // address number, then the routing recipient string. If none of them is set, the
            // result stays an empty string rather than null.
            object recipients = string.Empty;
            if (response.MessageEntry != null && response.MessageEntry.Routing != null && !string.IsNullOrEmpty( response.MessageEntry.Routing.OriginalRecipientList ))
            {
                recipients = response.MessageEntry.Routing.OriginalRecipientList;
            }
            else if (response.MessageEntry != null && response.MessageEntry.Recipient != null && response.MessageEntry.Recipient.Address != null
                && response.MessageEntry.Recipient.Address.Length > 0 && !string.IsNullOrEmpty( response.MessageEntry.Recipient.Address[0].Number ))
            {
                recipients = response.MessageEntry.Recipient.Address[0].Number;
            }
            else if (response.MessageEntry != null && response.MessageEntry.Routing != null && !string.IsNullOrEmpty( response.MessageEntry.Routing.RecipientString ))
            {
                recipients = response.MessageEntry.Routing.RecipientString;
            }

            // The returned value is typed object, so callers get an empty string, not null, when
            // no recipient source has a value.
            TraceMessage( string.Format( CultureInfo.InvariantCulture, "Import source recipients -> {0}", recipients ) );

            return recipients;
        }

        /// <summary>
        /// Get the body of the Email
        /// </summary>
        /// <param name="response">Message Connector response</param>
        /// <returns>Email body</returns>
        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required." )]
        [SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required." )]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions" )]
        [SuppressMessage( "Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters" )]
        [SuppressMessage( "Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required." )]
        private object GetBody( ViewMessageResponse response )
        {
            // The result stays null when no selected content item is an e-mail body, or when the
            // first body item has no text, binary or structured content.
            object body = null;
            if (response.SelectedContent != null)
            {
                foreach (var item in response.SelectedContent)
                {
                    // Only the first item recognised as an e-mail body is used. Every path inside
                    // this block ends the loop, so any later body items are ignored.
                    if (IsEmailBody( item ))
                    {
                        if (item.TextContent != null)
                        {
                            body = item.TextContent;
                            break;
                        }

                        if (item.BinaryContent != null)
                        {
                            // When the body is flagged for PDF conversion, the raw bytes are
                            // passed on as Base64 text and no character decoding is applied.
                            if (item.ConvertTo != null && item.ConvertTo.Equals( "pdf", StringComparison.OrdinalIgnoreCase ))
                            {
                                body = Convert.ToBase64String( item.BinaryContent );
                                break;
                            }

                            // The bytes are decoded as UTF-8 first so that GetEncoding can inspect
                            // the text, for example a charset declaration, alongside the content
                            // type.
                            body = new UTF8Encoding().GetString( item.BinaryContent );
                            var encoding = GetEncoding( item.ContentType, body.ToString() );
                            // If the detected encoding is UTF-8, the first decode already holds
                            // the final text, so the second decode is skipped.
                            if (encoding.BodyName.Equals( "utf-8", StringComparison.OrdinalIgnoreCase ))
                            {
                                break;
                            }

                            // The bytes are decoded again with the detected encoding. Text that
                            // was read as UTF-8 would garble characters from other charsets, such
                            // as Latin-1 accented letters.
                            body = encoding.GetString( item.BinaryContent );

                            break;
                        }

                        // Structured content is used only when the item has neither text nor
                        // binary content, because those branches break out of the loop first.
                        if (item.StructuredContent != null)
                        {
                            body = item.StructuredContent.OuterXml;
                        }

                        break;
                    }
                }
            }

            TraceMessage( string.Format( CultureInfo.InvariantCulture, "Body -> {0}", body ) );

            return body;
        }

        /// <summary>
        /// Populate the document fields that should be sent to the batch when it is created in Galtarix Capture
        /// </summary>
        /// <param name="documentFields">ImportVariableMapping object</param>
        /// <returns>Runtime field collection</returns>
        private RuntimeFieldCollection PopulateDocumentFields( ImportVariableMappingCollection documentFields )
        {
            var documentRuntimeFieldCollection = new RuntimeFieldCollection();
            TraceMessage( "Populating document fields ..." );
            foreach (var importVariableMapping in documentFields)
            {
                // Only mappings that have an import source field become runtime fields. Unmapped
                // target variables are left out of the document rather than sent with their
                // default values.
                if (!string.IsNullOrEmpty( importVariableMapping.ImportSourceFiled ))
                {
                    var documentRuntimeField = new RuntimeField();
                    documentRuntimeField.Id = importVariableMapping.TargetVariable.Identity.Id;
                    documentRuntimeField.Value = importVariableMapping.TargetVariable.Value;
                    var fullName = importVariableMapping.TargetVariable.Identity.DisplayName;
                    // Keeps only the text after the last dot of the display name. For example,
                    // "Invoice.Header.Number" becomes "Number". A name with no dot is kept whole,
                    // because LastIndexOf returns -1 and the substring then starts at 0.
                    fullName = fullName.Substring( fullName.LastIndexOf( ".", StringComparison.Ordinal ) + 1 );
                    documentRuntimeField.Name = fullName;

                    documentRuntimeFieldCollection.Add( documentRuntimeField );

                    TraceMessage( string.Format( CultureInfo.InvariantCulture, "Document filed name : {0}", documentRuntimeField.Name ) );
                    TraceMessage( string.Format( CultureInfo.InvariantCulture, "Document field value : {0}", documentRuntimeField.Value ) );
                }
            }

            return documentRuntimeFieldCollection;
        }

        /// <summary>
        /// Populate the folder fields that should be sent to the batch when it is created in Galtarix Capture
        /// </summary>
        /// <param name="folderFields">ImportVariableMapping object</param>
        /// <returns>Runtime field collection</returns>
        private RuntimeFieldCollection PopulateFolderFields( ImportVariableMappingCollection folderFields )
        {
            var folderRuntimeFieldCollection = new RuntimeFieldCollection();
            TraceMessage( "Populating folder fields" );
            foreach (var folderField in folderFields)
            {
                // Same rule as for document fields: a folder field is sent only when its mapping
                // names an import source field.
                if (!string.IsNullOrEmpty( folderField.ImportSourceFiled ))
                {
                    var folderRuntimeField = new RuntimeField();
                    folderRuntimeField.Id = folderField.TargetVariable.Identity.Id;
                    folderRuntimeField.Value = folderField.TargetVariable.Value;
                    var fullName = folderField.TargetVariable.Identity.DisplayName;
                    // Strips any qualifying prefix up to the last dot, the same way as for
                    // document field names.
                    fullName = fullName.Substring( fullName.LastIndexOf( ".", StringComparison.Ordinal ) + 1 );
                    folderRuntimeField.Name = fullName;

                    folderRuntimeFieldCollection.Add( folderRuntimeField );

                    TraceMessage( string.Format( CultureInfo.InvariantCulture, "Folder filed name : {0}", folderRuntimeField.Name ) );
                    TraceMessage( string.Format( CultureInfo.InvariantCulture, "Folder field value : {0}", folderRuntimeField.Value ) );
                }
            }

            return folderRuntimeFieldCollection;
        }

        /// <summary>
        /// Create and start new job with the name process and batch variables
        /// </summary>
        /// <param name="service">message connector service</param>
        /// <param name="response">view message response</param>
        /// <param name="messageImport">message import configuration</param>
        /// <param name="documentsToImportOrderedList">documents in the ordered list</param>
        /// <param name="jobIdList">list receiving the ids of the created jobs</param>
        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required." )]
        [SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required." )]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions" )]
        [SuppressMessage( "Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters" )]
        private void CreateJobOrCase( tsl1Service service, ViewMessageResponse response, MessageImportInterior messageImport, List<RecMessageAttachmentType> documentsToImportOrderedList, List<string> jobIdList )
        {
            TraceMessage( "Creating Job or Case ...", LogCategory.Information );
            XmlElement captureXml = null;

            // The response is checked before the attachment loop, so a missing response surfaces
            // as the user-facing Message Connector error rather than a null reference later on.
            if (null == response)
            {
                throw ExceptionHandler.CreateUserException( ExceptionMessage.MessageConnectorFailedToGetResponse, null );
            }

            // Only the first attachment that carries structured content is taken as the capture
            // XML candidate. Any later structured attachments are ignored.
            for (int i = 0; i < documentsToImportOrderedList.Count; i++)
            {
                if (null != documentsToImportOrderedList[i].StructuredContent)
                {
                    // Client code first
                    captureXml = documentsToImportOrderedList[i].StructuredContent;
                    break;
                }
            }

            // Look for CaptureXML Document element(s)
            // We will support one top level folder, with positions and non-repetitive fields and one level of subfolder fields (with positions and non-repetitive fields)
            // and one capture document, with positions and non-repetitive fields.
            XmlData xmlData = null;
            if (captureXml is not null)
            {
                xmlData = CheckIfUsingCaptureXml( captureXml );
            }

            // A standard import runs both when there is no structured content and when the
            // structured content does not qualify as capture XML. In the standard path the import
            // is neither a reject nor a direct one.
            if (xmlData is null)
            {
                CreateStandard( service, response, messageImport, captureXml, documentsToImportOrderedList, false, false, jobIdList );
            }
            else
            {
                CreateFromCaptureXml( service, response, messageImport, captureXml, xmlData, documentsToImportOrderedList, jobIdList );
            }
        }

        /// <summary>
        /// Get the attachment list that contains the correct attachment file identity for imaging
        /// </summary>
        /// <param name="response">view message response from MC</param>
        /// <param name="service">message connector service</param>
        /// <param name="messageConnectorPassword">message connector password</param>
        /// <param name="isDirect">whether the message is from direct import</param>
        /// <returns>attachment list with correct attachment file identity</returns>
        private List<RecMessageAttachmentType> PrepareRejectAttachmentList( ViewMessageResponse response, tsl1Service service, string messageConnectorPassword, bool isDirect )
        {
            List<RecMessageAttachmentType> resultAttachmentList = new List<RecMessageAttachmentType>();
            ViewMessageResponse viewMessageResponse = new ViewMessageResponse();

            // A direct import already carries its image views in the response. Otherwise the
            // message has to be fetched again from the connector, asking for an EML image view.
            if (isDirect)
            {
                if (response.ImageView != null)
                {
                    viewMessageResponse.ImageView = response.ImageView;
                }
            }
            else
            {
                List<ImageViewType> imageViews = [];
                ImageViewType imageView = new ImageViewType()
                {
                    Format = ImageViewTypeFormat.EML,
                    AcceptBinaryReference = 1
                };
                imageViews.Add( imageView );

                var viewMessage = new ViewMessage();
                viewMessage.ImageView = imageViews.ToArray();
                // The correlation from the original message entry tells the connector which
                // message to view again.
                viewMessage.Correlation = response.MessageEntry.Correlation;
                // The credentials element must be set on the service before ViewMessage is called.
                // The password form is used only when a connector password is configured.
                if (!string.IsNullOrEmpty( messageConnectorPassword ))
                {
                    service.credentials = GaltarixLicensing.GetLicenseElement( "ViewMessage", "process", messageConnectorPassword );
                }
                else
                {
                    service.credentials = GaltarixLicensing.GetLicenseElement( "ViewMessage" );
                }

                // ViewMessage
                viewMessageResponse = service.ViewMessage( viewMessage );
            }

            // The reject attachment list holds at most one entry: the first attachment whose
            // content type is message/rfc822. If none is found, the list comes back empty.
            if (viewMessageResponse.ImageView != null)
            {
                // the attachment list set for reject only contains the attachment of EML file, which is the EML file of email
                foreach (var image in viewMessageResponse.ImageView)
                {
                    if (image.Attachment != null
                        && image.Attachment.ContentType == "message/rfc822")
                    {
                        resultAttachmentList.Add( image.Attachment );
                        break;
                    }
                }
            }

            return resultAttachmentList;
        }

        /// <summary>
        /// Create document and start job
        /// </summary>
        /// <param name="service">message connector service</param>
        /// <param name="response">view message response</param>
        /// <param name="messageImport">message import configuration</param>
        /// <param name="rootXml">root xml</param>
        /// <param name="documentsToImportOrderedList">documents to import in the ordered list</param>
        /// <param name="isReject">whether the import is rejected</param>
        /// <param name="isDirect">whether the message is from direct import</param>
        /// <param name="jobIdList">list receiving the ids of the created jobs</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "catch all exceptions" )]
        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required." )]
        [SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required." )]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions" )]
        [SuppressMessage( "Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters" )]
        [SuppressMessage( "Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required." )]
        [SuppressMessage( "StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed." )]
        private void CreateStandard( tsl1Service service, ViewMessageResponse response,
            MessageImportInterior messageImport, XmlElement rootXml, List<RecMessageAttachmentType> documentsToImportOrderedList, bool isReject, bool isDirect, List<string> jobIdList )
        {
            TraceMessage( "Entering CreateStandard ..." );

            var documentFields = new ImportVariableMappingCollection();
            var folderFields = new ImportVariableMappingCollection();

            bool combinePages = false;

            // if source is pdf and configured to split pages, then call is method to check if combine page is true
            if (!isReject && CheckIfShouldCombinePages( response, messageImport, rootXml ))
            {
                if (!VerifyPageMimeTypes( response ))
                {
                    throw ExceptionHandler.CreateUserException( ExceptionMessage.MessageConnectorErrorCombiningPageFiles, null );
                }

                combinePages = true; // indicate that we should combine pages.
            }

            JobVariableCollection jobVar;

            TraceMessage( "Populating the input variables ..." );
            // If failed, drop folder + attach reject email
            if (isReject)
            {
                jobVar = PopulateJobVariables( response, messageImport, rootXml, ref documentFields, ref folderFields, ImportStatus.Reject );
            }

            // User wants a partial import
            else if (containsError && messageImport.ImportDestinationMappings != null &&
                                        messageImport.ImportDestinationMappings.PartialImportAssociatedAction != null &&
                                        messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess != null &&
                                        !string.IsNullOrEmpty( messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Id ))
            {
                jobVar = PopulateJobVariables( response, messageImport, rootXml, ref documentFields, ref folderFields, ImportStatus.Partial );
            }

            // Success
            else
            {
                jobVar = PopulateJobVariables( response, messageImport, rootXml, ref documentFields, ref folderFields, ImportStatus.Successful );
            }

            var documentRuntimeFieldCollection = PopulateDocumentFields( documentFields );
            var folderRuntimeFieldCollection = PopulateFolderFields( folderFields );
            // For rejects, the downloaded documents are replaced by the EML of the original
            // message. The body and attachments therefore are not imported on their own.
            if (isReject)
            {
                documentsToImportOrderedList = PrepareRejectAttachmentList( response, service, messageImport.MessageConnectorPassword, isDirect );
            }

            var runtimeCollection = new DocumentDataInputCollection();
            // Rejected entries are keyed by the position of the created document, not by the
            // attachment index. UpdateSourceForRejectedDocuments relies on this to line them up
            // with the created documents by index.
            var rejectedList = new Dictionary<int, DocumentSourceFile>();

            // for each message file downloaded, create a document
            int count = 0;
            for (int i = 0; i < documentsToImportOrderedList.Count; i++)
            {
                var docDataInput = GetMessageFile( service, documentsToImportOrderedList[i], IsEmailBody( documentsToImportOrderedList[i] ), messageImport, combinePages );
                if (docDataInput is not null)
                {
                    AddVRSProfileSetting( messageImport, docDataInput );

                    ApplyNormalizeAndSplitImagesSetting( messageImport, docDataInput );

                    AddDocumentDataInput( documentsToImportOrderedList[i], messageImport, documentRuntimeFieldCollection, runtimeCollection, docDataInput );

                    if (IsRejected( docDataInput ))
                    {
                        var newSourceFile = CreateDsfForUpdate( docDataInput );
                        rejectedList.Add( count, newSourceFile );
                    }

                    count++;
                }
            }

            ProcessIdentity processIdentity = new ProcessIdentity();
            if (isReject)
            {
                // The reject path reads the failed-import process without null checks, so a
                // failed-import action is expected to be configured whenever isReject is true.
                processIdentity = GetProcessIdentity( messageImport.ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess.Id,
                    messageImport.ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess.Name );
            }
            else if (containsError && messageImport.ImportDestinationMappings != null &&
                                        messageImport.ImportDestinationMappings.PartialImportAssociatedAction != null &&
                                        messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess != null &&
                                        !string.IsNullOrEmpty( messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Id ) &&
                                        !string.IsNullOrEmpty( messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Name ))
            {
                processIdentity = GetProcessIdentity( messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Id,
                    messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Name );
            }
            else if (messageImport.ImportDestinationMappings != null && messageImport.ImportDestinationMappings.CreateJobProcess != null
                && !string.IsNullOrEmpty( messageImport.ImportDestinationMappings.CreateJobProcess.Id ) && !string.IsNullOrEmpty( messageImport.ImportDestinationMappings.CreateJobProcess.Name ))
            {
                processIdentity = GetProcessIdentity( messageImport.ImportDestinationMappings.CreateJobProcess.Id, messageImport.ImportDestinationMappings.CreateJobProcess.Name );
            }
            else
            {
                // Without a reject, partial or default process configured, no job can be created.
                throw new UserException( "Cannot find configured process map or process map not configured." );
            }

            if (processIdentity is null)
            {
                throw new UserException( "Cannot find configured process map." );
            }

            CoreServiceChannelFactory<ICaptureDocumentService> documentServicesChannelFactory = null;

            try
            {
                documentServicesChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();

                ICaptureDocumentService documentServices = documentServicesChannelFactory.CreateChannel();

                var initData = new ProcessWithDocumentsInitialization();
                initData.Documents = new RuntimeDocumentCollection();
                var docVariable = GetJobVariable( GlobalSettings.SystemSessionId, processIdentity, initData.InputVariables );

                // With no documents, the document or folder input variable is removed so the job
                // starts without it. The job id is generated locally so that the reporting
                // activity and the job share it.
                if (runtimeCollection.Count == 0)
                {
                    // no documents or pages were found in the payload
                    initData.InputVariables.Remove( docVariable );

                    // create job with no documents
                    var jobId = BinaryConverter.GenerateGuid();
                    CaptureContextData.Current.BeginActivityExecution( new TaldeRoActivityContextBase()
                    {
                        ActivityType = ReportingActivityType.CreateDoc,
                        JobId = jobId.ToString()
                    } );
                    Create( response, jobVar, folderRuntimeFieldCollection, initData,
                            messageImport, rootXml, processIdentity, jobId );
                    jobIdList.Add( jobId );
                }
                else
                {
                    // A document or folder process variable is required only when there is
                    // something to attach to it.
                    if (docVariable is null)
                    {
                        throw new UserException( "Cannot create job because document or folder process variable is not defined." );
                    }

                    string folderType = null; // Leave NULL if no Folder Process Variable

                    // Convert the document or folder variable value to actual value
                    if ((int)GeneratedVariableType.DocumentVariable == (int)docVariable.VariableType)
                    {
                        var varValue = XmlConverter.ConvertFromXml( docVariable.Value.ToString(), typeof( DocumentVariableValue ) ) as DocumentVariableValue;
                        foreach (var data in runtimeCollection)
                        {
                            data.DocumentTypeIdentity = new DocumentTypeIdentity();
                            data.DocumentTypeIdentity.Id = varValue.DocumentType;
                        }
                    }
                    else
                    {
                        folderType = (XmlConverter.ConvertFromXml( docVariable.Value.ToString(), typeof( FolderVariableValue ) ) as FolderVariableValue).FolderType;
                    }

                    var successfullyValidated = false;

                    // Create the documents in Capture
                    if (!isReject && combinePages)
                    {
                        DocumentDataInput mergedDocDataInput = MergeDocuments( runtimeCollection );
                        runtimeCollection = new DocumentDataInputCollection
                    {
                        mergedDocDataInput
                    };
                        successfullyValidated = true; // merged document is always successfully validated
                    }

                    SetFolderReviewValid( folderRuntimeFieldCollection );

                    // if folder task or capture xml is not defined, create outer folder and capture documents
                    // else create folder with one document for each docDataInput (each doc input could have multiple pages)
                    if ((int)GeneratedVariableType.DocumentVariable == (int)docVariable.VariableType)
                    {
                        int docIndex = 0;
                        foreach (DocumentDataInput dataInput in runtimeCollection)
                        {
                            var singleDocCollection = new DocumentDataInputCollection
                        {
                            dataInput
                        };

                            var jobId = BinaryConverter.GenerateGuid();
                            // Each call creates one document, so only this input's rejected
                            // entry is passed on, under index 0, the position of that one
                            // document in the single-item result.
                            var singleRejectedList = new Dictionary<int, DocumentSourceFile>();
                            if (rejectedList.TryGetValue( docIndex++, out var rejectedSource ))
                            {
                                singleRejectedList.Add( 0, rejectedSource );
                            }

                            var docCreatedList = CreateDocumentsStandard( folderRuntimeFieldCollection, folderType, singleDocCollection, successfullyValidated, singleRejectedList, jobId, documentServices );

                            initData = new ProcessWithDocumentsInitialization();
                            initData.Documents = new RuntimeDocumentCollection();
                            docVariable = GetJobVariable( GlobalSettings.SystemSessionId, processIdentity, initData.InputVariables );
                            // The first created document becomes the job's document variable
                            // value. CreateDocumentsStandard throws if none was created, so
                            // element 0 always exists.
                            docVariable.Value = docCreatedList[0].DocumentId;

                            Create( response, jobVar, folderRuntimeFieldCollection, initData,
                                    messageImport, rootXml, processIdentity, jobId );
                            jobIdList.Add( jobId );
                        }
                    }
                    else
                    {
                        // With a folder variable, all inputs go into one folder under a single
                        // job.
                        var jobId = BinaryConverter.GenerateGuid();
                        var createdFolder = CreateDocumentsStandard( folderRuntimeFieldCollection, folderType, runtimeCollection, successfullyValidated, rejectedList, jobId, documentServices );

                        // update folder process variable with folder id and process job using capture xml process
                        // we need to set the variable value because Galtarix broke creating a job and setting input data in one call for folder task
                        if (createdFolder.Count > 0)
                        {
                            docVariable.Value = createdFolder.FirstOrDefault().FolderId;
                        }

                        Create( response, jobVar, folderRuntimeFieldCollection, initData, messageImport, rootXml, processIdentity, jobId );
                        jobIdList.Add( jobId );
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                // The channel factory is disposed on both the success path and the failure path.
                // It may be null if creating it threw.
                documentServicesChannelFactory?.Dispose();
            }
        }

        /// <summary>
        /// Call the create document service for a standard import
        /// </summary>
        /// <param name="runtimeFolderFieldCollection">folder's runtime fields</param>
        /// <param name="folderTypeId">folder id</param>
        /// <param name="runtimeCollection">document data input collection</param>
        /// <param name="merged">flag indicating the documents have been merged into a single document</param>
        /// <param name="rejectedList">rejected document collection</param>
        /// <param name="jobId">Job ID</param>
        /// <param name="captureDocumentService">document services proxy</param>
        /// <returns>collection of created documents</returns>
        private DocumentIdentityCollection CreateDocumentsStandard( RuntimeFieldCollection runtimeFolderFieldCollection, string folderTypeId,
            DocumentDataInputCollection runtimeCollection, bool merged, Dictionary<int, DocumentSourceFile> rejectedList, string jobId, ICaptureDocumentService captureDocumentService )
        {
            DocumentIdentityCollection createdDocs = null;

            // The reporting activity is started under the job id before the documents are created,
            // so the creation is attributed to that job.
            CaptureContextData.Current.BeginActivityExecution( new TaldeRoActivityContextBase()
            {
                ActivityType = ReportingActivityType.CreateDoc,
                JobId = jobId.ToString()
            } );

            // For ALL Documents, call CaptureDocumentServices.CreateDocuments()
            // this will call the correct service.
            createdDocs = captureDocumentService.CreateDocuments2( GlobalSettings.SystemSessionId, null,
                             null,
                             runtimeFolderFieldCollection,
                             folderTypeId,
                             ActivityType.CreateDoc,
                             runtimeCollection, false );

            // An empty result is treated as a failure so that no job is started without documents.
            if (createdDocs is null || createdDocs.Count == 0)
            {
                throw new UserException( "Cannot create job because no documents have been created." );
            }

            // Source updates depend on rejectedList indexes matching the created documents one to
            // one, which no longer holds once documents have been merged.
            if (!merged)
            {
                UpdateSourceForRejectedDocuments( rejectedList, captureDocumentService, createdDocs );
            }

            return createdDocs;
        }

        /// <summary>
        /// Merge all document into a single document
        ///   Create a DocumentDataInput object containing each page from each DocumentDataInput object
        ///   Ignore DocumentTypeIdentity differences.  Use the last one.
        ///   Ignore RuntimeFields differences.
        /// </summary>
        /// <param name="runtimeDocumentCollection">Collection of DocumentDataInput objects to be merged into a single document</param>
        /// <returns>Merged DocumentDataInput object</returns>
        [SuppressMessage( "StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed." )]
        private DocumentDataInput MergeDocuments( DocumentDataInputCollection runtimeDocumentCollection )
        {
            var pages = new PageDataCollection();
            var documentTypeIdentity = new DocumentTypeIdentity();
            var isReject = false;
            PostCreationProcessing postCreationProcessing = null;

            // Each input becomes one page, in collection order. The document type of the last
            // input wins, and the runtime fields are kept per page rather than merged.
            foreach (var runtimeDocumentData in runtimeDocumentCollection)
            {
                var page = new PageData();
                page.MimeType = runtimeDocumentData.MimeType;
                page.Data = runtimeDocumentData.Data;
                page.RuntimeFields = runtimeDocumentData.RuntimeFields;

                pages.Add( page );
                documentTypeIdentity = runtimeDocumentData.DocumentTypeIdentity;

                // if one of the split document was not created and we tried to use the failed file, set collective merged as reject to prevent wrong page/s merged into the document
                if (!isReject)
                {
                    if (IsRejected( runtimeDocumentData ))
                    {
                        isReject = true;
                    }
                }

                // Use post creation processing from source document when merging documents, export image file
                if (postCreationProcessing == null && runtimeDocumentData.PostCreationOptions != null)
                {
                    // for export image file
                    postCreationProcessing = runtimeDocumentData.PostCreationOptions;
                }
            }

            var mergedDocumentInput = new DocumentDataInput();
            mergedDocumentInput.DocumentTypeIdentity = documentTypeIdentity;
            mergedDocumentInput.PageDataList = pages;
            mergedDocumentInput.PostCreationOptions = postCreationProcessing;

            if (isReject)
            {
                SetDocumentRejected( mergedDocumentInput, "One or more merged documents contain document preparation errors." );
            }

            return mergedDocumentInput;
        }

        /// <summary>
        /// Update the source for rejected documents as it is created with the source full path in the temporary folder
        /// </summary>
        /// <param name="rejectedList">a dictionary containing the index of rejected document and it's source</param>
        /// <param name="captureDocumentService">capture document service proxy</param>
        /// <param name="createdDocs">a list of created documents</param>
        private void UpdateSourceForRejectedDocuments( Dictionary<int, DocumentSourceFile> rejectedList, ICaptureDocumentService captureDocumentService, DocumentIdentityCollection createdDocs )
        {
            foreach (var rejectedDocSource in rejectedList)
            {
                // The key is a position in createdDocs. A key at or past the collection's count
                // makes ElementAt throw.
                var docId = createdDocs.ElementAt( rejectedDocSource.Key );

                // A source with no file id is sent as content. When a file id is set, the stored
                // file is referenced instead.
                if (rejectedDocSource.Value.SourceFileId is null)
                {
                    TraceMessage( "Updates the source file by sending source file" );
                    captureDocumentService.UpdateSourceFile( GlobalSettings.SystemSessionId, null, docId.DocumentId, rejectedDocSource.Value );
                }
                else
                {
                    TraceMessage( "Updates the source file using source file identity already saved in the DB" );
                    captureDocumentService.UpdateSourceFileUsingFileId( GlobalSettings.SystemSessionId, null, docId.DocumentId, rejectedDocSource.Value.SourceFileId );
                }

                TraceMessage( "Updates the source file successfully" );
            }
        }
        #endregion Private Methods
    }
    #endregion Message Connector Importer
}
