/*
 * Generates the client-side script for a control's 'mousedown' event. A digital signature control
 * is subscribed through addCanvasListener and any other type through on, and both point at the
 * same handler name. The handler takes evt, GetEventData wraps it into a userData object, and the
 * success callback passes that userData with the service result to the client event executor. The
 * client-batch callback is empty.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class MouseDownEventDeployer : EventDeployer
	{
		private const string EventParameters = "evt";
		private const string EventHandler = "{0}.on('mousedown', onMouseDown_{1}, this);";
		private const string CanvasEventHandler = "{0}.addCanvasListener('mousedown', onMouseDown_{1}, this);";
		private const string EventHandlerMethodName = "onMouseDown_{0}";

		public MouseDownEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
		{}

		public override string GetEventParameters()
		{
			return EventParameters;
		}

		public override string GetEventHandler(string controlName)
		{
			// ControlType comes from the constructor argument. For DigitalSignature, control "Sig"
			// gives '<var>.addCanvasListener('mousedown', onMouseDown_Sig, this);'.
			if(ControlType == FormControlType.DigitalSignature)
				return string.Format(CultureInfo.InvariantCulture, CanvasEventHandler, ControlVariableName, controlName);
			return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		public override string GetEventHandlerMethodName(string controlName)
		{
			return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}

		/// <summary>
		/// Creates userData from evt, the name declared in EventParameters. The dotNetCallBack
		/// statement emitted by GenerateCallbackCode names the same userData.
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
