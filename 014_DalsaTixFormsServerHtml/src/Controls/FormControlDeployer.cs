using System;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Events;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Base of the control deployers: turns one form control into the Ext JS script that creates
    /// and sets it up. Deploy writes what every control shares (size, margin, visibility, enabled
    /// state, security token); the derived deployers add the creation script, their own
    /// properties and the event code.
    /// </summary>
    public abstract class FormControlDeployer
    {
        #region Client Side Constants

        /// <summary>
        /// Shows a control that was created hidden; {0} the control variable.
        /// </summary>
        protected readonly string ShowControlJS = "{0}.show(); " + Environment.NewLine;

        /// <summary>
        /// An empty string, for script values that are empty.
        /// </summary>
        protected const string EMPTY_STRING = "";

        protected readonly string SetDataJS = "{0}.setData({1}); " + Environment.NewLine;
        protected readonly string SetIdJS = "{0}.setId('{1}'); " + Environment.NewLine;
        protected readonly string SetWidthJS = "{0}.setWidth({1}); " + Environment.NewLine;
        protected readonly string SetHeightJS = "{0}.setHeight({1}); " + Environment.NewLine;
        protected readonly string SetPercentageWidthJS = "{0}.setWidth('{1}%'); " + Environment.NewLine;
        protected readonly string SetMarginJS = "{0}.setMargin({1}, {2}, {3}, {4}); " + Environment.NewLine;
        protected readonly string SetMobileMarginJS = "{0}.setMargin('{1} {2} {3} {4}'); " + Environment.NewLine;
        protected readonly string SetVisibleJS = "{0}.setVisible({1}); " + Environment.NewLine;
        protected readonly string SetUserDefinedHiddenJS = "{0}.isUserDefinedHidden = {1}; " + Environment.NewLine;
        protected readonly string SetHiddenJS = "{0}.setVisible(false); {0}.isUserDefinedHidden = true;" + Environment.NewLine;
        protected readonly string SetEnableJS = "{0}.setDisabled(!{1}); " + Environment.NewLine;
        protected readonly string SetReadOnlyJS = "{0}.setReadOnly({1}); " + Environment.NewLine;
        protected readonly string SetMandatoryJS = "{0}.setIsMandatory(true); " + Environment.NewLine;
        protected readonly string SetResetJS = "{0}.resetOriginalValue(); " + Environment.NewLine;
        protected readonly string ClearDataJS = "{0}.clearData(); " + Environment.NewLine;
        protected readonly string CleanupControlJS = "thisForm.controlManager.registerCleanup({0}); " + Environment.NewLine;
        protected readonly string SetToolTipJS = "{0}.setToolTip({1}); " + Environment.NewLine;
        protected readonly string SetHintTextJS = "{0}.setEmptyText({1}); " + Environment.NewLine;
        protected readonly string SetErrorTextJS = "{0}.setErrorText({1}); " + Environment.NewLine;
        protected readonly string SetIconJS = "{0}.setIcon('{1}'{2}); " + Environment.NewLine;
        protected readonly string SetDisplayModeJS = "{0}.setDisplayMode(thisForm.isActivityForm); " + Environment.NewLine;
        protected readonly string SetFieldLabelJS = "{0}.setFieldLabel({1}); " + Environment.NewLine;
        protected readonly string HideFieldLabelJS = "{0}.hideFieldLabel(); " + Environment.NewLine;
        protected readonly string SetFieldLabelAlignJS = "{0}.setLabelAlign('{1}'); " + Environment.NewLine;
        protected readonly string SetLabelWidthJS = "{0}.setLabelWidth({1}); " + Environment.NewLine;
        protected readonly string SetLabelHeightJS = "{0}.setLabelHeight({1}); " + Environment.NewLine;
        protected readonly string SetLabelStyleJS = "{0}.setLabelStyle('{1}', {2}, '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;
        protected readonly string SetFieldStyleJS = "{0}.setFieldStyle('{1}', {2}, '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;
        protected readonly string SetLabelClsJS = "{0}.setLabelCls('{1}'); " + Environment.NewLine;
        protected readonly string SetLabelClassExtraJS = "{0}.addLabelCls('{1}'); " + Environment.NewLine;
        protected readonly string SetFieldClsJS = "{0}.setFieldCls('{1}'); " + Environment.NewLine;
        protected readonly string SetFieldClassJS = "{0}.addCls('{1}'); " + Environment.NewLine;
        protected readonly string SetInputClsJS = "{0}.setInputCls('{1}'); " + Environment.NewLine;
        protected readonly string SetClassJS = "{0}.setCls('{1}'); " + Environment.NewLine;
        protected readonly string SetClsJS = "{0}.addCls('{1}'); " + Environment.NewLine;
        protected readonly string CreateStyleClassJS = "Forms.Common.Common.CreateStyleClass('{0}', '{1}', {2}, '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;
        protected readonly string CreateStyleClassWithSelectorsJS = "Forms.Common.Common.CreateStyleClass('{0}', '{1}', {2}, '{3}', {4}, {5}, {6}, {7}, {8}, '{9}', '{10}'); " + Environment.NewLine;
        protected readonly string CreateCssClassJS = "Forms.Common.Common.CreateCssClass('{0}'); " + Environment.NewLine;
        protected readonly string CreateCssClassWithSelectorsJS = "Forms.Common.Common.CreateCssClass('{0}', '{1}'); " + Environment.NewLine;

        /// <summary>
        /// Opens the block that runs only when the user holds the security token; closed by
        /// EndCurlyBraceJS.
        /// </summary>
        protected readonly string SetSecurityTokenJS = "if (!Ext.Array.contains(securityTokenList, '{0}')) {{ " + Environment.NewLine;
        protected readonly string EndCurlyBraceJS = "}} " + Environment.NewLine;

        private readonly string EventVariableDeclaration = "var {0} = function ({1})";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the deployer with the control, the events of the form, the form and its theme.
        /// </summary>
        protected FormControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : this(cellOrientation, formControl, form, theme, formTargetDevice)
        {
            ControlEvents = events;
        }

        /// <summary>
        /// Initializes the deployer with the control, the form and its theme.
        /// </summary>
        protected FormControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);

            CellOrientation = cellOrientation;
            FormControl = formControl;
            Form = form;
            Theme = theme;
            TargetDeviceForm = formTargetDevice;
            DeployHeightAndWidth = true;
            DeployControlId = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the orientation of the cell that holds the control.
        /// </summary>
        protected short CellOrientation { get; private set; }

        /// <summary>
        /// Gets the control to deploy.
        /// </summary>
        protected FormControl FormControl { get; private set; }

        /// <summary>
        /// Gets the actions of the form the control events call.
        /// </summary>
        protected FormActionCollection ControlEvents { get; private set; }

        /// <summary>
        /// Gets the form of the control.
        /// </summary>
        protected Form Form { get; private set; }

        /// <summary>
        /// Gets the theme of the form.
        /// </summary>
        protected Theme Theme { get; private set; }

        /// <summary>
        /// Gets the device the form is deployed for.
        /// </summary>
        protected FormTargetDevice TargetDeviceForm { get; private set; }

        /// <summary>
        /// Gets the session variables given to Deploy.
        /// </summary>
        protected SessionVariableCollection SessionVariables { get; private set; }

        /// <summary>
        /// Gets or sets whether Deploy writes the height and width of the control (deployers that
        /// size the control themselves turn it off).
        /// </summary>
        protected bool DeployHeightAndWidth { get; set; }

        /// <summary>
        /// Gets or sets whether Deploy writes the id of the control.
        /// </summary>
        protected bool DeployControlId { get; set; }

        /// <summary>
        /// Gets the name of the script variable of the control: the trimmed name and the id without
        /// hyphens, e.g. "Button1_abc" (the name the event deployers use for it).
        /// </summary>
        public string ControlVariableName
        {
            get
            {
                return FormControl.Name != null
                    ? string.Format(CultureInfo.InvariantCulture, "{0}_{1}", FormControl.Name.Trim(), string.IsNullOrEmpty(FormControl.Id) ? string.Empty : FormControl.Id.Replace("-", string.Empty))
                    : string.Empty;
            }
        }

        #endregion

        #region Deploy

        /// <summary>
        /// Deploys what all controls share: id, size, margin, visibility, enabled state and the
        /// security token check. The creation script is added by the derived deployer.
        /// </summary>
        public virtual FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite = false)
        {
            var formOutput = new FormControlDeployerOutput();
            FormControl control = FormControl;

            if (DeployControlId && !string.IsNullOrEmpty(control.Id))
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetIdJS, ControlVariableName, "_" + control.Id), IndentLevel.Three);
            }

            if (DeployHeightAndWidth)
            {
                SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);
            }

            if (control.Margin != null)
            {
                DeployMarginClientSideCode(formOutput, control);
            }

            DeployVisibleStateWithHiddenFlag(formOutput, control);
            DeployControlEnableDisableCode(formOutput, control);

            if (Form != null && Form.ApplySecurityToken && control.SecurityToken != null && control.SecurityToken != "None")
            {
                formOutput.ClientSideMainCode.AddCommentStatement("// Verify security token", IndentLevel.Three);
                formOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetSecurityTokenJS, control.SecurityToken.Trim()), IndentLevel.Three);
                formOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetHiddenJS, ControlVariableName), IndentLevel.Four);
                formOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, EndCurlyBraceJS), IndentLevel.Three);
            }

            return formOutput;
        }

        /// <summary>
        /// Deploys the control with the session variables of the form.
        /// </summary>
        public virtual FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite, SessionVariableCollection sessionVariables)
        {
            SessionVariables = sessionVariables;
            return Deploy(formTargetDevice, isDefaultSite);
        }

        /// <summary>
        /// Deploys a control that writes files of its own (the capture controls); the others
        /// deploy as with the session variables only.
        /// </summary>
        public virtual FormControlDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, bool runtimeAssemblyOnly, FormTargetDevice targetDevice)
        {
            return Deploy(targetDevice, isDefaultSite, sessionVariables);
        }

        #endregion

        #region Common properties

        /// <summary>
        /// Hides the control when it is not visible, and flags it as hidden by the user.
        /// </summary>
        protected virtual void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            if (!control.Visible)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set control hidden", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetHiddenJS, ControlVariableName), IndentLevel.Three);
            }
        }

        /// <summary>
        /// Sets both the visible state and the hidden flag of the control, whether it is visible or not.
        /// </summary>
        protected void DeployVisibleAndHiddenStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            DeployVisibleProperty(formOutput, control.Visible, true);
        }

        /// <summary>
        /// Sets the visible state of the control, and with setHiddenFlag its hidden flag too.
        /// </summary>
        protected void DeployVisibleProperty(DeployerOutput formOutput, bool visible, bool setHiddenFlag)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.AddCommentStatement("// Set control visible", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetVisibleJS, ControlVariableName, visible.ToString().ToLowerInvariant()), IndentLevel.Three);
            if (setHiddenFlag)
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetUserDefinedHiddenJS, ControlVariableName, (!visible).ToString().ToLowerInvariant()), IndentLevel.Three);
            }
        }

        /// <summary>
        /// Sets the visible and enabled states of the control.
        /// </summary>
        protected void DeployState(DeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            DeployVisibleProperty(formOutput, control.Visible, false);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetEnableJS, ControlVariableName, control.Enabled.ToString().ToLowerInvariant()), IndentLevel.Three);
        }

        /// <summary>
        /// Disables the control when it is not enabled.
        /// </summary>
        protected virtual void DeployControlEnableDisableCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            if (!control.Enabled)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set control disabled", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetEnableJS, ControlVariableName, "false"), IndentLevel.Three);
            }
        }

        /// <summary>
        /// Sets the read-only state of the control.
        /// </summary>
        protected void DeployReadOnly(DeployerOutput formOutput, bool readOnly)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetReadOnlyJS, ControlVariableName, readOnly.ToString().ToLowerInvariant()), IndentLevel.Three);
        }

        /// <summary>
        /// Takes the value set so far as the original value of the control, so it starts unchanged.
        /// </summary>
        protected void DeployReset(DeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetResetJS, ControlVariableName), IndentLevel.Three);
        }

        /// <summary>
        /// Clears the data of the control.
        /// </summary>
        protected void DeployClearData(DeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, ClearDataJS, ControlVariableName), IndentLevel.Three);
        }

        /// <summary>
        /// Sets the label text of the control; labelText is a script expression.
        /// </summary>
        protected void DeployLabelTextProperty(DeployerOutput formOutput, string labelText)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, ControlVariableName, labelText), IndentLevel.Three);
        }

        /// <summary>
        /// Sets the margins of the control (top, right, bottom, left).
        /// </summary>
        protected virtual void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            formOutput.ClientSideCode.AddCommentStatement("// Set control margin", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, SetMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)),
                IndentLevel.Three);
        }

        /// <summary>
        /// Sets the height and the width of the control; a positive percentage width wins over
        /// the fixed width.
        /// </summary>
        protected virtual void SetHeightAndWidth(DeployerOutput formOutput, double height, double width, double percentageWidth)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.AddCommentStatement("// Set Control height and width", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetHeightJS, ControlVariableName, height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            SetControlWidth(formOutput, percentageWidth, width);
        }

        /// <summary>
        /// Sets the width of the control; a positive percentage width wins over the fixed width.
        /// </summary>
        protected void SetWidth(DeployerOutput formOutput, double width, double percentageWidth)
        {
            SetControlWidth(formOutput, percentageWidth, width);
        }

        /// <summary>
        /// Sets the width of the control in percent when percentageWidth is positive, else in pixels.
        /// </summary>
        protected void SetControlWidth(DeployerOutput formOutput, double percentageWidth, double width)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            if (percentageWidth > 0)
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetPercentageWidthJS, ControlVariableName, percentageWidth.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetWidthJS, ControlVariableName, width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Hooks the control events up to their handlers (not in preview) and deploys the server
        /// side calls of the events that have actions.
        /// </summary>
        protected virtual void DeployServerSideEvents(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            if (control.FormControlEvents == null)
            {
                return;
            }

            foreach (FormEvent item in control.FormControlEvents)
            {
                EventDeployer deployer = EventDeployerFactory.CreateEventDeployer(item.EventType, control.Name.Trim(), control.Id, control.ControlType, Form != null && Form.TouchEnabled);
                if (deployer != null)
                {
                    formOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm)", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(deployer.GetEventHandler(ControlVariableName), IndentLevel.Three);

                    if (item.Actions != null && item.Actions.Count > 0)
                    {
                        DeployServerSideEventCalls(formOutput, item.Actions, deployer.GetEventHandlerMethodName(ControlVariableName));
                    }
                }
            }
        }

        /// <summary>
        /// Deploys the server side calls of the actions an event runs.
        /// </summary>
        protected void DeployServerSideEventCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

            eventsToCall = new DeployerHelper().GetCompositeActions(eventsToCall, Form);
            EventBatchDeployer.GenerateServerSideBatchCalls(formOutput, eventsToCall, ControlEvents, eventName, Form);
        }

        /// <summary>
        /// Deploys a handler method for each event of the control.
        /// </summary>
        protected virtual void DeployClientSideEventCode(FormControl control, FormControlDeployerOutput formOutput, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            if (control.FormControlEvents == null)
            {
                return;
            }

            foreach (FormEvent item in control.FormControlEvents)
            {
                EventDeployer deployer = EventDeployerFactory.CreateEventDeployer(item.EventType, item, control.Name.Trim(), control.Id, control.ControlType, Form != null && Form.TouchEnabled);
                if (deployer != null)
                {
                    string methodName = deployer.GetEventHandlerMethodName(ControlVariableName);
                    DeployClientSideEventCalls(formOutput, item.Actions ?? new FormActionSummaryCollection(), methodName, formTargetDevice, deployer.GetEventParameters(), deployer.GetEventData(), deployer);
                }
            }
        }

        /// <summary>
        /// Deploys the handler method of an event, which calls the actions of the event.
        /// </summary>
        protected virtual void DeployClientSideEventCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName, FormTargetDevice formTargetDevice, string eventParameters, string setupCode, EventDeployer eventDeployer)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

            formOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, EventVariableDeclaration, eventName, eventParameters));

            DeployerOutput eventsServiceCallOutput = new DeployerOutput();
            if (eventsToCall.Count > 0)
            {
                eventsToCall = new DeployerHelper().GetCompositeActions(eventsToCall, Form);
                eventsServiceCallOutput = EventBatchDeployer.GenerateClientSideBatchCalls(formOutput, eventsToCall, eventName, FormControl, Form, ControlEvents, formTargetDevice, setupCode, eventDeployer);
            }
            else if (eventDeployer != null && eventDeployer.AlwaysDeployOnSuccessCallback())
            {
                formOutput.ClientSideCode.AddCodeStatement(eventDeployer.GetClientBatchOnSuccessCallbackCode(), IndentLevel.Four);
            }

            // Nothing else tells the form that the event is done when no action runs.
            if (eventsToCall.Count == 0 || !HasEnabledEvents(eventsToCall))
            {
                formOutput.ClientSideCode.AddCodeStatement("thisForm.fireEvent('ActionsCompleted', userData);", IndentLevel.Four);
            }

            formOutput.ClientSideCode.EndMethod(eventName);
            formOutput.ClientSideCode.AppendToCode(eventsServiceCallOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// Tells whether any of the actions is enabled.
        /// </summary>
        protected bool HasEnabledEvents(FormActionSummaryCollection eventsToCall)
        {
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            return eventsToCall.Any(action => !action.Disabled);
        }

        #endregion
    }
}
