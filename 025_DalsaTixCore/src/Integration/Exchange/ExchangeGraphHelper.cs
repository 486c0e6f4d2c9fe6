/*
 * Reads new mail from a Microsoft Graph mailbox through message delta queries and turns each
 * qualifying message into a NewMail integration event for a site. SyncGraphExchangeItems drives
 * the flow. It picks a delta token, either the one stored in the worker task data or a fresh one
 * from GetCurrentSyncState so that existing mail is passed over. It then pages through the changes
 * and adds each message's internet headers and attachment names. Each message goes to
 * ProcessCreateNewMailEvent, which applies the site's subject pattern and action check before
 * ProcessAction builds the event from GetMetaData's field getters. The new token is written back
 * into the shared ExchangeWorkerTaskData list by site id, and that entry is dropped if anything
 * throws; GetMailFoldersForGraph and the public GetAttachments serve callers separately, each
 * authenticating with the caller's bearer token.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Integration.Model.Integration;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Graph;
using Task = System.Threading.Tasks.Task;
using FileAttachment = Microsoft.Graph.FileAttachment;
using ItemAttachment = Microsoft.Graph.ItemAttachment;
using InternetMessageHeader = Microsoft.Graph.InternetMessageHeader;

namespace DalsaTix.Core.Integration.Exchange
{
    /// <summary>
    /// Holds only static methods and no fields, so each call builds its own GraphServiceClient and
    /// shares nothing with other calls except the collections passed in.
    /// </summary>
    public static class ExchangeGraphHelper
    {
        /// <summary>
        /// Runs one incremental sync pass per mapped event and blocks on each Graph call with
        /// .Result. The token is read from workerTaskData at the start of each event and written
        /// back at its end, so with several mapped events each later one starts from the token the
        /// previous one stored. With processLegacyMails true and no stored token, the first delta
        /// query carries no token and returns the folder's existing messages, which are then
        /// processed as new mail.
        /// </summary>
        public static void SyncGraphExchangeItems(string token, string siteId, List<ExchangeWorkerTaskData> workerTaskDataCollection
            , bool processLegacyMails, ExchangeWorkerTaskData workerTaskData, MappedIntegrationEventCollection mappedIntegrationEvents)
        {
            try
            {
                foreach (Model.Integration.MappedIntegrationEvent mappedEventItem in (List<MappedIntegrationEvent>)mappedIntegrationEvents)
                {
                    string currentSyncState = workerTaskData?.SyncState;
                    string folderId = mappedEventItem.Event.EventSource.FolderId;
                    // A null folder id falls back to the Inbox, both for computing the initial
                    // position and for reading the changes.
                    string folderIdToSearch = folderId ?? "inbox";
                    // A new client is built for each mapped event; the handler puts the bearer
                    // token on every outgoing request and completes at once.
                    GraphServiceClient graphClient = new GraphServiceClient(new DelegateAuthenticationProvider(requestMessage =>
                    {
                        requestMessage.Headers.Authorization = new AuthenticationHeaderValue("bearer", token);
                        return Task.FromResult(0);
                    }));
                    // Without a stored token, GetCurrentSyncState drains the folder's whole delta
                    // and returns its final token, so the loop below sees only changes made after
                    // that point.
                    if (currentSyncState == null && !processLegacyMails)
                    {
                        currentSyncState = GetCurrentSyncState(graphClient, currentSyncState, folderIdToSearch).Result;
                    }
                    // queryOptions starts empty, which asks for a full initial delta when no token
                    // is set; moreChangesAvailable also marks whether this is the first pass.
                    bool moreChangesAvailable = false; List<QueryOption> queryOptions = new List<QueryOption>();
                    do
                    {
                        // A stored position sets the query options on the first pass only; later
                        // passes use the $skiptoken set below.
                        if (currentSyncState != null && !moreChangesAvailable)
                        {
                            queryOptions = new List<QueryOption> { new QueryOption("$deltatoken", currentSyncState) };
                        }
                        // The Prefer header asks for pages of up to 20000 messages. Because
                        // .Result blocks, a failure surfaces as an AggregateException, which the
                        // catch below treats like any other exception.
                        var pageData = graphClient.Me.MailFolders[folderIdToSearch].Messages.Delta().Request(queryOptions).Header("Prefer", " odata.maxpagesize=20000").GetAsync().Result;
                        if (pageData.NextPageRequest != null)
                        {
                            // The skip token is the first query option of the next-page request.
                            // It replaces the whole option list, so the delta token is not sent
                            // again on later pages.
                            queryOptions = new List<QueryOption> { new QueryOption("$skiptoken", pageData.NextPageRequest.QueryOptions[0].Value) };
                            moreChangesAvailable = true;
                        }
                        else
                        {
                            // Only the final page has a deltaLink. The token is the text between
                            // the first and any second '=' after the '?': for
                            // '.../delta?$deltatoken=abc123' it gives 'abc123', and that is the
                            // position saved for the next run.
                            currentSyncState = pageData.AdditionalData["@odata.deltaLink"].ToString().Split('?')[1].Split('=')[1];
                            moreChangesAvailable = false;
                        }
                        // The messages of a page are handled after its next link or token has been
                        // read, so they run before the next page is requested.
                        foreach (Message currentEmail in pageData.CurrentPage.ToList())
                        {
                            string[] attachmentNames = null;
                            // Headers come from a separate request per message and are copied onto
                            // the page's message object; GetCulture later reads Content-Language
                            // from them.
                            var fullEmailInHeader = graphClient.Me.Messages[currentEmail.Id].Request().Select("internetMessageHeaders").GetAsync();
                            currentEmail.InternetMessageHeaders = fullEmailInHeader.Result.InternetMessageHeaders;
                            // Attachments are listed only when HasAttachments is present and true;
                            // null or false leaves attachmentNames null, which GetMetaData passes
                            // on as a null Attachments value.
                            if (currentEmail.HasAttachments.HasValue)
                                if (currentEmail.HasAttachments.GetValueOrDefault())
                                {
                                    attachmentNames = GetAttachmentNames(currentEmail.Id, graphClient);
                                }
                            // A message lacking From or ToRecipients raises no event, but the
                            // delta token still moves past it.
                            if (currentEmail.From != null && currentEmail.ToRecipients != null)
                            {
                                ProcessCreateNewMailEvent(currentEmail, siteId, attachmentNames);
                            }
                        }
                    } while (moreChangesAvailable);
                    // The token is saved only after every page for this event has been drained.
                    // workerTaskData is created here the first time the site is synced.
                    if (workerTaskData == null)
                    {
                        workerTaskData = new ExchangeWorkerTaskData();
                    }
                    workerTaskData.SyncState = currentSyncState;
                    workerTaskData.SiteId = siteId;

                    //Update the syncstatus for the current site.
                    ExchangeWorkerTaskData updateWorkerTask = workerTaskDataCollection.FirstOrDefault(item => item.SiteId == siteId);
                    if (updateWorkerTask == null)
                    {
                        workerTaskDataCollection.Add(workerTaskData);
                    }
                    else
                    {
                        updateWorkerTask.SyncState = currentSyncState;
                    }
                }
            }
            catch (System.Exception)
            {
                // On any failure the site's entry is removed from the shared collection before
                // rethrowing, so the collection holds no position for that site. Events already
                // raised for earlier pages stay raised.
                int index = workerTaskDataCollection.FindIndex(item => item.SiteId == siteId);
                if (index > -1) { workerTaskDataCollection.RemoveAt(index); }
                throw;
            }
        }

        /// <summary>
        /// Lists the signed-in user's mail folders as pairs of id and display name. Only the page
        /// returned by the single request is mapped, because NextPageRequest is not followed.
        /// </summary>
        public static async Task<ExchangeFolderCollection> GetMailFoldersForGraph(string token)
        {
            IUserMailFoldersCollectionPage mailFolders;
            mailFolders = await new GraphServiceClient(new DelegateAuthenticationProvider(requestMessage =>
                {
                    requestMessage.Headers.Authorization = new AuthenticationHeaderValue("bearer", token);
                    return Task.FromResult(0);
                }))
                .Me.MailFolders
                .Request()
                .GetAsync();
            ExchangeFolderCollection exchangeFolders = new ExchangeFolderCollection();
            foreach (MailFolder mailFolder in mailFolders)
            {
                ExchangeFolder exFolder = new ExchangeFolder();
                exFolder.FolderId = mailFolder.Id;
                exFolder.FolderName = mailFolder.DisplayName;
                exchangeFolders.Add(exFolder);
            }
            return exchangeFolders;
        }

        /// <summary>
        /// Fetches a message's attachments. When folderTypeId is non-empty, each file attachment
        /// becomes a RuntimeDocument added to runtimeDocuments; otherwise each one is written to
        /// disk under path. The returned array has one slot per attachment in page order, but only
        /// the disk mode fills slots, so with folderTypeId set every slot stays null. Returns null
        /// when there are no attachments, and non-file attachments are ignored in both modes.
        /// </summary>
        public static async Task<string[]> GetAttachments(string emailUniqueId, string token, string path, string folderTypeId, Model.Capture.RuntimeDocumentCollection runtimeDocuments)
        {
            string[] arrAttachmentPaths = null;
            bool saveTofolder = !string.IsNullOrEmpty(folderTypeId);
            var attachmentsCollection = await new GraphServiceClient(new DelegateAuthenticationProvider(requestMessage =>
            {
                requestMessage.Headers.Authorization = new AuthenticationHeaderValue("bearer", token);
                return Task.FromResult(0);
            }))
                .Me.Messages[emailUniqueId].Attachments
                .Request()
                .GetAsync();
            if (attachmentsCollection != null && attachmentsCollection.Count > 0)
            {
                // Slots match page positions, so a skipped attachment leaves a null slot at its
                // index rather than shifting the later paths.
                var attachmentCount = attachmentsCollection.CurrentPage.Count;
                arrAttachmentPaths = new string[attachmentCount];
                for (var i = 0; i < attachmentCount; i++)
                {
                    if (attachmentsCollection.CurrentPage[i] is FileAttachment)
                    {
                        var fileAttachment = attachmentsCollection.CurrentPage[i] as FileAttachment;
                        if (saveTofolder)
                        {
                            Model.Capture.RuntimeDocument runtimeDocument = new Model.Capture.RuntimeDocument();
                            runtimeDocument.Data = fileAttachment.ContentBytes;
                            runtimeDocument.FolderTypeId = folderTypeId;
                            runtimeDocument.MimeType = fileAttachment.ContentType;
                            runtimeDocuments.Add(runtimeDocument);
                        }
                        else
                        {
                            // Path.GetFileName drops any directory part of the attachment name, so
                            // 'a\\b\\report.pdf' becomes 'report.pdf'. Two attachments with the
                            // same name therefore map to the same file path.
                            string attachmentPath = path + "\\" + System.IO.Path.GetFileName(fileAttachment.Name);
                            Common.Utilities.FileAccessor.WriteFile(attachmentPath, fileAttachment.ContentBytes);
                            arrAttachmentPaths[i] = attachmentPath;
                        }
                    }
                }
            }
            return arrAttachmentPaths;
        }

        #region Process CreateEmail Action

        /// <summary>
        /// Processes the CreateEmail token.
        /// </summary>
        /// <param name="emailMsg">Incoming or outgoing e-mail message.</param>
        /// <param name="siteId">The site identifier.</param>
        /// <param name="attachmentNames"></param>
        private static void ProcessCreateNewMailEvent(Message emailMsg, string siteId, string[] attachmentNames)
        {
            if (emailMsg != null)
            {
                string strTokenSubject = emailMsg.Subject;
                String pattern = ExchangeHelper.GetRegularExpression(siteId);
                if (pattern != null && pattern.Trim().Length > 0)
                {
                    if (strTokenSubject != null && strTokenSubject.Length > 0 && Regex.IsMatch(strTokenSubject, pattern))
                    {
                        short iAction = 0;
                        if (ExchangeHelper.GetActionType(ref iAction, siteId))
                        {
                            ProcessAction(emailMsg, siteId, attachmentNames);
                        }
                    }
                }
                else
                {
                    short iAction = 0;
                    if (ExchangeHelper.GetActionType(ref iAction, siteId))
                    {
                        ProcessAction(emailMsg, siteId, attachmentNames);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the NewMail event with Exchange as its event source and the site id, attaches the
        /// metadata from GetMetaData, and hands it to ExchangeHelper.SetupSppWebService.
        /// </summary>
        private static void ProcessAction(Message emailMsg, string siteId, string[] attachmentNames)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);

            IntegrationEvent intEvent = new IntegrationEvent();
            intEvent.Name = "NewMail";
            intEvent.EventSource = new IntegrationEventSource();
            intEvent.EventSource.Identity.EventSourceId = "Exchange";
            intEvent.Identity.IntegrationEventSourceIdentity.EventSourceId = "Exchange";
            intEvent.Identity.IntegrationSiteIdentity.Id = siteId;
            //Fixed Id for Exchange AddIn. Shouldn't be changed.
            intEvent.Identity.IntegrationSiteIdentity.AddInId.Id = "A6A972607BA711E0A307CFED4824019B";
            // RuntimeName copies Name, so both read 'NewMail'.
            intEvent.Identity.RuntimeName = intEvent.Name;
            //Create runtimedata for the intEvent.
            intEvent.RuntimeData = GetMetaData(emailMsg, siteId, attachmentNames);
            ExchangeHelper.SetupSppWebService(intEvent);
        }

        /// <summary>
        /// Each entry is created from a name, a display name, a type label and a value, and the
        /// collection keeps the order in which they are added here. The array getters return null
        /// rather than an empty array when there is nothing to list.
        /// </summary>
        private static IntegrationDataCollection GetMetaData(Message emailMsg, String siteId, string[] attachmentNames)
        {
            IntegrationDataCollection metaData = new IntegrationDataCollection();
            metaData.Add(ExchangeHelper.CreateIntegrationData("Attachments", "Attachments", "object[]", GetAttachments(attachmentNames)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("Body", "Body", "string", GetBody(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("CcRecipients", "CcRecipients", "object[]", GetCCRecipients(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("Culture", "Culture", "string", GetCulture(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("DateTimeCreated", "DateTimeCreated", "string", GetDateTimeCreated(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("DateTimeReceived", "DateTimeReceived", "string", GetDateTimeReceived(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("DateTimeSent", "DateTimeSent", "string", GetDateTimeSent(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("From", "From", "string", GetFrom(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("HasAttachments", "HasAttachments", "string", GetHasAttachments(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("Importance", "Importance", "string", GetImportance(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("ItemId", "ItemId", "string", GetItemId(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("ReplyTo", "ReplyTo", "object[]", GetReplyTo(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("Sender", "Sender", "string", GetSender(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("Subject", "Subject", "string", GetSubject(emailMsg)));
            metaData.Add(ExchangeHelper.CreateIntegrationData("ToRecipients", "ToRecipients", "object[]", GetToRecipients(emailMsg)));
            // The site's pattern is looked up again with the same call that gated the message in
            // ProcessCreateNewMailEvent.
            string pattern = ExchangeHelper.GetRegularExpression(siteId);
            metaData.Add(ExchangeHelper.CreateIntegrationData("EmailRef", "EmailRef", "string", GetEmailRef(emailMsg, pattern)));
            return metaData;
        }

        /// <summary>
        /// Returns the first part of the subject that matches the site pattern: 'TIX-\\d+' on 'Re:
        /// TIX-42 printer' gives 'TIX-42'. It returns null when the subject or pattern is blank or
        /// nothing matches.
        /// </summary>
        private static string GetEmailRef(Message emailMsg, string pattern)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);

            string emailRef = null;
            string subject = emailMsg.Subject;
            if (subject == null || subject.Trim().Length == 0 || String.IsNullOrWhiteSpace(pattern))
            {
                return null;
            }
            Match m = Regex.Match(subject, pattern);
            if (m.Success)
            {
                emailRef = m.Value;
            }
            return emailRef;
        }

        /// <summary>
        /// Return message body.
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static string GetBody(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            string body = null;
            ItemBody itemBody = emailMsg.Body;
            if (itemBody != null)
            {
                // Content is returned as it is, whatever the body's content type; a missing body
                // yields null, not an empty string.
                body = itemBody.Content;
            }
            return body;
        }

        /// <summary>
        /// Return Attachment .
        /// </summary>
        /// <param name="attachmentNames"></param>
        /// <returns></returns>
        private static object[] GetAttachments(string[] attachmentNames)
        {
            object[] rtAttachments = null;
            if (attachmentNames != null && attachmentNames.Count() > 0)
            {
                int attachmentCount = attachmentNames.Count();
                rtAttachments = new object[attachmentCount];
                for (int i = 0; i < attachmentCount; i++)
                {
                    rtAttachments[i] = attachmentNames[i];
                }
            }
            return rtAttachments;
        }

        /// <summary>
        /// GetDateTimeCreated of the email.
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static string GetDateTimeCreated(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            if (!emailMsg.CreatedDateTime.HasValue)
            {
                // A missing timestamp is replaced with the current UTC time, formatted as date
                // and time under the current culture.
                return DateTime.UtcNow.ToString();
            }
            // A present value is converted from its offset to UTC before formatting, so the three
            // date fields are all in UTC.
            return emailMsg.CreatedDateTime.Value.UtcDateTime.ToString();
        }

        /// <summary>
        /// GetDateTimeReceived of the email.
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static string GetDateTimeReceived(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            if (!emailMsg.ReceivedDateTime.HasValue)
            {
                // Same fallback as GetDateTimeCreated: a message with no received time gets the
                // current UTC time.
                return DateTime.UtcNow.ToString();
            }
            return emailMsg.ReceivedDateTime.Value.UtcDateTime.ToString();
        }

        /// <summary>
        /// DateTimeSent of the email
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static string GetDateTimeSent(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            if (!emailMsg.SentDateTime.HasValue)
            {
                // Same fallback as GetDateTimeCreated: a message with no sent time gets the
                // current UTC time.
                return DateTime.UtcNow.ToString();
            }
            return emailMsg.SentDateTime.Value.UtcDateTime.ToString();
        }

        /// <summary>
        /// GEt the From address of the email.
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static string GetFrom(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // A message without From yields an empty string; otherwise only the address is
            // returned, without the display name.
            if (emailMsg.From == null)
            {
                return string.Empty;
            }
            return emailMsg.From.EmailAddress.Address;
        }

        private static string GetImportance(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);

            // A missing importance becomes the enum member with value 0, and that member's name is
            // returned.
            Microsoft.Graph.Importance importance = (Microsoft.Graph.Importance)((emailMsg.Importance.HasValue) ? (int)emailMsg.Importance.Value : 0);
            return importance.ToString();
        }

        private static bool GetHasAttachments(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // A null flag counts as false, the same reading SyncGraphExchangeItems uses when it
            // decides whether to list attachments.
            if (!emailMsg.HasAttachments.HasValue)
            {
                return false;
            }
            return emailMsg.HasAttachments.Value;
        }

        private static string GetItemId(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // Empty string when Id is null; otherwise the Graph message id, the same id
            // SyncGraphExchangeItems used to fetch headers and attachment names.
            if (emailMsg.Id == null)
            {
                return string.Empty;
            }
            return emailMsg.Id;
        }

        /// <summary>
        /// Get the sender of the email.
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static string GetSender(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // A message without Sender yields an empty string; otherwise only the sender's
            // address.
            if (emailMsg.Sender == null)
            {
                return string.Empty;
            }
            return emailMsg.Sender.EmailAddress.Address;
        }

        /// <summary>
        /// Get the Subject of the message.
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static string GetSubject(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            if (emailMsg.Subject == null)
            {
                return string.Empty;
            }
            return emailMsg.Subject;
        }

        /// <summary>
        /// Get email address for to recipient.
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static object[] GetToRecipients(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // Passed on directly. This chain runs only for messages whose ToRecipients is
            // non-null, though the list may still be empty, which yields null.
            return GetEmailAddress(emailMsg.ToRecipients);
        }

        /// <summary>
        /// Get email address for ReplyTo recipient.
        /// </summary>
        /// <param name="emailMsg"></param>
        /// <returns></returns>
        private static object[] GetReplyTo(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // The null check gives the same result as passing ReplyTo directly, since
            // GetEmailAddress returns null for null input.
            if (emailMsg.ReplyTo == null)
            {
                return GetEmailAddress(null);
            }
            return GetEmailAddress(emailMsg.ReplyTo);
        }

        private static object[] GetCCRecipients(Message emailMsg)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            if (emailMsg.CcRecipients == null)
            {
                return GetEmailAddress(null);
            }
            return GetEmailAddress(emailMsg.CcRecipients);
        }

        /// <summary>
        /// Get Email address
        /// </summary>
        /// <param name="recipients"></param>
        /// <returns></returns>
        private static object[] GetEmailAddress(IEnumerable<Recipient> recipients)
        {
            int recipientCount = 0;
            object[] emailAddresses = null;
            if (recipients != null && recipients.Count() > 0)
            {
                recipientCount = recipients.Count();
                emailAddresses = new object[recipientCount];
                int i = 0;
                foreach (var recipient in recipients)
                {
                    if (i < recipientCount)
                    {
                        emailAddresses[i] = recipient.EmailAddress.Address;
                        i++;
                    }
                }
            }
            return emailAddresses;
        }


        /// <summary>
        /// Walks the folder's delta from the start with no token, follows skip tokens and discards
        /// every message. It returns the token from the final page's deltaLink, parsed as in
        /// SyncGraphExchangeItems. The loop can end only through the branch that sets syncState, so
        /// the incoming syncState never reaches the result.
        /// </summary>
        private static async Task<string> GetCurrentSyncState(GraphServiceClient graphClient, string syncState, string folderId)
        {
            bool moreChangesAvailable = false; List<QueryOption> queryOptions = new List<QueryOption>();
            do
            {
                var pageData = await graphClient.Me.MailFolders[folderId].Messages.Delta().Request(queryOptions).Header("Prefer", " odata.maxpagesize=20000").GetAsync();
                if (pageData.NextPageRequest != null)
                {
                    queryOptions = new List<QueryOption> { new QueryOption("$skiptoken", pageData.NextPageRequest.QueryOptions[0].Value) };
                    moreChangesAvailable = true;
                }
                else
                {
                    string[] stringSeparators = new string[] { "?" };
                    // Splitting on a one-element string array behaves like the char split in
                    // SyncGraphExchangeItems: '...?$deltatoken=abc123' yields '$deltatoken=abc123'
                    // here and 'abc123' below.
                    var result = pageData.AdditionalData["@odata.deltaLink"].ToString().Split(stringSeparators, StringSplitOptions.None)[1];
                    string[] separator = new string[] { "=" };
                    var arrResponse = result.Split(separator, StringSplitOptions.None);
                    syncState = arrResponse[1];
                    moreChangesAvailable = false;
                }
            } while (moreChangesAvailable);
            return syncState;
        }

        /// <summary>
        /// Returns the names of the file and item attachments on the first page of the attachment
        /// list, in page order, with a null slot for any other kind. Returns null when the message
        /// has no attachments. Only names are read, and no content is stored.
        /// </summary>
        private static string[] GetAttachmentNames(string emailUniqueId, GraphServiceClient graphClient)
        {
            string[] arrAttachmentPaths = null;
            var attachmentsCollection = graphClient.Me.Messages[emailUniqueId].Attachments
                 .Request()
                 .GetAsync().Result;
            if (attachmentsCollection != null && attachmentsCollection.Count > 0)
            {
                var attachmentCount = attachmentsCollection.CurrentPage.Count;
                arrAttachmentPaths = new string[attachmentCount];
                for (var i = 0; i < attachmentCount; i++)
                {
                    if (attachmentsCollection.CurrentPage[i] is FileAttachment)
                    {
                        var fileAttachment = attachmentsCollection.CurrentPage[i] as FileAttachment;
                        arrAttachmentPaths[i] = fileAttachment.Name;
                    }
                    else if (attachmentsCollection[i] is ItemAttachment)
                    {
                        var itemAttachment = attachmentsCollection[i] as ItemAttachment;
                        arrAttachmentPaths[i] = itemAttachment.Name;
                    }
                }
            }
            return arrAttachmentPaths;
        }

        /// <summary>
        /// Reads the Content-Language header that SyncGraphExchangeItems copied onto the message;
        /// the name match ignores case and the first such header wins. Without headers or without
        /// that header, the invariant culture's name is returned.
        /// </summary>
        private static string GetCulture(Message emailMsg)
        {
            if (emailMsg != null && emailMsg.InternetMessageHeaders != null)
            {
                InternetMessageHeader languageHeader = emailMsg.InternetMessageHeaders.ToList()
                                            .FirstOrDefault(header => header.Name.Equals("Content-Language", StringComparison.OrdinalIgnoreCase));
                if (languageHeader != null)
                {
                    return languageHeader.Value;
                }
            }
            return CultureInfo.InvariantCulture.Name;
        }

        #endregion
    }
}
