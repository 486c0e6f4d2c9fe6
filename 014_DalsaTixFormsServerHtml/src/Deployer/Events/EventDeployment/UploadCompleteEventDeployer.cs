namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary> 
    /// Deploys a given control's <see cref="FormEventType.UploadComplete"/> event.
    /// </summary>  
    public class UploadCompleteEventDeployer : EventDeployer
    {
        /// <summary>
        /// The event parameters.
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// The event handler code.
        /// </summary>
        private const string EventHandler = "{0}.on('uploadcomplete', onUploadComplete_{1}, this);";

        /// <summary>
        /// The event handler method name.
        /// </summary>
        private const string EventHandlerMethodName = "onUploadComplete_{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadCompleteEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">The control name.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        public UploadCompleteEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        /// <summary>
        /// Gets the event parameters.
        /// </summary>
        /// <returns>
        /// The event parameters.
        /// </returns>
        public override string GetEventParameters()
        {
            // These names must match the variables read by the GetEventData statements.
            return EventParameters;
        }

        /// <summary>
        /// Gets the event handler.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        /// The control's event handler.
        /// </returns>
        public override string GetEventHandler(string controlName)
        {
            // Binds 'uploadcomplete' to the handler named by GetEventHandlerMethodName; the two
            // formats must stay in step.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, this.ControlVariableName, controlName);
        }

        /// <summary>
        /// Gets the event handler method name.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        /// The event handler method name.
        /// </returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // Must match the name used in the binding statement in GetEventHandler.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// User defined data to go along with event execution.
        /// </summary>
        /// <returns>
        /// User defined data to go along with event execution.
        /// </returns>
        public override string GetEventData()
        {
            DeployerOutput deployerOutput = new DeployerOutput();

            // Wraps the raw handler arguments in an EventParams object so the callback gets a
            // single userData value.
            deployerOutput.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.IndentOneLevel);
            // Reads evtObj, which exists only because it is listed in EventParameters.
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.IndentOneLevel);
            // Reads fieldCmp, which is likewise supplied by the handler parameters.
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.IndentOneLevel);

            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the on success callback code.
        /// </summary>
        /// <returns>
        /// On success callback code for a control/event.
        /// </returns>
        public override string GetOnSuccessCallbackCode()
        {
            // The success path forwards the server result together with the wrapped userData.
            return this.GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets the on success callback code.
        /// </summary>
        /// <returns>
        /// On success callback code for a control/event.
        /// </returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // The client-batch variant adds no statements.
            return this.GenerateCallbackCode(false);
        }

        /// <summary>
        /// Generate Callback code for sucess proccessback
        /// </summary>
        /// <param name="processReturnValues">Indicates processing response coming from server.</param>
        /// <returns>Generated JS code</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            if (processReturnValues)
            {
                // Depends on userData being built in GetEventData earlier in the same generated
                // function.
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return deployerOutput.ClientSideCode.Code;
        }
    }
}
