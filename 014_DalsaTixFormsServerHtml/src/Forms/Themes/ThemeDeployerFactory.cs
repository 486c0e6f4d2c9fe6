using System.Diagnostics.CodeAnalysis;
using DalsaTix.FormsServer.Html.Deployer.Themes;

namespace DalsaTix.FormsServer.Html.Forms.Themes
{
    /// <summary>
    /// Factory for the theme deployer
    /// </summary>
    public static class ThemeDeployerFactory
    {
        #region Create Methods
        /// <summary>
        /// Creates the theme deployer.
        /// </summary>
        /// <param name="theme">The theme.</param>
        /// <param name="styleSheetContent">Content of the style sheet.</param>
        /// <param name="form">The form.</param>
        /// <returns>The appropriate theme deployer</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public static ThemeDeployer CreateThemeDeployer(Core.Model.Forms.Theme theme, string styleSheetContent, Core.Model.Forms.FormSummary form)
        {
            // Either branch always assigns, so the null initial value is never returned.
            ThemeDeployer deployer = null;

            // The form is dereferenced without a check, so a null form throws
            // NullReferenceException here.
            if (form.TouchEnabled)
            {
                // Touch-enabled forms get the touch variant, which still goes through the base
                // constructor with the same theme and stylesheet.
                deployer = new TouchThemeDeployer(theme, styleSheetContent);
            }
            else
            {
                deployer = new ThemeDeployer(theme,styleSheetContent);
            }

            return deployer;
        }       
        #endregion       
    }   
}
