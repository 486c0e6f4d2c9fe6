using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Html;

namespace DalsaTix.FormsServer.Html.Deployer
{
    /// <summary>
    /// What a deployer produces: the HTML markup, the client side script of the form and of its
    /// main (application) script, the server side event code and the localized string files.
    /// </summary>
    public class DeployerOutput
    {
        public DeployerOutput()
        {
            Markup = new HtmlMarkupGenerator();
            ClientSideCode = new JavaScriptCodeGenerator();
            ClientSideMainCode = new JavaScriptCodeGenerator();
            ServerSideCode = new CSharpCodeGenerator();
            LocalizedStrings = new LocalizedFileGeneratorCollection();
        }

        /// <summary>
        /// Gets or sets the HTML markup.
        /// </summary>
        public HtmlMarkupGenerator Markup { get; set; }

        /// <summary>
        /// Gets or sets the client side script of the form.
        /// </summary>
        public JavaScriptCodeGenerator ClientSideCode { get; set; }

        /// <summary>
        /// Gets or sets the main (application) script that loads the form.
        /// </summary>
        public JavaScriptCodeGenerator ClientSideMainCode { get; set; }

        /// <summary>
        /// Gets or sets the server side event code, compiled into the form assembly.
        /// </summary>
        public CSharpCodeGenerator ServerSideCode { get; set; }

        /// <summary>
        /// Gets the localized string files, one per language.
        /// </summary>
        public LocalizedFileGeneratorCollection LocalizedStrings { get; private set; }

        /// <summary>
        /// Replaces the placeholders that are the same for every deployed file (the localization
        /// folder) in the markup and in both scripts.
        /// </summary>
        protected void ReplaceGeneralPlaceholders()
        {
            Markup.ReplacePlaceholder("@LocalizationFolder@", FormConstants.FormsLocalizationFolder);
            ClientSideCode.ReplaceTemplatePlaceholder("@LocalizationFolder@", FormConstants.FormsLocalizationFolder);
            ClientSideMainCode.ReplaceTemplatePlaceholder("@LocalizationFolder@", FormConstants.FormsLocalizationFolder);
        }
    }
}
