/*
 * Declares the internal contract for validating, verifying and invalidating folders, documents,
 * fields and table rows, and for overriding or restoring problem state across a folder's children
 * and parents.
 */
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    internal interface IRippler
    {
        void ValidateFolder(IFolder folder);
        void ValidateDocument(IDocument document);
        void ValidateTableRow(IDocument document, IField tableField, int row);
        void VerifyDocument(IDocument document, bool setVerified);
        void VerifyFolder(IFolder folder, bool setVerified);
        void InvalidateFolder(IFolder parentFolder);
        void InvalidateField(IDocument document, string fieldId);
        void InvalidateDocument(IDocument document);
        void OverrideProblemOnFolderChildren(IFolder folder);
        void RestoreProblemOnParentFolders(IFolder folder);
        void RestoreProblemOnChildFolders(IFolder folder);
        /// <summary>
        /// The activity variants take an activity name plus a flag giving the outcome to apply for
        /// that activity.
        /// </summary>
        void ValidateFolderForActivity(IFolder parentFolder, string activityName, bool activityValid);
        void VerifyFolderForActivity(IFolder folder, string activityName, bool activityVerified);
    }
}
