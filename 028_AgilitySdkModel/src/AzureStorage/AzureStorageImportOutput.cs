namespace Agility.Sdk.Model.AzureStorage
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.AzureStorage.AzureStorageImportOutput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AzureStorageImportOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureStorageImportOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.AzureStorage.AzureStorageImportOutput>
    {
        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the success indicator.
        /// </summary>
        [DataMember(Name = "SuccessIndicator", Order = 2, IsRequired = false)]
        public bool SuccessIndicator { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.AzureStorage.AzureStorageImportOutput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.AzureStorage.AzureStorageImportOutput();
            coreModelObject.FolderId = this.FolderId;
            coreModelObject.SuccessIndicator = this.SuccessIndicator;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.AzureStorage.AzureStorageImportOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FolderId = coreModelObject.FolderId;
            this.SuccessIndicator = coreModelObject.SuccessIndicator;
        }
    }
}
