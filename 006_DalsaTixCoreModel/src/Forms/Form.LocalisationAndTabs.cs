#region Imports

// .NET namespace(s)
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

// Project reference(s)
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.ActionMenus;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using Agility.Common;
using Agility.Common.Validation;

using DataModelCollection = DalsaTix.Core.Model.Server.DataModelCollection;
using FormVariant = DalsaTix.Core.Model.Forms.FormVariants.FormVariant;

#endregion

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    ///   Forms
    /// </summary>
    public partial class Form : IRepositoryPersistable, IXmlConvertible
    {
        #region Private Methods
        /// <summary>
        /// Gets all Session variables that are used in a Form's Action Menus in Mobile Pages.
        /// </summary>
        /// <param name="formFactor">
        /// The form Factor indicates the udid owwner of the locale/form
        /// </param>
        /// <returns>
        /// Returns Session variable associations
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = ValidationMessages.ExcessiveComplexity)]
        private SessionVariableAssociationCollection GetAllSessionVariablesUsedInActionMenus(FormTargetDevice formFactor)
        {
            SessionVariableAssociationCollection sessionVariableAssociations = new SessionVariableAssociationCollection();
            if (TouchEnabled)
            {
                if (this.MobileFormProperties != null && this.MobileFormProperties.ActionMenus != null)
                {
                    foreach (ActionMenu actionMenu in this.MobileFormProperties.ActionMenus)
                    {
                        foreach (ActionMenuItem actionMenuItem in actionMenu.ActionMenuItems)
                        {
                            // Only items whose confirmation Source is exactly "Dynamic"
                            // contribute, using ordinal, case-sensitive equality. For these the
                            // confirmation Message is recorded as a session variable name, tied to
                            // this form's name and the given form factor. Items with any other
                            // source, or with no confirmation at all, are ignored. A form that is
                            // not touch enabled, or has no action menus, gets an empty collection
                            // rather than null.
                            if (actionMenuItem.Confirmation != null && actionMenuItem.Confirmation.Source == "Dynamic")
                            {
                                sessionVariableAssociations.AddUniqueSessionAssociation(new SessionVariableAssociation()
                                {
                                    Name = actionMenuItem.Confirmation.Message,
                                    AssociationInfo = this.FormIdentity.Name,
                                    FormFactor = formFactor
                                });
                            }
                        }
                    }
                }
            }
            return sessionVariableAssociations;
        }

        private void GenerateStringMappingAndLocalisationStringForControlProperty(string controlId, string property, string value, StringMappingEntityCollection newStringMappingEntityCollection)
        {
            // Looks for a mapping already on the form for this control id and property pair. If
            // one exists its StringId is reused, so the same control property keeps the same
            // string id each time the mappings are regenerated.
            StringMappingEntity stringMappingEntityFound = StringMappingsCollection.FindStringMappingBasedOnControlIdAndProperty(controlId, property);
            // This fresh entity is only used when no match is found. In the found branch it is
            // replaced by the existing instance, and that instance is what goes into the new
            // collection.
            StringMappingEntity stringMappingEntity = new StringMappingEntity();
            LocalisedString localisedString = new LocalisedString();
            if (stringMappingEntityFound == null)
            {
                // Not Found - create new            
                stringMappingEntity.ControlID = controlId;
                stringMappingEntity.Property = property;
                //to keep backward compatible since xml will not have string ids, guid will be generated from server (same with IImportXml)
                stringMappingEntity.StringId = BinaryConverter.GenerateGuid();
                // The localised string takes the mapping's StringId. That shared id is the only
                // link between a control property and its text.
                localisedString.Id = stringMappingEntity.StringId;
                localisedString.Value = value;
            }
            else
            {
                // An existing mapping keeps its id, but the localised string is always built from
                // the value passed in. The text therefore follows the current control value even
                // when the id is reused.
                stringMappingEntity = stringMappingEntityFound;
                localisedString.Id = stringMappingEntity.StringId;
                localisedString.Value = value;
            }
            // Both branches end the same way. The mapping goes into the caller's collection, and
            // the text goes into the form's own LocalisedStringCollection.
            newStringMappingEntityCollection.Add(stringMappingEntity);
            LocalisedStringCollection.Add(localisedString);
        }

        /// <summary>
        /// Populate Localised strings in Form
        /// </summary>
        /// <param name="newStringMappingEntityCollection">New String Mapping Entity Collection</param>
        /// /// <param name="formTargetDevice">FormTargetDevice</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Valid ")]
        private void PopulateLocalisedStrings(StringMappingEntityCollection newStringMappingEntityCollection, FormTargetDevice formTargetDevice)
        {
            // Standard forms get a title mapping keyed by the form's id, with the property name
            // chosen by device. Phone gives "mobileformtitle", Tablet gives "tabletformtitle" and
            // any other device gives "formtitle". This local entity only carries that property
            // name into the call; it is never added itself.
            if (this.FormType == FormType.StandardForm)
            {
                StringMappingEntity stringMappingEntity = new StringMappingEntity();
                stringMappingEntity.ControlID = this.FormIdentity.Id;
                if (formTargetDevice == FormTargetDevice.Phone)
                {
                    stringMappingEntity.Property = "mobileformtitle";
                }
                else if (formTargetDevice == FormTargetDevice.Tablet)
                {
                    stringMappingEntity.Property = "tabletformtitle";
                }
                else
                {
                    stringMappingEntity.Property = "formtitle";
                }
                GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, stringMappingEntity.Property, this.Title, newStringMappingEntityCollection);
                // For standard forms the Copilot header label is mapped under "TitleText" on every
                // device whenever the insights type is not None. The other branch instead checks
                // IsUsingCopilotInsights and uses device-specific keys.
                if (this.CopilotInsights.CopilotInsightsType != CopilotInsightsType.None)
                {
                    GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, "TitleText", this.CopilotInsights.HeaderLabel, newStringMappingEntityCollection);
                }
            }
            else if (this.FormType != FormType.HeaderForm)
            {
                //Mobile form and Tablet form caption. For Ands page now adding this property. If this property exists, page header will show on top otherwise if it doesn't exist, 
                //page header will not show.
                StringMappingEntity stringMappingEntity = new StringMappingEntity();
                // Header forms skip both title branches and only receive the cell, control, toast
                // and toolbar mappings further down. Other forms map the title per device. When
                // IsUsingCopilotInsights is true they also map the header label:
                // "MobileDashboardChatTitleText" on phone, "TabletDashboardChatTitleText" on
                // tablet and "TitleText" otherwise.
                stringMappingEntity.ControlID = this.FormIdentity.Id;
                if (formTargetDevice == FormTargetDevice.Phone)
                {
                    stringMappingEntity.Property = "mobileformtitle";

                    GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, stringMappingEntity.Property, this.Title, newStringMappingEntityCollection);

                    if (IsUsingCopilotInsights())
                    {
                        GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, "MobileDashboardChatTitleText", this.CopilotInsights.HeaderLabel, newStringMappingEntityCollection);
                    }
                }
                else if (formTargetDevice == FormTargetDevice.Tablet)
                {
                    stringMappingEntity.Property = "tabletformtitle";
                    GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, stringMappingEntity.Property, this.Title, newStringMappingEntityCollection);
                    if (IsUsingCopilotInsights())
                    {
                        GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, "TabletDashboardChatTitleText", this.CopilotInsights.HeaderLabel, newStringMappingEntityCollection);
                    }
                }
                else
                {
                    stringMappingEntity.Property = "formtitle";
                    GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, stringMappingEntity.Property, this.Title, newStringMappingEntityCollection);

                    if (IsUsingCopilotInsights())
                    {
                        GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, "TitleText", this.CopilotInsights.HeaderLabel, newStringMappingEntityCollection);

                        // Only the case that is neither phone nor tablet maps the chat welcome
                        // message and input help text. With OverrideDefaultMessage set, the
                        // welcome script goes through ConvertFormControlsToPlaceholders and the
                        // help text is used as stored. Otherwise both come from the generic
                        // resource strings.
                        string welcomeMessage = this.CopilotInsights.AIChatControlTextSettings.OverrideDefaultMessage ? ConvertFormControlsToPlaceholders(this.CopilotInsights.AIChatControlTextSettings.WelcomeMessage.Script) : Strings.GetString(StringName.CopilotInsightsGenericChatWelcomeMessage);
                        string inputHelpText = this.CopilotInsights.AIChatControlTextSettings.OverrideDefaultMessage ? this.CopilotInsights.AIChatControlTextSettings.InputHelpText : Strings.GetString(StringName.CopilotInsightsGenericChatInputHelpText);
                        GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, "welcomeMessageText", welcomeMessage, newStringMappingEntityCollection);
                        GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, "inputHelpText", inputHelpText, newStringMappingEntityCollection);
                    }
                }

                // Six multiview-style form types also map their navigation menu text under
                // "navigationmenutext".
                if (this.FormType == FormType.TakeActivityWorkspaceForm || this.FormType == FormType.MultiviewForm || this.FormType == FormType.ScanActivityMultiviewForm ||
                    this.FormType == FormType.ValidationActivityMultiviewForm || this.FormType == FormType.VerificationActivityMultiviewForm
                    || this.FormType == FormType.DocumentReviewActivityMultiviewForm)
                {
                    // The as-cast guards the call. A form of one of these types that does not
                    // implement IMultiviewForm simply gets no navigation menu mapping.
                    IMultiviewForm multiviewForm = this as IMultiviewForm;
                    if (multiviewForm != null)
                    {
                        GenerateStringMappingAndLocalisationStringForControlProperty(this.FormIdentity.Id, "navigationmenutext", multiviewForm.NavigationMenuText, newStringMappingEntityCollection);
                    }
                }
            }

            // The remaining steps run for every form type, header forms included. The order is
            // cell titles first, then controls in the form's own columns, then toast buttons, then
            // toolbar items for touch-enabled forms only.
            CellCollection cellControls = GetAllCellControlsInForm();
            PopulateStringIdsForCellControls(cellControls, newStringMappingEntityCollection);

            FormControlCollection formAllControls = GetAllControlsInColumns(this.Columns);
            // GetAllControlsInColumns returns only controls placed directly in cells of the form's
            // columns. It does not itself descend into tab controls.
            PopulateStringIdsForChildControls(formAllControls, newStringMappingEntityCollection);

            PopulateStringIdsForToastActionButtons(newStringMappingEntityCollection);
            if(this.TouchEnabled){
                PopulateStringIdsForToolBarControls(newStringMappingEntityCollection);
            }
        }
        

        private void PopulateStringIdsForToolBarControls(StringMappingEntityCollection stringMappingEntityCollection)
        {
            // Nothing happens unless the navigation view exists and holds at least one toolbar.
            // Each toolbar's buttons go through the same per-control mapping as ordinary form
            // controls.
            if (NavigationView != null && NavigationView.ToolBars != null && NavigationView.ToolBars.Count > 0)
            {
                foreach(TouchToolBar toolBar in NavigationView.ToolBars){
                    if(toolBar.Buttons!=null && toolBar.Buttons.Count>0){
                        PopulateStringIdsForChildControls(toolBar.Buttons, stringMappingEntityCollection);
                    }

                    if(toolBar.TitleLabel != null)
                    {
                        // The title label's ControlType is overwritten with Label on the toolbar
                        // object itself before mapping. This pass therefore changes the form's
                        // data as well as filling the mapping collection.
                        if (toolBar.TitleLabel.ControlType != FormControlType.Label)
                        {
                            toolBar.TitleLabel.ControlType = FormControlType.Label;
                        }
                        PopulateStringMappingIds(toolBar.TitleLabel, stringMappingEntityCollection);
                    }
                }
            }
        }

        /// <summary>
        /// Populates the string ids for cell controls.
        /// </summary>
        /// <param name="cellControls">The cell controls.</param>
        /// <param name="newStringMappingEntityCollection">The new string mapping entity collection.</param>
        private void PopulateStringIdsForCellControls(CellCollection cellControls, StringMappingEntityCollection newStringMappingEntityCollection)
        {
            foreach (Cell cell in cellControls)
            {
                // Each cell contributes one "titletext" mapping keyed by the cell id. The title is
                // passed through unchanged, so cells with an empty title still get an entry.
                GenerateStringMappingAndLocalisationStringForControlProperty(cell.Id, "titletext", cell.Title, newStringMappingEntityCollection);
            }
        }

        /// <summary>
        /// Populates the string ids for child controls.
        /// </summary>
        /// <param name="formControls">The form controls.</param>
        /// <param name="newStringMappingEntityCollection">The new string mapping entity collection.</param>
        private void PopulateStringIdsForChildControls(FormControlCollection formControls, StringMappingEntityCollection newStringMappingEntityCollection)
        {
            foreach (FormControl formControl in formControls)
            {
                // Every control is handed to PopulateStringMappingIds together with the same
                // shared collection. All mappings of one pass therefore gather in that single
                // collection.
                PopulateStringMappingIds(formControl, newStringMappingEntityCollection);
            }
        }

        /// <summary>
        /// Populate Localised strings for form variables
        /// </summary>
        /// <param name="newStringMappingEntityCollection">New String Mapping Entity Collection</param>
        private void PopulateLocalisedStringsForFormVariables(StringMappingEntityCollection newStringMappingEntityCollection)
        {
            // A null FormVariables collection is allowed and adds no mappings.
            if (this.FormVariables != null)
            {
                foreach (FormVariable formVariable in this.FormVariables)
                {
                    // Only variables whose VariableType text equals "String", ignoring case, are
                    // localised; all other variable types get no mapping. The value is converted
                    // with the invariant culture, and Convert.ToString yields an empty string for
                    // a null value.
                    if (string.Compare(formVariable.VariableType.ToString(), "String", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Form variables are keyed by the variable's name, which is passed as the
                        // VarId. They are not keyed by a control id and property.
                        this.GenerateStringMappingAndLocalisationStringForFormVariable(formVariable.Identity.Name,
                            Convert.ToString(formVariable.Value, CultureInfo.InvariantCulture), newStringMappingEntityCollection);
                    }
                }
            }
        }

        /// <summary>
        /// Populates the string ids for Toast Action Buttons
        /// </summary>
        /// <param name="newStringMappingEntityCollection">New String Mapping Entity Collection</param>
        private void PopulateStringIdsForToastActionButtons(StringMappingEntityCollection newStringMappingEntityCollection)
        {
            if (this.Actions != null)
            {
                foreach (FormAction formAction in this.Actions)
                {
                    // Only ShowMessage actions are considered, and each is treated as a
                    // MessageBoxAction.
                    if (formAction.Identity.ActionType == FormActionType.ShowMessage)
                    {
                        MessageBoxAction messageBoxAction = formAction as MessageBoxAction;
                        // Toast messages map both action button texts under "toastAction1Text" and
                        // "toastAction2Text", keyed by the action's id. Both are mapped even when
                        // a button's text is empty, so every toast always gets the pair.
                        if (messageBoxAction.MessageType == MessageBoxType.Toast)
                        {
                            this.GenerateStringMappingAndLocalisationStringForControlProperty(messageBoxAction.Identity.Id, "toastAction1Text", messageBoxAction.ToastActionButton1.Text, newStringMappingEntityCollection);
                            this.GenerateStringMappingAndLocalisationStringForControlProperty(messageBoxAction.Identity.Id, "toastAction2Text", messageBoxAction.ToastActionButton2.Text, newStringMappingEntityCollection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populate Localised strings for form action menu items
        /// </summary>
        /// <param name="newStringMappingEntityCollection">New String Mapping Entity Collection</param>
        private void PopulateLocalisedStringsForFormActionMenuItems(StringMappingEntityCollection newStringMappingEntityCollection)
        {
            // The form must be touch enabled, with mobile properties and action menus; otherwise
            // nothing is added.
            if (TouchEnabled && MobileFormProperties!=null )
            {
                if (this.MobileFormProperties.ActionMenus != null)
                {
                    foreach (ActionMenu actionMenu in this.MobileFormProperties.ActionMenus)
                    {
                        foreach (ActionMenuItem actionMenuItem in actionMenu.ActionMenuItems)
                        {
                            this.GenerateStringMappingAndLocalisationStringForControlProperty(actionMenuItem.ActionMenuItemIdentity.Id, "text", actionMenuItem.Name, newStringMappingEntityCollection);
                            // Every menu item gets both a "text" and a "confirmationmessage"
                            // mapping, keyed by the item's identity id. When the item has no
                            // confirmation, the message mapping is still created with an empty
                            // string.
                            this.GenerateStringMappingAndLocalisationStringForControlProperty(actionMenuItem.ActionMenuItemIdentity.Id, "confirmationmessage", actionMenuItem.Confirmation != null ? actionMenuItem.Confirmation.Message : string.Empty, newStringMappingEntityCollection);
                        }
                    }
                }
            }
        }

        private void GenerateStringMappingAndLocalisationStringForFormVariable(string varId, string value, StringMappingEntityCollection newStringMappingEntityCollection)
        {
            // Uses the same reuse-or-create rule as the control-property version, but matches and
            // stores by VarId instead of the ControlID and Property pair. A found mapping keeps
            // its StringId and receives the new value.
            StringMappingEntity stringMappingEntityFound = StringMappingsCollection.FindStringMappingBasedOnVarId(varId);
            StringMappingEntity stringMappingEntity = new StringMappingEntity();
            LocalisedString localisedString = new LocalisedString();
            if (stringMappingEntityFound == null)
            {
                // Not Found - create new            
                stringMappingEntity.VarId = varId;
                //to keep backward compatible since xml will not have string ids, guid will be generated from server (same with IImportXml)
                stringMappingEntity.StringId = BinaryConverter.GenerateGuid();
                localisedString.Id = stringMappingEntity.StringId;
                localisedString.Value = value;
            }
            else
            {
                stringMappingEntity = stringMappingEntityFound;
                localisedString.Id = stringMappingEntity.StringId;
                localisedString.Value = value;
            }
            newStringMappingEntityCollection.Add(stringMappingEntity);
            LocalisedStringCollection.Add(localisedString);
        }

        /// <summary>
        /// Extracts the variable names from embedded page navigation URL.
        /// e.g. https://server/Site/Page.aspx?PageSysGUID=AA991809&doc=[PageDocVarName]&user=[UserName]
        /// </summary>
        /// <param name="url">The embedded page navigation URL form property.</param>
        /// <returns>A string collection containing var names (excluding []) as inputs resolved at runtime; otherwise an empty collection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Not required")]
        private StringCollection ExtractVariableNamesFromEmbeddedPageNavigationUrl(string url)
        {
            // Null, empty or whitespace input returns an empty collection. Otherwise the page part
            // before the first "?" is added, followed by each query value in order, through
            // AddUniqueString. Example: "Page.aspx?doc=[Doc]&user=[User]" adds "Page.aspx",
            // "[Doc]" and "[User]"; the brackets stay because nothing strips them.
            StringCollection varNamesWithinParentheses = new StringCollection();
            if (!string.IsNullOrWhiteSpace(url))
            {
                if (url.Contains("?"))
                {
                    string pageUrl = url.Substring(0, url.IndexOf("?", StringComparison.Ordinal));
                    varNamesWithinParentheses.AddUniqueString(pageUrl);
                    // Only the first "?" is cut off, so any later "?" stays inside a parameter. A
                    // URL ending in "?" adds only its page part.
                    url = url.Substring(url.IndexOf("?", StringComparison.Ordinal) + 1);
                    if (!string.IsNullOrWhiteSpace(url))
                    {
                        string[] queryParameters = url.Split(new[] { "&" }, StringSplitOptions.None);
                        foreach (string queryParameter in queryParameters)
                        {
                            // A parameter with no "=" yields one part and is skipped. With more
                            // than one "=", only the text between the first and second "=" is
                            // kept, so "a=b=c" adds "b". A parameter such as "a=" adds an empty
                            // string.
                            string[] parameters = queryParameter.Split(new[] { "=" }, StringSplitOptions.None);
                            if (parameters != null && parameters.Length > 1)
                            {
                                varNamesWithinParentheses.AddUniqueString(parameters[1]);
                            }
                        }
                    }
                }
                else
                {
                    // Without a query string, the whole trimmed-free URL is added as the single
                    // entry.
                    varNamesWithinParentheses.AddUniqueString(url);
                }
            }
            return varNamesWithinParentheses;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Gives every collection and settings object a fresh empty instance, so members the
            // serialized data does not supply are never null. The defaults set here are theme page
            // colour on, trigger-on-load on and session validation for actions off.
            this.FormIdentity = new FormIdentity();

            this.Columns = new FormColumnCollection();

            this.Actions = new FormActionCollection();

            this.Resources = new ResourceIdentityCollection();

            this.FormEvents = new FormEventCollection();

            this.StringMappingsCollection = new StringMappingEntityCollection();

            this.LocalisedStringCollection = new LocalisedStringCollection();

            // Page themes default value should be set information always set.
            this.IsThemePageColor = true;

            // Trigger Events on load default value should be set information always set.
            ShouldTriggerOnLoad = true;

            this.FormVariables = new FormVariableCollection();

            this.MobileFormProperties = new MobileFormProperties();

            this.NavigationView = new TouchNavigationView();
            this.BackgroundSettings = new BackgroundSettings();
            this.ResourceAccessTokens = new ResourceAccessCollection();
            this.RedirectOnLoadErrorForm = new RedirectOnLoadErrorSettings();
            this.FormVariants = new FormVariantCollection();

            this.FormDataModels = new DataModelCollection();

            this.MappedFormVariables = new FormVariableCollection();
            this.ValidateSessionForActions = false;
            this.CopilotInsights = new CopilotInsights();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when object is de-serializing.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Data contract deserialization does not run constructors, and OnDeserializing fires
            // before member values are read. Calling Initialize here sets the defaults, which the
            // serialized values then overwrite.
            this.Initialize();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method returns all controls in the columns
        /// </summary>
        /// <param name="formColumnCollection">Form column collection</param>
        /// <returns>Form Control Collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Valid Data")]
        private FormControlCollection GetAllControlsInColumns(FormColumnCollection formColumnCollection)
        {
            // A null column collection is rejected through ArgumentValidator. Controls are
            // gathered column by column, row by row and cell by cell, but only from cells directly
            // in these columns; controls inside tab pages are not included.
            ArgumentValidator.ValidateForNotNull("formColumnCollection", formColumnCollection);
            FormControlCollection formControlCollection = new FormControlCollection();
            foreach (FormColumn column in formColumnCollection)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        formControlCollection.AddRange(cell.CellControls);
                    }
                }
            }
            return formControlCollection;
        }

        /// <summary>
        /// This method returns all the controls in the Tab page recursively.
        /// </summary>
        /// <param name="tab">tab control</param>
        /// <returns>Form Control Collection</returns>
        private FormControlCollection GetAllControlsInTab(TabControl tab)
        {
            // Walks every tab page's columns in order. Each control is added first, and a nested
            // Tab control's contents follow right after it, so the result is depth-first. Only
            // FormControlType.Tab is recursed into.
            FormControlCollection formControlCollection = new FormControlCollection();

            foreach (TabControlItem tabControlItem in tab.Tabs)
            {
                foreach (FormColumn column in tabControlItem.Columns)
                {
                    foreach (Row row in column.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            foreach (FormControl formControl in cell.CellControls)
                            {
                                formControlCollection.Add(formControl);
                                if (formControl.ControlType == FormControlType.Tab)
                                {
                                    TabControl innerTab = formControl as TabControl;
                                    formControlCollection.AddRange(this.GetAllControlsInTab(innerTab));
                                }
                            }
                        }
                    }
                }
            }

            return formControlCollection;
        }

        /// <summary>
        /// This method gets all tab controls in a tab
        /// </summary>
        /// <param name="formControlType">Form Control Type</param>
        /// <param name="tab">Tab Control</param>
        /// <returns>Form Control Collection</returns>
        private FormControlCollection GetFormControlsBasedOnType(FormControlType formControlType, TabControl tab)
        {
            FormControlCollection formControlCollection = new FormControlCollection();

            foreach (TabControlItem tabControlItem in tab.Tabs)
            {
                foreach (FormColumn column in tabControlItem.Columns)
                {
                    foreach (Row row in column.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            foreach (FormControl formControl in cell.CellControls)
                            {
                                // A control of the requested type is added but not searched
                                // further; only non-matching Tab controls are descended into. When
                                // searching for Tab itself, tabs nested inside a matching tab are
                                // therefore not returned.
                                if (formControl.ControlType == formControlType)
                                {
                                    formControlCollection.Add(formControl);
                                }
                                else if (formControl.ControlType == FormControlType.Tab)
                                {
                                    TabControl innerTab = formControl as TabControl;
                                    formControlCollection.AddRange(this.GetFormControlsBasedOnType(formControlType, innerTab));
                                }
                            }
                        }
                    }
                }
            }

            return formControlCollection;
        }
        #endregion

        /// <summary>
        /// Checks whether form contains controls of specified type
        /// </summary>
        /// <param name="formControlType">Form Control Type</param>
        /// <returns>True if form contains controls of specified type; otherwise False</returns>
        public bool ContainsControlType(FormControlType formControlType)
        {
            // Only controls placed directly in the form's column cells are checked, and the method
            // returns on the first match. Tab pages and other nested containers are not searched,
            // and a form with no controls returns false.
            foreach (FormColumn column in this.Columns)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        foreach (FormControl formControl in cell.CellControls)
                        {
                            if (formControl.ControlType == formControlType)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This method gets all cell controls in a tab
        /// </summary>
        /// <param name="tab">tab type</param>
        /// <returns>Cell collection</returns>
        private CellCollection GetCellControlsInTab(TabControl tab)
        {
            // Collects every cell of every tab page. For any Tab control in a cell, that nested
            // tab's cells are appended right after the cell that holds it.
            CellCollection cellCollection = new CellCollection();

            foreach (TabControlItem tabControlItem in tab.Tabs)
            {
                foreach (FormColumn column in tabControlItem.Columns)
                {
                    foreach (Row row in column.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            cellCollection.Add(cell);
                            foreach (FormControl formControl in cell.CellControls)
                            {
                                if (formControl.ControlType == FormControlType.Tab)
                                {
                                    TabControl innerTab = formControl as TabControl;
                                    cellCollection.AddRange(this.GetCellControlsInTab(innerTab));
                                }
                            }
                        }
                    }
                }
            }

            return cellCollection;
        }

        /// <summary>
        /// Returns True when control is of type Table
        /// </summary>        
        /// <param name="table">Form Control Type</param>
        /// <returns>Boolean</returns>
        private bool IsTableControl(FormControlType table)
        {
            // True for exactly three types: Table, CaptureTable and TouchTable.
            if (table == FormControlType.Table
                || table == FormControlType.CaptureTable
                || table == FormControlType.TouchTable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns True when control is of type Dropdownlist
        /// </summary>        
        /// <param name="controlType">Form Control Type</param>
        /// <returns>Boolean</returns>
        private bool IsDropdownControl(FormControlType controlType)
        {
            // True for exactly three types: DropDownList, CaptureComboBox and TouchDropDown.
            if (controlType == FormControlType.DropDownList
                || controlType == FormControlType.CaptureComboBox || controlType == FormControlType.TouchDropDown)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Gets the form controls in column based on the type.
        /// </summary>
        /// <param name="formsColumns">The form columns to search.</param>
        /// <param name="formControlType">Type of the form control.</param>
        /// <param name="excludeControlsInVariablesView">Indicates whether controls in variables views of known activity controls has to be excluded.</param>
        /// <returns>The form controls of the given type.</returns>
        private FormControlCollection GetFormControlsInColumnsBasedOnType(FormColumnCollection formsColumns, FormControlType formControlType, bool excludeControlsInVariablesView = false)
        {
            FormControlCollection formControlCollection = new FormControlCollection();

            foreach (FormColumn column in formsColumns)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        foreach (FormControl formControl in cell.CellControls)
                        {
                            // The type test runs before the exclusion check. A capture control of
                            // the requested type is therefore still returned even when its
                            // variables view is excluded.
                            if (formControl.ControlType == formControlType)
                            {
                                formControlCollection.Add(formControl);
                            }

                            // With excludeControlsInVariablesView set, controls for which
                            // Enums.IsCaptureForm holds are not descended into. This skips the
                            // capture cases of the switch below.
                            if (Enums.IsCaptureForm(formControl.ControlType) && excludeControlsInVariablesView)
                            {
                                continue;
                            }

                            switch (formControl.ControlType)
                            {
                                // Unlike GetFormControlsBasedOnType, a Tab here is searched even
                                // when it matched itself. Matches nested inside it are collected
                                // as well.
                                case FormControlType.Tab:
                                    {
                                        TabControl tabControl = formControl as TabControl;
                                        formControlCollection.AddRange(this.GetFormControlsBasedOnType(formControlType, tabControl));
                                        break;
                                    }
                                case FormControlType.TouchTab:
                                    {
                                        TouchTabControl touchTabControl = formControl as TouchTabControl;
                                        // A TouchTabControl is passed where a TabControl is
                                        // expected, so it is walked the same way. Inside it, only
                                        // plain Tab controls are recursed into further.
                                        formControlCollection.AddRange(this.GetFormControlsBasedOnType(formControlType, touchTabControl));
                                        break;
                                    }
                                case FormControlType.CaptureCreateNewJobScan:
                                    {
                                        FormColumnCollection columns = (formControl as CreateNewJobScanCaptureControl).VariablesView.Columns;
                                        // Each of these capture controls holds a VariablesView
                                        // with its own columns, searched by this same method. The
                                        // recursive call uses the default exclude flag of false,
                                        // so capture controls nested in a variables view are
                                        // searched whatever the caller passed.
                                        formControlCollection.AddRange(this.GetFormControlsInColumnsBasedOnType(columns, formControlType));
                                    }
                                    break;
                                case FormControlType.CaptureCreateNewActivityScan:
                                    {
                                        FormColumnCollection columns = (formControl as CreateNewActivityScanCaptureControl).VariablesView.Columns;
                                        formControlCollection.AddRange(this.GetFormControlsInColumnsBasedOnType(columns, formControlType));
                                    }
                                    break;
                                case FormControlType.CaptureValidation:
                                    {
                                        FormColumnCollection columns = (formControl as ValidationCaptureControl).VariablesView.Columns;
                                        formControlCollection.AddRange(this.GetFormControlsInColumnsBasedOnType(columns, formControlType));
                                    }
                                    break;
                                case FormControlType.CaptureVerification:
                                    {

                                        FormColumnCollection columns = (formControl as VerificationCaptureControl).VariablesView.Columns;
                                        formControlCollection.AddRange(this.GetFormControlsInColumnsBasedOnType(columns, formControlType));
                                    }
                                    break;
                                case FormControlType.CaptureDocumentReview:
                                    {
                                        FormColumnCollection columns = (formControl as DocumentReviewCaptureControl).VariablesView.Columns;
                                        formControlCollection.AddRange(this.GetFormControlsInColumnsBasedOnType(columns, formControlType));
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            return formControlCollection;
        }

        /// <summary>
        /// For each identifier, every cell directly in the form's columns is searched for a match.
        /// The match is by Name when isIdentifierControlName is set, and by Id otherwise. A null
        /// identifier list does nothing, and controls inside tab pages are not reached.
        /// </summary>
        private void RemoveControls(StringCollection controlIdentifiers, bool isIdentifierControlName)
        {
            if (controlIdentifiers != null)
            {
                foreach (var identifier in controlIdentifiers)
                {
                    foreach (FormColumn column in this.Columns)
                    {
                        foreach (Row row in column.Rows)
                        {
                            foreach (Cell cell in row.Cells)
                            {
                                var control = isIdentifierControlName
                                    ? cell.CellControls.Find(x => x.Name == identifier)
                                    : cell.CellControls.Find(x => x.Id == identifier);

                                if (control != null)
                                {
                                    // Only the control Find returned is removed. A cell can lose
                                    // at most one control per identifier, even if several share
                                    // that name or id.
                                    cell.CellControls.Remove(control);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void GenerateStringMappingAndLocalisationStringForButtonControlProperty(ButtonControl buttonControl, StringMappingEntityCollection newStringMappingEntityCollection)
        {
            // Each button gets three mappings keyed by its id: "text", "tooltip" and
            // "confirmationmessage". The confirmation message is read from
            // buttonControl.Confirmation directly, so this path expects every button to carry a
            // confirmation object.
            GenerateStringMappingAndLocalisationStringForControlProperty(buttonControl.Id, "text", buttonControl.Text, newStringMappingEntityCollection);
            GenerateStringMappingAndLocalisationStringForControlProperty(buttonControl.Id, "tooltip", buttonControl.ToolTip, newStringMappingEntityCollection);
            GenerateStringMappingAndLocalisationStringForControlProperty(buttonControl.Id, "confirmationmessage", buttonControl.Confirmation.Message, newStringMappingEntityCollection);
        }

        private void GenerateStringMappingAndLocalisationStringForToolBarControlItemProperty(ToolBarControlItem item, StringMappingEntityCollection newStringMappingEntityCollection)
        {
            GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "text", item.Text, newStringMappingEntityCollection);
            GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "tooltip", item.ToolTip, newStringMappingEntityCollection);
            // Maps the same three properties as the button version. A missing confirmation maps an
            // empty message instead, so toolbar items without one still get a
            // "confirmationmessage" entry.
            GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "confirmationmessage", item.Confirmation != null ? item.Confirmation.Message : string.Empty, newStringMappingEntityCollection);
        }
    }
}
