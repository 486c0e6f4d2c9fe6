/*
 * Converts the data shared by service profile summaries, an identity and a numeric service type,
 * between the SDK data contract and the core model. The identity is converted by
 * ServiceProfileIdentity, while the short ServiceType is copied unchanged in both directions. A
 * null identity on either side is skipped rather than converted.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    /// <summary>
    /// Common data shared by all classes describing service profile.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "ServiceProfileSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
    public class ServiceProfileSummary : ICoreModelConvertible<DalsaTix.Core.Model.Management.ServiceProfileSummary>
    {
        /// <summary>
        /// Unique service profile identity.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public ServiceProfileIdentity Identity { get; set; }

        /// <summary>
        /// Service type.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ServiceType", Order = 1, IsRequired = false)]
        public short ServiceType { get; set; }

        public DalsaTix.Core.Model.Management.ServiceProfileSummary ConvertToCoreModel()
        {

            DalsaTix.Core.Model.Management.ServiceProfileSummary converted = new DalsaTix.Core.Model.Management.ServiceProfileSummary();
            // When Identity is null, converted.Identity keeps whatever value the core constructor
            // gives it; no empty identity is created.
            if (this.Identity != null)
            {
            converted.Identity = this.Identity.ConvertToCoreModel();
            }
            converted.ServiceType = this.ServiceType;
            return converted;

        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.ServiceProfileSummary coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // If the core identity is null, this.Identity is not cleared, so an instance reused
            // for several conversions keeps the identity it already held.
            if (coreModelObject.Identity != null)
            {
                // A fresh SDK identity is allocated before it is filled, so this object and the
                // core object never share an identity instance.
                this.Identity = new ServiceProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            
            // Copied as is, with no enum cast, unlike the casts in ServiceProfileFilter.
            this.ServiceType = coreModelObject.ServiceType;

        }
    }
}
