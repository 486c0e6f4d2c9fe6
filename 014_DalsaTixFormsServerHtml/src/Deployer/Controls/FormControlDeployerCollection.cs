namespace DalsaTix.FormsServer.Html.Deployer.Controls
{
    using DalsaTix.Core.Model;
    using DalsaTix.FormsServer.Html.Controls;

    /// <summary>
    /// Represents a collection of <see cref="FormControlDeployer"/> objects.
    /// </summary>
    public class FormControlDeployerCollection : BaseCollection<FormControlDeployer>
    {
        #region -	Constructors	-
        /// <summary>
        /// Constructor.
        /// </summary>
        public FormControlDeployerCollection()
        {
        }
        #endregion
    }
}
