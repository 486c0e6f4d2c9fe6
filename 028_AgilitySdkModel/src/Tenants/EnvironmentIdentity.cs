using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Represents an environment/system instance.
    /// </summary>
    public class EnvironmentIdentity :
        IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Tenants.EnvironmentIdentity>
    {
        #region Constructors

        /// <summary>
        /// Creates an empty identity. Id and Name stay null until they are set.
        /// </summary>
        public EnvironmentIdentity() { }

        #endregion

        #region IExtensibleDataObject implementation

        /// <summary>
        /// See <see cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public properties

        /// <summary>
        /// The identifier of the environment - which is an arbitrary unique string
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// The name of the environment - which is the logical "system" name displayed to users, e.g. "Prod-Test", "Staging", "Reporting", etc.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        #endregion

        #region ICoreModelConvertible members

        /// <summary>
        /// Copies Id and Name unchanged. Uniqueness of Id is not checked here, and null values pass
        /// through.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.EnvironmentIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tenants.EnvironmentIdentity
            {
                Id = this.Id,
                Name = this.Name
            };

            return coreModelObject;
        }

        /// <summary>
        /// The argument is validated first, so a null throws before Id or Name changes.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.EnvironmentIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        #endregion
    }
}
