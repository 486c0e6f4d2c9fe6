namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    using DalsaTix.Core.Model;

    /// <summary>
    /// Collection of FormActionMenuDeployer objects.
    /// </summary>
    public class FormActionMenuDeployerCollection : BaseCollection<FormActionMenuDeployer>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FormActionMenuDeployerCollection class.
        /// </summary>
        public FormActionMenuDeployerCollection()
        {
        }

        #endregion
    }
}
