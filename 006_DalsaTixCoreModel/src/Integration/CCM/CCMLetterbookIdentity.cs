namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using System.Globalization;

    /// <summary>
    /// Conversation Management letterbook
    /// </summary>
    [DataContract]
    public class CCMLetterbookIdentity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMLetterbookIdentity"/> class.
        /// </summary>
        public CCMLetterbookIdentity()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // default.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the letterbook name.
        /// </summary>
        /// <value>The letterbook name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the text stable. For example, a letterbook named
            // "Claims" gives "Name:Claims", and the default gives "Name:".
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}", Name);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Name is empty rather than null, so it is never null unless a caller or a payload
            // sets it to null.
            Name = string.Empty;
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
            // This runs before members are read, so a payload without Name leaves it empty.
            Initialize();
        }

        #endregion
    }
}
