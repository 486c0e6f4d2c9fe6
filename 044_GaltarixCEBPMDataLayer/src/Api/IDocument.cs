using System;
using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Header for set of pages. Encapsulates page collection metadata.
    /// </summary>
    public interface IDocument : IDocumentInfo, IRepositoryObjectInfo, IExtendedDataInfo, IExtendedData
    {
        /// <summary>
        /// Gets ParentFolder
        /// </summary>
        IFolder ParentFolder { get; }
        /// <summary>
        /// True, when parent folder is loaded
        /// </summary>
        bool IsParentLoaded { get; }
        /// <summary>
        /// Gets RootFolder
        /// </summary>
        IRootFolder RootFolder { get; }
        /// <summary>
        /// True, when parent folder is in read-only mode (repository object cannot be modified)
        /// </summary>
        bool IsReadOnly { get; }
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        new string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets SourceFile. Encapsulates actual file on disk.
        /// </summary>
        IBinaryData SourceFile { get; set; }
        /// <summary>
        /// Loads page data for partially loaded document
        /// </summary>
        void LoadPartialDocument();
        /// <summary>
        /// Gets Pages
        /// </summary>
        IPageCollection Pages { get; }
        /// <summary>
        /// Gets Fields. Encapsulates a collection of fields.
        /// </summary>
        IFieldCollection Fields { get; }
        /// <summary>
        /// Gets or sets Indivisible. Default field value
        /// </summary>
        bool Indivisible { get; set; }
        /// <summary>
        /// Gets or sets SeparationProceeded. Default field value
        /// </summary>
        bool SeparationProceeded { get; set; }
        /// <summary>
        /// Gets or sets ClassificationUnconfident. Default field value
        /// </summary>
        bool ClassificationUnconfident { get; set; }
        /// <summary>
        /// Gets or sets Rejected. Default field value
        /// </summary>
        bool Rejected { get; set; }
        /// <summary>
        /// Gets or sets RejectionReason. Default field value
        /// </summary>
        string RejectionReason { get; set; }
        /// <summary>
        /// Appends page to document
        /// </summary>
        /// <returns></returns>
        IPage AddPage();

        /// <summary>
        /// Inserts page at specified position in this document
        /// </summary>
        /// <param name="insertIndex"></param>
        /// <returns></returns>
        IPage AddPage(int insertIndex);

        /// <summary>
        /// Appends page to document
        /// </summary>
        /// <returns></returns>
        IPage AddPage(IBinaryData data);

        /// <summary>
        /// Inserts page at specified position in this document
        /// </summary>
        /// <param name="insertIndex"></param>
        /// <returns></returns>
        IPage AddPage(int insertIndex, IBinaryData data);

        /// <summary>
        /// Gets ErrorDescription. Default field value
        /// </summary>
        string ErrorDescription { get; set; }
        /// <summary>
        /// Gets or sets Valid. Default field value
        /// </summary>
        bool Valid { get; set; }
        /// <summary>
        /// Gets or sets ValidateAllPerformed. Default field value
        /// </summary>
        bool ValidateAllPerformed { get; set; }
        /// <summary>
        /// Gets or sets Verified. Default field value
        /// </summary>
        bool Verified { get; set; }
        /// <summary>
        /// Gets or sets ReviewForceValid. Default field value
        /// True iff ClassificationUnconfident and this document was visited in Review activity
        /// </summary>
        bool ReviewForceValid { get; set; }
        /// <summary>
        /// Gets or sets OnlineLearningOptions. Default field value
        /// </summary>
        OnlineLearningOptions OnlineLearningOptions { get; set; }
        /// <summary>
        /// Gets or sets OnlineLearning comments. Contains information about any specific
        /// change done to the document or being it's page that may be considered during
        /// online learning execution.
        /// </summary>
        string OnlineLearningComments { get; set; }

        /// <summary>
        /// Gets or sets ReviewValid. Default field value
        /// </summary>
        bool ReviewValid { get; set; }
        /// <summary>
        /// Gets or sets ForceClassificationOnlineLearning. Default field value
        /// </summary>
        bool ForceClassificationOnlineLearning { get; set; }
        /// <summary>
        /// Gets or sets ReviewForceValidReason. Default field value
        /// </summary>
        string ReviewForceValidReason { get; set; }

        /// <summary>
        /// Gets OriginalTypeBeforeRedirection
        /// </summary>
        IDocumentType OriginalTypeBeforeRedirection { get; }

        /// <summary>
        /// True when document is partially loaded
        /// </summary>
        bool IsPartial { get; }

        /// <summary>
        /// Mark the document as a result of reclassification procedure
        /// </summary>
        bool IsReclassified { get; set; }

        /// <summary>
        /// True iff document was produced because the original document was rejected by failure
        /// </summary>
        bool RejectedByFailure { get; set; }

        /// <summary>
        /// Gets or sets the document type variant 
        /// </summary>
        string DocumentTypeVariantName { get; set; }

        /// <summary>
        /// Saves any outstanding changes to the document.
        /// </summary>
        void Commit();

        /// <summary>
        /// Saves any outstanding changes to the document with given commit behavior.
        /// </summary>
        /// <param name="commitBehavior">Commit behavior <see cref="CommitBehavior"/></param>
        void Commit(CommitBehavior commitBehavior);

        /// <summary>
        /// Sets DocumentType from xml definition.
        /// </summary>
        /// <param name="xmlDefinition">Xml definition applied to document.</param>
        void SetDocumentTypeFromXml(string xmlDefinition);

        /// <summary>
        /// Drops DocumentType, sets it to null.
        /// </summary>
        void DropDocumentType();

        /// <summary>
        /// Drops DocumentTypeVariant, sets it to null.
        /// </summary>
        void DropDocumentTypeVariant();

        /// <summary>
        /// Merges content of given document to its parent folder.
        /// Source document will be removed from parent folder.
        /// Passed document can be partial.
        /// </summary>
        /// <param name="document">Document to merge</param>
        void Merge(IDocument document);

        /// <summary>
        /// Split the document to other one(s).
        /// The targeted document is supposed to have no page assigned.
        /// </summary>
        /// <param name="index">The page index at which to split.</param>
        /// <returns></returns>
        IDocument Split(int index);

        /// <summary>
        /// Sets given classification results as (Repository object info)ClassificationResults property of this document.
        /// </summary>
        /// <param name="collection">Collection of ClassificationResult to set as ClassificationResults property</param>
        void SetClassificationResults(IEnumerable<ClassificationResult> collection);

        /// <summary>
        /// Sets OriginalTypeBeforeRedirection from xml definition.
        /// </summary>
        /// <param name="xmlDefinition">Xml definition applied to OriginalTypeBeforeRedirection.</param>
        void SetOriginalTypeBeforeRedirection(string xmlDefinition);

        /// <summary>
        /// Sets the naming template which will be used while generating a new name for the document
        /// </summary>
        /// <param name="nameTemplate">The name template for the document</param>
        void SetNamingTemplate(string nameTemplate);

        /// <summary>
        /// Sets the document type variant identity Id and Version 
        /// </summary>
        /// <param name="id">Id of the reference document type variant</param>
        /// <param name="version">Version of the reference document type variant</param>
        void SetDocumentTypeVariantIdentity(string id, double version);
    }
}
