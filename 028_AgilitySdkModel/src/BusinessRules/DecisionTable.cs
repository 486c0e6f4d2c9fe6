using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a decision table.
    /// </summary>
    [DataContract(Name = "DecisionTable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DecisionTable : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DecisionTable>
    {
        /// <summary>
        /// Initializes a new instance of the DecisionTable class 
        /// by using default values.
        /// </summary>
        public DecisionTable()
        {
            // DataContractSerializer skips this constructor, so these defaults apply only to
            // instances built in code.
            DecisionTableConditions = new DecisionTableConditionCollection();
            ProcessData = new ProcessData();
            Variables = new Variables.VariableCollection();
            DecisionTableData = new DecisionTableData();
        }

        /// <summary>
        /// Gets or sets the conditions for the decision table.
        /// </summary>
        [DataMember(Name = "DecisionTableConditions", Order = 0, IsRequired = false)]
        public DecisionTableConditionCollection DecisionTableConditions { get; set; }

        /// <summary>
        /// Gets or sets the decision table data.
        /// </summary>
        [DataMember(Name = "DecisionTableData", Order = 1, IsRequired = false)]
        public DecisionTableData DecisionTableData { get; set; }

        /// <summary>
        /// Gets or sets the process data for the decision table.
        /// </summary>
        [DataMember(Name = "ProcessData", Order = 2, IsRequired = false)]
        public ProcessData ProcessData { get; set; }

        /// <summary>
        /// Gets or sets the variables used by the condition parts, outputs, and decision table.
        /// </summary>
        [DataMember(Name = "Variables", Order = 3, IsRequired = false)]
        public Variables.VariableCollection Variables { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets an extension object to pass transparently through system serialization roundtrip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion IExtensibleDataObject Members

        #region ICoreModelConvertible Contracts

        /// <summary>
        /// Converts the current SDK model to a core model.
        /// </summary>
        /// <returns>The converted core model.</returns>
        public DalsaTix.Core.Model.BusinessRules.DecisionTable ConvertToCoreModel()
        {
            // All four members are dereferenced with no null check, so each must be set before
            // conversion. A deserialized table that lacks any of them fails here with
            // NullReferenceException.
            var coreModelObject = new DalsaTix.Core.Model.BusinessRules.DecisionTable();
            DecisionTableConditions.ConvertCollectionToCoreModel(coreModelObject.DecisionTableConditions);
            // The data and process objects are replaced with fresh core objects, while conditions
            // and variables are copied into collections the core constructor made.
            coreModelObject.DecisionTableData = this.DecisionTableData.ConvertToCoreModel();
            coreModelObject.ProcessData = ProcessData.ConvertToCoreModel();
            this.Variables.ConvertCollectionToCoreModel(coreModelObject.Variables);
            return coreModelObject;
        }

        /// <summary>
        /// Populates the SDK model from the specified core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DecisionTable coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection leaves the matching SDK collection unchanged.
            if (coreModelObject.DecisionTableConditions != null)
            {
                DecisionTableConditions.ConvertFromCoreModel(coreModelObject.DecisionTableConditions);
            }

            // The core DecisionTableData is passed on with no null check, so
            // DecisionTableData.ConvertFromCoreModel decides what a null value does. The SDK
            // object itself must be non-null.
            this.DecisionTableData.ConvertFromCoreModel(coreModelObject.DecisionTableData);
            if (coreModelObject.Variables != null)
            {
                this.Variables.ConvertFromCoreModel(coreModelObject.Variables);
            }

            if (coreModelObject.ProcessData != null)
            {
                ProcessData.ConvertFromCoreModel(coreModelObject.ProcessData);
            }
        }

        #endregion ICoreModelConvertible Contracts
    }
}
