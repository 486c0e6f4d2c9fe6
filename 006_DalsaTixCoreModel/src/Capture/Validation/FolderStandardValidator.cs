/*
 * Checks how many documents a folder holds against NumberOfDocuments, using DocumentCountLevel as
 * a short cast to the DocumentCountLevel enumeration. Validate takes the document type entries
 * from the folder alone, or, when includeSubfolders is set, from a recursive walk of the nested
 * summaries. With IsSameDocumentType set, only entries whose Id equals DocumentTypeIdentity.Id are
 * counted. A failed check puts the inherited ErrorMessage into the result.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract]
    public class FolderStandardValidator : FolderValidator
    {
        #region Constructors

        public FolderStandardValidator()
        {
            Identity = new ValidatorIdentity();
        }

        #endregion

        #region Properties

        [DataMember]
        public int NumberOfDocuments { get; set; }

        /// <summary>
        /// Stored as a short and cast to the enumeration in Validate; a value outside AtLeast,
        /// AtMost and Exactly leaves reviewValid false, so the folder fails.
        /// </summary>
        [DataMember]
        public short DocumentCountLevel { get; set; }

        /// <summary>
        /// Read only when IsSameDocumentType is true; in that case it must be non-null or the
        /// comparison in Validate throws.
        /// </summary>
        [DataMember]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        [DataMember]
        public bool IsSameDocumentType { get; set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// A null summary is rejected through ArgumentValidator before any work. Example with
        /// threshold 2 and three document entries: AtLeast passes, while AtMost and Exactly fail.
        /// </summary>
        public override ReviewValidationResult Validate(FolderValidationSummary folderValidationSummary, bool includeSubfolders)
        {
            ArgumentValidator.ValidateForNotNull(nameof(folderValidationSummary), folderValidationSummary);
            bool reviewValid = false;
            int count = 0;
            int documentCount = 0;
            ReviewValidationResult reviewValidationResult = null;
            DocumentTypeIdentityCollection DocTypes = new DocumentTypeIdentityCollection();
            if (folderValidationSummary != null)
            {
                if (includeSubfolders)
                {
                    DocTypes = GetDocumentsOfFolderIncludingSubFolder(folderValidationSummary);
                }
                else
                {
                    DocTypes = folderValidationSummary.DocTypes;
                }
                // Every DocumentTypeIdentity entry counts as one document, so this is the number
                // of entries, not of distinct types.
                documentCount = DocTypes.Count;
                reviewValidationResult = new ReviewValidationResult();
                int threshold = this.NumberOfDocuments;
                if (this.IsSameDocumentType)
                {
                    // A match is counted only while count is at most threshold, so the count stops
                    // at threshold + 1. For example, threshold 2 with five matches gives 3, which
                    // still fails AtMost and Exactly and passes AtLeast, exactly as the full count
                    // would.
                    foreach (var DocType in DocTypes)
                    {
                        if (count <= threshold && DocType.Id == this.DocumentTypeIdentity.Id)
                        {
                            count++;
                        }
                    }
                    // The filtered count replaces the total entry count for the comparison below.
                    documentCount = count;
                }

                switch ((DalsaTix.Core.Model.Enumerations.DocumentCountLevel)this.DocumentCountLevel)
                {
                    case DalsaTix.Core.Model.Enumerations.DocumentCountLevel.AtLeast:
                        if (threshold <= documentCount)
                        {
                            reviewValid = true;
                        }
                        else
                        {
                            reviewValid = false;
                        }
                        break;
                    case DalsaTix.Core.Model.Enumerations.DocumentCountLevel.AtMost:
                        if (threshold >= documentCount)
                        {
                            reviewValid = true;
                        }
                        else
                        {
                            reviewValid = false;
                        }
                        break;
                    case DalsaTix.Core.Model.Enumerations.DocumentCountLevel.Exactly:
                        if (threshold == documentCount)
                        {
                            reviewValid = true;
                        }
                        else
                        {
                            reviewValid = false;
                        }
                        break;
                    default:
                        break;
                }

                if (reviewValid)
                {
                    reviewValidationResult.ReviewValid = true;
                }
                else
                {
                    reviewValidationResult.ReviewValid = false;
                    // The message comes from the inherited ErrorMessage property; on success
                    // ErrorDescription stays empty from the constructor.
                    reviewValidationResult.ErrorDescription = ErrorMessage;
                }
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// Flattens entries depth-first, taking this folder's own DocTypes first and then each
        /// child summary's in collection order. A null DocTypes is skipped. Folders must be
        /// non-null, and child summaries are visited only when Folders has entries, in which case
        /// FolderValidationSummaries must also be non-null.
        /// </summary>
        private DocumentTypeIdentityCollection GetDocumentsOfFolderIncludingSubFolder(FolderValidationSummary folderValidationSummary)
        {
            DocumentTypeIdentityCollection docTypes = new DocumentTypeIdentityCollection();
            if (folderValidationSummary.DocTypes != null)
            {
                docTypes.AddRange(folderValidationSummary.DocTypes);
            }
            if (folderValidationSummary.Folders.Count > 0)
            {
                foreach (var fdrValidationSmry in folderValidationSummary.FolderValidationSummaries)
                {
                    docTypes.AddRange(GetDocumentsOfFolderIncludingSubFolder(fdrValidationSmry));
                }
            }
            return docTypes;
        }
        #endregion
    }
}
