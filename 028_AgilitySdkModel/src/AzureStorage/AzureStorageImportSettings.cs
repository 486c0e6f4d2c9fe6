/*
 * Holds the settings for an Azure Storage import: site identity, container name, folder id, a
 * suspend-job flag and blob index tag filters. They serialize as a data contract and convert to
 * and from the matching core model. Both directions null-check the site identity and the filter
 * collection, so an absent part stays absent. Outgoing filters are converted one item at a time,
 * while incoming filters are handed to the collection's own ConvertFromCoreModel.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.AzureStorage
{    
    [DataContract(Name = "AzureStorageImportSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureStorageImportSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.AzureStorage.AzureStorageImportSettings>
    {
        /// <summary>
        /// The wire name is IntegrationSiteIdentity2, not the property name, and Order 0 puts it
        /// first.
        /// </summary>
        [DataMember(Name = "IntegrationSiteIdentity2", Order = 0, IsRequired = false)]
        public IntegrationSiteIdentity2 IntegrationSiteIdentity { get; set; }

        [DataMember(Name = "ContainerName", Order = 1, IsRequired = false)]
        public string ContainerName { get; set; }

        [DataMember(Name = "FolderId", Order = 2, IsRequired = false)]
        public string FolderId { get; set; }

        [DataMember(Name = "SuspendJob", Order = 3, IsRequired = false)]
        public bool SuspendJob { get; set; }

        [DataMember(Name = "BlobIndexTagFilters", Order = 4, IsRequired = false)]
        public BlobIndexTagFiltersCollection BlobIndexTagFilters { get; set; }

        /// <summary>
        /// Through IExtensibleDataObject, DataContractSerializer stores elements it does not
        /// recognise here, so they survive a read-then-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.AzureStorage.AzureStorageImportSettings ConvertToCoreModel()
        {
            var coreObject = new DalsaTix.Core.Model.AzureStorage.AzureStorageImportSettings();
            // With no site identity here, the core object keeps whatever value its own constructor
            // gives.
            if(this.IntegrationSiteIdentity != null)
                coreObject.IntegrationSiteIdentity = this.IntegrationSiteIdentity.ConvertToCoreModel();
            coreObject.ContainerName = this.ContainerName;
            coreObject.FolderId = this.FolderId;
            coreObject.SuspendJob = this.SuspendJob;            
            
            // The core collection is built only when filters exist. An empty local collection
            // yields an empty core collection, and a null one leaves the core value unset.
            if (this.BlobIndexTagFilters != null)
            {
                coreObject.BlobIndexTagFilters = new DalsaTix.Core.Model.AzureStorage.BlobIndexTagFiltersCollection();
                foreach (var item in this.BlobIndexTagFilters)
                {
                    coreObject.BlobIndexTagFilters.Add(item.ConvertToCoreModel());
                }
            }
            return coreObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.AzureStorage.AzureStorageImportSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject != null)
            {
                // A null core site identity keeps the current one instead of clearing it.
                if (coreModelObject.IntegrationSiteIdentity != null)
                {
                    this.IntegrationSiteIdentity = new Integration.IntegrationSiteIdentity2();
                    this.IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
                }
                this.ContainerName = coreModelObject.ContainerName;
                this.FolderId = coreModelObject.FolderId;
                this.SuspendJob = coreModelObject.SuspendJob;
                
                if (coreModelObject.BlobIndexTagFilters != null)
                {
                    // A fresh collection is created before filling it, so filters from the core
                    // model replace the old ones rather than being added to them.
                    this.BlobIndexTagFilters = new BlobIndexTagFiltersCollection();
                    this.BlobIndexTagFilters.ConvertFromCoreModel(coreModelObject.BlobIndexTagFilters);
                }
            }
        }

        #endregion
    }
}
