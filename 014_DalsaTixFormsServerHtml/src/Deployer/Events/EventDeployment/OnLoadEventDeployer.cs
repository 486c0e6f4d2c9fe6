using System;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	/// <summary>
	/// EventDeployer implementation for the "OnLoad" event.
	/// </summary>
	public class OnLoadEventDeployer : EventDeployer
	{
		/// <summary>
		/// Event parameters variable name
		/// </summary>
		private const string EventParameters = "fieldCmp, evtObj";

		/// <summary>
		/// Event handler template code for javascript
		/// 0 = Control android variable name
		/// 1 = Control name
		/// </summary>
		private const string EventHandler = "{0}.on('onload', onLoad_{1}, this);";
        
		/// <summary>
		/// Event handler template code for a canvas element
		/// 0 = Control android variable name
		/// 1 = Control name
		/// </summary>
		private const string CanvasEventHandler = "{0}.addCanvasListener('onload', onLoad_{1}, this);";

		/// <summary>
		/// Event hander method name template for java script
		/// 0 = Control name
		/// </summary>
		private const string EventHandlerMethodName = "onLoad_{0}";

		/// <summary>
		/// Creates new EventDeployer instance
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <param name="controlId">Control id</param>
		/// <param name="formEvent">FormEvent object</param>
		/// <param name="controlType">Control Type</param>
        public OnLoadEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
		{
		}

		/// <summary>
		/// Returns the method call parameters that used in event deployment
		/// </summary>
		/// <returns>Returns the event parameters as string</returns>
		public override string GetEventParameters()
		{
			// The handler receives fieldCmp and evtObj, but GetEventData builds userData as a
			// plain empty object.
			return EventParameters;
		}

		/// <summary>
		/// Returns the event handler that assigned to the control
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <returns>Event handler as string</returns>
		public override string GetEventHandler(string controlName)
		{
			//if it is a canvas, then use the 'addCanvasListener' method instead of 'on'
			if (ControlType == FormControlType.Canvas)
				return string.Format(CultureInfo.InvariantCulture, CanvasEventHandler, ControlVariableName, controlName);
			else
				return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		/// <summary>
		/// Returns the event handler method name
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <returns>Returns the event handler method name</returns>
		public override string GetEventHandlerMethodName(string controlName)
		{
			// Must match the function name in both the canvas and the standard templates.
			return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}

		/// <summary>
		/// Returns the event data as string that need to pass for the event method
		/// </summary>
		/// <returns>Returns the event data as string that need to pass for the event method</returns>
		public override string GetEventData()
		{
            var result = new DeployerOutput();
			// userData is a plain object literal here, not an EventParams instance, so it has no
			// setters such as setEvtObj.
			result.ClientSideCode.AddCodeStatement("var userData = {};", IndentLevel.Four);
            return result.ClientSideCode.Code;
		}

		/// <summary>
		/// Generates the completion code of the event
		/// </summary>
		/// <returns>Returns the completion code of the event</returns>
		public override string EventCompletionCode()
		{
			// Clears the on-load flag once the event finishes, so a later failure is not treated
			// as an on-load failure.
			return "thisForm.onFormLoadFailure.setIsOnLoadAction(false);";
		}
	}
}
