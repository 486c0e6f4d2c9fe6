using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// TouchLogOnFormDeployer.
    /// </summary>
    public class TouchLogOnFormDeployer : TouchFormDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchLogOnFormDeployer" /> class.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        public TouchLogOnFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {

        }

        /// <summary>
        /// Deploy the log on form.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="deployMode">The deploy mode.</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="localisationStringsCollection">The localisation strings collection.</param>
        /// <returns>FormDeployerOutput.</returns>
        public override FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables,
            bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // Adds nothing of its own here; this sign-in form differs from its base only in
            // ReplaceClientSideCode below.
            return base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
        }

        /// <summary>
        /// Replaces the client side code that has been specified in the @foo@ client side code to attributes of blocks
        /// Copies any attribute tags to the formOutput.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="formOutput">The form output.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="localisationStringsCollection">The localisation strings collection.</param>
        protected override void ReplaceClientSideCode(string location, FormDeployerOutput formOutput, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // Both arguments are checked before the base call uses them, so a null fails here with
            // the argument's name; location is passed on unchecked.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("localisationStringsCollection", localisationStringsCollection);

            // The base replacements run first and the session-clearing placeholder is filled after
            // them. The inserted sessionStorage.clear() wipes the browser's session storage for
            // this origin and tab, so sign-in starts without data kept by an earlier session.
            base.ReplaceClientSideCode(location, formOutput, isDefaultSite, localisationStringsCollection);

            //replace here:        
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@SessionStorageClear@", "sessionStorage.clear();");
        }
    }
}
