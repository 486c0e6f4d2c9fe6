/*
 * Wraps a SharePoint site's REST endpoints for the integration layer. Each public method builds an
 * _api path, fetches or posts JSON through Get or Post, and maps the rows found by Results into
 * the program's integration model collections. Get and Post each build a fresh HttpClient through
 * CreateClient, which checks the site location against the service URL whitelist and signs
 * requests either with Windows credentials from the site settings or with a bearer token. Read
 * turns any non-success status into an InvalidOperationException and an empty body into an empty
 * JObject. Every HTTP call blocks on its task through .Result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using Agility.Common.Validation;

using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Server;

using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Integration.Sharepoint
{
    /// <summary>
    /// Talks to a SharePoint site through its REST interface (_api): checks the site, lists the
    /// lists of a category, reads list fields and site templates, and adds or removes the remote
    /// event receivers that send list events to the SharePoint receiver service.
    /// The site address is the site identity's Location; settings 0 and 1 hold the user name and
    /// password, or the site's OAuth access token is sent when it has one.
    /// </summary>
    public partial class SharePointHelper
    {
        /// <summary>
        /// Joined to the configured service location in GetReceiverUrl to form the address
        /// SharePoint calls for each registered event.
        /// </summary>
        private const string ReceiverServiceName = "SharepointReceiverService.svc";

        /// <summary>
        /// The list template (BaseTemplate) of each list category.
        /// </summary>
        private static readonly Dictionary<EventType, int> ListTemplates = new Dictionary<EventType, int>
        {
            { EventType.SharePointLibraryDocuments, 101 },
            { EventType.SharePointLibraryFolders, 101 },
            { EventType.SharePointLibraryDiscussions, 108 },
            { EventType.SharePointLibraryImages, 109 },
            { EventType.SharePointCommunicationAnnouncement, 104 },
            { EventType.SharePointCommunicationDiscussion, 108 },
            { EventType.SharePointCommunicationSharedLinks, 103 },
            { EventType.SharePointTracklingAlert, 100 },
            { EventType.SharePointTracklingContact, 105 },
            { EventType.SharePointTracklingEvent, 106 },
            { EventType.SharePointTracklingTask, 107 },
            { EventType.SharePointTracklingUser, 112 },
            { EventType.SharePointTracklingResource, 100 },
            { EventType.SharePointListAttachments, 100 },
            { EventType.SharePointListCalendar, 106 },
            { EventType.SharePointListCustomList, 100 },
            { EventType.SharePointListIssueTracking, 1100 },
            { EventType.SharePointSurvey, 102 }
        };

        /// <summary>
        /// The SharePoint event receiver type of each list item event name.
        /// </summary>
        private static readonly Dictionary<string, int> ReceiverTypes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "ItemAdded", 10001 },
            { "ItemUpdated", 10002 },
            { "ItemDeleted", 10003 },
            { "ItemCheckedIn", 10004 },
            { "ItemCheckedOut", 10005 },
            { "ItemUncheckedOut", 10006 }
        };

        /// <summary>
        /// Get returns an object whenever the request succeeds, so this yields true in that case;
        /// an error status surfaces as the InvalidOperationException thrown by Read, which callers
        /// must handle.
        /// </summary>
        public bool IsValidSite(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            // Only Title and Url are selected, keeping the probe response small.
            JObject web = Get(site, "_api/web?$select=Title,Url");
            return web != null;
        }

        /// <summary>
        /// Returns one child category per visible list whose BaseTemplate matches the category
        /// type. For example, a SharePointListCalendar category maps to 106, so the query filters
        /// on BaseTemplate eq 106 and each list becomes a category carrying its GUID as Id and the
        /// parent's Type.
        /// </summary>
        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationSite site, IntegrationEventCategory eventCategory)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("eventCategory", eventCategory);

            IntegrationEventCategoryCollection categories = new IntegrationEventCategoryCollection();
            int template;
            // The Type value is cast to EventType; a type with no entry returns an empty
            // collection and makes no request.
            if (!ListTemplates.TryGetValue((EventType)eventCategory.Type, out template))
            {
                return categories;
            }

            JObject lists = Get(site, string.Format(CultureInfo.InvariantCulture, "_api/web/lists?$select=Id,Title&$filter=BaseTemplate eq {0} and Hidden eq false", template));
            // Results accepts both the value array and the d.results array, so the loop works
            // whichever JSON shape the site returns.
            foreach (JToken list in Results(lists))
            {
                categories.Add(new IntegrationEventCategory
                {
                    Id = (string)list["Id"],
                    Name = (string)list["Title"],
                    Type = eventCategory.Type,
                    IsParentCategory = false
                });
            }

            return categories;
        }

        /// <summary>
        /// The fields of the event's list. With retrieveInputData only the fields a caller can set
        /// are returned; otherwise every visible field.
        /// </summary>
        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSite site, IntegrationEventIdentity2 integrationEvent, bool retrieveInputData)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("integrationEvent", integrationEvent);

            IntegrationDataCollection dataCollection = new IntegrationDataCollection();
            // EventSourceId is placed inside guid'...', so it must be the list's GUID text. Hidden
            // fields are filtered on the server, which is why Hidden is set to false below.
            JObject fields = Get(site, string.Format(CultureInfo.InvariantCulture, "_api/web/lists(guid'{0}')/fields?$select=Title,InternalName,TypeAsString,Required,ReadOnlyField,Hidden,Description&$filter=Hidden eq false", integrationEvent.EventSourceId));
            foreach (JToken field in Results(fields))
            {
                // A field without ReadOnlyField is treated as writable.
                bool readOnly = (bool?)field["ReadOnlyField"] ?? false;
                if (retrieveInputData && readOnly)
                {
                    continue;
                }

                dataCollection.Add(new IntegrationData
                {
                    Name = (string)field["Title"],
                    RuntimeName = (string)field["InternalName"],
                    Type = (string)field["TypeAsString"],
                    Required = (bool?)field["Required"] ?? false,
                    ReadOnly = readOnly,
                    Hidden = false,
                    Description = (string)field["Description"]
                });
            }

            return dataCollection;
        }

        public IntegrationTemplateDataCollection GetTemplates(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            IntegrationTemplateDataCollection templates = new IntegrationTemplateDataCollection();
            // Templates are requested for locale id 1033 with cross-language templates included,
            // and only Name and Title come back.
            JObject result = Get(site, "_api/web/GetAvailableWebTemplates(lcid=1033,doincludecrosslanguage=true)?$select=Name,Title");
            foreach (JToken template in Results(result))
            {
                templates.Add(new IntegrationTemplateData { TemplateName = (string)template["Name"], TemplateTitle = (string)template["Title"] });
            }

            return templates;
        }

        /// <summary>
        /// Adds (remove false) or removes (remove true) the remote event receiver of the mapped
        /// event on its list; the event source id is the list id and the event name the item event.
        /// </summary>
        public void RegisterEvents(MappedIntegrationEvent mappedIntegrationEvent, IntegrationSite site, bool remove)
        {
            ArgumentValidator.ValidateForNotNull("mappedIntegrationEvent", mappedIntegrationEvent);
            ArgumentValidator.ValidateForNotNull("site", site);

            IntegrationEvent integrationEvent = mappedIntegrationEvent.Event;
            string listId = integrationEvent.EventSource.Identity.EventSourceId;
            int receiverType;
            // The dictionary compares names case-insensitively, so "itemadded" resolves to 10001;
            // an unknown name throws before any request is sent.
            if (!ReceiverTypes.TryGetValue(integrationEvent.Name, out receiverType))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a SharePoint list item event.", integrationEvent.Name));
            }

            // The receiver name keeps the event name's casing as given. The match below is
            // ordinal, so the same casing must be used on every call for an existing receiver to
            // be found.
            string receiverName = "DalsaTix_" + integrationEvent.Name;
            string receiversPath = string.Format(CultureInfo.InvariantCulture, "_api/web/lists(guid'{0}')/EventReceivers", listId);
            // Every existing receiver with this name is deleted first, whether adding or removing,
            // so re-registering replaces a receiver instead of duplicating it.
            foreach (JToken receiver in Results(Get(site, receiversPath + "?$select=ReceiverId,ReceiverName")))
            {
                if (string.Equals((string)receiver["ReceiverName"], receiverName, StringComparison.Ordinal))
                {
                    // A null body is posted as empty JSON content.
                    Post(site, string.Format(CultureInfo.InvariantCulture, "{0}('{1}')/deleteObject", receiversPath, (string)receiver["ReceiverId"]), null);
                }
            }

            if (!remove)
            {
                // SequenceNumber and Synchronization are fixed values sent as they stand.
                // ReceiverUrl is resolved on each call, so a missing service location throws only
                // after the old receivers have been deleted.
                JObject body = new JObject
                {
                    ["ReceiverName"] = receiverName,
                    ["EventType"] = receiverType,
                    ["ReceiverUrl"] = GetReceiverUrl(),
                    ["SequenceNumber"] = 10000,
                    ["Synchronization"] = 2
                };
                Post(site, receiversPath, body);
            }
        }

        private static string GetReceiverUrl()
        {
            // The receiver address comes from application configuration, not from the site.
            string serviceLocation = ApplicationSettings.CoreSharepointIntegrationServiceLocation;
            if (string.IsNullOrEmpty(serviceLocation))
            {
                throw new InvalidOperationException("CoreSharepointIntegrationServiceLocation is not configured, so SharePoint events have no receiver address.");
            }

            return new Uri(new Uri(serviceLocation), ReceiverServiceName).AbsoluteUri;
        }

        private static IEnumerable<JToken> Results(JObject response)
        {
            // The value array is tried first, then d.results. A null response, or one with neither
            // array, yields an empty sequence.
            JToken results = response?["value"] ?? response?["d"]?["results"];
            return results == null ? (IEnumerable<JToken>)new JToken[0] : results.Children();
        }

        private static JObject Get(IntegrationSite site, string path)
        {
            using (HttpClient client = CreateClient(site))
            {
                // The call blocks on the task's Result. Disposing the client also disposes the
                // handler it was built with.
                using (HttpResponseMessage response = client.GetAsync(path).Result)
                {
                    return Read(response);
                }
            }
        }

        private static JObject Post(IntegrationSite site, string path, JObject body)
        {
            using (HttpClient client = CreateClient(site))
            {
                // Only credential-based requests fetch a digest; requests with a bearer token go
                // straight to the write.
                if (string.IsNullOrEmpty(site.OAuthAccessToken))
                {
                    // Writes with Windows credentials need the form digest of the site.
                    using (HttpResponseMessage digestResponse = client.PostAsync("_api/contextinfo", new StringContent(string.Empty)).Result)
                    {
                        JObject contextInfo = Read(digestResponse);
                        // The digest sits at the top level in one response shape and under
                        // d.GetContextWebInformation in the verbose shape.
                        string digest = (string)(contextInfo["FormDigestValue"] ?? contextInfo["d"]?["GetContextWebInformation"]?["FormDigestValue"]);
                        // The header is added to this client's defaults, so it applies to the
                        // write sent next on the same client.
                        client.DefaultRequestHeaders.Add("X-RequestDigest", digest);
                    }
                }

                // A null body is sent as empty content that is still typed as application/json.
                HttpContent content = new StringContent(body == null ? string.Empty : body.ToString(), Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = client.PostAsync(path, content).Result)
                {
                    return Read(response);
                }
            }
        }

        private static JObject Read(HttpResponseMessage response)
        {
            // The body is read before the status check so that SharePoint's error text can go into
            // the exception message.
            string text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "SharePoint answered {0} ({1}): {2}", (int)response.StatusCode, response.ReasonPhrase, text));
            }

            // A blank body becomes an empty JObject. A JSON array or text that is not JSON throws
            // from JObject.Parse.
            return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
        }

        private static HttpClient CreateClient(IntegrationSite site)
        {
            string location = site.Identity.Location;
            // The whitelist check runs each time a client is created, before any request is sent.
            WhitelistValidator.ValidateForServiceUrlWhitelist(location);

            HttpClientHandler handler = new HttpClientHandler();
            if (string.IsNullOrEmpty(site.OAuthAccessToken))
            {
                // The Domain setting is looked up by name, ignoring case. When it is absent, the
                // credential carries a null domain.
                IntegrationSiteSetting domain = site.IntegrationSiteSettings.Find(setting => string.Equals(setting.Name, "Domain", StringComparison.OrdinalIgnoreCase));
                // The user name and password are taken by position, so the settings list must hold
                // at least two entries with those first.
                handler.Credentials = new NetworkCredential(site.IntegrationSiteSettings[0].Value, site.IntegrationSiteSettings[1].Value, domain?.Value);
            }

            HttpClient client = new HttpClient(handler) { BaseAddress = new Uri(location.TrimEnd('/') + "/") };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrEmpty(site.OAuthAccessToken))
            {
                // When a token is present, no credentials are set on the handler, and this header
                // alone authenticates.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", site.OAuthAccessToken);
            }

            // The caller owns the client and must dispose it, as Get and Post do with using.
            return client;
        }
    }
}
