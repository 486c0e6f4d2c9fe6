/*
 * Wires the 'change' event of a radio button list control to a generated onRBListChanged_ handler
 * that takes userData. On the normal success path the service result, userData and the form's data
 * helper go to dotNetCallBack, and on the client-batch path nothing is emitted.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class RadioButtonChangeEventDeployer : EventDeployer
	{
		private const string EventParameters = "userData";
		/// <summary>
		/// For control "Choice" this yields '&lt;ControlVariableName&gt;.on('change',
		/// onRBListChanged_Choice, this);', which matches GetEventHandlerMethodName("Choice").
		/// </summary>
		private const string EventHandler = "{0}.on('change', onRBListChanged_{1}, this);";
		private const string EventHandlerMethodName = "onRBListChanged_{0}";

		public RadioButtonChangeEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
		{}

		public override string GetEventParameters()
		{
			return EventParameters;
		}

		public override string GetEventHandler(string controlName)
		{
			return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		public override string GetEventHandlerMethodName(string controlName)
		{
			return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}

		public override string GetOnSuccessCallbackCode()
		{
			return GenerateCallbackCode(true);
		}

		public override string GetClientBatchOnSuccessCallbackCode()
		{
			return GenerateCallbackCode(false);
		}

		/// <summary>
		/// The flag decides the whole output: true gives one unindented dotNetCallBack statement
		/// and false gives none. A new DeployerOutput per call keeps the results independent.
		/// </summary>
		private string GenerateCallbackCode(bool processReturnValues)
		{
			var deployerOutput = new DeployerOutput();
			if(processReturnValues)
			{
				deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.None);
			}

			return deployerOutput.ClientSideCode.Code;
		}
	}
}
