/*
 * Builds the client-side script for a 'mouseout' event. GetEventHandler picks addCanvasListener
 * for digital signature controls and on for the rest, both bound to the handler name that
 * GetEventHandlerMethodName returns for the same control name. GetEventData turns the handler's
 * evt parameter into a userData EventParams object, which the normal success callback passes to
 * dotNetCallBack. The client-batch callback emits nothing.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class MouseOutEventDeployer : EventDeployer
	{
		private const string EventParameters = "evt";
		private const string EventHandler = "{0}.on('mouseout', onMouseOut_{1}, this);";
		/// <summary>
		/// {0} and {1} are filled exactly as in EventHandler, so switching templates changes only
		/// the subscription call and never the handler.
		/// </summary>
		private const string CanvasEventHandler = "{0}.addCanvasListener('mouseout', onMouseOut_{1}, this);";
		private const string EventHandlerMethodName = "onMouseOut_{0}";

		public MouseOutEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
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
		/// Statements are emitted at indent level two. The variable name evt must match
		/// EventParameters, since both describe the same generated function.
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
