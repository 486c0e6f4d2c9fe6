/*
 * Holds the serializable SDK view of a data center and maps it to and from the core model
 * DataCenter. The constructor creates Identity and sets three strings to empty. Both conversion
 * methods call into Identity without a null check, so they depend on that instance.
 * ConvertToCoreModel builds a fresh core object, while ConvertFromCoreModel overwrites this
 * instance in place. Nested deployments and license settings are converted only when the source
 * side has them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.License;
using DataCenterCoreModel = DalsaTix.Core.Model.Tenants.DataCenter;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// The DataContract name and namespace form the wire identity of this type, so changing either
    /// breaks clients that serialize against the existing contract.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
    [DataContract(Name = "DataCenter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataCenter : IExtensibleDataObject, ICoreModelConvertible<DataCenterCoreModel>
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public DataCenter()
        {
            // These defaults apply only to objects created with new, because
            // DataContractSerializer does not run constructors when deserializing.
            Identity = new DataCenterIdentity();
            LiveHostName = string.Empty;
            DevHostName = string.Empty;
            SystemSessionId = string.Empty;
        }

        /// <summary>
        /// Extension data for use in backwards compatibility when versioning data contracts.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Order fixes each member's position in the serialized form, and IsRequired false lets a
        /// message omit the member without failing deserialization.
        /// </summary>
        [DataMember(Name = @"Identity", Order = 1, IsRequired = false)]
        public DataCenterIdentity Identity { get; set; }

        [DataMember(Name = @"LiveHostName", Order = 2, IsRequired = false)]
        public string LiveHostName { get; set; }

        [DataMember(Name = @"DevHostName", Order = 3, IsRequired = false)]
        public string DevHostName { get; set; }

        [DataMember(Name = @"SystemSessionId", Order = 4, IsRequired = false)]
        public string SystemSessionId { get; set; }

        [DataMember(Name = @"ProductVersion", Order = 5, IsRequired = false)]
        public string ProductVersion { get; set; }

        [DataMember(Name = @"AdditionalDeployments", Order = 6, IsRequired = false)]
        public AdditionalDeploymentCollection AdditionalDeployments { get; set; }

        [DataMember(Name = @"ProductLicenseSettings", Order = 7, IsRequired = false)]
        public ProductLicenseSettings ProductLicenseSettings { get; set; }

        [DataMember(Name = @"ProdCoreWorkerServiceProfileId", Order = 8, IsRequired = false)]
        public string ProdCoreWorkerServiceProfileId { get; set; }

        [DataMember(Name = @"ProdTransServerServiceProfileId", Order = 9, IsRequired = false)]
        public string ProdTransServerServiceProfileId { get; set; }

        /// <summary>
        /// Converts the current object to its core model counterpart.
        /// </summary>
        /// <returns>An instance of the core model counterpart of the current object.</returns>
        public DataCenterCoreModel ConvertToCoreModel()
        {
            var coreModelObject = new DataCenterCoreModel();
            // Identity is converted unconditionally, so it must be non-null here; the constructor
            // guarantees this for instances created in code.
            coreModelObject.Identity = Identity.ConvertToCoreModel();
            coreModelObject.LiveHostName = LiveHostName;
            coreModelObject.DevHostName = DevHostName;
            coreModelObject.SystemSessionId = SystemSessionId;
            coreModelObject.ProductVersion = ProductVersion;
            // A new core collection is created and filled item by item from the converted
            // sequence. When the SDK collection is null, the core property keeps whatever value
            // the core object starts with.
            if (AdditionalDeployments != null)
            {
                coreModelObject.AdditionalDeployments = new DalsaTix.Core.Model.Tenants.AdditionalDeploymentCollection();
                foreach (var item in AdditionalDeployments.ConvertToCoreModel())
                {
                    coreModelObject.AdditionalDeployments.Add(item);
                }
            }

            if (this.ProductLicenseSettings != null)
            {
                coreModelObject.ProductLicenseSettings = ProductLicenseSettings.ConvertToCoreModel();
            }
            
            coreModelObject.ProdCoreWorkerServiceProfileId = ProdCoreWorkerServiceProfileId;
            coreModelObject.ProdTransServerServiceProfileId = ProdTransServerServiceProfileId;

            return coreModelObject;
        }

        /// <summary>
        /// Initializes the current object from its core model counterpart.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DataCenterCoreModel coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // After the not-null check, Identity is filled in place.
            // DataCenterIdentity.ConvertFromCoreModel applies the same not-null check to the core
            // Identity it receives.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.LiveHostName = coreModelObject.LiveHostName;
            this.DevHostName = coreModelObject.DevHostName;
            this.SystemSessionId = coreModelObject.SystemSessionId;
            this.ProductVersion = coreModelObject.ProductVersion;
            // When the core collection is null, the current AdditionalDeployments value is kept
            // rather than cleared; otherwise a new collection replaces it.
            if (coreModelObject.AdditionalDeployments != null)
            {
                AdditionalDeployments = new AdditionalDeploymentCollection();
                AdditionalDeployments.ConvertFromCoreModel(coreModelObject.AdditionalDeployments);
            }

            // Same rule for license settings: a fresh instance is built and filled only when the
            // core side has one.
            if (coreModelObject.ProductLicenseSettings != null)
            {
                ProductLicenseSettings = new ProductLicenseSettings();
                ProductLicenseSettings.ConvertFromCoreModel(coreModelObject.ProductLicenseSettings);
            }

            this.ProdCoreWorkerServiceProfileId = coreModelObject.ProdCoreWorkerServiceProfileId;
            this.ProdTransServerServiceProfileId = coreModelObject.ProdTransServerServiceProfileId;
        }
    }
}
