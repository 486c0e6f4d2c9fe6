/*
 * Database query events add no behaviour of their own here. The constructor passes the action,
 * control, form and session variables to DotNetEventDeployer, and each override calls the matching
 * base method unchanged. The generated client script and server-side code are therefore the same
 * as the base class produces.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;

    public class DBQueryEventDeployer : DotNetEventDeployer
    {
        public DBQueryEventDeployer(
            FormAction formEvent,
            FormControl formControl,
            Form form,
            SessionVariableCollection sessionVariables)
            : base(formEvent, formControl, form, sessionVariables)
        {
        }

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            return base.Deploy(output);
        }

        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            return base.DeployClientSideScript(output);
        }

        /// <summary>
        /// Calling the base keeps the inherited server-side step, so eventDeployerOutput is filled
        /// exactly as DotNetEventDeployer fills it.
        /// </summary>
        protected override void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
        {
            base.DeployServerSideCode(eventDeployerOutput);
        }
    }
}
