using System;
using System.Collections;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Documents belong to a folder and are serialized as part of the folder structure; the
    /// document type object is replaced on clone and change, never shared between documents.
    /// </summary>
    [ObjectType(Models = SerializationScenario.FolderStructure)]
    [System.Diagnostics.DebuggerDisplay("Document {Id}")]
    public class DocumentEntity : RepositoryObjectEntity, IChildEntity<FolderEntity, FolderEntity>
    {
        #region Fields
        #region Backing fields for collections

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IList<PageEntity> _pages = new List<PageEntity>();

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IList<ClassificationResult> _classificationResults = new List<ClassificationResult>();
        #endregion

        /// <summary>
        /// Backing field for <see cref="DocumentType"/> property.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DocumentTypeEntity _documentType = new DocumentTypeEntity();

        /// <summary>
        /// Backing field for serialization id.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Guid _serializationId = Guid.Empty;

        /// <summary>
        /// Backing field for <see cref="ClassificationUnconfident"/> property.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _classificationUnconfident = true;

        /// <summary>
        /// Backing field to hold document type values that differs between v3 and v2 CS.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DocumentTypeHolder _docTypeHolder = new DocumentTypeHolder();
        #endregion // Fields

        #region Properties
        /// <summary>
        /// Gets the index of this document in parent project.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public virtual int Index
        {
            get
            {
                if (Parent == null)
                {
                    // A document with no parent folder has no position, so -1 is returned rather
                    // than throwing.
                    return -1;
                }

                // Linear scan of the parent's document list, so reading the index costs O(n) in
                // the number of documents in the folder.
                for (int i = 0; i < Parent.Documents.Count; i++)
                {
                    // Uninitialized lazy proxies are skipped so that computing the index never
                    // forces NHibernate to load them; such a document is not matched and the
                    // result may be -1.
                    if (NHibernateSessionScope.IsInitialized(Parent.Documents[i]) && Parent.Documents[i].Equals(this))
                    {
                        return i;
                    }
                }

                return -1;
            }
            // The setter exists only so the property can be mapped or serialized; assigned values
            // are discarded and the index is always recomputed from the parent.
            set
            {
                // setter is no-op
            }
        }

        /// <summary>
        /// Gets or sets the type of this document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        [ObjectTypeMember]
        public virtual DocumentTypeEntity DocumentType 
        {
            get
            {
                return _documentType;
            }
            protected set
            {
                _documentType = value;
            }
        }

        [ObjectTypeMember]
        public virtual bool ForceClassificationOnlineLearning
        {
            get;
            set;
        }

        [ObjectTypeMember]
        public virtual DocumentTypeEntity OriginalDocumentType
        {
            get
            {
                return _docTypeHolder.OriginalDocumentType;
            }

            set
            {
                _docTypeHolder.OriginalDocumentType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this document is non-splittable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if indivisible; otherwise, <c>false</c>.
        /// </value>
        [ObjectTypeMember]
        public virtual bool Indivisible { get; set; }

        [ObjectTypeMember]
        public virtual BinaryEntity ImageFile { get; set; }

        [ObjectTypeMember]
        public virtual IList<PageEntity> Pages
        {
            get
            {
                return _pages;
            }
        }

        [ObjectTypeMember]
        public virtual bool Rejected { get; set; }

        [ObjectTypeMember]
        public virtual string RejectionReason { get; set; }

        [ObjectTypeMember]
        public virtual bool SeparationProceeded { get; set; }

        [ObjectTypeMember]
        /// <summary>
        /// Gets or sets a value indicating whether data has been sent for online learning to classify and identify type of document. This field is specific for classification.
        /// </summary>
        /// <value>
        /// Document has been learnt;
        /// </value>
        public virtual bool ClassificationUnconfident
        {
            get
            {
                return _classificationUnconfident;
            }

            set
            {
                _classificationUnconfident = value;
            }
        }

        /// <summary>
        /// Gets or sets the flags to control the online learning data for a document
        /// </summary>
        [ObjectTypeMember]
        public virtual int OnlineLearningOptions { get; set; }

        /// <summary>
        /// Gets or sets the 'unrecognized/wrong classification' comments for a document
        /// </summary>
        [ObjectTypeMember]
        public virtual string OnlineLearningComments { get; set; }

        /// <summary>
        /// Gets classification results.
        /// </summary>
        /// <value>
        /// The <see cref="IList{ClassificationResult}"/> instance containing classification results for this document.
        /// </value>
        [ObjectTypeMember]
        [System.Diagnostics.DebuggerDisplay("Count = {ClassificationResults.Count}")]
        public virtual IList<ClassificationResult> ClassificationResults
        {
            get
            {
                return _classificationResults;
            }
        }

        /// <summary>
        /// Gets or sets the reason why this document has been Forced Valid.
        /// </summary>
        /// <value>
        /// The Forced Valid reason.
        /// </value>
        [ObjectTypeMember]
        public virtual string ReviewForceValidReason { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this document has been changed from Review.
        /// </summary>
        /// <value>
        ///   <c>true</c> if document has been changed from Review.
        /// </value>
        [ObjectTypeMember]
        public virtual bool IsReclassified { get; set; }


        /// <summary>
        /// Gets or sets a value indicating that original document type can differ from initially assigned one (e.g. during doc redirection).
        /// </summary>
        [ObjectTypeMember]
        public virtual DocumentTypeEntity OriginalTypeBeforeRedirection
        {
            get { return _docTypeHolder.OriginalTypeBeforeRedirection; }
            set { _docTypeHolder.OriginalTypeBeforeRedirection = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this document has been rejected by any failure
        ///   <c>true</c> if document has been rejected by any failure.
        /// </summary>
        [ObjectTypeMember(Version = 4)]
        public virtual bool RejectedByFailure { get; set; }

        [ObjectTypeMember(Version = 4)]
        public virtual string DocumentTypeVariantName { get; set; }

        [ObjectTypeMember(Version = 4)]
        public virtual DocumentTypeVariantIdentity DocumentTypeVariantIdentity
        {
            get
            {
                return _docTypeHolder.DocumentTypeVariantIdentity;
            }

            set
            {
                _docTypeHolder.DocumentTypeVariantIdentity = value;
            }
        }

        /// <summary>
        /// Dictionary of storages mapped to variants
        /// </summary>
        [ObjectTypeMember(Version = 4)]
        public virtual IDictionary<string, bool> ActivityVariantValidityStates
        {
            get { return _docTypeHolder.ActivityVariantValidityStates; }
        }

        [ObjectTypeMember(Version = 4)]
        public virtual IDictionary<string, bool> ActivityVariantVerificationStates
        {
            get { return _docTypeHolder.ActivityVariantVerificationStates; }
        }

        /// <summary>
        /// Gets or sets the id of document that can be used for serialization (eg. in case Id is readonly, but needs to be serialized).
        /// </summary>
        /// <value>
        /// The serialization id.
        /// </value>
        [ObjectTypeMember(EmptyDoc = true)]
        internal protected virtual Guid SerializationId
        {
            get
            {
                // Lazily fixed on first read: the persistent Id if assigned, otherwise a fresh
                // Guid, so repeated reads of an unsaved document return the same value.
                if (_serializationId == Guid.Empty)
                {
                    _serializationId = Id ?? Guid.NewGuid();
                }

                return _serializationId;
            }

            set
            {
                _serializationId = value;
            }
        }

        [ObjectTypeMember]
        protected internal override bool IsReadOnly
        {
            get
            {
                // A document is read-only if the base says so, or if its context holds a structure
                // folder lock and the document already has an Id; unsaved documents stay editable
                // under that lock.
                return !base.IsReadOnly
                    ? Context != null && Context.FolderLock == FolderLockType.Structure
                        ? Id.HasValue
                        : false
                    : true;
            }

            set
            {
                base.IsReadOnly = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Lock document entity for the particular task.
        /// </summary>
        /// <param name="type">Task for which to lock entity.</param>
        /// <param name="lockId">Id to identify lock for this operation.</param>
        public virtual void Lock(DocumentLockType type, string lockId)
        {
            base.Lock((byte)type, lockId);
        }

        /// <summary>
        /// Adds the page.
        /// </summary>
        /// <param name="page">The page.</param>
        public virtual void AddPage(PageEntity page)
        {
            // Appending is an insert at the end, so added pages go through the same parent and
            // deletion-flag preparation as inserted ones.
            InsertPage(Pages.Count, page);
        }

        public virtual void InsertPage(int index, PageEntity page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // Prepared before insertion so the page never sits in the list with a stale parent or
            // deleted flag.
            PrepareEntityForInsert(page);
            Pages.Insert(index, page); 
        }

        public virtual void SetPage(int index, PageEntity page)
        {
            // No null check here, unlike InsertPage; a null page fails inside the preparation
            // step.
            PrepareEntityForInsert(page);
            Pages[index] = page;
        }

        /// <summary>
        /// Changes the document type.
        /// </summary>
        /// <param name="identity">New document type identity.</param>
        public virtual void ChangeDocumentType(DocumentTypeEntity identity)
        {
            // Any type other than the default id with a non-empty name counts as a confident
            // reclassification; the default type marks the document invalid for review.
            this.ReviewValid = (identity.Id != Resources.DefaultDocumentTypeId) && !string.IsNullOrEmpty(identity.Name);
            // Kept as the inverse of ReviewValid, so choosing the default type flags the document
            // as unconfident.
            this.ClassificationUnconfident = !ReviewValid;
            // Fields are copied into the existing type object instead of replacing it, so the
            // caller's entity is not shared with this document.
            this.DocumentType.Id = identity.Id;
            this.DocumentType.Name = identity.Name;
            this.DocumentType.Version = identity.Version;
            this.DocumentType.NameTemplate = identity.NameTemplate;
            // Cleared because the displayed name may depend on the type's name template.
            this.CachedName = null;
        }

        /// <summary>
        /// Sets the type of the original document before redirection.
        /// </summary>
        public virtual void SetOriginalTypeBeforeRedirection(DocumentTypeEntity identity)
        {
            this.OriginalTypeBeforeRedirection.Id = identity.Id;
            this.OriginalTypeBeforeRedirection.Name = identity.Name;
            this.OriginalTypeBeforeRedirection.Version = identity.Version;
            this.OriginalTypeBeforeRedirection.NameTemplate = identity.NameTemplate;
        }

        /// <summary>
        /// Sets the type of the original document.
        /// </summary>
        /// <param name="identity">The identity.</param>
        public virtual void SetOriginalDocumentType(IDocumentType identity)
        {
            // Cloned so later edits to the caller's type do not change the recorded original type;
            // a non-DocumentTypeEntity argument yields null and throws here.
            this.OriginalDocumentType = (identity as DocumentTypeEntity).Clone();
        }

        /// <summary>
        /// Removes the page association (set parent to <c>null</c> and mark page as a deleted).
        /// </summary>
        /// <param name="page">The page.</param>
        public virtual void RemovePageAssociation(PageEntity page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // The page stays in Pages; it is only detached and flagged so persistence treats it as
            // deleted.
            page.Parent = null;
            page.IsDeleted = true;
        }

        /// <summary>
        /// Creates a clone of current value.
        /// </summary>
        /// <returns>A clone object.</returns>
        public virtual DocumentEntity Clone()
        {
            // Pages, classification results, image file and Id are not copied; the clone is a new,
            // unsaved document with the same flags and type data.
            DocumentEntity ret = new DocumentEntity
            {
                ClassificationUnconfident = ClassificationUnconfident,
                ReviewValid = ReviewValid,
                CachedName = CachedName,
                FieldValueChanged = FieldValueChanged,
                ErrorDescription = ErrorDescription,
                OnlineLearningComments = OnlineLearningComments,
                OnlineLearningOptions = OnlineLearningOptions,
                Rejected = Rejected,
                RejectionReason = RejectionReason,
                ReviewForceValid = ReviewForceValid,
                SeparationProceeded = SeparationProceeded,
                Valid = Valid,
                Verified = Verified,
                ValidationPerformed = ValidationPerformed,
                Indivisible = Indivisible,
                ForceClassificationOnlineLearning = ForceClassificationOnlineLearning,
                ReviewForceValidReason = ReviewForceValidReason,
                RejectedByFailure = RejectedByFailure,
                DocumentTypeVariantName = DocumentTypeVariantName,
                IsReclassified = IsReclassified
            };

            // Type objects are cloned so the copy and the source never share a mutable type
            // instance.
            ret.DocumentType = this.DocumentType.Clone();
            ret._docTypeHolder = this._docTypeHolder.Clone();
            return ret;
        }

        public virtual void SetDefaultDocumentType()
        {
            // A new DocumentTypeEntity carries the default id and name, so this also sets
            // ReviewValid false and ClassificationUnconfident true.
            this.ChangeDocumentType(new DocumentTypeEntity());
        }

        /// <summary>
        /// Validates that entity has a loaded collections of loosely connected objects.
        /// </summary>
        public override void RequireConnectedCollections()
        {
            if (!HasConnectedCollections)
            {
                throw new RepositoryAccessException(Resources.ConnectedCollectionsRequired + Environment.NewLine +
                    Resources.DocumentConnectedCollectionsRequired);
            }
        }

        protected internal override RepositoryObjectFieldEntity GetIntermediateFieldEntity(FieldEntity field)
        {
            // Fields without an Id are not yet persisted, so a fresh document-specific link is
            // built instead of looking one up.
            return field.Id.HasValue
                ? base.GetIntermediateFieldEntity(field)
                : new DocumentFieldEntity() { Entity = field, Owner = this };
        }

        protected internal override RepositoryObjectExtensionEntity CreateIntermediateExtensionEntity(ExtensionEntity extension)
        {
            return new DocumentExtensionEntity() { Entity = extension, Owner = this };
        }

        protected internal override ITypeIdentity GetTypeIdentity()
        {
            return _documentType;
        }

        protected override void OnDeserialized()
        {
            base.OnDeserialized();

            // add guard entities (to preserve the proper order during binary serialization, when big number of guard entities may cause 
            // references of the same entity to point to different entity instances, broken into separate subgraph)
            for (int i = 0; i < Pages.Count; i++)
            {
                // Re-setting each page restores its parent reference and context after
                // deserialization, which the serialized graph does not carry back.
                SetPage(i, Pages[i]);
            }

            foreach (var result in ClassificationResults)
            {
                // Back-references from classification results are restored for the same reason.
                result.DocumentEntity = this;
            }
        }
        #endregion // Methods

        #region Private methods
        private void PrepareEntityForInsert(PageEntity page)
        {
            page.Parent = this;
            page.IsDeleted = false;

            // Only an already loaded image file gets the context, so preparing a page never
            // triggers a lazy load.
            if (page.ImageFile != null && NHibernateSessionScope.IsInitialized(page.ImageFile))
            {
                page.ImageFile.Context = Context;
            }
        }
        #endregion // Private methods
    }
}
