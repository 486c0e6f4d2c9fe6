/*
 * Builds the touch-end event script for a control. For a digital signature the subscription goes
 * through addCanvasListener with 'touchend'; for other controls it is registered on the control's
 * element property with 'touchendkta'. Both name the handler onTouchEnd_ plus the control name,
 * and GetEventData wraps that handler's evt parameter into userData for the normal success
 * callback's dotNetCallBack call.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class TouchEndEventDeployer : EventDeployer
	{
		private const string EventParameters = "evt";
		/// <summary>
		/// Unlike the sibling touch deployers, this template subscribes on {0}.element rather than
		/// on {0} itself. For control "Pad" it yields '&lt;var&gt;.element.on('touchendkta',
		/// onTouchEnd_Pad, this);'.
		/// </summary>
		private const string EventHandler = "{0}.element.on('touchendkta', onTouchEnd_{1}, this);";
		private const string CanvasEventHandler = "{0}.addCanvasListener('touchend', onTouchEnd_{1}, this);";
		private const string EventHandlerMethodName = "onTouchEnd_{0}";

		public TouchEndEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
		{}

		public override string GetEventParameters()
		{
			return EventParameters;
		}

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

		/// <summary>
		/// Both statements are emitted at indent level two and reuse evt, the name that
		/// EventParameters declares.
		/// </summary>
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
		/// true emits the unindented dotNetCallBack statement; false, used for the client batch,
		/// emits nothing.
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
