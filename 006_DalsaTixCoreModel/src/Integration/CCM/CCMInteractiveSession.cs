namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Conversation Management Interactive Session
    /// </summary>
    [DataContract]
    public class CCMInteractiveSession
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMInteractiveSession"/> class.
        /// </summary>
        public CCMInteractiveSession()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // defaults.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the interactive session URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "needed")]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>
        /// The session id.
        /// </value>
        [DataMember]
        public string SessionId { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Url is empty, not null, on a fresh instance. Check for empty before building a Uri
            // from it, because an empty string is not an absolute URI.
            this.Url = string.Empty;
            // SessionId is likewise empty until it is assigned or supplied by a payload.
            this.SessionId = string.Empty;
        }

        #region Serializer Callback Methods

        /// <summary>
        /// Called before serializing the specified conext.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// Called after deserializing the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so an omitted Url or SessionId stays empty rather
            // than null.
            this.Initialize();
        }

        #endregion
    }
}
