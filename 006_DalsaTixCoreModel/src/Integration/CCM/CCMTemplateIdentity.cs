namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using System;
    using System.Globalization;

    /// <summary>
    /// Conversation Management Template
    /// </summary>
    [DataContract]
    public class CCMTemplateIdentity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMTemplateIdentity"/> class.
        /// </summary>
        public CCMTemplateIdentity()
        {
            // The serializer skips this constructor, so the deserializing callback applies the
            // same defaults.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the template type.
        /// </summary>
        /// <value>The template type.</value>
        [DataMember]
        public CCMTemplateType TemplateType { get; set; }

        /// <summary>
        /// Gets or sets the document template.
        /// </summary>
        /// <value>
        /// The document template.
        /// </value>
        [DataMember]
        public CCMDocumentTemplateIdentity DocumentTemplate { get; set; }

        /// <summary>
        /// Gets or sets the document pack template.
        /// </summary>
        /// <value>
        /// The document pack template.
        /// </value>
        [DataMember]
        public CCMDocumentPackTemplateIdentity DocumentPackTemplate { get; set; }

        /// <summary>
        /// Gets or sets the letterbook.
        /// </summary>
        /// <value>
        /// The letterbook.
        /// </value>
        [DataMember]
        public CCMLetterbookIdentity Letterbook { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Convert.ToString calls each nested identity's ToString and returns an empty string
            // for null, so a null Letterbook prints "Letterbook:" without throwing. Nested text is
            // embedded as is. For example, a letterbook named "Claims" ends the string with
            // "Letterbook:Name:Claims".
            return string.Format(CultureInfo.InvariantCulture, "TemplateType:{0}, DocumentTemplate:{1}, DocumentPackTemplate:{2}, Letterbook:{3}", Convert.ToString(this.TemplateType, CultureInfo.InvariantCulture), Convert.ToString(this.DocumentTemplate, CultureInfo.InvariantCulture), Convert.ToString(this.DocumentPackTemplate, CultureInfo.InvariantCulture), Convert.ToString(this.Letterbook, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // DocumentTemplate is the type whenever a payload omits it.
            this.TemplateType = CCMTemplateType.DocumentTemplate;
            // All three identities are created whatever TemplateType holds, so none is null unless
            // it is set to null. A non-null member therefore does not show which one TemplateType
            // selects.
            this.DocumentTemplate = new CCMDocumentTemplateIdentity();
            this.DocumentPackTemplate = new CCMDocumentPackTemplateIdentity();
            this.Letterbook = new CCMLetterbookIdentity();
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
            // This runs before members are read, so omitted identities remain empty instances
            // rather than null.
            this.Initialize();
        }

        #endregion
    }
}
