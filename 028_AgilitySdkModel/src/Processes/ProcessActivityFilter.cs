namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessActivityFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessActivityFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivityFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessActivityFilter>
    {
        /// <summary>
        /// Gets or sets the activity type filter.
        /// </summary>
        [DataMember(Name = "ActivityTypeFilter", Order = 1, IsRequired = false)]
        public int ActivityTypeFilter { get; set; }

        /// <summary>
        /// Gets or sets the check associated maps.
        /// </summary>
        [DataMember(Name = "CheckAssociatedMaps", Order = 2, IsRequired = false)]
        public bool CheckAssociatedMaps { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessActivityFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessActivityFilter();
            coreModelObject.ActivityTypeFilter = (DalsaTix.Core.Model.Enumerations.ActivityTypeFilters)this.ActivityTypeFilter;
            coreModelObject.CheckAssociatedMaps = this.CheckAssociatedMaps;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessActivityFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ActivityTypeFilter = (int)coreModelObject.ActivityTypeFilter;
            this.CheckAssociatedMaps = coreModelObject.CheckAssociatedMaps;
        }
    }
}
