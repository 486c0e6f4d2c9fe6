/*
 * Wires a control's 'change' event to a generated onDateChanged_ handler that receives userData,
 * and builds the two success callbacks. The normal callback hands the service result to the client
 * event executor, and the client-batch callback is empty.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class DateChangedEventDeployer : EventDeployer
	{
		private const string EventParameters = "userData";
		/// <summary>
		/// This is the same 'change' event name the radio button deployer uses; only the
		/// onDateChanged_ prefix plus the {1} suffix keep the handlers apart per control.
		/// </summary>
		private const string EventHandler = "{0}.on('change', onDateChanged_{1}, this);";
		private const string EventHandlerMethodName = "onDateChanged_{0}";

		public DateChangedEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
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
		/// Only true emits the dotNetCallBack statement, unindented; false leaves the output with
		/// no statements.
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
