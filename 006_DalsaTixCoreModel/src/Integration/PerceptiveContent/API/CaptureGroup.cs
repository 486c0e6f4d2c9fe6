#pragma warning disable 1591
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    /// <summary>
    /// Wraps the profile list under the JSON key captureProfiles; each entry is only a summary with
    /// an id and a name.
    /// </summary>
    public class CaptureProfiles
    {
        [JsonProperty("captureProfiles")]
        public List<PerceptiveCaptureProfileSummary> CaptureProfilesList { get; set; }
    }

    public class PerceptiveCaptureProfileSummary
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Refers to its application plan by id and name only; the plan's dictionary elements come with
    /// the separate ApplicationPlan type.
    /// </summary>
    public class CaptureProfile
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("applicationPlan")]
        public ApplicationPlanReference ApplicationPlan { get; set; }
    }

    public class ApplicationPlanReference
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class ApplicationPlan
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("dictionaryElements")]
        public List<ApplicationPlanDictionaryElement> DictionaryElements { get; set; }
    }

    /// <summary>
    /// Names one dictionary element and lists its mapped fields, each of which links a field key to
    /// a property id.
    /// </summary>
    public class ApplicationPlanDictionaryElement
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("mappedFields")]
        public List<ApplicationPlanMappedField> MappedFields { get; set; }
    }

    public class ApplicationPlanMappedField
    {
        [JsonProperty("fieldKey")]
        public string FieldKey { get; set; }

        [JsonProperty("propertyId")]
        public string PropertyId { get; set; }
    }

    /// <summary>
    /// This is not the generic System.Collections.Generic.KeyValuePair: that type needs type
    /// arguments, so the bare name KeyValuePair in this namespace refers to this class, whose key
    /// and value are both strings.
    /// </summary>
    public class KeyValuePair
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Holds a capture profile id and metadata as key and value pairs; unlike CaptureGroup, it has
    /// no id of its own.
    /// </summary>
    public class PostCaptureGroupInfo
    {
        [JsonProperty("captureProfileId")]
        public string CaptureProfileId { get; set; }

        [JsonProperty("sourceMetadataPairs")]
        public List<KeyValuePair> SourceMetadataPairs { get; set; }
    }

    public class CaptureGroup
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("context")]
        public CaptureGroupContext Context { get; set; }
    }

    /// <summary>
    /// Where the capture group files its pages. The folder and shortcut contexts are passed back
    /// to the server as it sent them.
    /// </summary>
    public class CaptureGroupContext
    {
        [JsonProperty("drawerName")]
        public string DrawerName { get; set; }

        [JsonProperty("documentContext")]
        public CaptureDocumentContext DocumentContext { get; set; }

        /// <summary>
        /// Because the entries are typed List&lt;object&gt;, Json.NET reads each one as a JSON
        /// token and writes it back in the same shape, without this code declaring its fields.
        /// </summary>
        [JsonProperty("folderContexts")]
        public List<object> FolderContexts { get; set; }

        [JsonProperty("shortcutContexts")]
        public List<object> ShortcutContexts { get; set; }
    }

    public class CaptureDocumentContext
    {
        [JsonProperty("documentName")]
        public string DocumentName { get; set; }

        [JsonProperty("documentTypeName")]
        public string DocumentTypeName { get; set; }
    }

    public class PostCaptureGroupPageInfo
    {
        [JsonProperty("pageContext")]
        public CaptureGroupPageContext PageContext { get; set; }

        [JsonProperty("pageMetadata")]
        public CaptureGroupPageMetadata PageMetadata { get; set; }
    }

    /// <summary>
    /// Repeats the fields of CaptureGroupContext and adds parentFolderId; the two types are
    /// separate, so a field added to one does not appear in the other.
    /// </summary>
    public class CaptureGroupPageContext
    {
        [JsonProperty("drawerName")]
        public string DrawerName { get; set; }

        [JsonProperty("documentContext")]
        public CaptureDocumentContext DocumentContext { get; set; }

        [JsonProperty("folderContexts")]
        public List<object> FolderContexts { get; set; }

        [JsonProperty("shortcutContexts")]
        public List<object> ShortcutContexts { get; set; }

        [JsonProperty("parentFolderId")]
        public string ParentFolderId { get; set; }
    }

    /// <summary>
    /// Describes a page file by its file type and a working name.
    /// </summary>
    public class CaptureGroupPageMetadata
    {
        [JsonProperty("fileType")]
        public string FileType { get; set; }

        [JsonProperty("workingName")]
        public string WorkingName { get; set; }
    }

    /// <summary>
    /// Pairs a page id with a document id.
    /// </summary>
    public class CaptureGroupPage
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("documentId")]
        public string DocumentId { get; set; }
    }
}
