namespace Agility.Sdk.Model.Processes.Test
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Variables;

    using CoreVariableModels = DalsaTix.Core.Model.Variables;
    using SDKConstants = Constants;

    /// <summary>
    /// Class represents Variable Value object.
    /// </summary>
    [DataContract(Name = "VariableValueAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableValueAction : ScriptAction, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableValueAction"/> class.
        /// </summary>
        public VariableValueAction()
        {
            Variable = new VariableValue3();
        }

        /// <summary>
        /// Gets or sets the variable.
        /// </summary>
        [DataMember(IsRequired = false, Order = 0, Name = "Variable")]
        public VariableValue3 Variable { get; set; }

        /// <summary>
        /// Converts the custom object to core model object.
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public override DalsaTix.Core.Model.Processes.Test.ScriptAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.Test.VariableValueAction actionDataType = new DalsaTix.Core.Model.Processes.Test.VariableValueAction();

            // The base fills the shared ScriptAction members into this instance; the cast holds
            // only if the base returns the object it was given.
            actionDataType = (DalsaTix.Core.Model.Processes.Test.VariableValueAction)base.ConvertToCoreModel(actionDataType);

            if (this.Variable != null)
            {
                // This empty value is replaced on the next line, so only the converted result
                // remains.
                actionDataType.Variable = new CoreVariableModels.VariableValue();
                actionDataType.Variable = this.Variable.ConvertToCoreModel();
            }

            return actionDataType;
        }

        /// <summary>
        /// Converts the core model object to vairable object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A core action of another ScriptAction type gives null here, and the Variable read
            // below then throws.
            var variableDataTypeValue = coreModelObject as DalsaTix.Core.Model.Processes.Test.VariableValueAction;
            
            base.ConvertFromCoreModel(variableDataTypeValue);

            if (variableDataTypeValue.Variable != null)
            {
                this.Variable = new VariableValue3();
                this.Variable.ConvertFromCoreModel(variableDataTypeValue.Variable);
            }
        }
    }
}
