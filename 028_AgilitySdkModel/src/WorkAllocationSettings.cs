namespace Agility.Sdk.Model
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.WorkAllocationSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkAllocationSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.WorkAllocationSettings>
    {
        /// <summary>
        /// Gets or sets the auto work allocation.
        /// </summary>
        [DataMember(Name = "AutoWorkAllocation", Order = 1, IsRequired = false)]
        public bool AutoWorkAllocation { get; set; }

        /// <summary>
        /// Gets or sets the assign work allocation.
        /// </summary>
        [DataMember(Name = "AssignWorkAllocation", Order = 2, IsRequired = false)]
        public bool AssignWorkAllocation { get; set; }

        /// <summary>
        /// Gets or sets the use required resources.
        /// </summary>
        [DataMember(Name = "UseRequiredResources", Order = 3, IsRequired = false)]
        public bool UseRequiredResources { get; set; }

        /// <summary>
        /// Gets or sets the use business calendar.
        /// </summary>
        [DataMember(Name = "UseBusinessCalendar", Order = 4, IsRequired = false)]
        public bool UseBusinessCalendar { get; set; }

        /// <summary>
        /// Gets or sets the skill level.
        /// </summary>
        [DataMember(Name = "SkillLevel", Order = 5, IsRequired = false)]
        public Int16 SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the allocation algorithm.
        /// </summary>
        [DataMember(Name = "AllocationAlgorithm", Order = 6, IsRequired = false)]
        public Int16 AllocationAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets the protocol.
        /// </summary>
        [DataMember(Name = "Protocol", Order = 7, IsRequired = false)]
        public Int16 Protocol { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.WorkAllocationSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.WorkAllocationSettings();
            coreModelObject.AutoWorkAllocation = this.AutoWorkAllocation;
            coreModelObject.AssignWorkAllocation = this.AssignWorkAllocation;
            coreModelObject.UseRequiredResources = this.UseRequiredResources;
            coreModelObject.UseBusinessCalendar = this.UseBusinessCalendar;
            coreModelObject.SkillLevel = (DalsaTix.Core.Model.Enumerations.SkillUsage)this.SkillLevel;
            coreModelObject.AllocationAlgorithm = (DalsaTix.Core.Model.Enumerations.AllocationAlgorithm)this.AllocationAlgorithm;
            coreModelObject.Protocol = (DalsaTix.Core.Model.Enumerations.AllocationProtocol)this.Protocol;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.WorkAllocationSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AutoWorkAllocation = coreModelObject.AutoWorkAllocation;
            this.AssignWorkAllocation = coreModelObject.AssignWorkAllocation;
            this.UseRequiredResources = coreModelObject.UseRequiredResources;
            this.UseBusinessCalendar = coreModelObject.UseBusinessCalendar;
            this.SkillLevel = (Int16)coreModelObject.SkillLevel;
            this.AllocationAlgorithm = (Int16)coreModelObject.AllocationAlgorithm;
            this.Protocol = (Int16)coreModelObject.Protocol;
        }
    }
}
