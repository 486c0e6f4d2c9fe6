namespace DalsaTix.FormsServer.Html.Events
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Controls;

    /// <summary>
    /// Class GetAttributesEventDeployer.
    /// </summary>
    public class GetAttributesEventDeployer : DotNetEventDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetAttributesEventDeployer" /> class.
        /// </summary>
        /// <param name="formEvent">The form event.</param>
        /// <param name="formControl">The form control associated to this event.</param>
        /// <param name="form">The form that owns this event</param>
        /// <param name="sessionVariables">The server session variables used by this event</param>
        public GetAttributesEventDeployer(
            FormAction formEvent,
            FormControl formControl,
            Core.Model.Forms.Form form,
            SessionVariableCollection sessionVariables)
            : base(formEvent, formControl, form, sessionVariables)
        {
        }

        #region Deploy

        /// <summary>
        /// This method validates the parameters and save the deployed code to the specified output.
        /// </summary>
        /// <param name="output">Target form output that the deployed code is written to.</param>
        /// <returns>The full client-side function name that should be invoked to raise this event.</returns>
        public override FormEventDeployerOutput Deploy(Forms.FormDeployerOutput output)
        {
            // All deployment is delegated to DotNetEventDeployer, and this class adds no code of
            // its own. Attribute lookup therefore behaves like any other server-call action built
            // from the same event, control, form and session variables.
            return base.Deploy(output);
        }

        /// <summary>
        /// This method validates the parameters and save the deployed code to <see cref="FormDeployerOutput.ClientSideCode"/>.
        /// The default <see cref="FormDeployerOutput.CodeSegmentPlaceholders"/> are used to specify where the code will be written.
        /// Override this method in the <see cref="FormControlHtmlAdapter{TFormControl,TControlProperty}"/> to override the default behavior.
        /// </summary>
        /// <param name="output">Target form output that the deployed code is written to</param>
        /// <returns>The full client-side function name that should be invoked to raise this event.</returns>
        public override FormEventDeployerOutput DeployClientSideScript(Forms.FormDeployerOutput output)
        {
            // The client-side call script comes unchanged from the base class. The returned output
            // names the client function that raises this event.
            return base.DeployClientSideScript(output);
        }

        /// <summary>
        /// This method validates the parameters and save the deployed code to the specified output.
        /// </summary>
        /// <param name="eventDeployerOutput">Target event deployer output that the deployed code is written to.</param>
        protected override void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
        {
            // The server-side part is also the base behaviour, so any change to
            // DotNetEventDeployer applies directly to attribute lookup.
            base.DeployServerSideCode(eventDeployerOutput);
        }

        #endregion
    }
}
