namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System.Runtime.Serialization;

    using Forms;
    using Capture;
    using Processes;

    /// <summary>
    /// This provides CaptureSolutionArtefacts data contract.
    /// </summary>
    [DataContract]
    public class CaptureSolutionArtefacts
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionArtefacts"/> class.
        /// </summary>
        public CaptureSolutionArtefacts()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets ClassificationGroupIdentity.
        /// </summary>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroupIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ProcessIdentity.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FormIdentities.
        /// </summary>
        [DataMember]
        public FormIdentityCollection FormIdentities
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ExtractionGroupIdentity.
        /// </summary>
        [DataMember]
        public DocumentGroupIdentity ExtractionGroupIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initialize()
        {
            // All four identities start as empty instances, never null. This holds after
            // construction and after data contract deserialization, so consumers can read their
            // members directly.
            ClassificationGroupIdentity = new ClassificationGroupIdentity();
            ProcessIdentity = new ProcessIdentity();
            FormIdentities = new FormIdentityCollection();
            ExtractionGroupIdentity = new DocumentGroupIdentity();
        }

        /// <summary>
        /// OnDeserializing method.
        /// </summary>
        /// <param name="context">StreamingContext context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because DataContractSerializer creates the object without calling the
            // constructor. Absent members would otherwise stay null.
            this.Initialize();
        }
    }
}
