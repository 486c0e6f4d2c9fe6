namespace Galtarix.DORDALIX.DataModel.WCF.Thinclient
{
    public class ContentTransaction
    {
        public string ID { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.Services.Implementation.Content.ContentDocument> Documents { get; set; }
        public global::System.DateTime DateCreated { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> IndexFields { get; set; }
        public bool HasError { get; set; }
        public string DestinationName { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Thinclient.ThinclientButton Button { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
    }

    public class DocumentAttributesRequest
    {
        public global::DummyNs.D__DocumentAttributesRequest__DocumentID DocumentID { get; set; }
        public string Note { get; set; }
        public string Name { get; set; }
    }

    public class DocumentMergeRequest
    {
        public string TargetTransactionId { get; set; }
        public global::DummyNs.D__DocumentMergeRequest__SourceTransactionIds SourceTransactionIds { get; set; }
    }

    public class LocalAuthenticateResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsAuthenticated { get; set; }
        public global::System.Collections.Generic.IEnumerable<string> GroupIdentities { get; set; }
    }

    public class LookupRequest
    {
        public global::DummyNs.D__LookupRequest__IndexFields IndexFields { get; set; }
        public global::DummyNs.D__LookupRequest__LookupType LookupType { get; set; }
        public global::DummyNs.D__LookupRequest__CurrentFieldName CurrentFieldName { get; set; }
        public global::DummyNs.D__LookupRequest__SearchValue SearchValue { get; set; }
        public global::DummyNs.D__LookupRequest__Button Button { get; set; }
        public string UserID { get; set; }
    }

    public class LookupResponse
    {
        public global::DummyNs.D__LookupResponse__LookupResults LookupResults { get; set; }
    }

    public class PageAnnotateRequest
    {
        public global::DummyNs.D__PageAnnotateRequest__PageID PageID { get; set; }
        public global::DummyNs.D__PageAnnotateRequest__Left Left { get; set; }
        public global::DummyNs.D__PageAnnotateRequest__Top Top { get; set; }
        public global::DummyNs.D__PageAnnotateRequest__Width Width { get; set; }
        public global::DummyNs.D__PageAnnotateRequest__Height Height { get; set; }
        public global::DummyNs.D__PageAnnotateRequest__Note Note { get; set; }
    }

    public class PageOrderRequest
    {
        public byte[] PageCollectionID { get; set; }
        public global::DummyNs.D__PageOrderRequest__PageOrderList PageOrderList { get; set; }
    }

    public class PageRedactRequest
    {
        public global::DummyNs.D__PageRedactRequest__Color Color { get; set; }
        public global::DummyNs.D__PageRedactRequest__PageID PageID { get; set; }
        public global::DummyNs.D__PageRedactRequest__Top Top { get; set; }
        public global::DummyNs.D__PageRedactRequest__Width Width { get; set; }
        public global::DummyNs.D__PageRedactRequest__Height Height { get; set; }
        public global::DummyNs.D__PageRedactRequest__Left Left { get; set; }
    }

    public class PageRotateRequest
    {
        public string Rotation { get; set; }
        public global::DummyNs.D__PageRotateRequest__PageID PageID { get; set; }
    }

    public class PageSplitRequest
    {
        public global::System.Collections.Generic.IEnumerable<global::System.Guid> SelectedPages { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
    }

    public class ThinclientButton
    {
        public int ButtonContext { get; set; }
        public string ButtonID { get; set; }
        public string Name { get; set; }
        public string IconUri { get; set; }
        public global::DummyNs.D__ThinclientButton__StaticIconUri StaticIconUri { get; set; }
        public global::DummyNs.D__ThinclientButton__ShowNotification ShowNotification { get; set; }
        public global::DummyNs.D__ThinclientButton__ActivitiesPermission ActivitiesPermission { get; set; }
        public bool PersonalShortcut { get; set; }
        public global::DummyNs.D__ThinclientButton__HasValidationScript HasValidationScript { get; set; }
        public global::DummyNs.D__ThinclientButton__FormVersion FormVersion { get; set; }
        public global::DummyNs.D__ThinclientButton__IsCoversheet IsCoversheet { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.ButtonType ButtonType { get; set; }
    }

    public class VerifyConnectionResponse
    {
        public bool IsConnected { get; set; }
    }

    public class LocalAuthenticateRequest
    {
        public string UserID { get; set; }
        public string Password { get; set; }
        public global::DummyNs.D__LocalAuthenticateRequest__SessionToken SessionToken { get; set; }
        public string ServerSessionID { get; set; }
    }
}
