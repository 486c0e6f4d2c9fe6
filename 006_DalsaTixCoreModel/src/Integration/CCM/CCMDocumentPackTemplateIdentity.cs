namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using System.Globalization;

    /// <summary>
    /// Conversation Management Document template package.
    /// </summary>
    [DataContract]
    public class CCMDocumentPackTemplateIdentity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDocumentPackTemplateIdentity"/> class.
        /// </summary>
        public CCMDocumentPackTemplateIdentity()
        {
            // The serializer skips this constructor, so the deserializing callback repeats the
            // default.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the template name.
        /// </summary>
        /// <value>The template name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the text stable. For example, a pack named "Welcome"
            // gives "Name:Welcome", and the default gives "Name:".
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}", this.Name);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.Name = string.Empty;
        }

        #region Serializer Callback Methods

        /// <summary>
        /// Called after deserializing the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Only this deserializing callback applies the default here, so an omitted Name stays
            // empty, not null.
            this.Initialize();
        }

        #endregion
    }
}
