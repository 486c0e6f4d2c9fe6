namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkQueueDefinitionIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinitionIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the last modified on.
        /// </summary>
        [DataMember(Name = "LastModifiedOn", Order = 3, IsRequired = false)]
        public System.DateTime LastModifiedOn { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.LastModifiedOn = this.LastModifiedOn;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.LastModifiedOn = coreModelObject.LastModifiedOn;
        }
    }
}
