namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// A special FormLoad case for the NativeActivityForm
    /// </summary>
    public class ScanActivityFormLoadedEventDeployer : ScanFormLoadedEventDeployer
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanActivityFormLoadedEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">Id of the control.</param>
        /// <param name="formEvent">The formEvent that is called within the ControlEvent.</param>
        public ScanActivityFormLoadedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }
        #endregion
    }
}
