using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Resources
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// class which holds the information about the Dynamic Resource.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DynamicResourceInfo")]
    public class DynamicResourceInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.DynamicResourceInfo>
    {
        /// <summary>
        /// this property holds dynamic resource entity.
        /// </summary>
        [DataMember(Name = "DynamicResourceAsXml", Order = 1, IsRequired = false)]
        public string DynamicResourceAsXml
        {
            get;
            set;
        }

        /// <summary>
        /// this property holds available resources count.
        /// </summary>
        [DataMember(Name = "NoOfResourcesLeft", Order = 2, IsRequired = false)]
        public int NoOfResourcesLeft
        {
            get;
            set;
        }

        /// <summary>
        /// extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Core Object Mapping - To Convert SDK's DynamicResourceInfo into Core's DynamicResourceInfo
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Resources.DynamicResourceInfo</returns>
        public DalsaTix.Core.Model.Resources.DynamicResourceInfo ConvertToCoreModel()
        {
            // Both values are copied as they stand, with the XML string left unparsed and
            // unchecked.
            DalsaTix.Core.Model.Resources.DynamicResourceInfo dynamicResourceInfo = new DalsaTix.Core.Model.Resources.DynamicResourceInfo
                                                                           {
                                                                               DynamicResourceAsXml = DynamicResourceAsXml,
                                                                               NoOfResourcesLeft = NoOfResourcesLeft
                                                                           };
            return dynamicResourceInfo;
        }

        /// <summary>
        /// Core Object Mapping - To Convert Core's DynamicResourceInfo into SDK's DynamicResourceInfo
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Resources.DynamicResourceInfo</param>
        /// <returns>void</returns>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.DynamicResourceInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DynamicResourceAsXml = coreModelObject.DynamicResourceAsXml;
            // The count is a plain int with no range check, so a deserialized message that omits
            // it gives zero.
            this.NoOfResourcesLeft = coreModelObject.NoOfResourcesLeft;
        }
    }
}
