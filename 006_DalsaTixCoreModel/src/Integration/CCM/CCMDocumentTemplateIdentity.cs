namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using System.Globalization;
    using System;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Conversation Management Document Template.
    /// </summary>
    [DataContract]
    public class CCMDocumentTemplateIdentity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDocumentTemplateIdentity"/> class.
        /// </summary>
        public CCMDocumentTemplateIdentity()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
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
        /// Gets or sets the document template status.
        /// </summary>
        /// <value>
        /// The document template status.
        /// </value>
        [DataMember]
        public CCMDocumentTemplateStatus DocumentTemplateStatus { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Convert.ToString renders the status by its member name, or as a number if the value
            // is undefined. For example, Name "Offer" gives "Name:Offer, DocumentTemplateStatus:"
            // followed by that text.
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}, DocumentTemplateStatus:{1}", this.Name, Convert.ToString(this.DocumentTemplateStatus, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // DocumentTemplateStatus is not reset here, so a fresh instance, or a payload that
            // omits it, carries the enum's zero value.
            this.Name = string.Empty;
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
            // This runs before members are read, so an omitted Name stays empty rather than null.
            this.Initialize();
        }

        #endregion
    }
}
