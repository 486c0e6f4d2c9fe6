namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System.Globalization;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Class that deploys field forced valid event.
    /// </summary>
    public class FieldForcedValidEventDeployer : EventDeployer
    {
        #region Private Fields

        /// <summary>
        /// The generated handler function takes these two parameters, and the statements from
        /// GetEventData read both of them by these exact names.
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// Subscribes the generated handler to the control's 'field_forced_valid' event. The
        /// control name in {1} must match the one given to GetEventHandlerMethodName, or the
        /// handler name that is subscribed will not exist.
        /// </summary>
        private const string EventHandler = "{0}.on('field_forced_valid', onFieldForcedValid_{1}, this);";

        /// <summary>
        /// With controlName "Amount" this gives "onFieldForcedValid_Amount", the same name that the
        /// EventHandler template subscribes.
        /// </summary>
        private const string EventHandlerMethodName = "onFieldForcedValid_{0}";
        #endregion

        #region Constructors

        /// <summary>
        /// The control type is passed to the base so that the layout overrides below can test for
        /// text boxes.
        /// </summary>
        public FieldForcedValidEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
        {
        }
        #endregion

        #region IEventDeployer Members

        /// <summary>
        /// Gets the name of the event parameters.
        /// </summary>
        /// <returns> The event parameters name.</returns>
        public override string GetEventParameters()
        {
            return EventParameters;
        }

        /// <summary>
        /// Add event handler code.
        /// </summary>
        /// <param name='controlName'> The name of the control on which the event occurs.</param>
        /// <returns> the event handler generated.</returns>
        public override string GetEventHandler(string controlName)
        {
            // ControlVariableName fills {0}, the variable the listener is attached to. controlName
            // fills {1}, the suffix of the handler method name.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, this.ControlVariableName, controlName);
        }

        /// <summary>
        /// Gets the name of the event handler method.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns></returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Gets the code which handles the data of event.
        /// </summary>
        /// <returns>The event data.</returns>
        public override string GetEventData()
        {
            var deployerOutput = new DeployerOutput();
            // userData wraps both handler arguments. The success, failure and callback-completed
            // code that is generated later reads them back from it.
            deployerOutput.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Indent4);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Indent4);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.Indent4);
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets code to be called on success.
        /// </summary>
        /// <returns>Code to be called on success.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            // A server call also feeds its service result into dotNetCallBack before the
            // callback-completed check runs.
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets code to be called on success for Client Custom Batch.
        /// </summary>
        /// <returns>Code to be called client batch on success.</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // A client custom batch skips dotNetCallBack and keeps only the callback-completed
            // check.
            return GenerateCallbackCode(false);
        }

        /// <summary>
        /// Gets code to be called on failure.
        /// </summary>
        /// <returns>Code to be called on failure.</returns>
        public override string GetOnFailureCallbackCode()
        {
            var deployerOutput = new DeployerOutput();
            // The failure is reported back through the evtObj captured in GetEventData, so
            // GetEventData must run first in the generated handler.
            deployerOutput.ClientSideCode.AddCodeStatement("userData.getEvtObj().onError(serviceResult);", IndentLevel.Default);
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the on cancel callback code.
        /// </summary>
        /// <returns>Code to be called on cancel.</returns>
        public override string GetOnCancelCallbackCode()
        {
            // Cancelling ends the action event for every control type.
            return "CEBPM.util.ActionEvent.onCancel();";
        }

        /// <summary>
        /// Gets the resume layouts code.
        /// </summary>
        /// <returns>Code to resume layouts.</returns>
        public override string GetResumeLayoutsCode()
        {
            // Setting focus in a blurred event causes infinite recursion with keyboard control,
            // so text boxes get no layout handling.
            if (this.ControlType == FormControlType.TextBox)
            {
                // An empty string adds no resume call. This must stay paired with
                // GetSuspendLayoutsCode so that suspend and resume stay balanced.
                return string.Empty;  
            }

            return base.GetResumeLayoutsCode();
        }

        /// <summary>
        /// Gets the suspend layouts code.
        /// </summary>
        /// <returns> Code to suspend layouts.</returns>
        public override string GetSuspendLayoutsCode()
        {
            // Setting focus in a blurred event causes infinite recursion with keyboard control,
            // so text boxes get no layout handling.
            if (this.ControlType == FormControlType.TextBox)
            {
                // Returns nothing for text boxes, matching GetResumeLayoutsCode, so no suspend is
                // left without a resume.
                return string.Empty; 
            }

            return base.GetSuspendLayoutsCode();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns the onSuccessCallBack code for this event without any layout suspension.
        /// </summary>
        /// <param name='processReturnValues'>Flag to indicate the return value processing is required or not.</param>
        /// <returns>Callback code without layout suspension.</returns>
        protected string GenerateCallbackCodeWithoutLayoutSuspension(bool processReturnValues)
        {
            // This differs from GenerateCallbackCode in two ways. It passes false as the last
            // dotNetCallBack argument, and it leaves out the callback-completed check. When
            // processReturnValues is false it returns empty code.
            var deployerOutput = new DeployerOutput();

            if (processReturnValues)
            {
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper, false);", IndentLevel.Indent4);
            }

            return deployerOutput.ClientSideCode.Code;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the onSuccessCallBack code for this event.
        /// </summary>
        /// <param name="processReturnValues">if set to <c>true</c> will procedss the return values.</param>
        /// <returns>OnSuccessCallBack Code to be executed.</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            var deployerOutput = new DeployerOutput();

            if (processReturnValues)
            {
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.Default);
            }

            // The guard tolerates a userData without getCallbackCompleted. When a callback reports
            // that it has not completed, the action event is cancelled so the form does not wait.
            deployerOutput.ClientSideCode.AddCodeStatement("if (userData && userData.getCallbackCompleted) {", IndentLevel.Indent3);
            deployerOutput.ClientSideCode.AddCodeStatement("if (!userData.getCallbackCompleted()) {", IndentLevel.Indent4);
            deployerOutput.ClientSideCode.AddCodeStatement("CEBPM.util.ActionEvent.onCancel();", IndentLevel.Indent5);
            deployerOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Indent4);
            deployerOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Indent3);
            return deployerOutput.ClientSideCode.Code;
        }
        #endregion
    }
}
