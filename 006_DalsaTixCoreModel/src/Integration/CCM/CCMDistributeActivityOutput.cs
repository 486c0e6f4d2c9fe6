namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Conversation Management Distribute Activity Output
    /// </summary>
    [DataContract]
    public class CCMDistributeActivityOutput
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDistributeActivityOutput"/> class.
        /// </summary>
        public CCMDistributeActivityOutput()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // default.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the signing package id.
        /// </summary>
        /// <value>
        /// The signing package id.
        /// </value>
        [DataMember]
        public string SignDocPackageId { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // The value is empty rather than null, so an output without a signing package reads as
            // an empty string unless a payload explicitly sends null.
            this.SignDocPackageId = string.Empty;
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
            // This runs before members are read, so a payload without SignDocPackageId leaves it
            // empty.
            this.Initialize();
        }

        #endregion
    }
}
