namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Class that deploys Form Validate event.
    /// </summary>
    public class FormValidateEventDeployer : SaveFieldChangesEventDeployer
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormValidateEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">Id of the control.</param>
        /// <param name="formEvent">The formEvent that is called within the ControlEvent.</param>
        public FormValidateEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }
        #endregion
    }
}
