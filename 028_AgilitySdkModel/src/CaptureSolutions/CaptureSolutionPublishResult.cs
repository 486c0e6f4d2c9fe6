namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.CaptureSolutions;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Common.Validation;
    
    /// <summary>
    /// CaptureSolutionPublishResult
    /// </summary>
    [DataContract(Name = "CaptureSolutionPublishResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionPublishResult : IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionPublishResult>
    {
        /// <summary>
        /// Initializes a new instance of the CaptureSolutionPublishResult class.
        /// </summary>
        public CaptureSolutionPublishResult()
        {
            // The summary is created up front because both conversions dereference it without a
            // null check; setting it to null makes either conversion throw.
            this.CaptureSolutionSummary = new CaptureSolutionSummary();
            // Null means no process. Both conversions skip it, so a missing process stays null in
            // both directions.
            this.AssociatedProcess = null;
        }

        /// <summary>
        /// Gets or sets the CaptureSolutionSummary property.
        /// </summary>
        /// <value>CaptureSolutionSummary.</value>
        [DataMember(Name = "CaptureSolutionSummary", Order = 0, IsRequired = false)]
        public CaptureSolutionSummary CaptureSolutionSummary
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AssociatedProcess property.
        /// </summary>
        /// <value>AssociatedProcess.</value>
        [DataMember(Name = "AssociatedProcess", Order = 1, IsRequired = false)]
        public ProcessWithData AssociatedProcess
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
        public global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionPublishResult ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionPublishResult coreModelObject =
                           new global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionPublishResult();
            // No null check here. A caller that clears CaptureSolutionSummary gets an exception
            // rather than a result without a summary.
            coreModelObject.CaptureSolutionSummary = this.CaptureSolutionSummary.ConvertToCoreModel();
            if (AssociatedProcess != null)
            {
                coreModelObject.AssociatedProcess = AssociatedProcess.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to the respective data contract object.
        /// </summary>
        /// <param name="coreModelObject">Instance of a core object.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionPublishResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converts into the existing summary instance instead of replacing it, so that
            // instance has to exist already.
            this.CaptureSolutionSummary.ConvertFromCoreModel(coreModelObject.CaptureSolutionSummary);
            if (coreModelObject.AssociatedProcess != null)
            {
                // A new ProcessWithData is made on each call. If the core object has no process,
                // any value already held here is left as it was.
                AssociatedProcess = new ProcessWithData();
                AssociatedProcess.ConvertFromCoreModel(coreModelObject.AssociatedProcess);
            }
        }
    }
}
