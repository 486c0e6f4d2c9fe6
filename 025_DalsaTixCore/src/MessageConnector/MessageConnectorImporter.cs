/*
 * Imports messages from a message connector service into capture, either one stored message at a
 * time or as a direct-mode worker that drains every waiting input. The static ProcessMessage is
 * the entry point. In direct mode, DirectReceive pulls inputs from the DirectModeConfiguration and
 * hands each to a fresh importer. Otherwise a fresh importer runs StorageReceive, which views the
 * message, resolves the archive path and attachment list, reads it and confirms it over a SOAP
 * service. On failure it confirms REJECT or DELAY depending on the retry settings. Passive
 * connectors are checked by SetupConnectors at most once every two minutes and not at all after
 * SetStopping, using a mutex and timestamp shared by all instances; instance fields hold the last
 * error recorded through SetLastError.
 */
namespace DalsaTix.Core.MessageConnector
{
    #region References

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.MessageConnector;
    using DalsaTix.Core.Scripting;
    using DalsaTix.Core.Worker.ConnectorService;
    using DalsaTix.Core.TestingService2;
    using DalsaTix.Core.Worker.ThreadPools;
    using System;
    using System.CodeDom;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Json;
    using System.Security;
    using System.ServiceModel;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using MailKit.Security;
    #endregion References

    /// <summary>
    /// MessageConnectorImporter handles routing a message to specified project and batch classes.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "for Port")]
    public partial class MessageConnectorImporter
    {
        #region Data

        /// <summary>
        /// When messages are downloaded, they are stored in a temporary location defined
        /// by this property. The Archive path will then be resolved to replace variable
        /// text (e.g. $PROJECT, $DOCPATH, ...) based on the message's metadata.
        /// </summary>
        private string resolvedArchivePath;

        /// <summary>
        /// The message connector URL.
        /// </summary>
        private string messageConnectionUrl;

        /// <summary>
        /// List of token separated attachment files.
        /// </summary>
        private string messageAttachmentList;

        /// <summary>
        /// Bool variable to check whether the last sync had any error or not.
        /// </summary>
        private bool containsError = false;

        /// <summary>
        /// Bool variable to check whether to reject the message or not.
        /// </summary>
        private bool rejectMessage = false;
        #endregion Data

        /// <summary>
        /// free all open connections.
        /// </summary>
        public static void SetStopping()
        {
            // Takes the shared mutex so this write is ordered with SetupConnectors, which reads
            // the flag under the same lock before deciding to run.
            lock (mutex)
            {
                // From now on SetupConnectors returns at once without checking any passive input.
                isStopping = true;
            }

            // The half-second pause runs after the lock is released, so it blocks only the caller
            // and not threads waiting on the mutex.
            System.Threading.Thread.Sleep(500);
        }

        #region Passive Connectors
        /// <summary>
        /// Function to process the passive connection
        /// </summary>
        /// <param name="importConnection">export connection</param>
        /// <param name="service">web service</param>
        public void SetupConnector(ImportConnection importConnection, albinService service)
        {
            // A null connection is ignored: nothing is traced, enabled or stored.
            if (null != importConnection)
            {
                this.TraceMessage("Setting up the connector ...", LogCategory.Information);

                // Features are enabled before the passive inputs are set up.
                this.EnableFeatures(importConnection);

                PassiveInputsProcessor passiveInputsProcessor = new PassiveInputsProcessor();
                // Only the first connector in the collection is used; its password and URL apply
                // to all the connection's import sources.
                ImportMessageConnector connector = importConnection.Settings.MessageConnectorCollection[0];
                // The final false argument is passed as given; the connector password travels with
                // the import sources into the passive setup.
                passiveInputsProcessor.SetupPassiveInputs(importConnection.ImportSources, service, connector.MessageConnectionPassword, false);
                // The URL is kept on this instance for the rest of its work.
                this.messageConnectionUrl = connector.MessageConnectionUrl;
            }
        }

