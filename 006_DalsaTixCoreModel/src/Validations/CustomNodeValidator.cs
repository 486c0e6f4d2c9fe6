using System.Collections;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Validations
{
    /// <summary>
    /// Base of the validators that check the parameter mapping of a .NET based node of one design
    /// time type. CustomNodeValidatorFactory picks the validator for the node's type.
    /// </summary>
    public abstract class CustomNodeValidator
    {
        protected CustomNodeValidator(DotNetActivity node, ProcessSummary process)
        {
            this.Node = node;
            this.Process = process;
        }

        /// <summary>
        /// Gets the node being validated.
        /// </summary>
        public DotNetActivity Node { get; private set; }

        /// <summary>
        /// Gets the process the node belongs to.
        /// </summary>
        public ProcessSummary Process { get; private set; }

        /// <summary>
        /// Adds to errorsList one message for each problem found in the node's parameter mapping.
        /// The base finds none; each validator adds the checks of its node type.
        /// </summary>
        public virtual void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            string paramsMappingXML,
            VariableCollection inputVariables)
        {
        }
    }
}
