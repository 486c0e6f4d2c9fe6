namespace DalsaTix.Core.Model.Capture.Import
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// This class represents association of processes to conversion profile.
    /// </summary>
    [DataContract]
    public class DocumentConversionProfileAssociations
    {
        /// <summary>
        /// Initializes a new instance of the DocumentConversionProfileAssociations class.
        /// </summary>
        public DocumentConversionProfileAssociations()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets collection of processes associated to conversion profile.
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// Initializes this instance to the default state.
        /// </summary>
        private void Initialize()
        {
            // A new instance starts with an empty collection, so "no associated processes" is an
            // empty collection, not null.
            this.AssociatedProcesses = new ProcessIdentityCollection();
        }

        /// <summary>
        /// Called before deserialization, sets this instance to default state.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips the constructor, so this keeps AssociatedProcesses
            // non-null when the incoming data omits it. A collection present in the data replaces
            // the empty one.
            this.Initialize();
        }
    }
}
