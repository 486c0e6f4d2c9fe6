/*
 * Sets up the markup deployer for standard forms. The output object goes to the base deployer, and
 * style-sheet handling stays as the base defines it.
 */
namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Forms;

    public class StandardFormHtmlMarkupDeployer : HtmlMarkupDeployer
    {
        public StandardFormHtmlMarkupDeployer(FormDeployerOutput markup)
            : base(markup)
        {
            // Switched off in the constructor, so every instance starts with this base setting
            // disabled.
            this.IncludeNavModifiedParamInFormMainJSHtmlLine = false;
        }

        protected override void AddStyleSheets(Form form, FormTargetDevice formTargetDevice)
        {
            // to make sure all styles are added
            base.AddStyleSheets(form, formTargetDevice);
        }
    }
}
