/*
 * Deploys end-condition events. Deploy returns the base deployment unchanged, and
 * DeployClientSideScript adds only a closing brace at indent level 5, which is valid script only
 * when an earlier statement opened the matching block.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    #region Using Directives

    #region System

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Forms;
    using DalsaTix.FormsServer.Html.Constants;

    #endregion

    #endregion

    public class EndConditionEventDeployer : FormEventDeployer
    {
        #region Constructor

        public EndConditionEventDeployer(FormAction formEvent, FormControl formControl) : base(formEvent, formControl)
        {
        }

        #endregion

        #region Public Methods

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // A null output is rejected here before the base deployment runs.
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput returnValue = base.Deploy(output);
            return returnValue;
        }

        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // This takes the same base step as Deploy and then adds the brace to that output.
            FormEventDeployerOutput returnValue = base.Deploy(output);
            //This is the default method includes It will add for all events.
            returnValue.ClientSideCode.AddCodeStatement("}", DalsaTix.Common.CodeGenerators.IndentLevel.Level5);
            return returnValue;
        }
        #endregion
    }
}
