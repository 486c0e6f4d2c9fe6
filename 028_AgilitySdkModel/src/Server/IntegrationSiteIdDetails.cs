/*
 * Pairs a numeric site ID with a site GUID kept as text, and converts the pair to and from the
 * core IntegrationSiteIdDetails by direct assignment; IntegrationSiteIdDetailsCollection carries
 * lists of them.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// The IntegrationSiteId object.
    /// </summary>
    [DataContract(Name = "IntegrationSiteIdDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteIdDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.IntegrationSiteIdDetails>
    {
        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets or sets site ID.
        /// </summary>
        [DataMember(Name = "SiteId", Order = 1, IsRequired = false)]
        public int SiteId { get; set; }

        /// <summary>
        /// Gets or sets site GUID.
        /// </summary>
        [DataMember(Name = "SiteGuid", Order = 2, IsRequired = false)]
        public string SiteGuid { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.IntegrationSiteIdDetails ConvertToCoreModel()
        {
            // SiteGuid stays a string and is never parsed, so any text, including null, passes
            // through; SiteId is 0 when the payload lacks it.
            return new DalsaTix.Core.Model.Server.IntegrationSiteIdDetails
            {
                SiteGuid = this.SiteGuid,
                SiteId = this.SiteId
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.IntegrationSiteIdDetails coreModelObject)
        {
            // ArgumentValidator sees the argument before any field is copied.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.SiteGuid = coreModelObject.SiteGuid;
            this.SiteId = coreModelObject.SiteId;
        }
    }

    /// <summary>
    /// BaseCollection is given both element types, the contract class and the core class, under a
    /// separate collection wire name.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationSiteIdDetailsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSiteIdDetailsCollection : BaseCollection<IntegrationSiteIdDetails, DalsaTix.Core.Model.Server.IntegrationSiteIdDetails>
    {
    }
}
