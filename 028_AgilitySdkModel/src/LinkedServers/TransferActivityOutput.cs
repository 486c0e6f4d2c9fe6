namespace Agility.Sdk.Model.LinkedServers
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.LinkedServers.TransferActivityOutput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TransferActivityOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TransferActivityOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.TransferActivityOutput>
    {
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        [DataMember(Name = "ErrorCode", Order = 1, IsRequired = false)]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the job id.
        /// </summary>
        [DataMember(Name = "JobId", Order = 2, IsRequired = false)]
        public string JobId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.LinkedServers.TransferActivityOutput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.LinkedServers.TransferActivityOutput();
            coreModelObject.ErrorCode = this.ErrorCode;
            coreModelObject.JobId = this.JobId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.TransferActivityOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ErrorCode = coreModelObject.ErrorCode;
            this.JobId = coreModelObject.JobId;
        }
    }
}
