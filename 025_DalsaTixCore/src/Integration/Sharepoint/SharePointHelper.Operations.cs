/*
 * Carries out SharePoint operations over HTTP against the site's _api endpoints, building paths
 * from list ids, server-relative folder paths or file unique ids. The public methods are built
 * from small helpers. ListFolder resolves a list's folder, FileById and FileByPath form file
 * endpoints, Quote escapes the values placed in those paths, Value reads answers in either JSON
 * form, and Send and GetBytes issue the requests shown here. Document writes follow a fixed order:
 * the file is added or moved first, then its fields are set, then the retention label is applied,
 * and check-in comes last. ExecuteSharepointSyncItems returns changes together with the newest
 * change token, and PopulateRuntimeDataForOnline then fills each change's data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

using Agility.Common.Validation;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Model.SharePoint;

using Microsoft.SharePoint.Client.EventReceivers;

using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Integration.Sharepoint
{
    /// <summary>
    /// The document and list operations of the SharePoint nodes (folders, documents, list items,
    /// sub-sites, retention labels) and the change query of the SharePoint sync task, through the
    /// site's REST interface (_api) like the rest of SharePointHelper.
    /// </summary>
    public partial class SharePointHelper
    {
        /// <summary>
        /// The integration event of a remote event that SharePoint sent to the receiver service: its
        /// name is the event type (ItemAdded, ...), its source the list, and its runtime data the
        /// item's id and its field values after the change.
        /// </summary>
        public IntegrationEvent GetIntegrationEvent(IntegrationSite site, SPRemoteEventProperties properties)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("properties", properties);

            // A list event has no item properties. An empty item object keeps the reads below from
            // failing and gives item id 0.
            SPRemoteItemEventProperties item = properties.ItemEventProperties ?? new SPRemoteItemEventProperties();
            // The item's list id is used when it has one. The list event's id is used only when
            // the item has none and list properties exist; for a list event, item.ListId is
            // Guid.Empty, so ListEventProperties.ListId is taken.
            Guid listId = item.ListId != Guid.Empty || properties.ListEventProperties == null ? item.ListId : properties.ListEventProperties.ListId;
            IntegrationEventSourceIdentity source = new IntegrationEventSourceIdentity { EventSourceId = listId.ToString() };
            // The "G" format gives the enum member's name, which serves as both the event name and
            // the runtime name.
            string name = properties.EventType.ToString("G");
            IntegrationEvent integrationEvent = new IntegrationEvent
            {
                Name = name,
                Identity = new IntegrationEventIdentity { RuntimeName = name, IntegrationSiteIdentity = site.Identity, IntegrationEventSourceIdentity = source },
                EventSource = new IntegrationEventSource { Identity = source },
                RuntimeData = new IntegrationDataCollection()
            };

            // The item id always comes first in the runtime data, typed Counter, even for list
            // events where it is 0.
            integrationEvent.RuntimeData.Add(new IntegrationData { Name = "ID", RuntimeName = "ID", Type = "Counter", Value = item.ListItemId.ToString(CultureInfo.InvariantCulture) });
            // After-values are preferred; before-values are used only when there are no
            // after-values.
            IDictionary<string, object> values = item.AfterProperties ?? item.BeforeProperties;
            if (values != null)
            {
                foreach (KeyValuePair<string, object> value in values)
                {
                    // Every value is stored as Text in the invariant culture, and a null value
                    // becomes an empty string.
                    integrationEvent.RuntimeData.Add(new IntegrationData { Name = value.Key, RuntimeName = value.Key, Type = "Text", Value = Convert.ToString(value.Value, CultureInfo.InvariantCulture) });
                }
            }

            return integrationEvent;
        }

        /// <summary>
        /// Creates the folder folderName in the folder at absoluteFolderUrl and returns its unique
        /// id. With isAlreadyExists an existing folder of that name is taken instead.
        /// </summary>
        public string CreateFolder(IntegrationSite site, Uri absoluteFolderUrl, string folderName, bool isAlreadyExists)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("absoluteFolderUrl", absoluteFolderUrl);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderName", folderName);

            string folderPath = Uri.UnescapeDataString(absoluteFolderUrl.AbsolutePath).TrimEnd('/') + "/" + folderName;
            if (isAlreadyExists)
            {
                JObject existing = Get(site, string.Format(CultureInfo.InvariantCulture, "_api/web/GetFolderByServerRelativeUrl('{0}')?$select=Exists,UniqueId", Quote(folderPath)));
                // A missing Exists is read as false, so the folder is then created.
                if ((bool?)Value(existing, "Exists") ?? false)
                {
                    return (string)Value(existing, "UniqueId");
                }
            }

            // The folder is created by its full server-relative path, so the parent folder is
            // named in the same path.
            JObject folder = Post(site, "_api/web/folders", new JObject { ["ServerRelativeUrl"] = folderPath });
            return (string)Value(folder, "UniqueId");
        }

        /// <summary>
        /// Reads a document of the list, by its unique id when one is mapped, else by its name in the
        /// list's folder; checks it out first when asked. fileExtension gets the document's extension.
        /// </summary>
        public byte[] GetDocument(IntegrationSite site, IntegrationEventCategory list, string relativePath, string documentName, bool checkout, string mappedGuid, ref string fileExtension)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            // A mapped unique id takes precedence; when one is given, the list, relativePath and
            // documentName do not shape the address.
            string fileApi = !string.IsNullOrEmpty(mappedGuid)
                ? FileById(mappedGuid)
                : FileByPath(ListFolder(site, list, relativePath) + "/" + documentName);
            if (checkout)
            {
                // Checkout happens before the read, and nothing here checks the document back in.
                Post(site, fileApi + "/CheckOut()", null);
            }

            // The name comes from the server, with documentName as the fallback. For example,
            // "report.docx" gives the extension "docx", and a name without a dot gives "".
            string name = (string)Value(Get(site, fileApi + "?$select=Name"), "Name") ?? documentName ?? string.Empty;
            fileExtension = Path.GetExtension(name).TrimStart('.');
            // $value returns the raw file content rather than JSON.
            return GetBytes(site, fileApi + "/$value");
        }

        /// <summary>
        /// Creates a sub-site of the integration site and returns its id. With isAlreadyExists an
        /// existing site at that address is taken instead.
        /// </summary>
        public string CreateSite(IntegrationSite site, CreateSiteInput input, bool isAlreadyExists)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("input", input);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("WebUrl", input.WebUrl);

            // Slashes at both ends are cut, so "/team/sub/" becomes "team/sub". That value is both
            // the new site's Url and the base of its _api calls below.
            string webPath = input.WebUrl.Trim('/');
            if (isAlreadyExists)
            {
                // Only InvalidOperationException falls through to creation; any other exception
                // from the lookup ends the method.
                try
                {
                    return (string)Value(Get(site, webPath + "/_api/web?$select=Id"), "Id");
                }
                catch (InvalidOperationException)
                {
                    // No site at that address yet: it is created below.
                }
            }

            // The title falls back to the path and the template to STS#0, and the language is
            // fixed at 1033. Permissions are inherited unless UseUniquePermissions is set.
            JObject parameters = new JObject
            {
                ["Url"] = webPath,
                ["Title"] = input.Title ?? webPath,
                ["Description"] = input.Description ?? string.Empty,
                ["Language"] = 1033,
                ["WebTemplate"] = string.IsNullOrEmpty(input.Template) ? "STS#0" : input.Template,
                ["UseSamePermissionsAsParentSite"] = !input.UseUniquePermissions
            };
            JObject web = Post(site, "_api/web/webinfos/add", new JObject { ["parameters"] = parameters });
            if (input.SharedNavigation)
            {
                // Shared navigation is set on the new site with a MERGE through Send, once the
                // site exists.
                Send(site, webPath + "/_api/web/Navigation", Json(new JObject { ["UseShared"] = true }), "MERGE");
            }

            // The id comes from the answer to the add call, not from a second lookup.
            return (string)Value(web, "Id");
        }

        /// <summary>
        /// Moves a document, or a folder with deleteFolder, of the list to the recycle bin.
        /// </summary>
        public void DeleteItemOrFolder(IntegrationSite site, DeleteItemInput input, bool deleteFolder)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("input", input);

            string api;
            // There are four possible addresses: by id or by path, each for either a folder or a
            // file. All of them end in recycle().
            if (!string.IsNullOrEmpty(input.MappedGuid))
            {
                api = deleteFolder
                    ? string.Format(CultureInfo.InvariantCulture, "_api/web/GetFolderById('{0}')", Quote(input.MappedGuid))
                    : FileById(input.MappedGuid);
            }
            else
            {
                string path = ListFolder(site, input.List, input.RelativePath) + "/" + input.ItemName;
                api = deleteFolder
                    ? string.Format(CultureInfo.InvariantCulture, "_api/web/GetFolderByServerRelativeUrl('{0}')", Quote(path))
                    : FileByPath(path);
            }

            Post(site, api + "/recycle()", null);
        }

        /// <summary>
        /// Moves a document to the target list's folder, then sets its metadata and retention label
        /// and checks it in when asked.
        /// </summary>
        public void MoveItem(IntegrationSite site, MoveItemInput input)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("input", input);

            // With a unique id the current path is asked from the server; otherwise it is built
            // from the source list, folder and document name.
            string sourcePath = !string.IsNullOrEmpty(input.UniqueIdentifier)
                ? (string)Value(Get(site, FileById(input.UniqueIdentifier) + "?$select=ServerRelativeUrl"), "ServerRelativeUrl")
                : ListFolder(site, input.SourceList, input.SourceRelativePath) + "/" + input.DocumentName;
            // The file keeps its name, the part after the last slash. For example,
            // "/sites/a/Docs/x.pdf" gives "x.pdf".
            string name = sourcePath.Substring(sourcePath.LastIndexOf('/') + 1);
            // Without a target list the file stays in the source list and moves into
            // TargetRelativePath.
            string targetPath = ListFolder(site, input.TargetList ?? input.SourceList, input.TargetRelativePath) + "/" + name;

            // flags=1 overwrites a file already at the target; 0 does not.
            Post(site, string.Format(CultureInfo.InvariantCulture, "{0}/moveto(newurl='{1}',flags={2})", FileByPath(sourcePath), Quote(targetPath), input.Overwrite ? 1 : 0), null);
            // After the move the file is addressed by its new path for the field, label and
            // check-in steps.
            string fileApi = FileByPath(targetPath);
            UpdateFields(site, fileApi, input.Metadata, null);
            ApplyRetentionLabel(site, fileApi, input.RetentionLabel, input.DeclareAsRecord);
            if (input.CheckInDocument)
            {
                CheckIn(site, fileApi);
            }
        }

        /// <summary>
        /// The retention labels (compliance tags) that can be applied on the integration site.
        /// </summary>
        public RetentionLabelCollection GetRetentionLabels(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            RetentionLabelCollection labels = new RetentionLabelCollection();
            // The site's own address is passed in the query, with any single quotes doubled.
            JObject tags = Get(site, string.Format(CultureInfo.InvariantCulture, "_api/SP.CompliancePolicy.SPPolicyStoreProxy.GetAvailableTagsForSite(siteUrl='{0}')", Quote(site.Identity.Location)));
            foreach (JToken tag in Results(tags))
            {
                // TagId, TagName and Notes become the label's id, name and description.
                labels.Add(new RetentionLabel { Id = (string)tag["TagId"], Name = (string)tag["TagName"], Description = (string)tag["Notes"] });
            }

            return labels;
        }

        /// <summary>
        /// The item changes of one list since the list's last change token. A list synchronised for
        /// the first time starts at its current change token, so only later changes are reported.
        /// </summary>
        public ListChange ExecuteSharepointSyncItems(IntegrationSite site, ListSyncState listSyncState)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("listSyncState", listSyncState);

            // Quote doubles any single quote so the id cannot end the literal early.
            string listApi = string.Format(CultureInfo.InvariantCulture, "_api/web/lists(guid'{0}')", Quote(listSyncState.ListId));
            ListChange listChange = new ListChange { ListId = listSyncState.ListId, LastChangeToken = listSyncState.LastChangeToken };
            // On the first run no changes are read; only the current token is returned. The caller
            // must store LastChangeToken for the next call.
            if (string.IsNullOrEmpty(listSyncState.LastChangeToken))
            {
                JObject current = Get(site, listApi + "/CurrentChangeToken");
                // The token may sit at the top level as StringValue or be nested under
                // CurrentChangeToken, depending on the JSON form returned.
                listChange.LastChangeToken = (string)(Value(current, "StringValue") ?? Value(current, "CurrentChangeToken")?["StringValue"]);
                return listChange;
            }

            // Only item changes of the add, update and delete kinds are requested, starting after
            // the stored token.
            JObject query = new JObject
            {
                ["Add"] = true,
                ["Update"] = true,
                ["DeleteObject"] = true,
                ["Item"] = true,
                ["ChangeTokenStart"] = new JObject { ["StringValue"] = listSyncState.LastChangeToken }
            };
            foreach (JToken change in Results(Post(site, listApi + "/GetChanges", new JObject { ["query"] = query })))
            {
                SharepointChangeType changeType;
                // Change types 1, 2 and 3 map to add, update and delete. Any other number, or a
                // missing one (read as 0), becomes -1 and the change is skipped below.
                switch ((int?)change["ChangeType"] ?? 0)
                {
                    case 1:
                        changeType = SharepointChangeType.Add;
                        break;
                    case 2:
                        changeType = SharepointChangeType.Update;
                        break;
                    case 3:
                        changeType = SharepointChangeType.Delete;
                        break;
                    default:
                        changeType = (SharepointChangeType)(-1);
                        break;
                }

                // The token advances with every change returned, skipped ones included, so the
                // next run starts after the last change seen.
                string token = (string)change["ChangeToken"]?["StringValue"];
                if (!string.IsNullOrEmpty(token))
                {
                    listChange.LastChangeToken = token;
                }

                if ((int)changeType >= 0)
                {
                    // A missing ItemId is stored as 0.
                    listChange.ListItemChanges.Add(new ListItemChange { ItemId = (int?)change["ItemId"] ?? 0, UniqueId = (string)change["UniqueId"], ChangeType = changeType });
                }
            }

            return listChange;
        }

        /// <summary>
        /// Fills the runtime data of each added or updated item with the item's field values (as
        /// text); deleted items keep only their id.
        /// </summary>
        public void PopulateRuntimeDataForOnline(IntegrationSite site, ListChange listChange)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("listChange", listChange);

            foreach (ListItemChange itemChange in listChange.ListItemChanges)
            {
                // Every change gets ID, and UniqueId when it is known. Deleted items stop there,
                // with no request for their fields.
                itemChange.RuntimeData.Add(new IntegrationData { Name = "ID", RuntimeName = "ID", Type = "Counter", Value = itemChange.ItemId.ToString(CultureInfo.InvariantCulture) });
                if (!string.IsNullOrEmpty(itemChange.UniqueId))
                {
                    itemChange.RuntimeData.Add(new IntegrationData { Name = "UniqueId", RuntimeName = "UniqueId", Type = "Guid", Value = itemChange.UniqueId });
                }

                if (itemChange.ChangeType == SharepointChangeType.Delete)
                {
                    continue;
                }

                JObject values = Get(site, string.Format(CultureInfo.InvariantCulture, "_api/web/lists(guid'{0}')/items({1})/FieldValuesAsText", Quote(listChange.ListId), itemChange.ItemId));
                // Verbose answers wrap the values in d; plain answers hold them at the top level.
                JObject properties = values["d"] as JObject ?? values;
                foreach (JProperty property in properties.Properties())
                {
                    // Metadata properties (odata. and __), the ID already added, and nested
                    // objects are skipped. Every other value is added as Text.
                    if (property.Name.StartsWith("odata.", StringComparison.Ordinal) || property.Name.StartsWith("__", StringComparison.Ordinal)
                        || property.Name == "ID" || property.Value.Type == JTokenType.Object)
                    {
                        continue;
                    }

                    itemChange.RuntimeData.Add(new IntegrationData { Name = property.Name, RuntimeName = property.Name, Type = "Text", Value = (string)property.Value });
                }
            }
        }

        /// <summary>
        /// Adds a document with its field values to the list's folder, or a list item when there is
        /// no document, and returns the new document's or item's unique id.
        /// </summary>
        public string AddListItem(IntegrationSite site, AddItemInput input)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("input", input);
            ArgumentValidator.ValidateForNotNull("List", input.List);

            string folder = ListFolder(site, input.List, input.RelativePath);
            // With a document, the steps are upload, fields, label and check-in. Without one, a
            // list item is created from the fields alone.
            if (input.Document != null)
            {
                string uniqueId = AddFile(site, folder, input.FileName, input.Document, input.Overwrite);
                string fileApi = FileById(uniqueId);
                UpdateFields(site, fileApi, input.Fields, null);
                ApplyRetentionLabel(site, fileApi, input.RetentionLabel, input.DeclareAsRecord);
                if (input.CheckInDocument)
                {
                    CheckIn(site, fileApi);
                }

                return uniqueId;
            }

            string listApi = string.Format(CultureInfo.InvariantCulture, "_api/web/lists(guid'{0}')", Quote(input.List.Id));
            // The item is created in the folder given by its decoded path, with its field values
            // in the same call.
            JObject body = new JObject
            {
                ["listItemCreateInfo"] = new JObject { ["FolderPath"] = new JObject { ["DecodedUrl"] = folder }, ["UnderlyingObjectType"] = 0 },
                ["formValues"] = FormValues(input.Fields, null),
                ["bNewDocumentUpdate"] = false
            };
            int itemId = 0;
            // Every returned field result is checked, and the first one with HasException throws,
            // naming the field. The new item's id comes from the result whose FieldName is Id.
            foreach (JToken value in Results(Post(site, listApi + "/AddValidateUpdateItemUsingPath", body)))
            {
                if ((bool?)value["HasException"] ?? false)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "SharePoint did not accept the value of {0}: {1}", (string)value["FieldName"], (string)value["ErrorMessage"]));
                }

                if (string.Equals((string)value["FieldName"], "Id", StringComparison.OrdinalIgnoreCase))
                {
                    itemId = int.Parse((string)value["FieldValue"], CultureInfo.InvariantCulture);
                }
            }

            string itemApi = string.Format(CultureInfo.InvariantCulture, "{0}/items({1})", listApi, itemId);
            // isListItem sends the label call to the item itself rather than to a file's
            // ListItemAllFields.
            ApplyRetentionLabel(site, itemApi, input.RetentionLabel, input.DeclareAsRecord, true);
            // The item's GUID is returned as its unique id.
            return (string)Value(Get(site, itemApi + "?$select=GUID"), "GUID");
        }

        /// <summary>
        /// Stores a document at its full address (replacing one of that name), sets its content type
        /// and retention label, and returns its unique id.
        /// </summary>
        public string UploadDocument(IntegrationSite site, UploadDocumentInput input)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            ArgumentValidator.ValidateForNotNull("input", input);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TargetDocumentUrl", input.TargetDocumentUrl);

            Uri absolute;
            // An absolute URL is reduced to its unescaped path; anything else is taken as a
            // server-relative path as given.
            string path = Uri.TryCreate(input.TargetDocumentUrl, UriKind.Absolute, out absolute)
                ? Uri.UnescapeDataString(absolute.AbsolutePath)
                : input.TargetDocumentUrl;
            // The path is split at the last slash. "/sites/a/Docs/r.pdf" gives folder
            // "/sites/a/Docs" and name "r.pdf"; with no slash, slash is -1, so the folder is empty
            // and the name is the whole path.
            int slash = path.LastIndexOf('/');
            string uniqueId = AddFile(site, path.Substring(0, Math.Max(slash, 0)), path.Substring(slash + 1), input.Document, true);
            string fileApi = FileById(uniqueId);
            // Only the content type is set here; no other field is written.
            UpdateFields(site, fileApi, null, input.ContentType);
            ApplyRetentionLabel(site, fileApi, input.RetentionLabel, input.DeclareAsRecord);
            return uniqueId;
        }

        private static string AddFile(IntegrationSite site, string folder, string fileName, byte[] content, bool overwrite)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fileName", fileName);
            // The folder and file name are quoted into the URL, and overwrite is written as true
            // or false.
            string path = string.Format(CultureInfo.InvariantCulture, "_api/web/GetFolderByServerRelativeUrl('{0}')/Files/add(url='{1}',overwrite={2})", Quote(folder), Quote(fileName), overwrite ? "true" : "false");
            // A null document uploads an empty file.
            ByteArrayContent body = new ByteArrayContent(content ?? new byte[0]);
            body.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            // A null method makes Send do a plain POST, with a form digest when the site has no
            // OAuth token.
            return (string)Value(Send(site, path, body, null), "UniqueId");
        }

        private static void UpdateFields(IntegrationSite site, string fileApi, IntegrationDataCollection fields, string contentType)
        {
            JArray formValues = FormValues(fields, contentType);
            // With no values to write, no request is made.
            if (formValues.Count == 0)
            {
                return;
            }

            // Every field result is checked, and the first rejected value throws.
            JObject result = Post(site, fileApi + "/ListItemAllFields/ValidateUpdateListItem", new JObject { ["formValues"] = formValues, ["bNewDocumentUpdate"] = true });
            foreach (JToken value in Results(result))
            {
                if ((bool?)value["HasException"] ?? false)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "SharePoint did not accept the value of {0}: {1}", (string)value["FieldName"], (string)value["ErrorMessage"]));
                }
            }
        }

        private static JArray FormValues(IntegrationDataCollection fields, string contentType)
        {
            JArray formValues = new JArray();
            if (fields != null)
            {
                foreach (IntegrationData field in fields)
                {
                    // Fields with a null value are left out, not cleared. RuntimeName is the field
                    // name, with Name as the fallback when it is empty.
                    if (field == null || field.Value == null)
                    {
                        continue;
                    }

                    formValues.Add(new JObject
                    {
                        ["FieldName"] = string.IsNullOrEmpty(field.RuntimeName) ? field.Name : field.RuntimeName,
                        ["FieldValue"] = Convert.ToString(field.Value, CultureInfo.InvariantCulture)
                    });
                }
            }

            if (!string.IsNullOrEmpty(contentType))
            {
                // The content type is sent as one more form value named ContentType.
                formValues.Add(new JObject { ["FieldName"] = "ContentType", ["FieldValue"] = contentType });
            }

            return formValues;
        }

        private static void ApplyRetentionLabel(IntegrationSite site, string api, string retentionLabel, bool declareAsRecord, bool isListItem = false)
        {
            // Without a label nothing is applied, and declareAsRecord has no effect.
            if (string.IsNullOrEmpty(retentionLabel))
            {
                return;
            }

            JObject body = new JObject
            {
                ["complianceTag"] = retentionLabel,
                ["isTagPolicyHold"] = false,
                ["isTagPolicyRecord"] = declareAsRecord,
                ["isEventBasedTag"] = false,
                ["isTagSuperLock"] = false
            };
            // Files are labelled through their ListItemAllFields, while list items take the call
            // on their own address.
            Post(site, api + (isListItem ? string.Empty : "/ListItemAllFields") + "/SetComplianceTag", body);
        }

        private static void CheckIn(IntegrationSite site, string fileApi)
        {
            // checkintype=1 checks the file in as a major version, with an empty comment.
            Post(site, fileApi + "/CheckIn(comment='',checkintype=1)", null);
        }

        /// <summary>
        /// The server-relative address of the list's root folder, or of the folder relativePath in it.
        /// </summary>
        private static string ListFolder(IntegrationSite site, IntegrationEventCategory list, string relativePath)
        {
            ArgumentValidator.ValidateForNotNull("list", list);
            JObject root = Get(site, string.Format(CultureInfo.InvariantCulture, "_api/web/lists(guid'{0}')/RootFolder?$select=ServerRelativeUrl", Quote(list.Id)));
            // A missing ServerRelativeUrl gives an empty root, and a trailing slash is cut.
            string folder = ((string)Value(root, "ServerRelativeUrl") ?? string.Empty).TrimEnd('/');
            // Backslashes become slashes and outer slashes are cut. For example,
            // "\Invoices\North\" gives "Invoices/North", so the result is
            // "/sites/a/Docs/Invoices/North".
            string relative = string.IsNullOrEmpty(relativePath) ? string.Empty : relativePath.Replace('\\', '/').Trim('/');
            return relative.Length == 0 ? folder : folder + "/" + relative;
        }

        private static string FileById(string uniqueId)
        {
            return string.Format(CultureInfo.InvariantCulture, "_api/web/GetFileById('{0}')", Quote(uniqueId));
        }

        private static string FileByPath(string serverRelativePath)
        {
            return string.Format(CultureInfo.InvariantCulture, "_api/web/GetFileByServerRelativeUrl('{0}')", Quote(serverRelativePath));
        }

        private static string Quote(string value)
        {
            // Doubles single quotes for the quoted literals in _api paths, so "it's" becomes
            // "it''s"; null gives an empty string.
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// A property of an answer in either JSON form SharePoint gives (plain, or verbose under "d").
        /// </summary>
        private static JToken Value(JObject response, string name)
        {
            // The plain form is checked first, and a null response gives null.
            return response?[name] ?? response?["d"]?[name];
        }

        private static StringContent Json(JObject body)
        {
            return new StringContent(body.ToString(), Encoding.UTF8, "application/json");
        }

        private static byte[] GetBytes(IntegrationSite site, string path)
        {
            using (HttpClient client = CreateClient(site))
            {
                using (HttpResponseMessage response = client.GetAsync(path).Result)
                {
                    // On a failed status the response goes through Read before the body is read.
                    if (!response.IsSuccessStatusCode)
                    {
                        Read(response);
                    }

                    return response.Content.ReadAsByteArrayAsync().Result;
                }
            }
        }

        /// <summary>
        /// Posts content, with the form digest that writes under Windows credentials need, and the
        /// X-HTTP-Method header when the write is a MERGE or DELETE.
        /// </summary>
        private static JObject Send(IntegrationSite site, string path, HttpContent content, string httpMethod)
        {
            using (HttpClient client = CreateClient(site))
            {
                // With an OAuth token no digest is fetched. Otherwise one is requested from
                // _api/contextinfo on the same client and sent with the write.
                if (string.IsNullOrEmpty(site.OAuthAccessToken))
                {
                    using (HttpResponseMessage digestResponse = client.PostAsync("_api/contextinfo", new StringContent(string.Empty)).Result)
                    {
                        JObject contextInfo = Read(digestResponse);
                        // The digest is read from either JSON form: the top level, or the verbose
                        // form under d/GetContextWebInformation.
                        client.DefaultRequestHeaders.Add("X-RequestDigest", (string)(contextInfo["FormDigestValue"] ?? contextInfo["d"]?["GetContextWebInformation"]?["FormDigestValue"]));
                    }
                }

                // MERGE or DELETE is sent as a POST carrying X-HTTP-Method. IF-MATCH * lets the
                // write apply whatever the target's current version.
                if (!string.IsNullOrEmpty(httpMethod))
                {
                    client.DefaultRequestHeaders.Add("X-HTTP-Method", httpMethod);
                    client.DefaultRequestHeaders.Add("IF-MATCH", "*");
                }

                // Each call builds and disposes its own client, so the digest and method headers
                // never carry over to another request.
                using (HttpResponseMessage response = client.PostAsync(path, content).Result)
                {
                    return Read(response);
                }
            }
        }
    }
}
