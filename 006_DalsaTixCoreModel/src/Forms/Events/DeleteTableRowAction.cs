namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Delete table row form action dto. This class defines the properties of the delete table row form actions.
    /// </summary>
    [DataContract]
    public class DeleteTableRowAction : TableFormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteTableRowAction"/> class.
        /// </summary>
        public DeleteTableRowAction()
            : base()
        {
            // The initializer is empty. SelectedTable stays null unless set. The base
            // TableFormAction constructor runs first.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the selected table.
        /// </summary>
        [DataMember]
        public ControlIdentity SelectedTable { get; set; }

        /// <summary>
        /// Initialize the class.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// On deseralization execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so any initialization for deserialized
            // instances belongs in this hook.
            this.Initialize();
        }
    }
}
