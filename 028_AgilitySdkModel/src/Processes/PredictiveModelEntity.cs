namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.PredictiveModelEntity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PredictiveModelEntity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PredictiveModelEntity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.PredictiveModelEntity>
    {
        /// <summary>
        /// Gets or sets the process ID.
        /// </summary>
        [DataMember(Name = "ProcessID", Order = 1, IsRequired = false)]
        public string ProcessID { get; set; }

        /// <summary>
        /// Gets or sets the process version.
        /// </summary>
        [DataMember(Name = "ProcessVersion", Order = 2, IsRequired = false)]
        public double ProcessVersion { get; set; }

        /// <summary>
        /// Gets or sets the score rules.
        /// </summary>
        [DataMember(Name = "ScoreRules", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessScoreRuleData ScoreRules { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.PredictiveModelEntity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.PredictiveModelEntity();
            coreModelObject.ProcessID = this.ProcessID;
            coreModelObject.ProcessVersion = this.ProcessVersion;
            if (this.ScoreRules != null)
            {
                coreModelObject.ScoreRules = this.ScoreRules.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.PredictiveModelEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ProcessID = coreModelObject.ProcessID;
            this.ProcessVersion = coreModelObject.ProcessVersion;
            if (coreModelObject.ScoreRules != null)
            {
                this.ScoreRules = new Agility.Sdk.Model.Processes.ProcessScoreRuleData();
                this.ScoreRules.ConvertFromCoreModel(coreModelObject.ScoreRules);
            }
        }
    }
}
