/*
 * Request and response shapes for the thin client. A content transaction holds its documents,
 * index fields and button. Page edits cover annotate, redact, rotate, reorder and split, alongside
 * document attribute and merge requests, lookups, a connection check and local sign-in.
 * LocalAuthenticateResponse reuses the security AuthenticateResponse unchanged.
 * LocalAuthenticateRequest does not derive from the security request; it restates its fields and
 * adds ServerSessionID.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Thinclient
{
    public class ContentTransaction
    {
        public string ID { get; set; }
        /// <summary>
        /// The element type comes from a services implementation namespace, not from the data model
        /// namespaces used elsewhere here.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.Services.Implementation.Content.ContentDocument> Documents { get; set; }
        public global::System.DateTime DateCreated { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> IndexFields { get; set; }
        public bool HasError { get; set; }
        public string DestinationName { get; set; }
        /// <summary>
        /// Uses ThinclientButton, while LookupRequest and PageSplitRequest take a ClientButton from
        /// the Client namespace.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Thinclient.ThinclientButton Button { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
    }

    public class DocumentAttributesRequest
    {
        public string DocumentID { get; set; }
        public string Note { get; set; }
        public string Name { get; set; }
    }

    public class DocumentMergeRequest
    {
        public string TargetTransactionId { get; set; }
        public global::System.Collections.Generic.List<string> SourceTransactionIds { get; set; }
    }

    /// <summary>
    /// The answer of the parent server to a local client's sign-in.
    /// </summary>
    public class LocalAuthenticateResponse : global::Galtarix.DORDALIX.DataModel.WCF.Security.AuthenticateResponse
    {
    }

    public class LookupRequest
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> IndexFields { get; set; }
        public string LookupType { get; set; }
        public string CurrentFieldName { get; set; }
        public string SearchValue { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
        public string UserID { get; set; }
    }

    public class LookupResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Client.Lookup.SearchListEntry> LookupResults { get; set; }
    }

    /// <summary>
    /// Left, Top, Width and Height are ints describing a box on the page; nothing here states their
    /// unit or checks that they are non-negative.
    /// </summary>
    public class PageAnnotateRequest
    {
        public string PageID { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string Note { get; set; }
    }

    public class PageOrderRequest
    {
        /// <summary>
        /// PageCollectionID is a byte array here, while ScanPageRequest carries its page collection
        /// ID as a string. PageOrderList is a list of strings kept in list order.
        /// </summary>
        public byte[] PageCollectionID { get; set; }
        public global::System.Collections.Generic.List<string> PageOrderList { get; set; }
    }

    /// <summary>
    /// Takes the same four box ints as PageAnnotateRequest, with a Color string in place of a Note.
    /// The different declaration order does not matter, since the fields are matched by name.
    /// </summary>
    public class PageRedactRequest
    {
        public string Color { get; set; }
        public string PageID { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
    }

    public class PageRotateRequest
    {
        /// <summary>
        /// Rotation is a string, not a number, so the code that reads it decides which values are
        /// accepted.
        /// </summary>
        public string Rotation { get; set; }
        public string PageID { get; set; }
    }

    public class PageSplitRequest
    {
        /// <summary>
        /// Pages are chosen here by Guid, while the annotate, redact and rotate requests name a
        /// page by a string PageID.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<global::System.Guid> SelectedPages { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
    }

    /// <summary>
    /// Holds both IconUri and StaticIconUri, and a ButtonType enum next to the int ButtonContext.
    /// </summary>
    public class ThinclientButton
    {
        public int ButtonContext { get; set; }
        public string ButtonID { get; set; }
        public string Name { get; set; }
        public string IconUri { get; set; }
        public string StaticIconUri { get; set; }
        public bool ShowNotification { get; set; }
        public string ActivitiesPermission { get; set; }
        public bool PersonalShortcut { get; set; }
        public bool HasValidationScript { get; set; }
        public string FormVersion { get; set; }
        public bool IsCoversheet { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.ButtonType ButtonType { get; set; }
    }

    public class VerifyConnectionResponse
    {
        public bool IsConnected { get; set; }
    }

    /// <summary>
    /// Has the same three fields as AuthenticateRequest plus ServerSessionID. Because it does not
    /// derive from that class, code written for AuthenticateRequest cannot take this type.
    /// </summary>
    public class LocalAuthenticateRequest
    {
        public string UserID { get; set; }
        public string Password { get; set; }
        public string SessionToken { get; set; }
        public string ServerSessionID { get; set; }
    }
}
