/*
 * Generates the 'onunload' event script for a control. The subscription goes on the control
 * variable, or through addCanvasListener for a digital signature control. The handler is named
 * onUnLoad_ plus the control name and takes fieldCmp and evtObj, and the event data declares
 * userData as an empty object literal. No success callback is overridden in this class.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class OnUnloadEventDeployer : EventDeployer
	{
		private const string EventParameters = "fieldCmp, evtObj";
		private const string EventHandler = "{0}.on('onunload', onUnLoad_{1}, this);";
		private const string CanvasEventHandler = "{0}.addCanvasListener('onunload', onUnLoad_{1}, this);";
		private const string EventHandlerMethodName = "onUnLoad_{0}";

		public OnUnloadEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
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
		/// Unlike the other deployers in this folder, this userData carries neither fieldCmp nor
		/// evtObj; it is a plain empty object emitted at indent level two.
		/// </summary>
		public override string GetEventData()
		{
			var deployerOutput = new DeployerOutput();
			deployerOutput.ClientSideCode.AddCodeStatement("var userData = {};", IndentLevel.Two);

			return deployerOutput.ClientSideCode.Code;
		}
	}
}
