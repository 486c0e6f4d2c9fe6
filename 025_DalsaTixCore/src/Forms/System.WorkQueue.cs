/*
 * Builds two fixed lists of display settings for the work queue form's show-search display rule,
 * one for when the rule is true and one for when it is false. Each method creates a new collection
 * on every call and fills it with a control id, a control type and a display setting per entry, so
 * a caller can change the returned list without affecting later calls. The two lists differ in
 * more than their settings: the false list names two priority dropdowns that the true list leaves
 * out, and it gives each of its controls the opposing-switch setting rather than an explicit show
 * or hide.
 */
namespace DalsaTix.Core.Forms
{
    using System.Xml.XPath;
    
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Scripting;

    /// <summary>
    /// Summary description for WorkQueueFormBuilder.
    /// </summary>
    public partial class WorkQueueFormBuilder : FormBuilder
    {

        /// <summary>
        /// Returns 13 settings. txtActivityName, ddlPriorityType, ddlDueDateType,
        /// ddlFilterOperator, ddlDefinitionField, ddlOperator and txtValue are shown.
        /// chkIndividualWorkQueue, labelMetadata, labelDefinitionName, butAdd, tableMetaData and
        /// butConfigure are hidden.
        /// </summary>
        private DisplaySettingCollection GetTrueDisplaySettingsForShowSearchDisplayRule()
        {
            DisplaySettingCollection displaySettings = new DisplaySettingCollection();

            displaySettings.Add(new DisplaySetting() { Id = "txtActivityName", ControlType = FormControlType.Label, Setting = DisplayRuleSetting.Show });
            displaySettings.Add(new DisplaySetting() { Id = "ddlPriorityType", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Show });
            displaySettings.Add(new DisplaySetting() { Id = "ddlDueDateType", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Show });
            // Hidden entries come in two runs, this one of three and a later one of three from
            // butAdd onward, with the filter dropdowns and txtValue shown between them.
            displaySettings.Add(new DisplaySetting() { Id = "chkIndividualWorkQueue", ControlType = FormControlType.Checkbox, Setting = DisplayRuleSetting.Hide });
            displaySettings.Add(new DisplaySetting() { Id = "labelMetadata", ControlType = FormControlType.InlineLabel, Setting = DisplayRuleSetting.Hide });
            displaySettings.Add(new DisplaySetting() { Id = "labelDefinitionName", ControlType = FormControlType.InlineLabel, Setting = DisplayRuleSetting.Hide });
            displaySettings.Add(new DisplaySetting() { Id = "ddlFilterOperator", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Show });
            displaySettings.Add(new DisplaySetting() { Id = "ddlDefinitionField", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Show });
            displaySettings.Add(new DisplaySetting() { Id = "ddlOperator", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Show });
            // txtValue is typed as a Label here despite its prefix, as txtActivityName is, and the
            // false list uses the same types for both, so changing a control's type means editing
            // the entry in each method.
            displaySettings.Add(new DisplaySetting() { Id = "txtValue", ControlType = FormControlType.Label, Setting = DisplayRuleSetting.Show });
            displaySettings.Add(new DisplaySetting() { Id = "butAdd", ControlType = FormControlType.Button, Setting = DisplayRuleSetting.Hide });
            displaySettings.Add(new DisplaySetting() { Id = "tableMetaData", ControlType = FormControlType.Table, Setting = DisplayRuleSetting.Hide });
            displaySettings.Add(new DisplaySetting() { Id = "butConfigure", ControlType = FormControlType.Button, Setting = DisplayRuleSetting.Hide });

            return displaySettings;
        }

        /// <summary>
        /// Returns 15 settings, every one set to OpposingSwitch. It covers each id in the true list
        /// plus ddlPriority and ddlJobPriority, so those two dropdowns get a setting from this list
        /// alone.
        /// </summary>
        private DisplaySettingCollection GetFalseDisplaySettingsForShowSearchDisplayRule()
        {
            DisplaySettingCollection displaySettings = new DisplaySettingCollection();

            displaySettings.Add(new DisplaySetting() { Id = "txtActivityName", ControlType = FormControlType.Label, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "ddlPriorityType", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.OpposingSwitch });
            // This entry and the next are the two ids missing from the true list. A control added
            // to the rule has to be added to each method separately, since nothing ties the two
            // lists together.
            displaySettings.Add(new DisplaySetting() { Id = "ddlPriority", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "ddlJobPriority", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "ddlDueDateType", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "chkIndividualWorkQueue", ControlType = FormControlType.Checkbox, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "labelMetadata", ControlType = FormControlType.InlineLabel, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "labelDefinitionName", ControlType = FormControlType.InlineLabel, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "ddlFilterOperator", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "ddlDefinitionField", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "ddlOperator", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "txtValue", ControlType = FormControlType.Label, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "butAdd", ControlType = FormControlType.Button, Setting = DisplayRuleSetting.OpposingSwitch });
            displaySettings.Add(new DisplaySetting() { Id = "tableMetaData", ControlType = FormControlType.Table, Setting = DisplayRuleSetting.OpposingSwitch });
            // The last entry, so butConfigure appears last in both collections, matching the order
            // of the true list from txtActivityName onward apart from the two priority dropdowns.
            displaySettings.Add(new DisplaySetting() { Id = "butConfigure", ControlType = FormControlType.Button, Setting = DisplayRuleSetting.OpposingSwitch });

            return displaySettings;
        }
    }
}
