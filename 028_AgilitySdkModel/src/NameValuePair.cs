/*
 * Defines the SDK data contract for a name and value pair, and copies both strings to and from the
 * core model's pair.
 */
namespace Agility.Sdk.Model
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;

    [DataContract(Name = "NameValuePair", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class NameValuePair : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.NameValuePair>
    {
        [DataMember(Order = 1, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Order = 2, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Filled by the data contract serializer with members it does not recognise, so those
        /// members survive a read and write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.NameValuePair ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.NameValuePair { Name = this.Name, Value = this.Value };
        }

        /// <summary>
        /// Throws before copying on a null source, so this object stays unchanged.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.NameValuePair coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Value = coreModelObject.Value;
        }
    }
}
