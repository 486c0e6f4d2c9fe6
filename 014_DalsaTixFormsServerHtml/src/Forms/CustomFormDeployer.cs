using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Represents a form deployer. The deployer takes a form, a form's theme, a target device,
    /// a location to be deployed and then starts the deployment in dedicated
    /// html markup and client side code deployers.
    /// </summary>
    public class CustomFormDeployer : FormDeployer
    {
        /// <summary>
        /// Initializes a new instance of the CustomFormDeployer class.
        /// </summary>
        /// <param name="form">The form to be deployed.</param>
        /// <param name="theme">The theme that should be applied to the form.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "theme", Justification = "This is fine here")]
        public CustomFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            // The theme argument is not stored; only the form and the target device are kept for
            // the deployment steps.
            this.Form = form;
            this.Theme = theme;
            TargetDeviceForm = formTargetDevice;
        }

        /// <summary>
        /// Performs the appropriate form deployment.
        /// </summary>
        /// <param name="folder">The folder where the form should be deployed.</param>
        /// <param name="deployMode">Specified if the form will be deployed in edit mode or readonly mode.</param>
        /// <param name="sessionVariables">Specifies the parameters that will be provided to the deployed form template.</param>
        /// <param name="isDefaultSite">True if the form belongs to the default site.</param>
        /// <param name="localisationStringsCollection">The string mappings collection.</param>
        /// <returns>The output of the form deployment.</returns>
        public override FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            FormDeployerOutput formDeployerOutput= new FormDeployerOutput();
            formDeployerOutput.FormIdentity = this.Form.FormIdentity;

            // In a multitenant deployment each tenant and deployment type gets its own prefix, so
            // two tenants deploying a form with the same folder name write to separate trees. For
            // example, tenant code "T1", deployment type "Live" and folder "Sales Form" give
            // "T1_Live/Deployed/" followed by the encoded folder name.
            if (DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
            {
                folder = ApplicationSettings.TenantCode + "_" + ApplicationSettings.DeploymentType + "/Deployed/" + GeneralConstants.UrlEncode(folder);
            }
            else
            {
                // A single-tenant deployment shares one "Deployed" root. The folder name is
                // URL-encoded in both branches because it becomes part of a path served to the
                // browser.
                folder = "Deployed/" + GeneralConstants.UrlEncode(folder);
            }
            // Markup runs first and the startup script second, each filling its own part of the
            // same output object. Language strings come last and take no folder, so they do not
            // depend on where the form is placed.
            this.DeployHtmlMarkup(folder, formDeployerOutput, deployMode, sessionVariables, isDefaultSite);
            this.DeployClientSideMainCode(folder, formDeployerOutput, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
            this.DeployLanguageStrings(formDeployerOutput, deployMode, localisationStringsCollection);
            return formDeployerOutput;
        }

        #region Html markup deployment - overriden

        /// <summary>
        /// Starts the html markup deployment.
        /// </summary>
        /// <param name="location">The location to be deployed.</param>
        /// <param name="deployMode">Specified if the form will be deployed in edit mode or readonly mode.</param>
        /// <param name="isDefaultSite">True if the form belongs to the default site.</param>
        /// <param name="sessionVariables">The session variables to be set to the form java script.</param>
        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DalsaTix.Core.Model.Enumerations.DeployMode deployMode, DalsaTix.Core.Model.Variables.SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // The output object is filled in place, so a null one fails here rather than partway
            // through the placeholder replacement.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Creating the markup deployer with the output and adding the template must come
            // before any placeholder replacement, since the replacements act on the markup this
            // template supplies.
            CustomFormHtmlMarkupDeployer formHtmlMarkupDeployer = new CustomFormHtmlMarkupDeployer(formOutput);
            formHtmlMarkupDeployer.AddHtmlTemplate(this.TargetDeviceForm, this.Form);
            
            // Shared placeholders are replaced before the form-specific ones below; changing that
            // order changes which text each placeholder pass sees.
            this.ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);

            //Replace form file name
            formOutput.Markup.ReplacePlaceholder("@CustomScriptFileName@", Form.FormIdentity.Name);

            //Replace form localize key
            formOutput.Markup.ReplacePlaceholder("@FormNameLocalize@", this.Form.FormIdentity.Name);

            //Replace form header file name
            if (Form.HeaderIdentity != null && !string.IsNullOrEmpty(Form.HeaderIdentity.Name))
            {
                // A header is only referenced when it has a non-empty name; otherwise its script
                // reference is removed, so the page never asks for a file that was not deployed.
                formOutput.Markup.ReplacePlaceholder("@DeployedHeaderFormName@", DalsaTix.FormsServer.Html.Deployer.DeployerHelper.GetDeployedFileNamePartForForm(Form.HeaderIdentity, FormType.Header, false, false));
            }
            else
            {
                formOutput.Markup.RemoveFileNameScript("@DeployedHeaderFormName@");
            }

            //Replace horizontal navigation file name
            if (Form.HorizontalNavigationMenu != null && !string.IsNullOrWhiteSpace(Form.HorizontalNavigationMenu.Name))
            {
                // The menu file name carries its last-modified time in invariant culture, for
                // example "Main_20240131T093000". Each edit of the menu therefore yields a new
                // file name, and the format must match the name used when the menu itself is
                // deployed. A whitespace-only name counts as no menu.
                formOutput.Markup.ReplacePlaceholder("@HNavigationName@", Form.HorizontalNavigationMenu.Name + "_" + this.Form.HorizontalNavigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                formOutput.Markup.RemoveFileNameScript("@HNavigationName@");
            }

            //Replace vertical navigation file name
            if (Form.VerticalNavigationMenu != null && !string.IsNullOrWhiteSpace(Form.VerticalNavigationMenu.Name))
            {
                formOutput.Markup.ReplacePlaceholder("@VNavigationName@", Form.VerticalNavigationMenu.Name + "_" + this.Form.VerticalNavigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                formOutput.Markup.RemoveFileNameScript("@VNavigationName@");
            }
        }

        #endregion

        #region Client side code deployment - overriden

        /// <summary>
        /// Starts the client side code deployment.
        /// </summary>
        /// <param name="location">The location to be deployed.</param>
        /// <param name="deployMode">Specified if the form will be deployed in edit mode or readonly mode.</param>
        /// <param name="isDefaultSite">True if the form belongs to the default site.</param>
        /// <param name="localisationStringsCollection">The string mappings collection.</param>
        protected override void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DalsaTix.Core.Model.Enumerations.DeployMode deployMode, DalsaTix.Core.Model.Variables.SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // The order matters: the template is loaded, the on-ready part is appended, and
            // placeholders are then rewritten. Replacing "@Title@" with itself plus
            // "@ResumeLayout@" keeps the title placeholder for the later pass and adds a slot
            // right after it, which is filled with the layout resume call at once.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            //Load Application JS Template File
            formOutput.ClientSideMainCode.LoadFromTemplate(ApplicationJSTemplate);
            //Append The Properties JS file to Template
            formOutput.ClientSideMainCode.AppendToTemplate(OnReadyTemplate);
            //Add needed string place holders
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Title@", "@Title@" + Environment.NewLine + "@ResumeLayout@");
            //Resume Layout
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ResumeLayout@", "ResumeFormLayouts();");
            //Add Form Items
            this.AddFormItems(formOutput);
            //Replace properties placeholders
            this.ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }

        #endregion
    }
}
