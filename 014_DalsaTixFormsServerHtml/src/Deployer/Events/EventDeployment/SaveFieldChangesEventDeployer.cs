namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System.Globalization;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Class that deploys Save Field Changes event.
    /// </summary>
    public class SaveFieldChangesEventDeployer : EventDeployer
    {
        #region Private Fields

        /// <summary>
        /// The handler receives mainView and evtObj, and GetEventData stores both of them into
        /// userData.
        /// </summary>
        private const string EventParameters = "mainView, evtObj";

        /// <summary>
        /// Subscribes the handler to 'save_field_changes'. {1} must equal the controlName given to
        /// GetEventHandlerMethodName.
        /// </summary>
        private const string EventHandler = "{0}.on('save_field_changes', onSaveFieldChanges_{1}, this);";

        /// <summary>
        /// With controlName "Amount" this gives "onSaveFieldChanges_Amount".
        /// </summary>
        private const string EventHandlerMethodName = "onSaveFieldChanges_{0}";
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFieldChangesEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">Id of the control.</param>
        /// <param name="formEvent">The formEvent that is called within the ControlEvent.</param>
        public SaveFieldChangesEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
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
        /// Fetches the Data payload that is sent to the control event.
        /// </summary>
        /// <returns>The pay-load code that needs to be passed.</returns>
        public override string GetEventData()
        {
            var deployerOutput = new DeployerOutput();
            // Builds userData from the handler arguments, so the callback code can reach evtObj
            // and mainView.
            deployerOutput.ClientSideCode.AddCodeStatement(
                "var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Indent4);
            deployerOutput.ClientSideCode.AddCodeStatement(
                "userData.setEvtObj(evtObj);", IndentLevel.Indent4);
            deployerOutput.ClientSideCode.AddCodeStatement(
                "userData.setMainView(mainView);", IndentLevel.Indent4);
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets code to be called on success.
        /// </summary>
        /// <returns>Code to be called on success.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            // A server call processes the returned values.
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets code to be called on success for Client Custom Batch.
        /// </summary>
        /// <returns>Code to be called client batch on success.</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // A client batch produces empty success code, because GenerateCallbackCode adds
            // nothing when the flag is false.
            return GenerateCallbackCode(false);
        }

        /// <summary>
        /// Gets code to be called on failure.
        /// </summary>
        /// <returns>Code to be called on failure.</returns>
        public override string GetOnFailureCallbackCode()
        {
            var deployerOutput = new DeployerOutput();
            // The error goes back through the evtObj stored in userData.
            deployerOutput.ClientSideCode.AddCodeStatement("userData.getEvtObj().onError(serviceResult);", IndentLevel.Default);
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
            // Unlike other deployers, this adds no callback-completed check and no
            // evtObj.onSuccess call.
            var deployerOutput = new DeployerOutput();

            if (processReturnValues)
            {
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.Default);
            }

            return deployerOutput.ClientSideCode.Code;
        }
        #endregion
    }
}
