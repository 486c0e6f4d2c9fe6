namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System.Globalization;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Class that deploys table cell combo box drop down event.
    /// </summary>
    public class TableCellComboBoxDropDownDeployer : EventDeployer
    {
        #region Private Fields

        /// <summary>
        /// GetEventData reads both of these arguments by these exact names.
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// This does not use on(). It registers the handler through the table's taMethods as the
        /// combo box expanded listener, so only one listener of this kind is set per table.
        /// </summary>
        private const string EventHandler = "{0}.taMethods.setComboBoxExpandedListener(onCellComboBoxDropDown_{1}, this);";

        /// <summary>
        /// With controlName "Grid" this gives "onCellComboBoxDropDown_Grid", the same name that
        /// EventHandler registers.
        /// </summary>
        private const string EventHandlerMethodName = "onCellComboBoxDropDown_{0}";

        #endregion 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TableCellComboBoxDropDownDeployer"/> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">Id of the control.</param>
        /// <param name="formEvent">The formEvent that is called within the ControlEvent.</param>
        public TableCellComboBoxDropDownDeployer(string controlName, string controlId, FormEvent formEvent)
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
            // The callbacks below call evtObj.onSuccess and evtObj.onError through userData, so
            // this code must come first.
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
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets code to be called on success for Client Custom Batch.
        /// </summary>
        /// <returns>Code to be called client batch on success.</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // A client batch skips dotNetCallBack but still signals success.
            return GenerateCallbackCode(false);
        }

        /// <summary>
        /// Gets code to be called on failure.
        /// </summary>
        /// <returns>Code to be called on failure.</returns>
        public override string GetOnFailureCallbackCode()
        {
            var deployerOutput = new DeployerOutput();
            // The error is reported back to the combo box through evtObj.
            deployerOutput.ClientSideCode.AddCodeStatement("userData.getEvtObj().onError(serviceResult);", IndentLevel.Default);
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the on cancel callback code.
        /// </summary>
        /// <returns>Code to be called on cancel.</returns>
        public override string GetOnCancelCallbackCode()
        {
            // A cancel still calls onSuccess, so the drop-down continues as if there were no
            // configured action. This uses the handler's evtObj argument directly, not userData.
            return "evtObj.onSuccess();";
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the onSuccessCallBack code for this event with the given arguments.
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

            // Runs on every success path, after dotNetCallBack when it is present, so the combo
            // box always finishes expanding.
            deployerOutput.ClientSideCode.AddCodeStatement("userData.getEvtObj().onSuccess();", IndentLevel.Indent4);

            return deployerOutput.ClientSideCode.Code;
        }
        #endregion
    }
}
