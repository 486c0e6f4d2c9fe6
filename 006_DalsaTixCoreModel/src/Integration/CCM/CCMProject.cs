namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Project.
    /// </summary>
    [DataContract]
    public class CCMProject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMProject"/> class.
        /// </summary>
        public CCMProject()
        {
            // Only instances built in code pass through here. Deserialized instances get their
            // defaults from the callback below.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        [DataMember]
        public CCMProjectIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the packs.
        /// </summary>
        /// <value>
        /// The packs.
        /// </value>
        [DataMember]
        public CCMPackCollection Packs { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Identity and Packs stay null until a caller or a payload supplies them. Nothing here
            // creates empty instances.
            this.Identity = null;
            this.Packs = null;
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
            // This runs before the members are read, so a payload that omits Identity or Packs
            // leaves them null.
            this.Initialize();
        }

        #endregion
    }
}
