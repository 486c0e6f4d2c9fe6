#region Usings

using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Common.CodeGenerators;
#endregion

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// This class is used to generate the client code required for the SetAttribute Event
    /// </summary>
    public class SetAttributesEventDeployer : DotNetEventDeployer
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SetAttributesEventDeployer" /> class.
        /// </summary>
        /// <param name="formEvent">The form event.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The current form.</param>
        /// <param name="sessionVariables">The session variable.</param>
        public SetAttributesEventDeployer(FormAction formEvent, FormControl formControl, Form form, SessionVariableCollection sessionVariables) : base(formEvent, formControl, form, sessionVariables) { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Used to deploy the control
        /// </summary>
        /// <param name="output">Parameter is of type FormDeployerOutput</param>
        /// <returns>The event deployer output</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // Adds nothing to DotNetEventDeployer. Deployment, the browser script and the server
            // code all come from the general .NET event generation, so a change there changes
            // set-attribute events too.
            FormEventDeployerOutput eventDeployerOutput = base.Deploy(output);

            return eventDeployerOutput;
        }

        /// <summary>
        /// This method is used to generate the client context code for the set attributes control
        /// </summary>
        /// <param name="output">Parameter is of type FormDeployerOutput</param>
        /// <returns>Formatted client context code</returns>
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // The browser script is exactly what the base class produces for the form, control and
            // session variables given to the constructor.
            FormEventDeployerOutput eventDeployerOutput = base.DeployClientSideScript(output);
            return eventDeployerOutput;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method is used to generate the server code for the set attributes event
        /// </summary>
        /// <param name="eventDeployerOutput">Parameter is of type FormEventDeployerOutput</param>
        protected override void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
        {
            // The server code is left entirely to the base class; this override exists only to
            // keep the same entry point as the other event deployers.
            base.DeployServerSideCode(eventDeployerOutput);
        }
       #endregion
    }
}
