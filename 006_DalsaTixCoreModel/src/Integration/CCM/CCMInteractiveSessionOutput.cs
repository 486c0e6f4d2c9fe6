namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Conversation Management Interactive Session Output
    /// </summary>
    [DataContract]
    public class CCMInteractiveSessionOutput
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMInteractiveSessionOutput"/> class.
        /// </summary>
        public CCMInteractiveSessionOutput()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // default.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the resulting data backbone xml.
        /// </summary>
        /// <value>The resulting data backbone xml.</value>
        [DataMember]
        public string DataBackboneXml { get; set; }

        /// <summary>
        /// Gets or sets the package id.
        /// </summary>
        /// <value>The package id.</value>
        [DataMember]
        public string PackageId { get; set; }

        /// <summary>
        /// Gets or sets the document data resulting from the Interactive Session.
        /// </summary>
        /// <value>
        /// The document data.
        /// </value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required for document to be returned")]
        [DataMember]
        public byte[] DocumentData { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Only DataBackboneXml is reset. PackageId and DocumentData start null, so check
            // DocumentData for null before reading its length or bytes.
            this.DataBackboneXml = string.Empty;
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
            // This runs before members are read. An omitted DataBackboneXml stays empty, while an
            // omitted PackageId or DocumentData stays null.
            this.Initialize();
        }

        #endregion
    }
}
