namespace DalsaTix.FormsServer.Html.Events
{
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Forms;

    /// <summary>
    /// Represents the SetLanguageFromJob event deployer.
    /// </summary>
    public class SetLanguageFromJobEventDeployer : DotNetEventDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetLanguageFromJobEventDeployer" /> class.
        /// </summary>
        /// <param name="formEvent">The current form action.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The form instance.</param>
        /// <param name="sessionVariables">The session variable of the event.</param>
        public SetLanguageFromJobEventDeployer(
            FormAction formEvent,
            FormControl formControl,
            Form form,
            SessionVariableCollection sessionVariables)
            : base(formEvent, formControl, form, sessionVariables)
        {
            // Iterate the output parameter of the class constructor.
            if (FormEvent != null)
            {

                // Only parameters whose Direction string equals the Out enum name are rebound;
                // input parameters keep their own field mapping. The comparison is ordinal and
                // case-sensitive.
                foreach (Parameter parameter in FormEvent.Method.Parameters)
                {
                    // Change the field for the out put parameter. We need this to save this into the client context later.
                    if (string.Equals(parameter.Direction, ParameterDirection.Out.ToString()))
                    {
                        // Every output parameter is pointed at the language selector field, so the
                        // job's language result lands there when client context is saved. Any
                        // field chosen at design time is overwritten.
                        parameter.Field = "SELECTOR_LANGUAGE";
                    }
                }
            }
        }

        /// <summary>
        /// Deploys the given event.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <returns>The event deployer output.</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // The overrides below add nothing of their own; only the constructor's rebinding of
            // output fields sets this deployer apart from its base.
            return base.Deploy(output);
        }

        /// <summary>
        /// Deploys the client side script.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <returns>The event deployer output.
        /// </returns>
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            return base.DeployClientSideScript(output);
        }

        /// <summary>
        /// Deploys the server side code.
        /// </summary>
        /// <param name="eventDeployerOutput">The event deployer output.</param>
        protected override void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
        {
            // Base DotNet event Deployer will generate the CLR component    
            base.DeployServerSideCode(eventDeployerOutput);
        }
    }
}
