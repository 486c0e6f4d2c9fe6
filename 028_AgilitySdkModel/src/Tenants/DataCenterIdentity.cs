using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DataCenterIdentityCoreModel = DalsaTix.Core.Model.Tenants.DataCenterIdentity;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// This type initializes nothing, unlike DataCenter. Id and Name stay null until they are set
    /// or deserialized, and conversion passes null through unchanged.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
    [DataContract(Name = "DataCenterIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataCenterIdentity : IExtensibleDataObject, ICoreModelConvertible<DataCenterIdentityCoreModel>
    {
        [DataMember(Name = @"Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }
        
        [DataMember(Name = @"Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        public DataCenterIdentity()
        {
        }

        /// <summary>
        /// Extension data for use in backwards compatibility when versioning data contracts.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the current object to its core model counterpart.
        /// </summary>
        /// <returns>An instance of the core model counterpart of the current object.</returns>
        public DataCenterIdentityCoreModel ConvertToCoreModel()
        {
            // Each call builds a new core object. Both strings are shared by reference, which is
            // fine because strings cannot change.
            return new DataCenterIdentityCoreModel()
                {
                    Id = Id,
                    Name = Name,
                };
        }

        /// <summary>
        /// Initializes the current object from its core model counterpart.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DataCenterIdentityCoreModel coreModelObject)
        {
            // The null check runs before any field is assigned, so a rejected argument leaves this
            // object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }
}
