namespace Agility.Sdk.Model.WorkAllocation
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The options of an automatic work allocation run; the SDK form of
    /// <see cref="DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter"/>.
    /// </summary>
    [DataContract(Name = "AutoWorkAllocationOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AutoWorkAllocationOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter>
    {
        /// <summary>
        /// Gets or sets the start of the period to allocate.
        /// </summary>
        [DataMember(Name = "StartDate", Order = 1, IsRequired = false)]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end of the period to allocate.
        /// </summary>
        [DataMember(Name = "EndDate", Order = 2, IsRequired = false)]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets how resource skills are used.
        /// </summary>
        [DataMember(Name = "ResourceSkillUsage", Order = 3, IsRequired = false)]
        public short ResourceSkillUsage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the design time resource is used.
        /// </summary>
        [DataMember(Name = "UseDesignTimeResource", Order = 4, IsRequired = false)]
        public bool UseDesignTimeResource { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter
            {
                StartDate = this.StartDate,
                EndDate = this.EndDate,
                ResourceSkillUsage = this.ResourceSkillUsage,
                UseDesignTimeResource = this.UseDesignTimeResource
            };
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.StartDate = coreModelObject.StartDate;
            this.EndDate = coreModelObject.EndDate;
            this.ResourceSkillUsage = coreModelObject.ResourceSkillUsage;
            this.UseDesignTimeResource = coreModelObject.UseDesignTimeResource;
        }
    }

    /// <summary>
    /// The options of an automatic work allocation run, with the choice of Lync presence.
    /// </summary>
    [DataContract(Name = "AutoWorkAllocationOptions2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AutoWorkAllocationOptions2 : AutoWorkAllocationOptions, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter>
    {
        /// <summary>
        /// Gets or sets a value indicating whether Lync presence is used.
        /// </summary>
        [DataMember(Name = "UseLync", Order = 1, IsRequired = false)]
        public bool UseLync { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public new DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter coreModelObject = base.ConvertToCoreModel();
            coreModelObject.UseLync = this.UseLync;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.AutoWorkAllocationFilter coreModelObject)
        {
            base.ConvertFromCoreModel(coreModelObject);
            this.UseLync = coreModelObject.UseLync;
        }
    }
}
