namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System.Globalization;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Class that deploys select document event.
    /// </summary>
    public class SelectDocumentEventDeployer : BatchEditEventDeployer
    {
        #region Private Fields

        /// <summary>
        /// These names must match what BatchEditEventDeployer's callback code reads.
        /// </summary>
        private const string EventParameters = "mainView, evtObj";

        /// <summary>
        /// Subscribes the handler to 'select_document'. {1} must be the controlName given to
        /// GetEventHandlerMethodName.
        /// </summary>
        private const string EventHandler = "{0}.on('select_document', onSelectDocument_{1}, this);";

        /// <summary>
        /// With controlName "Batch" this gives "onSelectDocument_Batch".
        /// </summary>
        private const string EventHandlerMethodName = "onSelectDocument_{0}";
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectDocumentEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">Id of the control.</param>
        /// <param name="formEvent">The formEvent that is called within the ControlEvent.</param>
        public SelectDocumentEventDeployer(string controlName, string controlId, FormEvent formEvent)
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
        #endregion
    }
}
