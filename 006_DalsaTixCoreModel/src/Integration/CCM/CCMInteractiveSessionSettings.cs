namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Conversation Management Interactive session settings
    /// </summary>
    [DataContract]
    public class CCMInteractiveSessionSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMInteractiveSessionSettings"/> class.
        /// </summary>
        public CCMInteractiveSessionSettings()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // defaults.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets a value indicating whether store the Package.
        /// </summary>
        /// <value>
        ///   <c>true</c> if store; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool StorePack { get; set; }

        /// <summary>
        /// Gets or sets the Package ID.
        /// </summary>
        /// <value>
        /// The Package ID.
        /// </value>
        [DataMember]
        public string PackId { get; set; }

        /// <summary>
        /// Gets or sets the interactive session mode of operation.
        /// </summary>
        /// <value>
        /// The mode of operation.
        /// </value>
        [DataMember]
        public CCMModeOfOperation ModeOfOperation { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // StorePack is true by default, so a payload that omits it still stores the pack. Only
            // an explicit false turns storing off.
            this.StorePack = true;
            this.PackId = string.Empty;
            // Compose applies whenever a payload omits the mode.
            this.ModeOfOperation = CCMModeOfOperation.Compose;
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
            // This runs before members are read. Because the serializer never calls the
            // constructor, this call is what makes the true StorePack default hold for
            // deserialized payloads.
            this.Initialize();
        }

        #endregion
    }
}
