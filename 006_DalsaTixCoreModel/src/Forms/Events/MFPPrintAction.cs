#define CODE_ANALYSIS

namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Controls;

    /// <summary>
    /// Represents a MFP print action. This form action uploads a rtf/pdf file on multifunction printer to print.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Requied")]
    [DataContract]
    public class MFPPrintAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MFPPrintAction"/> class.
        /// </summary>
        public MFPPrintAction()
            : base()
        {
            // The action type is fixed by the initializer. Callers should not set it separately.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets to document name.
        /// </summary>
        [DataMember]
        public MappedItem DocumentName { get; set; }

        /// <summary>
        /// Gets or sets to document url.
        /// </summary>
        [DataMember]
        public MappedItem DocumentUrl { get; set; }

        /// <summary>
        /// Initialize the print action dto. This function initializes the properties of print action.
        /// </summary>
        private void Initialize()
        {
            // A new identity is created here, replacing any identity the base constructor set. Its
            // action type is always MFPPrint.
            this.Identity = new FormActionIdentity();
            this.Identity.ActionType = FormActionType.MFPPrint;
        }

        /// <summary>
        /// On deseralization execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so an identity in the payload replaces this one.
            // If the payload has none, the type still stays MFPPrint.
            this.Initialize();
        }
    }
}
