namespace DalsaTix.FormsServer.Html.Forms
{
    using System;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Common;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Forms.Deployer;

    /// <summary>
    /// Defines the <see cref="EmbeddedCaptureFormDeployer" />
    /// </summary>
    public class EmbeddedCaptureFormDeployer : FormDeployer
    {
        #region Properties

        /// <summary>
        /// Defines the DeclareThisForm
        /// </summary>
        private const string DeclareThisForm = "var thisForm = this;";

        /// <summary>
        /// Defines the DeclareAnchorSetting
        /// </summary>
        private const string DeclareAnchorSetting = "anchor: '100%, 100%',";

        /// <summary>
        /// Defines the CaptureFormLayout
        /// </summary>
        private const string CaptureFormLayout = "fit";

        /// <summary>
        /// Defines the ClassWidth
        /// </summary>
        private readonly string ClassWidth = "\t width: {0}," + Environment.NewLine;

        /// <summary>
        /// Defines the LayoutJSForItems
        /// </summary>
        private readonly string LayoutJSForItems = "@Columns@ " + Environment.NewLine +
                                                                        "\t\t\t\t\t ] " + Environment.NewLine +
                                                                    "\t\t}); " + Environment.NewLine +
       "\t\t// Apply Resource ACLs for Field Groups " + Environment.NewLine +
       "\t\t@ResourceACLsForFieldGroups@ " + Environment.NewLine + "\t\t// disable onload events if preview " + Environment.NewLine +
                                              "\t\tif (Forms.Common.Common.GetKeyValue('version') == '') { " + Environment.NewLine +
                                             "@OnLoad@" + Environment.NewLine + "@FormLevelEvents@" + Environment.NewLine + "@ClosingBraces@";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedCaptureFormDeployer"/> class.
        /// </summary>
        /// <param name="form">The form<see cref="Form"/></param>
        /// <param name="theme">The theme<see cref="Theme"/></param>
        /// <param name="formTargetDevice">The formTargetDevice<see cref="FormTargetDevice"/></param>
        public EmbeddedCaptureFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice) : base(form, theme, formTargetDevice) { }

