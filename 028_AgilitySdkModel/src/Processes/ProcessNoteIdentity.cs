namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessNoteIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessNoteIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessNoteIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessNoteIdentity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessNoteIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessNoteIdentity();
            coreModelObject.Id = this.Id;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessNoteIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
        }
    }
}
