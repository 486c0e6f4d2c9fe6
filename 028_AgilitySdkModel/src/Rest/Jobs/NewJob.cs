using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Rest.Capture;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;
namespace Agility.Sdk.Model.Rest.Jobs
{
    /// <summary>
    /// Collection of InputVariables
    /// </summary>
    [CollectionDataContract(Name = "InputVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class InputVariableCollection : BaseCollection<InputVariable>
    {
        /// <summary>
        /// Convert to SDK InputVariableCollection
        /// </summary>
        /// <returns>Agility.Sdk.Model.Variables.InputVariableCollection</returns>
        public Agility.Sdk.Model.Variables.InputVariableCollection Convert()
        {
            // Builds a new server-side collection with one copy per item, so later changes to this
            // collection do not affect the result. An empty collection gives an empty result.
            Agility.Sdk.Model.Variables.InputVariableCollection sdkIVC = new Agility.Sdk.Model.Variables.InputVariableCollection();
            foreach (InputVariable iv in this)
            {
                // Only Id and Value are carried across; each value stays the string form taken
                // from the request.
                Agility.Sdk.Model.Variables.InputVariable x = new Agility.Sdk.Model.Variables.InputVariable();
                x.Id = iv.Id;
                x.Value = iv.Value;
                sdkIVC.Add(x);
            }
            return sdkIVC;
        }

        /// <summary>
        /// This method converts from Gateway Variable Collection to REST SDK Variable Collection
        /// </summary>
        /// <param name="sdkInputVariables"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Variables.InputVariableCollection sdkInputVariables)
        {
            // A null source throws here. An empty source adds nothing, and any existing items are
            // kept, so converted items are appended after them.
            ArgumentValidator.ValidateForNotNull("sdkInputVariables", sdkInputVariables);
            foreach (Agility.Sdk.Model.Variables.InputVariable sdkInputVariable in sdkInputVariables)
            {
                InputVariable restInputVariable = new InputVariable();

                restInputVariable.ConvertToRestSdk(sdkInputVariable);

                this.Add(restInputVariable);
            }
        }

        /// <summary>
        /// Converts gateway output variables to REST SDK variables (Id and Value as text), the
        /// form in which a saved or completed activity carries its outputs.
        /// </summary>
        /// <param name="sdkOutputVariables"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Variables.OutputVariableCollection sdkOutputVariables)
        {
            ArgumentValidator.ValidateForNotNull("sdkOutputVariables", sdkOutputVariables);
            foreach (Agility.Sdk.Model.Variables.OutputVariable sdkOutputVariable in sdkOutputVariables)
            {
                this.Add(new InputVariable
                {
                    Id = sdkOutputVariable.Id,
                    Value = Rest.Variables.RestVariableConverter.ConvertObjectValueToString(sdkOutputVariable.Value)
                });
            }
        }
    }

    /// <summary>
    /// An incremental variable
    /// </summary>
    public class InputVariable
    {
        /// <summary>
        /// Value starts empty rather than null, so a variable created without a value still
        /// satisfies the Required Value rule.
        /// </summary>
        public InputVariable()
        {
            this.Value = string.Empty;
        }

        /// <summary>
        /// Gets or sets the variable identifier
        /// </summary>
        [DataMember]
        [Required]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Variable value
        /// </summary>
        [DataMember]
        [Required]
        public string Value { get; set; }

        /// <summary>
        /// This method converts from Gateway Variable to REST SDK Variable
        /// </summary>
        /// <param name="sdkInputVariable"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Variables.InputVariable sdkInputVariable)
        {
            // The source variable's value is an object and is turned into text by
            // RestVariableConverter, so this contract always carries values as strings.
            ArgumentValidator.ValidateForNotNull("sdkInputVariable", sdkInputVariable);

            this.Id = sdkInputVariable.Id;
            this.Value = Rest.Variables.RestVariableConverter.ConvertObjectValueToString(sdkInputVariable.Value);
        }
    }
    
    /// <summary>
    /// The job initialization
    /// </summary>
    [DataContractAttribute(Name = "JobInitialization", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobInitialization
    {
        /// <summary>
        /// Gets or sets a collection of input variables
        /// </summary>
        [DataMember]
        public InputVariableCollection InputVariables { get; set; }
    }

    /// <summary>
    /// A new job initiated by a new case process with new variables.
    /// </summary>
    [DataContractAttribute(Name = "NewJob", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewJob
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Process version ID
        /// </summary>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the Process name
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the job's initialization variables
        /// </summary>
        [DataMember]
        public JobInitialization JobInitialization { get; set; }

        /// <summary>
        /// Gets or sets a collection of newDocuments to include in the newJob
        /// </summary>
        [DataMember]
        public NewDocumentCollection Documents { get; set; }

        /// <summary>
        /// Gets or sets a collection of folderfields to include in the newJob
        /// </summary>
        [DataMember]
        public RuntimeFieldCollection FolderFields { get; set; }


        #endregion

    }
}
