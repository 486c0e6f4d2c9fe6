using System;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	/// <summary>
	/// EventDeployer implementation for the "Touch List Select Row" event.
	/// </summary>
	public class TouchListSelectRowEventDeployer : EventDeployer
	{
		/// <summary>
		/// Event parameters variable name
		/// </summary>
		private const string EventParameters = "userData";

		/// <summary>
		/// Event handler template code for javascript
		/// 0 = Control android variable name
		/// 1 = Control name
		/// </summary>
		private const string EventHandler = "{0}.on('select', onTouchListSelectRow_{1}, this);";

		/// <summary>
		/// Event hander method name template for service reference
		/// 0 = Control name
		/// </summary>
		private const string EventHandlerMethodName = "onTouchListSelectRow_{0}";
 
		/// <summary>
		/// Creates new EventDeployer instance
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <param name="controlId">Control id</param>
		/// <param name="formEvent">FormEvent object</param>
		public TouchListSelectRowEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
		{
		}

		/// <summary>
		/// Returns the method call parameters that used in event deployment
		/// </summary>
		/// <returns>Returns the event parameters as string</returns>
		public override string GetEventParameters()
		{
			// The handler takes one argument named userData, which the success callback reads by
			// that name.
			return EventParameters;
		}

		/// <summary>
		/// Returns the event handler that assigned to the control
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <returns>Event handler as string</returns>
		public override string GetEventHandler(string controlName)
		{
			// With ControlVariableName "list1" and controlName "Orders" this yields
			// "list1.on('select', onTouchListSelectRow_Orders, this);".
			return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		/// <summary>
		/// Returns the event handler method name
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <returns>Returns the event handler method name</returns>
		public override string GetEventHandlerMethodName(string controlName)
		{
			// Must match the function name inside the EventHandler template, or the registered
			// listener is undefined.
			return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}

		/// <summary>
		/// Gets the on success callback code to be added to the callback event
		/// </summary>
		/// <returns>Returns the on success callback code to be added to the call back event</returns>
		public override string GetOnSuccessCallbackCode()
		{
            // The non-batched callback forwards serviceResult and userData to dotNetCallBack to
            // apply return values.
            return GenerateCallbackCode(true);
		}

		/// <summary>
		/// Gets the client side batching on success callback code to be added to the callback event
		/// </summary>
		/// <returns>Returns the client side batching on success callback code to be added to the callback event</returns>
		public override string GetClientBatchOnSuccessCallbackCode()
		{
            // The batched callback adds no statements.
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

            // Only this branch emits code that reads serviceResult.
            if (processReturnValues)
            {
                // Handle return values.
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return result.ClientSideCode.Code;
        }
	}
}
