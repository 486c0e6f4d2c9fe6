using System;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// Deploys the else branch of a form's conditional actions, with its client script closing the
    /// preceding condition block.
    /// </summary>
    public class ElseConditionActionDeployer : FormEventDeployer
    {

        /// <summary>
        /// Initializes an instance of <see cref="ElseConditionActionDeployer"/> with the specified <see cref=" FormAction"/>
        /// required to deploy a condition action.
        /// </summary>
        /// <param name="formEvent">
        /// The <see cref="FormAction"/> that contains the information required to deploy the condition form event.
        /// </param>
        /// <param name="formControl">
        /// The <see cref="FormControl"/> that the events belong to.
        /// </param>
        public ElseConditionActionDeployer(FormAction formEvent, FormControl formControl)
            : base(formEvent, formControl)
        {
        }

        /// <summary>
        /// Deploys the event to the form.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// The specified <paramref name="output"/> is a null reference.
        /// </exception>
        /// <param name="output">
        /// The <see cref="FormDeployerOutput"/> containing the deployer output.
        /// </param>
        /// <returns>
        /// A <see cref="FormEventDeployerOutput"/> that contains the elements used to build form events.
        /// </returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // Checked before the base call, so a null output raises ArgumentNullException named
            // "output".
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput formEventOutput = base.Deploy(output);

            return formEventOutput;
        }

        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // Ends the control with the closing bracket.
            FormEventDeployerOutput formEventOutput = base.Deploy(output);
            // The brace is added after everything the base output already holds, so it closes the
            // block opened before it; ConditionAction indent keeps it aligned with that
            // condition's opening line.
            formEventOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.ConditionAction);
            return formEventOutput;
        }
    }
}
