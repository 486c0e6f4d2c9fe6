/*
 * Defines the document model the DAOs store: a Transaction owns PageCollections, each of which
 * owns Pages ordered by Ordinal, and PartialPage records point to a transaction only by ID. Page
 * and PageCollection keep both a parent ID field and a parent object reference; the reference
 * takes precedence when set. The references and child lists carry JsonIgnore, so serialised JSON
 * holds only the IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Newtonsoft.Json;

namespace Galtarix.DORDALIX.DataModel.Common.Document
{

    public class DordalixLegacyOperationAttribute : System.Attribute
    {
    }


    public class Page : ModelObject
    {
        private Guid _pageCollectionId;

        /// <summary>
        /// The page collection the page belongs to (that of Document when it is set).
        /// </summary>
        public Guid PageCollectionID
        {
            // While Document is set, the stored field is ignored, so assigning PageCollectionID
            // has no visible effect until Document is cleared.
            get { return Document != null ? Document.GlobalID : _pageCollectionId; }
            set { _pageCollectionId = value; }
        }
        public string Options { get; set; }
        public int Ordinal { get; set; }
        public string OriginalFile { get; set; }
        [JsonIgnore]
        public PageCollection Document { get; set; }
        public string ThumbnailFile { get; set; }
        public string ProcessedFile { get; set; }
        public string PreviewFile { get; set; }
    }

    public class PageCollection : ModelObject
    {
        private Guid _transactionId;

        /// <summary>
        /// The transaction the collection belongs to (that of Transaction when it is set).
        /// </summary>
        public Guid TransactionID
        {
            // Same rule as Page.PageCollectionID: a set Transaction overrides the stored ID.
            get { return Transaction != null ? Transaction.GlobalID : _transactionId; }
            set { _transactionId = value; }
        }
        public string Note { get; set; }
        [JsonIgnore]
        public List<Page> Pages { get; set; }
        /// <summary>
        /// The ordinal after the last page's.
        /// </summary>
        public int GetNextOrdinal()
        {
            // Uses the highest ordinal, not the page count. Ordinals 0, 1 and 4 give 5, and a null
            // or empty list gives 0.
            return Pages == null || Pages.Count == 0 ? 0 : Pages.Max(p => p.Ordinal) + 1;
        }
        public string Name { get; set; }
        [JsonIgnore]
        public Transaction Transaction { get; set; }
    }

    public class PartialPage : ModelObject
    {
        public string FileBlobIdentifier { get; set; }
        public Guid TransactionID { get; set; }
        public int MessageNumber { get; set; }
        public int ImagePartNumber { get; set; }
    }

    public class Transaction : ModelObject
    {
        public string UniqueID { get; set; }
        [JsonIgnore]
        public List<PageCollection> Documents { get; set; }
        public List<string> AssociatedUsers { get; set; }
        public StatusType State { get; set; }
        public string DestinationXml { get; set; }
        public string Name { get; set; }
        public string ShortcutID { get; set; }
        public Guid DestinationID { get; set; }
        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }
    }





    public class OperationDataXml
    {
        public Guid TransactionID { get; set; }
        public ExportPackage ExportPackage { get; set; }
        public string UserIdentity { get; set; }
    }

}
