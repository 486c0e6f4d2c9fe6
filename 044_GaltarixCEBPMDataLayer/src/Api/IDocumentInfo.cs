using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Header for set of pages. Encapsulates page collection metadata.
    /// </summary>
    public interface IDocumentInfo : IRepositoryObjectInfo, IExtendedDataInfo
    {
        /// <summary>
        /// Gets DocumentType
        /// </summary>
        IDocumentType DocumentType { get; }
        /// <summary>
        /// Gets SourceFile. Encapsulates actual file on disk.
        /// </summary>
        IBinaryData SourceFile { get; }

        /// <summary>
        /// Gets Indivisible. Default field value
        /// </summary>
        bool Indivisible { get; }
        /// <summary>
        /// Gets SeparationProceeded. Default field value
        /// </summary>
        bool SeparationProceeded { get; }

        /// <summary>
        /// Gets Rejected. Default field value
        /// </summary>
        bool Rejected { get; }
        /// <summary>
        /// Gets RejectionReason. Default field value
        /// </summary>
        string RejectionReason { get; }

        /// <summary>
        /// Gets OnlineLearningOptions. Default field value
        /// </summary>
        OnlineLearningOptions OnlineLearningOptions { get; }
        /// <summary>
        /// Gets OnlineLearning comments.
        /// </summary>
        string OnlineLearningComments { get; }

        /// <summary>
        /// Gets ClassificationUnconfident. Default field value
        /// </summary>
        bool ClassificationUnconfident { get; }
        /// <summary>
        /// Gets ClassificationResults. Default field value
        /// </summary>
        IReadOnlyCollection<ClassificationResult> ClassificationResults { get; }
        /// <summary>
        /// Gets ForceClassificationOnlineLearning. Default field value
        /// </summary>
        bool ForceClassificationOnlineLearning { get; }
        /// <summary>
        /// Gets OriginalDocumentType
        /// </summary>
        IDocumentType OriginalDocumentType { get; }
        /// <summary>
        /// Gets ReviewForceValidReason. Default field value
        /// </summary>
        string ReviewForceValidReason { get; }
        /// <summary>
        /// Gets OriginalTypeBeforeRedirection
        /// </summary>
        IDocumentType OriginalTypeBeforeRedirection { get; }

        /// <summary>
        /// Gets if document is the result of a reclassification
        /// </summary>
        bool IsReclassified { get; }

        /// <summary>
        /// Gets RejectedByFailure
        /// </summary>
        bool RejectedByFailure { get; }

        /// <summary>
        /// Gets the doct type variant name.
        /// </summary>
        string DocumentTypeVariantName { get; }

        /// <summary>
        /// Gets the document type variant identity
        /// </summary>
        /// <returns>Document type variant identity</returns>
        IDocumentTypeVariantIdentity DocumentTypeVariantIdentity { get; }

        /// <summary>
        /// Gets current document activity variant validity states
        /// </summary>
        IDictionary<string, bool> ActivityVariantValidityStates { get; }

        /// <summary>
        /// Gets current document activity variant verification states
        /// </summary>
        IDictionary<string, bool> ActivityVariantVerificationStates { get; }
    }
}
