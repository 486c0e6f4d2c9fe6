using Agility.Common.Validation;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation
{
    /// <summary>
    /// Base class for generating navigation menu code
    /// </summary>
    public class NavigationDeployer
    {
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationDeployer"/> class using the specified <paramref name="navigationMenu"/> as the basis for code generation
        /// </summary>
        /// <param name="navigationMenu">The nav menu object that will be used as the basis for the generated code</param>
        /// <returns>An initialized instance of the <see cref="NavigationDeployer"/> class</returns>
        public NavigationDeployer(NavigationMenu navigationMenu)
        {
            // The menu is stored as given; this constructor performs no null check.
            Menu = navigationMenu;
        }
        #endregion Constructors 
        #region Public properties 

        /// <summary>
        /// Gets or sets the nav menu object that is the basis for this object's output
        /// </summary>
        /// <value>A navigation menu object</value>
        public NavigationMenu Menu { get; set; }
        #endregion Public properties 
        #region Public methods 

        /// <summary>
        /// This method allows deployment of client side code (html and javascript) for legacy Navigation.
        /// </summary>
        /// <param name="isDefaultSite">A boolean representing whether or not the generation context is for the default site</param>
        /// <param name="sessionVariables">The session variables hydrated by data that may be used in the deployment process</param>
        /// <returns>An instance of <see cref="FormDeployerOutput"/> instance that will hold code to be deployed client side and other files that should be included</returns>
        public virtual FormDeployerOutput Deploy(bool isDefaultSite, Core.Model.Variables.SessionVariableCollection sessionVariables)
        {
            // The base class produces no legacy output; derived deployers override this to return
            // one.
            return null;
        }

        /// <summary>
        /// This method allows deployment of client side code (html and javascript) for Touch Navigation.
        /// </summary>
        /// <param name="formOutput">The <paramref name="formOutput"/> instance that will hold code to be deployed client side.</param>
        /// <param name="sessionVariables">The session variables hydrated by data that may be used in the deployment process</param>
        public virtual void DeployClientSideCode(Html.Navigation.FormNavigationDeployerOutput formOutput, Core.Model.Variables.SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The base implementation validates its arguments and generates nothing, so overrides
            // may call it for the null checks.
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
        }

        /// <summary>
        /// This method deploys string mapping for the navigation
        /// </summary>
        /// <param name="formOutput">The <paramref name="formOutput"/> instance that will hold code to be deployed client side.</param>
        /// <param name="sessionVariables">The session variables hydrated by data that may be used in the deployment process</param>
        public virtual void DeployLanguageStrings(Html.Navigation.FormNavigationDeployerOutput formOutput, Core.Model.Variables.SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
        }
        #endregion Public methods 
    }
}
