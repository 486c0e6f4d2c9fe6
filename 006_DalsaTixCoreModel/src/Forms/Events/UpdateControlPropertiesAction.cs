namespace DalsaTix.Core.Model.Forms.Events
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class containing data for UpdateControlProperties actions.
    /// </summary>
    [DataContract]
    public class UpdateControlPropertiesAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateControlPropertiesAction"/> class.
        /// </summary>
        public UpdateControlPropertiesAction()
            : base()
        {
            // The initializer is empty. It runs both on construction and before deserialization,
            // so any default placed there covers both paths.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets dynamic Query type.
        /// Used internally and should not be set by consumers.
        /// </summary>
        [DataMember(IsRequired = false)]
        public QueryType DynamicFilterFieldQueryType { get; set; }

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
            // DataContractSerializer skips constructors, so this hook is what runs the initializer
            // for deserialized instances.
            this.Initialize();
        }
    }
}
