// Stands in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data, package
// Microsoft.Exchange.WebServices), which no registry serves here. It holds the data types that the
// mail integration reads; no Exchange server can be reached through it, so binding a message or
// synchronising a folder always fails with NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public abstract class ExchangeCredentials
    {
    }

    public class WebCredentials : ExchangeCredentials
    {
        public WebCredentials(string username, string password, string domain)
        {
            this.Username = username;
            this.Password = password;
            this.Domain = domain;
        }

        public string Username { get; private set; }

        public string Password { get; private set; }

        public string Domain { get; private set; }
    }

    public class OAuthCredentials : ExchangeCredentials
    {
        public OAuthCredentials(string token)
        {
            this.Token = token;
        }

        public string Token { get; private set; }
    }

    public class ExchangeService
    {
        internal const string Unavailable = "The Exchange Web Services API is not available, so the Exchange server was not called.";

        public Uri Url { get; set; }

        public ExchangeCredentials Credentials { get; set; }

        /// <summary>
        /// The managed API sends a SyncFolderItems request to the server at Url and returns up to
        /// maxChangesReturned changes with the next sync state. This stub reaches no server and
        /// throws instead.
        /// </summary>
        public ChangeCollection<ItemChange> SyncFolderItems(FolderId syncFolderId, PropertySet propertySet, IEnumerable<ItemId> ignoredItemIds, int maxChangesReturned, SyncFolderItemsScope syncScope, string syncState)
        {
            throw new NotSupportedException(Unavailable);
        }

        /// <summary>
        /// Throws here, where the managed API asks the server for the child folders of the named
        /// folder and returns one page of them, sized by the view.
        /// </summary>
        public FindFoldersResults FindFolders(WellKnownFolderName parentFolderName, FolderView view)
        {
            throw new NotSupportedException(Unavailable);
        }

        /// <summary>
        /// Throws here, where the managed API creates a push subscription on the server, which then
        /// posts events for the folders to url. No PushSubscription is ever made in this stub.
        /// </summary>
        public PushSubscription SubscribeToPushNotifications(IEnumerable<FolderId> folderIds, Uri url, int frequency, string watermark, params EventType[] eventTypes)
        {
            throw new NotSupportedException(Unavailable);
        }
    }

    public enum EventType
    {
        Status,
        NewMail,
        Deleted,
        Modified,
        Moved,
        Copied,
        Created,
        FreeBusyChanged,
    }

    public sealed class PushSubscription
    {
        public string Id { get; internal set; }

        public string Watermark { get; internal set; }
    }

    public class FolderView
    {
        public FolderView(int pageSize)
        {
            this.PageSize = pageSize;
        }

        public int PageSize { get; private set; }
    }

    public class Folder
    {
        public FolderId Id { get; set; }

        public string DisplayName { get; set; }

        public string FolderClass { get; set; }
    }

    public sealed class FindFoldersResults : IEnumerable<Folder>
    {
        private readonly List<Folder> folders = new List<Folder>();

        public IList<Folder> Folders
        {
            get { return this.folders; }
        }

        public IEnumerator<Folder> GetEnumerator()
        {
            return this.folders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public enum WellKnownFolderName
    {
        Calendar,
        Contacts,
        DeletedItems,
        Drafts,
        Inbox,
        Journal,
        Notes,
        Outbox,
        SentItems,
        Tasks,
        MsgFolderRoot,
    }

    public class FolderId
    {
        public FolderId(WellKnownFolderName folderName)
        {
            this.FolderName = folderName;
        }

        public FolderId(string uniqueId)
        {
            this.UniqueId = uniqueId;
        }

        public WellKnownFolderName? FolderName { get; private set; }

        public string UniqueId { get; private set; }
    }

    public class ItemId
    {
        public ItemId(string uniqueId)
        {
            this.UniqueId = uniqueId;
        }

        public string UniqueId { get; private set; }
    }

    public class PropertyDefinitionBase
    {
        internal PropertyDefinitionBase(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    public class PropertyDefinition : PropertyDefinitionBase
    {
        internal PropertyDefinition(string name)
            : base(name)
        {
        }
    }

    public enum BasePropertySet
    {
        IdOnly,
        FirstClassProperties,
    }

    public class PropertySet
    {
        public static readonly PropertySet IdOnly = new PropertySet(BasePropertySet.IdOnly);

        public PropertySet(BasePropertySet basePropertySet, params PropertyDefinitionBase[] additionalProperties)
        {
            this.BasePropertySet = basePropertySet;
            this.AdditionalProperties = new List<PropertyDefinitionBase>(additionalProperties ?? new PropertyDefinitionBase[0]);
        }

        public BasePropertySet BasePropertySet { get; private set; }

        public IList<PropertyDefinitionBase> AdditionalProperties { get; private set; }
    }

    public static class ItemSchema
    {
        public static readonly PropertyDefinition Id = new PropertyDefinition("Id");
        public static readonly PropertyDefinition Attachments = new PropertyDefinition("Attachments");
        public static readonly PropertyDefinition Body = new PropertyDefinition("Body");
        public static readonly PropertyDefinition Culture = new PropertyDefinition("Culture");
        public static readonly PropertyDefinition DateTimeCreated = new PropertyDefinition("DateTimeCreated");
        public static readonly PropertyDefinition DateTimeReceived = new PropertyDefinition("DateTimeReceived");
        public static readonly PropertyDefinition DateTimeSent = new PropertyDefinition("DateTimeSent");
        public static readonly PropertyDefinition HasAttachments = new PropertyDefinition("HasAttachments");
        public static readonly PropertyDefinition Importance = new PropertyDefinition("Importance");
        public static readonly PropertyDefinition InReplyTo = new PropertyDefinition("InReplyTo");
        public static readonly PropertyDefinition MimeContent = new PropertyDefinition("MimeContent");
        public static readonly PropertyDefinition Sensitivity = new PropertyDefinition("Sensitivity");
        public static readonly PropertyDefinition Subject = new PropertyDefinition("Subject");
    }

    public static class EmailMessageSchema
    {
        public static readonly PropertyDefinition CcRecipients = new PropertyDefinition("CcRecipients");
        public static readonly PropertyDefinition From = new PropertyDefinition("From");
        public static readonly PropertyDefinition ReplyTo = new PropertyDefinition("ReplyTo");
        public static readonly PropertyDefinition Sender = new PropertyDefinition("Sender");
        public static readonly PropertyDefinition ToRecipients = new PropertyDefinition("ToRecipients");
    }

    public enum Importance
    {
        Low,
        Normal,
        High,
    }

    public enum Sensitivity
    {
        Normal,
        Personal,
        Private,
        Confidential,
    }

    public enum BodyType
    {
        HTML,
        Text,
    }

    public class MessageBody
    {
        public BodyType BodyType { get; set; }

        public string Text { get; set; }
    }

    public class MimeContent
    {
        public string CharacterSet { get; set; }

        public byte[] Content { get; set; }
    }

    public class EmailAddress
    {
        public string Name { get; set; }

        public string Address { get; set; }
    }

    /// <summary>
    /// Has no way to add an address, so every collection made here stays empty. The managed API's
    /// collection has Add methods and is filled from the server.
    /// </summary>
    public class EmailAddressCollection : IEnumerable<EmailAddress>
    {
        private readonly List<EmailAddress> items = new List<EmailAddress>();

        public int Count
        {
            get { return this.items.Count; }
        }

        public EmailAddress this[int index]
        {
            get { return this.items[index]; }
        }

        public IEnumerator<EmailAddress> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public abstract class Attachment
    {
        public string Name { get; set; }

        public string ContentType { get; set; }
    }

    public class FileAttachment : Attachment
    {
        public byte[] Content { get; private set; }

        /// <summary>
        /// Throws here, where the managed API downloads the attachment's content into Content, or
        /// with a file name into that file. Content therefore stays null in this stub.
        /// </summary>
        public void Load()
        {
            throw new NotSupportedException(ExchangeService.Unavailable);
        }

        public void Load(string fileName)
        {
            throw new NotSupportedException(ExchangeService.Unavailable);
        }
    }

    public class ItemAttachment : Attachment
    {
        public Item Item { get; private set; }

        /// <summary>
        /// Throws here, where the managed API fetches the attached item, so Item stays null.
        /// </summary>
        public void Load(params PropertyDefinitionBase[] additionalProperties)
        {
            throw new NotSupportedException(ExchangeService.Unavailable);
        }
    }

    /// <summary>
    /// Like EmailAddressCollection, it has no way to add, so Item.Attachments is always empty and
    /// Count is 0.
    /// </summary>
    public class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly List<Attachment> items = new List<Attachment>();

        public int Count
        {
            get { return this.items.Count; }
        }

        public Attachment this[int index]
        {
            get { return this.items[index]; }
        }

        public IEnumerator<Attachment> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class Item
    {
        public Item()
        {
            this.Attachments = new AttachmentCollection();
        }

        public ExchangeService Service { get; protected set; }

        public ItemId Id { get; protected set; }

        public AttachmentCollection Attachments { get; private set; }

        public MessageBody Body { get; set; }

        public string Culture { get; set; }

        public DateTime DateTimeCreated { get; protected set; }

        public DateTime DateTimeReceived { get; protected set; }

        public DateTime DateTimeSent { get; protected set; }

        public bool HasAttachments { get; protected set; }

        public Importance Importance { get; set; }

        public string InReplyTo { get; set; }

        public MimeContent MimeContent { get; set; }

        public Sensitivity Sensitivity { get; set; }

        public string Subject { get; set; }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service)
        {
            this.Service = service;
            this.CcRecipients = new EmailAddressCollection();
            this.ReplyTo = new EmailAddressCollection();
            this.ToRecipients = new EmailAddressCollection();
        }

        public EmailAddressCollection CcRecipients { get; private set; }

        public EmailAddressCollection ReplyTo { get; private set; }

        public EmailAddressCollection ToRecipients { get; private set; }

        public EmailAddress From { get; set; }

        public EmailAddress Sender { get; set; }

        public static EmailMessage Bind(ExchangeService service, ItemId id, PropertySet propertySet)
        {
            throw new NotSupportedException(ExchangeService.Unavailable);
        }
    }

    public enum SyncFolderItemsScope
    {
        NormalItems,
        NormalAndAssociatedItems,
    }

    public enum ChangeType
    {
        Create,
        Update,
        Delete,
        ReadFlagChange,
    }

    public abstract class Change
    {
        public ChangeType ChangeType { get; internal set; }
    }

    public class ItemChange : Change
    {
        public ItemId ItemId { get; internal set; }

        public Item Item { get; internal set; }
    }

    public sealed class ChangeCollection<TChange> : IEnumerable<TChange>
        where TChange : Change
    {
        private readonly List<TChange> changes = new List<TChange>();

        public int Count
        {
            get { return this.changes.Count; }
        }

        public string SyncState { get; internal set; }

        public bool MoreChangesAvailable { get; internal set; }

        public IEnumerator<TChange> GetEnumerator()
        {
            return this.changes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
