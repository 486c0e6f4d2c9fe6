using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using StorageAccountIdentityCoreModel = DalsaTix.Core.Model.Tenants.StorageAccountIdentity;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Identity pair for a storage account. The implicit constructor leaves both strings null.
    /// </summary>
    [DataContract(Name = @"StorageAccountIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StorageAccountIdentity : IExtensibleDataObject, ICoreModelConvertible<StorageAccountIdentityCoreModel>
    {
        /// <summary>
        /// These are bare DataMember attributes, so the wire name is the property name. With no
        /// Order, members are written alphabetically (Id before Name), and renaming a property
        /// changes the contract.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Extension data for use in backwards compatibility when versioning data contracts.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the current object to its core model counterpart.
        /// </summary>
        /// <returns>An instance of the core model counterpart of the current object.</returns>
        public StorageAccountIdentityCoreModel ConvertToCoreModel()
        {
            return new StorageAccountIdentityCoreModel()
            {
                Id = Id,
                Name = Name,
            };
        }

        /// <summary>
        /// Initializes the current object from its core model counterpart.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(StorageAccountIdentityCoreModel coreModelObject)
        {
            // The null check runs before either field is copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }
}
