/*
 * Generates the client-side JavaScript and server-side C# source text that make a Table control
 * work in a deployed HTML form. Deploy first runs a custom action menu deployer for each
 * qualifying "Action List" column and collects the menu names into a positional array literal. It
 * then merges the base deployer's output, and DeployClientSideCode fills the createTable template
 * and the styling calls. For each column bound to dynamic data it emits a server method, a client
 * OnLoad function and a client callback. Along the way Deploy changes the TableControl's columns
 * in place (display names, static data text and an underscore prefix on every column Id), so later
 * steps see those changed values.
 */
#region Using References

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Web.Script.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Events;

#endregion

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Facilitates the deployment of a Table control into target html code.
    /// </summary>
    public class TableControlDeployer : FormControlDeployer
    {
        #region Constant Definitions

        #region Client Script

        /// <summary>
        /// Format for the generated OnLoad name, where {0} is the trimmed control name and {1} is
        /// the column Id after it gets its underscore prefix. For example, control "Orders" with
        /// column Id "c1" becomes "Orders__c1_OnLoad". The same name is used both for the client
        /// function and for the server method that the client asks to run.
        /// </summary>
        private const string MethodName = "{0}_{1}_OnLoad";
        private const string MethodNameCallback = "{0}_{1}_OnLoad_Callback";
        /// <summary>
        /// Client-side declaration of the per-column OnLoad function. Its userData parameter
        /// receives the column object that DeployClientSideCode passes in when it calls the
        /// function.
        /// </summary>
        private const string MethodClientSignature = "var {0}_{1}_OnLoad = function(userData)";
        private const string GetInputsComment = "// Get the Inputs for the events.";
        private const string ExecuteEventsComment = "// Now make the Server method call to execute the event...";
        private const string UserData = "userData";
     
        /// <summary>
        /// Declaration of the client callback that receives the web service result.
        /// GenerateBatchCallBack builds the identical text inline rather than reading this
        /// constant.
        /// </summary>
        private const string MethodServerCallBackSignature = "var {0}_{1}_OnLoad_Callback = function(serviceResult, userData)";
        private const string CallNextBatchComment = "// Execute the next batch";
        private const string MethodCallBackName = "{0}_{1}_OnLoad_Callback";
        private const string CallPopulateDynamicDataInDropDownMethodComment = "// Apply the results of the Webservice call using the method PopulateDynamicDataInDropDown";
        private const string CallPopulateDynamicDataInDropDownMethod = "PopulateDynamicDataInDropDown(serviceResult, userData);";

        #endregion

        #region Server Code

        /// <summary>
        /// Signature of the generated server method. It takes the client's input collection and two
        /// locale strings, and the language branching emitted by ProcessServerEventsBatch tests
        /// those locale strings.
        /// </summary>
        private const string ServerEventDeclaration = "public EventOutputDataCollection {0}(EventInputDataCollection InputDataCollection, string locale, string locale2)";
        private const string ServerEventExecutorDeclaration = "ServerEventExecutor serverEventExecutor = new ServerEventExecutor();";
        private const string EventOutputDataCollectionDeclare = "EventOutputDataCollection outputs = new EventOutputDataCollection();";

        /// <summary>
        /// {0} is the event index. Every generated method uses index 0 because each column maps to
        /// exactly one form action.
        /// </summary>
        private const string InitialiseEventOutputData = "EventOutputData output{0} = null;";

        #region localization

        private const string DefaultLanguageFlag = "bool defaultLanguage = true;";
        /// <summary>
        /// The first-level test matches the primary locale against the language code, which is
        /// upper-cased at deploy time. It does not check defaultLanguage, so a later match on the
        /// primary locale overwrites the output that an earlier match set.
        /// </summary>
        private const string NonDefaultLanguageConditionLevel1 = "locale.ToUpperInvariant() == \"{0}\"";
        /// <summary>
        /// The second-level test only matches the secondary locale while no earlier test in the
        /// generated block has cleared defaultLanguage.
        /// </summary>
        private const string NonDefaultLanguageConditionLevel2 = "locale2.ToUpperInvariant() == \"{0}\" && defaultLanguage";
        private const string DefaultLanguageCondition = "defaultLanguage";
        /// <summary>
        /// {0} appears twice: once in the output variable name and once as the index into
        /// InputDataCollection, which keeps each output paired with its own input.
        /// </summary>
        private const string CallEventMethod = "output{0} = {1}(InputDataCollection[{0}]);";
        private const string SetDefaultLanguageToFalse = "defaultLanguage = false;";

        #endregion

        private const string EventOutputApplyDataToInputs = "serverEventExecutor.UpdateInputDataCollection(InputDataCollection, output{0}, {1});";
        private const string AddEventOutputToCollection = "outputs.Add(output{0});";
        private const string ReturnEventOutputColelction = "return outputs;";

        /// <summary>
        /// Search target for RemoveDoubleQuotesInStaticData. It starts with a double quote because
        /// the serializer wraps the localized expression in quotes, and that leading quote is the
        /// first character removed.
        /// </summary>
        private const string LocaleSearchString = "\"Forms.Common.Lang.GetLocaleString";

        private const string CustomActionButtonName = "customActionButton";
        #endregion

        #endregion

        #region Field Definitions

        private readonly string TableJS = "\t\t\t var @ControlVarName@ = this.controlManager.createTable('@Name@', @AutoFit@, @Columns@, '@Id@',undefined,false, @IsMultiSelect@, @AllowAdd@, @AllowModify@, @UseFlex@, @CustomActionButtons@); " + Environment.NewLine;
        private readonly string SetAlternateRowColorJS = "{0}.setAlternateRowColor(); " + Environment.NewLine;
        
        private readonly string AutoFitPlaceHolder = "@AutoFit@";

        private readonly string CustomActionButtonsPlaceholder = "@CustomActionButtons@";

        private readonly string SetAddModifyDeleteButtonsJS = "{0}.setButtons({1}, {2}, {3}, {4}); " + Environment.NewLine;

        private readonly string SetHeaderStyleJS = "{0}.setLabelStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;

        private readonly string HyperlinkColumnEventJS = "_@Id@_@ColumnId@_redirect=function(){\r\nredirectEvent_@EventName@();\r\n}" + Environment.NewLine; 

        private readonly string DeclareEventInputCollection = "var eventInputDataCollection = Ext.create('Forms.Events.EventInputDataCollection', {}); " + Environment.NewLine;
        private readonly string DeclareEventInput = "var event{0}InputData; " + Environment.NewLine;
        private readonly string AddEventInputData = "eventInputDataCollection.addEventInputData(event{0}InputData); " + Environment.NewLine;
        private readonly string GetValuesForEventInputData = "Forms.Events.EventExecutor.getEventCollectionInputs(eventInputDataCollection, thisForm.dataHelper); " + Environment.NewLine;

        private readonly string SetDefaultRowStyleJS = "{0}.setDefaultRowStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8},'{9}'); " + Environment.NewLine;

        private readonly string SetDefaultRowClsJS = "{0}.setDefaultRowCls('{1}'); " + Environment.NewLine;

        private readonly string SetAlternateRowStyleJS = "{0}.setAlternateRowStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;

        private readonly string SetAlternateRowClsJS = "{0}.setAlternateRowCls('{1}'); " + Environment.NewLine;

        private readonly string SetSelectedRowStyleJS = "{0}.setSelectedRowStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;

        private readonly string SetSelectedRowClsJS = "{0}.setSelectedRowCls('{1}'); " + Environment.NewLine;

        private readonly string SetHeaderClsJS = "{0}.setHeaderCls('{1}'); " + Environment.NewLine;

        private readonly string SetFrameClsJS = "{0}.setFrameCls('{1}'); " + Environment.NewLine;

        private readonly string setenableFalseJS = "{0}.setEnable(false); " + Environment.NewLine;

        private readonly string setenableTrueJS = "{0}.setEnable(true); " + Environment.NewLine;

        /// <summary>
        /// Arguments, in order: form Id, form name, form version, target device as a number, server
        /// method name, callback function reference (unquoted), form identity and user data. The
        /// last two are always written as null here.
        /// </summary>
        private static readonly string CallExecuteEvent = "Forms.Events.EventExecutor.executeExent(eventInputDataCollection, '{0}', '{1}', '{2}', {3}, '{4}', {5}, {6}, {7}); " + Environment.NewLine;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for Control
        /// </summary>
        /// <param name="cellOrientation">Indicates the Control Orientation</param>
        /// <param name="formControl">An instance of FormControl that contains all Table Control properties</param>
        /// <param name="events">An instance of FormActionCollection that contains all actions/events</param>
        /// <param name="form">An instance of Form that contains this control</param>
        /// <param name="theme">An instance of Theme that contains all theme properties</param>
        /// <param name="formTargetDevice">Target device for the form</param>
        public TableControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        #endregion

        #region FormControlDeployer Overrides

      
        /// <summary>
        /// Compiles HTML and JavaScript for the provided control instance.
        /// </summary>
        /// <param name="formTargetDevice">Target device for the form</param>
        /// <param name="isDefaultSite">Is default site</param>
        /// <param name="sessionVariables">Session variables</param>
        /// <returns>Compiled FormControlDeployerOutput object</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite, SessionVariableCollection sessionVariables)
        {
            // The cast assumes the base FormControl is a TableControl. A different type leaves
            // control null, and the loop below then throws.
            var control = FormControl as TableControl;
            var output = new FormControlDeployerOutput();
            // Holds one entry per column, in column order, either a menu name or an empty string,
            // so the array built from it lines up with the table's column indexes.
            var customActionMenuNames = new List<string>();

            foreach (TableControlColumn column in control.Columns)
            {
                CustomActionMenuDeployer customActionMenuDeployer;
                FormControlDeployerOutput customActionMenuDeployerOutput;

                // A menu is deployed only for "Action List" columns that have a configuration with
                // at least one menu item. Every other column contributes an empty slot.
                if (column.ControlType == "Action List" && column.CustomActionButtonConfiguration != null && column.CustomActionButtonConfiguration.MenuItems.Count > 0)
                {
                    // Before deployment the configuration is normalized: it gets a fixed name,
                    // takes the column's Enabled state and has all four margins set to zero. This
                    // writes into the column's own configuration object.
                    column.CustomActionButtonConfiguration.Name = CustomActionButtonName;
                    column.CustomActionButtonConfiguration.Enabled = column.Enabled;
                    column.CustomActionButtonConfiguration.Margin.Top = 0;
                    column.CustomActionButtonConfiguration.Margin.Right = 0;
                    column.CustomActionButtonConfiguration.Margin.Bottom = 0;
                    column.CustomActionButtonConfiguration.Margin.Left = 0;
                    customActionMenuDeployer = new CustomActionMenuDeployer(CellOrientation, column.CustomActionButtonConfiguration, ControlEvents, Form, Theme, TargetDeviceForm, ControlVariableName);
                    customActionMenuDeployerOutput = customActionMenuDeployer.Deploy(formTargetDevice, isDefaultSite);
                    customActionMenuNames.Add(customActionMenuDeployer.MenuName);
                    // The menu deployer's output is merged into the table's output. This call
                    // differs from the merge of the base output below only in its third flag.
                    output.AppendDeployerOutput(customActionMenuDeployerOutput, true, true, false, true, true, true, true);
                }
                else
                {
                    customActionMenuNames.Add(string.Empty);
                }
            }

            // Runs after every column has been visited, so the array covers all columns.
            string customActionMenusArray = BuildCustomActionMenuArray(customActionMenuNames);

            // The base output is appended after the menu outputs and before any table-specific
            // code, so the table script comes after the menu script that it references by name.
            var deployerOutput = base.Deploy(formTargetDevice, isDefaultSite);
            output.AppendDeployerOutput(deployerOutput, true, true, true, true, true, true, true);

            // Client code runs before the server events. DeployClientSideCode also writes the
            // per-column server methods, and it is where the column Ids get their underscore
            // prefix.
            DeployClientSideCode(output, control, formTargetDevice, customActionMenusArray, sessionVariables);
            DeployServerSideEvents(output, control);

            return output;
        }


        /// <summary>
        /// Allows for the behavior of a TableControl to override the algorithm to create the hidden flag initialization
        /// and to set the hidden depending upon the security flag
        /// </summary>
        /// <param name="formOutput">The form output</param>
        /// <param name="control">FormControl instance to be deployed</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag( DalsaTix.FormsServer.Html.Deployer.DeployerOutput formOutput,  FormControl control )
        {
            // Delegates to the base variant that handles both the visible and the hidden state,
            // instead of the default visible-only handling.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control );
        }

        /// <summary>
        /// Deploy Margin ClientSide code for the control.
        /// </summary>
        /// <param name="formOutput">An instance of FormControlDeployerOutput where the Client Side script will be appended.</param> 
        /// <param name="control">An instance of the TableControl class.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Adds no table-specific margin handling and only calls the base behaviour.
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Deploys multiple row select code
        /// </summary>
        /// <param name="formOutput">
        /// An instance of FormControlDeployerOutput where the Client Side script will be appended.
        /// </param>
        /// <param name="control">
        /// An instance of the TableControl
        /// </param>
        protected virtual void DeployMultipleRowSelectClientSideCode(FormControlDeployerOutput formOutput, TableControl control)
        {
        }

        /// <summary>
        /// Deploys Auto Fit Client Side Code
        /// </summary>
        /// <param name="formOutput">
        /// An instance of FormControlDeployerOutput where the Client Side script will be appended.
        /// </param>
        /// <param name="control">
        /// An instance of the TableControl
        /// </param>
        protected virtual void DeployAutoFitClientSideCode(FormControlDeployerOutput formOutput, TableControl control)
        {
        }


        /// <summary>
        ///  Provides Control Deployer with the ability to deploy Enable and Disable of a Control
        /// </summary>
        /// <param name="formOutput">
        /// An instance of FormControlDeployerOutput where the Client Side script will be appended.
        /// </param>
        /// <param name="control">
        /// An instance of the TableControl
        /// </param>
        protected override void DeployControlEnableDisableCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);
            
            // The base code runs first. A disabled table then also gets an explicit disable() call
            // in the initialization section, separate from the setEnable(false) statement written
            // by DeployClientSideCode.
            base.DeployControlEnableDisableCode(formOutput, control);
            if (control.Enabled == false)
            {
                formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Table Disable", IndentLevel.Three);
                formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.disable(); " + Environment.NewLine, ControlVariableName), IndentLevel.Three);
            } 
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is okay")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, TableControl control, FormTargetDevice formTargetDevice, string customActionButtonsArray, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // One serializer instance turns the whole column collection into a JSON array for the
            // @Columns@ placeholder.
            var scriptSerializer = new JavaScriptSerializer();

            // "null" is the sentinel returned by BuildCustomActionMenuArray when no column
            // produced a menu. Only in that case is the template loaded with LoadFromTemplate;
            // otherwise the table template is appended with AppendToTemplate to the template
            // content already in formOutput.
            if (customActionButtonsArray == "null")
            {
                formOutput.ClientSideCode.LoadFromTemplate(TableJS);
            }
            else
            {
                formOutput.ClientSideCode.AppendToTemplate(TableJS);
            }
            bool containDropDown = false;
            foreach (TableControlColumn column in control.Columns)
            {
                // Each column's display name is replaced by its string mapping under the
                // "columndisplayname" key. This lookup uses the Id before the underscore prefix is
                // added further down.
                column.DisplayName = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, column.Identity.Id, "columndisplayname");
                if (column.ControlType == "Drop-down" && column.StaticData.Count > 0)
                {
                    foreach (StaticDataItem item in column.StaticData)
                    {
                        // Static drop-down text becomes the text of a JavaScript call to
                        // GetLocaleString, keyed by the mapped value, so the browser resolves the
                        // text at run time. The serializer will still wrap it in quotes, which are
                        // stripped later.
                        item.DisplayText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, item.Id, "coldddisplaytext"));
                    }

                    // Set only when at least one drop-down column has static data. It gates the
                    // quote stripping after serialization.
                    containDropDown = true;
                }
            }

            bool isFlex = false;
            // A ControlLayout of exactly 1.0 selects the flex layout. Any other value leaves it
            // off.
            if (control.ControlLayout == 1.0)
            {
                isFlex = true;
            }
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
            // Convert.ToString on a bool yields "True" or "False", and lower-casing turns that
            // into a JavaScript boolean literal. The other boolean placeholders below use the same
            // pattern.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(AutoFitPlaceHolder, Convert.ToString(control.AutoFit, CultureInfo.InvariantCulture).ToLowerInvariant());

            for (int i = 0; i < control.Columns.Count; i++)
            {
                // Every column Id is prefixed with an underscore before serialization. The
                // prefixed Id is then used in the generated method names, the hyperlink
                // placeholders and the server method names. Calling Deploy again on the same
                // control adds a second underscore.
                control.Columns[i].Identity.Id = "_" + control.Columns[i].Identity.Id;
            }

            string columns = scriptSerializer.Serialize(control.Columns);

            // Checking for dropdowns in the table control, if so remove the double quotes from the dropdowns static data where localization has been done
            if (containDropDown)
            {
                columns = columns.Replace("\\u0027", "'");
                columns = RemoveDoubleQuotesInStaticData(new StringBuilder(columns));
            }

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Columns@", columns);
            // The createTable Id is the control Id with an underscore prefix, while the hyperlink
            // snippet further down uses the unprefixed control Id.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@IsMultiSelect@", Convert.ToString(control.MultipleSelect, CultureInfo.InvariantCulture).ToLowerInvariant());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@AllowAdd@", Convert.ToString(control.Add, CultureInfo.InvariantCulture).ToLowerInvariant());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@AllowModify@", Convert.ToString(control.Modify, CultureInfo.InvariantCulture).ToLowerInvariant());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@UseFlex@", Convert.ToString(isFlex.ToString(), CultureInfo.InvariantCulture).ToLowerInvariant());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(CustomActionButtonsPlaceholder, customActionButtonsArray);

            formOutput.ClientSideCode.AddCommentStatement("// Set Table Alternate Color", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetAlternateRowColorJS, ControlVariableName), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Table Buttons", IndentLevel.Three);
            // The setButtons arguments are, in order: the add, modify and delete permissions, then
            // whether the delete button is shown, each as a lowercase JavaScript boolean.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetAddModifyDeleteButtonsJS, ControlVariableName, control.Add.ToString().ToLowerInvariant(), control.Modify.ToString().ToLowerInvariant(), control.Delete.ToString().ToLowerInvariant(), control.ShowDeleteButton.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set control Enabled property", IndentLevel.Three);
            // Exactly one setEnable statement is written, and its value mirrors control.Enabled.
            if (!control.Enabled)
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setenableFalseJS, ControlVariableName), IndentLevel.Three);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setenableTrueJS, ControlVariableName), IndentLevel.Three);
            }

            DeployMultipleRowSelectClientSideCode(formOutput, control);

            DeployAutoFitClientSideCode(formOutput, control);

            this.DeployClearData(formOutput);

            // Explicit row, header, frame and selected styles are emitted only when the table
            // style is "Default". For any other style value, none of these style calls are
            // written.
            if (control.Style == "Default")
            {
                // Primary source writes the full font description (name, size, color, five flag
                // booleans and alignment). Secondary source writes only a CSS class, and only when
                // the class name is not empty. Any other source writes nothing for that part.
                if (control.StyleSource == StyleSource.Primary)
                {
                    if (control.Font != null)
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set table default row style", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDefaultRowStyleJS, ControlVariableName, control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), control.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
                    }
                }
                else if (control.StyleSource == StyleSource.Secondary)
                {
                    if (control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set table default row style", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetDefaultRowClsJS, ControlVariableName, control.Font.CssClass), IndentLevel.Three);
                    }
                }

                // The header, alternate row and selected row blocks below follow the same Primary
                // and Secondary rule. Each one takes its alignment and source from its own style
                // object and its font from the matching font property, and skips output when
                // either of those is null.
                if (control.HeaderStyle != null && control.HeaderStyle.StyleSource == StyleSource.Primary)
                {
                    if (control.HeaderFont != null)
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set table header font", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetHeaderStyleJS, ControlVariableName, control.HeaderFont.Name, control.HeaderFont.Size, GeneralConstants.ConvertColor(control.HeaderFont.Color), control.HeaderFont.Bold.ToString().ToLowerInvariant(), control.HeaderFont.Italic.ToString().ToLowerInvariant(), control.HeaderFont.Underline.ToString().ToLowerInvariant(), control.HeaderFont.Strikeout.ToString().ToLowerInvariant(), control.HeaderFont.Overline.ToString().ToLowerInvariant(), control.HeaderStyle.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
                    }
                }
                else if (control.HeaderStyle != null && control.HeaderStyle.StyleSource == StyleSource.Secondary)
                {
                    if (control.HeaderFont != null && !string.IsNullOrEmpty(control.HeaderFont.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set table header font", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetHeaderClsJS, ControlVariableName, control.HeaderFont.CssClass), IndentLevel.Three);
                    }
                }

                if (control.AlternateRowStyle != null && control.AlternateRowStyle.StyleSource == StyleSource.Primary)
                {
                    if (control.AlternateRowFont != null)
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set alternate row style", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetAlternateRowStyleJS, ControlVariableName, control.AlternateRowFont.Name, control.AlternateRowFont.Size, GeneralConstants.ConvertColor(control.AlternateRowFont.Color), control.AlternateRowFont.Bold.ToString().ToLowerInvariant(), control.AlternateRowFont.Italic.ToString().ToLowerInvariant(), control.AlternateRowFont.Underline.ToString().ToLowerInvariant(), control.AlternateRowFont.Strikeout.ToString().ToLowerInvariant(), control.AlternateRowFont.Overline.ToString().ToLowerInvariant(), control.AlternateRowStyle.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
                    }
                }
                else if (control.AlternateRowStyle != null && control.AlternateRowStyle.StyleSource == StyleSource.Secondary)
                {
                    if (control.AlternateRowFont != null && !string.IsNullOrEmpty(control.AlternateRowFont.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set alternate row cls", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetAlternateRowClsJS, ControlVariableName, control.AlternateRowFont.CssClass), IndentLevel.Three);
                    }
                }

                if (control.SelectedRowStyle != null && control.SelectedRowStyle.StyleSource == StyleSource.Primary)
                {
                    if (control.SelectedRowFont != null)
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set selected row style", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetSelectedRowStyleJS, ControlVariableName, control.SelectedRowFont.Name, control.SelectedRowFont.Size, GeneralConstants.ConvertColor(control.SelectedRowFont.Color), control.SelectedRowFont.Bold.ToString().ToLowerInvariant(), control.SelectedRowFont.Italic.ToString().ToLowerInvariant(), control.SelectedRowFont.Underline.ToString().ToLowerInvariant(), control.SelectedRowFont.Strikeout.ToString().ToLowerInvariant(), control.SelectedRowFont.Overline.ToString().ToLowerInvariant(), control.SelectedRowStyle.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
                    }
                }
                else if (control.SelectedRowStyle != null && control.SelectedRowStyle.StyleSource == StyleSource.Secondary)
                {
                    if (control.SelectedRowFont != null && !string.IsNullOrEmpty(control.SelectedRowFont.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set selected row cls", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetSelectedRowClsJS, ControlVariableName, control.SelectedRowFont.CssClass), IndentLevel.Three);
                    }
                }

                // The frame supports only the Secondary (CSS class) form. A Primary frame style
                // produces no output.
                if (control.FrameStyle != null && control.FrameStyle.StyleSource == StyleSource.Secondary)
                {
                    if (control.FrameStyle != null && !string.IsNullOrEmpty(control.FrameStyle.CssClass))
                    {
                        formOutput.ClientSideCode.AddCommentStatement("// Set frame cls", IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetFrameClsJS, ControlVariableName, control.FrameStyle.CssClass), IndentLevel.Three);
                    }
                }
            }

            // Checking if table column is hyperlink control so that font style can be applied for hyperlink event client side code.
            foreach (TableControlColumn tableControlColumn in control.Columns)
            {
                // The column type is compared with the Hyperlink enumeration member name as text.
                if (tableControlColumn.ControlType == FormControlType.Hyperlink.ToString())
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set table column Hyperlink event font", IndentLevel.Three);
                    // The snippet is added and its placeholders are replaced within the same
                    // iteration, so each column's redirect function is filled before the next one
                    // is added.
                    formOutput.ClientSideCode.AddCodeStatement(this.HyperlinkColumnEventJS, IndentLevel.Three);
                    formOutput.ClientSideCode.ReplaceCodePlaceholder("@Id@", control.Id);
                    formOutput.ClientSideCode.ReplaceCodePlaceholder("@ColumnId@", tableControlColumn.Identity.Id);
                    formOutput.ClientSideCode.ReplaceCodePlaceholder("@EventName@", GeneralConstants.ReplaceCharacters(tableControlColumn.Redirect.Name));
                }
            }

            // The index counts every column, including those without dynamic data, so
            // getColumns()[formActionIndex] always refers to the same column position as
            // control.Columns.
            int formActionIndex = 0;
            foreach (TableControlColumn column in control.Columns)
            {
                // A column gets generated event code only when both its dynamic data Id and Name
                // are set and the form resolves the named action. Otherwise the column is silently
                // skipped.
                if (!string.IsNullOrEmpty(column.DynamicData.Id) && !string.IsNullOrEmpty(column.DynamicData.Name))
                {
                    FormAction formEvent = Form.GetFormAction(column.DynamicData.Name, column.DynamicData.ActionType);

                    if (formEvent != null)
                    {
                        // The server method is written before the client functions.
                        // ProcessClientEventServerBatch then emits the callback before the OnLoad
                        // function, so both functions are defined before the call added below.
                        ProcessServerEventsBatch(Form.FormType, formOutput, column, formEvent);
                        ProcessClientEventServerBatch(formOutput, column, formEvent, formTargetDevice, sessionVariables);

                        string methodName = string.Format(CultureInfo.InvariantCulture, MethodName, control.Name.Trim(), column.Identity.Id);

                        // Touch-enabled forms read columns directly from the table, while other
                        // forms read them through its columnManager.
                        if (Form.TouchEnabled)
                        {
                            // The script variable name is built from the column's index.
                            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var column{0} = {1}.getColumns()[{2}];", formActionIndex, this.ControlVariableName, formActionIndex), IndentLevel.Three);
                        }
                        else
                        {
                            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var column{0} = {1}.columnManager.getColumns()[{2}];", formActionIndex, this.ControlVariableName, formActionIndex), IndentLevel.Three);
                        }
                        // Invokes the generated OnLoad with the column object as its userData.
                        // This call is written at IndentLevel.Two, while the column variable above
                        // is written at IndentLevel.Three.
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, methodName + "(column{0});", formActionIndex), IndentLevel.Two);
                    }
                }
                formActionIndex++;
            }

            // The generic client event wiring comes after all per-column code. AppendToItem then
            // registers the table variable as the last step.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);               

            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// Builds the custom action menu array
        /// </summary>
        /// <param name="customActionMenus">Custom Action Menus</param>
        /// <returns>Custom Action Menu Array</returns>
        private string BuildCustomActionMenuArray(List<string> customActionMenus)
        {
            // If every entry is empty (or there are no columns), the method returns the text
            // "null" instead of an array. DeployClientSideCode checks for exactly this text.
            if (customActionMenus.Find(x => !string.IsNullOrEmpty(x)) == null)
            {
                return "null";
            }

            // Entries are joined with commas and empty entries are kept. For example, ["",
            // "menuA", ""] gives "[,menuA,]", so each menu keeps its column's position.
            var result = new StringBuilder();
            result.Append("[");

            var currentIndex = 0;
            foreach (string item in customActionMenus)
            {
                result.Append(item);

                if (currentIndex < customActionMenus.Count - 1)
                {
                    result.Append(",");
                }

                currentIndex++;
            }

            result.Append("]");
            return result.ToString();
        }

        /// <summary>
        /// Processes server events batch.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="formOutput">The form output.</param>
        /// <param name="column">The column.</param>
        /// <param name="formEvent">The form event.</param>
        private void ProcessServerEventsBatch(FormType formType, FormControlDeployerOutput formOutput, TableControlColumn column, FormAction formEvent)
        {
            // Uses the column Id after it has been prefixed, so it matches the name that the
            // client OnLoad passes to executeExent.
            string methodName = string.Format(CultureInfo.InvariantCulture, MethodName, this.FormControl.Name.Trim(), column.Identity.Id);

            formOutput.ServerSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, ServerEventDeclaration, methodName));

            formOutput.ServerSideCode.AddCodeStatement(ServerEventExecutorDeclaration, IndentLevel.Three);
            formOutput.ServerSideCode.AddCodeStatement(EventOutputDataCollectionDeclare, IndentLevel.Three);
            formOutput.ServerSideCode.AddNewLine();

            // The generated method calls Method_ followed by the action name with its characters
            // replaced. With several languages, it calls that name plus "_<lang>_" for each
            // non-default language.
            string serverMethodName = "Method_" + GeneralConstants.ReplaceCharacters(formEvent.Identity.Name);

            int index = 0;

            // With more than one language, the call is wrapped in a locale selection block. With
            // only one language, the default method is called directly.
            if (formEvent.Languages.Count > 1)
            {
                formOutput.ServerSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, InitialiseEventOutputData, index), IndentLevel.Three);
                formOutput.ServerSideCode.AddNewLine();

                formOutput.ServerSideCode.AddCodeStatement("{", IndentLevel.Three);
                    formOutput.ServerSideCode.AddCodeStatement(DefaultLanguageFlag, IndentLevel.Four);
                
                    // Two tests are emitted for each non-default language: a primary-locale match,
                    // then a secondary-locale match guarded by defaultLanguage. Each match clears
                    // defaultLanguage. The comparison with the default language is exact and
                    // case-sensitive at deploy time.
                    foreach (EventLanguage language in formEvent.Languages)
                    {
                        if (!language.Language.Equals(GeneralConstants.DefaultLanguage))
                        {
                            var condition = string.Format(CultureInfo.InvariantCulture, NonDefaultLanguageConditionLevel1, language.Language.ToUpperInvariant());
                            formOutput.ServerSideCode.StartIf(condition, IndentLevel.Four);

                                var executeMethodCode = string.Format(CultureInfo.InvariantCulture, CallEventMethod, index, serverMethodName + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_");
                                formOutput.ServerSideCode.AddCodeStatement(executeMethodCode, IndentLevel.Five);

                                formOutput.ServerSideCode.AddCodeStatement(SetDefaultLanguageToFalse, IndentLevel.Five);

                            formOutput.ServerSideCode.EndIf(condition, IndentLevel.Four);
                        }

                        if (!language.Language.Equals(GeneralConstants.DefaultLanguage))
                        {
                            var condition2 = string.Format(CultureInfo.InvariantCulture, NonDefaultLanguageConditionLevel2, language.Language.ToUpperInvariant());
                            formOutput.ServerSideCode.StartIf(condition2, IndentLevel.Four);

                                var executeMethodCode = string.Format(CultureInfo.InvariantCulture, CallEventMethod, index, serverMethodName + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_");
                                formOutput.ServerSideCode.AddCodeStatement(executeMethodCode, IndentLevel.Five);

                                formOutput.ServerSideCode.AddCodeStatement(SetDefaultLanguageToFalse, IndentLevel.Five);

                            formOutput.ServerSideCode.EndIf(condition2, IndentLevel.Four);
                        }
                    }

                    // The default-language method runs only when none of the preceding tests
                    // matched. For example, with "EN" as default plus "FR", a locale of "FR" calls
                    // Method_X_FR_, while a locale of "DE" with locale2 "DE" falls through to
                    // Method_X.
                    formOutput.ServerSideCode.StartIf(DefaultLanguageCondition, IndentLevel.Four);

                        var executeDefaultMethodCode = string.Format(CultureInfo.InvariantCulture, CallEventMethod, index, serverMethodName.Trim());
                        formOutput.ServerSideCode.AddCodeStatement(executeDefaultMethodCode, IndentLevel.Five);

                    formOutput.ServerSideCode.EndIf(DefaultLanguageCondition, IndentLevel.Four);

                formOutput.ServerSideCode.AddCodeStatement("}", IndentLevel.Three);
            }
            else
            {
                formOutput.ServerSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, InitialiseEventOutputData, index), IndentLevel.Three);

                var executeMethodCode = string.Format(CultureInfo.InvariantCulture, CallEventMethod, index, serverMethodName.Trim());
                formOutput.ServerSideCode.AddCodeStatement(executeMethodCode, IndentLevel.Three);
            }

            // Passes false to UpdateInputDataCollection when the form type is a designer target
            // and true otherwise.
            var updateInputs = string.Format(CultureInfo.InvariantCulture, EventOutputApplyDataToInputs, index, (FormDeployHelper.IsDesignerTarget(formType)) ?  "false" : "true");
            formOutput.ServerSideCode.AddCodeStatement(updateInputs, IndentLevel.Three);

            var addToEventOutputCollection = string.Format(CultureInfo.InvariantCulture, AddEventOutputToCollection, index);
            formOutput.ServerSideCode.AddCodeStatement(addToEventOutputCollection, IndentLevel.Three);
            formOutput.ServerSideCode.AddNewLine();

            // Add the return statement for the Event Output Collection...
            formOutput.ServerSideCode.AddNewLine();
            // The method always returns a collection holding the single output at index 0.
            formOutput.ServerSideCode.AddCodeStatement(ReturnEventOutputColelction, IndentLevel.Three);
            
            formOutput.ServerSideCode.EndMethod(methodName);
        }

        private void GetSuccessCallback(FormControlDeployerOutput formOutput)
        {
            //// Apply the results of the Webservice call using the method PopulateDynamicDataInDropDown
            formOutput.ClientSideCode.AddCommentStatement(CallPopulateDynamicDataInDropDownMethodComment, IndentLevel.Four);
            // The callback body is only the call to PopulateDynamicDataInDropDown with the service
            // result and userData.
            formOutput.ClientSideCode.AddCodeStatement(CallPopulateDynamicDataInDropDownMethod, IndentLevel.Four);
        }

        /// <summary>
        /// Emits the client callback function for a column and returns its bare name, which is
        /// passed unquoted to executeExent as the callback reference.
        /// </summary>
        private string GenerateBatchCallBack(FormControlDeployerOutput formOutput, TableControlColumn column)
        {
            string callbackMethodName = string.Empty;

            //// Build the call back javascript method
            callbackMethodName = string.Format(CultureInfo.InvariantCulture, "var {0}_{1}_OnLoad_Callback = function(serviceResult, userData)", this.FormControl.Name.Trim(), column.Identity.Id);
            // StartMethod and EndMethod take the same signature text, which keeps the function's
            // opening and closing paired.
            formOutput.ClientSideCode.StartMethod(callbackMethodName);

            //// Call a method to trap the success
            this.GetSuccessCallback(formOutput);

            //// Execute the next batch
            formOutput.ClientSideCode.AddCommentStatement(CallNextBatchComment, IndentLevel.Four);
            // A "next batch" comment is written before the function closes, but no further
            // statement follows it.
            formOutput.ClientSideCode.EndMethod(callbackMethodName);

            //// Return method name of javascript callback
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_OnLoad_Callback", this.FormControl.Name.Trim(), column.Identity.Id);
        }

        /// <summary>
        /// Processes the client event server batch.
        /// </summary>
        /// <param name="formOutput">An instance of the FormControlDeployerOutput class.</param>
        /// <param name="column">An instance of the TableControlColumn class which contains information for events.</param>
        /// <param name="formEvent">An instance of the FormAction class.</param>
        /// <param name="formTargetDevice">An enumerate indicating the target device.</param>
        /// <param name="sessionVariables">A collection of session variables</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Ok")]
        private void ProcessClientEventServerBatch(FormControlDeployerOutput formOutput, TableControlColumn column, FormAction formEvent, FormTargetDevice formTargetDevice, SessionVariableCollection sessionVariables)
        {
            
            // Builds the client OnLoad function that gathers the inputs for the column's action
            // and asks the server to run the matching generated method.
            var clientMethodsignature = string.Format(CultureInfo.InvariantCulture, MethodClientSignature, this.FormControl.Name.Trim(), column.Identity.Id);

            string methodName = string.Format(CultureInfo.InvariantCulture, MethodName, this.FormControl.Name.Trim(), column.Identity.Id);

            // The callback is generated before the OnLoad function starts, so its text comes first
            // in the client code and is defined when OnLoad refers to it.
            string batchMethodName = this.GenerateBatchCallBack(formOutput, column);

            const string FormIdentity = "null";

            formOutput.ClientSideCode.StartMethod(clientMethodsignature);
            
            formOutput.ClientSideCode.AddCodeStatement(this.DeclareEventInputCollection, IndentLevel.Four);
            
            string eventName = GeneralConstants.ReplaceCharacters(formEvent.Identity.Name);
            // Declares event<Name>InputData in the generated function. The event deployer's script
            // is appended right after it, and the variable is then added to the collection.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.DeclareEventInput, eventName), IndentLevel.Four);

            // The factory picks the event deployer by action type. Its client script is built
            // without a target control argument and is inserted verbatim.
            FormEventDeployer formEventDeployer = FormEventDeployerFactory.CreateFormEventDeployer(formEvent.Identity.ActionType, formEvent, this.FormControl, this.Form, formTargetDevice, null, sessionVariables);
            FormEventDeployerOutput formEventDeployerOuput = formEventDeployer.DeployClientSideScript(null);

            formOutput.ClientSideCode.Append(formEventDeployerOuput.ClientSideCode.Code);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, AddEventInputData, eventName), IndentLevel.Four);

            formOutput.ClientSideCode.AddCommentStatement(GetInputsComment, IndentLevel.Four);
            // The input values are collected from the form's dataHelper before the execute call,
            // so the server receives their current values.
            formOutput.ClientSideCode.AddCodeStatement(GetValuesForEventInputData, IndentLevel.Four);

            string userData = "null";
            formOutput.ClientSideCode.AddCommentStatement(ExecuteEventsComment, IndentLevel.Four);
            // The device enumeration is written as a number. The form identity and user data
            // arguments are the JavaScript literal null.
            string callExecute = string.Format(CultureInfo.InvariantCulture, CallExecuteEvent, this.Form.FormIdentity.Id, this.Form.FormIdentity.Name, this.Form.FormIdentity.Version.ToString(CultureInfo.InvariantCulture), Convert.ToInt16(formTargetDevice), methodName, batchMethodName, FormIdentity, userData);
            formOutput.ClientSideCode.AddCodeStatement(callExecute, IndentLevel.Four);

            formOutput.ClientSideCode.EndMethod(clientMethodsignature);
        }

        /// <summary>
        /// Repeatedly finds the next quoted GetLocaleString expression, deletes its leading double
        /// quote, and then deletes the character 69 positions after it. The first deletion means
        /// the search text no longer matches that occurrence, so the loop moves on and ends once no
        /// quoted occurrence is left.
        /// </summary>
        private string RemoveDoubleQuotesInStaticData(StringBuilder columns)
        {
            int startPosition = 0;
            
            while (startPosition != -1)
            {
                // Each search starts from the beginning of a fresh string copy, because the two
                // removals shift every position after them.
                startPosition = columns.ToString().IndexOf(LocaleSearchString, StringComparison.Ordinal);
                if (startPosition != -1)
                {
                    columns.Remove(startPosition, 1);
                    columns.Remove(startPosition + 69, 1);
                }
            }

            // If no occurrence is found, the text is returned unchanged.
            return columns.ToString();
        }

        #endregion
    }
}
