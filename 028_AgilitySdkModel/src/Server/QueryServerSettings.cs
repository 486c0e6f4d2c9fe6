namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.QueryServerSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "QueryServerSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QueryServerSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.QueryServerSettings>
    {
        /// <summary>
        /// Gets or sets the max allowed workqueue query columns.
        /// </summary>
        [DataMember(Name = "MaxAllowedWorkqueueQueryColumns", Order = 1, IsRequired = false)]
        public short MaxAllowedWorkqueueQueryColumns { get; set; }

        /// <summary>
        /// Gets or sets the max allowed workload query columns.
        /// </summary>
        [DataMember(Name = "MaxAllowedWorkloadQueryColumns", Order = 2, IsRequired = false)]
        public short MaxAllowedWorkloadQueryColumns { get; set; }

        /// <summary>
        /// Gets or sets the max allowed job query columns.
        /// </summary>
        [DataMember(Name = "MaxAllowedJobQueryColumns", Order = 3, IsRequired = false)]
        public short MaxAllowedJobQueryColumns { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.QueryServerSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.QueryServerSettings();
            coreModelObject.MaxAllowedWorkqueueQueryColumns = this.MaxAllowedWorkqueueQueryColumns;
            coreModelObject.MaxAllowedWorkloadQueryColumns = this.MaxAllowedWorkloadQueryColumns;
            coreModelObject.MaxAllowedJobQueryColumns = this.MaxAllowedJobQueryColumns;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.QueryServerSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MaxAllowedWorkqueueQueryColumns = coreModelObject.MaxAllowedWorkqueueQueryColumns;
            this.MaxAllowedWorkloadQueryColumns = coreModelObject.MaxAllowedWorkloadQueryColumns;
            this.MaxAllowedJobQueryColumns = coreModelObject.MaxAllowedJobQueryColumns;
        }
    }
}
