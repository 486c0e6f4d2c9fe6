/*
 * Carries the settings for importing from an Azure Blob Storage container between the SDK data
 * contract and the matching core model type. ConvertToCoreModel builds a new core object from the
 * nine serialized values, and ConvertFromCoreModel copies the same nine back onto this instance. A
 * round trip therefore keeps every value except ExtensionData, which neither direction touches.
 * IExtensibleDataObject lets the data contract serializer keep elements it does not recognize on
 * this object.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions
{
    [DataContract(
        Name = "AzureBlobStorageImportSettings",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureBlobStorageImportSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.AzureBlobStorageImportSettings>
    {
        public AzureBlobStorageImportSettings()
        {
        }

        /// <summary>
        /// No Name is given on these DataMember attributes, so the wire names are the property
        /// names themselves; Order 0 to 8 fixes the element sequence, and renaming a property
        /// changes the contract.
        /// </summary>
        [DataMember(IsRequired = false, Order = 0)]
        public string MessageConnectorPoolId { get; set; }

        [DataMember(IsRequired = false, Order = 1)]
        public string StorageAccountName { get; set; }

        [DataMember(IsRequired = false, Order = 2)]
        public string StorageAccountAccessKey { get; set; }

        [DataMember(IsRequired = false, Order = 3)]
        [SuppressMessage("Design", "CA1056:URI-like properties should not be strings", Justification = "String is preferred in this case")]
        public string BlobContainerUrl { get; set; }

        [DataMember(IsRequired = false, Order = 4)]
        public bool Enabled { get; set; }

        [DataMember(IsRequired = false, Order = 5)]
        public string ImportConnectionId { get; set; }

        [DataMember(IsRequired = false, Order = 6)]
        public string ImportSourceId { get; set; }

        /// <summary>
        /// AccessKeyChanged and EnabledChanged are plain flags copied in both directions; nothing
        /// here sets them by comparing old and new values.
        /// </summary>
        [DataMember(IsRequired = false, Order = 7)]
        public bool AccessKeyChanged { get; set; }

        [DataMember(IsRequired = false, Order = 8)]
        public bool EnabledChanged { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Each value is copied as is, with no check for null or empty strings, into a freshly
        /// created core object.
        /// </summary>
        public DalsaTix.Core.Model.CaptureSolutions.AzureBlobStorageImportSettings ConvertToCoreModel() =>
            new DalsaTix.Core.Model.CaptureSolutions.AzureBlobStorageImportSettings()
            {
                MessageConnectorPoolId = this.MessageConnectorPoolId,
                StorageAccountName = this.StorageAccountName,
                StorageAccountAccessKey = this.StorageAccountAccessKey,
                BlobContainerUrl = this.BlobContainerUrl,
                Enabled = this.Enabled,
                ImportConnectionId = this.ImportConnectionId,
                ImportSourceId = this.ImportSourceId,
                AccessKeyChanged = this.AccessKeyChanged,
                EnabledChanged = this.EnabledChanged,
            };

        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.AzureBlobStorageImportSettings coreModelObject)
        {
            // The argument check runs before any property is read; every value on this instance is
            // then overwritten, so nulls on the core object replace existing values here.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.MessageConnectorPoolId = coreModelObject.MessageConnectorPoolId;
            this.StorageAccountName = coreModelObject.StorageAccountName;
            this.StorageAccountAccessKey = coreModelObject.StorageAccountAccessKey;
            this.BlobContainerUrl = coreModelObject.BlobContainerUrl;
            this.Enabled = coreModelObject.Enabled;
            this.ImportConnectionId = coreModelObject.ImportConnectionId;
            this.ImportSourceId = coreModelObject.ImportSourceId;
            this.AccessKeyChanged = coreModelObject.AccessKeyChanged;
            this.EnabledChanged = coreModelObject.EnabledChanged;
        }
    }
}
