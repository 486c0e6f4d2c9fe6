/*
 * Emits the client-side script that routes a control's 'mousemove' event to a generated handler.
 * The registration depends on the control type: digital signature controls use addCanvasListener
 * and all other types use on, with the same handler either way. Event data packs the evt argument
 * into a new EventParams userData, and only the normal success callback forwards it with the
 * service result to dotNetCallBack.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class MouseMoveEventDeployer : EventDeployer
	{
		private const string EventParameters = "evt";
		private const string EventHandler = "{0}.on('mousemove', onMouseMove_{1}, this);";
		private const string CanvasEventHandler = "{0}.addCanvasListener('mousemove', onMouseMove_{1}, this);";
		private const string EventHandlerMethodName = "onMouseMove_{0}";

		public MouseMoveEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
		{}

		public override string GetEventParameters()
		{
			return EventParameters;
		}

		public override string GetEventHandler(string controlName)
		{
			// Any type other than DigitalSignature falls to the plain on registration. For
			// example, control "Pad" of another type gives '<var>.on('mousemove', onMouseMove_Pad,
			// this);'.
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
		/// true yields the single dotNetCallBack line at no indent; false, used for the client
		/// batch, yields no statement.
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
