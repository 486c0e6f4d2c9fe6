namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.RecentProcessFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RecentProcessFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RecentProcessFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.RecentProcessFilter>
    {
        /// <summary>
        /// Gets or sets the process count.
        /// </summary>
        [DataMember(Name = "ProcessCount", Order = 1, IsRequired = false)]
        public int ProcessCount { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.RecentProcessFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.RecentProcessFilter();
            coreModelObject.ProcessCount = this.ProcessCount;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.RecentProcessFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ProcessCount = coreModelObject.ProcessCount;
        }
    }
}
