namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System.Globalization;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Class that deploys scan create new job event.
    /// </summary>
    public class ScanCreateNewJobEventDeployer : EventDeployer
    {
        #region Private fields

        /// <summary>
        /// Subscribes the handler to 'create_new_job'. {1} must be the same name given to
        /// GetEventHandlerMethodName.
        /// </summary>
        private const string EventHandler = "{0}.on('create_new_job', onScanCreateNewJob_{1}, this);";

        /// <summary>
        /// With source name "Scan" this gives "onScanCreateNewJob_Scan".
        /// </summary>
        private const string EventHandlerMethodName = "onScanCreateNewJob_{0}";
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanCreateNewJobEventDeployer"/> class.
        /// </summary>
        /// <param name="eventSourceName">The event source name.</param>
        /// <param name="controlId">Id of the control.</param>
        /// <param name="formEvent">The formEvent that is called within the ControlEvent.</param>
        public ScanCreateNewJobEventDeployer(string eventSourceName, string controlId, FormEvent formEvent)
            : base(eventSourceName, controlId, formEvent)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Add event handler code.
        /// </summary>
        /// <param name='controlName'> The name of the control on which the event occurs.</param>
        /// <returns> Generated EventHandlerCode.</returns>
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
        /// Returns the onSuccessCallback code for this event.
        /// </summary>
        /// <returns> The onSuccessCallback Code.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            // This returns a marker text, not script, so it must not be emitted into a page. The
            // marker names Fieldvalidate even though it is used for this event.
            return "This is not used - the Fieldvalidate is currently supported only in dordalix device forms which have no js callbacks...";
        }

        /// <summary>
        /// Gets the onFailureCallback code for this event.
        /// </summary>
        /// <returns>OnFailureCallback code.</returns>
        public override string GetOnFailureCallbackCode()
        {
            // Same marker text as the success callback. It is not executable script.
            return "This is not used - the Fieldvalidate is currently supported only in dordalix device forms which have no js callbacks...";
        }
        #endregion
    }
}
