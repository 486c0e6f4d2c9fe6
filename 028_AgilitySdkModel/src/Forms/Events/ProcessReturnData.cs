namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.ProcessReturnData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessReturnData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessReturnData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.ProcessReturnData>
    {
        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.ProcessReturnData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.ProcessReturnData();
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.ProcessReturnData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        }
    }
}
