/*
 * Carries a process's initialization, synchronous flag, variables, output-variable identities and
 * show-specific-output flag across the service contract, and converts them to and from the core
 * ProcessExtraData. ConvertToCoreModel builds a new core object, and ConvertFromCoreModel fills
 * this instance from one. In both directions the two flags are copied directly. Nested objects and
 * collections are converted only when the source holds a non-null value. Each nested collection on
 * the target side is newly created and then filled by the source collection's conversion call.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessExtraData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessExtraData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessExtraData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessExtraData>
    {
        /// <summary>
        /// Gets or sets the process initialization.
        /// </summary>
        [DataMember(Name = "ProcessInitialization", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessInitialization ProcessInitialization { get; set; }

        /// <summary>
        /// Gets or sets the synchronous.
        /// </summary>
        [DataMember(Name = "Synchronous", Order = 2, IsRequired = false)]
        public bool Synchronous { get; set; }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        [DataMember(Name = "Variables", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection Variables { get; set; }

        /// <summary>
        /// Gets or sets the output variables.
        /// </summary>
        [DataMember(Name = "OutputVariables", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentityCollection OutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the show specific output variables.
        /// </summary>
        [DataMember(Name = "ShowSpecificOutputVariables", Order = 5, IsRequired = false)]
        public bool ShowSpecificOutputVariables { get; set; }

        /// <summary>
        /// Holds members from newer contract versions that this type does not declare, so a
        /// received object keeps them when sent back; neither conversion method copies this value.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessExtraData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessExtraData();
            // A null initialization leaves the core object's member as its constructor set it,
            // rather than assigning null.
            if (this.ProcessInitialization != null)
            {
                coreModelObject.ProcessInitialization = this.ProcessInitialization.ConvertToCoreModel();
            }
            coreModelObject.Synchronous = this.Synchronous;
            if (this.Variables != null)
            {
                // ConvertCollectionToCoreModel fills a collection it is given rather than
                // returning one, so the target must exist first.
                coreModelObject.Variables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.Variables.ConvertCollectionToCoreModel(coreModelObject.Variables);
            }
            if (this.OutputVariables != null)
            {
                // Same create-then-fill pattern as the variables, but for the identity-only
                // collection of output variables.
                coreModelObject.OutputVariables = new DalsaTix.Core.Model.Variables.VariableIdentityCollection();
                this.OutputVariables.ConvertCollectionToCoreModel(coreModelObject.OutputVariables);
            }
            coreModelObject.ShowSpecificOutputVariables = this.ShowSpecificOutputVariables;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessExtraData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null member on the core object skips its branch, so this instance keeps whatever
            // initialization it already had; a reused instance is therefore not fully reset.
            if (coreModelObject.ProcessInitialization != null)
            {
                this.ProcessInitialization = new Agility.Sdk.Model.Processes.ProcessInitialization();
                this.ProcessInitialization.ConvertFromCoreModel(coreModelObject.ProcessInitialization);
            }
            this.Synchronous = coreModelObject.Synchronous;
            if (coreModelObject.Variables != null)
            {
                // A new SDK collection is filled here, so the core collection instance is not
                // reused on the SDK side.
                this.Variables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.Variables.ConvertFromCoreModel(coreModelObject.Variables);
            }
            if (coreModelObject.OutputVariables != null)
            {
                // When the core object has no output variables, any list already on this instance
                // is kept.
                this.OutputVariables = new Agility.Sdk.Model.Variables.VariableIdentityCollection();
                this.OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);
            }
            this.ShowSpecificOutputVariables = coreModelObject.ShowSpecificOutputVariables;
        }
    }
}
