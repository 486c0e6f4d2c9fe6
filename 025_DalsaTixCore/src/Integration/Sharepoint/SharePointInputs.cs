using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Integration.Sharepoint
{
    /// <summary>
    /// The sub-site that SharePointHelper.CreateSite creates under the integration site.
    /// </summary>
    public class CreateSiteInput
    {
        public CreateSiteInput(string webUrl, string title, string description, string template, bool useUniquePermissions, bool sharedNavigation)
        {
            this.WebUrl = webUrl;
            this.Title = title;
            this.Description = description;
            this.Template = template;
            this.UseUniquePermissions = useUniquePermissions;
            this.SharedNavigation = sharedNavigation;
        }

        /// <summary>The site's address, relative to its parent site.</summary>
        public string WebUrl { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>The web template's name, for example STS#0.</summary>
        public string Template { get; set; }

        public bool UseUniquePermissions { get; set; }

        public bool SharedNavigation { get; set; }
    }

    /// <summary>
    /// The list item, document or folder that SharePointHelper.DeleteItemOrFolder removes: by its
    /// unique id when one is mapped, else by its name in the list's folder.
    /// </summary>
    public class DeleteItemInput
    {
        public DeleteItemInput(IntegrationEventCategory list, string relativePath, string itemName, string mappedGuid)
        {
            this.List = list;
            this.RelativePath = relativePath;
            this.ItemName = itemName;
            this.MappedGuid = mappedGuid;
        }

        public IntegrationEventCategory List { get; set; }

        public string RelativePath { get; set; }

        public string ItemName { get; set; }

        public string MappedGuid { get; set; }
    }

    /// <summary>
    /// The document that SharePointHelper.MoveItem moves from one list folder to another, with the
    /// metadata, check-in, record and retention settings it gets there.
    /// </summary>
    public class MoveItemInput
    {
        public MoveItemInput(IntegrationEventCategory sourceList, IntegrationEventCategory targetList, string sourceRelativePath, string targetRelativePath, string documentName, string uniqueIdentifier, IntegrationDataCollection metadata, bool checkInDocument, bool declareAsRecord, bool overwrite, string retentionLabel)
        {
            this.SourceList = sourceList;
            this.TargetList = targetList;
            this.SourceRelativePath = sourceRelativePath;
            this.TargetRelativePath = targetRelativePath;
            this.DocumentName = documentName;
            this.UniqueIdentifier = uniqueIdentifier;
            this.Metadata = metadata;
            this.CheckInDocument = checkInDocument;
            this.DeclareAsRecord = declareAsRecord;
            this.Overwrite = overwrite;
            this.RetentionLabel = retentionLabel;
        }

        public IntegrationEventCategory SourceList { get; set; }

        public IntegrationEventCategory TargetList { get; set; }

        public string SourceRelativePath { get; set; }

        public string TargetRelativePath { get; set; }

        public string DocumentName { get; set; }

        public string UniqueIdentifier { get; set; }

        public IntegrationDataCollection Metadata { get; set; }

        public bool CheckInDocument { get; set; }

        public bool DeclareAsRecord { get; set; }

        public bool Overwrite { get; set; }

        public string RetentionLabel { get; set; }
    }

    /// <summary>
    /// The list item, or the document with its list fields, that SharePointHelper.AddListItem adds.
    /// </summary>
    public class AddItemInput
    {
        public AddItemInput(IntegrationEventCategory list, string relativePath, string retentionLabel, string fileName, byte[] document, IntegrationDataCollection fields, bool checkInDocument, bool declareAsRecord, bool overwrite)
        {
            this.List = list;
            this.RelativePath = relativePath;
            this.RetentionLabel = retentionLabel;
            this.FileName = fileName;
            this.Document = document;
            this.Fields = fields;
            this.CheckInDocument = checkInDocument;
            this.DeclareAsRecord = declareAsRecord;
            this.Overwrite = overwrite;
        }

        public IntegrationEventCategory List { get; set; }

        public string RelativePath { get; set; }

        public string RetentionLabel { get; set; }

        public string FileName { get; set; }

        /// <summary>The document's content; null for a list item without a document.</summary>
        public byte[] Document { get; set; }

        public IntegrationDataCollection Fields { get; set; }

        public bool CheckInDocument { get; set; }

        public bool DeclareAsRecord { get; set; }

        public bool Overwrite { get; set; }
    }

    /// <summary>
    /// The document that SharePointHelper.UploadDocument stores at a full document address.
    /// </summary>
    public class UploadDocumentInput
    {
        public UploadDocumentInput(byte[] document, string targetDocumentUrl, string contentType, string retentionLabel, bool declareAsRecord)
        {
            this.Document = document;
            this.TargetDocumentUrl = targetDocumentUrl;
            this.ContentType = contentType;
            this.RetentionLabel = retentionLabel;
            this.DeclareAsRecord = declareAsRecord;
        }

        public byte[] Document { get; set; }

        /// <summary>The document's address: a full URL or one relative to the server.</summary>
        public string TargetDocumentUrl { get; set; }

        /// <summary>The name of the SharePoint content type the document gets; empty keeps the list's default.</summary>
        public string ContentType { get; set; }

        public string RetentionLabel { get; set; }

        public bool DeclareAsRecord { get; set; }
    }
}
