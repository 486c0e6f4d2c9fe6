using System;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	/// <summary>
	/// EventDeployer implementation for the "CheckChange" event.
	/// </summary>
	public class CheckChangedEventDeployer : EventDeployer
	{
        /// <summary>
        /// Event parameters variable name
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// Event hander template code for javascript
        /// 0 = Control android variable name
        /// 1 = Control name
        /// </summary>
        private const string EventHandler = "{0}.on('change', onCheckBoxChanged_{1}, this);";

        /// <summary>
        /// Event hander method name template for service reference
        /// 0 = Control name
        /// </summary>
        private const string EventHandlerMethodName = "onCheckBoxChanged_{0}";

        /// <summary>
        /// Creates new EventDeployer instance
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">FormEvent object</param>
        public CheckChangedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        /// <summary>
        /// Returns the method call parameters that used in event deployment
        /// </summary>
        /// <returns>Returns the event parameters as string</returns>
        public override string GetEventParameters()
        {
            // The handler receives fieldCmp and evtObj, which GetEventData wraps into userData.
            return EventParameters;
        }

        /// <summary>
        /// Returns the event handler that assigned to the control
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Event handler as string</returns>
        public override string GetEventHandler(string controlName)
        {
            // With ControlVariableName "chk1" and controlName "Agree" this yields
            // "chk1.on('change', onCheckBoxChanged_Agree, this);". Selection controls listen to
            // the same change event name but use a different handler name.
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
            var result = new DeployerOutput();

            // userData is declared here because the success callback passes it to dotNetCallBack
            // by that name.
            result.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.Four);

            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the on success callback code to be added to the callback event
        /// </summary>
        /// <returns>Returns the on success callback code to be added to the call back event</returns>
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

            // Only the non-batched path references serviceResult.
            if (processReturnValues)
            {
                // Handle return values.
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return result.ClientSideCode.Code;
        }
	}
}
