namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Conversation Management Document Package configuration
    /// </summary>
    [DataContract]
    public class CCMDocumentPackageConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMDocumentPackageConfiguration"/> class.
        /// </summary>
        public CCMDocumentPackageConfiguration()
        {
            // Construction sets nothing, so DocumentTemplate, TargetProcess and FolderId all start
            // null. Callers must assign them before reading them.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the document template.
        /// </summary>
        /// <value>The document template.</value>
        [DataMember]
        public CCMDocumentTemplateIdentity DocumentTemplate { get; set; }

        /// <summary>
        /// Gets or sets the target process.
        /// </summary>
        /// <value>
        /// The target process.
        /// </value>
        [DataMember]
        public ProcessIdentity TargetProcess { get; set; }

        /// <summary>
        /// Gets or sets the folder id where in created Package will be stored.
        /// </summary>
        /// <value>
        /// The folder id.
        /// </value>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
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
            // Because Initialize is empty, any member a payload omits is null after
            // deserialization. There is no empty identity to fall back on, unlike
            // CCMPackageActivityConfiguration.
            this.Initialize();
        }

        #endregion
    }
}
