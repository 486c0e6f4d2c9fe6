/*
 * Reads new mail from the Exchange mailbox configured for an integration site and raises a NewMail
 * integration event for each message that passes the site's subject filter.
 * ExecuteExchangeSyncItems loads the site into the thread-static mainSite and then either syncs
 * folders through EWS or hands off to ExchangeGraphHelper with an access token. Created items from
 * an EWS sync pass through ProcessCreateNewMailEvent, GetEmailMessage, ProcessAction and
 * GetMetaData. The credential and setting readers, GetActionType and GetExchangeService read
 * mainSite without loading it, so GetSite must have stored the site on the calling thread first.
 * The static exchangeServicesInfo list, shared by all threads, pairs site ids with a bound service
 * and any push-subscription id, and populateExchangeServiceInfoDetails, Subscribe and UNSubscribe
 * rewrite it.
 */
using Agility.Common.Validation;
using DalsaTix.Azure.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model.ThreadPools;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DalsaTix.Core.Integration.Exchange
{
    #region public static class ExchangeHelper
    /// <summary>
    /// Every core-service call here (site lookup and update, event mappings, OAuth tokens, event
    /// delivery) creates its channel factory inside a using block, so each call gets a fresh
    /// channel and the factory is disposed right after.
    /// </summary>
    public static class ExchangeHelper
    {
        #region StaticMembers

        /// <summary>
        /// Not thread-static, unlike mainSite: all threads see one list. Each entry holds a SiteId,
        /// a bound ExchangeService, an optional push-subscription id and an IsAlive flag.
        /// populateExchangeServiceInfoDetails replaces the whole instance rather than editing it.
        /// </summary>
        private static List<ExchangeServiceInfo> exchangeServicesInfo = new List<ExchangeServiceInfo>();
        // Each request thread keeps its own site, so concurrent calls for other sites do not replace it.
        [ThreadStatic]
        private static IntegrationSite mainSite = null;
        /// <summary>
        /// Setting this swaps the instance that GetEmailMessage, GetAttachments and GetSiteId read,
        /// so a caller's list fully replaces any subscriptions held before.
        /// </summary>
        public static List<ExchangeServiceInfo> ExchangeServicesInfo
        {
            get { return ExchangeHelper.exchangeServicesInfo; }
            set { ExchangeHelper.exchangeServicesInfo = value; }
        }
        /// <summary>
        /// A value set here is seen only by the setting thread; other threads keep their own value,
        /// which starts as null.
        /// </summary>
        public static IntegrationSite MainSite
        {
            get { return mainSite; }
            set { mainSite = value; }
        }
        #endregion StaticMembers

        #region Constants
        /// <summary>
        /// Stamped as the add-in id on every site and event identity built in this class, so the
        /// core services resolve lookups and events to this add-in.
        /// </summary>
        public const string ExchangeAddInId = "A6A972607BA711E0A307CFED4824019B";
        /// <summary>
        /// Paired with ExchangeAddInId in the site identities built by GetSite and
        /// GetMappedIntegrationEvents.
        /// </summary>
        public const string DefaultCategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
        #endregion constants

        #region Methods
        /// <summary>
        /// Returns the message with the properties GetMetaData reads, or null when the service
        /// chosen for the site has no URL. The service is taken from the shared list after it has
        /// been rebuilt for siteId.
        /// </summary>
        public static EmailMessage GetEmailMessage(string itemId, string siteId)
        {
            ExchangeService service = new ExchangeService();
            // Loads mainSite for this thread and leaves one entry for siteId in the shared list,
            // holding a service with credentials, so the loop below picks that entry.
            populateExchangeServiceInfoDetails(siteId);
            EmailMessage emailMessage = null;
            if (exchangeServicesInfo.Count > 0)
            {
                foreach (ExchangeServiceInfo exchangeServicesInfoItem in exchangeServicesInfo)
                {
                    // There is no break, so if several entries share the site id the last one
                    // wins.
                    if (exchangeServicesInfoItem.SiteId == siteId)
                    {
                        service = exchangeServicesInfoItem.MainExchangeService;
                    }
                }
            }
            // A bare ExchangeService has a null Url, so this guard returns null instead of binding
            // when no entry matched.
            if (service.Url != null && !String.IsNullOrEmpty(service.Url.OriginalString))
            {
                // Bind fetches the item by its unique id in one call, limited to the listed
                // properties. Reading a property outside this set on the result makes EWS throw,
                // so GetMetaData's readers must stay within it.
                emailMessage = EmailMessage.Bind(service, new ItemId(itemId), new PropertySet(BasePropertySet.IdOnly, ItemSchema.Body, EmailMessageSchema.CcRecipients, ItemSchema.Culture, ItemSchema.DateTimeCreated, ItemSchema.DateTimeReceived, ItemSchema.DateTimeSent, EmailMessageSchema.From, ItemSchema.HasAttachments, ItemSchema.Id, ItemSchema.Importance, ItemSchema.InReplyTo, EmailMessageSchema.ReplyTo, EmailMessageSchema.Sender, ItemSchema.Sensitivity, ItemSchema.Subject, EmailMessageSchema.ToRecipients,ItemSchema.Attachments));
            }
            return emailMessage;
        }

        /// <summary>
        /// Saves or collects the message's attachments. With an empty folderTypeId each attachment
        /// is written under path and its file path returned at the same index. Otherwise contents
        /// go into runtimeDocuments and the returned array holds only nulls. Null is returned when
        /// there are no attachments or the site service has no URL.
        /// </summary>
        public static string[] GetAttachments(string emailUniqueId, string path, string siteId,string folderTypeId ,RuntimeDocumentCollection runtimeDocuments)
        {
            // A non-empty folderTypeId selects the in-memory mode; runtimeDocuments must then be
            // non-null, since Add is called on it.
            bool isSkipDisk = !string.IsNullOrEmpty(folderTypeId);
            string[] binaryAttachments = null;
            ExchangeService service = new ExchangeService();
            populateExchangeServiceInfoDetails(siteId);

            if (exchangeServicesInfo.Count > 0)
            {
                foreach (ExchangeServiceInfo exchangeServicesInfoItem in exchangeServicesInfo)
                {
                    if (exchangeServicesInfoItem.SiteId == siteId)
                    {
                        service = exchangeServicesInfoItem.MainExchangeService;
                    }
                }
            }
            if (service.Url != null && !String.IsNullOrEmpty(service.Url.OriginalString))
            {
                // Only the attachment list is requested; attachment contents are fetched later,
                // one Load call per attachment.
                EmailMessage message = EmailMessage.Bind(service, new ItemId(emailUniqueId), new PropertySet(BasePropertySet.IdOnly, ItemSchema.Attachments));

                int totalNumberOfAttachments = 0;
                if (message.Attachments != null && message.Attachments.Count > 0)
                {
                    totalNumberOfAttachments = message.Attachments.Count;
                    // The array index follows the attachment index, so an attachment that is
                    // neither a file nor an item leaves a null at its position.
                    binaryAttachments = new string[totalNumberOfAttachments];

                    for (int ctr = 0; ctr < totalNumberOfAttachments; ctr++)
                    {
                        if (message.Attachments[ctr] is FileAttachment)
                        {
                            FileAttachment fileAttachment = message.Attachments[ctr] as FileAttachment;
                            
                            if (isSkipDisk)
                            {

                                RuntimeDocument rd = new RuntimeDocument();
                                // The no-argument Load downloads the content into memory, which
                                // fills Content for the next line.
                                fileAttachment.Load();

                                rd.Data = fileAttachment.Content;
                                rd.FolderTypeId = folderTypeId;
                                rd.MimeType = fileAttachment.ContentType;

                                // Each file attachment becomes one runtime document tagged with
                                // the caller's folder type and the attachment's MIME type.
                                runtimeDocuments.Add(rd);
                            }
                            else
                            {
                                // Splitting on the invalid file-name characters and joining the
                                // pieces drops those characters, so "a:b?.txt" becomes "ab.txt". A
                                // null name gives a path ending in the separator, and two
                                // attachments whose cleaned names match get the same path.
                                string attachmentFilePath = path + "\\" + string.Concat((fileAttachment.Name ?? string.Empty).Split(Path.GetInvalidFileNameChars()));
                                // This Load overload writes the downloaded content straight to the
                                // given file instead of keeping it in memory.
                                fileAttachment.Load(attachmentFilePath);
                                binaryAttachments[ctr] = attachmentFilePath;
                            }
                        }
                        else if (message.Attachments[ctr] is ItemAttachment)
                        {
                            ItemAttachment fileAttachment = message.Attachments[ctr] as ItemAttachment;

                            if (isSkipDisk)
                            {

                                RuntimeDocument rd = new RuntimeDocument();
                                
                                // Loads the MIME content with Load(ItemSchema.MimeContent), as the
                                // on-disk branch below does.
                                fileAttachment.Load(ItemSchema.MimeContent);
                                // For an item attachment the data is the whole attached message as
                                // MIME bytes, not the body alone.
                                rd.Data = fileAttachment.Item.MimeContent.Content;
                                rd.FolderTypeId = folderTypeId;
                                rd.MimeType = fileAttachment.ContentType;

                                runtimeDocuments.Add(rd);
                            }
                            else
                            {
                                // The MIME content must be loaded before Item.MimeContent is read
                                // below.
                                fileAttachment.Load(ItemSchema.MimeContent);
                                // The character class removes double quote, colon, slash,
                                // backslash, asterisk, question mark, angle brackets and pipe, and
                                // also the commas used between them, so "Re: Q1, plan" becomes "Re
                                // Q1 plan".
                                string fileName = Regex.Replace(fileAttachment.Name ?? string.Empty, "[\\\",:,/,\\\\,*,?,<,>,|]", string.Empty);
                                // ".eml" is appended because the bytes are a complete MIME
                                // message; File.WriteAllBytes replaces any file already at that
                                // path.
                                File.WriteAllBytes(path + "\\" + fileName + ".eml", fileAttachment.Item.MimeContent.Content);
                                binaryAttachments[ctr] = path + "\\" + fileName + ".eml";
                            }
                        }
                    }
                }
            }
            return binaryAttachments;
        }
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetSubject(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            string subject = emailMsg.Subject;
            return subject;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetEmailRef(EmailMessage emailMsg, string pattern)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            string emailRef = null;
            string subject = emailMsg.Subject;
            if (subject == null || subject.Trim().Length == 0 || string.IsNullOrWhiteSpace(pattern))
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


        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetBody(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // Body is part of the property set bound by GetEmailMessage, so the text is available
            // without another server call.
            string body = emailMsg.Body.Text;
            return body;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetCulture(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            string culture = emailMsg.Culture;
            return culture;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetDateTimeCreated(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // Date and time are kept, formatted in the current thread culture. The same applies to
            // the received and sent values below.
            string dateTimeCreated = emailMsg.DateTimeCreated.ToString();
            return dateTimeCreated;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetDateTimeReceived(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            string dateTimeReceived = emailMsg.DateTimeReceived.ToString();
            return dateTimeReceived;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetDateTimeSent(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            string dateTimeSent = emailMsg.DateTimeSent.ToString();

            return dateTimeSent;
        }

        public static string GetFrom(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // A message without a From address makes this line throw NullReferenceException, since
            // Address is read without a check.
            string from = emailMsg.From.Address;
            return from;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetImportance(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // Gives the enum member name, such as "Normal", "High" or "Low".
            string importance = emailMsg.Importance.ToString();
            return importance;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetSensitivity(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // Gives the enum member name, such as "Normal", "Personal", "Private" or
            // "Confidential".
            string sensitivity = emailMsg.Sensitivity.ToString();
            return sensitivity;
        }

        public static string GetSender(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // Like GetFrom, this throws NullReferenceException when the message has no Sender.
            string sender = emailMsg.Sender.Address;
            return sender;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static bool GetHasAttachments(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            bool hasAttachments = emailMsg.HasAttachments;
            return hasAttachments;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetInReplyTo(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            string inReplyTo = emailMsg.InReplyTo;
            return inReplyTo;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetItemId(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            // This unique id is the form that GetEmailMessage and GetAttachments accept for
            // binding.
            string id = emailMsg.Id.UniqueId;
            return id;
        }

        /// <summary>
        /// Returns the reply-to addresses in collection order as an object array, or null rather
        /// than an empty array when there are none. GetCCRecipients and GetToRecipients below build
        /// their arrays the same way from their own collections.
        /// </summary>
        public static object[] GetReplyTo(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            EmailAddressCollection replyTocolln = emailMsg.ReplyTo;
            int totalRecipients = 0;
            object[] toArry = null;
            if (replyTocolln != null && replyTocolln.Count > 0)
            {
                totalRecipients = replyTocolln.Count;
                toArry = new object[totalRecipients];
                for (int ctr = 0; ctr < totalRecipients; ctr++)
                {
                    toArry[ctr] = replyTocolln[ctr].Address;
                }
            }
            return toArry;
        }

        public static object[] GetCCRecipients(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            EmailAddressCollection replyTocolln = emailMsg.CcRecipients;
            int totalRecipients = 0;
            object[] toArry = null;
            if (replyTocolln != null && replyTocolln.Count > 0)
            {
                totalRecipients = replyTocolln.Count;
                toArry = new object[totalRecipients];
                for (int ctr = 0; ctr < totalRecipients; ctr++)
                {
                    toArry[ctr] = replyTocolln[ctr].Address;
                }
            }
            return toArry;
        }

        public static object[] GetToRecipients(EmailMessage emailMsg)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            EmailAddressCollection replyTocolln = emailMsg.ToRecipients;
            int totalRecipients = 0;
            object[] toArry = null;
            if (replyTocolln != null && replyTocolln.Count > 0)
            {
                totalRecipients = replyTocolln.Count;
                toArry = new object[totalRecipients];
                for (int ctr = 0; ctr < totalRecipients; ctr++)
                {
                    toArry[ctr] = replyTocolln[ctr].Address;
                }
            }
            return toArry;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Spp", Justification = "Ported from 5.5")]
        public static void ProcessAction(EmailMessage emailMsg, Int16 actionType, string siteId)
        {
            ArgumentValidator.ValidateForNotNull("emailMsg", emailMsg);
            IntegrationEvent sppEvent = new IntegrationEvent();
            try
            {
                sppEvent.Name = "NewMail";
                sppEvent.EventSource = new IntegrationEventSource();
                sppEvent.EventSource.Identity.EventSourceId = "Exchange";
                sppEvent.Identity.IntegrationEventSourceIdentity.EventSourceId = "Exchange";
                sppEvent.Identity.IntegrationSiteIdentity.Id = siteId;
                sppEvent.Identity.IntegrationSiteIdentity.AddInId.Id = ExchangeAddInId;
                sppEvent.Identity.RuntimeName = sppEvent.Name;
                // GetMetaData also calls GetRegularExpression, which fetches the site again and
                // replaces this thread's mainSite.
                sppEvent.RuntimeData = GetMetaData(emailMsg, actionType, siteId);
                // The event location is the URL of the service the message was bound with, so the
                // message must come from a service with a URL set, as GetEmailMessage ensures.
                sppEvent.Identity.IntegrationSiteIdentity.Location = emailMsg.Service.Url.OriginalString;
                SetupSppWebService(sppEvent);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs one sync pass for a site. Without a SwitchForMsGraph setting only EWS is used. When
        /// it is true, EWS runs once, the settings are moved to their Graph form and saved, and
        /// Graph then runs. When it is false, only Graph runs.
        /// </summary>
        public static void ExecuteExchangeSyncItems(string siteId, List<ExchangeWorkerTaskData> workerTaskDataCollection)
        {
            ArgumentValidator.ValidateForNotNull("workerTaskDataCollection", workerTaskDataCollection);
            // Every later reader here uses the site stored on this thread; a null result makes the
            // next line throw.
            MainSite = GetSite(siteId);

            var processLegacyEmailsSetting = MainSite.IntegrationSiteSettings.Find(settings => settings.Name == "ProcessLegacyEmails");
            // A missing setting means false. Convert.ToBoolean accepts "True" or "False" in any
            // case, returns false for null and throws FormatException for other text.
            var processLegacyEmails = (processLegacyEmailsSetting != null) ? Convert.ToBoolean(processLegacyEmailsSetting.Value, CultureInfo.InvariantCulture) : false;

            var switchFormsGraphSetting = MainSite.IntegrationSiteSettings.Find(settings => settings.Name == "SwitchForMsGraph");

            var mappedIntegrationEvents = GetMappedIntegrationEvents(siteId);
            ExchangeWorkerTaskData workerTaskData = null;
            if (workerTaskDataCollection.Count > 0)
            {
                // SingleOrDefault gives null when no entry has this site id and throws
                // InvalidOperationException when more than one does.
                workerTaskData = workerTaskDataCollection.SingleOrDefault(item => item.SiteId == siteId);
            }

            if (switchFormsGraphSetting == null)
            {
                var exchangeService = GetExchangeService();
                InternalExecuteEWSExchangeSyncItems(siteId, workerTaskDataCollection, exchangeService, processLegacyEmails, workerTaskData, mappedIntegrationEvents);
                return;
            }
            else if (Convert.ToBoolean(switchFormsGraphSetting.Value, CultureInfo.InvariantCulture))
            {
                var exchangeService = GetExchangeService();
                // This EWS pass still uses the current settings, before they are rewritten below.
                InternalExecuteEWSExchangeSyncItems(siteId, workerTaskDataCollection, exchangeService, processLegacyEmails, workerTaskData, mappedIntegrationEvents);

                // Update settings when the switch is still active
                var oAuthServerSetting = MainSite.IntegrationSiteSettings.Find(settings => settings.Name == "OAuthServerForMsGraph");
                var oldOAuthServerSetting = MainSite.IntegrationSiteSettings.Find(settings => settings.Name == "OAuthServer");
                // GetOAuthServerIdentity reads "OAuthServer", so copying the Graph value there
                // makes later token requests use it. Both settings must exist, or this line
                // throws.
                oldOAuthServerSetting.Value = oAuthServerSetting.Value;
                MainSite.Identity.Location = string.Empty; // make location empty, since we have to use the graph url
                // With the Graph-only setting removed, the saved site keeps a single OAuth server
                // setting.
                MainSite.IntegrationSiteSettings.Remove(oAuthServerSetting);

                var exchangeGraphSwitchSetting = MainSite.IntegrationSiteSettings.Find(settings => settings.Name == "SwitchForMsGraph");
                // Saved as "False", so later runs take the Graph-only path without repeating this
                // migration.
                exchangeGraphSwitchSetting.Value = bool.FalseString;
                UpdateSite(MainSite);
            }

            // GetAccessToken returns an empty string unless the site is on-premise with an OAuth
            // server configured.
            ExchangeGraphHelper.SyncGraphExchangeItems(GetAccessToken(), siteId, workerTaskDataCollection, processLegacyEmails, workerTaskData, mappedIntegrationEvents);
        }

        /// <summary>
        /// Processes one folder per mapped event, paging through its changes and raising events
        /// only for created items. The resulting sync state is stored in the site's task entry so
        /// the next run resumes from it.
        /// </summary>
        private static void InternalExecuteEWSExchangeSyncItems(string siteId, List<ExchangeWorkerTaskData> workerTaskDataCollection, ExchangeService exchangeService, bool processLegacyMails, ExchangeWorkerTaskData workerTaskData, MappedIntegrationEventCollection mappedIntegrationEvents)
        {
            ArgumentValidator.ValidateForNotNull("mappedIntegrationEvents", mappedIntegrationEvents);
            foreach (MappedIntegrationEvent mappedIntegrationEvent in mappedIntegrationEvents)
            {
                try
                {
                    var syncState = workerTaskData?.SyncState;
                    string folderId = mappedIntegrationEvent.Event.EventSource.FolderId;
                    // A mapped event with no folder id watches the well-known Inbox.
                    FolderId inboxId = (folderId == null) ? new FolderId(WellKnownFolderName.Inbox) : new FolderId(folderId);

                    // Without a stored state and with legacy processing off, GetCurrentSyncState
                    // skips past existing items, so only mail arriving later raises events. With
                    // legacy processing on, a null state syncs from the beginning and every
                    // existing item comes back as a Create change.
                    if (syncState == null && processLegacyMails == false)
                    {
                        syncState = GetCurrentSyncState(exchangeService, syncState, inboxId);
                    }

                    bool moreChangesAvailable;
                    do
                    {
                        // Each call returns at most 512 ids, with no ignore list, for normal items
                        // only. Passing the previous state resumes where the last call ended.
                        var changes = exchangeService.SyncFolderItems(inboxId, PropertySet.IdOnly, null, 512,
                            SyncFolderItemsScope.NormalItems, syncState);
                        // The loop ends only when the server reports no further changes; each page
                        // advances syncState.
                        moreChangesAvailable = changes.MoreChangesAvailable;
                        syncState = changes.SyncState;

                        foreach (var itemChange in changes)
                        {
                            // Updates, deletions and read-flag changes are skipped; only newly
                            // created items are processed.
                            if (itemChange.ChangeType == ChangeType.Create)
                            {
                                ProcessCreateNewMailEvent(itemChange, siteId);
                            }
                        }
                    } while (moreChangesAvailable);

                    if (workerTaskData == null)
                    {
                        workerTaskData = new ExchangeWorkerTaskData();
                    }
                    // When workerTaskData came from the collection it is already that list entry,
                    // so this updates it in place.
                    workerTaskData.SyncState = syncState;
                    workerTaskData.SiteId = siteId;

                    // The entry is added only when the site has none yet, which keeps one entry
                    // per site.
                    var taskIndex = workerTaskDataCollection.FindIndex(item => item.SiteId == siteId);
                    if (taskIndex == -1)
                    {
                        workerTaskDataCollection.Add(workerTaskData);
                    }
                }
                catch (System.Exception)
                {
                    // On any failure the site's entry is dropped before rethrowing, so the next
                    // run starts with no stored state. Mapped events not yet processed are not
                    // reached in this pass.
                    int taskIndex = workerTaskDataCollection.FindIndex(item => item.SiteId == siteId);
                    if (taskIndex > -1)
                    {
                        workerTaskDataCollection.RemoveAt(taskIndex);
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Looks the site up under the Exchange add-in and default category with the system
        /// session, and returns whatever the integration service returns, including null.
        /// </summary>
        public static IntegrationSite GetSite(string siteId)
        {
            IntegrationSiteIdentity integrationSiteIdentity = new IntegrationSiteIdentity();
            integrationSiteIdentity.Id = siteId;
            integrationSiteIdentity.AddInId.Id = ExchangeAddInId;
            integrationSiteIdentity.CategoryId = DefaultCategoryId;
            using (CoreServiceChannelFactory<IIntegrationService> sppCoreIntegrationSvcChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                IIntegrationService sppCoreIntegrationSvcChannel = sppCoreIntegrationSvcChannelFactory.CreateChannel();
                return sppCoreIntegrationSvcChannel.GetIntegrationSite(GlobalSettings.SystemSessionId, integrationSiteIdentity, false);
            }
        }

        /// <summary>
        /// Persists the whole site, settings included, through the integration service with the
        /// system session.
        /// </summary>
        public static void UpdateSite(IntegrationSite integrationSite)
        {
            using (CoreServiceChannelFactory<IIntegrationService> sppCoreIntegrationSvcChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                IIntegrationService sppCoreIntegrationSvcChannel = sppCoreIntegrationSvcChannelFactory.CreateChannel();
                sppCoreIntegrationSvcChannel.UpdateIntegrationSite(GlobalSettings.SystemSessionId, true, integrationSite);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Ported from 5.5")]
        public static string GetRegularExpression(string siteId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteId);
            mainSite = GetSite(siteId);
            if (mainSite != null)
            {
                if (mainSite.IntegrationSiteSettings != null && mainSite.IntegrationSiteSettings.Count > 0)
                {
                    for (int ctr = 0; ctr < mainSite.IntegrationSiteSettings.Count; ctr++)
                    {
                        if (mainSite.IntegrationSiteSettings[ctr].Name.ToUpperInvariant() == "REGULAR EXPRESSION" || mainSite.IntegrationSiteSettings[ctr].Name.ToUpperInvariant() == "REGULAR")
                        {
                            return mainSite.IntegrationSiteSettings[ctr].Value;
                        }
                    }
                }
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Ported from 5.5")]
        public static bool GetActionType(ref Int16 actionType, string siteId)
        {
            IntegrationSite messagingIntegrationSite = new IntegrationSite();
            messagingIntegrationSite.Identity.AddInId.Id = ExchangeAddInId;
            messagingIntegrationSite.Identity.CategoryId = DefaultCategoryId;
            IntegrationEvent integrationEvent = new IntegrationEvent();
            integrationEvent.Identity.IntegrationSiteIdentity.Id = siteId;
            integrationEvent.Identity.IntegrationSiteIdentity.AddInId.Id = ExchangeAddInId;
            integrationEvent.EventSource = new IntegrationEventSource();
            integrationEvent.EventSource.Identity.EventSourceId = "Exchange";
            integrationEvent.Identity.RuntimeName = "NewMail";
            integrationEvent.Identity.IntegrationSiteIdentity.Location = mainSite.Identity.Location;
            using (CoreServiceChannelFactory<IIntegrationService> sppCoreIntegrationSvcChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                IIntegrationService sppCoreIntegrationSvcChannel = sppCoreIntegrationSvcChannelFactory.CreateChannel();
                MappedIntegrationEventCollection mappedIntegrationEvents = sppCoreIntegrationSvcChannel.GetIntegrationEventMappings2(GlobalSettings.SystemSessionId, integrationEvent);
                if (mappedIntegrationEvents != null)
                {
                    actionType = mappedIntegrationEvents[0].Action.ActionType;
                    return true;
                }
                return false;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ported from 5.5")]
        public static string GetDomain()
        {
            if (mainSite != null)
            {
                if (mainSite.IntegrationSiteSettings != null && mainSite.IntegrationSiteSettings.Count > 0)
                {
                    for (int ctr = 0; ctr < mainSite.IntegrationSiteSettings.Count; ctr++)
                    {
                        if (mainSite.IntegrationSiteSettings[ctr].Name.ToUpperInvariant() == "USER DOMAIN")
                        {
                            return (mainSite.IntegrationSiteSettings[ctr].Value);
                        }
                    }
                }
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ported from 5.5")]
        public static string GetUserName()
        {
            if (mainSite != null)
            {
                if (mainSite.IntegrationSiteSettings != null && mainSite.IntegrationSiteSettings.Count > 0)
                {
                    for (int ctr = 0; ctr < mainSite.IntegrationSiteSettings.Count; ctr++)
                    {
                        if (mainSite.IntegrationSiteSettings[ctr].Name.ToUpperInvariant() == "USER CREDENTIALS")
                        {
                            return mainSite.IntegrationSiteSettings[ctr].Value;
                        }
                    }
                }
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ported from 5.5")]
        public static string GetPassword()
        {
            if (mainSite != null)
            {
                if (mainSite.IntegrationSiteSettings != null && mainSite.IntegrationSiteSettings.Count > 0)
                {
                    for (int ctr = 0; ctr < mainSite.IntegrationSiteSettings.Count; ctr++)
                    {
                        if (mainSite.IntegrationSiteSettings[ctr].Name.ToUpperInvariant() == "PASSWORD")
                        {
                            return mainSite.IntegrationSiteSettings[ctr].Value;
                        }
                    }
                }
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ported from 5.5")]
        public static string GetEncryptedPassword()
        {
            if (mainSite != null)
            {
                if (mainSite.IntegrationSiteSettings != null && mainSite.IntegrationSiteSettings.Count > 0)
                {
                    for (int ctr = 0; ctr < mainSite.IntegrationSiteSettings.Count; ctr++)
                    {
                        if (mainSite.IntegrationSiteSettings[ctr].Name.ToUpperInvariant() == "ENCRYPTEDPASSWORD")
                        {
                            return (mainSite.IntegrationSiteSettings[ctr].Value);
                        }
                    }
                }
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should me method only")]
        public static ExchangeServerAuthenticationType GetAuthenticationType()
        {
            if (GetOAuthServerIdentity() != null)
            {
                return ExchangeServerAuthenticationType.OAuth;
            }
            return ExchangeServerAuthenticationType.Basic;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should me method only")]
        public static OAuthServerIdentity GetOAuthServerIdentity()
        {
            OAuthServerIdentity oAuthServerIdentity = null;
            if (mainSite.IntegrationSiteSettings.Count > 0)
            {
                var oAuthServer = mainSite.IntegrationSiteSettings.SingleOrDefault<IntegrationSiteSetting>(Item => Item.Name == "OAuthServer");
                if (oAuthServer != null)
                {
                    if (!string.IsNullOrWhiteSpace(oAuthServer.Value))
                    {
                        oAuthServerIdentity = new OAuthServerIdentity()
                        {
                            Id = oAuthServer.Value
                        };
                    }
                }
            }
            return oAuthServerIdentity;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should me method only")]
        public static IntegrationEnvironmentType GetIntegrationEnvironmentType()
        {
            if (mainSite.IntegrationSiteSettings.Count > 0)
            {
                var envTypeIntegrationSiteSetting = mainSite.IntegrationSiteSettings.SingleOrDefault<IntegrationSiteSetting>(Item => Item.Name == "Type");
                if (envTypeIntegrationSiteSetting != null)
                {
                    if (!string.IsNullOrWhiteSpace(envTypeIntegrationSiteSetting.Value))
                    {
                        var envTypeValue = Convert.ToInt16(envTypeIntegrationSiteSetting.Value, CultureInfo.InvariantCulture);
                        if (envTypeValue == (Int16)IntegrationEnvironmentType.OnPremise)
                        {
                            return IntegrationEnvironmentType.OnPremise;
                        }
                    }
                }
            }
            return IntegrationEnvironmentType.CloudBased;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ported from 5.5")]
        public static MappedIntegrationEventCollection GetMappedIntegrationEvents(string siteId)
        {
            MappedIntegrationEventCollection mappedIntegrationEvents = null;
            IntegrationSiteIdentity integrationSiteIdentity = new IntegrationSiteIdentity();
            integrationSiteIdentity.Id = siteId;
            integrationSiteIdentity.AddInId.Id = ExchangeAddInId;
            integrationSiteIdentity.CategoryId = DefaultCategoryId;
            using (CoreServiceChannelFactory<IIntegrationService> sppCoreIntegrationSvcChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                IIntegrationService sppCoreIntegrationSvcChannel = sppCoreIntegrationSvcChannelFactory.CreateChannel();
                mappedIntegrationEvents = sppCoreIntegrationSvcChannel.GetIntegrationEventMappings(integrationSiteIdentity);
            }
            return mappedIntegrationEvents;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a property")]
        public static string GetGeneratedDocumentsFolderPath()
        {
            // The folder name is appended without a separator, so the output folder path must end
            // with one, as in "D:\Out\" giving "D:\Out\Generated Documents".
            string generatedDocsFolderPath = DalsaTix.Common.Utilities.FileAccessor.GetOutputFolder + @"Generated Documents";
            if (!Directory.Exists(generatedDocsFolderPath))
            {
                // The folder is created on first use, so callers can write into the returned path
                // at once.
                Directory.CreateDirectory(generatedDocsFolderPath);
            }
            return generatedDocsFolderPath;
        }

        /// <summary>
        /// Maps a push-subscription id back to its site. The last matching entry wins, and an
        /// unknown id gives an empty string, not null.
        /// </summary>
        public static string GetSiteId(string subscriptionId)
        {
            string siteId = String.Empty;
            if (exchangeServicesInfo.Count > 0)
            {
                foreach (ExchangeServiceInfo exchangeServicesInfoItem in exchangeServicesInfo)
                {
                    if (exchangeServicesInfoItem.MainSubscriptionId == subscriptionId)
                    {
                        siteId = exchangeServicesInfoItem.SiteId;
                    }
                }
            }
            return siteId;
        }

        public static ExchangeService GetExchangeService()
        {
            ExchangeService service = new ExchangeService();
            // Location must be an absolute URL; new Uri throws UriFormatException for an empty or
            // relative string.
            service.Url = new Uri(mainSite.Identity.Location);
            String username = String.Empty;
            String password = String.Empty;
            String domain = String.Empty;

            ExchangeServerAuthenticationType exchangeServerAuthenticationType = GetAuthenticationType();
            // An OAuth token is used only for an on-premise site with an OAuth server; every other
            // combination gets user name, password and domain credentials.
            if (GetIntegrationEnvironmentType() == IntegrationEnvironmentType.OnPremise &&
                exchangeServerAuthenticationType == ExchangeServerAuthenticationType.OAuth)
            {
                using (CoreServiceChannelFactory<IOAuthServerService> sppCoreOAuthServerSvcChannelFactory =
                    CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    IOAuthServerService sppCoreOAuthServerSvcChannel = sppCoreOAuthServerSvcChannelFactory.CreateChannel();
                    OAuthServerIdentity oAuthServerIdentity = GetOAuthServerIdentity();
                    // A new access token is requested on every call and is not cached here.
                    AccessTokenInfo accessTokenInfo = sppCoreOAuthServerSvcChannel.GetAccessToken(GlobalSettings.SystemSessionId, oAuthServerIdentity, 0);
                    service.Credentials = new OAuthCredentials(accessTokenInfo.AccessToken);
                }
            }
            else
            {
                if (mainSite.IntegrationSiteSettings.Count > 0)
                {
                    // Secrets held in external storage take precedence when PasswordSecret is
                    // present and non-empty; otherwise the plain credential settings are read.
                    if (mainSite.IntegrationSiteSettings.Find(x => x.Name == "PasswordSecret") != null)
                    {
                        if (!string.IsNullOrEmpty(mainSite.IntegrationSiteSettings.Find(x => x.Name == "PasswordSecret").Value))
                        {
                            // UserNameSecret must exist whenever PasswordSecret is set, or this
                            // line throws. The first value returned is the account and the second
                            // the password.
                            var retval = new RetrieveSecureStorageHelper().GetTwoValuesFromExternalStorage(mainSite.IntegrationSiteSettings.Find(x => x.Name == "UserNameSecret").Value.ToString(), mainSite.IntegrationSiteSettings.Find(x => x.Name == "PasswordSecret").Value.ToString());

                            password = retval[1];
                            // An account of the form "CORP\svc-mail" is split into domain "CORP"
                            // and user "svc-mail". An account with no backslash, or with more than
                            // one, is used whole as the user name with an empty domain.
                            if (retval[0].Split('\\').Length == 2)
                            {
                                username = retval[0].Split('\\')[1];
                                domain = retval[0].Split('\\')[0];
                            }
                            else
                            {
                                username = retval[0];
                            }

                        }
                        else
                        {
                            username = GetUserName();
                            password = GetPassword();
                            domain = GetDomain();
                        }
                    }
                    else
                    {
                        username = GetUserName();
                        password = GetPassword();
                        domain = GetDomain();
                    }

                }
                else
                {
                    username = GetUserName();
                    password = GetPassword();
                    domain = GetDomain();
                }

                // The getters can return null when a setting is missing, and those nulls are
                // passed to WebCredentials as they are.
                service.Credentials = new WebCredentials(username, password, domain);
            }

            return service;
        }

        #endregion Methods

        #region StaticHelper
        public static void SetupSppWebService(IntegrationEvent integrationEvent)
        {
            PrepareWCFBindingAndCallHandleEvent(integrationEvent);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationEvent", Justification = "Ported as in 5.5")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "path", Justification = "Ported as in 5.5")]
        private static void PrepareWCFBindingAndCallHandleEvent(IntegrationEvent integrationEvent)
        {
            using (CoreServiceChannelFactory<IIntegrationEventService> sppCoreIntegrationEventSvcChannelFactory = CoreServicesCommunicator.CreateCoreIntegrationEventServiceChannelFactory())
            {
                IIntegrationEventService sppCoreIntegrationEventSvcChannel = sppCoreIntegrationEventSvcChannelFactory.CreateChannel();
                sppCoreIntegrationEventSvcChannel.HandleIntegrationEvent(integrationEvent);
            }
        }

        /// <summary>
        /// Builds one metadata entry with the given name, runtime name and declared type.
        /// SetMetaDataFieldValue stores actVal as the value without converting it, whatever the
        /// type string says.
        /// </summary>
        public static IntegrationData CreateIntegrationData(string name, string runtimeName, string type, object actVal)
        {
            IntegrationData integrationData = new IntegrationData();
            integrationData.Name = name;
            integrationData.RuntimeName = runtimeName;
            integrationData.Type = type;
            if (!String.IsNullOrEmpty(type) && type.ToUpperInvariant() != "STRING")
            {
                type = "object[][]";
            }
            SetMetaDataFieldValue(ref integrationData, runtimeName, actVal);
            return integrationData;
        }

        /// <summary>
        /// Returns attachment names in attachment order, or null when there are none. A position
        /// whose attachment is neither a file nor an item stays null.
        /// </summary>
        private static object[] GetAttachments(EmailMessage emailMsg)
        {
            object[] attachmentNames = null;
            if (emailMsg.Attachments != null && emailMsg.Attachments.Count > 0)
            {
                int totalNumberOfAttachments = emailMsg.Attachments.Count;
                attachmentNames = new object[totalNumberOfAttachments];
                for (int ctr = 0; ctr < totalNumberOfAttachments; ctr++)
                {
                    if (emailMsg.Attachments[ctr] is FileAttachment)
                    {
                        FileAttachment fileAttachment = emailMsg.Attachments[ctr] as FileAttachment;
                        attachmentNames[ctr] = fileAttachment.Name;
                    }
                    else if (emailMsg.Attachments[ctr] is ItemAttachment)
                    {
                        ItemAttachment itemAttachment = emailMsg.Attachments[ctr] as ItemAttachment;
                        attachmentNames[ctr] = itemAttachment.Name;
                    }
                }
            }
            return attachmentNames;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "actionType", Justification = "Ported from 5.5")]
        private static IntegrationDataCollection GetMetaData(EmailMessage emailMsg, Int16 actionType, string siteId)
        {
            IntegrationDataCollection integrationData = new IntegrationDataCollection();
            integrationData.Add(CreateIntegrationData("Attachments", "Attachments", "object[]", GetAttachments(emailMsg)));
            integrationData.Add(CreateIntegrationData("Body", "Body", "string", GetBody(emailMsg)));
            integrationData.Add(CreateIntegrationData("CcRecipients", "CcRecipients", "object[]", GetCCRecipients(emailMsg)));
            integrationData.Add(CreateIntegrationData("Culture", "Culture", "string", GetCulture(emailMsg)));
            integrationData.Add(CreateIntegrationData("DateTimeCreated", "DateTimeCreated", "string", GetDateTimeCreated(emailMsg)));
            integrationData.Add(CreateIntegrationData("DateTimeReceived", "DateTimeReceived", "string", GetDateTimeReceived(emailMsg)));
            integrationData.Add(CreateIntegrationData("DateTimeSent", "DateTimeSent", "string", GetDateTimeSent(emailMsg)));
            integrationData.Add(CreateIntegrationData("From", "From", "string", GetFrom(emailMsg)));
            // The value stays a boxed bool even though the declared type is "string".
            integrationData.Add(CreateIntegrationData("HasAttachments", "HasAttachments", "string", GetHasAttachments(emailMsg)));
            integrationData.Add(CreateIntegrationData("Importance", "Importance", "string", GetImportance(emailMsg)));
            integrationData.Add(CreateIntegrationData("InReplyTo", "InReplyTo", "string", GetInReplyTo(emailMsg)));
            integrationData.Add(CreateIntegrationData("ItemId", "ItemId", "string", GetItemId(emailMsg)));
            integrationData.Add(CreateIntegrationData("ReplyTo", "ReplyTo", "object[]", GetReplyTo(emailMsg)));
            integrationData.Add(CreateIntegrationData("Sender", "Sender", "string", GetSender(emailMsg)));
            integrationData.Add(CreateIntegrationData("Sensitivity", "Sensitivity", "string", GetSensitivity(emailMsg)));
            integrationData.Add(CreateIntegrationData("Subject", "Subject", "string", GetSubject(emailMsg)));
            integrationData.Add(CreateIntegrationData("ToRecipients", "ToRecipients", "object[]", GetToRecipients(emailMsg)));

            // This fetches the site again, which also refreshes this thread's mainSite.
            string regExp = GetRegularExpression(siteId);
            // EmailRef is null when the site has no pattern, the subject is blank or nothing
            // matches.
            integrationData.Add(CreateIntegrationData("EmailRef", "EmailRef", "string", GetEmailRef(emailMsg,regExp)));
            return integrationData;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "runtimeName", Justification = "Ported from 5.5")]
        private static void SetMetaDataFieldValue(ref IntegrationData integrationData, string runtimeName, object actVal)
        {
            if (DataTypeHelper.IsSimpleType(integrationData.Type))
            {
                integrationData.Value = actVal;
            }
            else
            {
                integrationData.Value = actVal;
            }
        }

        /// <summary>
        /// Loads the site into mainSite, builds its credentialled service and rebuilds the shared
        /// list around a single new entry for the site.
        /// </summary>
        private static void populateExchangeServiceInfoDetails(string siteId)
        {
            mainSite = GetSite(siteId);
            ExchangeService service = GetExchangeService();
            var exchangeInfo = new ExchangeServiceInfo
            {
                MainExchangeService = new ExchangeService(),
                SiteId = siteId
            };

            // Push subscriptions (of other sites, and this site's own id) are kept, so notifications
            // for them are still recognised; without subscriptions the list holds only this entry.
            List<ExchangeServiceInfo> subscribed = exchangeServicesInfo.FindAll(info => !string.IsNullOrEmpty(info.MainSubscriptionId) && info.SiteId != siteId);
            // The state of the latest subscribed entry is carried over. For example, with [A(sub
            // s1), B(no sub), C(sub s3), C(sub s4)] and siteId C, the result is [A(s1), new C with
            // s4 and the IsAlive of that s4 entry], and B is dropped.
            ExchangeServiceInfo ownSubscription = exchangeServicesInfo.FindLast(info => !string.IsNullOrEmpty(info.MainSubscriptionId) && info.SiteId == siteId);
            if (ownSubscription != null)
            {
                exchangeInfo.MainSubscriptionId = ownSubscription.MainSubscriptionId;
                exchangeInfo.IsAlive = ownSubscription.IsAlive;
            }

            // A fresh list from FindAll replaces the shared reference instead of editing the old
            // instance in place.
            exchangeServicesInfo = subscribed;
            exchangeInfo.MainExchangeService = service;
            exchangeServicesInfo.Add(exchangeInfo);
        }

        /// <summary>
        /// Set while EmailNotification re-creates the push subscriptions of the Exchange sites (after
        /// a restart lost them), so that only one notification starts it.
        /// </summary>
        public static bool Reestablishing { get; set; }

        /// <summary>
        /// Subscribes the inbox of the site's mailbox to new-mail push notifications, which Exchange
        /// sends to the EmailNotification endpoint beside the core services.
        /// </summary>
        public static void Subscribe(string siteId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteId);
            mainSite = GetSite(siteId);
            ExchangeService service = GetExchangeService();
            // The base is given exactly one trailing slash so the relative "EmailNotification.svc"
            // is appended to it; without the slash, Uri resolution would replace the base's last
            // path segment instead.
            Uri callback = new Uri(new Uri(DalsaTix.Common.Configuration.ApplicationSettings.CoreServicesLocation.TrimEnd('/') + "/"), "EmailNotification.svc");
            // Only the Inbox is watched and only NewMail events are sent. A status frequency of 1
            // minute is asked for, and a null watermark starts the subscription from now.
            PushSubscription subscription = service.SubscribeToPushNotifications(new[] { new FolderId(WellKnownFolderName.Inbox) }, callback, 1, null, Microsoft.Exchange.WebServices.Data.EventType.NewMail);

            // Older entries for the site are removed first, so it ends with one entry holding the
            // new subscription id.
            exchangeServicesInfo.RemoveAll(info => info.SiteId == siteId);
            exchangeServicesInfo.Add(new ExchangeServiceInfo { SiteId = siteId, MainExchangeService = service, MainSubscriptionId = subscription.Id, IsAlive = true });
        }

        /// <summary>
        /// Ends the site's push subscriptions: their ids are forgotten, so EmailNotification answers
        /// the next notification of each with Unsubscribe, which ends it at Exchange.
        /// </summary>
        public static void UNSubscribe(string siteId)
        {
            exchangeServicesInfo.RemoveAll(info => info.SiteId == siteId);
        }

        /// <summary>
        /// Items without an id are skipped. When the site has a non-blank pattern, only messages
        /// whose subject matches it raise an event, and an empty subject never does. Without a
        /// pattern every new message does. For example, pattern "^\[TIX\]" passes the subject
        /// "[TIX] printer down".
        /// </summary>
        private static void ProcessCreateNewMailEvent(ItemChange itemChange, string siteId)
        {
            if (itemChange.ItemId != null && itemChange.ItemId.UniqueId != null)
            {
                EmailMessage itemMsg = GetEmailMessage(itemChange.ItemId.UniqueId, siteId);
                if (itemMsg != null)
                {
                    string subject = itemMsg.Subject;
                    // The site is fetched from the core services again for every created item.
                    string regExp = GetRegularExpression(siteId);
                    if (regExp != null && regExp.Trim().Length > 0)
                    {
                        bool isMatch = false;
                        if (subject != null && subject.Length > 0)
                        {
                            isMatch = Regex.IsMatch(subject, regExp);
                            if (isMatch)
                            {
                                Int16 actionType = 0;
                                // The event is raised only when the site has a NewMail mapping.
                                if (GetActionType(ref actionType, siteId))
                                {
                                    ProcessAction(itemMsg, actionType, siteId);
                                }
                            }
                        }
                    }
                    else
                    {
                        Int16 actionType = 0;
                        if (GetActionType(ref actionType, siteId))
                        {
                            ProcessAction(itemMsg, actionType, siteId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pages through every change in the folder and discards them, returning the final state so
        /// a later sync sees only changes made after this point. The loop always makes at least one
        /// call.
        /// </summary>
        private static string GetCurrentSyncState(ExchangeService exchangeService, string syncState, FolderId folderId)
        {
            var moreChangesAvailable = false;
            ChangeCollection<ItemChange> allChanges = null;

            do
            {
                allChanges = exchangeService.SyncFolderItems(folderId, PropertySet.IdOnly, null, 512, SyncFolderItemsScope.NormalItems, syncState);
                moreChangesAvailable = allChanges.MoreChangesAvailable;
                syncState = allChanges.SyncState;
            }
            while (moreChangesAvailable);

            return allChanges.SyncState;
        }
        #endregion StaticHelper

        #region GraphHelper

        /// <summary>
        /// Returns a token only for an on-premise site with an OAuth server, using the same check
        /// as GetExchangeService; otherwise the result is an empty string.
        /// </summary>
        public static string GetAccessToken()
        {
            string accessToken = string.Empty;
            ExchangeServerAuthenticationType exchangeServerAuthenticationType = GetAuthenticationType();
            if (GetIntegrationEnvironmentType() == IntegrationEnvironmentType.OnPremise &&
                exchangeServerAuthenticationType == ExchangeServerAuthenticationType.OAuth)
            {
                using (CoreServiceChannelFactory<IOAuthServerService> sppCoreOAuthServerSvcChannelFactory =
                    CoreServicesCommunicator.CreateCoreOAuthServiceChannelFactory())
                {
                    IOAuthServerService sppCoreOAuthServerSvcChannel = sppCoreOAuthServerSvcChannelFactory.CreateChannel();
                    OAuthServerIdentity oAuthServerIdentity = GetOAuthServerIdentity();
                    accessToken = sppCoreOAuthServerSvcChannel.GetAccessToken(GlobalSettings.SystemSessionId, oAuthServerIdentity, 0).AccessToken;
                }
            }
            return accessToken;
        }

        #endregion GraphHelper

    }
    #endregion public static class ExchangeHelper
}
