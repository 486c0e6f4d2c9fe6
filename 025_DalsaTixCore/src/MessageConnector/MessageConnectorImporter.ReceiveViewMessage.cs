/*
 * Fetches one email message from the Message Connector service, along with the representations the
 * import settings call for, and passes the result on for import. In direct mode,
 * DirectReceiveOneMessage turns the poll's import source into input settings and sends a
 * DirectReceive SOAP call that carries the select, combined-view and image-view choices built by
 * SetUpViewMessage. A returned message goes through the shared error and attachment checks, is
 * imported by ReadMessage and is then confirmed with DirectConfirm; on failure it is confirmed as
 * DELAY or REJECT instead. ViewMessage asks for an already known message by its stored
 * correlation, using the same SetUpViewMessage choices and checks. Each direct poll ends by
 * reporting its poll delay, elapsed time and last error to InputDone.
 */
namespace DalsaTix.Core.MessageConnector
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.ServiceModel;
    using System.Threading;
    using System.Xml.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Worker.ConnectorService;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.MessageConnector;
    using DalsaTix.Core.Worker.ThreadPools;

    /// <summary>
    /// Message Connector Import class.
    /// </summary>
    public partial class MessageConnectorImporter
    {
        /// <remarks>
        /// Galtarix license information is supplied in the request.
        /// </remarks>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DirectReceiveOneMessage")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Required now")]
        private void DirectReceiveOneMessage(
            DirectModeConfiguration directModeConfiguration,
            Action<int> setWorkerThreadTimeoutCallback,
            DirectModePoll poll)
        {
            // One direct-mode poll takes at most one message. The request is built from the poll's
            // import source, sent and timed, and any returned message is imported and confirmed.
            // Whatever happens, including a thrown exception, the finally block reports the
            // outcome, so the caller's polling schedule always advances. The DirectModePoll also
            // carries results back: TraceId and ConnectionError are written onto it here.
            MessageImport messageImport = new MessageImport();
            ViewMessageResponse viewMessageResponse = null;
            // The delay starts as ErrorDelay and only changes to NoDelay or IdleDelay once a
            // response has been handled. So an exception, or input settings that convert to null,
            // leave the next poll waiting with the error delay.
            var pollDelay = DirectModeConfiguration.PollDelay.ErrorDelay;
            DalsaTix.Core.Model.Capture.Import.ImportSource importSource = poll.Input.ImportSource;
            // The catch block reads this counter to choose between a DELAY confirmation (value 1)
            // and a REJECT confirmation (any other value). This method sets it to zero and does
            // not change it afterwards.
            int repeated = 0;

            // The SOAP client lives only for this poll. The using block disposes of it after the
            // finally block has called InputDone.
            using (tsl1Service service = new tsl1Service())
            {
                // The endpoint is the connection's base URL with "/soap/tsl" appended, so the
                // configured URL should not already end with that path or with a slash.
                service.Url = poll.Connection.MessageConnectorUrl + "/soap/tsl";

                // The total elapsed time is declared outside the try block so that the catch and
                // finally blocks can add to it and report it. It counts the DirectReceive round
                // trip plus whatever each DirectConfirm call returns.
                long receiveMessageElapsedTime = 0L;

                // The worker thread's timeout is widened to the direct-ingest limit before any
                // network call, because one poll can cover a receive, an import and a confirm.
                // When no callback is supplied, the existing timeout stays in place.
                if (setWorkerThreadTimeoutCallback != null)
                {
                    setWorkerThreadTimeoutCallback(CoreWorkerSettings.DirectIngestTimeoutInSeconds);
                }

                // ReadMessage fills this list, and the success-path DirectConfirm receives it. The
                // failure paths pass a separate, empty list instead.
                var processedSourceFiles = new List<string>();

                try
                {
                    // First convert the input source definition (including its files to process) into Message Connector service calling structure
                    var inSettings = PassiveInputsProcessor.ConvertImportSourceToInputSettings(importSource, false);

                    // When the conversion gives null, the method makes no service call and no
                    // confirmation, but InputDone still runs with the ErrorDelay poll delay.
                    if (inSettings != null)
                    {
                        bool isAddEML = false;
                        bool isAddMSG = false;

                        var request = new DirectReceive();

                        //// Nest Directreceive under inputs as this is direct receive
                        request.InputList = new object[] { inSettings };
                        var clientInfo = new ClientInfoType();
                        clientInfo.Tenant = GlobalSettings.GetTenantCode();
                        request.ClientInfo = clientInfo;
                        // The import content stays 0, and both the EML and MSG flags stay false,
                        // unless the destination mapping has email settings. The same value is
                        // passed to SetUpViewMessage and PrepareAttachmentList so that the request
                        // and the attachment handling agree.
                        short importContent = 0;

                        // we need to set properties that will tell ImageFlow to create EML or MSG Version of the Received Email message.
                        // When input source is IMPORT_SOURCE.IMPORT_SOURCE_MSG we need to create MSG/EML version of the Received message.
                        // Additionally, End to End testing requires the same functionality.
                        if (importSource.DestinationMapping.EmailImportDestinationMappings != null)
                        {
                            importContent = importSource.DestinationMapping.EmailImportDestinationMappings.ImportContent;

                            isAddEML = importSource.DestinationMapping.EmailImportDestinationMappings.IncludeMessageAsEMLFile;
                            isAddMSG = importSource.DestinationMapping.EmailImportDestinationMappings.IncludeMessageAsMSGFile;
                        }

                        // Passing true for direct mode makes the view always ask for the EML and
                        // EML_EXCLUDE_ATTACHMENTS image views. Only the four view parts are copied
                        // onto the DirectReceive request, and the Correlation field is left out,
                        // because this call receives the next message rather than one that is
                        // already known.
                        var get = SetUpViewMessage(importSource.DestinationMapping, importContent, true);

                        request.ImageView = get.ImageView;
                        request.CombinedView = get.CombinedView;
                        request.Select = get.Select;
                        request.SelectOptions = get.SelectOptions;

                        // This is a workaround because the javax.xml.ws.WebServiceFeature (webServiceFeature value on the InputSettingsType)
                        // is not handled by the Microsoft XmlSerializer. So we convert the request to XML and back. This handles
                        // serialization of the object graph even with interfaces outside of the webServices module.
                        Type[] additionalTypes = new Type[] { typeof(DalsaTix.Core.TestingService2.InputSettingsType) };
                        Serializer serializer = new Serializer();
                        string request1 = serializer.Serialize(
                            request,
                            typeof(DirectReceive),
                            additionalTypes);

                        // The request is replaced by its deserialized copy, and that copy is what
                        // gets sent. The extra InputSettingsType is passed both ways so that the
                        // serializer accepts the input settings placed in the untyped InputList
                        // array.
                        request
                            = (DirectReceive)serializer.Deserialize(
                                request1,
                                typeof(DirectReceive),
                                additionalTypes);

                        // The configured timeout is in seconds and the SOAP client expects
                        // milliseconds, so a setting of 120 becomes 120000.
                        service.Timeout = importSource.DestinationMapping.ErrorHandlingSettings.MessageConnectorServiceTimeout * 1000;
                        #region authentication

                        // Set the License software element information from Galtarix License file
                        if (!string.IsNullOrEmpty(poll.Connection.MessageConnectorPassword))
                        {
                            // A non-empty connector password is passed, together with the
                            // operation name and "process", into the license element used as
                            // credentials. With no password, only the operation name is passed.
                            service.credentials = GaltarixLicensing.GetLicenseElement("DirectReceive", "process", poll.Connection.MessageConnectorPassword);
                        }
                        else
                        {
                            service.credentials = GaltarixLicensing.GetLicenseElement("DirectReceive");
                        }

                        #endregion

                        TraceMessage("Sending DirectReceive request ...", LogCategory.Finest);

                        DirectReceiveResponse response;
                        // The round trip is measured as the difference between two TickCount64
                        // readings, in milliseconds, and logged. Later DirectConfirm results are
                        // added to the same total.
                        long receiveMessageStartTime = DirectModeConfiguration.TickCount64;
                        response = service.DirectReceive(request);
                        receiveMessageElapsedTime = DirectModeConfiguration.TickCount64 - receiveMessageStartTime;
                        TraceMessage(string.Format(CultureInfo.InvariantCulture, "Received DirectReceive response within {0}ms ...", receiveMessageElapsedTime), LogCategory.Finest);

                        // The collection is emptied so that the catch block only sees an entry
                        // once a message has actually been received. With an empty collection,
                        // failures skip both the confirmation and the failed-import job.
                        messageImport.MessageImportInteriorCollection.Clear();
                        // A MessageFrom value of zero or less means that no message is waiting. In
                        // that case the poll ends quietly with IdleDelay, and nothing is
                        // confirmed.
                        if (response.MessageFrom > 0)
                        {
                            // The trace correlator stays an empty string here and is passed that
                            // way to the OK confirmation.
                            string traceCorrelator = string.Empty;

                            if (response.MessageEntry != null && response.MessageEntry.General != null)
                            {
                                string msgId = response.MessageEntry.General.MessageID;
                                // The trace id becomes the last eight characters of the message
                                // id, so "ABCDEFGHIJKL" gives "EFGHIJKL". A missing id, or one
                                // shorter than eight characters, leaves the poll's previous
                                // TraceId in place.
                                if (msgId != null && msgId.Length >= 8)
                                {
                                    poll.TraceId = msgId.Substring(msgId.Length - 8);
                                }
                            }

                            // The interior entry records where the message came from and how to
                            // map it: the connector URL, the password, the correlation and the
                            // message id. It is added to the collection before any further step
                            // that can throw, so that later failures can still confirm this
                            // message by its correlation.
                            var messageImportInterior = new MessageImportInterior();
                            messageImportInterior.ImportDestinationMappings = importSource.DestinationMapping;
                            messageImportInterior.ImportSourceSettings = importSource.Settings;
                            messageImportInterior.ImportSourceType = importSource.ImportSourceType;
                            messageImportInterior.MessageConnectorId = poll.Connection.MessageConnectorUrl;
                            messageImportInterior.MessageConnectorPassword = poll.Connection.MessageConnectorPassword;
                            messageImportInterior.Correlation = response.MessageEntry.Correlation;
                            messageImportInterior.MessageId = response.MessageEntry.General.MessageID;

                            messageImport.MessageImportInteriorCollection.Add(messageImportInterior);
                            var documentsToImportOrderedList = new List<RecMessageAttachmentType>();
                            // The DirectReceive response is copied into a ViewMessageResponse so
                            // that the direct path can reuse the same checking, attachment and
                            // import methods as the ViewMessage path.
                            viewMessageResponse = new ViewMessageResponse();
                            viewMessageResponse.CombinedContent = response.CombinedContent;
                            viewMessageResponse.ImageView = response.ImageView;
                            viewMessageResponse.MessageEntry = response.MessageEntry;
                            viewMessageResponse.MessageHeader = response.MessageHeader;
                            viewMessageResponse.SelectedContent = response.SelectedContent;

                            // The checks run in a fixed order: response errors first, then
                            // building the ordered attachment list from the import content and the
                            // EML/MSG flags, then checking that list. Any exception here skips the
                            // import and goes to the catch block's confirmation logic.
                            CheckForErrors(viewMessageResponse);

                            documentsToImportOrderedList = PrepareAttachmentList(viewMessageResponse, importContent, isAddEML, isAddMSG);

                            CheckErrorsForAttachments(documentsToImportOrderedList);

                            // The resolved attachment list is stored in the class's
                            // messageAttachmentList field instead of a local variable, so
                            // ReadMessage and other members can reach it.
                            messageAttachmentList = this.ResolveMessageAttachmentList(
                                viewMessageResponse,
                                messageImport.MessageImportInteriorCollection[0]);

                            // ReadMessage imports the message, using the checked attachment order,
                            // and records the processed source files in the list that is then
                            // passed to DirectConfirm.
                            this.ReadMessage(
                               service,
                               viewMessageResponse,
                               messageImport.MessageImportInteriorCollection[0],
                               documentsToImportOrderedList,
                               processedSourceFiles);

                            // OK is sent only after a successful import, and its returned value is
                            // added to the elapsed time. The final true argument matches the
                            // createJobProcess flag that the failure paths pass.
                            receiveMessageElapsedTime +=
                                DirectConfirm(
                                    service,
                                    messageImportInterior,
                                    DirectConfirmStatus.OK,
                                    traceCorrelator,
                                    processedSourceFiles,
                                    viewMessageResponse,
                                    true);

                            // NoDelay lets the next poll run straight away, because more messages
                            // may be queued after a successful receive.
                            pollDelay = DirectModeConfiguration.PollDelay.NoDelay;
                        }
                        else
                        {
                            pollDelay = DirectModeConfiguration.PollDelay.IdleDelay;
                        }
                    }
                }

                #region exceptions

                catch (Exception e)
                {
                    // The failure is logged, recorded as the last error that InputDone receives,
                    // and stored on the poll as its connection error before any confirmation is
                    // tried.
                    Logger.LogMessage(poll.Input.LogPrefix + " Poll failed with exception: " + e.Message, LogCategory.Error);
                    SetLastError(e.Message, true);
                    poll.ConnectionError = e.Message;

                    // The failure-path confirmations and CreateStandard share this empty list, so
                    // no processed source files are reported for a failed message.
                    var ignoreCompleteMessage = new List<string>();

                    // This flag records whether a failed-import job was created, and it is
                    // forwarded to whichever DirectConfirm follows.
                    bool createJobProcess = false;

                    // A failed-import job is created only when a message was received and its
                    // destination mapping names a CreateJobProcess with a non-empty Id. Each link
                    // in the chain is checked for null before the Id is read.
                    if (messageImport.MessageImportInteriorCollection.Count > 0 &&
                        messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings != null &&
                        messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction != null &&
                        messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess != null &&
                        (!string.IsNullOrEmpty(messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess.Id)))
                    {
                        var documentsToImportOrderedList = new List<RecMessageAttachmentType>();

                        // CreateStandard receives the failure-path view response and an empty
                        // document list, so the job is built from whatever content the connector
                        // returned before the failure.
                        this.CreateStandard(
                            service,
                            viewMessageResponse,
                            messageImport.MessageImportInteriorCollection[0],
                            null,
                            documentsToImportOrderedList,
                            true,
                            true,
                            ignoreCompleteMessage);
                        createJobProcess = true;
                    }

                    if (e is FaultException)
                    {
                        // Retrieve the detail message from the FaultException
                        string faultExceptionMessage = string.Empty;

                        // The fault text comes from the exception's own message, or from the inner
                        // exception's message when the outer one is empty. If both are empty, the
                        // text stays an empty string, and that empty string is logged and sent
                        // with the confirmation.
                        if (string.IsNullOrEmpty(e.Message))
                        {
                            if (e.InnerException != null && !string.IsNullOrEmpty(e.InnerException.Message))
                            {
                                faultExceptionMessage = e.InnerException.Message;
                            }
                        }
                        else
                        {
                            faultExceptionMessage = e.Message;
                        }

                        TraceMessage(faultExceptionMessage, LogCategory.Warning);

                        // DELAY is sent when the counter is 1. In that case no further error is
                        // recorded, and the exception is not passed to the exception handler.
                        if (repeated == 1)
                        {
                            if (messageImport.MessageImportInteriorCollection.Count > 0)
                            {
                                receiveMessageElapsedTime +=
                                    DirectConfirm(
                                        service,
                                        messageImport.MessageImportInteriorCollection[0],
                                        DirectConfirmStatus.DELAY,
                                        faultExceptionMessage,
                                        ignoreCompleteMessage,
                                        viewMessageResponse,
                                        createJobProcess);
                            }
                        }
                        else
                        {
                            // On the REJECT path the last error is recorded again, the message is
                            // rejected with the fault text, and a UserException wrapping that text
                            // is passed to the exception handler.
                            SetLastError(e.Message, true);

                            if (messageImport.MessageImportInteriorCollection.Count > 0)
                            {
                                receiveMessageElapsedTime +=
                                    DirectConfirm(
                                        service,
                                        messageImport.MessageImportInteriorCollection[0],
                                        DirectConfirmStatus.REJECT,
                                        faultExceptionMessage,
                                        ignoreCompleteMessage,
                                        viewMessageResponse,
                                        createJobProcess);
                            }

                            UserException ue = ExceptionHandler.CreateUserException(faultExceptionMessage);
                            ExceptionHandler.ProcessException(true, ue);
                        }
                    }
                    else
                    {
                        // Retrieve the detail message from the other exceptions
                        if (repeated == 1)
                        {
                            if (messageImport.MessageImportInteriorCollection.Count > 0)
                            {
                                receiveMessageElapsedTime +=
                                    DirectConfirm(
                                        service,
                                        messageImport.MessageImportInteriorCollection[0],
                                        DirectConfirmStatus.DELAY,
                                        e.Message,
                                        ignoreCompleteMessage,
                                        viewMessageResponse,
                                        createJobProcess);
                            }
                        }
                        else
                        {
                            SetLastError(e.Message, true);

                            if (messageImport.MessageImportInteriorCollection.Count > 0)
                            {
                                receiveMessageElapsedTime +=
                                    DirectConfirm(
                                        service,
                                        messageImport.MessageImportInteriorCollection[0],
                                        DirectConfirmStatus.REJECT,
                                        e.Message,
                                        ignoreCompleteMessage,
                                        viewMessageResponse,
                                        createJobProcess);
                            }

                            ExceptionHandler.ProcessException(true, e);
                        }
                    }
                }

                #endregion

                #region post
                finally
                {
                    // This report runs on every path, including when the exception handler throws.
                    // It passes the chosen poll delay, the total elapsed milliseconds and the
                    // current last error, so the caller can schedule the next poll for this input.
                    directModeConfiguration.InputDone(
                        poll,
                        pollDelay,
                        receiveMessageElapsedTime,
                        this.GetLastError());
                }

                #endregion
            }
        }

        /// <summary>
        /// View the message.
        /// </summary>
        /// <param name="service">The ws data.</param>
        /// <param name="messageImport">Message Import Settings.</param>
        /// <param name="documentsToImportOrderedList">Name of the files coming back from MessageConnector.</param>
        /// <returns>View Message Response.</returns>
        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Required now")]
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1131:UseReadableConditions",
            Justification = "Reviewed.")]
        private ViewMessageResponse ViewMessage(
            tsl1Service service,
            MessageImport messageImport,
            out List<RecMessageAttachmentType> documentsToImportOrderedList)
        {
            // The method relies on the first interior entry already holding a destination mapping,
            // a correlation and the connector password. An empty collection throws when index 0 is
            // read. Because the request carries the stored correlation, the service returns that
            // known message instead of the next one waiting.
            this.TraceMessage("Import: Entering ViewMessage ...", LogCategory.Finest);

            // Create the View Message Request.
            short importContent = 0;
            bool isAddEML = false;
            bool isAddMSG = false;

            // Without email mappings, the import content is 0 and neither EML nor MSG is
            // requested. These are the same defaults the direct path uses.
            if (messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.EmailImportDestinationMappings != null)
            {
                importContent = messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.EmailImportDestinationMappings.ImportContent;
                isAddEML = messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.EmailImportDestinationMappings.IncludeMessageAsEMLFile;
                isAddMSG = messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.EmailImportDestinationMappings.IncludeMessageAsMSGFile;
            }

            ViewMessage viewMessage = new ViewMessage();

            // Passing false for direct mode means EML is requested only when the mappings ask for
            // it, and EML_EXCLUDE_ATTACHMENTS is never requested.
            viewMessage = this.SetUpViewMessage(
                messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings,
                importContent,
                false);

            // Obtain the Message-ID from the email Message Entry.
            viewMessage.Correlation = messageImport.MessageImportInteriorCollection[0].Correlation;

            // authentication
            if (!string.IsNullOrEmpty(messageImport.MessageImportInteriorCollection[0].MessageConnectorPassword))
            {
                service.credentials = GaltarixLicensing.GetLicenseElement("ViewMessage", "process", messageImport.MessageImportInteriorCollection[0].MessageConnectorPassword);
            }
            else
            {
                service.credentials = GaltarixLicensing.GetLicenseElement("ViewMessage");
            }

            this.TraceMessage("Sending ViewMessage request ...", LogCategory.Finest);
            // The request and the response are each passed to DumpMessage along with their type,
            // so the exchanged content can be traced.
            this.DumpMessage(typeof(ViewMessage), viewMessage, true);

            ViewMessageResponse vmr = service.ViewMessage(viewMessage);

            this.TraceMessage("Received server message response ...", LogCategory.Finest);
            this.DumpMessage(typeof(ViewMessageResponse), vmr, true);

            documentsToImportOrderedList = new List<RecMessageAttachmentType>();

            // The order of steps matches the direct path: check the response for errors, build the
            // ordered attachment list, then check that list. The out list is assigned before these
            // calls, and PrepareAttachmentList's result then replaces it.
            this.CheckForErrors(vmr);
            documentsToImportOrderedList = this.PrepareAttachmentList(vmr, importContent, isAddEML, isAddMSG);
            this.CheckErrorsForAttachments(documentsToImportOrderedList);
            this.TraceMessage("Import: Exiting ViewMessage ...", LogCategory.Finest);

            return vmr;
        }

        /// <summary>
        /// Sets up the view message request.
        /// </summary>
        /// <param name="importDestinationMappings">ImportDestinationMappings.</param>
        /// <param name="importContent">importContent.</param>
        /// <param name="isDirectMode">is Direct Mode.</param>
        /// <returns>returns view message.</returns>
        [SuppressMessage(
           "Microsoft.Maintainability",
           "CA1502:AvoidExcessiveComplexity",
           Justification = "Required now")]
        private ViewMessage SetUpViewMessage(
            DalsaTix.Core.Model.Capture.Import.ImportDestinationMappings importDestinationMappings,
            short importContent,
            bool isDirectMode)
        {
            // The view request is built from the destination mapping in three parts: select
            // options, an ordered list of selects, and image views. It also sets a combined PDF
            // view when converted documents are to be concatenated. Missing document-preparation
            // or email settings are replaced with new objects, so every flag is then read at its
            // default instead of failing on null.
            var msgConnectorSelectFactory = new MessageConnectorSelectFactory();
            ViewMessage viewMsg = new ViewMessage();
            string zipExtensions = string.Empty;
            string msOfficeExtensions = string.Empty;
            string extensions = string.Empty;
            DocumentPreparationSettings documentPreparationSettings = new DocumentPreparationSettings();
            EmailImportDestinationMappings emailImportDestinationMappings = new EmailImportDestinationMappings();

            if (importDestinationMappings.DocumentPreparationSettings != null)
            {
                documentPreparationSettings = importDestinationMappings.DocumentPreparationSettings;
            }

            if (importDestinationMappings.EmailImportDestinationMappings != null)
            {
                emailImportDestinationMappings = importDestinationMappings.EmailImportDestinationMappings;
            }

            var selectOptions = new SelectOptionsType();

            // Workaround for customers wanting to disable MSG/EML file extraction from within the importable XML.
            if (importDestinationMappings.DisableExtractionOfMsgAndEmlInXml)
            {
                selectOptions.ExtractEml = 1;
                selectOptions.ConvertMsgToEml = 1;
            }
            else
            {
                selectOptions.ExtractEml = -1;
                selectOptions.ConvertMsgToEml = 0;
            }

            if (documentPreparationSettings.IsPortfolioPdfEnabled)
            {
                msOfficeExtensions = ".pdf";
            }

            if (documentPreparationSettings.EnableZipExtraction)
            {
                zipExtensions = ".zip .rar .7z .tar .gz";
            }

            if (documentPreparationSettings.ExtractMSOfficeDocuments)
            {
                extensions = ".docx .doc .xls .xlsm .xlsx .pptx .ppt .rtf";
            }

            // The extension list is set only if at least one of the three features is on. Its
            // parts are joined with spaces and trimmed at the ends only. With just zip extraction
            // on, the result is ".zip .rar .7z .tar .gz". With portfolio PDF and Office extraction
            // on, ".pdf" and ".docx …" are joined with two spaces, because the empty zip part sits
            // between them.
            if (documentPreparationSettings.EnableZipExtraction || documentPreparationSettings.ExtractMSOfficeDocuments || documentPreparationSettings.IsPortfolioPdfEnabled)
            {
                selectOptions.ExtractFilesExtensionList = (msOfficeExtensions + " " + zipExtensions + " " + extensions).Trim();
            }

            viewMsg.SelectOptions = selectOptions;

            List<SelectType> select = new List<SelectType>();

            // Add TEXT body to message.
            SelectType textSelect = msgConnectorSelectFactory.CreateSelectForTextBody();
            // The text-body select is always first in the list, even when the import content is 4,
            // where it is the only select.
            select.Add(textSelect);

            // 80952:Getting pdf document when source is MSG/EML email then inputs will have a property called "Normalize documents to PDF/A format."
            // In this case we will be sending pdf/A attachments and we have to stop sending eml/msg attachments.
            // if we send eml/msg attachments then we are getting the eml/msg files in the output jobs along with the pdf so included custom code to stop sending eml/msg attachments.
            if (!documentPreparationSettings.NormalizeDocumentsToPdfA && importContent != 4)
            {
                // Add ORIGINAL message with all attachments
                SelectType orgSelect = msgConnectorSelectFactory.CreateSelectForOriginals(
                    importContent,
                    emailImportDestinationMappings,
                    documentPreparationSettings.FlattenXfaForms,
                    documentPreparationSettings.NormalizePdfToPdfA,
                    false,
                    documentPreparationSettings);

                select.Add(orgSelect);

                // When a message header is wanted in the body (a non-zero BodyMessageHeader) and
                // the import content is not 2, the select list changes. For an import content of
                // 3, the originals select is removed and replaced by the body-with-header select,
                // giving text, body, root XML. For other import contents, the originals select is
                // limited to attachments and the body select follows it, giving text, originals,
                // body, root XML.
                if (emailImportDestinationMappings.BodyMessageHeader != 0
                    && importContent != 2)
                {
                    if (importContent == 3)
                    {
                        select.Remove(orgSelect);
                    }
                    else
                    {
                        orgSelect.ApplyTo = SelectTypeApplyTo.ATTACHMENT;
                        orgSelect.ApplyToSpecified = true;
                    }

                    SelectType bodyEmailMesageSelect = msgConnectorSelectFactory.CreateSelectForBodyWithMessageHeader(
                        emailImportDestinationMappings.BodyMessageHeader,
                        documentPreparationSettings);
                    select.Add(bodyEmailMesageSelect);
                }
            }

            // The root XML select is added after the originals and body selects, and before any
            // converted selects. So for an import content of 3 with a header, the order is text
            // body, body with header, root XML.
            if (importContent != 4)
            {
                // Add XML from Email Header.
                select.Add(msgConnectorSelectFactory.CreateSelectForRootXml(emailImportDestinationMappings));
            }

            // The PDF/A path, used when the import content is not 4, replaces the originals with
            // attachments converted to PDF. It either lists them as separate selects or, when
            // concatenation is on, merges them into a combined view.
            if (documentPreparationSettings.NormalizeDocumentsToPdfA && importContent != 4)
            {
                if (!(documentPreparationSettings.ConcatenatePdfs))
                {
                    // Add CONVERTED attachments
                    SelectType convertedSelect = msgConnectorSelectFactory.CreateSelectForConvertAttachments(
                        SelectTypeRepresentationConvertTo.PDF,
                        importContent,
                        documentPreparationSettings.FlattenXfaForms,
                        documentPreparationSettings.NormalizePdfToPdfA,
                        true,
                        emailImportDestinationMappings,
                        false,
                        documentPreparationSettings);

                    select.Add(convertedSelect);

                    //// Fix for the issue, in output PDF "Email Body with image" page should present when "Original message" mode is chosen
                    if (emailImportDestinationMappings.BodyMessageHeader != 0
                        && importContent != 2)
                    {
                        if (importContent == 3)
                        {
                            select.Remove(convertedSelect);
                        }
                        else
                        {
                            convertedSelect.ApplyTo = SelectTypeApplyTo.ATTACHMENT;
                            convertedSelect.ApplyToSpecified = true;
                        }

                        SelectType bodyEmailMesageSelect = msgConnectorSelectFactory.CreateSelectForBodyWithMessageHeader(emailImportDestinationMappings.BodyMessageHeader, documentPreparationSettings);
                        select.Add(bodyEmailMesageSelect);
                    }
                }
                else
                {
                    // In concatenate mode, the converted select is not added to the select list.
                    // It only feeds the combined view built by CreateSelectConcatenatePDF, and the
                    // true argument marks it for concatenation.
                    SelectType convertedSelect = msgConnectorSelectFactory.CreateSelectForConvertAttachments(
                                SelectTypeRepresentationConvertTo.PDF,
                                importContent,
                                documentPreparationSettings.FlattenXfaForms,
                                documentPreparationSettings.NormalizePdfToPdfA,
                                true,
                                emailImportDestinationMappings,
                                true,
                                documentPreparationSettings);

                    SelectType bodyEmailMesageSelect = null;
                    // The body-with-header select is made only when a header is wanted and the
                    // import content is not 2. For an import content of 3, the converted select
                    // keeps its default scope instead of being limited to attachments.
                    if (emailImportDestinationMappings.BodyMessageHeader != 0
                    && importContent != 2)
                    {
                        if (importContent != 3)
                        {
                            convertedSelect.ApplyTo = SelectTypeApplyTo.ATTACHMENT;
                            convertedSelect.ApplyToSpecified = true;
                        }

                        bodyEmailMesageSelect = msgConnectorSelectFactory.CreateSelectForBodyWithMessageHeader(emailImportDestinationMappings.BodyMessageHeader, documentPreparationSettings);
                    }

                    // When BodyMessageHeader is neither 3 nor 4, the body select, which may be
                    // null, goes into the combined view. When it is 3 or 4, the combined view is
                    // built without the body, and the body select is added to the select list as a
                    // separate item.
                    if (emailImportDestinationMappings.BodyMessageHeader != 3 && emailImportDestinationMappings.BodyMessageHeader != 4)
                    {
                        CombinedViewType[] combinedViewEntries = msgConnectorSelectFactory.CreateSelectConcatenatePDF(
                                importContent,
                                documentPreparationSettings,
                                convertedSelect,
                                bodyEmailMesageSelect);
                        viewMsg.CombinedView = combinedViewEntries;
                    }
                    else
                    {
                        CombinedViewType[] combinedViewEntries = msgConnectorSelectFactory.CreateSelectConcatenatePDF(
                                importContent,
                                documentPreparationSettings,
                                convertedSelect,
                                null);
                        viewMsg.CombinedView = combinedViewEntries;

                        //// Include EmailBodyImage attachment.
                        select.Add(bodyEmailMesageSelect);
                    }
                }
            }

            // The select array is taken here, so it holds the selects in the order in which they
            // were added above.
            viewMsg.Select = select.ToArray();

            List<ImageViewType> imageViews = new List<ImageViewType>();

            // For Email type or in Direct mode
            if (emailImportDestinationMappings.IncludeMessageAsEMLFile | isDirectMode)
            {
                ImageViewType imageViewEml = new ImageViewType();
                imageViewEml.Format = ImageViewTypeFormat.EML;
                imageViewEml.AcceptBinaryReference = 1;
                imageViews.Add(imageViewEml);
            }

            // Get consistent "composite" representation regardless of mode. Specifically-
            // Best source message representation (whatever that is.)
            // An exact match of the input in a form Ascent understands.
            // The best source message representation with attachments stripped out.
            if (isDirectMode)
            {
                ImageViewType imageViewEml = new ImageViewType();
                imageViewEml.Format = ImageViewTypeFormat.EML_EXCLUDE_ATTACHMENTS;
                imageViewEml.AcceptBinaryReference = 1;
                imageViews.Add(imageViewEml);
            }

            // For Email type
            // we need to set View Image as per the value of Input Source UI in Import Source screen
            if (emailImportDestinationMappings.IncludeMessageAsMSGFile)
            {
                ImageViewType imageViewMsg = new ImageViewType();
                imageViewMsg.Format = ImageViewTypeFormat.MSG;
                imageViewMsg.AcceptBinaryReference = 1;
                imageViews.Add(imageViewMsg);
            }

            // The ImageView property is set only when at least one format was requested. Otherwise
            // it is left untouched on the new request.
            if (imageViews.Count > 0)
            {
                viewMsg.ImageView = imageViews.ToArray();
            }

            return viewMsg;
        }
    }
}
