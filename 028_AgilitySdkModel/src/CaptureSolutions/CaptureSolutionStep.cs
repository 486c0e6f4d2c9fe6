namespace Agility.Sdk.Model.CaptureSolutions
{
    using DalsaTix.Core.Model.CaptureSolutions;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Processes;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// CaptureSolutionStep
    /// </summary>
    [DataContract(Name = "CaptureSolutionStep", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionStep : IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep>
    {
        /// <summary>
        /// Initializes a new instance of the CaptureSolutionStep class.
        /// </summary>
        public CaptureSolutionStep()
        {
            // Defaults apply to members absent from the message. A step sent without Enabled
            // arrives disabled, and one sent without ExpectedDuration arrives with a zero
            // duration.
            this.Enabled = false;
            this.AssignedResources = new ResourceIdentityCollection();
            this.ExpectedDuration = System.TimeSpan.Zero;
            this.UserOperationWorkflow = null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether Enabled.
        /// </summary>
        /// <value>Enabled.</value>
        [DataMember(Name = "Enabled", Order = 1, IsRequired = false)]
        public bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the assigned resources.
        /// </summary>
        /// <value>The assigned resources.</value>
        [DataMember(Name = "AssignedResources", Order = 2, IsRequired = false)]
        public ResourceIdentityCollection AssignedResources
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the expected duration.
        /// </summary>
        /// <value>The expected duration.</value>
        [DataMember(Name = "ExpectedDuration", Order = 3, IsRequired = false)]
        public System.TimeSpan ExpectedDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the user operation workflow.
        /// </summary>
        /// <value>The user operation workflow.</value>
        [DataMember(Name = "UserOperationWorkflow", Order = 4, IsRequired = false)]
        public ProcessIdentity UserOperationWorkflow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Convers the data contract object to the respective core object.
        /// </summary>
        /// <returns>Converted object instance as Core Model.</returns>
        public virtual global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep ConvertToCoreModel()
        {
            var coreModelObject = new global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep();
            coreModelObject.Enabled = this.Enabled;
            coreModelObject.ExpectedDuration = this.ExpectedDuration;

            // A null AssignedResources is converted as an empty collection.
            var assignedResourceIdentities = (this.AssignedResources ?? new ResourceIdentityCollection()).ConvertToCoreModel();
            // An empty collection leaves the core AssignedResources at whatever the core
            // constructor sets. A new collection is made only when there is at least one identity.
            if (assignedResourceIdentities.Count > 0)
            {
                coreModelObject.AssignedResources = new global::DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                foreach (var resourceIdentity in assignedResourceIdentities)
                {
                    coreModelObject.AssignedResources.Add(resourceIdentity);
                }
            }

            if (this.UserOperationWorkflow != null)
            {
                // Null means no workflow, so the core property is left unset.
                coreModelObject.UserOperationWorkflow = this.UserOperationWorkflow.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to the respective data contract object.
        /// </summary>
        /// <param name="coreModelObject">Instance of a core object.</param>
        public virtual void ConvertFromCoreModel(global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Enabled = coreModelObject.Enabled;
            this.ExpectedDuration = coreModelObject.ExpectedDuration;
            // Converts into the existing collection instance, so AssignedResources must be
            // non-null before this call.
            this.AssignedResources.ConvertFromCoreModel(coreModelObject.AssignedResources);

            if (coreModelObject.UserOperationWorkflow != null)
            {
                // A fresh identity is made per call. A null core workflow leaves the current value
                // here unchanged; it is not cleared.
                this.UserOperationWorkflow = new ProcessIdentity();
                this.UserOperationWorkflow.ConvertFromCoreModel(coreModelObject.UserOperationWorkflow);
            }
        }
    }
}
