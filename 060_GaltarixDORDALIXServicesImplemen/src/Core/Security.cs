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


    public class LicenseProcessor
    {
        public global::Galtarix.MobileTransformation.Licensing.LicenseResults ProcessLicenseRequest(params object[] a) { return null; }
    }

}
