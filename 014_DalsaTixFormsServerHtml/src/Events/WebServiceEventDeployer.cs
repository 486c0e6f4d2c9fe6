/*
 * Deploys a web service form event by delegating code generation to a ServerEventDeployer built
 * from the form. Deploy writes the server-side event method, including the session variables, into
 * the output it returns, and separately registers a client-side method definition on the shared
 * output through AddWebServiceEvents. DeployClientSideScript returns a fresh base output holding
 * only the client call.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Deployer.Events;
using DalsaTix.FormsServer.Html.Forms;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.FormsServer.Html.Events
{
	///<summary>
	/// Web Service Event deployment.
	///</summary>
	public class WebServiceEventDeployer : FormEventDeployer
	{
		/// <summary>
		/// Created once per deployer from the form; server method, client method and client call
		/// are all generated through it.
		/// </summary>
		private ServerEventDeployer evtDeploymentHelper;
		private SessionVariableCollection sessionVariables;

		///<summary>
		/// Constructor
		///</summary>
		public WebServiceEventDeployer(FormAction formEvent, FormControl formControl, Core.Model.Forms.Form form, SessionVariableCollection sessionVariables)
			: base(formEvent, formControl)
		{
			evtDeploymentHelper = new ServerEventDeployer(form);
			this.sessionVariables = sessionVariables;
		}
		///<summary>
		///Implements the Events Deployment
		///</summary>
		public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
		{
			ArgumentValidator.ValidateForNotNull("output", output);

			FormEventDeployerOutput eventOutput = base.Deploy(output);
			this.DeployServerSideCode(eventOutput);

			// Builds its own base output, so the client method definition is not part of the
			// returned eventOutput.
			this.DeployClientSideWebServiceEventMethod(output);

			return eventOutput;
		}

		///<summary>
		///Deploys the Client Side call of the Server Side Events
		///</summary>
		public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
		{
			FormEventDeployerOutput eventOutput = base.Deploy(output);

			this.evtDeploymentHelper.GenerateClientSideMethodCall(eventOutput.ClientSideCode, FormEvent);

			return eventOutput;
		}

		///<summary>
		///Deploy the event implementations, i.e. Actions/Rules.
		///</summary>
		protected override void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
		{
			ArgumentValidator.ValidateForNotNull("eventDeployerOutput", eventDeployerOutput);

			this.evtDeploymentHelper.GenerateServerSideEventMethod(eventDeployerOutput.ServerSideCode, FormEvent, this.sessionVariables);
		}

		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
			MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.Append(System.String)",
			Justification = "I want to use the constant!")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "WebServiceEvents", Justification = "WebServiceEvents is the correct name")]
		private void DeployClientSideWebServiceEventMethod(FormDeployerOutput output)
		{
			// A separate base output keeps this definition apart from the event output that Deploy
			// returns.
			FormEventDeployerOutput methodDef = base.Deploy(output);

			this.evtDeploymentHelper.GenerateClientSideEventMethod(methodDef.ClientSideCode, FormEvent);

			// The @WebServiceEvents@ marker is appended unreplaced after the definition.
			methodDef.ClientSideCode.Append("@WebServiceEvents@");
			output.AddWebServiceEvents(methodDef);
		}
	}
}
