namespace Galtarix.DORDALIX.DataModel.Common.Document
{

    public class DordalixLegacyOperationAttribute : System.Attribute
    {
    }


    public class Page : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        private global::System.Guid _pageCollectionId;

        /// <summary>
        /// The page collection the page belongs to (that of Document when it is set).
        /// </summary>
        public global::System.Guid PageCollectionID
        {
            get { return Document != null ? Document.GlobalID : _pageCollectionId; }
            set { _pageCollectionId = value; }
        }
        public string Options { get; set; }
        public int Ordinal { get; set; }
        public string OriginalFile { get; set; }
        [global::Newtonsoft.Json.JsonIgnore]
        public global::Galtarix.DORDALIX.DataModel.Common.Document.PageCollection Document { get; set; }
        public string ThumbnailFile { get; set; }
        public string ProcessedFile { get; set; }
        public string PreviewFile { get; set; }
    }

    public class PageCollection : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        private global::System.Guid _transactionId;

        /// <summary>
        /// The transaction the collection belongs to (that of Transaction when it is set).
        /// </summary>
        public global::System.Guid TransactionID
        {
            get { return Transaction != null ? Transaction.GlobalID : _transactionId; }
            set { _transactionId = value; }
        }
        public string Note { get; set; }
        [global::Newtonsoft.Json.JsonIgnore]
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Document.Page> Pages { get; set; }
        /// <summary>
        /// The ordinal after the last page's.
        /// </summary>
        public int GetNextOrdinal()
        {
            return Pages == null || Pages.Count == 0 ? 0 : global::System.Linq.Enumerable.Max(Pages, p => p.Ordinal) + 1;
        }
        public string Name { get; set; }
        [global::Newtonsoft.Json.JsonIgnore]
        public global::Galtarix.DORDALIX.DataModel.Common.Document.Transaction Transaction { get; set; }
    }

    public class PartialPage : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        public string FileBlobIdentifier { get; set; }
        public global::System.Guid TransactionID { get; set; }
        public int MessageNumber { get; set; }
        public int ImagePartNumber { get; set; }
    }

    public class Transaction : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        public string UniqueID { get; set; }
        [global::Newtonsoft.Json.JsonIgnore]
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Document.PageCollection> Documents { get; set; }
        public global::System.Collections.Generic.List<string> AssociatedUsers { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Process.StatusType State { get; set; }
        public string DestinationXml { get; set; }
        public string Name { get; set; }
        public string ShortcutID { get; set; }
        public global::System.Guid DestinationID { get; set; }
        public global::System.DateTime Created { get; set; }
        public string CreatedBy { get; set; }
    }





    public class OperationDataXml
    {
        public global::System.Guid TransactionID { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Process.ExportPackage ExportPackage { get; set; }
        public string UserIdentity { get; set; }
    }

}
