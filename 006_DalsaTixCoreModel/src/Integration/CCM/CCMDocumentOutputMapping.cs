namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Conversation Management Document Output Mapping
    /// </summary>
    [DataContract]
    public class CCMDocumentOutputMapping
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDocumentOutputMapping"/> class.
        /// </summary>
        public CCMDocumentOutputMapping()
        {
            // DocumentId is typed object, so the serializer writes its runtime type. Any
            // non-primitive value must be known to the serializer, or serialization fails.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        /// <value>
        /// The document id.
        /// </value>
        [DataMember]
        public object DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        [DataMember]
        public string Destination { get; set; }

        /// <summary>
        /// Gets or sets the type of the destination.
        /// </summary>
        /// <value>
        /// The type of the destination.
        /// </value>
        [DataMember]
        public ParameterSource DestinationType { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
        }

        #region Serializer Callback Methods

        /// <summary>
        /// Called after deserializing the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Initialize sets nothing. DocumentId and Destination stay null and DestinationType
            // stays at the enum's zero value when the payload omits them.
            this.Initialize();
        }

        #endregion
    }
}
