using System;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	/// <summary>
	/// EventDeployer implementation for the "Tap" event.
	/// </summary>
	public class TapEventDeployer : EventDeployer
	{
        /// <summary>
        /// Event parameters variable name
        /// </summary>
        private const string EventParameters = "userData";

        /// <summary>
        /// Event hander template code for javascript
        /// 0 = Control android variable name
        /// 1 = Control name
        /// </summary>
        private const string EventHandler = "{0}.on('tap', onButtonTap_{1}, this);";

        /// <summary>
        /// Event hander method name template for javascript
        /// 0 = Control name
        /// </summary>
        private const string EventHandlerMethodName = "onButtonTap_{0}";

		#region Constructors

		/// <summary>
		/// Creates new EventDeployer instance
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <param name="controlId">Control id</param>
		/// <param name="formEvent">FormEvent object</param>
		/// <param name="controlType">Control Type</param>
        public TapEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
		{
		}

		#endregion

		#region methods overwritten from EventDeployer

        /// <summary>
        /// Returns the method call parameters that used in event deployment
        /// </summary>
        /// <returns>Returns the event parameters as string</returns>
        public override string GetEventParameters()
        {
            // The generated handler receives a single argument named userData, which the success
            // callback below reads by that same name.
            return EventParameters;
        }

        /// <summary>
        /// Returns the event handler that assigned to the control
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Event handler as string</returns>
        public override string GetEventHandler(string controlName)
        {
            // With ControlVariableName "btn1" and controlName "Save" this yields "btn1.on('tap',
            // onButtonTap_Save, this);". The handler name must match GetEventHandlerMethodName or
            // the listener points at an undefined function.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Returns the event handler method name
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Returns the event handler method name</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // Must stay in step with the name embedded in the EventHandler template.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

		/// <summary>
		/// Gets the on success callback code to be added to the callback event
		/// </summary>
		/// <returns>Returns the on success callback code to be added to the call back event</returns>
		public override string GetOnSuccessCallbackCode()
		{
            // The full callback passes the service result to dotNetCallBack so return values are
            // applied to the form data.
            return GenerateCallbackCode(true);
		}

		/// <summary>
		/// Gets the client side batching on success callback code to be added to the callback event
		/// </summary>
		/// <returns>Returns the client side batching on success callback code to be added to the callback event</returns>
		public override string GetClientBatchOnSuccessCallbackCode()
		{
            // Client-side batching emits no return value processing, so this returns whatever an
            // empty DeployerOutput holds.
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

            // Only the non-batched path references serviceResult; the batched path has no code
            // that reads it.
            if (processReturnValues)
            {
                // Handle return values.
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            // When processReturnValues is false nothing was added, so this is the empty output of
            // a fresh DeployerOutput.
            return result.ClientSideCode.Code;
        }
		#endregion
	}
}
