/*
 * Collects the script for all of a form's calculation rules into one output part. It runs only
 * when the form has a rule collection and the output reports a calculation rule token. Each rule
 * gets its own function text from CalculationRuleDeployer, appended in collection order.
 */
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// Calculation rules deployer class
    /// </summary>
    public class CalculationRulesDeployer
    {
        /// <summary>
        /// Deploys the specified output.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="form">The form.</param>
        public void Deploy(FormDeployerOutput output, Form form)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            ArgumentValidator.ValidateForNotNull("form", form);

            var calculationRulesOutput = new StringBuilder();

            if (form.CalculationRules != null && output.CalculationRuleTokenExists())
            {
                foreach (CalculationRule calculationRule in form.CalculationRules)
                {
                    CalculationRuleDeployer deployer = new CalculationRuleDeployer();
                    calculationRulesOutput.Append(deployer.Deploy(calculationRule));
                }

                // The combined text goes into the client-side code of a new FormDeployerOutput; an
                // empty rule collection still adds one with no code.
                FormDeployerOutput calculationRuleOutput = new FormDeployerOutput();
                calculationRuleOutput.ClientSideCode.Append(calculationRulesOutput.ToString());
                output.AddCalculationRulesOutput(calculationRuleOutput);
            }
        }
    }
}
