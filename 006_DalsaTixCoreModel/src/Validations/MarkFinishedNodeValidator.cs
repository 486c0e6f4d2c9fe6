/*
 * Checks that a mark-finished node's input variables include at least one document or folder
 * variable known to the process. Validate searches the secure server, case and process collections
 * in that order and stops at the first hit. FindVariables does the matching by Identity.Id. If
 * input variables are null or no match is found, one MarkFinishedInvalidTarget error is added.
 */
namespace DalsaTix.Core.Model.Validations
{
    using System.Collections;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// The class is used to validate the MarkFinishedNode node.
    /// </summary>
    public class MarkFinishedNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkFinishedNodeValidator" /> class.
        /// </summary>
        /// <param name="node">A process node (not null).</param>
        /// <param name="process">Agility Process and Job data.</param>
        public MarkFinishedNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        /// <inheritdoc />
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);

            string errorMessage = string.Empty;
            // Starts as false, so null input variables or all-null collections end in the error.
            bool isValid = false;

            if (inputVariables != null)
            {
                if (secureServerVariables != null)
                {
                    isValid = this.FindVariables(secureServerVariables, inputVariables);
                }

                // The !isValid test skips the later searches once a match has been found.
                if (caseVariables != null && !isValid)
                {
                    isValid = this.FindVariables(caseVariables, inputVariables);
                }

                if (processVariables != null && !isValid)
                {
                    isValid = this.FindVariables(processVariables, inputVariables);
                }
            }

            if (!isValid)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MarkFinishedInvalidTarget), this.Node.Identity.Name);
                errorsList.Add(errorMessage);
            }
        }

        private bool FindVariables(VariableCollection variables, VariableCollection inputVariables)
        {
            // Only Document and Folder variables qualify; a variable of another type with the same
            // Id is not a match.
            var variablesList = variables.FindAll(v => v.VariableType == VariableType.Document || v.VariableType == VariableType.Folder);
            if (variablesList != null)
            {
                foreach (Variable variable in inputVariables)
                {
                    // Returns on the first input variable whose Id matches; an empty input
                    // collection yields false.
                    if (variablesList.Find(v => v.Identity.Id == variable.Identity.Id) != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
