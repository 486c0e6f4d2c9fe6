using System;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	/// <summary>
	/// EventDeployer implementation for the "Touch Selection Changed" event.
	/// </summary>
	public class TouchSelectionChangedEventDeployer : EventDeployer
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
		private const string EventHandler = "{0}.on('change', onSelectionChanged_{1}, this);";

		/// <summary>
		/// Event hander method name template for java script
		/// 0 = Control name
		/// </summary>
		private const string EventHandlerMethodName = "onSelectionChanged_{0}";
 
		/// <summary>
		/// Creates new EventDeployer instance
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <param name="controlId">Control id</param>
		/// <param name="formEvent">FormEvent object</param>
		public TouchSelectionChangedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
		{
		}

		/// <summary>
		/// Returns the method call parameters that used in event deployment
		/// </summary>
		/// <returns>Returns the event parameters as string</returns>
		public override string GetEventParameters()
		{
			// The handler receives the changed field and the event object, which GetEventData
			// wraps into userData.
			return EventParameters;
		}

		/// <summary>
		/// Returns the event handler that assigned to the control
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <returns>Event handler as string</returns>
		public override string GetEventHandler(string controlName)
		{
			// With ControlVariableName "sel1" and controlName "Country" this yields
			// "sel1.on('change', onSelectionChanged_Country, this);".
			return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		/// <summary>
		/// Returns the event handler method name
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <returns>Returns the event handler method name</returns>
		public override string GetEventHandlerMethodName(string controlName)
		{
			// Must match the function name inside the EventHandler template.
			return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}

		/// <summary>
		/// Returns the event data as string that need to pass for the event method
		/// </summary>
		/// <returns>Returns the event data as string that need to pass for the event method</returns>
		public override string GetEventData()
		{
            // The parameter names fieldCmp and evtObj here must equal those in EventParameters,
            // since these statements reference them.
            var result = new DeployerOutput();

            // userData is declared here because the success callback passes userData to
            // dotNetCallBack by that name.
            result.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Four);
			result.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.Four);

            return result.ClientSideCode.Code;
		}

		/// <summary>
		/// Gets the on success callback code to be added to the callback event
		/// </summary>
		/// <returns>Returns the on success callback code to be added to the callback event</returns>
		public override string GetOnSuccessCallbackCode()
		{
            return GenerateCallbackCode(true);
		}

		/// <summary>
		/// Gets the client side batching on success callback code to be added to the callback event
		/// </summary>
		/// <returns>Returns the client side batching on success callback code to be added to the callback event</returns>
		public override string GetClientBatchOnSuccessCallbackCode()
		{
            return GenerateCallbackCode(false);        
		}

        /// <summary>
        /// Generates callback code from form events
        /// </summary>
        /// <param name="processReturnValues">Process return flag</param>
        /// <returns>Returns callback code</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            var result = new DeployerOutput();

            // Only the non-batched path emits the dotNetCallBack call; the batched path yields
            // empty code.
            if (processReturnValues)
            {
                // Handle return values.
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return result.ClientSideCode.Code;
        }
	}
}
