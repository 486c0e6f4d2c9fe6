/*
 * Generates the touch-leave event script. A digital signature control gets an addCanvasListener
 * call for 'touchleave', and any other control gets an on call for 'touchleavekta'. In both cases
 * the handler is onTouchLeave_ plus the control name and takes evt, which GetEventData places into
 * a userData EventParams object. The normal success callback then passes userData, serviceResult
 * and the form's data helper to dotNetCallBack.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class TouchLeaveEventDeployer : EventDeployer
	{
		private const string EventParameters = "evt";
		private const string EventHandler = "{0}.on('touchleavekta', onTouchLeave_{1}, this);";
		private const string CanvasEventHandler = "{0}.addCanvasListener('touchleave', onTouchLeave_{1}, this);";
		private const string EventHandlerMethodName = "onTouchLeave_{0}";

		public TouchLeaveEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
		{}

		public override string GetEventParameters()
		{
			return EventParameters;
		}

		public override string GetEventHandler(string controlName)
		{
			// Only the DigitalSignature type takes the canvas branch; every other FormControlType
			// falls through to the on registration.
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
		/// The client-batch callback passes false, so this deployer contributes no callback
		/// statement on that path.
		/// </summary>
		public override string GetClientBatchOnSuccessCallbackCode()
		{
			return GenerateCallbackCode(false);
		}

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
