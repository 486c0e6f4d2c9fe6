/*
 * Carries the inputs for starting a job across the service contract and converts them to and from
 * the core ProcessInitialization. ConvertToCoreModel builds a fresh core object, copying each
 * input variable's Id and Value into a new core JobVariable, and passes StartDate through
 * unchanged. ConvertFromCoreModel does the reverse into this instance. The copying is done field
 * by field in both directions, so a field added to one variable type has to be added to both
 * loops.
 */
#region Namespaces

using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model.Processes;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Variables;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Contract Class for JobInitialization
    /// </summary>
    [DataContract(Name = "JobInitialization", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class JobInitialization : IExtensibleDataObject, ICoreModelConvertible<ProcessInitialization>
    {
        #region Constructor

        /// <summary>
        /// Intializes the new instance of JobInitialization
        /// </summary>
        public JobInitialization()
        {
            // DataContractSerializer does not run constructors, so this default holds only for
            // instances created in code; a null StartDate is copied to the core model as null.
            StartDate = null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and Set the Input Variables
        /// </summary>
        [DataMember(Name = "InputVariables", IsRequired = false, Order = 1)]
        public InputVariableCollection InputVariables
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and Set the Start Date
        /// </summary>
        [DataMember(Name = "StartDate", IsRequired = false, Order = 2)]
        public DateTime? StartDate
        {
            get;
            set;
        }

        /// <summary>
        /// Holds members of the incoming message that this contract does not define, so they
        /// survive a round trip through this object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Converts to Core Model.
        /// </summary>
        /// <returns>The initialization Object.</returns>
        public ProcessInitialization ConvertToCoreModel()
        {
            var jobInitialization = new ProcessInitialization();
            // When InputVariables is null, the core InputVariables is left as
            // ProcessInitialization sets it; an empty collection yields an empty core collection.
            if (InputVariables != null)
            {
                jobInitialization.InputVariables = new DalsaTix.Core.Model.Variables.JobVariableCollection();
                foreach (var jobVariable in InputVariables)
                {
                    var variable = new DalsaTix.Core.Model.Variables.JobVariable();
                    variable.Id = jobVariable.Id;
                    variable.Value = jobVariable.Value;
                    jobInitialization.InputVariables.Add(variable);
                }
            }
            jobInitialization.StartDate = StartDate;
            return jobInitialization;
        }
        
        /// <summary>
        /// Converts the actual Model from Core Model
        /// </summary>
        /// <param name="coreModelObject">The Core Model</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessInitialization coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // A null core collection leaves the current InputVariables untouched; otherwise a new
            // collection replaces it, so any earlier entries are discarded.
            if (coreModelObject.InputVariables != null)
            {
                InputVariables = new InputVariableCollection();
                foreach (var jobVariable in coreModelObject.InputVariables)
                {
                    var variable = new InputVariable();
                    variable.Id = jobVariable.Id;
                    variable.Value = jobVariable.Value;
                    InputVariables.Add(variable);
                }
            }
            StartDate = coreModelObject.StartDate;
        }

        #endregion
    }
}
