namespace Galtarix.DORDALIX.Security
{
    public enum ThinClientPermission
    {
        DocumentUpload,
        PageUpload,
        PageRotate,
        PageRedactBlack,
        PageRedactWhite,
        PageAnnotate,
        DocumentEditNote,
        DocumentRename,
        DeletePage,
        DocumentDownload,
        DocumentMerge,
        DocumentSplit,
        PageReorder,
        DeleteDocument,
    }

    public class DordalixSession
    {
        public static global::DummyNs.D__DordalixSession__CurrentSession CurrentSession { get; set; }
        public static global::DummyNs.D__DordalixSession__GetCurrentSessionCredentialsHelper GetCurrentSessionCredentialsHelper(params object[] a) { return null; }
        public static global::DummyNs.D__DordalixSession__CurrentUserId CurrentUserId { get; set; }
        public enum ModuleName
        {
            None,
            RestService,
            Mfp,
            Interactive,
            ThinClient,
            LocalClient,
        }
    }

    public class LicenseProcessor
    {
        public global::Galtarix.MobileTransformation.Licensing.LicenseResults ProcessLicenseRequest(params object[] a) { return null; }
    }

    public class SecurityFactory
    {
        public static global::Galtarix.DORDALIX.DataModel.Common.Setup.IIdentityStore GetIdentityStore(params object[] a) { return null; }
        public static global::Galtarix.DORDALIX.DataModel.Common.Security.IAuthenticator GetAuthenticator(params object[] a) { return null; }
    }
}
