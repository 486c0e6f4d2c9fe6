namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "UpdateWorkQueueDefinitionOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UpdateWorkQueueDefinitionOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions>
    {
        /// <summary>
        /// Gets or sets the is quick workflow solution publish.
        /// </summary>
        [DataMember(Name = "IsQuickWorkflowSolutionPublish", Order = 1, IsRequired = false)]
        public bool IsQuickWorkflowSolutionPublish { get; set; }

        /// <summary>
        /// Gets or sets the remove quick workflow solution association.
        /// </summary>
        [DataMember(Name = "RemoveQuickWorkflowSolutionAssociation", Order = 2, IsRequired = false)]
        public bool RemoveQuickWorkflowSolutionAssociation { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions();
            coreModelObject.IsQuickWorkflowSolutionPublish = this.IsQuickWorkflowSolutionPublish;
            coreModelObject.RemoveQuickWorkflowSolutionAssociation = this.RemoveQuickWorkflowSolutionAssociation;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.IsQuickWorkflowSolutionPublish = coreModelObject.IsQuickWorkflowSolutionPublish;
            this.RemoveQuickWorkflowSolutionAssociation = coreModelObject.RemoveQuickWorkflowSolutionAssociation;
        }
    }
}
