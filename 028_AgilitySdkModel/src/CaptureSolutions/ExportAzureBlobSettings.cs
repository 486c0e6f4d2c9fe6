/*
 * Holds settings for exporting to an Azure Blob Storage container (site identity, container name
 * and export mode) and maps them to and from the core ExportAzureBlobSettings. The export mode
 * travels as a short in the contract and is cast to and from the AzureStorageExportType enum by
 * the two conversions.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.CaptureSolutions
{
    [DataContract(
        Name = "ExportAzureBlobSettings",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportAzureBlobSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.ExportAzureBlobSettings>
    {
        public ExportAzureBlobSettings()
        {
        }

        [DataMember(Name="IntegrationSiteIdentity", Order = 0, IsRequired = false)]
        public IntegrationSiteIdentity2 IntegrationSiteIdentity { get; set; }

        [DataMember(Name="ContainerName", Order = 1, IsRequired = false)]
        public string ContainerName { get; set; }

        /// <summary>
        /// Stored as a short; ConvertToCoreModel casts it to AzureStorageExportType without a range
        /// check, so a number with no matching enum member passes through as that raw value.
        /// </summary>
        [DataMember(Name="ExportMode", Order = 2, IsRequired = false)]
        public short ExportMode { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.CaptureSolutions.ExportAzureBlobSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.CaptureSolutions.ExportAzureBlobSettings result =
                new DalsaTix.Core.Model.CaptureSolutions.ExportAzureBlobSettings();

            // A null identity is skipped, leaving the core member at its default.
            if (this.IntegrationSiteIdentity != null)
            {
                result.IntegrationSiteIdentity = this.IntegrationSiteIdentity.ConvertToCoreModel();
            }

            result.ContainerName = this.ContainerName;
            result.ExportMode = (AzureStorageExportType)this.ExportMode;

            return result;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.ExportAzureBlobSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A new IntegrationSiteIdentity2 always replaces any existing identity on this
            // instance before the core identity is converted into it.
            this.IntegrationSiteIdentity = new IntegrationSiteIdentity2();
            this.IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
            this.ContainerName = coreModelObject.ContainerName;
            this.ExportMode = (short)coreModelObject.ExportMode;
        }
    }
}
