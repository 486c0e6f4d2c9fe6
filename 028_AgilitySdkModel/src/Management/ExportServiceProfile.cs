using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    /// <summary>
    /// Class describing an export service profile published to Agility.Sdk.Model.Management client.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "ExportServiceProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
    public class ExportServiceProfile : ICoreModelConvertible<DalsaTix.Core.Model.Management.ExportServiceProfile>
    {
        /// <summary>
        /// Unique identity of the service profile.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public ServiceProfileIdentity Identity { get; set; }

        /// <summary>
        /// The number indicating in what order with other activities this one is processed. From 0 to 255.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CoreWorkerActivityOrder", Order = 1, IsRequired = false)]
        public short CoreWorkerActivityOrder { get; set; }

        /// <summary>
        /// Time interval in seconds after which taken stale activities are reset.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CoreWorkerResetActivityIntervalInSeconds", Order = 2, IsRequired = false)]
        public int CoreWorkerResetActivityIntervalInSeconds { get; set; }

        /// <summary>
        /// Time interval in minutes after which taken stale activities are assumed as timed out.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CoreWorkerActivityTimeoutIntervalInMinutes", Order = 3, IsRequired = false)]
        public int CoreWorkerActivityTimeoutIntervalInMinutes { get; set; }

        /// <summary>
        /// A null Identity is left unset on the core object instead of failing. The three numeric
        /// settings are copied without enforcing the documented ranges.
        /// </summary>
        public DalsaTix.Core.Model.Management.ExportServiceProfile ConvertToCoreModel()
        {

            DalsaTix.Core.Model.Management.ExportServiceProfile converted = new DalsaTix.Core.Model.Management.ExportServiceProfile();
            // Identity is optional on the wire because it is not required, so it may arrive null.
            if (this.Identity != null)
            {
            converted.Identity = this.Identity.ConvertToCoreModel();
            }
            // The documented range of 0 to 255 is not enforced here. Any short value, including
            // negative ones, passes through.
            converted.CoreWorkerActivityOrder = this.CoreWorkerActivityOrder;
            converted.CoreWorkerActivityTimeoutIntervalInMinutes = this.CoreWorkerActivityTimeoutIntervalInMinutes;
            converted.CoreWorkerResetActivityIntervalInSeconds = this.CoreWorkerResetActivityIntervalInSeconds;
            return converted;

        }

        /// <summary>
        /// A null core object is rejected before any field is copied. A null core Identity leaves
        /// this.Identity unchanged, so it may keep a value set earlier.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.ExportServiceProfile coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            if (coreModelObject.Identity != null)
            {
                // A fresh instance is created, so the old Identity object is not mutated.
                this.Identity = new ServiceProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            
            this.CoreWorkerActivityOrder = coreModelObject.CoreWorkerActivityOrder;
            this.CoreWorkerActivityTimeoutIntervalInMinutes = coreModelObject.CoreWorkerActivityTimeoutIntervalInMinutes;
            this.CoreWorkerResetActivityIntervalInSeconds = coreModelObject.CoreWorkerResetActivityIntervalInSeconds;

        }
    }
}
