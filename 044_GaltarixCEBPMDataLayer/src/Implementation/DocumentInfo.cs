/*
 * Builds a read-only snapshot of a DocumentEntity for callers of the repository API. The
 * constructor checks both arguments, keeps the RepositoryContext and copies the entity's state
 * into properties that nothing outside the class can reassign. The ids of the document and of its
 * parent and root folders become strings. The image file is wrapped in BinaryData, which is tied
 * to the context and the entity, and the classification results are wrapped in a read-only
 * collection. Other members, including the document types and the two dictionaries, are assigned
 * as they stand.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation.Collection;

namespace Galtarix.CEBPM.DataLayer.Implementation
{
    /// <summary>
    /// One instance serves all four interfaces, so any of them can be used to view the same
    /// snapshot.
    /// </summary>
    internal class DocumentInfo : IDocumentInfo, IRepositoryObjectInfo, IExtendedDataInfo, IContextObject
    {
        /// <summary>
        /// Both arguments are checked for null before any property is set, so a failed call never
        /// leaves a partly filled instance behind.
        /// </summary>
        public DocumentInfo(DocumentEntity document, RepositoryContext context)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Context must be assigned before SourceFile is built, because the BinaryData
            // constructor is passed Context rather than the context parameter.
            Context = context;

            Id = document.GetIdAsString();
            // A document without a parent or root folder gets a null id here instead of throwing.
            ParentFolderId = document.Parent != null ? document.Parent.GetIdAsString() : null;
            RootFolderId = document.RootFolder != null ? document.RootFolder.GetIdAsString() : null;

            Locked = document.Locked;
            LockedBy = document.LockedBy;
            LockedAt = document.LockedAt;
            CreatedAt = document.CreatedAt;
            LastAccessedAt = document.LastAccessedAt;
            DocumentType = document.DocumentType;
            DisplayName = document.DisplayName;
            // SourceFile stays null when the entity has no image file. Otherwise the BinaryData
            // gets the image, the context and the owning entity.
            SourceFile = document.ImageFile != null ? new BinaryData(document.ImageFile, Context, document) : null;
            Indivisible = document.Indivisible;
            SeparationProceeded = document.SeparationProceeded;
            Valid = document.Valid;
            ValidateAllPerformed = document.ValidationPerformed;
            Verified = document.Verified;
            ReviewValid = document.ReviewValid;
            ReviewForceValid = document.ReviewForceValid;
            ErrorDescription = document.ErrorDescription;
            Rejected = document.Rejected;
            RejectionReason = document.RejectionReason;
            OnlineLearningOptions = (OnlineLearningOptions)document.OnlineLearningOptions;
            OnlineLearningComments = document.OnlineLearningComments;
            ClassificationUnconfident = document.ClassificationUnconfident;
            // The entity's results are wrapped, not exposed directly, so callers get the
            // Api.IReadOnlyCollection type declared for ClassificationResults.
            ClassificationResults = new ReadOnlyCollection<ClassificationResult>(document.ClassificationResults);
            ForceClassificationOnlineLearning = document.ForceClassificationOnlineLearning;
            OriginalDocumentType = document.OriginalDocumentType;
            ReviewForceValidReason = document.ReviewForceValidReason;
            OriginalTypeBeforeRedirection = document.OriginalTypeBeforeRedirection;
            IsReclassified = document.IsReclassified;
            RejectedByFailure = document.RejectedByFailure;
            DocumentTypeVariantName = document.DocumentTypeVariantName;
            DocumentTypeVariantIdentity = document.DocumentTypeVariantIdentity;
            // The two dictionaries are assigned without being wrapped or copied here, unlike
            // ClassificationResults. Their type is IDictionary, so it does not stop callers from
            // changing them.
            ActivityVariantValidityStates = document.ActivityVariantValidityStates;
            ActivityVariantVerificationStates = document.ActivityVariantVerificationStates;
        }

        /// <summary>
        /// Every property has a private setter and is assigned only in the constructor. Later
        /// changes to the entity are therefore not picked up unless a new DocumentInfo is built.
        /// </summary>
        public RepositoryContext Context { get; private set; }
        public string Id { get; private set; }
        public string ParentFolderId { get; private set; }
        public string RootFolderId { get; private set; }
        public bool Locked { get; private set; }
        public string LockedBy { get; private set; }
        public DateTime? LockedAt { get; private set; }
        public DateTime? CreatedAt { get; private set; }
        public DateTime? LastAccessedAt { get; private set; }
        public IDocumentType DocumentType { get; private set; }
        public string DisplayName { get; private set; }
        public IBinaryData SourceFile { get; private set; }
        public bool Indivisible { get; private set; }
        public bool SeparationProceeded { get; private set; }
        public bool Valid { get; private set; }
        public bool ValidateAllPerformed { get; private set; }
        public bool Verified { get; private set; }
        public bool ReviewValid { get; private set; }
        public bool ReviewForceValid { get; private set; }
        public string ErrorDescription { get; private set; }
        public bool Rejected { get; private set; }
        public string RejectionReason { get; private set; }
        public OnlineLearningOptions OnlineLearningOptions { get; private set; }
        public string OnlineLearningComments { get; private set; }
        public bool ClassificationUnconfident { get; private set; }
        public Api.IReadOnlyCollection<ClassificationResult> ClassificationResults { get; private set; }
        public bool ForceClassificationOnlineLearning { get; private set; }
        public IDocumentType OriginalDocumentType { get; private set; }
        public string ReviewForceValidReason { get; private set; }
        public IDocumentType OriginalTypeBeforeRedirection { get; private set; }
        public bool IsReclassified { get; private set; }
        public bool RejectedByFailure { get; private set; }
        public string DocumentTypeVariantName { get; private set; }
        public IDocumentTypeVariantIdentity DocumentTypeVariantIdentity { get; private set; }
        public IDictionary<string, bool> ActivityVariantValidityStates { get; private set; }
        public IDictionary<string, bool> ActivityVariantVerificationStates { get; private set; }
    }
}
