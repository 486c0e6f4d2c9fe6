/*
 * Propagates validity, verification and review flags through a folder tree after a document, table
 * row or folder changes. Upward walks recompute state through LogicalLayerApi and recurse to the
 * parent, stopping at a null or read-only folder; downward walks recurse through Subfolders.
 * ValidateTableRow feeds ValidateDocument, which feeds ValidateFolder, so one cell change can
 * ripple to the root.
 */
using System;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Extensions.Logical.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    internal class Rippler : IRippler
    {
        public static bool DisplayError { get; set; }

        public void ValidateFolder(IFolder folder)
        {
            if (folder == null || folder.IsReadOnly)
            {
                return;
            }

            // The state is recomputed rather than forced to true, so a folder with other invalid
            // children stays invalid.
            folder.Valid = LogicalLayerApi.CalculateValid(folder);
            LogicalLayerApi.UpdateActivityVariantValidityStates(folder);

            var parent = folder.ParentFolder;
            ValidateFolder(parent);
        }

        public void ValidateDocument(IDocument document)
        {
            // Only ever sets Valid to true; a document that computes as invalid is left unchanged
            // and nothing ripples up.
            if (!LogicalLayerApi.CalculateValid(document))
            {
                return;
            }

            document.Valid = true;

            // An unloaded parent is not touched, so the ripple stops at the document.
            if (document.IsParentLoaded)
            {
                ValidateFolder(document.ParentFolder);
            }
        }

        public void ValidateTableRow(IDocument document, IField tableField, int row)
        {
            var table = tableField.Table;
            if (row < 0 || row >= table.Rows.Count)
            {
                throw new ArgumentOutOfRangeException("row");
            }

            var allCellsAreValid = table.Rows[row].Cells.All(x => x.Valid);
            if (!allCellsAreValid)
            {
                return;
            }

            table.Rows[row].Valid = true;

            // The table and its field turn valid only once every row is valid; one invalid row
            // stops the ripple here.
            var allRowsAreValid = table.Rows.All(r => r.Valid);
            if (!allRowsAreValid)
            {
                return;
            }

            table.Valid = true;
            tableField.Valid = true;

            ValidateDocument(document);
        }

        public void VerifyDocument(IDocument document, bool setVerified)
        {
            // Setting needs the computed state to allow it; clearing happens only if the document
            // is currently verified, so an unchanged state does not walk the ancestors.
            if (setVerified && !LogicalLayerApi.CalculateVerified(document))
            {
                return;
            }

            if (!setVerified && !document.Verified)
            {
                return;
            }

            document.Verified = setVerified;
            VerifyFolder(document.ParentFolder, setVerified);
        }

        public void VerifyFolder(IFolder folder, bool setVerified)
        {
            if (folder == null || folder.IsReadOnly)
            {
                return;
            }

            // Same two guards as VerifyDocument: a folder that cannot be verified, or one already
            // unverified, ends the walk toward the root.
            if (setVerified && !LogicalLayerApi.CalculateVerified(folder))
            {
                return;
            }

            if (!setVerified && !folder.Verified)
            {
                return;
            }

            folder.Verified = setVerified;
            VerifyFolder(folder.ParentFolder, setVerified);
        }

        public void InvalidateFolder(IFolder parentFolder)
        {
            if (parentFolder == null || parentFolder.IsReadOnly)
            {
                return;
            }

            LogicalLayerApi.SetInvalid(parentFolder);
        }

        public void InvalidateField(IDocument document, string fieldId)
        {
            LogicalLayerApi.SetFieldInvalid(document, fieldId, false);
        }

        public void InvalidateDocument(IDocument document)
        {
            document.Valid = false;
            InvalidateFolder(document.ParentFolder);
        }

        public void OverrideProblemOnFolderChildren(IFolder folder)
        {
            // Each subfolder with a review problem is marked review-valid and flagged as forced,
            // then descended; subfolders already review-valid are not descended.
            var problemingSubfolders = folder.Subfolders.Where(subfolder => !subfolder.ReviewValid);

            foreach (var problemingSubfolder in problemingSubfolders)
            {
                problemingSubfolder.ReviewValid = true;
                problemingSubfolder.ReviewForceValid = true;
                OverrideProblemOnFolderChildren(problemingSubfolder);
            }
        }

        public void RestoreProblemOnParentFolders(IFolder folder)
        {
            // Walks up clearing review flags and stops at the first ancestor that is missing,
            // read-only or already not review-valid.
            if (folder.ParentFolder != null && !folder.ParentFolder.IsReadOnly)
            {
                if (folder.ParentFolder.ReviewValid)
                {
                    folder.ParentFolder.ReviewValid = false;
                    folder.ParentFolder.ReviewForceValid = false;
                    RestoreProblemOnParentFolders(folder.ParentFolder);
                }
            }
        }

        public void RestoreProblemOnChildFolders(IFolder folder)
        {
            // Undoes the override: only forced subfolders are reset and descended, so folders
            // valid on their own keep their state.
            var forceValidatedSubfolders = folder.Subfolders.Where(x => x.ReviewForceValid);

            foreach (var forceValidatedSubfolder in forceValidatedSubfolders)
            {
                forceValidatedSubfolder.ReviewValid = false;
                forceValidatedSubfolder.ReviewForceValid = false;
                RestoreProblemOnChildFolders(forceValidatedSubfolder);
            }
        }

        public void ValidateFolderForActivity(IFolder folder, string activityName, bool activityValid)
        {
            if (folder == null || folder.IsReadOnly)
            {
                return;
            }

            // The state for this activity name is recomputed for each folder on the way to the
            // root.
            folder.ActivityVariantValidityStates[activityName] = LogicalLayerApi.CalculateActivityVariantValidityState(folder, activityName);

            var parent = folder.ParentFolder;
            ValidateFolderForActivity(parent, activityName, activityValid);
        }

        public void VerifyFolderForActivity(IFolder folder, string activityName, bool activityVerified)
        {
            if (folder == null || folder.IsReadOnly)
            {
                return;
            }

            folder.ActivityVariantVerificationStates[activityName] = LogicalLayerApi.CalculateActivityVariantVerificationState(folder, activityName);

            var parent = folder.ParentFolder;
            VerifyFolderForActivity(parent, activityName, activityVerified);
        }
    }
}
