using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	/// <summary>
	/// EventDeployer implementation for the "Cancel Capture Activity" event.
	/// </summary>
	public class CaptureCancelActivityEventDeployer : EventDeployer
	{
        /// <summary>
        /// Event parameters variable name
        /// </summary>
        private const string EventParameters = "mainView, evtObj";

        /// <summary>
        /// Event hander template code for javascript
        /// 0 = Control android variable name
        /// 1 = Control name
        /// </summary>
        private const string EventHandler = "{0}.on('cancel_activity', onCancelCaptureActivity_{1}, this);";

        /// <summary>
        /// Event hander method name template for service reference
        /// 0 = Control name
        /// </summary>
        private const string EventHandlerMethodName = "onCancelCaptureActivity_{0}";

        /// <summary>
        /// Creates new EventDeployer instance
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">FormEvent object</param>
        public CaptureCancelActivityEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        /// <summary>
        /// Returns the method call parameters that used in event deployment
        /// </summary>
        /// <returns>Returns the event parameters as string</returns>
        public override string GetEventParameters()
        {
            // The handler receives mainView and evtObj, which GetEventData stores on userData.
            return EventParameters;
        }

        /// <summary>
        /// Returns the event handler that assigned to the control
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Event handler as string</returns>
        public override string GetEventHandler(string controlName)
        {
            // With ControlVariableName "cap1" and controlName "Main" this yields
            // "cap1.on('cancel_activity', onCancelCaptureActivity_Main, this);".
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

            // The callbacks below call userData.getEvtObj(), so evtObj must be stored on userData
            // here.
            result.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.setMainView(mainView);", IndentLevel.Four);

            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the call back code added to the on failure event
        /// </summary>
        /// <returns>Returns the call back code added to the on failure event</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method matches interface")]
        public override string GetOnFailureCallbackCode()
        {
            var result = new DeployerOutput();

            // Reports the failure back through the event object, so the capture activity learns
            // the cancel did not succeed.
            result.ClientSideCode.AddCodeStatement("userData.getEvtObj().onError(serviceResult);");

            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the on success callback code to be added to the callback event
        /// </summary>
        /// <returns>Returns the on success callback code to be added to the call back event</returns>
        public override string GetOnSuccessCallbackCode()
        {
            return GenerateCallbackCode();
        }

        /// <summary>
        /// Gets the client side batching on success callback code to be added to the callback event
        /// </summary>
        /// <returns>Returns the client side batching on success callback code to be added to the callback event</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // Batched and non-batched success produce identical code, since no return values are
            // processed here.
            return GenerateCallbackCode();
        }

        /// <summary>
        /// Signals success to the event object with no result data, whether or not the call was
        /// batched.
        /// </summary>
        private string GenerateCallbackCode()
        {
            var result = new DeployerOutput();

            result.ClientSideCode.AddCodeStatement("userData.getEvtObj().onSuccess(null, null);", IndentLevel.Four);

            return result.ClientSideCode.Code;
        }
    }
}
