/*
 * Carries a service profile's Id and Name between this serializable SDK contract and the core
 * model, copying both strings field by field in each direction. ServiceProfileSummary,
 * ExportServiceProfile and TransServerServiceProfile convert their Identity member through it.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    /// <summary>
    /// Unique service profile data.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "ServiceProfileIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
    public class ServiceProfileIdentity : ICoreModelConvertible<DalsaTix.Core.Model.Management.ServiceProfileIdentity>
    {
        /// <summary>
        /// Unique Id.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }
        
        /// <summary>
        /// Unique name.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// A new core object is built on each call, and null or empty strings pass through
        /// unchanged with no check.
        /// </summary>
        public DalsaTix.Core.Model.Management.ServiceProfileIdentity ConvertToCoreModel()
        {

            return new DalsaTix.Core.Model.Management.ServiceProfileIdentity { Id = this.Id, Name = this.Name };

        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.ServiceProfileIdentity coreModelObject)
        {
            // The source is checked for null before either field is copied.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            
        }
    }
}
