/*
 * Typed collection that holds FormNavigationButtonDeployer objects, adding nothing to
 * BaseCollection's behaviour.
 */
using DalsaTix.Core.Model;

namespace DalsaTix.FormsServer.Html.Navigation
{
    public class FormNavigationButtonDeployerCollection : BaseCollection<FormNavigationButtonDeployer>
    {
        #region Constructors

        public FormNavigationButtonDeployerCollection()
        {
        }

        #endregion
    }
}
