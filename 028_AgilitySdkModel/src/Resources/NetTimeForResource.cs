namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.NetTimeForResource"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "NetTimeForResource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NetTimeForResource : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.NetTimeForResource>
    {
        /// <summary>
        /// Gets or sets the time available for work.
        /// </summary>
        [DataMember(Name = "TimeAvailableForWork", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod TimeAvailableForWork { get; set; }

        /// <summary>
        /// Gets or sets the time free for work allocation.
        /// </summary>
        [DataMember(Name = "TimeFreeForWorkAllocation", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod TimeFreeForWorkAllocation { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.NetTimeForResource ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.NetTimeForResource();
            if (this.TimeAvailableForWork != null)
            {
                coreModelObject.TimeAvailableForWork = this.TimeAvailableForWork.ConvertToCoreModel();
            }
            if (this.TimeFreeForWorkAllocation != null)
            {
                coreModelObject.TimeFreeForWorkAllocation = this.TimeFreeForWorkAllocation.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.NetTimeForResource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.TimeAvailableForWork != null)
            {
                this.TimeAvailableForWork = new Agility.Sdk.Model.TimePeriod();
                this.TimeAvailableForWork.ConvertFromCoreModel(coreModelObject.TimeAvailableForWork);
            }
            if (coreModelObject.TimeFreeForWorkAllocation != null)
            {
                this.TimeFreeForWorkAllocation = new Agility.Sdk.Model.TimePeriod();
                this.TimeFreeForWorkAllocation.ConvertFromCoreModel(coreModelObject.TimeFreeForWorkAllocation);
            }
        }
    }
}
