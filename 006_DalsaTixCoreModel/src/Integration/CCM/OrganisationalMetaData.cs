namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// OrgSpecified Meta Data
    /// </summary>
    [DataContract]
    [KnownType(typeof(Forms.Controls.MappedItem))]
    [XmlInclude(typeof(Forms.Controls.MappedItem))]
    public class OrganisationalMetaData
    {
        /// <summary>
        /// Initializes a new instance of the OrganisationalMetaData class
        /// </summary>
        public OrganisationalMetaData()
        {
            // Initialize sets nothing, so Id, Name and MetaDataValue start null. MetaDataValue is
            // typed object, and the KnownType and XmlInclude attributes let both serializers
            // accept a MappedItem there. Other non-primitive types need the same declarations.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a reference to the org item class in the JSON package.
        /// </summary>
        /// <value>
        /// The meta data value.
        /// </value>
        [DataMember]
        public object MetaDataValue { get; set; }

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
            // Because Initialize is empty, any member a payload omits stays null after
            // deserialization.
            this.Initialize();
        }

        #endregion
    }
}
