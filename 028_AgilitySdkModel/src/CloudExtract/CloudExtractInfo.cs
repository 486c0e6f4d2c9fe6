/*
 * Serializable SDK data contract holding a client secret and an extract server URL, converted
 * field by field to and from the core-model type of the same name. ConvertToCoreModel builds a new
 * core object, while ConvertFromCoreModel overwrites this instance's two properties.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using CoreCloudExtractInfo = DalsaTix.Core.Model.CloudExtract.CloudExtractInfo;

namespace Agility.Sdk.Model.CloudExtract
{
    [DataContract(Name = "CloudExtractInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CloudExtractInfo : IExtensibleDataObject, ICoreModelConvertible<CoreCloudExtractInfo>
    {
        /// <summary>
        /// Order makes ClientSecret serialize before ExtractServerUrl; either may be absent,
        /// leaving it null.
        /// </summary>
        [DataMember(IsRequired = false, Order = 0)]
        public string ClientSecret { get; set; }
        
        [DataMember(IsRequired = false, Order = 1)]
        public string ExtractServerUrl { get; set; }
        
        /// <summary>
        /// Keeps incoming members this contract does not declare, so they survive a
        /// deserialize-serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        
        /// <summary>
        /// ExtensionData is not carried into the core object; only the two declared properties are
        /// copied.
        /// </summary>
        public CoreCloudExtractInfo ConvertToCoreModel()
        {
            return new CoreCloudExtractInfo
            {
                ClientSecret = this.ClientSecret,
                ExtractServerUrl = this.ExtractServerUrl
            };
        }
        
        public void ConvertFromCoreModel(CoreCloudExtractInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            ClientSecret = coreModelObject.ClientSecret;
            ExtractServerUrl = coreModelObject.ExtractServerUrl;
        }
    }
}
