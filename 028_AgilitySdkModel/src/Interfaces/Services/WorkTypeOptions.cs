namespace Agility.Sdk.Model.Interfaces.Services
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Interfaces.Services.WorkTypeOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkTypeOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkTypeOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Interfaces.Services.WorkTypeOptions>
    {
        /// <summary>
        /// Gets or sets the apply maintenance access.
        /// </summary>
        [DataMember(Name = "ApplyMaintenanceAccess", Order = 1, IsRequired = false)]
        public bool ApplyMaintenanceAccess { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Interfaces.Services.WorkTypeOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Interfaces.Services.WorkTypeOptions();
            coreModelObject.ApplyMaintenanceAccess = this.ApplyMaintenanceAccess;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Interfaces.Services.WorkTypeOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ApplyMaintenanceAccess = coreModelObject.ApplyMaintenanceAccess;
        }
    }
}
