using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationAssociationIdentity
    {
        #region public constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public IntegrationAssociationIdentity() 
        {
            // New instances start with empty strings rather than null. DataContractSerializer does
            // not run this constructor when deserializing, so received instances can still hold
            // null.
            this.Name = string.Empty;
            this.Id = string.Empty;
        }
        #endregion

        /// <summary>
        /// Name of the Integration Resource 
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Specially formed Id of  the Integration Resource 
        /// </summary>
        [DataMember]
        public string Id { get; set; }

    }
    #region CollectionDataContract
    /// <summary>
    /// The Integration SiteIdentity List endpoint.
    /// </summary>
    [CollectionDataContract]
    public class IntegrationSiteIdentityCollection : System.Collections.Generic.List<IntegrationSiteIdentity>
    {
        #region public constructors
        /// <summary>
        /// This serializes as a plain list of IntegrationSiteIdentity items.
        /// </summary>
        public IntegrationSiteIdentityCollection()
            : base()
        {

        }
        #endregion
    }
    #endregion

}
