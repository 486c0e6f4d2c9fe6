namespace Agility.Sdk.Model.Security
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.SecurityRoleFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SecurityRoleFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SecurityRoleFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Security.SecurityRoleFilter>
    {
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Security.SecurityRoleFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Security.SecurityRoleFilter();
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Security.SecurityRoleFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
        }
    }
}
