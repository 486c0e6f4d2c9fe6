namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Conversation Management Project Data
    /// </summary>
    [DataContract]
    public class CCMProjectData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMProjectData"/> class.
        /// </summary>
        public CCMProjectData()
        {
            // The serializer skips this constructor. The deserializing callback applies the same
            // defaults to payloads.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the Project identity.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        [DataMember]
        public CCMProjectIdentity Project { get; set; }

        /// <summary>
        /// Gets or sets the data backbone.
        /// </summary>
        /// <value>
        /// The data backbone.
        /// </value>
        [DataMember]
        public CCMDataBackbone DataBackbone { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Unlike CCMServer and CCMProject, both members start as empty objects, so a fresh
            // instance can be dereferenced without null checks.
            this.Project = new CCMProjectIdentity();
            this.DataBackbone = new CCMDataBackbone();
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
            // This runs before the payload is applied. Members the payload omits keep the empty
            // objects, and members it carries replace them, even with an explicit null.
            this.Initialize();
        }

        #endregion
    }
}
