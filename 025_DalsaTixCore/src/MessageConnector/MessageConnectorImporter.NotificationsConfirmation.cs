/*
 * Finishes the import of a message fetched from the message connector. It turns reception and
 * attachment faults into the importer's last error, sorts configured import variables into job,
 * document and folder fields, and confirms the message back to the connector. Confirmation first
 * attaches an archive (folder-export) request to the ConfirmMessage object, chosen by status and
 * the containsError flag. It then sets credentials on the tsl1Service, calls ConfirmMessage, and
 * can raise the IMPORTRUN event for the job ids. Notification emails are built from a per-outcome
 * template resolved against the ViewMessageResponse and sent through the server integration
 * service. State shared with the rest of the class includes containsError, rejectMessage, the
 * last-error text and resolvedArchivePath, which the archive request reads as its path prefix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Worker.ConnectorService;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.MessageConnector;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using VariableType = DalsaTix.Core.Model.Enumerations.VariableType;

namespace DalsaTix.Core.MessageConnector
{
    #region MessageConnectorImporter implementation

    public partial class MessageConnectorImporter
    {
        #region Notification

        /// <summary>
        /// Builds and sends one notification email for the confirmed outcome. Status OK selects the
        /// success template, or the partial template when containsError is set. REJECT selects the
        /// failed template and marks the message as rejected, and any other status keeps the empty
        /// settings object created below. It returns without sending when the chosen settings are
        /// null or To, CC and Bcc are all empty. The channel factory is disposed in the finally
        /// block whether sending succeeds or throws.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        private void SendNotification(
            tsl1Service service,
            ViewMessageResponse response,
            ConfirmMessage confirmStatus,
            MessageImportInterior messageImport,
            bool isDirectMode)
        {
            TraceMessage("Entering SendNotification", LogCategory.Trace);
            EmailNotificationImportSettings emailNotificationImportSettings;
            // Starts as an empty settings object so that a status with no matching case, or a
            // missing template, still has an instance. A template found below replaces it with the
            // DeepCopy result, and that returned instance is the one whose body script is edited
            // later.
            EmailNotificationImportSettings emailNotificationImportSetting = new EmailNotificationImportSettings();
            bool rejectMessage = false;

            // Declared outside the try so the finally block can dispose whatever factory was
            // created, even if channel creation or sending throws.
            CoreServiceChannelFactory<IServerIntegrationService> channelFactory = null;
            try
            {
                channelFactory = CoreServicesCommunicator.CreateCoreServerIntegrationServiceChannelFactory();
                IServerIntegrationService serverIntegrationService = channelFactory.CreateChannel();

                switch (confirmStatus.Status)
                {
                    case ConfirmMessageStatus.OK:
                        if (!this.containsError)
                        {
                            TraceMessage("Sending email notification to the configured recipients for sucessful import", LogCategory.Trace);
                            // Any null link in this chain leaves emailNotificationImportSettings
                            // null, so the empty default object is kept.
                            emailNotificationImportSettings = messageImport?.ImportDestinationMappings?.ErrorHandlingSettings?.EmailImportOkNotification;
                            if (emailNotificationImportSettings != null)
                            {
                                emailNotificationImportSetting = emailNotificationImportSettings.DeepCopy(emailNotificationImportSettings);
                            }
                        }
                        else
                        {
                            TraceMessage("Sending email notification to the configured recipients for partial import", LogCategory.Trace);
                            emailNotificationImportSettings = messageImport?.ImportDestinationMappings?.ErrorHandlingSettings?.EmailImportPartialNotification;
                            if (emailNotificationImportSettings != null)
                            {
                                emailNotificationImportSetting = emailNotificationImportSettings.DeepCopy(emailNotificationImportSettings);
                            }
                        }
                        break;
                    case ConfirmMessageStatus.REJECT:
                        TraceMessage("Message import rejected, sending email notification to the configured recipients", LogCategory.Trace);
                        emailNotificationImportSettings = messageImport?.ImportDestinationMappings?.ErrorHandlingSettings?.EmailImportFailedNotification;
                        if (emailNotificationImportSettings != null)
                        {
                            emailNotificationImportSetting = emailNotificationImportSettings.DeepCopy(emailNotificationImportSettings);
                        }
                        rejectMessage = true;
                        break;
                }

                EmailInfo emailInfo = new EmailInfo();
                // Early exit: null settings, or To, CC and Bcc lists that are all present and
                // empty, means there is nobody to notify. No email is sent and the channel factory
                // is only disposed.
                if (emailNotificationImportSetting == null ||
                    (emailNotificationImportSetting?.ToField?.Count == 0 &&
                    emailNotificationImportSetting?.CCField?.Count == 0 &&
                    emailNotificationImportSetting?.BccField?.Count == 0))
                    return;

                // The From field is always resolved, while each recipient list is resolved only
                // when it has entries; the response is passed along to every ResolveRecipients
                // call.
                emailInfo.FromField = ResolveRecipients(emailNotificationImportSetting.FromField, response);
                if (emailNotificationImportSetting?.ToField?.Count > 0)
                {
                    emailInfo.ToField = ResolveRecipients(emailNotificationImportSetting.ToField, response);
                }
                if (emailNotificationImportSetting?.CCField?.Count > 0)
                {
                    emailInfo.CCField = ResolveRecipients(emailNotificationImportSetting.CCField, response);
                }
                if (emailNotificationImportSetting?.BccField?.Count > 0)
                {
                    emailInfo.BccField = ResolveRecipients(emailNotificationImportSetting.BccField, response);
                }

                // Only a rejected message outside direct mode gets the diagnostic body: the last
                // error is placed in front of the template script, and a block with the page count
                // and message link is appended after it.
                if (rejectMessage && !isDirectMode)
                {
                    if (!string.IsNullOrEmpty(this.GetLastError()))
                    {
                        var lastError = string.Concat(this.GetLastError(), " ", Environment.NewLine);
                        // Example: a last error "Reception failed" and a template "Import failed"
                        // become "Reception failed ", then a newline, then "Import failed".
                        emailNotificationImportSetting.Body.Script = emailNotificationImportSetting.Body.Script.Insert(0, lastError);
                    }
                    // Add the url to the message page
                    var msginfo = messageImport.MessageConnectorId;
                    var url = "{0}call/tsl/View?Id={1}";
                    // Builds the message link from the connector id: any /file/index.html in the
                    // id is replaced by a slash, then call/tsl/View?Id= and the message id are
                    // appended.
                    url = string.Format(CultureInfo.CurrentCulture, url, msginfo.Replace("/file/index.html", "/"), messageImport.MessageId);
                    var urlscript = string.Format(CultureInfo.InvariantCulture, "Url to retrieve the message : {0}", url);

                    // PopulatePages is evaluated against the response, and its result is rendered
                    // with ToString into the Pages line.
                    var pages = string.Format(CultureInfo.InvariantCulture, "Pages : {0}", this.PopulatePages(response).ToString());
                    StringBuilder pg = new StringBuilder();
                    pg.AppendLine(pages);
                    pg.AppendLine(urlscript);
                    // The final script is the template, a space, a newline, a space, then the
                    // Pages and link lines, each ending with its own newline from AppendLine.
                    emailNotificationImportSetting.Body.Script = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", emailNotificationImportSetting.Body.Script, Environment.NewLine, pg.ToString());
                }

                //Populate email body and subject
                if (!string.IsNullOrEmpty(emailNotificationImportSetting.Body.Script))
                {
                    // Body and subject are set only when their scripts are non-empty, and
                    // ResolveEmailContent receives the script together with the response. For a
                    // rejection, the diagnostic block added above passes through
                    // ResolveEmailContent along with the template.
                    emailInfo.Body = new Rule() { Script = this.ResolveEmailContent(emailNotificationImportSetting.Body, response) };
                }
                if (!string.IsNullOrEmpty(emailNotificationImportSetting.Subject.Script))
                {
                    emailInfo.Subject = new Rule() { Script = this.ResolveEmailContent(emailNotificationImportSetting.Subject, response) };
                }
                emailInfo.Format = emailNotificationImportSetting.Format;

                //Get the original attachment if required
                if (emailNotificationImportSetting.PossibilityToAttachOriginalMessageAsEML)
                {
                    // Attaching the original message needs the response; without it only a warning
                    // is traced and the email goes out without the EML attachment.
                    if (response != null)
                    {
                        TraceMessage("Populating Email Attachment collection", LogCategory.Trace);
                        emailInfo.Attachments = new EmailAttachmentCollection();
                        // GetEmlForMessage may return null, in which case the attachment
                        // collection stays empty but is still assigned.
                        EmailAttachmentCollection emlEmailAttachmentCollection = GetEmlForMessage(service, response, messageImport.MessageConnectorPassword, emailNotificationImportSetting, isDirectMode);
                        if (emlEmailAttachmentCollection != null)
                            emailInfo.Attachments.AddRange(emlEmailAttachmentCollection);
                    }
                    else
                    {
                        TraceMessage("Cannot attach original email, because there is no response from MC.", LogCategory.Warning);
                    }
                }

                //Get user email, if required
                if (response != null &&
                    emailNotificationImportSetting.OriginatorField && response.MessageEntry.Originator != null &&
                    response.MessageEntry.Originator.Address != null && response.MessageEntry.Originator.Address.Length > 0 &&
                    !string.IsNullOrEmpty(response.MessageEntry.Originator.Address[0].Number) &&
                    Agility.Common.Validation.ValidationHelper.ValidateEmailAddressFormat(response.MessageEntry.Originator.Address[0].Number))
                {
                    // Reached only when the response exists, OriginatorField is on, and the first
                    // originator address number is non-empty and passes the email-format check.
                    // That number is added as a To recipient after the configured To list was
                    // resolved.
                    Recipient r = new Recipient();
                    r.EmailTarget = response.MessageEntry.Originator.Address[0].Number;
                    r.RecipientType = (short)DalsaTix.Core.Model.Email.RecipientType.To;
                    emailInfo.ToField.Add(r);

                    TraceMessage($"Adding Originator's email {r} to the collection as configured.", LogCategory.Trace);
                }

                //Send email
                serverIntegrationService.SendEmail(GlobalSettings.SystemSessionId, emailInfo, string.Empty);
            }
            catch
            {
                throw;
            }
            finally
            {
                channelFactory?.Dispose();
            }
        }

        #endregion Notification

        /// <summary>
        /// Get Error For Attachments
        /// </summary>
        /// <param name="documentsToImportOrderedList"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private void CheckErrorsForAttachments(List<RecMessageAttachmentType> documentsToImportOrderedList)
        {
            // Runs CheckAndSetLastError on every attachment in list order and ignores its boolean
            // result, so each faulty attachment writes to the last error in turn. The list itself
            // must not be null, since foreach dereferences it.
            foreach (RecMessageAttachmentType attachment in documentsToImportOrderedList)
            {
                CheckAndSetLastError(attachment);

            }
        }

        /// <summary>
        /// To check for tsl errors
        /// </summary>
        /// <param name="response"></param>
        private void CheckForErrors(ViewMessageResponse response)
        {
            // Checks run in a fixed order: reception error level 2, then level 1, then a fault
            // string on the combined content. Only the first match is recorded, and any other
            // level with no combined-content fault leaves the last error untouched.
            // response.MessageEntry.Reception must be non-null because it is read first.
            if (response.MessageEntry.Reception.ErrorLevel == 2)
            {
                // An empty ErrorText falls back to a fixed message; otherwise the reception's own
                // text is used as it stands.
                string message = string.IsNullOrEmpty(response.MessageEntry.Reception.ErrorText) ?
                    "The message could not be imported into KTA due to Fax reception error." :
                    response.MessageEntry.Reception.ErrorText;
                this.SetLastError(message, false);
                TraceMessage($" {message} ", LogCategory.Trace);
            }
            else if (response.MessageEntry.Reception.ErrorLevel == 1)
            {
                string message = string.IsNullOrEmpty(response.MessageEntry.Reception.ErrorText) ?
                    "The message could only be imported partially into KTA due to Fax reception error." :
                    response.MessageEntry.Reception.ErrorText;
                this.SetLastError(message, false);
                TraceMessage($" {message} ", LogCategory.Trace);
            }
            else if (response.CombinedContent != null && !string.IsNullOrEmpty(response.CombinedContent.faultstring))
            {
                // The combined-content fault is embedded in a fixed sentence; for example, a
                // faultstring "timeout" yields a message ending "The error is: timeout".
                string errorMessage = "The message could not be imported into KTA due to a document preparation error. The error is: {0}";
                string formattedErrorMessage = string.Format(CultureInfo.CurrentCulture, errorMessage, response.CombinedContent.faultstring);
                this.SetLastError(formattedErrorMessage, false);
                TraceMessage($" {formattedErrorMessage} ", LogCategory.Trace);
            }
        }

        /// <summary>
        /// Get error for the message connector attachments
        /// </summary>
        /// <param name="attachment"></param>
        /// <returns></returns>
        private bool CheckAndSetLastError(RecMessageAttachmentType attachment)
        {
            // A null attachment returns false. A direct faultstring takes precedence over
            // extension fields. Only when it is empty are the extension fields searched for the
            // first one named faultstring, with a case-sensitive match, and the search stops at
            // that match.
            if (attachment != null && !string.IsNullOrEmpty(attachment.faultstring))
            {
                string RejectMessage = "The document {0} is rejected because it could not be normalized to PDF/A. The error is: {1}.";
                string formattedErrorMessage = string.Format(CultureInfo.CurrentCulture, RejectMessage, attachment.BinaryFileName, attachment.faultstring);
                this.SetLastError(formattedErrorMessage, false);
                TraceMessage($" {formattedErrorMessage} ", LogCategory.Trace);
                return true;
            }
            else if (attachment != null && attachment.ExtensionField != null)
            {
                foreach (ExtensionFieldType extension in attachment.ExtensionField)
                {
                    if (extension.Name == "faultstring")
                    {
                        string RejectMessage = "The document {0} is rejected because it could not be normalized to PDF/A. The error is: {1}.";
                        string formattedErrorMessage = string.Format(CultureInfo.CurrentCulture, RejectMessage, attachment.BinaryFileName, extension.Value);
                        // Here the last error receives only the raw extension value, while the
                        // trace line gets the full formatted sentence with the file name.
                        this.SetLastError(extension.Value, false);
                        TraceMessage($" {formattedErrorMessage} ", LogCategory.Trace);
                        return true;
                    }
                }

            }
            // False means the attachment carried no fault in either place.
            return false;
        }

        /// <summary>
        /// Sends an EML or TIFF5 export control message to the Message Connector.
        /// </summary>
        private void AddArchiveRequest(ConfirmMessage message, string messageID, ImportDestinationMappings destinationMappings, ConfirmMessageStatus status, bool isArchivePath)
        {
            // Chooses archive settings by outcome the same way SendNotification chooses templates.
            // OK splits on containsError between the OK and partial archives, and REJECT uses the
            // failed archive. Any other status keeps this fresh default instance.
            var archivingSettings = new ArchivingSettings();
            var tempResolvedArchivePath = string.Empty;
            var exportFlags = 0;
            switch (status)
            {
                case ConfirmMessageStatus.OK:
                    if (!this.containsError)
                    {
                        archivingSettings = destinationMappings.ImportOKArchive;
                    }
                    else
                    {
                        archivingSettings = destinationMappings.ImportPartialArchive;
                    }
                    break;
                case ConfirmMessageStatus.REJECT:
                    archivingSettings = destinationMappings.ImportFailedArchive;
                    break;
            }

            // No settings, no archive folder or no message id means no FolderExport is attached,
            // so the confirmation carries no archive request.
            if (archivingSettings == null || string.IsNullOrEmpty(archivingSettings.ArchiveFolder) ||
                string.IsNullOrEmpty(messageID))
            {
                return;
            }
            // Only a REJECT with isArchivePath false rebuilds the path here. The folder gets a
            // trailing backslash and the subfolder/prefix is combined onto it; for example, folder
            // Archive and prefix Rejected give Archive\Rejected. ResolveFields then receives that
            // path with the message id.
            if (status == ConfirmMessageStatus.REJECT && !isArchivePath)
            {
                tempResolvedArchivePath = archivingSettings.ArchiveFolder;
                if (!tempResolvedArchivePath.EndsWith(@"\", StringComparison.CurrentCulture))
                {
                    tempResolvedArchivePath += @"\";
                }
                tempResolvedArchivePath = Path.Combine(tempResolvedArchivePath, archivingSettings.SubFolderAndFilePrefix);
                ResolveFields(messageID, tempResolvedArchivePath, destinationMappings);
            }
            // Export format bits combine: file 0x01, EML 0x02, XML 0x04, so EML plus XML gives
            // 0x06 and all three give 0x07.
            if (archivingSettings.FormatAsEML)
            {
                exportFlags |= 0x02;
            }
            if (archivingSettings.FormatAsFile)
            {
                exportFlags |= 0x01;
            }
            if (archivingSettings.FormatAsXML)
            {
                exportFlags |= 0x04;
            }
            // If none of the format settings are true
            if (exportFlags == 0)
            {
                // With no format selected the export falls back to the file bit, so the flags are
                // never 0 when they reach the message.
                exportFlags = 0x01;
            }
            message.FolderExport = new FolderExportType();
            // The prefix comes from the class-level resolvedArchivePath rather than the local
            // built above, so it reflects whatever that field holds when this runs.
            message.FolderExport.PathPrefix = resolvedArchivePath;
            message.FolderExport.ExportFlags = exportFlags;
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Archived folder Path:{0} and Satus : {1}", resolvedArchivePath, status), LogCategory.Trace);
        }

        /// <summary>
        /// Raise event when message confirmed.
        /// </summary>
        /// <param name="eventName"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "catch all exceptions")]
        private void RaiseEvent(List<string> jobIdList, string eventName)
        {
            TraceMessage("Entering RaiseEvent ...", LogCategory.Trace);
            // One job service channel serves all job ids, and the factory is disposed in finally.
            CoreServiceChannelFactory<IJobService> channelFactory = null;
            try
            {
                channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory();
                IJobService serverIntegrationService = channelFactory.CreateChannel();
                // Each id gets its own JobEvent with the fixed source string and the given event
                // name, sent under the system session. An exception from any call is caught
                // outside the loop, so the remaining ids are skipped. Only the exception message
                // is logged at trace level, and the caller does not see failures from the try
                // block.
                foreach (string jobId in jobIdList)
                {
                    JobIdentity jobIdentity = new JobIdentity();
                    jobIdentity.Id = jobId;
                    JobEvent jobEvent = new JobEvent();
                    jobEvent.JobIdentity = jobIdentity;
                    jobEvent.Source = "TaldeRo";
                    jobEvent.Event = eventName;
                    serverIntegrationService.RaiseEvent(GlobalSettings.SystemSessionId, jobEvent);
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage(ex.Message, LogCategory.Trace);
            }
            finally
            {
                channelFactory?.Dispose();
            }
        }

        /// <summary>
        /// Confirm message status ok.
        /// </summary>
        private void ConfirmMessage(tsl1Service service, ViewMessageResponse response, MessageImportInterior messageImport, List<string> jobIdList, bool isRaiseEvent = true)
        {
            // The order matters. The archive request is attached to the message before the
            // notification is built, the notification is sent before the connector receives the
            // confirmation, and the IMPORTRUN event follows the confirmation. Because the status
            // is OK, SendNotification picks the success or partial template from containsError.
            ConfirmMessage message = new ConfirmMessage();
            message.Correlation = messageImport.Correlation;
            message.Status = ConfirmMessageStatus.OK;

            TraceMessage("Archiving the incoming documents..", LogCategory.Trace);
            this.AddArchiveRequest(message, messageImport.MessageId, messageImport.ImportDestinationMappings, ConfirmMessageStatus.OK, false);

            this.SendNotification(service, response, message, messageImport, false);

            // A stored connector password adds process credentials to the licensing element;
            // otherwise the plain ConfirmMessage element is used. Credentials must be set on the
            // service before ConfirmMessage is called.
            if (!string.IsNullOrEmpty(messageImport.MessageConnectorPassword))
            {
                service.credentials = GaltarixLicensing.GetLicenseElement("ConfirmMessage", "process", messageImport.MessageConnectorPassword);
            }
            else
            {
                service.credentials = GaltarixLicensing.GetLicenseElement("ConfirmMessage");
            }
            service.ConfirmMessage(message);
            if (isRaiseEvent)
            {
                this.RaiseEvent(jobIdList, "IMPORTRUN");
            }

            TraceMessage($"Message Confirmed with status OK status", LogCategory.Trace);

        }

        /// <summary>
        /// Confirm message with Status.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="response"></param>
        /// <param name="messageImport"></param>
        /// <param name="status"></param>
        /// <param name="statusMessage"></param>
        private void ConfirmMessage(tsl1Service service, ViewMessageResponse response, MessageImportInterior messageImport, ConfirmMessageStatus status, string statusMessage, List<string> jobIdList,
            bool isRaiseEvent = true, bool isArchivePath = false)
        {
            // Unlike the OK overload, a DELAY status skips archiving, the IMPORTRUN event and any
            // notification, so only the note, correlation and status reach the connector. For
            // other statuses the notification comes after confirmation, and only when the
            // rejectMessage field is set.
            ConfirmMessage message = new ConfirmMessage();
            message.Note = statusMessage;
            message.Correlation = messageImport.Correlation;
            message.Status = status;
            if (status != ConfirmMessageStatus.DELAY)
            {
                TraceMessage("Archiving the incoming documents..", LogCategory.Trace);
                // isArchivePath is forwarded unchanged; true skips the reject-path rebuilding
                // inside AddArchiveRequest.
                this.AddArchiveRequest(message, messageImport.MessageId, messageImport.ImportDestinationMappings, status, isArchivePath);
            }

            if (!string.IsNullOrEmpty(messageImport.MessageConnectorPassword))
            {
                service.credentials = GaltarixLicensing.GetLicenseElement("ConfirmMessage", "process", messageImport.MessageConnectorPassword);
            }
            else
            {
                service.credentials = GaltarixLicensing.GetLicenseElement("ConfirmMessage");
            }

            service.ConfirmMessage(message);

            if (status != ConfirmMessageStatus.DELAY)
            {
                if (isRaiseEvent)
                {
                    this.RaiseEvent(jobIdList, "IMPORTRUN");
                }

                TraceMessage("Sending a notification to the user, if configured..", LogCategory.Trace);
                // This reads the class field rejectMessage, not the local flag of the same name
                // inside SendNotification. When it is set, SendNotification uses the status on
                // this message to choose the template.
                if (this.rejectMessage)
                {
                    this.SendNotification(service, response, message, messageImport, false);
                }
            }
        }

        /// <summary>
        /// Import a message retrieved from Message Connector to KTA.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "we need to port old code as it is, Hence no changes are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
            Justification = "need to use default parameters")]
        private void ReadMessage(tsl1Service service, ViewMessageResponse response, MessageImportInterior messageImport, List<RecMessageAttachmentType> documentsToImportOrderedList, List<string> jobIdList)
        {
            // All arguments pass unchanged to CreateJobOrCase, which does the import work.
            CreateJobOrCase(service, response, messageImport, documentsToImportOrderedList, jobIdList);
        }

        /// <summary>
        /// Populate Job Variables
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "we need to port old code as it is, Hence no changes are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
            Justification = "need to use default parameters")]
        private JobVariableCollection PopulateJobVariables(
            ViewMessageResponse response,
            MessageImportInterior messageImport,
            XmlElement rootXml,
            ref ImportVariableMappingCollection documentFields,
            ref ImportVariableMappingCollection folderFields,
            ImportStatus importStatus)
        {
            // Sorts the outcome's variable mappings three ways. Mappings that belong to a document
            // variable go into documentFields, those that belong to a folder variable go into
            // folderFields, and the rest become job variables in the returned collection. Document
            // matching is tried first, so a mapping matching both is only a document field.
            var variables = new JobVariableCollection();
            ImportVariableMappingCollection importVariableMappings = null;
            // Successful uses the main mapped variables, while Partial and Reject use those of
            // their associated actions. A null link in the chain, or any other status, gives no
            // mappings and an empty result.
            switch (importStatus)
            {
                case ImportStatus.Successful:
                    importVariableMappings = messageImport?.ImportDestinationMappings?.MappedVariables;
                    break;
                case ImportStatus.Partial:
                    importVariableMappings = messageImport?.ImportDestinationMappings?.PartialImportAssociatedAction?.MappedVariables;
                    break;
                case ImportStatus.Reject:
                    importVariableMappings = messageImport?.ImportDestinationMappings?.FailedImportAssociatedAction?.MappedVariables;
                    // For a rejection the archive path is resolved here, before any values are
                    // read. Unlike the chains above, this line requires messageImport itself to be
                    // non-null.
                    this.ResolveArchivePath(messageImport.ImportDestinationMappings, messageImport.MessageId);
                    break;
            }

            if (importVariableMappings != null)
            {
                // Both candidate lists are computed once from the full mapping list; their display
                // names then serve as the prefixes tested against every mapping.
                var documentVariables = this.DocumentVariablesUsed(importVariableMappings);
                var folderVariables = this.FolderVariablesUsed(importVariableMappings);
                TraceMessage("Populating job variable", LogCategory.Trace);
                foreach (var variable in importVariableMappings)
                {
                    JobVariable jv = null;
                    ImportVariableMapping ivm = null;
                    ivm = this.CheckIfDocumentField(documentVariables, variable, response, messageImport, rootXml);
                    if (ivm == null)
                    {
                        ivm = this.CheckIfFolderField(folderVariables, variable, response,
                            messageImport, rootXml);
                        if (ivm == null)
                        {
                            jv = this.AddVariable(variable, response, messageImport, rootXml);
                            // Plain variables are kept only when they are not of document-id or
                            // folder-id type and name an import source field; any others are still
                            // evaluated by AddVariable but dropped.
                            if (jv.VariableType != VariableType.DocumentID &&
                                jv.VariableType != VariableType.FolderID && !string.IsNullOrEmpty(variable.ImportSourceFiled))
                            {
                                variables.Add(jv);
                            }
                        }
                        else
                        {
                            // documentFields and folderFields must be non-null before the call,
                            // since matches are added to them in place.
                            folderFields.Add(ivm);
                        }
                    }
                    else
                    {
                        documentFields.Add(ivm);
                    }
                }
            }
            return variables;
        }

        /// <summary>
        /// check if the Document field.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "we need to port old code as it is, Hence no changes are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
            Justification = "need to use default parameters")]
        private ImportVariableMapping CheckIfDocumentField(ImportVariableMappingCollection documentVariables,
            ImportVariableMapping importVariableMapping, ViewMessageResponse response,
            MessageImportInterior messageImport, XmlElement rootXml)
        {
            // Returns a new mapping for the first document variable whose name prefixes the
            // target, or null. Example: candidate Invoice and target id Invoice_Total match at
            // index 0, so the copy gets id Total. If the id does not start with Invoice_, a
            // display name starting with Invoice. also matches.
            ImportVariableMapping ivm = null;
            foreach (ImportVariableMapping mapping in documentVariables)
            {
                var docTargetVariable = mapping.TargetVariable.Identity.DisplayName;
                docTargetVariable += "_";
                var indexOfDoc = importVariableMapping.TargetVariable.Identity.Id.IndexOf(docTargetVariable, StringComparison.OrdinalIgnoreCase);
                if (indexOfDoc != 0)
                {
                    var docVariableName = mapping.TargetVariable.Identity.DisplayName;
                    docVariableName += ".";
                    indexOfDoc = importVariableMapping.TargetVariable.Identity.DisplayName.IndexOf(docVariableName, StringComparison.OrdinalIgnoreCase);
                }
                if (indexOfDoc == 0)
                {
                    ivm = new ImportVariableMapping();
                    ivm.TargetVariable = new VariableSummary();
                    ivm.TargetVariable.Identity.DisplayName = importVariableMapping.TargetVariable.Identity.DisplayName;
                    ivm.ImportSourceFiled = importVariableMapping.ImportSourceFiled;
                    ivm.ImportSourceXSLExpression = importVariableMapping.ImportSourceXSLExpression;
                    // Replace removes every occurrence of the underscore prefix, not only the
                    // leading one.
                    ivm.TargetVariable.Identity.Id = importVariableMapping.TargetVariable.Identity.Id.Replace(docTargetVariable, string.Empty);
                    // The value is computed from the original mapping with the response and the
                    // XML root, while the copy carries the stripped id and the original display
                    // name.
                    ivm.TargetVariable.Value = PopulateRuntimeValue(response, messageImport.ImportSourceSettings, importVariableMapping, rootXml);
                    TraceMessage($"Document field: Name={ivm.TargetVariable.Identity.DisplayName}, Value={ivm.TargetVariable.Value}", LogCategory.Trace);
                    break;
                }
            }
            return ivm;
        }

        /// <summary>
        /// check if the Folder field.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "we need to port old code as it is, Hence no changes are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals",
            Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "catch all exceptions")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used",
            Justification = "need to use default parameters")]
        private ImportVariableMapping CheckIfFolderField(ImportVariableMappingCollection folderVariables,
            ImportVariableMapping importVariableMapping, ViewMessageResponse response,
            MessageImportInterior messageImport, XmlElement rootXml)
        {
            // Uses the same prefix test as CheckIfDocumentField with folder candidates, but the
            // display-name check runs only when the id does not contain the underscore prefix
            // anywhere. An id that contains it past index 0 therefore fails for that candidate.
            ImportVariableMapping ivm = null;
            foreach (ImportVariableMapping mapping in folderVariables)
            {
                var folderTargetVariable = mapping.TargetVariable.Identity.DisplayName;
                folderTargetVariable += "_";
                var folderVariableNmae = mapping.TargetVariable.Identity.DisplayName;
                folderVariableNmae += ".";
                var indexOfFolder = importVariableMapping.TargetVariable.Identity.Id.IndexOf(folderTargetVariable, StringComparison.OrdinalIgnoreCase);
                if (indexOfFolder < 0)
                {
                    indexOfFolder = importVariableMapping.TargetVariable.Identity.DisplayName.IndexOf(folderVariableNmae, StringComparison.OrdinalIgnoreCase);
                }
                if (indexOfFolder == 0)
                {
                    ivm = new ImportVariableMapping();
                    ivm.TargetVariable = new VariableSummary();
                    ivm.ImportSourceFiled = importVariableMapping.ImportSourceFiled;
                    ivm.ImportSourceXSLExpression = importVariableMapping.ImportSourceXSLExpression;
                    ivm.TargetVariable.Identity.DisplayName = importVariableMapping.TargetVariable.Identity.DisplayName;
                    ivm.TargetVariable.Identity.Id = importVariableMapping.TargetVariable.Identity.Id.Replace(folderTargetVariable, string.Empty);
                    ivm.TargetVariable.Value = PopulateRuntimeValue(response, messageImport.ImportSourceSettings, importVariableMapping, rootXml);
                    // The trace shows the folder candidate's display name, whereas the document
                    // trace shows the target's.
                    TraceMessage($"Folder field: name={mapping.TargetVariable.Identity.DisplayName}, value={ivm.TargetVariable.Value}", LogCategory.Trace);
                    break;
                }
            }
            return ivm;
        }
    }
    #endregion MessageConnectorImporter implementation
}