        /// <summary>
        /// The DeployHtmlMarkup
        /// </summary>
        /// <param name="location">The location<see cref="string"/></param>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        /// <param name="deployMode">The deployMode<see cref="DeployMode"/></param>
        /// <param name="sessionVariables">The sessionVariables<see cref="SessionVariableCollection"/></param>
        /// <param name="isDefaultSite">The isDefaultSite<see cref="bool"/></param>
        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, 
            SessionVariableCollection sessionVariables, bool isDefaultSite)
        {

        }

        /// <summary>
        /// The DeployClientSideCode
        /// </summary>
        /// <param name="location">The location<see cref="string"/></param>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        /// <param name="deployMode">The deployMode<see cref="DeployMode"/></param>
        /// <param name="sessionVariables">The sessionVariables<see cref="SessionVariableCollection"/></param>
        /// <param name="isDefaultSite">The isDefaultSite<see cref="bool"/></param>
        /// <param name="localisationStringsCollection">The localisationStringsCollection<see cref="LocalisationStringsCollection"/></param>
        protected override void DeployClientSideCode(string location, FormDeployerOutput formOutput, DeployMode deployMode,
            SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // LoadFromTemplate starts the script, and every later step appends to it or fills a
            // placeholder. The order matters because a placeholder can only be replaced after the
            // template that holds it has been appended.
            formOutput.ClientSideCode.LoadFromTemplate(ApplicationJSTemplate);
            formOutput.ClientSideCode.AppendToTemplate(ClassDefinitionTemplate);
            formOutput.ClientSideCode.AppendToTemplate(LayoutJSForDesignerFormTemplate);
            var formWidth = GenerateFormWidth(Form);
            // TwoColumn forms get a quoted percentage and other layouts get a plain number. For
            // example, PercentageWidth 80 gives "\t width: '80%',", and Width 600 gives "\t width:
            // 600,".
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassWidth@", string.Format(CultureInfo.InvariantCulture, ClassWidth, formWidth));
            // ReplaceCaptureSpecificPlaceholders also fills @ClassLayout@, with "fit". Whichever
            // of the two reaches a given occurrence first decides the layout written there.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassLayout@", "\t layout:'auto',");
            // This template holds the @ResourceACLsForFieldGroups@, @OnLoad@, @FormLevelEvents@
            // and @ClosingBraces@ placeholders. It must be appended before AddClosingBraces and
            // AddResourceACLMethod run, or their replacements find nothing to fill.
            formOutput.ClientSideCode.AppendToTemplate(LayoutJSForItems);
            // This closes the "if version is empty" block that LayoutJSForItems leaves open.
            // Without it the generated script would not parse.
            AddClosingBraces(formOutput);
            AddLoader(formOutput, location, isDefaultSite);
            ReplaceClientSideCode(location, formOutput, isDefaultSite, localisationStringsCollection);
            // This runs last because the ACL code refers to thisForm, which is declared through
            // @ThisFormDeclaration@. It also needs its placeholder to still be present in the
            // appended items template.
            AddResourceACLMethod(formOutput);
        }

        /// <summary>
        /// The DeployClientSideMainCode
        /// </summary>
        /// <param name="location">The location<see cref="string"/></param>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        /// <param name="deployMode">The deployMode<see cref="DeployMode"/></param>
        /// <param name="sessionVariables">The sessionVariables<see cref="SessionVariableCollection"/></param>
        /// <param name="isDefaultSite">The isDefaultSite<see cref="bool"/></param>
        /// <param name="localisationStringsCollection">The localisationStringsCollection<see cref="LocalisationStringsCollection"/></param>
        protected override void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DeployMode deployMode,
            SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {

        }

        /// <summary>
        /// The AddLoader
        /// </summary>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        /// <param name="location">The location<see cref="string"/></param>
        /// <param name="isDefaultSite">The isDefaultSite<see cref="bool"/></param>
        protected override void AddLoader(FormDeployerOutput formOutput, string location, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The embedded form loads no loader of its own, so the placeholder is cleared rather
            // than left as literal text in the script.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Loader@", string.Empty);
        }

        /// <summary>
        /// The AddFormItems
        /// </summary>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "itemContainer",
            Justification = "Spelling is correct!")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToTemplate(System.String)",
            Justification = "Follows our standard approach.")]
        protected override void AddFormItems(FormDeployerOutput formOutput)
        {

        }

        /// <summary>
        /// The AddClosingBraces
        /// </summary>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        protected override void AddClosingBraces(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            DeployerOutput tempOutput = new DeployerOutput();
            // The statements close the blocks in reverse order of opening. First comes the preview
            // check at level two, then the parent call and the method brace at level one, and
            // finally "});", which ends the class definition.
            tempOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Two);
            tempOutput.ClientSideCode.AddCodeStatement(CallParentJSTemplate, IndentLevel.One);
            tempOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.One);
            tempOutput.ClientSideCode.AddCodeStatement("});", IndentLevel.OutOfClassDef);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClosingBraces@", tempOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// The ReplaceCaptureSpecificPlaceholders
        /// </summary>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I want lower case!")]
        protected override void ReplaceCaptureSpecificPlaceholders(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassLayout@", CaptureFormLayout);
            // The application name is lower-cased with the invariant culture, so the generated
            // identifier does not change with the server locale.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ApplicationName@", Form.FormIdentity.Name.ToLowerInvariant());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ThisFormDeclaration@", DeclareThisForm);
            // The document and page event listeners are wired in here. They call updateDocumentID
            // and updateSelectedPageID, which AddCaptureMethods emits.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@UpdateVariableEvents@", HookUpFormEvents());

            // The capture methods are filled in before the base call, so @CaptureMethods@ is
            // already replaced when the base class handles its own placeholders.
            AddCaptureMethods(formOutput);
            base.ReplaceCaptureSpecificPlaceholders(formOutput);
        }

        /// <summary>
        /// Add methods specific to capture form
        /// </summary>
        /// <param name="formOutput">The formOuput<see cref="FormDeployerOutput"/></param>
        private void AddCaptureMethods(FormDeployerOutput formOutput)
        {
            // The methods are built in a separate output so they can be dropped into
            // @CaptureMethods@ as a single block of code.
            FormDeployerOutput tempFormOutput = new FormDeployerOutput();
            AddComboBoxExpandedHandler(tempFormOutput);
            AddUpdateDocumentID(tempFormOutput);
            AddUpdateSelectedPageID(tempFormOutput);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureMethods@", tempFormOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// AddComboBoxExpandedHandler adds initialisation handler for combo boxes in capture form that are rendered inside a closed accordion form
        /// group. This handler is invoked when the forms initialiseContent is called. This has to be done once during page load as combo controls store data and do not
        /// handle document change
        /// </summary>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        private void AddComboBoxExpandedHandler(FormDeployerOutput formOutput)
        {
            formOutput.ClientSideCode.StartMethod("handleComboBoxExpanded: function(fieldCmp, evtObj)", IndentLevel.One);
            // The handler reports success at once and loads nothing. Combo data is kept from the
            // first load, and a document change does not refresh it.
            formOutput.ClientSideCode.AddCodeStatement("evtObj.onSuccess();", IndentLevel.Two);
            // Each method ends with a comma because the methods sit together inside one object
            // literal. A missing comma between them breaks the class definition.
            formOutput.ClientSideCode.EndMethodWithComma("initializeContent", IndentLevel.One);
        }

        /// <summary>
        /// Update any document ID references for newer documents
        /// </summary>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        private void AddUpdateDocumentID(FormDeployerOutput formOutput)
        {
            formOutput.ClientSideCode.StartMethod("updateDocumentID: function(documentId)", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            // The 'DocumentId' key must match the form variable's name exactly, or the update has
            // no effect on that variable.
            formOutput.ClientSideCode.AddCodeStatement("me.getFormVariables().updateFormVariable('DocumentId', documentId);", IndentLevel.Two);
            formOutput.ClientSideCode.EndMethodWithComma("updateDocumentID", IndentLevel.One);
        }

        /// <summary>
        /// Update any page ID references for newer pagees
        /// </summary>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        private void AddUpdateSelectedPageID(FormDeployerOutput formOutput)
        {
            formOutput.ClientSideCode.StartMethod("updateSelectedPageID: function(selectedPageId)", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            // Like DocumentId, the 'SelectedPageId' key must match the form variable's name.
            formOutput.ClientSideCode.AddCodeStatement("me.getFormVariables().updateFormVariable('SelectedPageId', selectedPageId);",
                IndentLevel.Two);
            formOutput.ClientSideCode.EndMethodWithComma("updateSelectedPageID", IndentLevel.One);
        }

        /// <summary>
        /// Add events to update form variables
        /// </summary>
        private string HookUpFormEvents()
        {
            FormDeployerOutput output = new FormDeployerOutput();
            // The event names 'document_id_updated' and 'page_id_updated' must match the names the
            // capture screen fires. Each handler passes the new ID straight through to the
            // matching update method.
            output.ClientSideCode.AddCodeStatement("this.on('document_id_updated', function (documentId) { var me = this; me.updateDocumentID(documentId); });", IndentLevel.One);
            output.ClientSideCode.AddCodeStatement("this.on('page_id_updated', function (selectedPageId) { var me = this; me.updateSelectedPageID(selectedPageId); });", IndentLevel.One);
            return output.ClientSideCode.Code;
        }

        /// <summary>
        /// Add javascript method to check for resource ACL for documnent/folders
        /// </summary>
        /// <param name="formOutput">The formOutput<see cref="FormDeployerOutput"/></param>
        private void AddResourceACLMethod(FormDeployerOutput formOutput)
        {
            // For form types outside both lists, the code stays empty, so the placeholder is
            // removed and no ACL rules are applied.
            var code = string.Empty;

            // Add check for the resource acl for document and document edit form
            if (Form.FormType == FormType.Retrieve || Form.FormType == FormType.Preview || 
                Form.FormType == FormType.DocumentEdit || Form.FormType == FormType.DocumentEditFormView)
            {
                // The rules are applied once straight away and again on every OnInitialiseForm.
                // Each time, CallOnAssociatedGroupsPopulated wraps the call so that
                // ProcessResourceACLForDocumentOrFolder runs once the associated groups are
                // populated.
                code = "var applyResourceACLForDocumentOrFolder = function () {Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){ProcessResourceACLForDocumentOrFolder(thisForm);});}; applyResourceACLForDocumentOrFolder(); " +
                "thisForm.on('OnInitialiseForm', function () { applyResourceACLForDocumentOrFolder(); }, this);";
            }
            else if (Form.FormType == FormType.RetrieveFolder || Form.FormType == FormType.FolderContents 
                    || Form.FormType == FormType.FolderEdit || Form.FormType == FormType.FolderEditFormView)
            {
                // Folder form types emit the same script as document form types. Any divergence
                // between the two has to be introduced here.
                code = "var applyResourceACLForDocumentOrFolder = function () {Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){ProcessResourceACLForDocumentOrFolder(thisForm);});}; applyResourceACLForDocumentOrFolder(); " +
               "thisForm.on('OnInitialiseForm', function () { applyResourceACLForDocumentOrFolder(); }, this);";
            }

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ResourceACLsForFieldGroups@", code);
        }

        /// <summary>
        /// The GenerateFormWidth
        /// </summary>
        /// <param name="form">The form<see cref="Form"/></param>
        /// <returns>The <see cref="string"/></returns>
        private string GenerateFormWidth(Form form)
        {
            if (form != null)
            {
                if (form.FormLayout == FormLayout.TwoColumn)
                {
                    // The percentage is wrapped in quotes so the browser receives a string such as
                    // '50%' rather than a bare number.
                    return string.Format(CultureInfo.InvariantCulture, "'{0}%'", form.PercentageWidth.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    return form.Width.ToString(CultureInfo.InvariantCulture);
                }
            }
            // A null form yields an empty width, which leaves "\t width: ," in the class
            // definition.
            return string.Empty;
        }
    }
}
