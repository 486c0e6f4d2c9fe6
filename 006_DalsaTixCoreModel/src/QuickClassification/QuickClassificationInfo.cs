/*
 * Bundles the inputs for quick classification: a base document type, all document types and peer
 * document types, the target document group, the classification group, a training-documents folder
 * id, and two flags. Initialize runs from the constructor and before deserialization. As a result,
 * every reference member is non-null and both flags start false even when the payload leaves them
 * out.
 */
namespace DalsaTix.Core.Model.QuickClassification
{
    #region namespaces
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DocumentType = DalsaTix.Core.Model.CaptureSolutions.DocumentType;
    using DocumentTypeCollection = DalsaTix.Core.Model.CaptureSolutions.DocumentTypeCollection;
    #endregion

    /// <summary>
    /// Data contract added for QuickClassificationInfo.
    /// </summary>
    [DataContract]
    public class QuickClassificationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuickClassificationInfo"/> class.
        /// </summary>
        public QuickClassificationInfo()
        {
            Initialize();
        }

        #region Properties

        /// <summary>
        /// DocumentType resolves through the using alias to the CaptureSolutions type. An alias
        /// takes precedence over a same-named type from the imported Capture namespace, so the
        /// reference stays unambiguous.
        /// </summary>
        [DataMember]
        public DocumentType BaseDocumentType { get; set; }

        [DataMember]
        public DocumentTypeCollection AllDocumentTypes { get; set; }

        [DataMember]
        public DocumentTypeCollection PeerDocumentTypes { get; set; }

        [DataMember]
        public DocumentGroupIdentity TargetDocumentGroup { get; set; }

        [DataMember]
        public ClassificationGroupIdentity ClassificationGroupIdentity { get; set; }

        [DataMember]
        public string TrainingDocumentsFolderId { get; set; }

        [DataMember]
        public bool IsAssociatedWithQuickCapture { get; set; }

        [DataMember]
        public bool HasBenchmarkSet { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Initialize the Quick Classification.
        /// </summary>
        private void Initialize()
        {
            this.BaseDocumentType = new DocumentType();
            this.TargetDocumentGroup = new DocumentGroupIdentity();
            this.AllDocumentTypes = new DocumentTypeCollection();
            this.PeerDocumentTypes = new DocumentTypeCollection();
            this.ClassificationGroupIdentity = new ClassificationGroupIdentity();
            // The folder id starts as an empty string rather than null, so callers can compare or
            // concatenate it without a null check.
            this.TrainingDocumentsFolderId = String.Empty;
            this.IsAssociatedWithQuickCapture = false;
            this.HasBenchmarkSet = false;
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
