// Stands in for the Microsoft Graph client library 4 (package Microsoft.Graph 4.x with
// Microsoft.Graph.Core 2.x; Graph.Core 2 is not served here, and Graph 5 and later have another
// API). Only the members the Exchange mail sync calls are here: the signed-in user's mail
// folders, message delta pages, one message and its attachments. Requests go to the Graph v1.0
// REST interface with the bearer token the authentication provider sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Graph
{
    public interface IAuthenticationProvider
    {
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public delegate Task AuthenticateRequestAsyncDelegate(HttpRequestMessage request);

    public class DelegateAuthenticationProvider : IAuthenticationProvider
    {
        private readonly AuthenticateRequestAsyncDelegate authenticateRequestAsyncDelegate;

        public DelegateAuthenticationProvider(AuthenticateRequestAsyncDelegate authenticateRequestAsyncDelegate)
        {
            this.authenticateRequestAsyncDelegate = authenticateRequestAsyncDelegate;
        }

        public Task AuthenticateRequestAsync(HttpRequestMessage request)
        {
            return this.authenticateRequestAsyncDelegate == null ? Task.FromResult(0) : this.authenticateRequestAsyncDelegate(request);
        }
    }

    public class Option
    {
        protected Option(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }

    public class QueryOption : Option
    {
        public QueryOption(string name, string value)
            : base(name, value)
        {
        }
    }

    public class HeaderOption : Option
    {
        public HeaderOption(string name, string value)
            : base(name, value)
        {
        }
    }

    public class GraphServiceClient
    {
        public GraphServiceClient(IAuthenticationProvider authenticationProvider)
        {
            this.AuthenticationProvider = authenticationProvider;
            this.BaseUrl = "https://graph.microsoft.com/v1.0";
        }

        public IAuthenticationProvider AuthenticationProvider { get; private set; }

        public string BaseUrl { get; set; }

        public UserRequestBuilder Me
        {
            get { return new UserRequestBuilder(this.BaseUrl + "/me", this); }
        }
    }

    public abstract class BaseRequestBuilder
    {
        protected BaseRequestBuilder(string requestUrl, GraphServiceClient client)
        {
            this.RequestUrl = requestUrl;
            this.Client = client;
        }

        public string RequestUrl { get; private set; }

        public GraphServiceClient Client { get; private set; }

        protected string AppendSegment(string segment)
        {
            return this.RequestUrl + "/" + segment;
        }
    }

    public class UserRequestBuilder : BaseRequestBuilder
    {
        public UserRequestBuilder(string requestUrl, GraphServiceClient client)
            : base(requestUrl, client)
        {
        }

        public UserMailFoldersCollectionRequestBuilder MailFolders
        {
            get { return new UserMailFoldersCollectionRequestBuilder(this.RequestUrl + "/mailFolders", this.Client); }
        }

        public UserMessagesCollectionRequestBuilder Messages
        {
            get { return new UserMessagesCollectionRequestBuilder(this.RequestUrl + "/messages", this.Client); }
        }
    }

    public class UserMailFoldersCollectionRequestBuilder : BaseRequestBuilder
    {
        public UserMailFoldersCollectionRequestBuilder(string requestUrl, GraphServiceClient client)
            : base(requestUrl, client)
        {
        }

        public MailFolderRequestBuilder this[string id]
        {
            get { return new MailFolderRequestBuilder(this.AppendSegment(id), this.Client); }
        }

        public CollectionRequest<MailFolder, UserMailFoldersCollectionPage> Request()
        {
            return new CollectionRequest<MailFolder, UserMailFoldersCollectionPage>(this.RequestUrl, this.Client, null);
        }
    }

    public class MailFolderRequestBuilder : BaseRequestBuilder
    {
        public MailFolderRequestBuilder(string requestUrl, GraphServiceClient client)
            : base(requestUrl, client)
        {
        }

        public MailFolderMessagesCollectionRequestBuilder Messages
        {
            get { return new MailFolderMessagesCollectionRequestBuilder(this.RequestUrl + "/messages", this.Client); }
        }
    }

    public class MailFolderMessagesCollectionRequestBuilder : BaseRequestBuilder
    {
        public MailFolderMessagesCollectionRequestBuilder(string requestUrl, GraphServiceClient client)
            : base(requestUrl, client)
        {
        }

        public MessageDeltaRequestBuilder Delta()
        {
            return new MessageDeltaRequestBuilder(this.RequestUrl + "/delta", this.Client);
        }
    }

    public class MessageDeltaRequestBuilder : BaseRequestBuilder
    {
        public MessageDeltaRequestBuilder(string requestUrl, GraphServiceClient client)
            : base(requestUrl, client)
        {
        }

        public IMessageDeltaRequest Request(IEnumerable<Option> options = null)
        {
            return new MessageDeltaRequest(this.RequestUrl, this.Client, options);
        }
    }

    public class UserMessagesCollectionRequestBuilder : BaseRequestBuilder
    {
        public UserMessagesCollectionRequestBuilder(string requestUrl, GraphServiceClient client)
            : base(requestUrl, client)
        {
        }

        public MessageRequestBuilder this[string id]
        {
            get { return new MessageRequestBuilder(this.AppendSegment(id), this.Client); }
        }
    }

    public class MessageRequestBuilder : BaseRequestBuilder
    {
        public MessageRequestBuilder(string requestUrl, GraphServiceClient client)
            : base(requestUrl, client)
        {
        }

        public MessageAttachmentsCollectionRequestBuilder Attachments
        {
            get { return new MessageAttachmentsCollectionRequestBuilder(this.RequestUrl + "/attachments", this.Client); }
        }

        public MessageRequest Request()
        {
            return new MessageRequest(this.RequestUrl, this.Client, null);
        }
    }

    public class MessageAttachmentsCollectionRequestBuilder : BaseRequestBuilder
    {
        public MessageAttachmentsCollectionRequestBuilder(string requestUrl, GraphServiceClient client)
            : base(requestUrl, client)
        {
        }

        public CollectionRequest<Attachment, MessageAttachmentsCollectionPage> Request()
        {
            return new CollectionRequest<Attachment, MessageAttachmentsCollectionPage>(this.RequestUrl, this.Client, null);
        }
    }

    /// <summary>
    /// A GET request with its query options and headers.
    /// </summary>
    public class BaseRequest
    {
        public BaseRequest(string requestUrl, GraphServiceClient client, IEnumerable<Option> options)
        {
            this.RequestUrl = requestUrl;
            this.Client = client;
            this.QueryOptions = new List<QueryOption>();
            this.Headers = new List<HeaderOption>();
            foreach (Option option in options ?? Enumerable.Empty<Option>())
            {
                if (option is QueryOption)
                {
                    this.QueryOptions.Add((QueryOption)option);
                }
                else if (option is HeaderOption)
                {
                    this.Headers.Add((HeaderOption)option);
                }
            }
        }

        public string RequestUrl { get; private set; }

        public GraphServiceClient Client { get; private set; }

        public IList<QueryOption> QueryOptions { get; private set; }

        public IList<HeaderOption> Headers { get; private set; }

        /// <summary>
        /// This stub sends only GET requests and makes a new HttpClient for each call, whereas the
        /// library sends every request through the client's one HTTP provider.
        /// </summary>
        protected async Task<JObject> SendAsync()
        {
            string url = this.RequestUrl;
            if (this.QueryOptions.Count > 0)
            {
                url += "?" + string.Join("&", this.QueryOptions.Select(option => option.Name + "=" + Uri.EscapeDataString(option.Value ?? string.Empty)));
            }

            using (HttpClient httpClient = new HttpClient())
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url))
            {
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                foreach (HeaderOption header in this.Headers)
                {
                    request.Headers.TryAddWithoutValidation(header.Name, header.Value.Trim());
                }

                if (this.Client.AuthenticationProvider != null)
                {
                    await this.Client.AuthenticationProvider.AuthenticateRequestAsync(request).ConfigureAwait(false);
                }

                using (HttpResponseMessage response = await httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    string content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        // Unlike the library's ServiceException, which also carries the status
                        // code and the parsed error, this one holds only the message text, so
                        // callers can tell errors apart only by that string.
                        throw new ServiceException(string.Format(CultureInfo.InvariantCulture, "Microsoft Graph answered {0} ({1}): {2}", (int)response.StatusCode, response.ReasonPhrase, content));
                    }

                    return JObject.Parse(content);
                }
            }
        }

        /// <summary>
        /// Fills a page from the "value" array of a response; the other "@odata" members go to
        /// AdditionalData, and the next page link, when there is one, gives the next request.
        /// </summary>
        internal static TPage ToPage<TItem, TPage>(JObject response, Func<JToken, TItem> toItem)
            where TPage : CollectionPage<TItem>, new()
        {
            TPage page = new TPage();
            foreach (JToken item in (response["value"] as JArray) ?? new JArray())
            {
                page.Add(toItem(item));
            }

            foreach (JProperty property in response.Properties().Where(property => property.Name != "value"))
            {
                // Each value is stored as the token's string form, so an @odata.deltaLink reads
                // back as a plain string; the library keeps the JSON value here instead.
                page.AdditionalData[property.Name] = property.Value.ToString();
            }

            return page;
        }

        internal static List<QueryOption> GetQueryOptions(string link)
        {
            List<QueryOption> options = new List<QueryOption>();
            int query = link.IndexOf('?');
            if (query >= 0)
            {
                foreach (string pair in link.Substring(query + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int equals = pair.IndexOf('=');
                    options.Add(equals < 0
                        ? new QueryOption(Uri.UnescapeDataString(pair), string.Empty)
                        : new QueryOption(Uri.UnescapeDataString(pair.Substring(0, equals)), Uri.UnescapeDataString(pair.Substring(equals + 1))));
                }
            }

            return options;
        }
    }

    public class CollectionRequest<TItem, TPage> : BaseRequest
        where TItem : Entity
        where TPage : CollectionPage<TItem>, new()
    {
        public CollectionRequest(string requestUrl, GraphServiceClient client, IEnumerable<Option> options)
            : base(requestUrl, client, options)
        {
        }

        public async Task<TPage> GetAsync()
        {
            JObject response = await this.SendAsync().ConfigureAwait(false);
            return ToPage<TItem, TPage>(response, item => (TItem)Entity.FromJson(item, typeof(TItem)));
        }
    }

    public interface IMessageDeltaRequest
    {
        IList<QueryOption> QueryOptions { get; }

        IMessageDeltaRequest Header(string headerName, string headerValue);

        Task<IMessageDeltaCollectionPage> GetAsync();
    }

    public class MessageDeltaRequest : BaseRequest, IMessageDeltaRequest
    {
        public MessageDeltaRequest(string requestUrl, GraphServiceClient client, IEnumerable<Option> options)
            : base(requestUrl, client, options)
        {
        }

        public IMessageDeltaRequest Header(string headerName, string headerValue)
        {
            this.Headers.Add(new HeaderOption(headerName, headerValue));
            return this;
        }

        public async Task<IMessageDeltaCollectionPage> GetAsync()
        {
            JObject response = await this.SendAsync().ConfigureAwait(false);
            MessageDeltaCollectionPage page = ToPage<Message, MessageDeltaCollectionPage>(response, item => (Message)Entity.FromJson(item, typeof(Message)));
            string nextLink = (string)response["@odata.nextLink"];
            if (!string.IsNullOrEmpty(nextLink))
            {
                int query = nextLink.IndexOf('?');
                MessageDeltaRequest next = new MessageDeltaRequest(query < 0 ? nextLink : nextLink.Substring(0, query), this.Client, GetQueryOptions(nextLink));
                foreach (HeaderOption header in this.Headers)
                {
                    next.Headers.Add(header);
                }

                page.NextPageRequest = next;
            }

            return page;
        }
    }

    public class MessageRequest : BaseRequest
    {
        public MessageRequest(string requestUrl, GraphServiceClient client, IEnumerable<Option> options)
            : base(requestUrl, client, options)
        {
        }

        public MessageRequest Select(string value)
        {
            this.QueryOptions.Add(new QueryOption("$select", value));
            return this;
        }

        public async Task<Message> GetAsync()
        {
            JObject response = await this.SendAsync().ConfigureAwait(false);
            return (Message)Entity.FromJson(response, typeof(Message));
        }
    }

    public class ServiceException : Exception
    {
        public ServiceException(string message)
            : base(message)
        {
        }
    }

    public interface ICollectionPage<T> : IList<T>
    {
        IList<T> CurrentPage { get; }

        IDictionary<string, object> AdditionalData { get; set; }
    }

    public class CollectionPage<T> : ICollectionPage<T>
    {
        private readonly List<T> items = new List<T>();

        public CollectionPage()
        {
            this.AdditionalData = new Dictionary<string, object>();
        }

        public IList<T> CurrentPage
        {
            get { return this.items; }
        }

        public IDictionary<string, object> AdditionalData { get; set; }

        public int Count
        {
            get { return this.items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return this.items[index]; }
            set { this.items[index] = value; }
        }

        public int IndexOf(T item)
        {
            return this.items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            this.items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public void Add(T item)
        {
            this.items.Add(item);
        }

        public void Clear()
        {
            this.items.Clear();
        }

        public bool Contains(T item)
        {
            return this.items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.items.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            return this.items.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    public interface IUserMailFoldersCollectionPage : ICollectionPage<MailFolder>
    {
    }

    public class UserMailFoldersCollectionPage : CollectionPage<MailFolder>, IUserMailFoldersCollectionPage
    {
    }

    public interface IMessageAttachmentsCollectionPage : ICollectionPage<Attachment>
    {
    }

    public class MessageAttachmentsCollectionPage : CollectionPage<Attachment>, IMessageAttachmentsCollectionPage
    {
    }

    public interface IMessageDeltaCollectionPage : ICollectionPage<Message>
    {
        IMessageDeltaRequest NextPageRequest { get; }
    }

    public class MessageDeltaCollectionPage : CollectionPage<Message>, IMessageDeltaCollectionPage
    {
        public IMessageDeltaRequest NextPageRequest { get; set; }
    }

    public class Entity
    {
        public string Id { get; set; }

        /// <summary>
        /// The library fills AdditionalData with the JSON members that have no matching property;
        /// here the serializer ignores it, so it stays null on every entity that FromJson reads.
        /// </summary>
        [JsonIgnore]
        public IDictionary<string, object> AdditionalData { get; set; }

        /// <summary>
        /// Reads an item; an attachment becomes a file or item attachment by its "@odata.type".
        /// </summary>
        internal static Entity FromJson(JToken token, Type type)
        {
            if (type == typeof(Attachment))
            {
                string odataType = (string)token["@odata.type"];
                if (string.Equals(odataType, "#microsoft.graph.fileAttachment", StringComparison.OrdinalIgnoreCase))
                {
                    type = typeof(FileAttachment);
                }
                else if (string.Equals(odataType, "#microsoft.graph.itemAttachment", StringComparison.OrdinalIgnoreCase))
                {
                    type = typeof(ItemAttachment);
                }
            }

            return (Entity)token.ToObject(type, JsonSerializer.CreateDefault());
        }
    }

    public class OutlookItem : Entity
    {
        public DateTimeOffset? CreatedDateTime { get; set; }
    }

    public class Message : OutlookItem
    {
        public string Subject { get; set; }

        public ItemBody Body { get; set; }

        public Recipient From { get; set; }

        public Recipient Sender { get; set; }

        public IEnumerable<Recipient> ToRecipients { get; set; }

        public IEnumerable<Recipient> CcRecipients { get; set; }

        public IEnumerable<Recipient> ReplyTo { get; set; }

        public bool? HasAttachments { get; set; }

        public Importance? Importance { get; set; }

        public DateTimeOffset? ReceivedDateTime { get; set; }

        public DateTimeOffset? SentDateTime { get; set; }

        public IEnumerable<InternetMessageHeader> InternetMessageHeaders { get; set; }
    }

    public class MailFolder : Entity
    {
        public string DisplayName { get; set; }
    }

    public class Attachment : Entity
    {
        public string Name { get; set; }

        public string ContentType { get; set; }
    }

    public class FileAttachment : Attachment
    {
        public byte[] ContentBytes { get; set; }
    }

    public class ItemAttachment : Attachment
    {
    }

    public class ItemBody
    {
        public string Content { get; set; }
    }

    public class Recipient
    {
        public EmailAddress EmailAddress { get; set; }
    }

    public class EmailAddress
    {
        public string Address { get; set; }

        public string Name { get; set; }
    }

    public class InternetMessageHeader
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public enum Importance
    {
        Low = 0,
        Normal = 1,
        High = 2
    }
}
