namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System.Globalization;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Class that deploys field validate event.
    /// </summary>
    public class FieldValidateEventDeployer : EventDeployer
    {
        #region Private fields

        /// <summary>
        /// With controlName "Amount" this gives "onFieldValidate_Amount", the same name that
        /// EventHandler subscribes.
        /// </summary>
        private const string EventHandlerMethodName = "onFieldValidate_{0}";

        /// <summary>
        /// Subscribes the handler to 'field_validate'. {1} must be the same controlName that is
        /// given to GetEventHandlerMethodName.
        /// </summary>
        private const string EventHandler = "{0}.on('field_validate', onFieldValidate_{1}, this);";

 
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldValidateEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">Id of the control.</param>
        /// <param name="formEvent">The formEvent that is called within the ControlEvent.</param>
        public FieldValidateEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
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
            // No callback script is produced here. The text that is returned is a marker, not
            // JavaScript, so it must never be emitted into a client page.
            return "This is not used - the Fieldvalidate is currently supported only in dordalix device forms which have no js callbacks...";
        }

        /// <summary>
        /// Gets the onFailureCallback code for this event.
        /// </summary>
        /// <returns>OnFailureCallback code.</returns>
        public override string GetOnFailureCallbackCode()
        {
            // Same marker as the success callback. It is not executable script.
            return "This is not used - the Fieldvalidate is currently supported only in dordalix device forms which have no js callbacks...";
        }
        #endregion
    }
}
