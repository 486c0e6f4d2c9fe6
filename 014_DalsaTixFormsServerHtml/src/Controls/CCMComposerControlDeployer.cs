/*
 * Generates the client-side JavaScript that creates and configures a composer control on a
 * rendered form. Deploy lets the base deployer build the output object, then DeployClientSideCode
 * appends statements in a fixed order: the control is created from a template line, then comes its
 * download, identity, distribution, metadata, proxy and store-package setup, then an
 * OnLoadCompleted handler that sets mapped ids and starts the session, then document
 * configurations, the data helper, client events, mode of operation and cleanup. The helpers
 * append to the same ClientSideCode buffer of that output and refer to the control through the
 * inherited ControlVariableName, so the order of calls is the order of statements in the emitted
 * script.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Deployer for CCMControl form controls; reuses the base deployer's output and adds the
    /// composer-specific JavaScript on top of it.
    /// </summary>
    public class CCMComposerControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// JavaScript expression that reads a form field's current value through the form's data
        /// helper; {0} is the field name and {1} is the type name from
        /// GeneralConstants.DetermineControlType, placed after Forms.Constants.TYPE. It is nested
        /// as the argument of the session, tracking and package id setters.
        /// </summary>
        private const string GetControlValue = "this.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// Creation line for the control variable; its @...@ placeholders are filled by
        /// ReplaceTemplatePlaceholder, not string.Format. Height and Width sit unquoted so they
        /// stay numbers, unless Width is replaced by a quoted percentage string.
        /// </summary>
        private readonly string CCMControlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createCCMComposerControl('@Name@', '@Id@', @Height@, @Width@); " + Environment.NewLine;
        /// <summary>
        /// Composite-format setter templates: {0} is the control variable and {1} a JavaScript
        /// expression or literal; each ends with a newline.
        /// </summary>
        private readonly string SetSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;
        private readonly string SetPackegeIdJS = "{0}.setPackId({1}); " + Environment.NewLine;
        private readonly string SetPackIdMappingJS = "{0}.setPackIdMappedItem({1}); " + Environment.NewLine;
        private readonly string SetTrackingIdJS = "{0}.setTrackingId({1}); " + Environment.NewLine;
        /// <summary>
        /// Unlike the setters above, this template has no trailing newline; {1} and {2} are quoted
        /// strings, while {3} is a numeric source value.
        /// </summary>
        private readonly string AddMetaDataJS = "{0}.addMetaData('{1}', '{2}', {3});";

        /// <summary>
        /// Passes every argument to the base deployer unchanged and keeps no state of its own.
        /// </summary>
        public CCMComposerControlDeployer(
            short cellOrientation,
            FormControl formControl,
            FormActionCollection events,
            Form form,
            Theme theme,
            FormTargetDevice formTargetDevice
            ) : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Returns the base output with the composer script and server-side events added; client
        /// code is written before server-side events.
        /// </summary>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, Boolean isDefaultSite)
        {
            // FormControl is read as a CCMControl; the helpers below dereference it without
            // checking it.
            CCMControl control = FormControl as CCMControl;
            // The base output must exist first because every later step appends to its
            // ClientSideCode.
            FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);
            DeployClientSideCode(formOutput, control, formTargetDevice);
            DeployServerSideEvents(formOutput, control);

            return formOutput;
        }

        /// <summary>
        /// Routes the hidden-flag visibility step to the inherited method that handles both the
        /// visible and the hidden state.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag",
            Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Emits the whole script for the control; the call order below decides statement order in
        /// the generated JavaScript, and the OnLoadCompleted block must be opened and closed around
        /// the id setters.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, CCMControl control, FormTargetDevice formTargetDevice)
        {
            // Only formOutput is checked here; control is used directly.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The template must be loaded before any placeholder replacement, since the
            // replacements act on the loaded text.
            formOutput.ClientSideCode.LoadFromTemplate(CCMControlJS);

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The id gets an underscore prefix, so a control with Id 7 becomes '_7' in the
            // creation call.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
            // Invariant culture keeps numbers in JavaScript syntax regardless of the server's
            // locale.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Height@", control.Height.ToString(CultureInfo.InvariantCulture));

            // In responsive layout the width becomes a quoted percentage, e.g. PercentageWidth 50
            // gives '50%'; otherwise Width 300 is emitted as the bare number 300.
            if (Form.FormLayout == FormLayout.ResponseDesign)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", "'" + control.PercentageWidth.ToString(CultureInfo.InvariantCulture) + "%'");
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", control.Width.ToString(CultureInfo.InvariantCulture));
            }
           
            // Download from the proxy URL is emitted immediately after the control is created,
            // before any setter calls.
            IncludeSourceFiles(formOutput);
           
            //Site Identity
            DeploySiteIdentity(formOutput, control);

            //Project Identity
            DeployProjectIdentity(formOutput, control);

            //Template Identity
            DeployTemplateIdentity(formOutput, control);

            //Distribute Details
            DeployDistributeDetails(formOutput, control);

            //OrganisationalMetaData
            DeployOrganisationalMetaData(formOutput, control);

            //DataBackBone XML
            DeployDataBackboneXML(formOutput, control);

            // Proxy location is set after identities and metadata and before the store-package
            // flag.
            DeployProxyLocation(formOutput);

            // Store-package flag is emitted outside the load handler, so it runs when the script
            // first runs.
            DeployStorePackage(formOutput, control);

            // The session is started inside the form's OnLoadCompleted handler, so the session,
            // tracking and package ids below read their mapped field values only once the form has
            // loaded; emitting them before this line would read fields before data is available.
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnLoadCompleted', function () {", IndentLevel.IndentLevel3);

            //Session Id Identity
            DeploySessionId(formOutput, control);

            //Tracker Id
            DeployTrackerId(formOutput, control);

            //Package Id
            DeployPackageId(formOutput, control);

            // Starting the session is the last statement inside the handler, after the session,
            // tracker and package ids are set.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.startInteractiveSession();", ControlVariableName), IndentLevel.IndentLevel4);

            // Closes the OnLoadCompleted handler; the session id, tracker id, package id and
            // startInteractiveSession statements must stay between these two lines.
            formOutput.ClientSideCode.AddCodeStatement("});", IndentLevel.IndentLevel3);

            // Document configurations are emitted after the handler closes, so they run at script
            // time rather than on load.
            DeployDocumentsConfiguration(formOutput, control);

            // Hands the form's data helper to the control before client-side event code is
            // generated.
            SetDataHelper(formOutput);

            // ClientSide Event Code
            DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // Mode of operation is emitted at indent level 4 although it sits outside the load
            // handler; indentation affects layout only.
            DeployModeOfOperation(formOutput, control);

            // The comment statement lands in the generated script, not in C#.
            formOutput.ClientSideCode.AddCommentStatement("// Cleanup the control for caching", IndentLevel.IndentLevel3);

            // CleanupControlJS is an inherited format string whose {0} receives the control
            // variable.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CleanupControlJS, ControlVariableName), IndentLevel.IndentLevel3);

            // Final step: registers the control variable name with the client-side output.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        /// <summary>
        /// Emits the download call with the proxy URL from application settings, wrapped in single
        /// quotes as a JavaScript string.
        /// </summary>
        private void IncludeSourceFiles(FormControlDeployerOutput formOutput)
        {
            //include source files
            string ccmProxyUrl = ApplicationSettings.CCMProxyURL;

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.downloadControlFromCCMServer('{1}');", ControlVariableName, ccmProxyUrl), IndentLevel.IndentLevel3);
        }

        /// <summary>
        /// Uses the same configured proxy URL as IncludeSourceFiles, this time as the control's
        /// proxy location.
        /// </summary>
        private void DeployProxyLocation(FormControlDeployerOutput formOutput)
        {
            string ccmProxyUrl = ApplicationSettings.CCMProxyURL;
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setProxyLocation('{1}');", ControlVariableName, ccmProxyUrl), IndentLevel.IndentLevel3);
        }

        /// <summary>
        /// The mode enum is cast to Int16, so the script receives its numeric value, not its name.
        /// </summary>
        private void DeployModeOfOperation(FormControlDeployerOutput formOutput, CCMControl control)
        {
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setModeOfOperation({1});", ControlVariableName, (Int16)control.ModeOfOperation), IndentLevel.IndentLevel4);
        }

        /// <summary>
        /// The generated statement passes thisForm.dataHelper, the same helper that GetControlValue
        /// expressions read through this.dataHelper.
        /// </summary>
        private void SetDataHelper(FormControlDeployerOutput formOutput)
        {
            formOutput.ClientSideCode.AddCommentStatement("// Pass the DataHelper to the control", IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDataHelper(thisForm.dataHelper);", ControlVariableName), IndentLevel.IndentLevel3);
        }

        /// <summary>
        /// Always emits a setSessionId call: either a runtime read of the mapped field or an empty
        /// string when no field is mapped.
        /// </summary>
        private void DeploySessionId(FormControlDeployerOutput formOutput, CCMControl control)
        {
            formOutput.ClientSideCode.AddCommentStatement("// Set CCMControl session id", IndentLevel.IndentLevel3);

            // A mapping counts only when the SessionId object exists and has a non-empty name; a
            // null or empty name takes the empty-string branch.
            if (control.SessionId != null && !string.IsNullOrEmpty(control.SessionId.Name))
            {
                // The field's type name comes from the form, so the runtime read uses the matching
                // Forms.Constants.TYPE member.
                string sessionIdControlType = GeneralConstants.DetermineControlType(control.SessionId.Name, Form);

                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetSessionIdJS, ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, sessionIdControlType)), IndentLevel.IndentLevel3);
            }
            else
            {
                // Produces setSessionId(''), an empty string literal, instead of omitting the
                // call.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetSessionIdJS, ControlVariableName, "'" + string.Empty + "'"), IndentLevel.IndentLevel3);
            }
        }

        /// <summary>
        /// Builds category, add-in and site identity objects and attaches the site identity to the
        /// control. Variable names are suffixed with control.Id, e.g. Id 7 gives categoryIdentity7,
        /// addInIdentity7 and siteIdentity7, so two composer controls on one form do not share
        /// names.
        /// </summary>
        private void DeploySiteIdentity(FormControlDeployerOutput formOutput, CCMControl control)
        {
            formOutput.ClientSideCode.AddCommentStatement("// Set Site Identity", IndentLevel.IndentLevel3);

            string categoryIdentityVariable = string.Format(CultureInfo.InvariantCulture, "categoryIdentity{0}", control.Id);

            // The category and add-in objects must be declared before the site identity statements
            // that reference them.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CategoryIdentity');", categoryIdentityVariable), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setId('{1}');", categoryIdentityVariable, control.ServerIdentity.CategoryId), IndentLevel.IndentLevel3);

            string addInIdentityVariable = string.Format(CultureInfo.InvariantCulture, "addInIdentity{0}", control.Id);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.IntegrationAddInIdentity');", addInIdentityVariable), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setId('{1}');", addInIdentityVariable, control.ServerIdentity.AddInId.Id), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setName('{1}');", addInIdentityVariable, control.ServerIdentity.AddInId.Name), IndentLevel.IndentLevel3);

            string siteIdentityVariable = string.Format(CultureInfo.InvariantCulture, "siteIdentity{0}", control.Id);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.IntegrationSiteIdentity2');", siteIdentityVariable), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setId('{1}');", siteIdentityVariable, control.ServerIdentity.Id), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setName('{1}');", siteIdentityVariable, control.ServerIdentity.Name), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setLocation('{1}');", siteIdentityVariable, control.ServerIdentity.Location), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setCategory({1})", siteIdentityVariable, categoryIdentityVariable), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setAddInId({1})", siteIdentityVariable, addInIdentityVariable), IndentLevel.IndentLevel3);

            // Attaching the site identity comes last, after all of its fields are set.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setSiteIdentity({1});", ControlVariableName, siteIdentityVariable), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddNewLine();
        }

        /// <summary>
        /// Creates a project identity holding only the backbone project's name and attaches it to
        /// the control; the variable name is suffixed with control.Id.
        /// </summary>
        private void DeployProjectIdentity(FormControlDeployerOutput formOutput, CCMControl control)
        {
            formOutput.ClientSideCode.AddCommentStatement("// Set CCM Project Identity - taken from the DataBackbone Project", IndentLevel.IndentLevel3);

            string projectIdentityVariable = string.Format(CultureInfo.InvariantCulture, "projectIdentity{0}", control.Id);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CCMProjectIdentity');", projectIdentityVariable), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setName('{1}');", projectIdentityVariable, control.DataBackboneProject.Name), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setProjectIdentity({1});", ControlVariableName, projectIdentityVariable), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddNewLine();
        }

        /// <summary>
        /// Builds three identity objects for pack template, document template and letterbook, then
        /// a composite template identity that references all three, and attaches it to the control.
        /// </summary>
        private void DeployTemplateIdentity(FormControlDeployerOutput formOutput, CCMControl control)
        {
            formOutput.ClientSideCode.AddCommentStatement("// Set TemplateIdentity", IndentLevel.IndentLevel3);
            // Both comment lines are written into the generated script one after the other.
            formOutput.ClientSideCode.AddCommentStatement("// Set Pack Identity", IndentLevel.IndentLevel3);           

            string packIdentityVariable = string.Format(CultureInfo.InvariantCulture, "packIdentity{0}", control.Id);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CCMDocumentPackTemplateIdentity');", packIdentityVariable), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setName('{1}');", packIdentityVariable, control.Template.DocumentPackTemplate.Name), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddNewLine();

            formOutput.ClientSideCode.AddCommentStatement("// Set Document Template Identity", IndentLevel.IndentLevel3);

            string docTemplateIdentityVariable = string.Format(CultureInfo.InvariantCulture, "docTemplateIdentity{0}", control.Id);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CCMDocumentTemplateIdentity');", docTemplateIdentityVariable), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setName('{1}');", docTemplateIdentityVariable, control.Template.DocumentTemplate.Name), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddNewLine();

            formOutput.ClientSideCode.AddCommentStatement("// Set Letterbook Identity", IndentLevel.IndentLevel3);

            string letterBookIdentityVariable = string.Format(CultureInfo.InvariantCulture, "letterBookIdentity{0}", control.Id);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CCMLetterbookIdentity');", letterBookIdentityVariable), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setName('{1}');", letterBookIdentityVariable, control.Template.Letterbook.Name), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddNewLine();

            string templateIdentityVariable = string.Format(CultureInfo.InvariantCulture, "templateIdentity{0}", control.Id);
            // Doubled braces produce a literal JavaScript object; TemplateType is emitted as its
            // Int16 value and the three earlier variables are passed by name, so their var
            // statements must precede this line.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CCMTemplateIdentity', {{templateType: {1}, documentTemplate: {2}, documentPackTemplate: {3}, letterbook: {4}}});", templateIdentityVariable, (Int16)control.Template.TemplateType, docTemplateIdentityVariable, packIdentityVariable, letterBookIdentityVariable), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddNewLine();

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setTemplateIdentity({1});", ControlVariableName, templateIdentityVariable), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddNewLine();
        }

        /// <summary>
        /// Emits setDistributionType with 0 when Distribute is false, whatever DistributionType
        /// holds; when Distribute is true, the enum's Int16 value is sent.
        /// </summary>
        private void DeployDistributeDetails(FormControlDeployerOutput formOutput, CCMControl control)
        {
            short distributionType = 0;

            if (control.Distribute)
            {
                distributionType = (Int16)control.DistributionType;
            }

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDistributionType({1});", ControlVariableName, distributionType), IndentLevel.IndentLevel3);

            formOutput.ClientSideCode.AddNewLine();
        }

        /// <summary>
        /// Emits one addMetaData call per metadata entry, and only when Distribute is true and the
        /// list is non-null and non-empty; otherwise nothing, not even the trailing newline, is
        /// written.
        /// </summary>
        private void DeployOrganisationalMetaData(FormControlDeployerOutput formOutput, CCMControl control)
        {
            if (control.Distribute && control.OrganisationalMetaData != null && control.OrganisationalMetaData.Count > 0)
            {
                foreach (OrganisationalMetaData metaData in control.OrganisationalMetaData)
                {
                    // Each entry's value is read as a MappedItem, from which the field name and
                    // its numeric source are taken.
                    MappedItem formControlMappedItem = metaData.MetaDataValue as MappedItem;
                    string controlName = formControlMappedItem.Name;
                    short controlSource = (Int16)formControlMappedItem.Source;
                    // For an entry named Region mapped to field Txt1 with source 2, this emits
                    // addMetaData('Region', 'Txt1', 2).
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, AddMetaDataJS, ControlVariableName, metaData.Name, controlName, controlSource), IndentLevel.IndentLevel3);
                }

                formOutput.ClientSideCode.AddNewLine();
            }
        }

        /// <summary>
        /// Checks that both arguments are non-null and writes nothing to the output.
        /// </summary>
        private void DeployDataBackboneXML(FormControlDeployerOutput formOutput, CCMControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);
        }

        /// <summary>
        /// Emits setTrackingId only when a tracking field is mapped with a non-empty name; unlike
        /// the session id there is no empty-string fallback.
        /// </summary>
        private void DeployTrackerId(FormControlDeployerOutput formOutput, CCMControl control)
        {
            if (control.TrackingId != null && !string.IsNullOrEmpty(control.TrackingId.Name))
            {
                string controlType = GeneralConstants.DetermineControlType(control.TrackingId.Name, Form);

                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetTrackingIdJS, ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.TrackingId.Name, controlType)), IndentLevel.IndentLevel4);

                formOutput.ClientSideCode.AddNewLine();
            }
        }

        /// <summary>
        /// The flag is false only in StoreLater mode with StorePackage off. StoreLater with
        /// StorePackage on gives true, and every other mode gives true whatever StorePackage says.
        /// </summary>
        private void DeployStorePackage(FormControlDeployerOutput formOutput, CCMControl control)
        {
            Boolean storePackage = true;
            if (control.ModeOfOperation == CCMModeOfOperation.StoreLater && !control.StorePackage)
            {
                storePackage = false;
            }

            // Spelled out as lowercase JavaScript boolean literals rather than using
            // bool.ToString, which yields True or False.
            string storePackageString = storePackage ? "true" : "false";

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setStorePackage({1});", ControlVariableName, storePackageString), IndentLevel.IndentLevel3);
        }

        /// <summary>
        /// Emits the package id in one of two forms depending on mode; both are written inside the
        /// OnLoadCompleted handler, followed by a newline in every case.
        /// </summary>
        private void DeployPackageId(FormControlDeployerOutput formOutput, CCMControl control)
        {
            if (control.ModeOfOperation == CCMModeOfOperation.StoreLater)
            {
                // In StoreLater mode a mapping is emitted only when StorePackage is on and a named
                // PackageId exists.
                if (control.StorePackage && control.PackageId != null && !string.IsNullOrEmpty(control.PackageId.Name))
                {
                    string controlName = control.PackageId.Name;
                    Int16 controlSource = (Int16)control.PackageId.Source;

                    // Creates a MappedItem object carrying the field's name and numeric source,
                    // not its current value; the var is declared inside the load handler function,
                    // so it is local to that function.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture,
                        "var mappedPackId = Ext.create('Forms.Custom.Classes.MappedItem', {{name:'{0}', source:{1}}});",
                        controlName,
                        controlSource),
                        IndentLevel.IndentLevel4);

                    // Passes the mapping object itself through setPackIdMappedItem.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture,
                        SetPackIdMappingJS,
                        ControlVariableName,
                        "mappedPackId"), IndentLevel.IndentLevel4);
                }
            }
            else
            {
                // In the other modes the field's current value is read at load time through
                // GetControlValue and passed to setPackId.
                if (control.PackageId != null && !string.IsNullOrEmpty(control.PackageId.Name))
                {
                    string packIdControlType = GeneralConstants.DetermineControlType(control.PackageId.Name, Form);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetPackegeIdJS, ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.PackageId.Name, packIdControlType)), IndentLevel.IndentLevel4);
                }
            }

            formOutput.ClientSideCode.AddNewLine();
        }

        /// <summary>
        /// Emits nothing when DocumentsConfiguration is null; otherwise it builds a collection,
        /// adds one configuration per document and attaches the collection to the control.
        /// </summary>
        private void DeployDocumentsConfiguration(FormControlDeployerOutput formOutput, CCMControl control)
        {
            if (control.DocumentsConfiguration != null)
            {
                // The collection variable name appends the control variable name, so a control
                // variable ccm1 gives docFormConfigCollectionccm1.
                string ccmDocFormConfigurationCollectionVar = string.Format(CultureInfo.InvariantCulture, "docFormConfigCollection{0}", ControlVariableName);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CCMDocumentFormConfigurationCollection', {{}});", ccmDocFormConfigurationCollectionVar), IndentLevel.IndentLevel3);

                formOutput.ClientSideCode.AddNewLine();

                // Per-document variable names are numbered from 1: two entries give docTemplate1,
                // docFormConfig1, docTemplate2 and docFormConfig2.
                int index = 1;

                foreach (CCMDocumentFormConfiguration documentFormConfiguration in control.DocumentsConfiguration)
                {
                    string documentName = documentFormConfiguration.DocumentTemplateIdentity.Name;
                    short documentTemplateStatus = (Int16)documentFormConfiguration.DocumentTemplateIdentity.DocumentTemplateStatus;
                    short controlOutputType = (Int16)documentFormConfiguration.DocumentOutputType;

                    string docTemplateVar = string.Format(CultureInfo.InvariantCulture, "docTemplate{0}", index);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CCMDocumentTemplateIdentity');", docTemplateVar), IndentLevel.IndentLevel3);

                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setName('{1}');", docTemplateVar, documentName), IndentLevel.IndentLevel3);

                    // The template status is emitted as a quoted string, whereas the output type
                    // below is a bare number.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDocumentTemplateStatus('{1}');", docTemplateVar, documentTemplateStatus), IndentLevel.IndentLevel3);

                    string docFormConfigVar = string.Format(CultureInfo.InvariantCulture, "docFormConfig{0}", index);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Forms.Custom.Classes.CCMDocumentFormConfiguration', {{}});", docFormConfigVar), IndentLevel.IndentLevel3);

                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDocumentTemplateIdentity({1});", docFormConfigVar, docTemplateVar), IndentLevel.IndentLevel3);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDocumentOutputType({1});", docFormConfigVar, controlOutputType), IndentLevel.IndentLevel3);

                    // Each configuration is added to the collection right after it is filled in.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.addDocumentFormConfiguration({1});", ccmDocFormConfigurationCollectionVar, docFormConfigVar), IndentLevel.IndentLevel3);

                    formOutput.ClientSideCode.AddNewLine();

                    index = index + 1;
                }

                // Attaching the collection follows the loop, so it holds every configuration
                // added; an empty DocumentsConfiguration still produces and attaches an empty
                // collection.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDocumentFormConfigurationCollection({1});", ControlVariableName, ccmDocFormConfigurationCollectionVar), IndentLevel.IndentLevel3);
            }
        }
    }
}