        /// <summary>
        /// Function to process the passive connection
        /// </summary>
        /// <param name="importConnections">import connections</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        public void SetupConnectors(ImportConnectionCollection importConnections)
        {
            // The stop flag and the last-check timestamp are read and updated under one lock, so
            // two concurrent callers cannot both pass the throttle.
            lock (mutex)
            {
                // do the check 2 min
                if (MessageConnectorImporter.isStopping || MessageConnectorImporter.lastPassiveInputCheck.AddMinutes(2) > DateTime.Now)
                {
                    // Throttle example: if the last check was 90 seconds ago, last check plus 2
                    // minutes is still in the future and the call returns; after 2 minutes it
                    // proceeds.
                    return;
                }
                // The timestamp is advanced before any work, so even a run that fails on every
                // connection defers the next check by two minutes.
                MessageConnectorImporter.lastPassiveInputCheck = DateTime.Now;
            }

            TraceMessage("Checking passive inputs and licenses at " + MessageConnectorImporter.lastPassiveInputCheck.ToString(CultureInfo.InvariantCulture), LogCategory.Information);

            // With a null collection the timestamp has still been advanced and the trace written,
            // but nothing is checked.
            if (null != importConnections)
            {

                TraceMessage("Setting up the connector ...", LogCategory.Information);

                PassiveInputsProcessor passiveInputsProcessor = new PassiveInputsProcessor();
                // Each connection is handled in its own try block, so one failure is reported and
                // the loop moves on to the next connection.
                foreach (ImportConnection importConnection in importConnections)
                {
                    try
                    {
                        // Connections not in passive mode are skipped without any trace.
                        if (importConnection.Settings.ConnectionMode == ConnectionMode.Passive)
                        {
                            this.EnableFeatures(importConnection);
                            passiveInputsProcessor.CheckPassiveInputAccountStatus(importConnection);
                        }
                    }
                    catch (System.Net.WebException webEx)
                    {
                        TraceMessage("Connector throws connection error... trying to process next connector ... ", LogCategory.Information);
                        // Web errors judged to be connection failures are reported as a
                        // ConnectionLost user exception; any other web error is processed as it
                        // is.
                        if (IsConnectionException(webEx))
                        {
                            var userEx = ExceptionHandler.CreateUserException(ApplicationError.ConnectionLost, webEx);
                            ExceptionHandler.ProcessException(true, userEx);
                        }
                        else
                        {
                            ExceptionHandler.ProcessException(webEx);
                        }
                    }

                    catch (Exception ex)
                    {
                        // Any other exception is reported the same way and does not stop the loop.
                        TraceMessage("Connector throws connection error... trying to process next connector ... ", LogCategory.Information);
                        ExceptionHandler.ProcessException(ex);
                    }
                }
            }
        }
        #endregion

        #region Common Methods

        /// <summary>
        /// Static entry point that picks direct or storage mode from the import and logs private
        /// memory before and after, so the growth of one call can be read off the two log lines.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static void ProcessMessage(MessageImport messageImport, DirectModeConfiguration directModeConfiguration = null)
        {
            // A null import is rejected before anything is logged or processed.
            ArgumentValidator.ValidateForNotNull(nameof(messageImport), messageImport);

            Logger.LogMessage(
                String.Format(
                    CultureInfo.InvariantCulture,
                    "ProcessMessage() START: Private Bytes : {0}",
                    Process.GetCurrentProcess().PrivateMemorySize64),
                LogCategory.Information);

            // Direct mode?
            if (messageImport.DirectModeWorker)
            {
                // Direct worker: Receive all waiting messages.
                DirectReceive(directModeConfiguration, messageImport.SetWorkerThreadTimeoutCallback);
            }
            else
            {
                // A new importer per message keeps instance state such as error flags, archive
                // path and attachment list from carrying over between messages.
                MessageConnectorImporter messageConnectorImporter = new MessageConnectorImporter();

                // process message in storage mode
                messageConnectorImporter.StorageReceive(messageImport);
            }

            // Only reached on normal return; when StorageReceive rethrows, the END line is not
            // logged.
            Logger.LogMessage(
                String.Format(
                    CultureInfo.InvariantCulture,
                    "ProcessMessage() END: Private Bytes : {0}",
                    Process.GetCurrentProcess().PrivateMemorySize64),
                LogCategory.Information);
        }

