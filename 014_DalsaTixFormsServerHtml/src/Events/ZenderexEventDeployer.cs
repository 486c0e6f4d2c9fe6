using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Forms;
using Form = DalsaTix.Core.Model.Forms.Form;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// This is the deployer for the Zenderex! event.
    /// </summary>
    public class ZenderexEventDeployer : DotNetEventDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZenderexEventDeployer"/> class.
        /// </summary>
        /// <param name="formEvent"></param>
        /// <param name="formControl"></param>
        /// <param name="form"></param>
        /// <param name="sessionVariables"></param>
        public ZenderexEventDeployer(FormAction formEvent, FormControl formControl, Form form, SessionVariableCollection sessionVariables) : base(formEvent, formControl, form, sessionVariables)
        {
           
        }

        /// <summary>
        /// Deploys the event.
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // Deployment is left entirely to DotNetEventDeployer, and this class adds nothing of
            // its own for Zenderex! events.
            return base.Deploy(output);
        }

        /// <summary>
        /// This is to deploy a Zenderex! event script.
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // The client script is the base script unchanged, and the same output object is passed
            // straight through.
            return base.DeployClientSideScript(output);
        }

        protected override void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
        {
            // Server-side handling is the standard DotNetEventDeployer code, so Zenderex! events
            // are processed like any other .NET event.
            base.DeployServerSideCode(eventDeployerOutput);
        }
    }
}
