/*
 * Lists fourteen document and page actions for the thin client, from upload, rotation and
 * redaction to merging, splitting and deletion.
 */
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



}
