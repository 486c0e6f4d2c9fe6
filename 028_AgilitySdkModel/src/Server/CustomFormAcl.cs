namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.CustomFormAcl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CustomFormAcl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomFormAcl : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.CustomFormAcl>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the is acl applied.
        /// </summary>
        [DataMember(Name = "IsAclApplied", Order = 2, IsRequired = false)]
        public bool IsAclApplied { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.CustomFormAcl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.CustomFormAcl();
            coreModelObject.Name = this.Name;
            coreModelObject.IsAclApplied = this.IsAclApplied;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CustomFormAcl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.IsAclApplied = coreModelObject.IsAclApplied;
        }
    }
}
