using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Html;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    /// <summary>
    /// Responsible for the HTML markup producing for Device forms.
    /// </summary>
    public class DeviceFormHtmlMarkupDeployer : HtmlMarkupDeployer
    {
        #region Constructors

        /// <summary>
        /// Basic constructor for the object.
        /// </summary>
        public DeviceFormHtmlMarkupDeployer(FormDeployerOutput markup)
            : base(markup)
        {
            // Device pages do not add the navigation-modified parameter to the main script line.
            this.IncludeNavModifiedParamInFormMainJSHtmlLine = false;
        }

        /// <summary>
        /// A method that adds some basic template to the Html Builder. The HTML builder can then be modified and processed
        /// to generate HTML.
        /// </summary>
        public override void AddHtmlTemplate(FormTargetDevice formTargetDevice, Form form)
        {
            // The device and form arguments are ignored; every device form gets the same holding
            // page.
            this.BuildHtml();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Writes the html that will be replaced on the client side
        /// </summary>
        private void BuildHtml()
        {
            // A fixed page with a localised title and a maintenance message, and no form script.
            // The client side replaces it.
            this.HtmlMarkup.Markup.AddHtmlLine("<html> ", IndentLevel.Zero);
            this.HtmlMarkup.Markup.AddHtmlLine("<head> ", IndentLevel.Zero);
            this.HtmlMarkup.Markup.AddHtmlLine("<meta http-equiv='X-UA-Compatible' content='IE=EDGE' />", IndentLevel.Two);
            this.HtmlMarkup.Markup.AddHtmlLine("<title>" + Strings.GetString(StringName.LocaliseDefaultDocument_Title) + "</title> ", IndentLevel.Two);
            this.HtmlMarkup.Markup.AddHtmlLine("</head> ", IndentLevel.Zero);
            this.HtmlMarkup.Markup.AddHtmlLine("<body> ", IndentLevel.Zero);
            this.HtmlMarkup.Markup.AddHtmlLine("<p>" + Strings.GetString(StringName.LocaliseDefaultDocument_MaintenanceMessage) + "</p>", IndentLevel.Two);
            this.HtmlMarkup.Markup.AddHtmlLine("</body> ", IndentLevel.Zero);
            this.HtmlMarkup.Markup.AddHtmlLine("</html> ", IndentLevel.Zero);
        }

        #endregion
    }
}