        /// <summary>
        /// Prints the trace message.
        /// </summary>
        /// <param name="logString">Log string to be printed.</param>
        /// <param name="logCategory">Category under which to print log.</param>
        private void TraceMessage(string logString, LogCategory logCategory = LogCategory.Information)
        {
            // Thin wrapper; every trace from this class goes through the shared Logger.
            Logger.LogMessage(logString, logCategory);
        }

        /// <summary>
        /// This function is used to set Last Error properties.
        /// </summary>
        /// <param name="description">Description of the error.</param>
        /// <param name="reject">True if the message is to be rejected, False otherwise.</param>
        private void SetLastError(String description, bool reject = false)
        {
            // Marks that an error occurred; nothing in this method clears it.
            this.containsError = true;
            // Overwritten on every call, so a later call with the default false clears an earlier
            // reject request.
            this.rejectMessage = reject;
            // Only the latest description is kept; earlier ones are replaced.
            this.lastErrorDescription = description;
        }

        /// <summary>
        /// This function is used to get Last Error properties.
        /// </summary>
        /// <returns>Last Error Description.</returns>
        private string GetLastError()
        {
            // Returns the description stored by the most recent SetLastError.
            return this.lastErrorDescription;
        }

        /// <summary>
        /// This function is used to get dump of passed object in string.
        /// </summary>
        /// <param name="typeOfObject">Type of the object to dump.</param>
        /// <param name="obj">Object to dump.</param>
        /// <param name="isAddTraceLine">boolean property to add dump begin and end text.</param>
        /// <returns>Object dump.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Neeeded for now.")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2202:Do not dispose objects multiple times",
            Justification = "Neeeded for now.")]
        private string DumpMessage(Type typeOfObject, Object obj, bool isAddTraceLine = true)
        {
            // The builder is returned even when serialization fails partway, so the caller can get
            // a partial dump.
            StringBuilder stringBuilder = new StringBuilder();

            try
            {
                if (isAddTraceLine)
                {
                    stringBuilder.AppendLine("-----------Dump Begin-----------------------------");
                }

                XmlSerializer xmlSerializer = null;

                // Serializers are cached by the type's full name, so each type gets one serializer
                // shared by all instances.
                string typeName = typeOfObject.ToString();

                // A cached serializer is reused; a null result means none has been built yet for
                // this type.
                xmlSerializer = (XmlSerializer)MessageConnectorImporter.serializersTable[typeName];

                if (xmlSerializer == null)
                {
                    // The override marks the attachment's BinaryContent as ignored, so attachment
                    // bytes never appear in the dump text.
                    XmlAttributeOverrides overrides = new XmlAttributeOverrides();
                    XmlAttributes attrs = new XmlAttributes();
                    attrs.XmlIgnore = true;

                    overrides.Add(typeof(RecMessageAttachmentType), "BinaryContent", attrs);

                    // A serializer built with attribute overrides is costly to create, which is
                    // why the result is stored in the static table below.
                    xmlSerializer = new XmlSerializer(typeOfObject, overrides);

                    // Stored under the same type-name key used for the lookup above.
                    MessageConnectorImporter.serializersTable[typeName] = xmlSerializer;
                }


                using (MemoryStream memStream = new MemoryStream())
                {
                    using (XmlTextWriter textWriter = new XmlTextWriter(memStream, Encoding.UTF8))
                    {
                        // Indented output with two spaces per level keeps the logged dump
                        // readable.
                        textWriter.Formatting = Formatting.Indented;
                        textWriter.Indentation = 2;
                        xmlSerializer.Serialize(textWriter, obj);

                        char[] charArray = null;

                        // The stream is rewound so the reader starts at the first serialized byte;
                        // the reader picks up the encoding from the byte order mark written by the
                        // UTF-8 writer.
                        memStream.Position = 0;

                        using (StreamReader reader = new StreamReader(memStream))
                        {
                            while (reader.Peek() >= 0)
                            {
                                // Text is read in chunks of up to 32768 chars and each chunk is
                                // appended with a line break. For example, 70000 chars give chunks
                                // of 32768, 32768 and 4464, so two extra breaks can fall inside
                                // the XML.
                                charArray = new char[32768];
                                int charCount = reader.Read(charArray, 0, charArray.Length);
                                string s = new string(charArray, 0, charCount);
                                stringBuilder.AppendLine(s);
                            }
                        }
                    }
                }

                if (isAddTraceLine)
                {
                    stringBuilder.AppendLine("-----------Dump End-------------------------------------");
                }
            }
            catch (Exception ex)
            {
                // Serialization errors are logged and swallowed; the method still returns whatever
                // was built.
                this.TraceMessage(ex.Message, LogCategory.Exception);
            }
            finally
            {
                // In the finally block the dump is logged even after an exception, but only when
                // trace lines are on; otherwise it is just returned.
                if (isAddTraceLine)
                {
                    this.TraceMessage(stringBuilder.ToString(), LogCategory.Information);
                }
            }

            return stringBuilder.ToString();

        }

        #endregion Common Methods

        #region Storage Mode Methods

        /// <summary>
        /// Process a message.
        /// </summary>
        /// <param name="messageImport">Message to process.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required now")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private void StorageReceive(MessageImport messageImport)
        {
            // Storage mode works on the first interior entry only; other entries in the collection
            // are not read here.
            this.TraceMessage("Start Message ProcessIng ...", LogCategory.Information);

            tsl1Service service = null;
            ViewMessageResponse response = null;
            List<string> jobIdList = new List<string>();

            // Both retry values are read before the try, so a missing entry or null mapping here
            // goes to the caller unhandled. A zero in either one later selects the reject path.
            int retryTimes = messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.ErrorHandlingSettings.RetryOnImportErrorForStorage;
            int openRetries = messageImport.MessageImportInteriorCollection[0].OpenRetries;

            try
            {
                // The certificate check is applied before the service is created and called.
                CertificateHelper.ApplyCertificateCheck();

                service = new tsl1Service();

                // A configured timeout of 0 means the service's -1 value is used.
                if (messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.ErrorHandlingSettings.MessageConnectorServiceTimeout == 0)
                {
                    service.Timeout = -1; //default
                }
                else
                {
                    // Seconds are converted to milliseconds, for example 30 gives 30000. The
                    // checked multiply throws on overflow above 2147483 seconds, and the catch
                    // below handles that like any other failure.
                    service.Timeout = checked(messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.ErrorHandlingSettings.MessageConnectorServiceTimeout * 1000); //conver to milliseconds
                }

                // The service endpoint is the connector id followed by the fixed SOAP path.
                service.Url = messageImport.MessageImportInteriorCollection[0].MessageConnectorId + "/soap/tsl";

                // Increase the worker thread's expiration time because the following operations might take a while.
                if (messageImport.SetWorkerThreadTimeoutCallback != null)
                {
                    // The worker thread's timeout is extended before the view, read and confirm
                    // calls begin.
                    messageImport.SetWorkerThreadTimeoutCallback(CoreWorkerSettings.DirectIngestTimeoutInSeconds);
                }

                List<RecMessageAttachmentType> lstMessageAttachmentType;
                // ViewMessage fills both the response and the attachment list that ReadMessage
                // needs later.
                response = this.ViewMessage(service, messageImport, out lstMessageAttachmentType);

                this.TraceMessage("Resolving Archive Path ...", LogCategory.Information);
                // The archive path depends on the destination mappings and message id, so it is
                // resolved after the view and before reading.
                this.ResolveArchivePath(messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings, messageImport.MessageImportInteriorCollection[0].MessageId);
                // The attachment list is built from the view response and kept on the instance.
                this.messageAttachmentList = this.ResolveMessageAttachmentList(response, messageImport.MessageImportInteriorCollection[0]);

                this.TraceMessage("Calling Read Message function ...", LogCategory.Information);

                // The same job id list is passed to ReadMessage and then to ConfirmMessage below.
                this.ReadMessage(service, response, messageImport.MessageImportInteriorCollection[0], lstMessageAttachmentType, jobIdList);

                this.TraceMessage("Read Message call is successful ...", LogCategory.Information);

                this.TraceMessage("Calling Confirm Message function ...", LogCategory.Information);

                // The success path ends with this confirm; reaching it means no step above threw.
                this.ConfirmMessage(service, response, messageImport.MessageImportInteriorCollection[0], jobIdList, true);

                this.TraceMessage("Confirm Message call is successful ...", LogCategory.Information);
            }
            catch (Exception ex)
            {
                // The error is recorded with reject set straight away, even when the outcome below
                // is only a DELAY.
                this.SetLastError(ex.Message, true);

                // A fresh job id list is used here; the one from the success path is not reused.
                List<string> listJobIds = new List<string>();
                bool isJobCreated = false;
                bool isCreateJobAction = false;
                // Service faults get their text from the message, or from the inner exception when
                // the message is empty; if both are empty the text stays empty.
                if (ex is FaultException)
                {
                    string exceptionText = string.Empty;

                    if (string.IsNullOrEmpty(ex.Message))
                    {
                        if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                        {
                            exceptionText = ex.InnerException.Message;
                        }
                    }
                    else
                    {
                        exceptionText = ex.Message;
                    }

                    this.TraceMessage(exceptionText, LogCategory.Warning);

                    // Zero remaining retries in either setting means the message is rejected;
                    // otherwise it is confirmed with DELAY.
                    if (retryTimes == 0 || openRetries == 0)
                    {
                        // A failure job is created only when the failed import action names a
                        // create-job process with both id and name. The response passed may still
                        // be null if ViewMessage itself failed.
                        if (messageImport.MessageImportInteriorCollection.Count > 0 && messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings != null &&
                            messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction != null && messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess != null &&
                            !string.IsNullOrEmpty(messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess.Id) && !string.IsNullOrEmpty(messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess.Name))
                        {
                            List<RecMessageAttachmentType> lstMessageAttachmentType = new List<RecMessageAttachmentType>();
                            this.CreateStandard(service, response, messageImport.MessageImportInteriorCollection[0], null, lstMessageAttachmentType, true, false, listJobIds);
                            isJobCreated = true;
                            isCreateJobAction = true;
                        }

                        this.SetLastError(ex.Message, true);
                        // The REJECT confirmation carries any created job ids and the two flags
                        // telling whether a failure job was made.
                        this.ConfirmMessage(service, response, messageImport.MessageImportInteriorCollection[0], ConfirmMessageStatus.REJECT, exceptionText, listJobIds, isJobCreated, isCreateJobAction);

                        // The fault text is wrapped in a user exception, reported, and then thrown
                        // to the caller.
                        UserException messageConnectorUserException = ExceptionHandler.CreateUserException(exceptionText);
                        ExceptionHandler.ProcessException(true, messageConnectorUserException);

                        throw messageConnectorUserException;
                    }
                    else
                    {
                        // With DELAY the exception is swallowed, so the caller sees a normal
                        // return.
                        this.ConfirmMessage(service, response, messageImport.MessageImportInteriorCollection[0], ConfirmMessageStatus.DELAY, exceptionText, listJobIds, isJobCreated, isCreateJobAction);
                    }
                }
                else
                {

                    // Other exceptions follow the same reject-or-delay rule, using the raw
                    // exception message as the note.
                    if (retryTimes == 0 || openRetries == 0)
                    {

                        if (messageImport.MessageImportInteriorCollection.Count > 0 && messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings != null &&
                            messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction != null && messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess != null
                             && !string.IsNullOrEmpty(messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess.Id) && !string.IsNullOrEmpty(messageImport.MessageImportInteriorCollection[0].ImportDestinationMappings.FailedImportAssociatedAction.CreateJobProcess.Name))
                        {
                            List<RecMessageAttachmentType> lstMessageAttachmentType = new List<RecMessageAttachmentType>();
                            this.CreateStandard(service, response, messageImport.MessageImportInteriorCollection[0], null, lstMessageAttachmentType, true, false, listJobIds);
                            isJobCreated = true;
                            isCreateJobAction = true;
                        }

                        this.SetLastError(ex.Message, true);
                        // Same REJECT confirmation as the fault path, with the exception message
                        // as the note.
                        this.ConfirmMessage(service, response, messageImport.MessageImportInteriorCollection[0], ConfirmMessageStatus.REJECT, ex.Message, listJobIds, isJobCreated, isCreateJobAction);

                        ExceptionHandler.ProcessException(true, ex);

                        // Rethrows with the original stack trace intact.
                        throw;
                    }
                    else
                    {
                        // Exception swallowed after the DELAY confirmation; the caller sees a
                        // normal return.
                        this.ConfirmMessage(service, response, messageImport.MessageImportInteriorCollection[0], ConfirmMessageStatus.DELAY, ex.Message, listJobIds, isJobCreated, isCreateJobAction);
                    }
                }
            }
            finally
            {
                // Only the local reference is cleared; the service object is not disposed here.
                if (null != service)
                {
                    service = null;
                }
            }
        }

        #endregion Storage Mode Methods

        #region Direct Mode Methods

        /// <summary>
        /// MC call DirectConfirm method in immediately
        /// </summary>
        /// <param name="service">Message service to use.</param>
        /// <param name="messageImport">Message to confirmr.</param>
        /// <param name="status">Direct Import Status.</param>
        /// <param name="statusMessage">Status message.</param>
        /// <param name="jobIdList">The list of created jobids.</param>
        /// <param name="response">The message get from ViewMessage.</param>
        /// <param name="isRaiseEvent">The flag that indicates if raise event.</param>
        /// <returns>Confirmation duration in milliseconds</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DirectConfirm")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        private long DirectConfirm(tsl1Service service, MessageImportInterior messageImport, DirectConfirmStatus status, string statusMessage, List<string> jobIdList, ViewMessageResponse response, bool isRaiseEvent = true)
        {
            // One second between polls; also used below as the milliseconds-per-second factor for
            // the deadline.
            const int pollIntervallMs = 1000;

            this.TraceMessage("Calling DirectConfirm Message function ...", LogCategory.Information);

            // Start tick for the duration this method returns.
            long startConfirmTicks = DirectModeConfiguration.TickCount64;
            long endConfirmTicks = 0;

            try
            {
                string eventType = string.Empty;
                bool isProcessError = false;

                // Deadline is now plus 1000 times the configured seconds, for example 30 seconds
                // gives 30000 ms from now.
                long endTimestamp = DirectModeConfiguration.TickCount64 + (pollIntervallMs * CoreWorkerSettings.DirectIngestConfirmTimeoutInSeconds);

                ConfirmMessage confirm = new ConfirmMessage();
                confirm.Correlation = messageImport.Correlation;
                // Maps the direct status onto the notification status; any other value leaves the
                // confirm object's default status.
                if (status == DirectConfirmStatus.OK)
                {
                    confirm.Status = ConfirmMessageStatus.OK;
                }
                else if (status == DirectConfirmStatus.REJECT)
                {
                    confirm.Status = ConfirmMessageStatus.REJECT;
                }
                else if (status == DirectConfirmStatus.DELAY)
                {
                    confirm.Status = ConfirmMessageStatus.DELAY;
                }

                // The notification goes out once, before polling starts, and never for DELAY.
                if (confirm.Status != ConfirmMessageStatus.DELAY)
                {
                    this.SendNotification(
                       service,
                       response,
                       confirm,
                       messageImport,
                       true);
                }


                bool wait;
                DirectConfirmResponseProcessed confirmationStatus;
                do
                {
                    // A new request, header and tenant are built on each attempt.
                    DirectConfirm directConfirm = new DirectConfirm();
                    // soap header
                    ClientInfoType ci = new ClientInfoType();
                    ci.Tenant = GlobalSettings.GetTenantCode();
                    directConfirm.ClientInfo = ci;

                    if (!string.IsNullOrEmpty(statusMessage))
                    {
                        directConfirm.Note = statusMessage;
                    }
                    directConfirm.Correlation = messageImport.Correlation;
                    directConfirm.Status = status;
                    // soap header end

                    if (!string.IsNullOrEmpty(messageImport.MessageConnectorPassword))
                    {
                        service.credentials = GaltarixLicensing.GetLicenseElement("DirectConfirm", "process", messageImport.MessageConnectorPassword);
                    }
                    else
                    {
                        service.credentials = GaltarixLicensing.GetLicenseElement("DirectConfirm");
                    }

                    // Reset to UNKNOWN so that a failed call or a null response both count as
                    // UNKNOWN.
                    confirmationStatus = DirectConfirmResponseProcessed.UNKNOWN;
                    try
                    {
                        DirectConfirmResponse dirConfResponse = service.DirectConfirm(directConfirm);
                        if (dirConfResponse != null)
                        {
                            confirmationStatus = dirConfResponse.Processed;
                        }

                        Logger.LogMessage("DirectConfirm response=" + confirmationStatus.ToString(), LogCategory.Information);
                    }
                    catch (Exception ex)
                    {
                        // Call failures are logged and swallowed so the loop can decide whether to
                        // try again.
                        Logger.LogMessage("DirectConfirm call failed with exception " + ex.Message, LogCategory.Information);
                    }

                    wait = false;
                    // NO and UNKNOWN keep polling while another interval fits before the deadline;
                    // any other answer ends the loop at once.
                    if (confirmationStatus == DirectConfirmResponseProcessed.NO || confirmationStatus == DirectConfirmResponseProcessed.UNKNOWN)
                    {
                        if (confirmationStatus == DirectConfirmResponseProcessed.UNKNOWN)
                        {
                            // Once set, this stays true even if a later attempt succeeds.
                            isProcessError = true;
                        }

                        // Example with a 30000 ms window: at 29500 ms elapsed, 29500 plus 1000 is
                        // past the deadline, so polling stops and the last status stands.
                        if ((DirectModeConfiguration.TickCount64 + pollIntervallMs) < endTimestamp)
                        {
                            System.Threading.Thread.Sleep(pollIntervallMs);
                            wait = true;
                        }
                    }
                // Retry if still pending.
                } while (wait);


                // IMPORTDUPLICATE only when the final answer is NOTFOUND and no attempt came back
                // UNKNOWN; an UNKNOWN followed by NOTFOUND gives IMPORTRUN.
                eventType = (confirmationStatus == DirectConfirmResponseProcessed.NOTFOUND && !isProcessError) ? "IMPORTDUPLICATE" : "IMPORTRUN";

                endConfirmTicks = DirectModeConfiguration.TickCount64;

                // The event is skipped for DELAY or when the caller turned raising off.
                if (confirm.Status != ConfirmMessageStatus.DELAY && isRaiseEvent)
                {
                    this.RaiseEvent(jobIdList, eventType);
                }
            }
            catch (Exception ex)
            {
                // Outer failures are logged and swallowed; the end tick stays 0, so the duration
                // below is measured up to now.
                Logger.LogMessage("DirectConfirm failed with exception " + ex.Message, LogCategory.Information);
            }

            // Duration from start to the end tick, or to the current tick when the end was never
            // reached.
            long duration = (endConfirmTicks == 0 ? DirectModeConfiguration.TickCount64 : endConfirmTicks) - startConfirmTicks;
            this.TraceMessage(string.Format(CultureInfo.InvariantCulture, "DirectConfirm Message call is done (MC duration={0}ms) ...", duration), LogCategory.Information);

            return duration;
        }

        /// <summary>
        /// Message receiver thread loop. Fetches all waiting inputs and processes them one by one
        /// until no further input is available.
        /// </summary>
        /// <param name="directModeConfiguration">ConfigurationObject.</param>
        /// <param name="setWorkerThreadTimeoutCallback">Callback function</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DirectReceive")]
        private static void DirectReceive(DirectModeConfiguration directModeConfiguration, Action<int> setWorkerThreadTimeoutCallback)
        {
            try
            {
                DirectModePoll directModeImport;
                // Both tick values start equal.
                long currentTicks = DirectModeConfiguration.TickCount64;
                long lastTicks = currentTicks;

                // Start and end notifications pair up: the finally block reports termination even
                // if processing throws.
                directModeConfiguration.WorkerThreadStarted(currentTicks);
                // The loop runs until GetNextInput returns null. The current-ticks argument stays
                // at the loop's start time, while last-ticks advances after each message.
                while ((directModeImport = directModeConfiguration.GetNextInput(currentTicks, lastTicks)) != null)
                {
                    // A fresh importer per input keeps error flags and paths from one message out
                    // of the next.
                    MessageConnectorImporter importer = new MessageConnectorImporter();
                    importer.DirectReceiveOneMessage(directModeConfiguration, setWorkerThreadTimeoutCallback, directModeImport);
                    lastTicks = DirectModeConfiguration.TickCount64;
                }
            }
            finally
            {
                // Runs on every exit path, including an exception from an input.
                directModeConfiguration.WorkerThreadTerminates();
            }
        }

        #endregion
    }
}
