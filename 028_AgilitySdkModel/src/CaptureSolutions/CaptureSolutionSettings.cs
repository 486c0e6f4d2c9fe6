namespace Agility.Sdk.Model.CaptureSolutions
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.CaptureSolutions;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureSolutionSettings
    /// </summary>
    [DataContract(Name = "CaptureSolutionSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionSettings : IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSettings>
    {
        /// <summary>
        /// Initializes a new instance of the CaptureSolutionSettings class.
        /// </summary>
        public CaptureSolutionSettings()
        {
            // The collection is created up front because ConvertFromCoreModel uses it without a
            // null check.
            this.AllowedProcesses = new AllowedProcessCollection();
        }

        /// <summary>
        /// Gets or sets the AllowedProcesses property.
        /// </summary>
        /// <value>AllowedProcesses.</value>
        [DataMember(Name = "AllowedProcesses", Order = 0, IsRequired = false)]
        public AllowedProcessCollection AllowedProcesses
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
        public global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSettings ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSettings coreModelObject = new global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSettings();
            // A null collection here gives the core settings whatever AllowedProcesses its
            // constructor provides.
            if (this.AllowedProcesses != null)
            {
                // This call fills the core object's own collection rather than assigning one, so
                // the core constructor must supply AllowedProcesses.
                this.AllowedProcesses.ConvertCollectionToCoreModel(coreModelObject.AllowedProcesses);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to the respective data contract object.
        /// </summary>
        /// <param name="coreModelObject">Instance of a core object.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converts into the existing instance. If a caller nulled AllowedProcesses, this call
            // throws.
            this.AllowedProcesses.ConvertFromCoreModel(coreModelObject.AllowedProcesses);
        }
    }
}
