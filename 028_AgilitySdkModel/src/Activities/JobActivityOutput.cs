namespace Agility.Sdk.Model.Activities {
    using System;
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Variables;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Describes information resulting from the processing of this activity for the certain user.<br />
    /// The properties are optional.
    /// </summary>
    [DataContract(Name = "JobActivityOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivityOutput> {
        /// <summary>
        /// Gets or sets the cost of the activity.
        /// </summary>
        [DataMember(Name = "Cost", Order = 1, IsRequired = false)]
        public double? Cost { get; set; }

        /// <summary>
        /// Gets or sets the collection of output variables.
        /// </summary>
        [DataMember(Name = "OutputVariables", Order = 2, IsRequired = false)]
        public OutputVariableCollection OutputVariables { get; set; }

        /// <summary>
        /// Gets or sets the time that the output was set.
        /// </summary>
        [DataMember(Name = "SetTime", Order = 3, IsRequired = false)]
        public DateTime? SetTime { get; set; }

        /// <summary>
        /// Gets or sets the logging data for this activity.
        /// </summary>
        [DataMember(Name = "LoggingData", Order = 4, IsRequired = false)]
        public string LoggingData { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts  this.
        /// </summary>
        /// <returns>Returns a Job Activity Output core model.</returns>
        public DalsaTix.Core.Model.Activities.JobActivityOutput ConvertToCoreModel() {
            var result = new DalsaTix.Core.Model.Activities.JobActivityOutput();

            // The core output always gets a non-null variable collection, empty when this object
            // has no OutputVariables.
            result.OutputVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
            if (this.OutputVariables != null) {
                result.OutputVariables = this.OutputVariables.ConvertToVariableCoreModel();
            }

            result.Cost = this.Cost;
            result.SetTime = this.SetTime;
            result.LoggingData = this.LoggingData;
            return result;
        }

        /// <summary>
        /// Converts the corresponding coreModelObject to the csdk version.
        /// </summary>
        /// <param name="coreModelObject">The core model object (can be <code>null</code>).</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityOutput coreModelObject) {
            // A null argument leaves this object unchanged and throws nothing, unlike the other
            // ConvertFromCoreModel methods here.
            if (coreModelObject != null) {
                // A new collection replaces any existing OutputVariables, so variables set earlier
                // on this object are dropped.
                this.OutputVariables = new OutputVariableCollection();
                this.OutputVariables.ConvertFromVariableCoreModel(coreModelObject.OutputVariables);
                this.Cost = coreModelObject.Cost;
                this.SetTime = coreModelObject.SetTime;
                this.LoggingData = coreModelObject.LoggingData;
            }
        }
    }
}
