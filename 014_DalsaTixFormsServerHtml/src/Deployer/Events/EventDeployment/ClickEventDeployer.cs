/*
 * Emits the client-side script that wires a control's 'click' event to a generated handler taking
 * userData. On the normal success path the callback forwards the service result to the client
 * event executor, and the client-batch callback emits nothing.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class ClickEventDeployer : EventDeployer
	{
		private const string EventParameters = "userData";
		private const string EventHandler = "{0}.on('click', onButtonClick_{1}, this);";
		private const string EventHandlerMethodName = "onButtonClick_{0}";

		public ClickEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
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
		/// With true, adds one unindented statement that passes serviceResult, userData and the
		/// form's data helper to dotNetCallBack; userData is the handler's own parameter name from
		/// EventParameters. With false no statement is added.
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
