/*
 * Generates client-side wiring for a 'mouseover' event: a subscription line, a handler taking evt,
 * event data that builds userData from evt, and two success callbacks. Digital signature controls
 * subscribe through addCanvasListener and all others through on. Only the normal callback emits
 * the dotNetCallBack call that hands the service result, userData and the form's data helper to
 * the client event executor.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class MouseOverEventDeployer : EventDeployer
	{
		private const string EventParameters = "evt";
		private const string EventHandler = "{0}.on('mouseover', onMouseOver_{1}, this);";
		private const string CanvasEventHandler = "{0}.addCanvasListener('mouseover', onMouseOver_{1}, this);";
		private const string EventHandlerMethodName = "onMouseOver_{0}";

		public MouseOverEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
		{}

		public override string GetEventParameters()
		{
			return EventParameters;
		}

		/// <summary>
		/// Both branches format with ControlVariableName and controlName, so for control "Box" the
		/// bound handler is onMouseOver_Box in either case.
		/// </summary>
		public override string GetEventHandler(string controlName)
		{
			if(ControlType == FormControlType.DigitalSignature)
				return string.Format(CultureInfo.InvariantCulture, CanvasEventHandler, ControlVariableName, controlName);
			return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		public override string GetEventHandlerMethodName(string controlName)
		{
			return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}

		public override string GetEventData()
		{
			var deployerOutput = new DeployerOutput();
			deployerOutput.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Two);
			deployerOutput.ClientSideCode.AddCodeStatement("userData.setEvtObj(evt);", IndentLevel.Two);

			return deployerOutput.ClientSideCode.Code;
		}

		public override string GetOnSuccessCallbackCode()
		{
			return GenerateCallbackCode(true);
		}

		/// <summary>
		/// Calls the shared helper with false, so no dotNetCallBack statement is produced on the
		/// client batch path.
		/// </summary>
		public override string GetClientBatchOnSuccessCallbackCode()
		{
			return GenerateCallbackCode(false);
		}

		/// <summary>
		/// Each call starts a fresh DeployerOutput, so repeated calls never accumulate statements.
		/// </summary>
		private string GenerateCallbackCode(bool processReturnValues)
		{
			var deployerOutput = new DeployerOutput();
			if (processReturnValues)
			{
				deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.None);
			}

			return deployerOutput.ClientSideCode.Code;
		}
	}
}
