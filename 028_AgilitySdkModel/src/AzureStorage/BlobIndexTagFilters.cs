namespace Agility.Sdk.Model.AzureStorage
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.AzureStorage.BlobIndexTagFilters"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "BlobIndexTagFilters", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BlobIndexTagFilters : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.AzureStorage.BlobIndexTagFilters>
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        [DataMember(Name = "Key", Order = 1, IsRequired = false)]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        [DataMember(Name = "Operator", Order = 3, IsRequired = false)]
        public Int16 Operator { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.AzureStorage.BlobIndexTagFilters ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.AzureStorage.BlobIndexTagFilters();
            coreModelObject.Key = this.Key;
            coreModelObject.Value = this.Value;
            coreModelObject.Operator = (DalsaTix.Core.Model.Enumerations.IndexTagOperatorType)this.Operator;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.AzureStorage.BlobIndexTagFilters coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Key = coreModelObject.Key;
            this.Value = coreModelObject.Value;
            this.Operator = (Int16)coreModelObject.Operator;
        }
    }
}
