/*
 * Generates the touch-cancel event script for a control. Digital signature controls subscribe
 * through addCanvasListener with 'touchcancel', while other controls subscribe through on with the
 * 'touchcancelkta' event name, so the two paths listen for differently named events while sharing
 * one handler. The handler takes evt, GetEventData wraps it into userData, and only the normal
 * success callback forwards it to dotNetCallBack.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class TouchCancelEventDeployer : EventDeployer
	{
		private const string EventParameters = "evt";
		private const string EventHandler = "{0}.on('touchcancelkta', onTouchCancel_{1}, this);";
		private const string CanvasEventHandler = "{0}.addCanvasListener('touchcancel', onTouchCancel_{1}, this);";
		private const string EventHandlerMethodName = "onTouchCancel_{0}";

		public TouchCancelEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
		{}

		public override string GetEventParameters()
		{
			return EventParameters;
		}

		public override string GetEventHandler(string controlName)
		{
			// ControlType decides which of the two templates is used. For example, control "Sig"
			// of type DigitalSignature gives '<var>.addCanvasListener('touchcancel',
			// onTouchCancel_Sig, this);'.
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

		public override string GetClientBatchOnSuccessCallbackCode()
		{
			return GenerateCallbackCode(false);
		}

		/// <summary>
		/// Called with true for the normal callback and with false for the client batch, where it
		/// returns no statements.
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
