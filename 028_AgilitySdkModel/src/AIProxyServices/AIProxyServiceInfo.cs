namespace Agility.Sdk.Model.AIProxyServices
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.AIProxyServices.AIProxyServiceInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AIProxyServiceInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProxyServiceInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.AIProxyServices.AIProxyServiceInfo>
    {
        /// <summary>
        /// Gets or sets the aPIkey.
        /// </summary>
        [DataMember(Name = "APIKey", Order = 1, IsRequired = false)]
        public string APIKey { get; set; }

        /// <summary>
        /// Gets or sets the remaining tokens for development.
        /// </summary>
        [DataMember(Name = "RemainingTokensForDevelopment", Order = 2, IsRequired = false)]
        public long RemainingTokensForDevelopment { get; set; }

        /// <summary>
        /// Gets or sets the remaining tokens for extraction.
        /// </summary>
        [DataMember(Name = "RemainingTokensForExtraction", Order = 3, IsRequired = false)]
        public long RemainingTokensForExtraction { get; set; }

        /// <summary>
        /// Gets or sets the tenant code.
        /// </summary>
        [DataMember(Name = "TenantCode", Order = 4, IsRequired = false)]
        public string TenantCode { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.AIProxyServices.AIProxyServiceInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.AIProxyServices.AIProxyServiceInfo();
            coreModelObject.APIKey = this.APIKey;
            coreModelObject.RemainingTokensForDevelopment = this.RemainingTokensForDevelopment;
            coreModelObject.RemainingTokensForExtraction = this.RemainingTokensForExtraction;
            coreModelObject.TenantCode = this.TenantCode;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.AIProxyServices.AIProxyServiceInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.APIKey = coreModelObject.APIKey;
            this.RemainingTokensForDevelopment = coreModelObject.RemainingTokensForDevelopment;
            this.RemainingTokensForExtraction = coreModelObject.RemainingTokensForExtraction;
            this.TenantCode = coreModelObject.TenantCode;
        }
    }
}
