/*
 * Turns one form model into the pieces a browser needs: HTML markup, an Ext JS application script
 * (ClientSideMainCode), the form's Ext JS class script (ClientSideCode), server-side event code
 * and per-language string resources. Every piece starts from a string template full of @Token@
 * markers that later steps replace. Some replacements insert text that carries further markers, so
 * the order of the replace calls inside a method matters. The constructor builds child deployers
 * for columns, events and touch action menus. Deploy validates the actions, fills the templates,
 * runs the child deployers, merges their output into one FormDeployerOutput and finally calls
 * RemoveTokens; most of these steps are virtual.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Events;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using DalsaTix.FormsServer.Html.Deployer.Events.MappingConverters;

using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Html;
using IndentLevel = DalsaTix.Common.CodeGenerators.IndentLevel;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Common;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Assets;

using DalsaTix.FormsServer.Html.Events;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.ActionMenus;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;

using StringNames = Agility.Common.StringName;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    /// <summary>
    /// This class handles deployment of form and all its controls to targeted device.
    /// This is the base class for deploying the Standard form and its controls. In case you want
    /// to deploy some custom controls or columns, you can derive this for indepth functionality
    /// or just replace the generated Html output.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This needs investigated")]
    public abstract class FormDeployer
    {
        #region Constructor

        /// <summary>
        /// This is the protected constructor which allocates memory for the columns and the filenames
        /// used by the form.
        /// </summary>
        /// <param name="form">The form which is going to be distributed to the intended target device.</param>
        /// <param name="theme">The theme selected in the form</param>
        /// <param name="formTargetDevice"> The target device which requires the form</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "formEvent", Justification = "OK")]
        protected FormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            // Only the form is checked here. The theme may be null, and ReplaceHtmlMarkup then
            // skips the stylesheet token.
            ArgumentValidator.ValidateForNotNull("form", form);
            this.Form = form;
            this.Theme = theme;
            this.TargetDeviceForm = formTargetDevice;
            this.Columns = new FormColumnDeployerCollection();
            this.NavigationMenus = new List<string>();
            if (form.Actions != null)
            {
                // One converter instance handles every action and receives the form alongside it.
                // This loop runs before the column and event deployers are built from the same
                // action objects, so whatever the conversion changes on them is already in place
                // when those deployers receive them.
                ParameterMappingConverter defaultParameterMappingConvertor = new ParameterMappingConverter();

                foreach (FormAction action in form.Actions)
                {
                    defaultParameterMappingConvertor.ConvertParameterMappings(action, form);
                }
            }

            // add the form columns and controls (even if no column is specified) to the List of Form Columns
            if (form.Columns != null)
            {
                // Each column gets its own deployer, added in the form's column order, and Deploy
                // later walks Columns in that same order. The height default below writes to the
                // model column itself, so on a form 600 high a column with height 0 or -5 keeps
                // height 600 afterwards.
                foreach (FormColumn column in form.Columns)
                {
                    //CR6438 If form column height is zero, set it to parent height
                    if (column.Height <= 0)
                    {
                        column.Height = Form.Height;
                    }
                    // Along with the column, the factory is given the form's complete action list,
                    // the form, the theme and the target device; the same device value is passed
                    // again to each column's Deploy.
                    this.Columns.Add(FormColumnDeployerFactory.CreateFormColumnDeployer(column, this.Form.Actions, form, theme, formTargetDevice));
                }
            }

            //CR7165: To keep the session variables list intact, handle the call getting the session variables from the core, 
            //as the serialization of session variables causes some of the private fields to be reset, which is not the desired behavior.

            if (SessionVariables == null)
            {
                // Session variables are fetched from the core while the deployer is built and kept
                // on SessionVariables. The event deployers created below receive this collection,
                // whereas Deploy and its steps work with the collection passed in by the caller.
                DeployerHelper helper = new DeployerHelper();
                this.SessionVariables = helper.GetSessionVariablesFromCore();
            }


            // Show-action-menu actions get no event deployer of their own; every other action, in
            // list order, gets one from the factory, chosen by its action type. The action menu
            // deployers created next receive the full action list instead.
            this.Events = new DalsaTix.FormsServer.Html.Deployer.Events.FormEventDeployerCollection();
            if (form.Actions != null)
            {
                foreach (FormAction action in form.Actions)
                {
                    if (action.Identity.ActionType != FormActionType.ShowActionMenuAction)
                    {
                        // Besides the action and its type, each deployer gets the form, the target
                        // device and the session variables loaded above; the third and sixth
                        // arguments are left null.
                        this.Events.Add(FormEventDeployerFactory.CreateFormEventDeployer(action.Identity.ActionType, action, null, Form, formTargetDevice, null, SessionVariables));
                    }
                }
            }

            // ActionMenus is always a collection after this constructor. It stays empty unless the
            // form is touch-enabled and its mobile properties list action menus, and Deploy then
            // produces no action menu output.
            ActionMenus = new FormActionMenuDeployerCollection();
            if (Form.TouchEnabled)
            {
                if (form.MobileFormProperties != null && form.MobileFormProperties.ActionMenus != null)
                    foreach (ActionMenu actionMenu in form.MobileFormProperties.ActionMenus)
                    {
                        this.ActionMenus.Add(new FormActionMenuDeployer(Form.Actions, Form, actionMenu, formTargetDevice));
                    }
            }

            this.NavigationMenus = new List<string>();
        }

        /// <summary>
        /// Only NavigationMenus is created here; Form, Columns, Events and ActionMenus stay null,
        /// which is why Deploy and DeployEvents test those collections for null. Form itself is
        /// dereferenced without a check, so a derived class using this constructor must assign Form
        /// before calling Deploy.
        /// </summary>
        protected FormDeployer()
        {
            this.NavigationMenus = new List<string>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This gets/sets the columns of the form.
        /// </summary>
        public FormColumnDeployerCollection Columns { get; set; }

        /// <summary>
        /// This gets/sets the ActionMenus for the form.
        /// </summary>
        public FormActionMenuDeployerCollection ActionMenus { get; set; }

        /// <summary>
        /// This gets/sets the events of the form.
        /// </summary>
        public DalsaTix.FormsServer.Html.Deployer.Events.FormEventDeployerCollection Events { get; set; }

        public double HeaderHeight { get; set; }

        public double HNavigationHeight { get; set; }

        public double VNavigationWidth { get; set; }

        /// <summary>
        /// Read-only view of the application template that DeployClientSideMainCode loads; it
        /// returns the private string with all its tokens still unreplaced.
        /// </summary>
        public string ApplicationJSTemplate
        {
            get
            {
                return ApplicationJS;
            }
        }

        public string OnReadyTemplate
        {
            get
            {
                return OnReady;
            }
        }

        public string ClassDefinitionTemplate
        {
            get
            {
                return ClassDefinition;
            }
        }

        public int NavigationType { get; set; }

        /// <summary>
        /// Copied onto every event deployer in DeployEvents before that deployer runs; nothing else
        /// here reads it.
        /// </summary>
        public string SaveLocation { get; set; }

        /// <summary>
        /// Names of navigation menus reported by event deployers during DeployEvents; each name
        /// becomes one script tag in the markup. Entries are only ever appended, so a second Deploy
        /// on the same instance keeps the names from the first run.
        /// </summary>
        public List<string> NavigationMenus { get; set; }

        public string FolderLocation { get; set; }

        /// <summary>
        /// Set by Deploy just before DeployEvents, which copies it to each event deployer and uses
        /// it to choose the root URL of navigation scripts.
        /// </summary>
        public bool IsSiteDefault { get; set; }

        /// <summary>
        /// Set by Deploy before events are deployed, because DeployEvents hands this collection to
        /// each event deployer.
        /// </summary>
        public LocalisationStringsCollection LocalisationStrings { get; set; }

        public RuntimeFormSummary RuntimeFormSummary { get; set; }

        /// <summary>
        /// When true, the class script gets its language strings inline from DeployLanguageStrings
        /// instead of a Lang.Init call, document and folder forms use the general localisation
        /// header, and GetFormInitializationData's file name comes from the generic branch of
        /// GetFormFileNameInRequestUrl.
        /// </summary>
        public bool IsGenericDocumentOrFolderFormDeployment { get; set; }

        /// <summary>
        /// Set from outside. It removes the Lang.Init call from the class script and feeds into the
        /// deployed file name. It is separate from the private isCaptureActivityForm field, which
        /// comes from the Deploy argument and only controls lookup scanning of capture controls.
        /// </summary>
        public bool IsCaptureActivityFormDeployment { get; set; }

        /// <summary>
        /// Filled in the constructor from the core and passed to event deployers; Deploy's own
        /// steps use the session variable collection given to Deploy instead.
        /// </summary>
        public SessionVariableCollection SessionVariables { get; set; }

        #endregion

        #region Protected Properties

        /// <summary>
        /// This gets/sets the Form.
        /// </summary>
        protected Form Form { get; set; }

        /// <summary>
        /// This gets/sets the Theme.
        /// </summary>
        protected Theme Theme { get; set; }

        /// <summary>
        /// This gets/sets the target device.
        /// </summary>
        protected FormTargetDevice TargetDeviceForm { get; set; }

        /// <summary>
        /// This forms the template for development of the Layout JS For Designer Form
        /// </summary>
        protected string LayoutJSForDesignerFormTemplate
        {
            get
            {
                return LayoutJSForDesignerForm;
            }
        }

        /// <summary>
        /// This forms the template for development of the Layout JS For Designer Items
        /// </summary>
        protected string LayoutJSForItemsTemplate
        {
            get
            {
                return LayoutJSForItems;
            }
        }

        /// <summary>
        /// This forms the template for development of the parent JS
        /// </summary>
        protected string CallParentJSTemplate
        {
            get
            {
                return CallParentJS;
            }
        }

        /// <summary>
        /// Markers for MFP form data initialisation, shared as protected constants so derived
        /// deployers can target the same text. The base ReplaceClientSideCode replaces both with
        /// empty strings, so a derived class must fill them before calling that base method, or
        /// without calling it.
        /// </summary>
        protected const string InitMfpFormDataPlaceholder = "@InitMfpFormData@";
        protected const string CallInitMfpFormDataPlaceholder = "@CallInitMfpFormData@";

        #endregion

        #region Public Methods

        /// <summary>
        /// This method deploys the Form to a specific location in the file system.
        /// </summary>
        /// <param name="folder">The form specific folder where the files will be put. This is a file path relative to the Server directory.</param>
        /// <returns>The form deployment output generated by this method</returns>
        public virtual FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // Stores the localisation collection and forwards with runtimeAssemblyOnly false and
            // isCaptureActivity false, so this overload always produces markup and both scripts as
            // well as server output.
            LocalisationStrings = localisationStringsCollection;
            return Deploy(folder, deployMode, sessionVariables, isDefaultSite, false, localisationStringsCollection);
        }

        /// <summary>
        /// This method deploys the Form to a specific location in the file system.
        /// </summary>
        /// <param name="folder">The form specific folder where the files will be put. This is a file path relative to the Server directory.</param>
        /// <param name="deployMode">The deploy mode</param>
        /// <param name="sessionVariables">The session variables</param>
        /// <param name="isDefaultSite">The is default site</param>
        /// <param name="runtimeAssemblyOnly">If true, only server side code is deployed. If false, client side code for preview is also deployed.</param>
        /// <param name="localisationStringsCollection">The localisation string collection</param>
        /// <returns>The form deployment output generated by this method</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "controlManager", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public virtual FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, bool runtimeAssemblyOnly, LocalisationStringsCollection localisationStringsCollection, bool isCaptureActivity = false)
        {
            // folder is required even though it is only resolved and written into templates when
            // client code is generated.
            ArgumentValidator.ValidateForNotNull("folder", folder);
            FormDeployerOutput formOutput = new FormDeployerOutput();
            formOutput.FormIdentity = this.Form.FormIdentity;
            formOutput.FormType = this.Form.FormType;
            // Remembered for WriteLookupControlJs: only when this is true do capture controls'
            // variable views take part in the lookup scan.
            this.isCaptureActivityForm = isCaptureActivity;

            formOutput.RedirectConfirmation = this.Form.RedirectConfirmation;

            // Validation happens before any output is built. If a form's actions name missing
            // session variables or controls, it fails with a user exception and nothing of it is
            // deployed.
            ValidateActions(sessionVariables);

            if (!runtimeAssemblyOnly)
            {
                DeployerHelper deployerHelper = new DeployerHelper();
                // The folder is resolved to its full location only in this branch. The column
                // deployers later receive this resolved value when client code is generated, and
                // the caller's relative value otherwise.
                folder = deployerHelper.GetFullFolderLocation(folder);

                // Generate the files for the form - obviously we first generate the form HTML/JS etc
                DeployHtmlMarkup(folder, formOutput, deployMode, sessionVariables, isDefaultSite);
                // Each of the three steps loads and fills its own part of formOutput: Markup,
                // ClientSideMainCode and ClientSideCode. All three sit inside this branch, so
                // runtime-only deployments never load these templates.
                DeployClientSideMainCode(folder, formOutput, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
                DeployClientSideCode(folder, formOutput, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection);
            }

            //Generate events for the form - this involves setting up server side process event calls.
            DeployServerSideCode(formOutput, deployMode, sessionVariables);
            // LocalisationStrings and IsSiteDefault are assigned after server code and before
            // DeployEvents, because DeployEvents copies both onto each event deployer. For the
            // five-parameter overload this repeats an assignment it already made.
            this.LocalisationStrings = localisationStringsCollection;
            IsSiteDefault = isDefaultSite;
            // DeployEvents runs after ReplaceClientSideCode, so its @FormName@ replacement only
            // reaches tokens still left in the class script at that point.
            DeployEvents(formOutput, deployMode, sessionVariables);

            // Language resources are built after events. For generic document or folder
            // deployments this step also fills @LanguageInit@ and @CopyLanguageStrings@, which
            // ReplaceClientSideCode left in place.
            DeployLanguageStrings(formOutput, deployMode, localisationStringsCollection);

            // Despite its name, this output collects the whole form body: first the navigation
            // view when it is enabled, then every column. Several of the merge calls near the end
            // read their pieces from it.
            FormDeployerOutput navigationViewFormDeployerOutput = new FormDeployerOutput();
            if (this.Form.NavigationView != null && this.Form.NavigationView.Enabled)
            {
                NavigationViewDeployer navigationViewDeployer = new NavigationViewDeployer(Form.Actions, Form, Theme, TargetDeviceForm);
                var deployerOutput = navigationViewDeployer.Deploy(isDefaultSite);
                // Navigation view output goes in first, so its template, variables, code and
                // initialization come before every column's in the combined script; its markup is
                // not copied.
                navigationViewFormDeployerOutput.ClientSideCode.AddToTemplate(deployerOutput.ClientSideCode.Template);
                navigationViewFormDeployerOutput.ClientSideCode.AddToVariable(deployerOutput.ClientSideCode.Variable);
                navigationViewFormDeployerOutput.ClientSideCode.AppendToCode(deployerOutput.ClientSideCode.Code);
                navigationViewFormDeployerOutput.ClientSideCode.AppendToInitialize(deployerOutput.ClientSideCode.Initialization);
                navigationViewFormDeployerOutput.ServerSideCode.Code.Append(deployerOutput.ServerSideCode.Code);
                navigationViewFormDeployerOutput.ClientSideMainCode.AppendToCode(deployerOutput.ClientSideMainCode.Code);
            }

            //Process the columns of this particular form, sequentially.
            //These will all get added to the parent formOutput
            FormColumnDeployerOutput childFormOutput;
            // Columns are deployed in collection order. Each one adds markup, template, variables,
            // code, initialization, server code and application code onto the same collector, so
            // the combined output follows column order.
            if (this.Columns != null)
            {
                foreach (FormColumnDeployer columnDeployer in this.Columns)
                {
                    childFormOutput = columnDeployer.Deploy(folder, deployMode, sessionVariables, isDefaultSite, localisationStringsCollection, this.TargetDeviceForm, runtimeAssemblyOnly);
                    navigationViewFormDeployerOutput.Markup.Append(childFormOutput.Markup.Markup);
                    navigationViewFormDeployerOutput.ClientSideCode.AddToTemplate(childFormOutput.ClientSideCode.Template);
                    navigationViewFormDeployerOutput.ClientSideCode.AddToVariable(childFormOutput.ClientSideCode.Variable);
                    navigationViewFormDeployerOutput.ClientSideCode.AppendToCode(childFormOutput.ClientSideCode.Code);
                    navigationViewFormDeployerOutput.ClientSideCode.AppendToInitialize(childFormOutput.ClientSideCode.Initialization);

                    navigationViewFormDeployerOutput.ServerSideCode.Code.Append(childFormOutput.ServerSideCode.Code);
                    navigationViewFormDeployerOutput.ClientSideMainCode.AppendToCode(childFormOutput.ClientSideMainCode.Code);
                }
            }

            // Touch deployers whose form has an MFP scan settings action get extra script for the
            // collector's variable section; the script declares four text boxes through the
            // control manager and hides each one.
            if (this is TouchFormDeployer && this.Form.Actions != null)
            {
                if (this.Form.Actions.Exists(x => x.Identity.ActionType == FormActionType.MFPScanSettings))
                {
                    navigationViewFormDeployerOutput.ClientSideCode.AddToVariable(MfpScanSettingsVariables);
                }
            }
            FormActionMenuDeployerOutput actionMenuDeployerOutput;
            FormDeployerOutput actionMenuFormOutput = new FormDeployerOutput();
            // Action menu output is gathered in its own collector so that it can be merged through
            // separate calls after the column code.
            if (this.ActionMenus != null)
            {
                foreach (FormActionMenuDeployer actionMenuDeployer in this.ActionMenus)
                {
                    actionMenuDeployerOutput = actionMenuDeployer.Deploy();
                    actionMenuFormOutput.Markup.Append(actionMenuDeployerOutput.Markup.Markup);
                    // The first menu with a non-blank template sets it with AddToTemplate, and
                    // every later one is appended. With three menus, the first adds and the second
                    // and third append, provided the first menu's template was not blank.
                    if (string.IsNullOrWhiteSpace(actionMenuFormOutput.ClientSideCode.Template))
                    {
                        actionMenuFormOutput.ClientSideCode.AddToTemplate(actionMenuDeployerOutput.ClientSideCode.Template);
                    }
                    else
                    {
                        actionMenuFormOutput.ClientSideCode.AppendToTemplate(actionMenuDeployerOutput.ClientSideCode.Template);
                    }
                    actionMenuFormOutput.ClientSideCode.AddToVariable(actionMenuDeployerOutput.ClientSideCode.Variable);
                    actionMenuFormOutput.ClientSideCode.AppendToCode(actionMenuDeployerOutput.ClientSideCode.Code);
                    actionMenuFormOutput.ClientSideCode.AppendToInitialize(actionMenuDeployerOutput.ClientSideCode.Initialization);

                    actionMenuFormOutput.ServerSideCode.Code.Append(actionMenuDeployerOutput.ServerSideCode.Code);
                    actionMenuFormOutput.ClientSideMainCode.AppendToCode(actionMenuDeployerOutput.ClientSideMainCode.Code);
                }
            }

            // The lookup store script is written into the collector's initialization before that
            // collector is merged, so it ends up in the form's initialization code. Nothing is
            // written when no control has a lookup.
            WritePopulateLookupDropdownJSToFormDeployer(navigationViewFormDeployerOutput.ClientSideCode);
            // Session variables are merged here on every deployment, including runtime-only ones
            // where ReplaceClientSideMainCode never ran.
            DeploySessionVariables(formOutput, sessionVariables);
            FormVariablesDeployer formVariablesDeployer = new FormVariablesDeployer(Form);
            FormDeployerOutput formVariablesOutput = formVariablesDeployer.Deploy();
            // Form variable declarations and their re-initialization code come from the same
            // deployer as two separate outputs, and they are merged together below.
            FormDeployerOutput formVariablesInitializationOutput = formVariablesDeployer.DeployFormVariableInitializationCode();

            DeployerOutput onLoadDeplyerOutput = new DeployerOutput();
            // The fresh output is only a starting value; DeployOnLoadActions replaces it with the
            // result of the on-load deployer it picks.
            onLoadDeplyerOutput = DeployOnLoadActions(onLoadDeplyerOutput);

            FormLevelEventDeployer formLevelEventDeployer = new FormLevelEventDeployer(Form);
            DeployerOutput formLevelEventOutput = formLevelEventDeployer.Deploy(TargetDeviceForm);
            // The merges follow a fixed order: on-load actions, form-level events, form variables,
            // control variables, code, columns, event calls, the security token script, then the
            // three action menu parts.
            formOutput.AddOnLoadEventActions(onLoadDeplyerOutput);
            formOutput.AddFormLevelEventOutput(formLevelEventOutput);
            formOutput.AddFormFormVariablesOutput(formVariablesOutput, formVariablesInitializationOutput);
            formOutput.AddFormControlVariablesOutput(navigationViewFormDeployerOutput);
            formOutput.AddFormCodeOutput(navigationViewFormDeployerOutput, this.TargetDeviceForm);

            //Add the Columns to the Head generator
            formOutput.AddFormColumnsOutput(navigationViewFormDeployerOutput);

            formOutput.AddFormEventCalls(navigationViewFormDeployerOutput);
            formOutput.AddApplySecurityTokenJS(navigationViewFormDeployerOutput);

            formOutput.AddFormActionMenuItemEventsOutput(actionMenuFormOutput);
            formOutput.AddFormActionMenuCodeOutput(actionMenuFormOutput);

            formOutput.AddFormActionMenuItemEventCalls(actionMenuFormOutput);

            // RemoveTokens runs once, after every merge, so it sees the output in its final
            // assembled form.
            formOutput.RemoveTokens();

            return formOutput;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// StandardFormHtmlMarkupDeployer places an HTML template chosen for the target device and
        /// form into formOutput, and ReplaceHtmlMarkup then fills its tokens. An override that
        /// skips the first call must load markup some other way before the replacements run.
        /// </summary>
        protected virtual void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            StandardFormHtmlMarkupDeployer markupDeployer = new StandardFormHtmlMarkupDeployer(formOutput);
            markupDeployer.AddHtmlTemplate(TargetDeviceForm, Form);
            ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        protected virtual void ReplaceHtmlMarkup(string location, FormDeployerOutput formOutput, bool isDefaultSite, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            if (Theme != null)
            {
                // The stylesheet name is the theme name, an underscore and the theme's
                // last-modified time as yyyyMMddTHHmmss, so a changed theme gets a different file
                // name. With no theme the token stays in place.
                formOutput.Markup.ReplacePlaceholder("@ThemeStyleSheetName@", GetThemeFileName(Theme));
            }

            if (Form != null && Form.Columns != null && IsCustomControlExistInForm(Form.Columns))
            {
                // The custom control script is referenced only when some control, searched through
                // tabs too, is one of the custom types. The @Root@ marker inside the inserted tag
                // is filled by the @Root@ replacement further down, which is why that replacement
                // comes later.
                formOutput.Markup.ReplacePlaceholder("@CustomControlJs@", "<script type='text/javascript' src='@Root@TACustomControls.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script>");
            }
            else
            {
                formOutput.Markup.ReplacePlaceholder("@CustomControlJs@", string.Empty);
            }

            if (sessionVariables != null && sessionVariables.Count > 0)
            {
                // Uses the latest LastModifiedDateTime among all session variables, so changing
                // any one of them changes the stamp; with no session variables the token becomes
                // empty.
                SessionVariable lastModifiedVariable = sessionVariables.OrderByDescending(date => date.LastModifiedDateTime).FirstOrDefault();
                formOutput.Markup.ReplacePlaceholder("@GlobalModified@", lastModifiedVariable.LastModifiedDateTime.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture));
            }
            else
            {
                formOutput.Markup.ReplacePlaceholder("@GlobalModified@", string.Empty);
            }

            if (Form != null)
            {
                // The form stamp uses the same yyyyMMddTHHmmss pattern as the theme and session
                // stamps. Both scripts write the same date with a different pattern.
                formOutput.Markup.ReplacePlaceholder("@FormLastModifiedDate@", Form.LastModifiedDateTime.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture));
            }
            else
            {
                formOutput.Markup.ReplacePlaceholder("@FormLastModifiedDate@", string.Empty);
            }

            // This must come before the two single replacements below, so the combined marker
            // yields just the location. In the scripts, @Root@ and @Path@ are replaced separately
            // and give the root URL followed by the location.
            formOutput.Markup.ReplacePlaceholder("@Root@@Path@", location);
            formOutput.Markup.ReplacePlaceholder("@Root@", GeneralConstants.GetRelativeRootUrl(isDefaultSite));
            formOutput.Markup.ReplacePlaceholder("@Path@", location);
            // The form name is Name, Id and Version joined by underscores; name Orders, id 42 and
            // version 3 give Orders_42_3.
            formOutput.Markup.ReplacePlaceholder("@FormName@", Form.FormIdentity.Name + "_" + Form.FormIdentity.Id + "_" + Form.FormIdentity.Version);

            string deployedFormName = DeployerHelper.GetDeployedFileNamePartForForm(Form.FormIdentity, Form.FormType, IsGenericDocumentOrFolderFormDeployment, IsCaptureActivityFormDeployment);
            formOutput.Markup.ReplacePlaceholder("@DeployedFormName@", deployedFormName);

            // A phone form with no mobile variant, or a tablet form with no tablet variant, gets
            // the title looked up under the formtitle key in the form's string mappings. Any other
            // case writes Form.Title directly.
            if ((TargetDeviceForm == FormTargetDevice.Phone && Form.MobileForm == null) || (TargetDeviceForm == FormTargetDevice.Tablet && Form.TabletForm == null))
            {
                string title = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, Form.FormIdentity.Id, "formtitle");
                formOutput.Markup.ReplacePlaceholder("@Title@", title);
            }
            else
            {
                formOutput.Markup.ReplacePlaceholder("@Title@", Form.Title);
            }

            // A named header is loaded through the form service, and the deployed file name is
            // built from the header form's own identity. Without a name, the script reference for
            // the header file is removed from the markup.
            if (Form.HeaderIdentity != null && !string.IsNullOrEmpty(Form.HeaderIdentity.Name))
            {
                FormIdentity headerIdentity = GetHeaderForm(Form.HeaderIdentity);
                string deployedHeaderFormName = DeployerHelper.GetDeployedFileNamePartForForm(headerIdentity, FormType.Header, false, false);
                formOutput.Markup.ReplacePlaceholder("@DeployedHeaderFormName@", deployedHeaderFormName);
            }
            else
            {
                formOutput.Markup.RemoveFileNameScript("@DeployedHeaderFormName@");
            }

            // Navigation script names combine the menu name, the menu's own last-modified stamp
            // and a device suffix from GetNavigationName. Without a menu name, the script
            // reference is removed.
            if (Form.HorizontalNavigationMenu != null && !string.IsNullOrWhiteSpace(Form.HorizontalNavigationMenu.Name))
            {
                string hNavigationName = GetNavigationName(Form.HorizontalNavigationMenu.Name, Form.HorizontalNavigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture));
                formOutput.Markup.ReplacePlaceholder("@HNavigationName@", hNavigationName);
            }
            else
            {
                formOutput.Markup.RemoveFileNameScript("@HNavigationName@");
            }

            if (Form.VerticalNavigationMenu != null && !string.IsNullOrWhiteSpace(Form.VerticalNavigationMenu.Name))
            {
                string vNavigationName = GetNavigationName(Form.VerticalNavigationMenu.Name, Form.VerticalNavigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture));
                formOutput.Markup.ReplacePlaceholder("@VNavigationName@", vNavigationName);
            }
            else
            {
                formOutput.Markup.RemoveFileNameScript("@VNavigationName@");
            }
        }

        protected virtual void DeployClientSideCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideCode.LoadFromTemplate(ClassDefinition);
            formOutput.ClientSideCode.AppendToTemplate(LayoutJSForDesignerForm);
            formOutput.ClientSideCode.AppendToTemplate(LayoutJSForItems);
            ReplaceClientSideCode(location, formOutput, isDefaultSite, localisationStringsCollection);
        }

        protected virtual void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideMainCode.LoadFromTemplate(ApplicationJS);
            formOutput.ClientSideMainCode.AppendToTemplate(OnReady);
            AddFormItems(formOutput);
            ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }

        protected virtual void ReplaceClientSideMainCode(string location, FormDeployerOutput formOutput, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("localisationStringsCollection", localisationStringsCollection);
            // @Root@ is replaced first. The template's @Root@@Path@ therefore becomes the root URL
            // followed by the location once @Path@ is replaced further down.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Root@", GeneralConstants.GetRelativeRootUrl(isDefaultSite));

            // Navigation forms become an application named Forms.Custom.<name> with bodyPadding 10
            // and their own data helper. Other forms get no padding and no helper; their
            // application id is CEBPM for capture forms, or an underscore plus the form id
            // otherwise, for example _42.
            if (Form.FormType == FormType.Navigation)
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ApplicationID@", "Forms.Custom." + Form.FormIdentity.Name);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ApplicationName@", "Forms.Custom." + Form.FormIdentity.Name);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@BodyPadding@", ",bodyPadding:10");
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormDataHelperInit@", "thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', {});");
            }
            else
            {
                if (Enums.IsCaptureForm(Form.FormType))
                {
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ApplicationID@", "CEBPM");
                }
                else
                {
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ApplicationID@", "_" + Form.FormIdentity.Id);
                }
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ApplicationName@", Form.FormIdentity.Name);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@BodyPadding@", string.Empty);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormDataHelperInit@", string.Empty);
            }

            // The header, horizontal and vertical navigation file names are registered before
            // @Path@ and the remaining tokens are filled.
            RegisterHeaderAndNavigation(formOutput);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Path@", location);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormName@", Form.FormIdentity.Name + "_" + Form.FormIdentity.Id + "_" + Form.FormIdentity.Version);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormFileNameInRequestUrl@", GetFormFileNameInRequestUrl());
            // Both scripts use the date pattern yyyy-MM-ddTHH:mm:sszzz, which includes the UTC
            // offset, unlike the compact stamp in the markup.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormLastModifiedDate@", Form.LastModifiedDateTime.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture));
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@SupportedLocales@", localisationStringsCollection.LanguagesAsString);

            // The template writes @FormType@ inside quotes. Document and folder forms replace only
            // the marker, giving 'documentType' or 'folderType'. Every other form replaces the
            // quoted marker, so Lang.Init receives a bare null.
            if (Enums.IsDocumentForm(formOutput.FormType))
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormType@", "documentType");
            }
            else if (Enums.IsFolderForm(formOutput.FormType))
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormType@", "folderType");
            }
            else
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("'@FormType@'", "null");
            }

            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormId@", Form.FormIdentity.Id);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormIdentityName@", Form.FormIdentity.Name);
            // Here the width is always the numeric form width plus the vertical bar width. The
            // class script instead writes a percentage string for percentage-layout forms.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormWidth@", (Form.Width + VNavigationWidth).ToString(CultureInfo.InvariantCulture));
            // Fills @Loader@ in both scripts. The class script copy is wrapped in a form-cache
            // check by AddLoaderToJS.
            AddLoader(formOutput, location, isDefaultSite);

            // Header output is added when the header has an id. Otherwise both header markers
            // become empty, which also empties the @Header@ slot inside the north region that
            // AddFormItems may have inserted.
            if (Form.HeaderIdentity != null && !string.IsNullOrEmpty(Form.HeaderIdentity.Id))
            {
                formOutput.AddFormHeaderVariableOutput(HeaderHeight);
                formOutput.AddFormHeaderOutput("header");
            }
            else
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Header@", string.Empty);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@HeaderVariable@", string.Empty);
            }

            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@QuickTipsInit@", string.Format(CultureInfo.InvariantCulture, "\t\t Ext.QuickTips.init(); "));
            AddControllers(formOutput);
            // The base deployer creates no navigation view in the application script. Both
            // navigation view markers are emptied, so the Ext.create config ends after the body
            // padding.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationViewCreation@", string.Empty);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationView@", string.Empty);

            // Picks the string mapping key for the browser title: mobileformtitle for a phone with
            // a mobile variant, tabletformtitle for a tablet with a tablet variant, formtitle
            // otherwise. The key, not the text, is emitted, so the title is localised at runtime
            // through Lang.GetLocaleString.
            string titleKey;
            if (TargetDeviceForm == FormTargetDevice.Phone && Form.MobileForm != null)
            {
                titleKey = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, Form.FormIdentity.Id, "mobileformtitle");
            }
            else if (TargetDeviceForm == FormTargetDevice.Tablet && Form.TabletForm != null)
            {
                titleKey = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, Form.FormIdentity.Id, "tabletformtitle");
            }
            else
            {
                titleKey = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, Form.FormIdentity.Id, "formtitle");
            }

            // An empty key leaves no title statement, so document.title keeps whatever the page
            // already had.
            if (!string.IsNullOrEmpty(titleKey))
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Title@", string.Format(CultureInfo.InvariantCulture, "\t\t\tdocument.title = Forms.Common.Lang.GetLocaleString('{0}'); ", titleKey));
            }
            else
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Title@", string.Empty);
            }

            // Login forms skip the call that fetches form initialization data. Every other form
            // makes it, with the first two arguments undefined and the last false.
            if (Form.FormType != FormType.Login)
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@GetFormInitializationDataMehodCall@", "Forms.Common.Common.GetFormInitializationData(undefined, undefined, false);");
            }
            else
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@GetFormInitializationDataMehodCall@", string.Empty);
            }

            AddCEBPMInitCode(formOutput);

            // A horizontal menu adds its height to HeaderHeight here, before @HeaderHeight@ is
            // written below but after AddFormHeaderVariableOutput has already received the
            // unadjusted value. With 60 and 30, the script gets 90.
            if (Form.HorizontalNavigationMenu != null && !string.IsNullOrEmpty(Form.HorizontalNavigationMenu.Id))
            {
                HeaderHeight += HNavigationHeight;
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@HNavigationVariable@", "var hMenu = Ext.create('Forms.Custom.HNavigation', {layout: 'auto' });");
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@HMenu@", "hMenu");
            }
            else
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@HNavigationVariable@", string.Empty);
                // Without a menu, the bbar slot gets two single quotes, an empty string literal,
                // so the header config stays valid script.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@HMenu@", "'" + string.Empty + "'");
            }

            if (Form.VerticalNavigationMenu != null && !string.IsNullOrEmpty(Form.VerticalNavigationMenu.Id))
            {
                // @VerticalNavigation@ must be replaced before @VMenu@ and @NavigationWidth@,
                // because the inserted lbar block contains those two markers.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VerticalNavigation@", LayoutJSForVerticalNavigation);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VNavigationVariable@", "var vMenu = Ext.create('Forms.Custom.VNavigation', {}); var vmenuitems=vMenu.items();");
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VMenu@", "vmenuitems");
            }
            else
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VerticalNavigation@", string.Empty);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VNavigationVariable@", string.Empty);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VMenu@", string.Empty);
            }

            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@HeaderHeight@", HeaderHeight.ToString(CultureInfo.InvariantCulture));
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationHeight@", HNavigationHeight.ToString(CultureInfo.InvariantCulture));
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationWidth@", VNavigationWidth.ToString(CultureInfo.InvariantCulture));
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormInstance@", "thisForm");
            // This is called here and again from Deploy, so a full deployment merges session
            // variables twice and a runtime-only deployment once.
            DeploySessionVariables(formOutput, sessionVariables);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        protected virtual void ReplaceClientSideCode(string location, FormDeployerOutput formOutput, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("localisationStringsCollection", localisationStringsCollection);

            // Non-generic deployments load strings through Lang.Init, and the markers in its
            // arguments are filled later in this method. Generic deployments keep @LanguageInit@
            // and @CopyLanguageStrings@ for DeployLanguageStrings, and AddLoader is not called for
            // them here.
            if (!IsGenericDocumentOrFolderFormDeployment)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@LanguageInit@", "Forms.Common.Lang.Init('@Root@@Path@/@LocalizationFolder@/@FormFileNameInRequestUrl@',@SupportedLocales@, '@FormName@', '@FormLastModifiedDate@', '@FormType@', '@FormId@', '@FormIdentityName@'); ");
                AddLoader(formOutput, location, isDefaultSite);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CopyLanguageStrings@", string.Empty);
            }

            // Removes the Lang.Init call again by matching its text exactly as inserted above,
            // before any of its inner markers are replaced. Changing either string without the
            // other stops this removal from matching.
            if (IsCaptureActivityFormDeployment)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("Forms.Common.Lang.Init('@Root@@Path@/@LocalizationFolder@/@FormFileNameInRequestUrl@',@SupportedLocales@, '@FormName@', '@FormLastModifiedDate@', '@FormType@', '@FormId@', '@FormIdentityName@'); ", string.Empty);
            }

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Root@", GeneralConstants.GetRelativeRootUrl(isDefaultSite));
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormJavaScript@", Form.JavaScript);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ApplicationName@", Form.FormIdentity.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassWidth@", "\t width:'100%',");
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassLayout@", "\t layout:'hbox',");
            // The config block brings in @FormVersion@, @FormTitle@, @IsActivityForm@,
            // @FormWidth@, @BackgroundColor@, @BackgroundImage@ and @BackgroundImageSize@, which
            // is why it is inserted before those replacements.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ConfigSettings@", configSettings);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormTitle@", GeneralConstants.FormatText(Form.Title));
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormVersion@", Form.FormIdentity.Version.ToString(CultureInfo.InvariantCulture));

            // Fixed layout writes a number. Percentage layout writes a quoted percentage with a
            // leading space, so 75 gives '75%'.
            if (Form.FormLayout == FormLayout.Fixed)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormWidth@", (Form.Width + VNavigationWidth).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                string percentageWidth = string.Format(CultureInfo.InvariantCulture, " '{0}%'", Form.PercentageWidth.ToString(CultureInfo.InvariantCulture));
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormWidth@", percentageWidth);
            }

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@IsActivityForm@", IsActivityForm(Form) ? "true" : "false");
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Initialize@", "initComponent");

            // RefreshInterval is in seconds and is turned into milliseconds for setInterval, so 30
            // becomes 30000. The doubled braces come out single because this text passes through
            // string.Format.
            if (Form.RefreshInterval > 0)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RefreshInterval@", string.Format(CultureInfo.InvariantCulture, "function setRefreshInterval(){{ refreshInterval = setInterval(autoRefresh, {0}) }};", (Form.RefreshInterval * 1000).ToString(CultureInfo.InvariantCulture)));
            }
            else if (!Enums.IsDocumentForm(formOutput.FormType) && !Enums.IsFolderForm(formOutput.FormType))
            {
                // Forms that are neither document nor folder forms and have no interval get a
                // setRefreshInterval that clears any running interval; document and folder forms
                // get nothing.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RefreshInterval@", "function setRefreshInterval(){{ clearInterval(refreshInterval); }}");
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RefreshInterval@", string.Empty);
            }

            // The base empties every MFP marker and uses the standard Forms.ControlManager class
            // for the control manager.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@MFPKeyUpHandler@", string.Empty);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@MfpPlugin@", string.Empty);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(InitMfpFormDataPlaceholder, string.Empty);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(CallInitMfpFormDataPlaceholder, string.Empty);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlManagerClass@", "Forms.ControlManager");
            // The closing block inserts CallParentJS, whose @PopupTitle@ marker is filled further
            // down, so this call must come first.
            AddClosingBraces(formOutput);
            // The base declares thisForm = this at the top of initializeComponent; the control
            // manager, variables and data helper lines that follow in the template assign onto
            // thisForm.
            ReplaceCaptureSpecificPlaceholders(formOutput);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Path@", location);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", Form.FormIdentity.Name + "_" + Form.FormIdentity.Id + "_" + Form.FormIdentity.Version);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormFileNameInRequestUrl@", GetFormFileNameInRequestUrl());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormLastModifiedDate@", Form.LastModifiedDateTime.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture));
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@SupportedLocales@", localisationStringsCollection.LanguagesAsString);

            if (Enums.IsDocumentForm(formOutput.FormType))
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormType@", "documentType");
            }
            else if (Enums.IsFolderForm(formOutput.FormType))
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormType@", "folderType");
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("'@FormType@'", "null");
            }

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormId@", Form.FormIdentity.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormIdentityName@", Form.FormIdentity.Name);

            // Non-login forms wrap initialisation in a resource security check whose callbacks
            // either show the wrapper and initialise, or hide it. Login forms initialise straight
            // away. The inserted check contains @AllowAnyone@ and @AllowAccessByDefault@, which
            // are filled just below.
            if (Form.FormType != FormType.Login)
            {
                if (Form.FormType == FormType.Entity)
                {
                    // Entity forms fill @GetEntityDefinitionCall@ here. The next replacement
                    // empties that marker for everyone else, so this has to come first.
                    AddResourceACLMethod(formOutput);
                }
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ResourceACLs@", "Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){ ProcessSecurityAccessForResource(resourceSecurityList, @AllowAnyone@, @AllowAccessByDefault@, ProcessSecurityAccessForResourceCallback, ProcessNoSecurityAccessForResourceCallback);});");
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ResourceACLs@", CallInitializeComponent);
            }

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(GetEntityDefinitionCallPlaceholder, string.Empty);
            // bool.ToString gives True or False, and lowercasing turns it into the script literals
            // true and false.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@AllowAccessByDefault@", Form.AllowByDefault.ToString().ToLowerInvariant());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@AllowAnyone@", Form.AllowAnyone.ToString().ToLowerInvariant());

            // Each resource id becomes one push onto resourceSecurityList, which the security
            // check reads. With two resources, the list holds both ids in form order.
            if (Form.Resources != null && Form.Resources.Count > 0)
            {
                StringBuilder resourceList = new StringBuilder();
                foreach (ResourceIdentity resource in Form.Resources)
                {
                    resourceList = resourceList.AppendFormat("\t\t resourceSecurityList.push('{0}'); " + Environment.NewLine, resource.Id);
                }
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@SecurityAccessResourceList@", resourceList.ToString());
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@SecurityAccessResourceList@", string.Empty);
            }

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@GetSecurityTokens@", Form.ApplySecurityToken.ToString().ToLowerInvariant());

            // The explicit form colour is used unless the form takes its page colour from the
            // theme. In that case the colour is empty both in the class config and in its style
            // string.
            if (!Form.IsThemePageColor)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundColor@", GeneralConstants.ConvertColor(Form.BackgroundColor));
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundColor@", string.Empty);
            }

            ReplaceAddItemsPlaceholder(formOutput);
            SetFormBackgroundImage(formOutput, isDefaultSite);
            // "]});" closes the items array, the object literal and the Ext.applyIf call opened by
            // ReplaceAddItemsPlaceholder.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormItemsClosingBraces@", "]});");
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@PopupTitle@", "var popup = window.parent.Ext.getCmp(Forms.Common.Common.GetKeyValue('POPUPWINDOWID'));\r\n        // touch forms dont create windows for popups, they just create panels and show them as part of viewport, so only set title if the popupwindow is a window.\r\n        if (popup.isXType('window'))\r\n        popup.setTitle(document.title)");

            // Only a redirect option of Form sends load failures to a named form, written as its
            // lowercased name plus .form; ErrorPage gives 'errorpage.form'. Any other setting, or
            // none, sends the user back to the origin.
            if (Form.RedirectOnLoadErrorForm != null && Form.RedirectOnLoadErrorForm.RedirectOptions == UseRedirectOnLoadErrorForm.Form)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RedirectToForm@", "'" + Form.RedirectOnLoadErrorForm.FormIdentity.Name.ToLowerInvariant() + ".form'");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RedirectToOrigin@", "false");
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RedirectToForm@", "''");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@RedirectToOrigin@", "true");
            }
        }

        protected virtual void ReplaceAddItemsPlaceholder(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            DeployerOutput addItemsOutput = new DeployerOutput();
            addItemsOutput.ClientSideCode.AddCodeStatement("\t\t\t\t Ext.applyIf(thisForm, { ", IndentLevel.Level3);
            addItemsOutput.ClientSideCode.AddCodeStatement("\t\t\t\t\t items: [", IndentLevel.Level3);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormItems@", addItemsOutput.ClientSideCode.Code);
        }

        protected virtual void AddLoader(FormDeployerOutput formOutput, string location, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            DeployerOutput loaderOutput = new DeployerOutput();
            string rootUrl = GeneralConstants.GetRelativeRootUrl(isDefaultSite);
            string formsPath = string.Format(CultureInfo.InvariantCulture, "Forms : '{0}Forms',", rootUrl);
            string uxPath = string.Format(CultureInfo.InvariantCulture, "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'", rootUrl);
            loaderOutput.ClientSideCode.AddCodeStatement("Ext.Loader.setConfig({", IndentLevel.None);
            loaderOutput.ClientSideCode.AddCodeStatement("enabled: true,", IndentLevel.Level1);
            loaderOutput.ClientSideCode.AddCodeStatement("paths: {", IndentLevel.Level1);
            loaderOutput.ClientSideCode.AddCodeStatement(formsPath, IndentLevel.Level2);
            loaderOutput.ClientSideCode.AddCodeStatement(uxPath, IndentLevel.Level2);
            loaderOutput.ClientSideCode.AddCodeStatement("},", IndentLevel.Level1);
            loaderOutput.ClientSideCode.AddCodeStatement("disableCaching:false", IndentLevel.Level1);
            loaderOutput.ClientSideCode.AddCodeStatement("});", IndentLevel.None);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Loader@", loaderOutput.ClientSideCode.Code);
            AddLoaderToJS(formOutput, loaderOutput.ClientSideCode.Code);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Required")]
        protected void AddLoaderToJS(FormDeployerOutput formOutput, string code)
        {
            // In the class script the loader configuration runs only when form caching is enabled.
            // The opening if comes from checkIfFormCacheEnabled, and the closing brace is added
            // after the code.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            DeployerOutput loaderOutput = new DeployerOutput();
            loaderOutput.ClientSideCode.AddCodeStatement(checkIfFormCacheEnabled, IndentLevel.None);
            loaderOutput.ClientSideCode.AddCodeStatement(code, IndentLevel.None);
            loaderOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.None);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Loader@", loaderOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// Hook for Ext controllers in the Ext.application config; the base writes none.
        /// </summary>
        protected virtual void AddControllers(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Controllers@", string.Empty);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CEBPM", Justification = "Name is correct")]
        protected virtual void AddCEBPMInitCode(FormDeployerOutput formOutput)
        {
            // Hook for start-up code inside the application's launch function; the base writes
            // none.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@CEBPMInit@", string.Empty);
        }

        /// <summary>
        /// Writes the shared container settings and opens an items array. That array is closed by
        /// the last line of LayoutJSForForm, which AddFormItems appends after this.
        /// </summary>
        protected virtual void AddSharedFormItems(JavaScriptCodeGenerator addedItems)
        {
            ArgumentValidator.ValidateForNotNull("addedItems", addedItems);
            addedItems.AddCodeStatement("style: { position:'relative', background: 'none' },", IndentLevel.Level4);
            addedItems.AddCodeStatement("defaults: {", IndentLevel.Level4);
            addedItems.AddCodeStatement("collapsible: true,", IndentLevel.Level5);
            addedItems.AddCodeStatement("split: true,", IndentLevel.Level5);
            addedItems.AddCodeStatement("bodyStyle: 'padding:0px'", IndentLevel.Level5);
            addedItems.AddCodeStatement("},", IndentLevel.Level4);
            addedItems.AddCodeStatement("items: [", IndentLevel.Level4);
        }

        protected virtual void AddFormItems(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            DeployerOutput formItemsOutput = new DeployerOutput();

            if (Form.FormLayout == FormLayout.Percentage)
            {
                // Percentage layouts lay out again when the size changes: phones and tablets
                // listen for orientationchange, other devices for window resize. Each event
                // restarts a 500 ms timer, so a burst of events fires resizeEnd once, 500 ms after
                // the last one, and only then is updateLayout called.
                if (TargetDeviceForm == FormTargetDevice.Phone || TargetDeviceForm == FormTargetDevice.Tablet)
                {
                    formItemsOutput.ClientSideMainCode.AddCodeStatement("$(window).on('orientationchange', function (event) {", IndentLevel.Level3);
                }
                else
                {
                    formItemsOutput.ClientSideMainCode.AddCodeStatement("$(window).resize(function() {", IndentLevel.Level3);
                }
                formItemsOutput.ClientSideMainCode.AddCodeStatement("if(this.resizeTO) clearTimeout(this.resizeTO);", IndentLevel.Level4);
                formItemsOutput.ClientSideMainCode.AddCodeStatement("this.resizeTO = setTimeout(function() {", IndentLevel.Level4);
                formItemsOutput.ClientSideMainCode.AddCodeStatement("$(this).trigger('resizeEnd');", IndentLevel.Level5);
                formItemsOutput.ClientSideMainCode.AddCodeStatement("}, 500);", IndentLevel.Level4);
                formItemsOutput.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Level3);
                formItemsOutput.ClientSideMainCode.AddNewLine();
                formItemsOutput.ClientSideMainCode.AddCodeStatement("$(window).bind('resizeEnd', function() {", IndentLevel.Level3);
                formItemsOutput.ClientSideMainCode.AddCodeStatement("thisForm.updateLayout();", IndentLevel.Level4);
                formItemsOutput.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Level3);
            }

            formItemsOutput.ClientSideMainCode.AddCodeStatement("Ext.create('Ext.container.Container', {", IndentLevel.Level3);
            formItemsOutput.ClientSideMainCode.AddCodeStatement("renderTo:'wrapper',", IndentLevel.Level4);
            formItemsOutput.ClientSideMainCode.AddCodeStatement("id:'_mainContainer',", IndentLevel.Level4);

            // Center and Right alignments get their own CSS classes; any other alignment adds no
            // class.
            if (Form.FormAlign == FormAlign.Center)
            {
                formItemsOutput.ClientSideMainCode.AddCodeStatement("cls:'mainContainer',", IndentLevel.Level4);
            }
            else if (Form.FormAlign == FormAlign.Right)
            {
                formItemsOutput.ClientSideMainCode.AddCodeStatement("cls:'mainContainerRightAlign',", IndentLevel.Level4);
            }

            // Fixed layout writes the @FormWidth@ marker, later filled with the form width plus
            // the vertical bar width. Percentage layout writes the percentage directly through
            // SetFormWidth.
            if (Form.FormLayout == FormLayout.Fixed)
            {
                formItemsOutput.ClientSideMainCode.AddCodeStatement("width:@FormWidth@,", IndentLevel.Level4);
                formItemsOutput.ClientSideMainCode.AddCodeStatement("originalWidth:@FormWidth@,", IndentLevel.Level4);
            }
            else
            {
                SetFormWidth(formItemsOutput);
            }

            AddSharedFormItems(formItemsOutput.ClientSideMainCode);

            // The north header region is added when a header identity exists or a horizontal menu
            // has an id. A horizontal menu on its own therefore still gets a header region, with
            // an empty header slot.
            if (Form.HeaderIdentity != null || (Form.HorizontalNavigationMenu != null && !string.IsNullOrEmpty(Form.HorizontalNavigationMenu.Id)))
            {
                AddLayoutJSForHeader(formItemsOutput);
            }

            // LayoutJSForForm closes the items array opened by AddSharedFormItems, and the "});"
            // after it closes the Ext.create call for the container.
            formItemsOutput.ClientSideMainCode.AddCodeStatement(LayoutJSForForm, IndentLevel.Level4);
            formItemsOutput.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Level4);
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormItems@", formItemsOutput.ClientSideMainCode.Code);
        }

        protected virtual void AddLayoutJSForHeader(DeployerOutput headerItems)
        {
            ArgumentValidator.ValidateForNotNull("headerItems", headerItems);
            headerItems.ClientSideMainCode.AddCodeStatement("{ ", IndentLevel.Level4);
            headerItems.ClientSideMainCode.AddCodeStatement("collapsible: false,", IndentLevel.Level5);
            headerItems.ClientSideMainCode.AddCodeStatement("border: 0, ", IndentLevel.Level5);
            headerItems.ClientSideMainCode.AddCodeStatement("split: false, ", IndentLevel.Level5);
            headerItems.ClientSideMainCode.AddCodeStatement("region: 'north', ", IndentLevel.Level5);
            headerItems.ClientSideMainCode.AddCodeStatement("margins: '0 2 0 2', ", IndentLevel.Level5);
            headerItems.ClientSideMainCode.AddCodeStatement("bbar: @HMenu@, ", IndentLevel.Level5);
            headerItems.ClientSideMainCode.AddCodeStatement("items: [ @Header@ ] ", IndentLevel.Level5);
            headerItems.ClientSideMainCode.AddCodeStatement("}, ", IndentLevel.Level4);
        }

        /// <summary>
        /// The four lines, in order, close the if (!isPreviewForm) block opened in
        /// LayoutJSForItems, insert the parent-call script, close initializeComponent, and close
        /// the Ext.define call begun in the class definition.
        /// </summary>
        protected virtual void AddClosingBraces(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            DeployerOutput closingBracesOutput = new DeployerOutput();
            closingBracesOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level2);
            closingBracesOutput.ClientSideCode.AddCodeStatement(CallParentJS, IndentLevel.Level1);
            closingBracesOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level1);
            closingBracesOutput.ClientSideCode.AddCodeStatement("});", IndentLevel.None);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClosingBraces@", closingBracesOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// The base declares thisForm and empties every capture-only marker.
        /// </summary>
        protected virtual void ReplaceCaptureSpecificPlaceholders(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ThisFormDeclaration@", DeclareThisForm);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@UpdateVariableEvents@", string.Empty);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureNamespace@", string.Empty);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@AnchorSetting@", string.Empty);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureMethods@", string.Empty);
        }

        /// <summary>
        /// One LocalizedFileGenerator is produced per language in the collection; with no
        /// collection, nothing is generated.
        /// </summary>
        protected virtual void DeployLanguageStrings(FormDeployerOutput formOutput, DeployMode deployMode, LocalisationStringsCollection localisationStringsCollection)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            if (localisationStringsCollection != null)
            {
                foreach (LocalisationStrings localisationStrings in localisationStringsCollection)
                {
                    LocalizedFileGenerator localizedFile = new LocalizedFileGenerator();
                    localizedFile.Language = localisationStrings.Language;

                    // Document and folder forms use their own resource header unless this is a
                    // generic deployment. All other cases, generic ones included, are keyed by the
                    // form's id and name.
                    if (Enums.IsDocumentForm(formOutput.FormType) && !IsGenericDocumentOrFolderFormDeployment)
                    {
                        localizedFile.BeginDocumentLocalizedResource(localisationStrings.Language);
                    }
                    else if (Enums.IsFolderForm(formOutput.FormType) && !IsGenericDocumentOrFolderFormDeployment)
                    {
                        localizedFile.BeginFolderLocalizedResource(localisationStrings.Language);
                    }
                    else
                    {
                        localizedFile.BeginLocalizedResource(localisationStrings.Language, Form.FormIdentity.Id, Form.FormIdentity.Name);
                    }

                    foreach (LocalisedString localisedString in localisationStrings.LocalisedStrings)
                    {
                        localizedFile.AddLocalizedKeyValuePair(localisedString.Id, localisedString.Value);
                    }

                    localizedFile.EndLocalizedResource(localisationStrings.Language);
                    formOutput.LocalizedStrings.Add(localizedFile);

                    // For generic deployments, the class script receives the localized values
                    // inline in place of @LanguageInit@. @CopyLanguageStrings@ becomes a
                    // Lang.copyLocalisationStrings call with 'base' and this form's id.
                    if (IsGenericDocumentOrFolderFormDeployment)
                    {
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@LanguageInit@", localizedFile.LocalizedValues);
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CopyLanguageStrings@", string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.copyLocalisationStrings('base', null, '{0}', null)", Form.FormIdentity.Id));
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "serialized", Justification = "Its OK")]
        protected virtual void DeployServerSideCode(FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            // The base writes no server code and only checks its argument; derived deployers can
            // override it.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
        }

        /// <summary>
        /// Runs every event deployer in collection order after handing it the shared context, and
        /// wraps each one's server output in blank lines. A failure is logged through the exception
        /// handler and rethrown as an EventDeploymentFailed user exception naming the action type
        /// and action name, so deployment stops at the first failing event.
        /// </summary>
        protected virtual void DeployEvents(FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("deployMode", deployMode);

            if (this.Events != null && this.Events.Count > 0)
            {
                bool hasShowNavigationAction = false;
                foreach (FormEventDeployer eventDeployer in this.Events)
                {
                    try
                    {
                        eventDeployer.SaveLocation = SaveLocation;
                        eventDeployer.LocalisationStrings = LocalisationStrings;
                        eventDeployer.IsSiteDefault = IsSiteDefault;
                        eventDeployer.RuntimeFormSummary = RuntimeFormSummary;
                        FormEventDeployerOutput eventOutput = eventDeployer.Deploy(formOutput);
                        formOutput.ServerSideCode.AddNewLine();
                        formOutput.ServerSideCode.Append(eventOutput.ServerSideCode.Code.ToString());
                        formOutput.ServerSideCode.AddNewLine();
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.ProcessException(ex);
                        string[] eventDetails = new string[2];
                        eventDetails[0] = eventDeployer.FormEvent.Identity.ActionType.ToString();
                        eventDetails[1] = eventDeployer.FormEvent.Identity.Name;
                        throw ExceptionHandler.CreateUserException(ErrorCode.EventDeploymentFailed, ex, eventDetails);
                    }

                    // Show-navigation actions are noted so the markup slot can be emptied even
                    // when no deployer reported a menu name.
                    if (eventDeployer is ShowNavigationActionDeployer)
                    {
                        hasShowNavigationAction = true;
                    }

                    if (!string.IsNullOrWhiteSpace(eventDeployer.NavigationMenu))
                    {
                        NavigationMenus.Add(eventDeployer.NavigationMenu);
                    }
                }

                // Here @FormName@ gets the bare form name. Tokens already filled by
                // ReplaceClientSideCode keep the name_id_version form, so this only reaches
                // markers still present at this point.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", Form.FormIdentity.Name);

                // There are three outcomes for @TouchNavigationMenu@. It is emptied when a
                // show-navigation action exists but no menu names were reported, and filled with
                // one script tag per name when names exist. Otherwise it is left in place, as it
                // also is when Events is empty and this block is skipped.
                if (NavigationMenus.Count == 0 && hasShowNavigationAction)
                {
                    formOutput.Markup.ReplacePlaceholder("@TouchNavigationMenu@", string.Empty);
                }
                else if (NavigationMenus.Count > 0)
                {
                    StringBuilder navigationScripts = new StringBuilder();
                    foreach (string menuName in NavigationMenus)
                    {
                        // Each tag loads the menu's formjs file from the folder location. With
                        // root /site/, folder forms/a and menu Main, the source starts
                        // /site/forms/a/Main.formjs; the @FormName@ and @PRODUCTVERSION@ markers
                        // in the tag are not filled here.
                        string script = NavigationScript.Replace("@Root@", GeneralConstants.GetRelativeRootUrl(IsSiteDefault)).Replace("@Path@", FolderLocation).Replace("@MenuName@", menuName);
                        navigationScripts.AppendLine(script);
                    }
                    formOutput.Markup.ReplacePlaceholder("@TouchNavigationMenu@", navigationScripts.ToString());
                }
            }
        }

        /// <summary>
        /// Depth-first search that returns true at the first custom control found. A tab control
        /// never counts itself; the search recurses into the columns of each of its tabs, so custom
        /// controls nested in tabs at any depth are found.
        /// </summary>
        protected virtual bool IsCustomControlExistInForm(FormColumnCollection formColumns)
        {
            bool customControlExists = false;
            if (formColumns != null)
            {
                foreach (FormColumn column in formColumns)
                {
                    foreach (Row row in column.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            foreach (FormControl control in cell.CellControls)
                            {
                                if (control.ControlType == FormControlType.Tab)
                                {
                                    TabControl tabControl = control as TabControl;
                                    if (tabControl != null)
                                    {
                                        foreach (TabControlItem tabItem in tabControl.Tabs)
                                        {
                                            if (tabItem.Columns != null && tabItem.Columns.Count > 0)
                                            {
                                                customControlExists = IsCustomControlExistInForm(tabItem.Columns);
                                                if (customControlExists)
                                                {
                                                    return customControlExists;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    customControlExists = IsCustomControl(control);
                                    if (customControlExists)
                                    {
                                        return customControlExists;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return customControlExists;
        }

        /// <summary>
        /// Returns true for 17 control types (eight chart kinds, timeline, map, signature,
        /// calendar, tree view, kanban, gantt, rich text editor and carousel), and false for any
        /// other type or a null control.
        /// </summary>
        protected virtual bool IsCustomControl(FormControl control)
        {
            if (control != null)
            {
                if (control.ControlType == FormControlType.ColumnChart
                    || control.ControlType == FormControlType.AreaChart
                    || control.ControlType == FormControlType.BarChart
                    || control.ControlType == FormControlType.PieChart
                    || control.ControlType == FormControlType.GaugeChart
                    || control.ControlType == FormControlType.ScatterChart
                    || control.ControlType == FormControlType.RadarChart
                    || control.ControlType == FormControlType.LineChart
                    || control.ControlType == FormControlType.Timeline
                    || control.ControlType == FormControlType.Map
                    || control.ControlType == FormControlType.Signature
                    || control.ControlType == FormControlType.Calendar
                    || control.ControlType == FormControlType.TreeView
                    || control.ControlType == FormControlType.Kanban
                    || control.ControlType == FormControlType.Gantt
                    || control.ControlType == FormControlType.RichTextEditor
                    || control.ControlType == FormControlType.Carousel)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Loads the header form through the form service using the system session id and returns
        /// its identity; the channel factory is disposed when the using block ends. A FormNotFound
        /// fault becomes a HeaderFormNotFound user exception, and any other failure is rethrown as
        /// a fault.
        /// </summary>
        protected FormIdentity GetHeaderForm(FormIdentity formIdentity)
        {
            try
            {
                Form headerForm = null;
                using (CoreServiceChannelFactory<IFormService> channelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService formService = channelFactory.CreateChannel();
                    headerForm = formService.GetForm(GlobalSettings.SystemSessionId, formIdentity);
                }
                return headerForm.FormIdentity;
            }
            catch (Exception ex)
            {
                ErrorCode errorCode = ExceptionHandler.GetFaultExceptionCode(ex);
                if (errorCode == ErrorCode.FormNotFound)
                {
                    UserException userException = ExceptionHandler.CreateUserException(ErrorCode.HeaderFormNotFound, ex);
                    throw ExceptionHandler.ProcessExceptionAsFault(userException, true);
                }
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The forms server returns the text null when a file is absent. That value is left
        /// unquoted, so the script passes a null literal, while real names are wrapped in single
        /// quotes, so hdr_x becomes 'hdr_x'.
        /// </summary>
        protected void RegisterHeaderAndNavigation(DeployerOutput deployerOutput)
        {
            ArgumentValidator.ValidateForNotNull("deployerOutput", deployerOutput);
            HtmlFormsServer formsServer = new HtmlFormsServer();
            string headerFileName = formsServer.GetHeaderFileName(Form, TargetDeviceForm);
            string hNavigationFileName = formsServer.GetHorizontalNavigationFileName(Form);
            string vNavigationFileName = formsServer.GetVerticalNavigationFileName(Form);

            if (headerFileName != "null")
            {
                headerFileName = string.Format(CultureInfo.CurrentCulture, "'{0}'", headerFileName);
            }
            if (hNavigationFileName != "null")
            {
                hNavigationFileName = string.Format(CultureInfo.CurrentCulture, "'{0}'", hNavigationFileName);
            }
            if (vNavigationFileName != "null")
            {
                vNavigationFileName = string.Format(CultureInfo.CurrentCulture, "'{0}'", vNavigationFileName);
            }

            DeployerOutput registrationOutput = new DeployerOutput();
            // The first statement has no indent because the template already puts tabs before
            // @RegisterHeaderAndNavigation@; the next two are indented to line up under it.
            registrationOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "Forms.Common.Common.headerAndNavController.setHeaderFileName({0});", headerFileName), IndentLevel.None);
            registrationOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "Forms.Common.Common.headerAndNavController.setHorizontalNavigationFileName({0});", hNavigationFileName), IndentLevel.Level3);
            registrationOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "Forms.Common.Common.headerAndNavController.setVerticalNavigationFileName({0});", vNavigationFileName), IndentLevel.Level3);
            deployerOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@RegisterHeaderAndNavigation@", registrationOutput.ClientSideMainCode.Code.ToString());
        }

        #endregion

        #region constants

        /// <summary>
        /// Script that declares four text boxes through this.controlManager and then hides all
        /// four. Deploy adds it to the variable section of touch forms that have an MFP scan
        /// settings action.
        /// </summary>
        private const string MfpScanSettingsVariables = " var txtResolution_6CBD5C4F03F64527A9757843DC2CB8D0 = this.controlManager.createTextBox('txtResolution_6CBD5C4F03F64527A9757843DC2CB8D0', null); \n\n\t var txtColor_1BDDA2B2E70D4FE7B13823129C7D16DA = this.controlManager.createTextBox('txtColor_1BDDA2B2E70D4FE7B13823129C7D16DA', null); \n\n\t  var txtSide_1BFAE21732AC46EEA1D242C07A2E8535 = this.controlManager.createTextBox('txtSide_1BFAE21732AC46EEA1D242C07A2E8535', null); \n\n\t var txtSize_391C761771AF4054B55472C5DDF25311 = this.controlManager.createTextBox('txtSize_391C761771AF4054B55472C5DDF25311', null); \n\n\t txtResolution_6CBD5C4F03F64527A9757843DC2CB8D0.setVisible(false); \n\n\t txtColor_1BDDA2B2E70D4FE7B13823129C7D16DA.setVisible(false);\n\n\t txtSide_1BFAE21732AC46EEA1D242C07A2E8535.setVisible(false); \n\n\t txtSize_391C761771AF4054B55472C5DDF25311.setVisible(false);";

        private const string CallInitializeComponent = "me.initializeComponent();";

        /// <summary>
        /// Marker inside the callback that runs once security access is granted. Entity forms with
        /// an entity reference fill it in AddResourceACLMethod, and all others get an empty string.
        /// </summary>
        private const string GetEntityDefinitionCallPlaceholder = "@GetEntityDefinitionCall@";

        /// <summary>
        /// Set from the Deploy argument on each call and read only by WriteLookupControlJs.
        /// </summary>
        private bool isCaptureActivityForm;

        private readonly string NavigationScript = "<script type='text/javascript' src='@Root@@Path@/@MenuName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script>";

        /// <summary>
        /// Sets Ext.useShims and declares thisForm inside initializeComponent, so the code that
        /// follows can refer to the panel.
        /// </summary>
        private readonly string DeclareThisForm = "Ext.useShims = true;" + Environment.NewLine + "var thisForm = this;" + Environment.NewLine;

        #region Template For Application.JS For HTML Form

        /// <summary>
        /// Head of the application script. After the loader config it requires the shared form
        /// classes, sets the LANGUAGE session variable from the current locale, and restores locale
        /// info from sessionStorage when it is present.
        /// </summary>
        private readonly string ApplicationJS =
            "@Loader@" + Environment.NewLine +
            "Ext.require('Forms.Common.Lang'); " + Environment.NewLine +
            "Ext.require('Forms.Common.Common'); " + Environment.NewLine +
            "Ext.require('Forms.MessageHelper'); " + Environment.NewLine +
            "Ext.require('Forms.Constants'); " + Environment.NewLine +
            "Ext.require('Forms.WebServiceHelper'); " + Environment.NewLine +
            "Ext.require('Forms.Events.EventExecutor'); " + Environment.NewLine +
            "Ext.require('Forms.Events.EventInput'); " + Environment.NewLine +
            "Ext.require('Forms.Events.EventInputData'); " + Environment.NewLine +
            "Ext.require('Forms.Events.EventInputDataCollection'); " + Environment.NewLine +
            "Ext.require('Forms.Events.EventOutput'); " + Environment.NewLine +
            "Ext.require('Forms.Events.EventOutputData'); " + Environment.NewLine +
            "Ext.require('Forms.Events.EventOutputDataCollection'); " + Environment.NewLine +
            "Ext.require('Forms.ControlDataHelper'); " + Environment.NewLine +
            "Ext.require('Forms.ControlManager'); " + Environment.NewLine +
            "Ext.require('Forms.MobileControlManager'); " + Environment.NewLine +
            "Ext.require('Forms.SessionVariables'); " + Environment.NewLine +
            "Ext.require('Forms.FormVariables'); " + Environment.NewLine +
            "Ext.require('Forms.ConversionHelper'); " + Environment.NewLine +
            "Forms.SessionVariables.setSessionVariable('LANGUAGE', Forms.Common.Lang.getLocale());" + Environment.NewLine +
            "if(sessionStorage.getItem('LocaleInfo')){" + Environment.NewLine +
            "Forms.Common.Common.localeInfo = Ext.decode(sessionStorage.getItem('LocaleInfo'));" + Environment.NewLine +
            "}" + Environment.NewLine;

        private readonly string OnReady =
            "Forms.Common.Lang.Init('@Root@@Path@/@LocalizationFolder@/@FormFileNameInRequestUrl@',@SupportedLocales@, '@FormName@', '@FormLastModifiedDate@', '@FormType@', '@FormId@', '@FormIdentityName@'); " + Environment.NewLine +
            "Ext.onReady(function () { " + Environment.NewLine +
            "\t\t if (Ext.isSetup)" + Environment.NewLine +
            "\t\t {" + Environment.NewLine +
            "\t\t     LaunchApplication();" + Environment.NewLine +
            "\t\t }" + Environment.NewLine +
            "\t\t else{" + Environment.NewLine +
            "\t\t     Ext.application({ \n" + Environment.NewLine +
            "\t\t         name: '@ApplicationID@', " + Environment.NewLine +
            "\t\t         thisForm: {}, " + Environment.NewLine +
            "@Controllers@" +
            "\t\t         launch: function() { " + Environment.NewLine +
            "@CEBPMInit@" +
            "\t\t             //Register the current app - this may be required for adding controllers etc." + Environment.NewLine +
            "\t\t             Forms.Common.Common.SetCurrentApplicationObject(@ApplicationID@);" + Environment.NewLine +
            "\t\t             LaunchApplication();" + Environment.NewLine +
            "\t\t         }" + Environment.NewLine +
            "\t\t     });" + Environment.NewLine +
            "\t\t }" + Environment.NewLine +
            "\t\t function LaunchApplication()" + Environment.NewLine +
            "\t\t {" + Environment.NewLine +
            "\t\t\t Forms.Common.Common.IsBrowserSupported(true);" + Environment.NewLine +
            "\t\t\t @QuickTipsInit@ " + Environment.NewLine + Environment.NewLine +
            "\t\t\t Ext.Date.useStrict = true; " + Environment.NewLine +
            "\t\t\t formUrl = window.location.href;" + Environment.NewLine + Environment.NewLine +

            "\t\t /**** Helper function to get Add Session variables ****/ " + Environment.NewLine +
            "\t\t /* function to Add Session variables */ " + Environment.NewLine +
            "\t\t var AddSessionVariables = function () { " + Environment.NewLine +
            "@SessionVariables@ " + Environment.NewLine +
            "\t\t }; " + Environment.NewLine + Environment.NewLine +

            "\t\t AddSessionVariables(); " + Environment.NewLine + Environment.NewLine +

            "\t\t SetSessionVariables(formUrl);" + Environment.NewLine +

            "\t\t\t @GetFormInitializationDataMehodCall@ " + Environment.NewLine + Environment.NewLine +
            "\t\t\t@HeaderVariable@ " + Environment.NewLine + Environment.NewLine +
            "\t\t\t@HNavigationVariable@ " + Environment.NewLine + Environment.NewLine +
            "\t\t\t@VNavigationVariable@ " + Environment.NewLine + Environment.NewLine +
            "\t\t\t@RegisterHeaderAndNavigation@ " + Environment.NewLine + Environment.NewLine +
            "\t\t\t@Title@ " + Environment.NewLine + Environment.NewLine +
            "@NavigationViewCreation@" +
            "\t\t\t thisForm = Ext.create('@ApplicationName@', {border:0, width:'100%', itemId:'_main_form_panel_' @BodyPadding@ @NavigationView@});" + Environment.NewLine + Environment.NewLine +
            "\t\t\t@FormDataHelperInit@" + Environment.NewLine + Environment.NewLine +
            "@FormItems@ " + Environment.NewLine +
            "\t\t  }" + Environment.NewLine +
            "});" + Environment.NewLine + Environment.NewLine;

        #endregion

        #region Template For ClassDefinition For Main Form
        private readonly string ClassDefinition =
            "@LanguageInit@" + Environment.NewLine +
            "@Loader@" + Environment.NewLine +
            "@CopyLanguageStrings@" + Environment.NewLine +

            // Adding initialization and ControlManager code elements
            "Ext.define('@ApplicationName@', {" + Environment.NewLine +
            "\t extend: 'Ext.form.Panel'," + Environment.NewLine +
            "@ClassWidth@" +
            "@ClassLayout@" + Environment.NewLine +
            "\t backgroundColor:'@BackgroundColor@'," + Environment.NewLine +
            "\t border: 0, " + Environment.NewLine +
            "@ConfigSettings@" + Environment.NewLine +
            "@CaptureMethods@" + Environment.NewLine + Environment.NewLine +

            "\t @Initialize@: function() {" + Environment.NewLine +

            " \t\tvar me = this;" + Environment.NewLine +
            "\t\tif(!Forms.Common.Common.IsPreviewForm()) { " + Environment.NewLine +

            "\t\t\t function ProcessSecurityAccessForResourceCallback() {" + Environment.NewLine +
            "\t\t\t\t // this property is later used in loading cached form(to show/hide wrapper again)" + Environment.NewLine +
            "\t\t\t\t me.accessCheckFailed = false;" + Environment.NewLine +
            "\t\t\t\t // wrapper might have been hidden by previous form" + Environment.NewLine +
            "\t\t\t\t $('#wrapper').show();" + Environment.NewLine +
            "\t\t\t\t me.initializeComponent(); " + Environment.NewLine +
            "\t\t\t\t\t@GetEntityDefinitionCall@" + Environment.NewLine +
            "\t\t\t } " + Environment.NewLine +

            "\t\t\t function ProcessNoSecurityAccessForResourceCallback() { " + Environment.NewLine +
            "\t\t\t\t // this property is later used in loading cached form(to show/hide wrapper again)" + Environment.NewLine +
            "\t\t\t\t me.accessCheckFailed = true;" + Environment.NewLine +
            "\t\t\t\t $('#wrapper').hide(); " + Environment.NewLine +
            "\t\t\t } " + Environment.NewLine + Environment.NewLine +

            "\t\t\t var resourceSecurityList=new Array();" + Environment.NewLine +
            "@SecurityAccessResourceList@ " + Environment.NewLine +
            "\t\t\t@ResourceACLs@ " + Environment.NewLine +
            "\t\t} " + Environment.NewLine +
            "\t\telse {" + Environment.NewLine +
            "\t\t\t\tme.initializeComponent(); " + Environment.NewLine +
            "\t\t} " + Environment.NewLine + Environment.NewLine +
            "\t\tme.callParent(arguments); " + Environment.NewLine +
            "\t }," + Environment.NewLine +

            Environment.NewLine +
            "\t initializeComponent: function() {" + Environment.NewLine +

            "\t\t @RefreshInterval@" + Environment.NewLine +

            "\t\t @ThisFormDeclaration@ " + Environment.NewLine +

            "\t\t @UpdateVariableEvents@ " + Environment.NewLine + Environment.NewLine +

            "\t\t @SessionStorageClear@ " + Environment.NewLine + Environment.NewLine +

            "\t\t @MfpPlugin@" + Environment.NewLine + Environment.NewLine +

            "\t\t// Create the Control Manager class - this is local to this form" + Environment.NewLine +
            "\t\t thisForm.controlManager = Ext.create('@ControlManagerClass@', {});" + Environment.NewLine + Environment.NewLine +

            "\t\t// Create the variable Manager class - this is local to this form" + Environment.NewLine +
            "\t\t thisForm.formVariables = Ext.create('Forms.FormVariables', {});" + Environment.NewLine + Environment.NewLine +

            "\t\t// Create the data helper class - this is local to this form" + Environment.NewLine +
            "\t\t thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', {controlManager: thisForm.controlManager, variables: thisForm.formVariables});" + Environment.NewLine + Environment.NewLine +

            "\t\t// Create the OnFormLoadFailure class - this is local to this form." + Environment.NewLine +
            "\t\t// This will hold the form details or origin to which the current form will be redirected to, on any exception on load" + Environment.NewLine +
            "\t\t thisForm.onFormLoadFailure = Ext.create('Forms.OnFormLoadFailure', {redirectToForm: @RedirectToForm@, redirectToOrigin: @RedirectToOrigin@});" + Environment.NewLine + Environment.NewLine +

            "\t\t @MFPKeyUpHandler@ " + Environment.NewLine + Environment.NewLine +


            "\t\t /**** Helper function to get Add Session variables ****/ " + Environment.NewLine +
            "\t\t /* function to Add Session variables */ " + Environment.NewLine +
            "\t\t var AddSessionVariables = function () { " + Environment.NewLine +
            "@SessionVariables@ " + Environment.NewLine +
            "\t\t }; " + Environment.NewLine + Environment.NewLine +

            "\t\t /**** Helper function to get Add Form variables ****/ " + Environment.NewLine +
            "\t\t /* function to Add Form variables */ " + Environment.NewLine +
            "\t\t var AddFormVariables = function () { " + Environment.NewLine +
            "@FormVariables@ " + Environment.NewLine +
            "\t\t }; " + Environment.NewLine +
            "\t\t /* function to re initialize Form variable values */ " + Environment.NewLine +
            "\t\t var initializeFormVariables = function () { " + Environment.NewLine +
            "@FormVariablesInitialization@ " + Environment.NewLine +
            "\t\t };" + Environment.NewLine +

            "@FormJavaScript@" + Environment.NewLine + Environment.NewLine +
            "@DisplayRules@ " + Environment.NewLine + Environment.NewLine +
            "@CalculationRules@ " + Environment.NewLine + Environment.NewLine +
            "@ValidationEvents@ " + Environment.NewLine + Environment.NewLine +
            "@SamePageEvents@ " + Environment.NewLine + Environment.NewLine +
            "@JavaScriptEvents@ " + Environment.NewLine + Environment.NewLine +
            "@MessageBoxEvents@ " + Environment.NewLine + Environment.NewLine +
            "@ShowActionMenuEvents@ " + Environment.NewLine + Environment.NewLine +
            "@ShowNavigationEvents@ " + Environment.NewLine + Environment.NewLine +
            "@HideActionMenuEvents@ " + Environment.NewLine + Environment.NewLine +
            "@DotNetEvents@ " + Environment.NewLine + Environment.NewLine +
            "@WebServiceEvents@ " + Environment.NewLine + Environment.NewLine +
            "@RedirectEvents@ " + Environment.NewLine + Environment.NewLine +
            "@CloseEvents@ " + Environment.NewLine + Environment.NewLine +
            "@ClearEvents@ " + Environment.NewLine + Environment.NewLine +
            "@ClearSelectionEvents@ " + Environment.NewLine + Environment.NewLine +
            "@FileUploadEvents@ " + Environment.NewLine + Environment.NewLine +
            "@AddRowEvents@ " + Environment.NewLine + Environment.NewLine +
            "@DeleteRowEvents@ " + Environment.NewLine + Environment.NewLine +
            "@UpdateRowEvents@ " + Environment.NewLine + Environment.NewLine +
            "@RefreshPageRenditionEventName@" + Environment.NewLine + Environment.NewLine +
            Environment.NewLine +
            "@ResetFormVariableEvents@ " + Environment.NewLine + Environment.NewLine +
            "@ConditionEvaluatorEvents@ " + Environment.NewLine + Environment.NewLine +
            Environment.NewLine +
            "@ChangeStackOrderEvents@ " + Environment.NewLine + Environment.NewLine +
            "@WebCaptureEvents@ " + Environment.NewLine + Environment.NewLine +
            Environment.NewLine +
            "@SetDeviceEvents@ " + Environment.NewLine + Environment.NewLine +
            Environment.NewLine +
            "@MFPScanEvents@ " + Environment.NewLine + Environment.NewLine +
            Environment.NewLine +
            "@MFPScanSettingsEvents@ " + Environment.NewLine + Environment.NewLine +
            "@ApplyValidationEvents@ " + Environment.NewLine + Environment.NewLine +
            Environment.NewLine +
            "@MFPPrintEvents@ " + Environment.NewLine +
            "@RefreshCaptureFormEventName@ " + Environment.NewLine +
            "@UpdateControlActions@ " + Environment.NewLine +
            "\t\t /**** End of Helper functions ****/ " + Environment.NewLine + Environment.NewLine;


        /// <summary>
        /// Used for TargetSession forms: if the WORKQUEUE_FORM session variable exists, it is set
        /// to the current page URL.
        /// </summary>
        private readonly string originFormSettings =
            "\t\t if (Forms.SessionVariables.exists('WORKQUEUE_FORM')) " + Environment.NewLine +
            "\t\t Forms.SessionVariables.setSessionVariable('WORKQUEUE_FORM', document.URL); " + Environment.NewLine + Environment.NewLine;

        private readonly string configSettings =
            "\t config: {" + Environment.NewLine +
            "\t\tcontrolManager: {}," + Environment.NewLine +
            "\t\tnavigationView: {}," + Environment.NewLine +
            "\t\tformVersion: '@FormVersion@'," + Environment.NewLine +
            "\t\tformVariables:  {}," + Environment.NewLine +
            "\t\tdataHelper:     {}," + Environment.NewLine +
            "\t\tformTitle: '@FormTitle@'," + Environment.NewLine +
            "\t\tCaptureControlInitialized: false," + Environment.NewLine +
            "\t\tisCaptureForm: false," + Environment.NewLine +
            "\t\tisActivityForm: @IsActivityForm@," + Environment.NewLine +
            "\t\tmainContainerWidth: @FormWidth@," + Environment.NewLine +
            "\t\tlayout: { type:'hbox', align: 'start' }," + Environment.NewLine +
            "\t\tstyle:'background-color:@BackgroundColor@;@BackgroundImage@ @BackgroundImageSize@', " + Environment.NewLine +
            "\t\tonFormLoadFailure: {}," + Environment.NewLine +
            "\t }," + Environment.NewLine;

        #endregion Template For ClassDefinition For Main Form

        #region Template For Layout JS For Designer Form For Main Form
        private readonly string LayoutJSForDesignerForm =
            "\t\t AddSessionVariables(); " + Environment.NewLine + Environment.NewLine +
            "\t\t AddFormVariables(); " + Environment.NewLine + Environment.NewLine +
            "\t\t var applySecurityTokens = function () {" + Environment.NewLine +
            "\t\t\t if (@GetSecurityTokens@ && !Forms.Common.Common.IsPreviewForm()) Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){ GetSecurityTokensForResource(GetSecurityTokensSucceded);}); " + Environment.NewLine +
            "\t\t };" + Environment.NewLine +
            "\t\t applySecurityTokens();" + Environment.NewLine +
            "@ControlVariables@ " + Environment.NewLine + Environment.NewLine +
            "@SimpleControlInitialization@ " + Environment.NewLine + Environment.NewLine +
            "\t\tvar isPreviewForm = !(Forms.Common.Common.GetKeyValue('formversion') == '');" + Environment.NewLine +
            "\t\tvar processQueryString = function() {  Forms.Common.Common.setLoadedFormUrl(thisForm.$className);ProcessQueryString(thisForm.dataHelper, thisForm.url ? thisForm.url : ((thisForm.getUrl && thisForm.getUrl() != null) ? thisForm.getUrl() : undefined)); };" + Environment.NewLine +
            "\t\tprocessQueryString();" + Environment.NewLine +
            "@InitMfpFormData@" + Environment.NewLine +
            "\t\t@CallInitMfpFormData@" + Environment.NewLine +
            "\t\tthisForm.on('OnInitialiseForm', function(){processQueryString();@CallInitMfpFormData@}, this);" + Environment.NewLine +
            "\t\tthisForm.on('OnInitialiseForm', function(){applySecurityTokens();}, this);" + Environment.NewLine + Environment.NewLine +
            "@Code@ " + Environment.NewLine + Environment.NewLine +
            "@ActionMenuItemEventCode@ " + Environment.NewLine + Environment.NewLine +
            "@ActionMenuCode@ " + Environment.NewLine +
            "@FormItems@";
        #endregion

        #region Template for Vertical Navigation
        private readonly String LayoutJSForVerticalNavigation =
            "\t\t\t\t\t\t lbar: { " + Environment.NewLine +
            "\t\t\t\t\t\t\t items: @VMenu@, " + Environment.NewLine +
            "\t\t\t\t\t\t\t cls: 'x-nav', " + Environment.NewLine +
            "\t\t\t\t\t\t\t width:@NavigationWidth@ " + Environment.NewLine +
            "\t\t\t\t\t\t }, " + Environment.NewLine;
        #endregion

        #region Template for the Form Panel
        /// <summary>
        /// The centre card panel that holds thisForm, with the optional vertical bar; its final
        /// line closes the items array opened by AddSharedFormItems.
        /// </summary>
        private readonly string LayoutJSForForm =
            "\t\t\t\t\t { " + Environment.NewLine +
            "\t\t\t\t\t\t collapsible: false, " + Environment.NewLine +
            "\t\t\t\t\t\t border: 0, " + Environment.NewLine +
            "\t\t\t\t\t\t region:'center', " + Environment.NewLine +
            "\t\t\t\t\t\t margins: '0 2 0 2', " + Environment.NewLine +
            "\t\t\t\t\t\t width: '100%', " + Environment.NewLine +
            "\t\t\t\t\t\t layout: 'card', " + Environment.NewLine +
            "\t\t\t\t\t\t id: 'mainCardLayout', " + Environment.NewLine +
            "@VerticalNavigation@" + Environment.NewLine +
            "\t\t\t\t\t\t items: [ " + Environment.NewLine +
            "\t\t\t\t\t\t\t @FormInstance@" + Environment.NewLine +
            "\t\t\t\t\t\t ] " + Environment.NewLine +
            "\t\t\t\t\t } " + Environment.NewLine +
            "\t\t\t\t ] " + Environment.NewLine;
        #endregion

        #region Template for the Form Items
        private readonly string LayoutJSForItems =
            "@Columns@ " + Environment.NewLine +
            "\t\t\t\t\t @FormItemsClosingBraces@ " + Environment.NewLine +
            "// disable onload events if preview " + Environment.NewLine +
            "if (!isPreviewForm){ " + Environment.NewLine +
            "@OnLoad@" + Environment.NewLine +
            "@FormLevelEvents@" + Environment.NewLine +
            "@ClosingBraces@";
        #endregion Template for Form Items

        #region Template for calling parent's JS
        /// <summary>
        /// Defines the callback that runs after security tokens are fetched. For forms opened as
        /// popups, it titles the popup and passes ActionsCompleted user data to
        /// SetReturnParameterEvent.
        /// </summary>
        private readonly string CallParentJS =
            "\t\t function GetSecurityTokensSucceded(){" + Environment.NewLine +
            "\t\t @ApplySecurityTokenJS@}" + Environment.NewLine +
            "\t\t if (Forms.Common.Common.GetKeyValue('POPUPWINDOWID')) {" + Environment.NewLine +
            "\t\t\t\t @PopupTitle@" + Environment.NewLine +
            "\t\t\t\t thisForm.on('ActionsCompleted',function(userData){ SetReturnParameterEvent(thisForm.dataHelper, userData, thisForm)}); " + Environment.NewLine +
            "\t\t }" + Environment.NewLine;
        #endregion

        #region Evaluate Lookup controls JS
        /// <summary>
        /// Store of lookup id and control pairs, filled by the lookup script and then passed to
        /// PopulateLookupInDropDownList2.
        /// </summary>
        private readonly string lookupControlsJS =
          "\t var lookupControlStore = Ext.create('Ext.data.Store', {storeId: 'lookupControlStore',autoLoad: false,fields: ['LookupId', 'Name']});" + Environment.NewLine;

        #endregion
        #endregion Constants

        /// <summary>
        /// Opening line of the cache check wrapped around the class script loader; AddLoaderToJS
        /// supplies its closing brace.
        /// </summary>
        private string checkIfFormCacheEnabled = "if (Forms.Common.Common.IsFormCacheEnabled()) {";

        #region Private Methods

        /// <summary>
        /// True for 12 form types: Activity, MobileActivity and the ten capture activity types
        /// listed. The result is written as isActivityForm in the class config.
        /// </summary>
        private bool IsActivityForm(Form form)
        {
            switch (form.FormType)
            {
                case FormType.Activity:
                case FormType.MobileActivity:
                case FormType.CaptureActivity:
                case FormType.CaptureScanActivity:
                case FormType.CaptureValidationActivity:
                case FormType.CaptureVerificationActivity:
                case FormType.CaptureDocumentReviewActivity:
                case FormType.CaptureClassificationActivity:
                case FormType.CaptureSeparationActivity:
                case FormType.CaptureExtractionActivity:
                case FormType.CaptureScanCreateNewActivity:
                case FormType.CaptureDocumentReviewValidationActivity:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// For a 60 percent form, this writes width: '60%', and originalWidth: '60%', into the
        /// container config.
        /// </summary>
        private void SetFormWidth(DeployerOutput deployerOutput)
        {
            string width = string.Format(CultureInfo.InvariantCulture, "width: '{0}%',", Form.PercentageWidth.ToString(CultureInfo.InvariantCulture));
            string originalWidth = string.Format(CultureInfo.InvariantCulture, "originalWidth: '{0}%',", Form.PercentageWidth.ToString(CultureInfo.InvariantCulture));
            deployerOutput.ClientSideMainCode.AddCodeStatement(width, IndentLevel.Level4);
            deployerOutput.ClientSideMainCode.AddCodeStatement(originalWidth, IndentLevel.Level4);
        }

        /// <summary>
        /// Only forms whose background settings use an image get a background-image rule; all
        /// others get both markers emptied.
        /// </summary>
        private void SetFormBackgroundImage(FormDeployerOutput formDeployerOutput, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formDeployerOutput", formDeployerOutput);
            if (formDeployerOutput != null && Form.BackgroundSettings != null && Form.BackgroundSettings.UseBackgroundImage)
            {
                string backgroundImage = string.Empty;
                string backgroundImageSize = string.Empty;
                string imagePath = string.Empty;

                // With the image store, the stored asset name is used unless it contains :// or
                // there is no store source, in which case ImageSource is tried instead. Either
                // name goes through the deployed images path.
                if (Form.BackgroundSettings.LoadImageFromStore)
                {
                    AssetIdentity imageStoreSource = Form.BackgroundSettings.ImageStoreSource;
                    if (imageStoreSource != null && !imageStoreSource.Name.Contains("://"))
                    {
                        imagePath = GeneralConstants.GetDeployedImagesPath(isDefaultSite, imageStoreSource.Name);
                    }
                    else if (!string.IsNullOrEmpty(Form.BackgroundSettings.ImageSource))
                    {
                        imagePath = GeneralConstants.GetDeployedImagesPath(isDefaultSite, Form.BackgroundSettings.ImageSource);
                    }
                }
                else if (!string.IsNullOrEmpty(Form.BackgroundSettings.ImageSource))
                {
                    // Without the store, an ImageSource containing :// is used as the URL
                    // unchanged, while a relative one is resolved against the base image URL.
                    if (Form.BackgroundSettings.ImageSource.Contains("://"))
                    {
                        imagePath = Form.BackgroundSettings.ImageSource;
                    }
                    else
                    {
                        imagePath = GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, Form.BackgroundSettings.ImageSource);
                    }
                }

                backgroundImage = string.Format(CultureInfo.InvariantCulture, "background-image:url(\"{0}\");", imagePath);
                // ResizeImageToFit stretches the image to 100% in both directions; otherwise it is
                // drawn once without repeating.
                if (Form.BackgroundSettings.ResizeImageToFit)
                {
                    backgroundImageSize = "background-size:100% 100%;";
                }
                else
                {
                    backgroundImageSize = "background-repeat:no-repeat;";
                }
                formDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundImage@", backgroundImage);
                formDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundImageSize@", backgroundImageSize);
                // Returning here means the empty replacements below apply only when no image is
                // used.
                return;
            }
            formDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundImage@", string.Empty);
            formDeployerOutput.ClientSideCode.ReplaceTemplatePlaceholder("@BackgroundImageSize@", string.Empty);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void ValidateActions(SessionVariableCollection allSessionVariables)
        {
            if (!(this is CaptureFormDeployer) && !(this.Form is CaptureActivityForm) && !(this.Form is CaptureScanCNJForm)) //For Capture session variables are created at various controls and not before hand, so this sort of validation doesn't make sense for capture..
            {
                // Every control and every cell of the form are collected once, then each action is
                // checked against them.
                FormControlCollection allReleventControls = this.Form.GetAllControlsOfForm();
                CellCollection allCellControls = this.Form.GetAllCellControlsInForm();
                StringBuilder errorMessage = new StringBuilder();
                String allSessionMissing = string.Empty;

                StringCollection sessVariableNames = null;
                StringCollection ctrlNames = null;

                if (this.Form.Actions != null)
                {
                    bool sessionVariableFound;
                    string errorStringForControls;
                    bool controlNameFound;

                    foreach (FormAction action in this.Form.Actions)
                    {
                        // The session variable names and control names used by this action are
                        // filled in through the ref arguments.
                        action.GetSessionAndControlNamesUsedInAction(allReleventControls, ref ctrlNames, allSessionVariables, ref sessVariableNames);
                        if (sessVariableNames != null)
                        {
                            foreach (string sessionVariable in sessVariableNames)
                            {
                                //Login2Prev Action has target session also present in the collection. Only in case of capture form's can target session not exist in the collection, so chk for the same.
                                if (!sessionVariable.Equals("__SYSTEM_SESSION_ID__"))
                                {
                                    // Names are compared with string.Equals, which is ordinal and
                                    // case-sensitive, so a variable named Customer does not
                                    // satisfy a reference to customer.
                                    sessionVariableFound = allSessionVariables.Exists(delegate(SessionVariable item) { return string.Equals(item.Identity.Name, sessionVariable); });
                                    if (!sessionVariableFound)
                                        allSessionMissing += string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.SessionVariableNameMissing), action.Identity.Name, sessionVariable);
                                }
                            }
                        }

                        errorStringForControls = string.Empty;
                        // A control name counts as found if any control has exactly that name.
                        // Display rules may also name a cell, or a tab or table column as
                        // name.part, which ValidateDiplayRuleAction checks.
                        foreach (string controlName in ctrlNames)
                        {
                            controlNameFound = false;
                            if (allReleventControls.Exists(delegate(FormControl item) { return string.Equals(item.Name, controlName); }))
                            {
                                controlNameFound = true;
                                continue;
                            }

                            if (action.Identity.ActionType == FormActionType.DisplayRule)
                            {
                                if (allCellControls.Exists(delegate(Cell item1) { return string.Equals(item1.Name, controlName); }))
                                {
                                    controlNameFound = true;
                                    continue;
                                }

                                controlNameFound = ValidateDiplayRuleAction(allReleventControls, controlName, controlNameFound);
                            }

                            // Missing names are joined with a leading comma, so missing a and b
                            // give ",a,b", which is trimmed to "a,b" below.
                            if (!controlNameFound)
                                errorStringForControls += "," + controlName;
                        }
                        if (errorStringForControls.Length > 0)
                        {
                            errorStringForControls = errorStringForControls.Substring(1);
                            // A dot in the list means a tab or column reference is missing, so the
                            // extended message is used. The whole list gets that message if any
                            // single name has a dot.
                            if (errorStringForControls.Contains("."))
                            {
                                errorMessage.AppendLine(string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringNames.ControlNameMissingExtended), action.Identity.Name, errorStringForControls));
                            }
                            else
                            {
                                errorMessage.AppendLine(string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringNames.ControlNameMissing), action.Identity.Name, errorStringForControls));
                            }
                        }
                    }
                    // Messages are collected across all actions before anything is thrown, so one
                    // exception lists every missing item of its kind. Missing session variables
                    // are reported first, and control errors surface only when no session variable
                    // is missing.
                    if (allSessionMissing.Length > 0)
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFormConfiguration, null, allSessionMissing);
                    if (errorMessage.Length > 0)
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFormConfiguration, null, errorMessage.ToString());
                }
            }
        }

        /// <summary>
        /// Matches names of the form control.part against tab texts, capture table column titles
        /// and table column titles; tabMain.Details matches tab Details of tabMain. It returns true
        /// at the first match, otherwise the found value passed in, which the caller always passes
        /// as false.
        /// </summary>
        private bool ValidateDiplayRuleAction(FormControlCollection formControls, string controlName, bool found)
        {
            foreach (FormControl control in formControls)
            {
                TabControl tab = control as TabControl;
                if (tab != null && tab.Tabs.Exists(delegate(TabControlItem item) { return string.Equals(tab.Name + "." + item.Text, controlName); }))
                {
                    found = true;
                    break;
                }

                TableCaptureControl captureTable = control as TableCaptureControl;
                if (captureTable != null && captureTable.Columns.Exists(delegate(TableCaptureControlColumn column) { return string.Equals(captureTable.Name + "." + column.Title, controlName); }))
                {
                    found = true;
                    break;
                }

                TableControl table = control as TableControl;
                if (table != null && table.Columns.Exists(delegate(TableControlColumn column) { return string.Equals(table.Name + "." + column.Title, controlName); }))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Capture activity deployers deploy the on-load event for their named control through
        /// ProcessTabOnLoadEventDeployer; all others use the form's on-load deployer.
        /// </summary>
        private DeployerOutput DeployOnLoadActions(DeployerOutput onLoadDeployerOutput)
        {
            CaptureActivityFormDeployer formDeployer = this as CaptureActivityFormDeployer;
            if (formDeployer != null)
            {
                var onLoadEventDeployer = new ProcessTabOnLoadEventDeployer(Form);
                onLoadDeployerOutput = onLoadEventDeployer.Deploy(TargetDeviceForm,
                    formDeployer.OnLoadEvent, formDeployer.ControlName);
            }
            else
            {
                var onLoadEventDeployer = new FormOnLoadDeployer(Form);
                onLoadDeployerOutput = onLoadEventDeployer.Deploy(TargetDeviceForm);
            }
            return onLoadDeployerOutput;
        }

        private void AddResourceACLMethod(FormDeployerOutput formOutput)
        {
            // Only an entity form with an entity reference gets the call. It is inserted into the
            // access-granted callback after initializeComponent; reference id E1 gives
            // GetEntityDefinition(me, 'E1');.
            EntityForm entityForm = this.Form as EntityForm;
            if (entityForm != null && entityForm.EntityReference != null)
            {
                string scriptToAdd = string.Empty;
                scriptToAdd = "GetEntityDefinition(me, '" + entityForm.EntityReference.ID + "');";
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder(GetEntityDefinitionCallPlaceholder, scriptToAdd);
            }
        }

        private string GetThemeFileName(Theme theme1)
        {
            // Theme name, underscore, and the theme's last-modified time in yyyyMMddTHHmmss,
            // matching the stylesheet name the markup refers to.
            return theme1.ThemeIdentity.Name + "_" + theme1.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Phones and tablets get a device suffix, with touch variants for touch-enabled forms.
        /// Menu Main on a touch phone gives Main_&lt;stamp&gt;_touchmobile and on a plain tablet
        /// Main_&lt;stamp&gt;_tablet; other devices get no suffix.
        /// </summary>
        private string GetNavigationName(string menuName, string lastModified)
        {
            if (TargetDeviceForm == FormTargetDevice.Phone)
            {
                if (Form.TouchEnabled)
                    return menuName + "_" + lastModified + "_touchmobile";
                return menuName + "_" + lastModified + "_mobile";
            }
            else
                if (TargetDeviceForm == FormTargetDevice.Tablet)
                {
                    if (Form.TouchEnabled)
                        return menuName + "_" + lastModified + "_touchtablet";
                    return menuName + "_" + lastModified + "_tablet";
                }
            return menuName + "_" + lastModified;
        }

        /// <summary>
        /// Generic document or folder deployments drop everything from the last underscore of the
        /// form name before asking the forms server for the file name, so Invoice_Generic becomes
        /// Invoice. The name must contain an underscore, because LastIndexOf returns -1 otherwise
        /// and Substring throws. Other deployments reuse the deployed file name part.
        /// </summary>
        private string GetFormFileNameInRequestUrl()
        {
            string formFileNameInRequestUrl = string.Empty;
            if (this.IsGenericDocumentOrFolderFormDeployment)
            {
                formFileNameInRequestUrl = new HtmlFormsServer().GetGenericDocOrFolderFormFileName(Form.FormType, Form.FormIdentity.Id, Form.FormIdentity.Name.Substring(0, Form.FormIdentity.Name.LastIndexOf('_')), Form.FormIdentity.Version);
            }
            else
            {
                formFileNameInRequestUrl = DeployerHelper.GetDeployedFileNamePartForForm(Form.FormIdentity, Form.FormType, this.IsGenericDocumentOrFolderFormDeployment, this.IsCaptureActivityFormDeployment);
            }
            return formFileNameInRequestUrl;
        }

        #region Populate Primary Key Of CascadeCCId Dropdown Store Methods
        /// <summary>
        /// Emits the lookup script only when some control has a lookup: the store declaration, one
        /// add per lookup control or column, then a single call that populates them all.
        /// </summary>
        private void WritePopulateLookupDropdownJSToFormDeployer(JavaScriptCodeGenerator clientSideCode)
        {
            StringBuilder populateLookupString = new StringBuilder();
            if (GetLookupControlsJSExistsInForm(Form.Columns, populateLookupString))
            {
                clientSideCode.AddInitializeStatement(lookupControlsJS, IndentLevel.Level2);
                clientSideCode.AddInitializeStatement(populateLookupString.ToString(), IndentLevel.None);
                string cufFormOnLoadEvent = string.Format(CultureInfo.InvariantCulture, "\t PopulateLookupInDropDownList2(lookupControlStore, PopulateLookupSucceeded2, null);");
                clientSideCode.AddInitializeStatement(cufFormOnLoadEvent, IndentLevel.Level2);
            }
        }
        /// <summary>
        /// Walks every column, row, cell and control, recursing into tabs. Unlike
        /// IsCustomControlExistInForm it does not stop at the first hit, because every matching
        /// control must write its lines into lookupString; it returns true when at least one did.
        /// </summary>
        private bool GetLookupControlsJSExistsInForm(FormColumnCollection formColumns, StringBuilder lookupString)
        {
            int lookupControlsExists = 0;
            if (formColumns != null)
            {
                foreach (FormColumn column in formColumns)
                {
                    foreach (Row row in column.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            foreach (FormControl control in cell.CellControls)
                            {
                                if (control.ControlType == FormControlType.Tab)
                                {

                                    TabControl tabControl = control as TabControl;
                                    if (tabControl != null)
                                    {
                                        foreach (TabControlItem tabItem in tabControl.Tabs)
                                        {
                                            if (tabItem.Columns != null && tabItem.Columns.Count > 0)
                                            {
                                                if (GetLookupControlsJSExistsInForm(tabItem.Columns, lookupString))
                                                    lookupControlsExists++;
                                            }
                                        }
                                    }
                                }

                                else if (WriteLookupControlJs(control, lookupString))
                                {
                                    lookupControlsExists++;
                                }
                            }
                        }
                    }
                }
            }
            return (lookupControlsExists > 0);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        private bool WriteLookupControlJs(FormControl control, StringBuilder lookupString)
        {
            //For Dropdowns   
            //For Tables
            if (control != null)
            {
                // Writes lookup lines for one control and reports whether it wrote any. Dropdowns
                // need a lookup id and tables need at least one column with one. Capture controls
                // with a variables view are scanned, by recursing into its columns, only for
                // capture activity forms and only when the view has columns.
                switch (control.ControlType)
                {
                    case FormControlType.DropDownList:
                    case FormControlType.MultiSelectDropDownList:

                        DropDownListControl dropdown = control as DropDownListControl;
                        if (dropdown.Lookup == null || string.IsNullOrEmpty(dropdown.Lookup.Id))
                        {
                            break;
                        }
                        WritePopulateLookupJsForDropDown(dropdown, lookupString);
                        return true;

                    case FormControlType.ComboBoxCaptureControl:
                        ComboBoxCaptureControl captureDropdown = control as ComboBoxCaptureControl;
                        if (captureDropdown.Lookup == null || string.IsNullOrEmpty(captureDropdown.Lookup.Id))
                        {
                            break;
                        }
                        WritePopulateLookupJsForCaptureDropDown(captureDropdown, lookupString);
                        return true;

                    case FormControlType.Table:
                    case FormControlType.TouchTable:
                        TableControl table = control as TableControl;
                        if (WritePopulateLookupJsForTable(table, lookupString) > 0)
                        {
                            return true;
                        }
                        break;

                    case FormControlType.TableCaptureControl:
                        TableCaptureControl captureTable = control as TableCaptureControl;
                        if (WritePopulateLookupJsForCaptureTable(captureTable, lookupString) > 0)
                        {
                            return true;
                        }
                        break;

                    case FormControlType.CreateNewJobScanCaptureControl:
                        CreateNewJobScanCaptureControl newJobControl = control as CreateNewJobScanCaptureControl;
                        if (newJobControl != null && newJobControl.VariablesView != null && newJobControl.VariablesView.Columns.Count > 0 && isCaptureActivityForm)
                        {
                            if (GetLookupControlsJSExistsInForm(newJobControl.VariablesView.Columns, lookupString))
                                return true;
                        }
                        break;

                    case FormControlType.CreateNewActivityScanCaptureControl:
                        CreateNewActivityScanCaptureControl newActivityControl = control as CreateNewActivityScanCaptureControl;
                        if (newActivityControl != null && newActivityControl.VariablesView != null && newActivityControl.VariablesView.Columns.Count > 0 && isCaptureActivityForm)
                        {
                            if (GetLookupControlsJSExistsInForm(newActivityControl.VariablesView.Columns, lookupString))
                                return true;
                        }
                        break;

                    case FormControlType.DocumentReviewCaptureControl:
                        DocumentReviewCaptureControl documentReviewCaptureControl = control as DocumentReviewCaptureControl;
                        if (documentReviewCaptureControl != null && documentReviewCaptureControl.VariablesView != null && documentReviewCaptureControl.VariablesView.Columns.Count > 0 && isCaptureActivityForm)
                        {
                            if (GetLookupControlsJSExistsInForm(documentReviewCaptureControl.VariablesView.Columns, lookupString))
                                return true;
                        }
                        break;

                    case FormControlType.ValidationCaptureControl:
                        ValidationCaptureControl validationCaptureControl = control as ValidationCaptureControl;
                        if (validationCaptureControl != null && validationCaptureControl.VariablesView != null && validationCaptureControl.VariablesView.Columns.Count > 0 && isCaptureActivityForm)
                        {
                            if (GetLookupControlsJSExistsInForm(validationCaptureControl.VariablesView.Columns, lookupString))
                                return true;
                        }
                        break;

                    case FormControlType.VerificationCaptureControl:
                        VerificationCaptureControl verificationCaptureControl = control as VerificationCaptureControl;
                        if (verificationCaptureControl != null && verificationCaptureControl.VariablesView != null && verificationCaptureControl.VariablesView.Columns.Count > 0 && isCaptureActivityForm)
                        {
                            if (GetLookupControlsJSExistsInForm(verificationCaptureControl.VariablesView.Columns, lookupString))
                                return true;
                        }
                        break;
                }
            }
            return false;
        }

        private void WritePopulateLookupJsForDropDown(DropDownListControl dropdown, StringBuilder lookupString)
        {
            // The control's script variable name is the trimmed name, an underscore and the id
            // without hyphens, so name ddlCountry and id a1-b2 give ddlCountry_a1b2. It is written
            // unquoted, so the script refers to the variable of that name.
            string dropdownName = String.Format(CultureInfo.InvariantCulture, "{0}_{1}", dropdown.Name.Trim(), string.IsNullOrEmpty(dropdown.Id) ? string.Empty : dropdown.Id.Replace("-", string.Empty)); //to remove all '-'
            lookupString.AppendLine("\t\t\t lookupControlStore.add({'LookupId': '" + dropdown.Lookup.Id + "', 'Name':" + dropdownName + "});");
        }

        private void WritePopulateLookupJsForCaptureDropDown(ComboBoxCaptureControl dropdown, StringBuilder lookupString)
        {
            // Same naming and store entry as for ordinary dropdowns.
            string dropdownName = String.Format(CultureInfo.InvariantCulture, "{0}_{1}", dropdown.Name.Trim(), string.IsNullOrEmpty(dropdown.Id) ? string.Empty : dropdown.Id.Replace("-", string.Empty)); //to remove all '-'
            lookupString.AppendLine("\t\t\t lookupControlStore.add({'LookupId': '" + dropdown.Lookup.Id + "', 'Name':" + dropdownName + "});");
        }

        private int WritePopulateLookupJsForTable(TableControl table, StringBuilder lookupString)
        {
            // The position counts every column, while the return value counts only lookup columns.
            // Columns A without a lookup and B with one give var column1 from getColumns()[1] and
            // a return of 1.
            int lookupControls = 0;
            int columnCnt = 0;
            foreach (TableControlColumn column in table.Columns)
            {
                if (column.Lookup != null && !string.IsNullOrEmpty(column.Lookup.Id))
                {
                    String tableName = String.Format(CultureInfo.InvariantCulture, "{0}_{1}", table.Name.Trim(), string.IsNullOrEmpty(table.Id) ? string.Empty : table.Id.Replace("-", string.Empty)); //to remove all '-'
                    if (table.ControlType == FormControlType.Table)
                    {
                        // Table controls reach their columns through columnManager, while
                        // TouchTable controls call getColumns() directly. The script variable
                        // name is built from the column's position ("column" + index).
                        lookupString.AppendLine(String.Format(CultureInfo.InvariantCulture, "\t\t\t var column{0} = {1}.columnManager.getColumns()[{2}].getEditor();", columnCnt, tableName, columnCnt));
                    }
                    else
                    {
                        lookupString.AppendLine(String.Format(CultureInfo.InvariantCulture, "\t\t\t var column{0} = {1}.getColumns()[{2}].getEditor();", columnCnt, tableName, columnCnt));
                    }

                    lookupString.AppendLine("\t\t\t lookupControlStore.add({'LookupId': '" + column.Lookup.Id + "', 'Name': column" + columnCnt + "});");
                    lookupControls++;
                }
                columnCnt++;
            }
            return lookupControls;
        }

        private int WritePopulateLookupJsForCaptureTable(TableCaptureControl table, StringBuilder lookupString)
        {
            int lookupControls = 0;
            int columnCnt = 1;  //As the Row Headers is the first Column for Capture table. (It contains the icon for Lock/Unlock/required etc) We only need Column whose lookup identity is not null.
            foreach (TableCaptureControlColumn column in table.Columns)
            {
                if (column.Lookup != null && !string.IsNullOrEmpty(column.Lookup.Id))
                {
                    String tableName = String.Format(CultureInfo.InvariantCulture, "{0}_{1}", table.Name.Trim(), string.IsNullOrEmpty(table.Id) ? string.Empty : table.Id.Replace("-", string.Empty));   //to remove all '-'
                    lookupString.AppendLine(String.Format(CultureInfo.InvariantCulture, "\t\t var column{0} = {1}.columnManager.getColumns()[{2}].getEditor();", columnCnt, tableName, columnCnt));
                    // Each add statement directly follows its var line, so reusing names like
                    // column1 across several tables still adds the editor just assigned.
                    lookupString.AppendLine("\t\t\t lookupControlStore.add({'LookupId': '" + column.Lookup.Id + "', 'Name': column" + columnCnt + "});");
                    lookupControls++;
                }
                columnCnt++;
            }
            return lookupControls;
        }

        /// <summary>
        /// Builds session variable output from the given collection and merges it. Only
        /// TargetSession forms also get originFormSettings, which points WORKQUEUE_FORM at the
        /// current page.
        /// </summary>
        private void DeploySessionVariables(FormDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            SessionVariablesDeployer outputSession = new SessionVariablesDeployer(sessionVariables);
            FormDeployerOutput sessionVariableOutput = outputSession.Deploy();
            //To update the prev page in case of targetsession 
            if (Form.FormType == FormType.TargetSession)
            {
                formOutput.AddSessionVariablesOutput(sessionVariableOutput, originFormSettings);
            }
            else
            {
                formOutput.AddSessionVariablesOutput(sessionVariableOutput, string.Empty);
            }
        }

        #endregion

        #endregion
    }
}
