namespace DalsaTix.FormsServer.Html.Events
{
    using DalsaTix.FormsServer.Html.Deployer;

    /// <summary>
    /// References a FormActionMenuDeployerOutput.
    /// </summary>
    public class FormActionMenuDeployerOutput : DeployerOutput
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FormActionMenuDeployerOutput class.
        /// </summary>
        public FormActionMenuDeployerOutput()
        {
        }

        #endregion
    }
}
