using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// EventDeployer implementation for the "Complete Capture Activity" event.
    /// </summary>
    public class CaptureCompleteActivityEventDeployer : EventDeployer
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
        private const string EventHandler = "{0}.on('complete_activity', onCompleteCaptureActivity_{1}, this);";

        /// <summary>
        /// Event hander method name template for service reference
        /// 0 = Control name
        /// </summary>
        private const string EventHandlerMethodName = "onCompleteCaptureActivity_{0}";

        /// <summary>
        /// Gets the batch id from FormVariables list
        /// </summary>
        private const string GetBatchId = "if (thisForm.formVariables != null && (thisForm.formVariables.getFormVariableByName('BatchId') == null || thisForm.formVariables.getFormVariableByName('BatchId').value == '')) {";

        /// <summary>
        /// Creates new EventDeployer instance
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">FormEvent object</param>
        public CaptureCompleteActivityEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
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
            // "cap1.on('complete_activity', onCompleteCaptureActivity_Main, this);".
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);            
        }

        /// <summary>
        /// Returns the event handler method name
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Returns the event handler method name</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Returns the event data as string that need to pass for the event method
        /// </summary>
        /// <returns>Returns the event data as string that need to pass for the event method</returns>
        public override string GetEventData()
        {
            var result = new DeployerOutput();
            // userData must be an EventParams instance, because the callbacks call getEvtObj,
            // setCallbackCompleted and getCallbackCompleted on it.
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

            // Reports the failure through the event object, so the capture activity learns
            // completion failed.
            result.ClientSideCode.AddCodeStatement("userData.getEvtObj().onError(serviceResult);");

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
            return GenerateCallbackCode(false);
        }

        /// <summary>
        /// Gets the resume layouts code, cancelling the action when the callback did not complete
        /// </summary>
        /// <returns>Returns the resume layouts code</returns>
        public override string GetResumeLayoutsCode()
        {
            // Cancels the action when the success callback never set the completed flag; that
            // happens when the BatchId guard skipped the callback body.
            string callbackLayoutVariableCode = "if (userData.getCallbackCompleted() == false) {CEBPM.util.ActionEvent.onCancel();}";

            // The base resume code runs first, then the cancel check.
            return base.GetResumeLayoutsCode() + Environment.NewLine + callbackLayoutVariableCode + Environment.NewLine;
        }

        /// <summary>
        /// Gets the resume layouts code used for a redirect
        /// </summary>
        /// <returns>returns code to resume form layout</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Not a propery.")]
        public override string GetResumeLayoutsCodeForRedirect()
        {
            // A redirect resumes layouts the same way, so an incomplete callback is cancelled
            // there too.
            return GetResumeLayoutsCode();
        }

        /// <summary>
        /// Generate Callback Code
        /// </summary>
        /// <param name="processReturnValues">Process return flag</param>
        /// <returns>generate callback code</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            var result = new DeployerOutput();

            // Opens an if block that runs only when formVariables exists and BatchId is missing or
            // empty. Every statement added below sits inside it, up to the closing brace.
            result.ClientSideCode.AddCodeStatement(GetBatchId);

            if (processReturnValues)
            {
                // Handle return values.
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            // Success is reported to evtObj whether or not return values were processed.
            result.ClientSideCode.AddCodeStatement("userData.getEvtObj().onSuccess(null, null);", IndentLevel.Four);
            // Set last inside the block, so GetResumeLayoutsCode cancels the action only when this
            // block did not run.
            result.ClientSideCode.AddCodeStatement("userData.setCallbackCompleted(true);");
            // Closes the block opened by GetBatchId; the two must stay paired or the generated
            // script will not parse.
            result.ClientSideCode.AddCodeStatement("}");

            return result.ClientSideCode.Code;
        }
    }
}
