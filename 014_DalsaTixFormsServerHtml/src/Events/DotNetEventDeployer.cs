using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Deployer.Events;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// Handles deploying generated code for a dot net event type form event.
    /// </summary>
    public class DotNetEventDeployer : FormEventDeployer
    {
        #region Private Fields

        /// <summary>
        /// Server side event deployment helper
        /// </summary>
        private ServerEventDeployer evtDeploymentHelper;

        /// <summary>
        /// Session variable collection
        /// </summary>
        private SessionVariableCollection sessionVariables;

        #endregion

        #region Constructors

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="formEvent">Event that will be deployed.</param>
		/// <param name="formControl">Control that event originates from.</param>
		/// <param name="form">The form object.</param>
        /// <param name="sessionVariables">Session variables</param>
		public DotNetEventDeployer(FormAction formEvent, FormControl formControl, DalsaTix.Core.Model.Forms.Form form, SessionVariableCollection sessionVariables)
			: base(formEvent, formControl)
		{
			// The helper is bound to the form here and reused for both client and server code
			// generation.
			this.evtDeploymentHelper = new ServerEventDeployer(form);
            this.sessionVariables = sessionVariables;
		}
	
		#endregion

		#region Methods Overridden From FormEventDeployer

        /// <summary>
        /// Generates client side and server side code for an event.
        /// </summary>
        /// <param name="output">The output object.</param>
        /// <returns>Returns FormEventDeployerOutput </returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // Validated before base.Deploy so a null output fails with a named argument error.
            ArgumentValidator.ValidateForNotNull("output", output);

            // The base output is created first because the server-side method is written into its
            // ServerSideCode.
            var result = base.Deploy(output);
            DeployServerSideCode(result);
            // The client-side event method goes into a separate output registered through
            // output.AddDotNetEvents, not into the returned result.
            DeployClientSideDotNetEventMethod(output);

            return result;
        }

		/// <summary>
		/// Deploys the client side script to execute the event. Generates "dotNetCallBack" input call in the form html.
		/// </summary>
		/// <param name="output">Object to return generated code.</param>
		/// <returns>Code to be put in the FormDeployer.FormEvents property.</returns>
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
		{
            // Only the method call is generated here; the event method and server code come from
            // Deploy.
            var result = base.Deploy(output);
			evtDeploymentHelper.GenerateClientSideMethodCall(result.ClientSideCode, FormEvent);
            return result;
		}

		/// <summary>
		/// Deploys the server side script to execute the event.
		/// </summary>
		/// <param name="eventDeployerOutput">Event deployer output object</param>
        protected override void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
		{
			ArgumentValidator.ValidateForNotNull("eventDeployerOutput", eventDeployerOutput);
            // Session variables are passed so the generated server method can use them.
            evtDeploymentHelper.GenerateServerSideEventMethod(eventDeployerOutput.ServerSideCode, FormEvent, sessionVariables);
		}

		/// <summary>
		/// Deploys client side code needed to execute the event on the server.
		/// </summary>
        /// <param name="output">The form deployer output object.</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DotNetEvents", Justification = "DotNetEvents is the correct name")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.Append(System.String)", Justification="I want to use the constant!")]
        protected virtual void DeployClientSideDotNetEventMethod(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            // A fresh base output is used so the event method code is kept apart from the result
            // returned by Deploy.
            var result = base.Deploy(output);

            // Create the client side method to execute on the service result callback.
            evtDeploymentHelper.GenerateClientSideEventMethod(result.ClientSideCode, FormEvent);

            // Append the deployed assembly marker.  Place-holder to be replaced with the deployed assembly path after the code is deployed.
            result.ClientSideCode.Append("@DotNetEvents@");

            // Registered on the form output rather than returned, so callers of Deploy do not see
            // this code in its result.
            output.AddDotNetEvents(result);
        }

		#endregion
    }
}
