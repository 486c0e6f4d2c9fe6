namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Server System
    /// </summary>
    [DataContract]
    public class CCMServer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMServer"/> class.
        /// </summary>
        public CCMServer()
        {
            // The serializer does not call this constructor, so the deserializing callback below
            // applies the same defaults again.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        [DataMember]
        public IntegrationSiteIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the projects.
        /// </summary>
        /// <value>
        /// The projects.
        /// </value>
        [DataMember]
        public CCMProjectCollection Projects { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Both members start as null, not as empty objects, so callers must null-check
            // Identity and Projects before use.
            this.Identity = null;
            this.Projects = null;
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
            // This runs before member values are read, so Identity and Projects stay null when the
            // payload omits them.
            this.Initialize();
        }

        #endregion
    }
}
