/*
 * Generates the client-side code for a verification capture form by overriding steps of the
 * capture form deployer. Markup comes from a verification-specific HTML template whose
 * placeholders are then replaced. The loader step builds an Ext.Loader configuration, puts it in
 * place of @Loader@ and also hands it to AddLoaderToJS. The capture placeholder step fills
 * controllers, init code and capture methods before the base class does its own replacements.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Forms
{
    public class CaptureVerificationActivityFormDeployer : CaptureFormDeployer
    {
        public CaptureVerificationActivityFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {
        }

        #region Public Methods

        public override FormDeployerOutput Deploy(String folder, DeployMode deployMode, SessionVariableCollection sessionVariables, Boolean isDefaultSite,
                                                  LocalisationStringsCollection localisationStringsCollection)
        {
            return base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
        }

        #endregion

        #region Overriden Methods

        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, Boolean isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The template is added to formOutput before ReplaceHtmlMarkup runs, so the
            // replacement that follows has markup to work on.
            CaptureVerificationActivityHtmlMarkupDeployer htmlDeployer = new CaptureVerificationActivityHtmlMarkupDeployer(formOutput);
            htmlDeployer.AddHtmlTemplate(TargetDeviceForm, Form);
            ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        protected override void AddLoader(FormDeployerOutput formOutput, string location, Boolean isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            DeployerOutput output = new DeployerOutput();
            // The root prefix depends on isDefaultSite and starts every path below except the
            // CEBPM path, which stays relative to the current page.
            string relativePath = GeneralConstants.GetRelativeRootUrl(isDefaultSite);
            output.ClientSideMainCode.AddCodeStatement("Ext.Loader.setConfig({", IndentLevel.Zero);
            output.ClientSideMainCode.AddCodeStatement("enabled: true,", IndentLevel.One);
            output.ClientSideMainCode.AddCodeStatement("paths: {", IndentLevel.One);
            output.ClientSideMainCode.AddCodeStatement("CEBPM : './Forms/Controls/Capture',", IndentLevel.Two);
            // With a root of "../" and a location of "Orders", this produces "DeployedForms :
            // '../Deployed/Orders',".
            var addCodeStatement = string.Format(CultureInfo.InvariantCulture, "DeployedForms : '{0}Deployed/{1}',", relativePath, location);
            output.ClientSideMainCode.AddCodeStatement(addCodeStatement, IndentLevel.Two);
            var codeStatement = string.Format(CultureInfo.InvariantCulture, "Forms : '{0}Forms',", relativePath);
            output.ClientSideMainCode.AddCodeStatement(codeStatement, IndentLevel.Two);
            // This is the last entry in the paths object, so it has no trailing comma, which keeps
            // the emitted object literal well formed.
            var statement = string.Format(CultureInfo.InvariantCulture, "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'", relativePath);
            output.ClientSideMainCode.AddCodeStatement(statement, IndentLevel.Two);
            output.ClientSideMainCode.AddCodeStatement("},", IndentLevel.One);
            output.ClientSideMainCode.AddCodeStatement("disableCaching:false", IndentLevel.One);
            output.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Zero);   
            // The loader block is built in its own DeployerOutput so its finished text can be
            // substituted for @Loader@ in one step.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Loader@", output.ClientSideMainCode.Code);

            // The same loader text is passed on here as well as being placed in the main code.
            AddLoaderToJS(formOutput, output.ClientSideMainCode.Code);
            
        }

        protected override void ReplaceCaptureSpecificPlaceholders(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // These three fill verification-specific placeholders first, and the base replacements
            // run only after them.
            AddControllers(formOutput);
            AddCEBPMInitCode(formOutput);
            AddCaptureMethods(formOutput);
            base.ReplaceCaptureSpecificPlaceholders(formOutput);
        }

        private void AddCaptureMethods(FormDeployerOutput formOutput)
        {
            // The methods are collected in a scratch output object so that its ClientSideCode text
            // can replace @CaptureMethods@ as a single block.
            FormDeployerOutput vOutput = new FormDeployerOutput();
            AddInitializeEnvironmentMethod(vOutput);
            AddInitializeContentMethod(vOutput, "VerificationControl", false, false, 31);
            AddSetFocusToActivityTabControlMethod(vOutput);
            // The text is placed in ClientSideCode, not ClientSideMainCode, where the loader went.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureMethods@", vOutput.ClientSideCode.Code);
        }
        private void AddInitializeEnvironmentMethod(FormDeployerOutput formOutput)
        {
            // The method is emitted as a "name: function()" property and closed with a comma, so
            // it sits among the other members of the enclosing object literal.
            formOutput.ClientSideCode.StartMethod("initializeEnvironment: function()", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var VerificationControl = me.controlManager.getControlByName('VerificationControl');", IndentLevel.Two);
            // A '/' is appended to the forms location so the control gets a base URL that ends
            // with a slash.
            formOutput.ClientSideCode.AddCodeStatement("VerificationControl.setBaseUrl(Forms.Common.Common.GetFormsLocation()+'/');", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("VerificationControl.setTabIndex(300);", IndentLevel.Two); 
            formOutput.ClientSideCode.EndMethodWithComma("initializeEnvironment", IndentLevel.One);
        }
        #endregion
    }
}
