namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Globalization;
    using System.Text;

    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Represents a DisplayRule builder. Constructs the display rule according to the predefined logic.
    /// </summary>
    public class DisplayRuleBuilder
    {
        /// <summary>
        /// Provides a <c>Blank Space</c> constant.
        /// </summary>
        private const string BlankSpace = " ";

        /// <summary>
        /// Provides a <c>True Value</c> constant.
        /// </summary>
        private const string TrueValue = "true";

        /// <summary>
        /// Provides a call to GetControlByName method in FormManager.js.
        /// </summary>
        private const string ControlHidden = "var {0}ControlVar = thisForm.controlManager.getControlByName('{0}');\r\n                    {0}ControlVar.setVisible(false);\r\n                    {0}ControlVar.isUserDefinedHidden = true;\n\t";

        /// <summary>
        /// Provides a call to make control rule display based on the control rendered state in FormManager.js.
        /// </summary>
        private const string CellVisiblity = " var {0}ControlVar = thisForm.controlManager.getControlByName('{0}');\r\n                    if ({0}ControlVar.rendered) {{\r\n                        {0}ControlVar.setVisible({1});\r\n                        {0}ControlVar.isUserDefinedHidden = !{1};\r\n                    }} else {{\r\n                        {0}ControlVar.on('afterrender', function () {{ {0}ControlVar.setVisible({1}); {0}ControlVar.isUserDefinedHidden = !{1}; }});\r\n                    }}";

        /// <summary>
        /// Provides a string to handle control rule display based on the control rendered state in touch client.
        /// </summary>
        private const string TouchCellVisiblity = " var {0}ControlVar = thisForm.controlManager.getControlByName('{0}');\r\n                    if ({0}ControlVar.rendered) {{\r\n                        {0}ControlVar.setVisible({1});\r\n                        {0}ControlVar.isUserDefinedHidden = !{1};\r\n                    }} else {{\r\n                        {0}ControlVar.on('painted', function () {{ {0}ControlVar.setVisible({1}); {0}ControlVar.isUserDefinedHidden = !{1}; }}, this, {{ single: true }});\r\n                    }}";

        /// <summary>
        /// Provides a call to GetControlByName method in FormManager.js.
        /// </summary>
        private const string ControlVisible = "var {0}ControlVar = thisForm.controlManager.getControlByName('{0}');\r\n                    {0}ControlVar.setVisible(true);\r\n                    {0}ControlVar.isUserDefinedHidden = false;\n\t";

        /// <summary>
        /// Provides a call to SetMandatory method in FormManager.js.
        /// </summary>
        private const string ControlMandatory = "thisForm.controlManager.getControlByName('{0}').setMandatory(true);\n\t";

        /// <summary>
        /// Provides a call to SetMandatory method in FormManager.js.
        /// </summary>
        private const string ControlOptional = "thisForm.controlManager.getControlByName('{0}').setMandatory(false);\n\t";

        /// <summary>
        /// Provides a call to SetReadOnly method in FormManager.js.
        /// </summary>
        private const string ControlReadOnly = "thisForm.controlManager.getControlByName('{0}').setReadOnly(true);\n\t";

        /// <summary>
        /// Provides a call to SetReadOnly method in FormManager.js.
        /// </summary>
        private const string ControlNoReadOnly = "thisForm.controlManager.getControlByName('{0}').setReadOnly(false);\n\t";

        /// <summary>
        /// Provides a call to SetEnable method in FormManager.js.
        /// </summary>
        private const string ControlEnable = "thisForm.controlManager.getControlByName('{0}').setEnable(true);\n\t";

        /// <summary>
        /// Covert SetEnable method in FormManager.js to SetDisabled for touch form.
        /// </summary>
        private const string TouchCellEnable = "thisForm.controlManager.getControlByName('{0}').setDisabled(false);\n\t";

        /// <summary>
        /// Covert SetEnable method in FormManager.js to SetDisabled for touch form.
        /// </summary>
        private const string TouchCellDisable = "thisForm.controlManager.getControlByName('{0}').setDisabled(true);\n\t";

        /// <summary>
        /// Provides a call to SetEnable method in FormManager.js.
        /// </summary>
        private const string ControlDisable = "thisForm.controlManager.getControlByName('{0}').setEnable(false);\n\t";

        /// <summary>
        /// Provides a call on the main toolbar for the Thinclient form.
        /// </summary>
        private const string ThinClientToolbarControlEnableDisableStub = "CEBPM.controller.AppConfig.getMainToolbar().{0};\n\t";

        /// <summary>
        /// Provides a call to Expand method in FormManager.js.
        /// </summary>
        private const string CellExpand = "if (thisForm.controlManager.getControlByName('{0}').collapsible) {{\r\n         if (thisForm.controlManager.getControlByName('{0}').rendered){{\r\n                thisForm.controlManager.getControlByName('{0}').expand();}}\r\n        else{{\r\n                thisForm.controlManager.getControlByName('{0}').on('afterrender', function(){{thisForm.controlManager.getControlByName('{0}').expand();}});}}\r\n}}\n";

        /// <summary>
        /// Provides a call to Collapse method in FormManager.js.
        /// </summary>
        private const string CellCollapse = "if (thisForm.controlManager.getControlByName('{0}').collapsible) {{\r\n         if (thisForm.controlManager.getControlByName('{0}').rendered){{\r\n                thisForm.controlManager.getControlByName('{0}').collapse();}}\r\n        else{{\r\n                thisForm.controlManager.getControlByName('{0}').on('afterrender', function(){{thisForm.controlManager.getControlByName('{0}').collapse();}});}}\r\n}}\n";

        /// <summary>
        /// Provides a call to GetControlByName method to get ListItem Controls in FormManager.js and calling its hide method.
        /// </summary>
        private const string ControlItemHidden = "thisForm.controlManager.getControlByName('{0}').hide();\n\t";

        /// <summary>
        /// Provides a call to GetControlByName method to get ListItem Controls in FormManager.js and calling its show method.
        /// </summary>
        private const string ControlItemVisible = "thisForm.controlManager.getControlByName('{0}').show();\n\t";

        /// <summary>
        /// Provides a call to SetTableColumnVisible in PageManager.js which hides the columns of the TableControl using jQuery function to support virtual table.
        /// </summary>
        private const string TableControlColumnHidden = "SetTableColumnVisible('{0}', false, thisForm);\n\t";

        /// <summary>
        /// Provides a call to SetTableColumnVisible in PageManager.js which shows the columns of the TableControl using jQuery function to support virtual table.
        /// </summary>
        private const string TableControlColumnVisible = "SetTableColumnVisible('{0}', true, thisForm);\n\t";

        /// <summary>
        /// Provides a call to FormManager.js to hide Control within a list item with specified Id and tab title.
        /// </summary>
        private const string TabControlItemHidden = "thisForm.controlManager.getControlByName('{0}.' + Forms.Common.Lang.GetLocaleString('{1}')).hide();\n\t";

        /// <summary>
        /// Provides a call to FormManager.js to enable Control within a list item with specified Id and tab title.
        /// </summary>
        private const string TabControlItemEnable = "thisForm.controlManager.getControlByName('{0}.' + Forms.Common.Lang.GetLocaleString('{1}')).setEnable(true);\n\t";

        /// <summary>
        /// Provides a call to FormManager.js to disable Control within a list item with specified Id and tab title.
        /// </summary>
        private const string TabControlItemDisable = "thisForm.controlManager.getControlByName('{0}.' + Forms.Common.Lang.GetLocaleString('{1}')).setEnable(false);\n\t";

        /// <summary>
        /// Provides a call to FormManager.js to show Control within a list item with specified Id and tab title.
        /// </summary>
        private const string TabControlItemVisible = "thisForm.controlManager.getControlByName('{0}.' + Forms.Common.Lang.GetLocaleString('{1}')).show();\n\t";

        /// <summary>
        /// Provides a field for storing the current Form.
        /// </summary>
        private Form form = null;

        /// <summary>
        /// Initializes a new instance of the DisplayRuleBuilder class.
        /// </summary>
        /// <param name="form">Specifies the form where the display rule will be deployed.</param>
        public DisplayRuleBuilder(Form form)
        {
            // The form decides touch or desktop script variants and supplies tab controls and
            // string mappings, so it must not be null before settings are applied.
            this.form = form;
        }

        /// <summary>
        /// Builds the condition string of the display rule.
        /// </summary>
        /// <param name="displayRule">Specifies the DisplayRule object for which the condition string will be build.</param>
        /// <returns>The condition string.</returns>
        public string BuildCondition(DisplayRule displayRule)
        {
            // A rule with no conditions always applies, so its condition becomes the literal
            // script value true rather than an empty expression.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("displayRule", displayRule);

            StringBuilder condition = new StringBuilder();
            if (displayRule.Conditions != null)
            {
                ConditionBuilder conditionBuilder = new ConditionBuilder();
                // The condition builder appends straight into the shared builder; the returned
                // text is whatever it wrote.
                conditionBuilder.BuildConditionString(displayRule.Conditions, condition);
            }
            else
            {
                condition.Append(TrueValue);
            }

            return condition.ToString();
        }

        /// <summary>
        /// Builds the settings based on the DisplayRule object.
        /// </summary>
        /// <param name="displayRule">Specifies the DisplayRule object which will provide the information.</param>
        /// <returns>The settings which result of the display rule condition.</returns>
        public string BuildSettings(DisplayRule displayRule)
        {
            // A missing settings list produces an empty script instead of failing. Settings are
            // emitted in list order, and later ones can override earlier ones for the same
            // control.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("displayRule", displayRule);

            StringBuilder settingBuilder = new StringBuilder();
            if (displayRule.DisplaySettings != null)
            {
                foreach (DisplaySetting setting in displayRule.DisplaySettings)
                {
                    this.ApplySetting(settingBuilder, setting);
                }
            }

            return settingBuilder.ToString();
        }

        /// <summary>
        /// Builds the settings applied when the display rule condition is false.
        /// </summary>
        /// <param name="displayRule">Specifies the DisplayRule object which will provide the information.</param>
        /// <returns>The settings which result of the display rule condition.</returns>
        public string BuildSettingsForFalse(DisplayRule displayRule)
        {
            // This mirrors the settings built for a true condition, using the list meant for when
            // the condition is false. A null list gives an empty string.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("displayRule", displayRule);

            StringBuilder settingBuilder = new StringBuilder();
            if (displayRule.DisplaySettingsFalse != null)
            {
                foreach (DisplaySetting setting in displayRule.DisplaySettingsFalse)
                {
                    this.ApplySetting(settingBuilder, setting.Setting == DisplayRuleSetting.OpposingSwitch ? OpposingSetting(displayRule, setting) : setting);
                }
            }

            return settingBuilder.ToString();
        }

        /// <summary>
        /// The setting that OpposingSwitch stands for: the opposite of what the rule's true settings give the same
        /// control (Show and Hidden switch over). A control that they neither show nor hide keeps its state.
        /// </summary>
        private static DisplaySetting OpposingSetting(DisplayRule displayRule, DisplaySetting setting)
        {
            DisplaySetting whenTrue = displayRule.DisplaySettings == null ? null : displayRule.DisplaySettings.Find(s => s.Id == setting.Id);
            if (whenTrue == null || (whenTrue.Setting != DisplayRuleSetting.Show && whenTrue.Setting != DisplayRuleSetting.Hidden))
            {
                return setting;
            }

            return new DisplaySetting { Id = setting.Id, ControlType = setting.ControlType, Setting = whenTrue.Setting == DisplayRuleSetting.Show ? DisplayRuleSetting.Hidden : DisplayRuleSetting.Show };
        }

        /// <summary>
        /// Applies the specified setting to the current form.
        /// </summary>
        /// <param name="settingBuilder">StringBuilder object in which the settings script should be appended.</param>
        /// <param name="setting">Display setting object which provides the information which will be applied to the form.</param>
        /// <remarks>
        /// The different settings rules are applied depending on the type of the element for which the DisplayRule is applied.
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        private void ApplySetting(StringBuilder settingBuilder, DisplaySetting setting)
        {
            // Each case writes a fixed sequence of script calls. Within a case, visibility comes
            // first, then read-only or enable state, then mandatory, so the mandatory flag is set
            // on a control that is already shown. Setting values not listed here produce no
            // script.
            switch (setting.Setting)
            {
                case DisplayRuleSetting.Hidden:
                    if (setting.ControlType == FormControlType.Tab)
                    {
                        // For a tab control, the setting Id names a tab as "control.tab text", and
                        // only the matching tab is hidden, not the whole control.
                        ApplyTabControlItemRuleSetting(settingBuilder, setting, TabControlItemHidden);
                    }
                    else if (setting.ControlType == FormControlType.TableControl)
                    {
                        // The column format uses only the first argument; the Id is passed twice
                        // but placed once.
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, TableControlColumnHidden, setting.Id, setting.Id);
                    }
                    else
                    {
                        // A table may not be rendered yet when the rule runs. The guarded template
                        // applies visibility immediately if it is rendered, and otherwise on the
                        // render event: "painted" (once only) on touch and "afterrender" on
                        // desktop.
                        string controlHidden = this.form.TouchEnabled ? TouchCellVisiblity : CellVisiblity;

                        if (setting.ControlType != FormControlType.Table)
                        {
                            settingBuilder.AppendFormat(CultureInfo.InvariantCulture,  ControlHidden, setting.Id);
                        }
                        else
                        {
                            settingBuilder.AppendFormat(CultureInfo.InvariantCulture, controlHidden, setting.Id, "false");
                        }
                    }

                    // Hiding a field also clears its mandatory flag, so a hidden field cannot
                    // block submission. The control types in this list take no mandatory call.
                    if (setting.ControlType != FormControlType.Heading &&
                        setting.ControlType != FormControlType.HorizontalRule &&
                        setting.ControlType != FormControlType.Label &&
                        setting.ControlType != FormControlType.Spacer &&
                        setting.ControlType != FormControlType.GroupBox &&
                        setting.ControlType != FormControlType.Tab &&
                        setting.ControlType != FormControlType.UserData &&
                        setting.ControlType != FormControlType.Table &&
                        setting.ControlType != FormControlType.EmbeddableHtml &&
                        setting.ControlType != FormControlType.ListView &&
                        setting.ControlType != FormControlType.Image &&
                        setting.ControlType != FormControlType.TableControl &&
                        setting.ControlType != FormControlType.Slider)
                    {
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlOptional, setting.Id);
                    }

                    break;
                case DisplayRuleSetting.Visible:
                    // Visible shows the control and also makes it read-only, except for list
                    // views. It also clears the mandatory flag for input controls, so this setting
                    // means "shown but not editable".
                    settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlVisible, setting.Id);

                    if (setting.ControlType != FormControlType.ListView)
                    {
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlReadOnly, setting.Id);
                    }

                    if (setting.ControlType != FormControlType.Heading &&
                        setting.ControlType != FormControlType.HorizontalRule &&
                        setting.ControlType != FormControlType.Tab &&
                        setting.ControlType != FormControlType.GroupBox &&
                        setting.ControlType != FormControlType.EmbeddableHtml &&
                        setting.ControlType != FormControlType.ListView)
                    {
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlOptional, setting.Id);
                    }

                    break;
                case DisplayRuleSetting.Enabled:
                    // Enabled shows the control, lifts read-only (except for list views and
                    // buttons), enables it and makes it optional.
                    settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlVisible, setting.Id);

                    if (setting.ControlType != FormControlType.ListView && setting.ControlType != FormControlType.Button)
                    {
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlNoReadOnly, setting.Id);
                    }

                    settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlEnable, setting.Id);

                    if (setting.ControlType != FormControlType.Heading &&
                        setting.ControlType != FormControlType.HorizontalRule &&
                        setting.ControlType != FormControlType.Tab &&
                        setting.ControlType != FormControlType.GroupBox &&
                        setting.ControlType != FormControlType.EmbeddableHtml &&
                        setting.ControlType != FormControlType.ListView &&
                        setting.ControlType != FormControlType.Image)
                    {
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlOptional, setting.Id);
                    }

                    break;

                case DisplayRuleSetting.EnableMandatory:
                    // EnableMandatory follows the same steps as Enabled but finishes by marking
                    // the control mandatory instead of optional, for the control types that can
                    // hold input.
                    settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlVisible, setting.Id);

                    if (setting.ControlType != FormControlType.ListView &&
                        setting.ControlType != FormControlType.Button)
                    {
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlNoReadOnly, setting.Id);
                    }

                    settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlEnable, setting.Id);

                    if (setting.ControlType != FormControlType.Heading &&
                        setting.ControlType != FormControlType.HorizontalRule &&
                        setting.ControlType != FormControlType.GroupBox &&
                        setting.ControlType != FormControlType.ListView &&
                        setting.ControlType != FormControlType.EmbeddableHtml)
                    {
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlMandatory, setting.Id);
                    }

                    break;
                case DisplayRuleSetting.Enable:
                    // Toolbar buttons are switched through the main toolbar, not the control
                    // manager. Only the "CompleteActivity" Id produces script; other Ids with
                    // these types produce nothing.
                    if (setting.ControlType == FormControlType.CompleteActivityButton ||
                        setting.ControlType == FormControlType.CommentsButton ||
                        setting.ControlType == FormControlType.AdvisorsButton ||
                        setting.ControlType == FormControlType.PrintButton)
                    {
                        switch (setting.Id)
                        {
                            case "CompleteActivity":
                                settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ThinClientToolbarControlEnableDisableStub, string.Format(CultureInfo.InvariantCulture, "enableCompleteActivityButton({0})", TrueValue));
                                break;
                        }
                    }
                    else
                    {
                        // Enable first makes the control visible (tab items are excluded because
                        // the tab has its own call), so a hidden control does not end up enabled
                        // but invisible.
                        if (setting.ControlType != FormControlType.Tab)
                        {
                            if (setting.ControlType != FormControlType.Table)
                            {
                                settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlVisible, setting.Id);
                            }
                            else
                            {
                                string controlVisible = this.form.TouchEnabled ? TouchCellVisiblity : CellVisiblity;
                                settingBuilder.AppendFormat(CultureInfo.InvariantCulture, controlVisible, setting.Id, TrueValue);
                            }
                        }

                        // Touch tables use the disabled API with the value inverted:
                        // setDisabled(false) means enabled.
                        if (setting.ControlType == FormControlType.Table && this.form.TouchEnabled)
                        {
                            settingBuilder.AppendFormat(CultureInfo.InvariantCulture, TouchCellEnable, setting.Id);
                        }
                        else if (setting.ControlType == FormControlType.Tab)
                        {
                            ApplyTabControlItemRuleSetting(settingBuilder, setting, TabControlItemEnable);
                        }
                        else
                        {
                            settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlEnable, setting.Id);
                        }
                    }

                    break;

                case DisplayRuleSetting.Disable:
                    if (setting.ControlType == FormControlType.CompleteActivityButton ||
                        setting.ControlType == FormControlType.CommentsButton ||
                        setting.ControlType == FormControlType.AdvisorsButton ||
                        setting.ControlType == FormControlType.PrintButton)
                    {
                        switch (setting.Id)
                        {
                            case "CompleteActivity":
                                settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ThinClientToolbarControlEnableDisableStub, string.Format(CultureInfo.InvariantCulture, "enableCompleteActivityButton({0})", "false"));
                                break;
                        }
                    }
                    else
                    {
                        // Disable still shows the control, so a disabled control is visible but
                        // unusable rather than hidden.
                        if (setting.ControlType != FormControlType.Tab)
                        {
                            if (setting.ControlType != FormControlType.Table)
                            {
                                settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlVisible, setting.Id);
                            }
                            else
                            {
                                string controlVisible = this.form.TouchEnabled ? TouchCellVisiblity : CellVisiblity;
                                settingBuilder.AppendFormat(CultureInfo.InvariantCulture, controlVisible, setting.Id, TrueValue);
                            }
                        }

                        if (setting.ControlType == FormControlType.Table && this.form.TouchEnabled)
                        {
                            // On touch, disabling a table maps to setDisabled(true), the inverse
                            // of the enable case.
                            settingBuilder.AppendFormat(CultureInfo.InvariantCulture, TouchCellDisable, setting.Id);
                        }
                        else if (setting.ControlType == FormControlType.Tab)
                        {
                            ApplyTabControlItemRuleSetting(settingBuilder, setting, TabControlItemDisable);
                        }
                        else
                        {
                            settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlDisable, setting.Id);
                        }
                    }

                    break;
                case DisplayRuleSetting.Show:
                    // Show changes only visibility and leaves the read-only, enabled and mandatory
                    // state as they are, unlike Visible.
                    if (setting.ControlType == FormControlType.Tab)
                    {
                        ApplyTabControlItemRuleSetting(settingBuilder, setting, TabControlItemVisible);
                    }
                    else if (setting.ControlType == FormControlType.TableControl)
                    {
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, TableControlColumnVisible, setting.Id, setting.Id);
                    }
                    else
                    {
                        if (setting.ControlType != FormControlType.Table)
                        {
                            settingBuilder.AppendFormat(CultureInfo.InvariantCulture, ControlVisible, setting.Id);
                        }
                        else
                        {
                            string controlVisible = this.form.TouchEnabled ? TouchCellVisiblity : CellVisiblity;
                            settingBuilder.AppendFormat(CultureInfo.InvariantCulture, controlVisible, setting.Id, TrueValue);
                        }
                    }

                    break;
                case DisplayRuleSetting.ToggleExpand:
                    // ToggleExpand emits the collapse script and ToggleCollapse emits the expand
                    // script. Both only act on collapsible controls and wait for "afterrender"
                    // when the control is not yet rendered.
                    settingBuilder.AppendFormat(CultureInfo.InvariantCulture, CellCollapse, setting.Id);
                    break;
                case DisplayRuleSetting.ToggleCollapse:
                    settingBuilder.AppendFormat(CultureInfo.InvariantCulture, CellExpand, setting.Id);
                    break;
            }
        }

        /// <summary>
        /// Applies ToggleVisibility or ToggleEnable setting to the TabControlItem.
        /// </summary>
        /// <param name="settingBuilder">Provide reference to StringBuilder object.</param>
        /// <param name="setting">Specifies DisplaySetting value.</param>
        /// <param name="tabControlItemStateJS">Provides JS string to handle visibility and enabled state of TabItemControl.</param>
        private void ApplyTabControlItemRuleSetting(StringBuilder settingBuilder, DisplaySetting setting, string tabControlItemStateJS)
        {
            // The Id is split at the first dot only, so a tab text containing dots stays whole. An
            // Id with no dot leaves only one part, and the index below then throws.
            string[] controlIdParts = setting.Id.Split(new char[] { '.' }, 2);
            // If no tab control has that name, nothing is emitted.
            DalsaTix.Core.Model.Forms.Controls.TabControl tabControl = form.GetFormControl(controlIdParts[0]) as DalsaTix.Core.Model.Forms.Controls.TabControl;
            if (tabControl != null && tabControl.Tabs.Count > 0)
            {
                foreach (var item in tabControl.Tabs)
                {
                    // Tabs are matched by their design-time text. Every tab with that text gets
                    // the call. The script then looks the tab up by its localised title, so its
                    // key comes from the form's string mappings.
                    if (item.Text == controlIdParts[1])
                    {
                        string titleLocaleKey = Constants.GeneralConstants.GetStringMapping(this.form.StringMappingsCollection, item.Id, "tabtitle");
                        settingBuilder.AppendFormat(CultureInfo.InvariantCulture, tabControlItemStateJS, controlIdParts[0], titleLocaleKey);
                    }
                }
            }
        }
    }
}
