#define CODE_ANALYSIS

namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Controls;

    /// <summary>
    /// Represents a Scan action. This form action scan the document and stored in pages.
    /// </summary>
    [DataContract]
    public class MFPScanAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MFPScanAction"/> class.
        /// </summary>
        public MFPScanAction()
            : base()
        {
            // The initializer fixes the action type to MFPScan. The mapped document and folder ids
            // stay null unless set.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets to document id.
        /// </summary>
        [DataMember]
        public MappedItem DocumentId { get; set; }

        /// <summary>
        /// Gets or sets to folder id.
        /// </summary>
        [DataMember]
        public MappedItem FolderId { get; set; }

        /// <summary>
        /// Gets or sets Scan Vrs Profile Identity.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Idenity", Justification = "Need to be like this")]
        [DataMember]
        public ScanVrsProfileIdentity ScanVrsProfileIdentity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to scan document before scan.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ScanPreview { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether scanning on server or not.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool CompleteOnServer { get; set; }

        /// <summary>
        /// Gets or sets the dynamic source of the scan VRS profile identity.
        /// </summary>
        [DataMember(IsRequired = false)]
        public PropertyValueSource DynamicScanVrsProfileIdentity { get; set; }

        /// <summary>
        /// Initialize the scan action dto. This function initializes the properties of scan action.
        /// </summary>
        private void Initialize()
        {
            // This replaces the base identity with a new one whose type is always MFPScan. Any
            // earlier identity values are discarded.
            this.Identity = new FormActionIdentity();
            // An identity carried in the payload overwrites this one after the hook. A payload
            // without an identity keeps the MFPScan type.
            this.Identity.ActionType = FormActionType.MFPScan;
        }

        /// <summary>
        /// On deseralization execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so the MFPScan identity default is only
            // applied to deserialized instances through this hook.
            this.Initialize();
        }
    }
}
