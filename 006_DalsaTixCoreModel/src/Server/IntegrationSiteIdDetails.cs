namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Details of Web Access and/or iAccess site.
    /// </summary>
    [DataContract]
    public class IntegrationSiteIdDetails
    {
        /// <summary>
        /// Id of the site
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// Guid of the site
        /// </summary>
        [DataMember]
        public string SiteGuid { get; set; }        
    }
}
