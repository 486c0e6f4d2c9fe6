namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Links a workflow variable to a project on a capture server by two identities.
    /// </summary>
    [DataContract]
    public class CCMDataBackboneVariable
    {
        /// <summary>
        /// This is the constructor for the CCMDataBackboneVariable object
        /// </summary>
        public CCMDataBackboneVariable()
        {
            Initialize();
        }

        /// <summary>
        /// The identity of CCM server
        /// </summary>
        [DataMember]
        public IntegrationSiteIdentity ServerIdentity { get; set; }

        /// <summary>
        /// The identity of the project on CCM server
        /// </summary>
        [DataMember]
        public CCMProjectIdentity ProjectIdentity { get; set; }

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>

        private void Initialize()
        {
            // Both identities start as empty objects, so callers can read their members without a
            // null check.
            ServerIdentity = new IntegrationSiteIdentity();
            ProjectIdentity = new CCMProjectIdentity();
        }

        /// <summary>
        /// This method initializes data member just before deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, so the defaults are set here first; members
            // present in the data then overwrite them.
            Initialize();
        }

        #endregion
    }
}
