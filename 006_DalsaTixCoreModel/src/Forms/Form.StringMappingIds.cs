/*
 * Collects localisation entries for a form: given one control and a collection supplied by the
 * caller, it adds an entry for each user-visible string on that control, keyed by an Id and a
 * property name such as "text", "tooltip" or "errormessage". A single switch on ControlType picks
 * which properties to read. Each string goes out through
 * GenerateStringMappingAndLocalisationStringForControlProperty, while buttons, toolbar items,
 * capture variables views and tab contents go to their own helpers. The calls share one collection
 * instance, so entries appear in the order the cases make their calls. Labels and swipe buttons
 * re-enter the method. A tab control reaches the controls in its tab columns through the
 * child-control helper.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Controls.MobileCaptureControls;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Model.Forms
{
    public partial class Form : IRepositoryPersistable, IXmlConvertible
    {
        #region Public Methods

        /// <summary>
        /// Goes through all the Form StringMapping proeprties so as to create IDs.
        /// </summary>
        /// <param name="control">FormControl to be checked upto for child controls</param>
        /// <param name="newStringMappingEntityCollection">The string mapping id for the control property.</param>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Valid Data")]
        public void PopulateStringMappingIds(FormControl control, StringMappingEntityCollection newStringMappingEntityCollection)
        {
            // Walks one control and adds an entry for each user-visible text it holds. Attached
            // labels, swipe buttons and tab contents are handed back into the walk. Only the
            // control passed in is validated here. Child labels passed back in go through the same
            // check, and nested members that are read directly, such as DefaultSelection, Button,
            // MenuItems and the *Info objects, are expected to be non-null.
            ArgumentValidator.ValidateForNotNull("control", control);

            // The branch is chosen by ControlType, not by the runtime class. Each as-cast below
            // relies on the two matching; if they differ, the cast yields null and the first
            // member access on it throws.
            switch (control.ControlType)
            {
                // A Label records only its text and tooltip under its own Id. Every labelled
                // control below also reaches this case by passing its Label back in, so adding a
                // key here changes the entries for text boxes, lists, calendars and the other
                // labelled controls too.
                case FormControlType.Label:
                    var label = control as LabelControl;
                    // Text is recorded before the tooltip. Entries are appended in call order, so
                    // a label with Id "l1" adds ("l1", "text") and then ("l1", "tooltip").
                    GenerateStringMappingAndLocalisationStringForControlProperty(label.Id, "text", label.Text, newStringMappingEntityCollection);
                    // The tooltip is passed along as it stands, with no emptiness check, just like
                    // the text above.
                    GenerateStringMappingAndLocalisationStringForControlProperty(label.Id, "tooltip", label.ToolTip, newStringMappingEntityCollection);
                    break;
                // A touch label uses the same two keys in the same order as a web label, so the
                // two label kinds differ only by Id.
                case FormControlType.TouchLabel:
                    // The touch label is cast to its own class, so it must not be a plain
                    // LabelControl even though the keys match.
                    var touchLabel = control as TouchLabelControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchLabel.Id, "text", touchLabel.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchLabel.Id, "tooltip", touchLabel.ToolTip, newStringMappingEntityCollection);
                    break;
                // A text box records five keys of its own, on top of the two that come from its
                // label.
                case FormControlType.TextBox:
                    var textBox = control as TextBoxControl;
                    // The attached label is passed back through the switch, so its text and
                    // tooltip are recorded under the label's own Id rather than the text box's.
                    // Label must be non-null here, or the validation at the top rejects it.
                    PopulateStringMappingIds(textBox.Label, newStringMappingEntityCollection);
                    // The text box's own entries follow its label's entries because the recursive
                    // call runs first. For label "lbl1" and text box "tb1" the order is lbl1/text,
                    // lbl1/tooltip, tb1/text, tb1/tooltip, tb1/errormessage, tb1/nullvalue,
                    // tb1/hinttext.
                    GenerateStringMappingAndLocalisationStringForControlProperty(textBox.Id, "text", textBox.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(textBox.Id, "tooltip", textBox.ToolTip, newStringMappingEntityCollection);
                    // The error message is keyed under the text box's Id, not the label's, so each
                    // field keeps its own message even when labels share wording.
                    GenerateStringMappingAndLocalisationStringForControlProperty(textBox.Id, "errormessage", textBox.ErrorMessage, newStringMappingEntityCollection);
                    // The "nullvalue" key holds the text shown when the field has no value.
                    GenerateStringMappingAndLocalisationStringForControlProperty(textBox.Id, "nullvalue", textBox.ValueWhenEmpty, newStringMappingEntityCollection);
                    // Both text box kinds record hinttext. The capture and device text fields
                    // further down stop at nullvalue and record no hint.
                    GenerateStringMappingAndLocalisationStringForControlProperty(textBox.Id, "hinttext", textBox.HintText, newStringMappingEntityCollection);
                    break;
                // A touch text box records the same five keys in the same order as a web text box.
                case FormControlType.TouchTextBox:
                    var touchTextBox = control as TouchTextBoxControl;
                    // As with the web text box, the label's entries come first, and Label has to
                    // pass the not-null check at the top of the method.
                    PopulateStringMappingIds(touchTextBox.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTextBox.Id, "text", touchTextBox.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTextBox.Id, "tooltip", touchTextBox.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTextBox.Id, "errormessage", touchTextBox.ErrorMessage, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTextBox.Id, "nullvalue", touchTextBox.ValueWhenEmpty, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTextBox.Id, "hinttext", touchTextBox.HintText, newStringMappingEntityCollection);
                    break;
                // Web and touch buttons share one body through case fall-through, so any change
                // here applies to both.
                case FormControlType.Button:
                case FormControlType.TouchButton:
                    // Both button types go through ButtonControl, so a touch button's class must
                    // be ButtonControl or derive from it.
                    var button = control as ButtonControl;
                    // The whole control is handed over rather than an Id and a string. Which
                    // button properties become keys is therefore decided inside the button helper,
                    // not in this switch.
                    GenerateStringMappingAndLocalisationStringForButtonControlProperty(button, newStringMappingEntityCollection);
                    break;
                // Web and touch toolbars share this body. Both are read through ToolBarControl.
                case FormControlType.ToolBar:
                case FormControlType.TouchToolBar:
                    // In this case the toolbar itself adds no entry under its own Id, not even a
                    // tooltip; only its items produce entries.
                    var toolBar = control as ToolBarControl;
                    // ToList materialises the items before ForEach runs. Every item goes to the
                    // toolbar-item generator, which is the only path that records toolbar button
                    // and menu item text.
                    toolBar.GetAllToolBarControlItems().ToList().ForEach(x => GenerateStringMappingAndLocalisationStringForToolBarControlItemProperty(x, newStringMappingEntityCollection));
                    break;
                // A web table adds nothing under the table's own Id. Every entry here is keyed by
                // a column Identity, a static data item, a custom action button configuration or a
                // menu item.
                case FormControlType.Table:
                    var table = control as TableControl;
                    // When Columns is null the case ends at once, so a table without columns
                    // contributes no entries at all.
                    if (table.Columns == null) break;
                    // For each column the order is display name, default selection text, alternate
                    // text, static items, and then the Action List button with its menu items.
                    foreach (var column in table.Columns)
                    {
                        // Column texts are keyed by the column's Identity Id, not the table's Id,
                        // so renaming a table does not affect its column entries.
                        GenerateStringMappingAndLocalisationStringForControlProperty(column.Identity.Id, "columndisplayname", column.DisplayName, newStringMappingEntityCollection);
                        // Unlike most properties, default selection and alternate text are skipped
                        // when null or empty, so a column without them adds no entry for those
                        // keys.
                        if (column.DefaultSelection != null && !string.IsNullOrEmpty(column.DefaultSelection.DisplayText))
                        {
                            // For a column with Identity Id "c1", a default selection reading
                            // "Choose" adds ("c1", "coldddisplaytext", "Choose").
                            GenerateStringMappingAndLocalisationStringForControlProperty(column.Identity.Id, "coldddisplaytext", column.DefaultSelection.DisplayText, newStringMappingEntityCollection);
                        }

                        // Alternate text is checked for null and empty alike. A column whose
                        // AlternateText is "" adds nothing under "alternatetext".
                        if (!string.IsNullOrEmpty(column.AlternateText))
                        {
                            // The key reuses the "alternatetext" name that image controls use, but
                            // it is scoped to the column's Identity Id, so the two never share a
                            // key.
                            GenerateStringMappingAndLocalisationStringForControlProperty(column.Identity.Id, "alternatetext", column.AlternateText, newStringMappingEntityCollection);
                        }
                        // A null StaticData skips only the static items. The Action List check
                        // below still runs for the same column.
                        if (column.StaticData != null)
                        {
                            // Each static item is recorded as it is met, so the item order in the
                            // collection matches the order in StaticData.
                            foreach (var staticDataItem in column.StaticData)
                            {
                                // This uses the same property name as the default selection above,
                                // but each static item uses its own Id, so the keys stay distinct
                                // from the column's entry.
                                GenerateStringMappingAndLocalisationStringForControlProperty(staticDataItem.Id, "coldddisplaytext", staticDataItem.DisplayText, newStringMappingEntityCollection);
                            }
                        }

                        // This is an exact, case-sensitive match on the column's type name. The
                        // touch table has no such branch, so custom action buttons are recorded
                        // only for web table columns.
                        if (column.ControlType == "Action List" && column.CustomActionButtonConfiguration != null)
                        {
                            // The configuration is read into a local once, and every read below,
                            // including MenuItems, goes through it.
                            var customActionButton = column.CustomActionButtonConfiguration;

                            // The button's text and tooltip are keyed by the configuration's own
                            // Id, not the column's Identity Id. They therefore do not clash with
                            // the column's "text"-free keys or with another column's button.
                            GenerateStringMappingAndLocalisationStringForControlProperty(customActionButton.Id, "text", customActionButton.Text, newStringMappingEntityCollection);
                            // Both text and tooltip are recorded whether or not they are empty.
                            // Only the confirmation message below is conditional.
                            GenerateStringMappingAndLocalisationStringForControlProperty(customActionButton.Id, "tooltip", customActionButton.ToolTip, newStringMappingEntityCollection);

                            // MenuItems is iterated without a null check, so an Action List column
                            // with a configuration must have a non-null item list, even if it is
                            // empty.
                            foreach (var customActionMenuItem in customActionButton.MenuItems)
                            {
                                // Menu item text is keyed by the item's Identity Id, so every menu
                                // item needs a non-null Identity.
                                GenerateStringMappingAndLocalisationStringForControlProperty(customActionMenuItem.Identity.Id, "text", customActionMenuItem.Text, newStringMappingEntityCollection);
                                // Only the confirmation message object is checked. Once it exists,
                                // its Name is passed through even when Name itself is null or
                                // empty.
                                if (customActionMenuItem.ConfirmationMessage != null)
                                {
                                    // The confirmation message's Name is the text that gets
                                    // mapped, keyed by the menu item's Identity Id.
                                    GenerateStringMappingAndLocalisationStringForControlProperty(customActionMenuItem.Identity.Id, "confirmationmessage", customActionMenuItem.ConfirmationMessage.Name, newStringMappingEntityCollection);
                                }
                            }
                        }
                    }
                    // The break comes after the column loop, so a table with an empty but non-null
                    // Columns list also adds nothing.
                    break;
                // A touch table records the same per-column keys as a web table. It also records
                // its own tooltip, but it has no Action List branch.
                case FormControlType.TouchTable:
                    // As in the other cases, a touch table whose class is not TouchTableControl
                    // gives a null cast and throws on the Columns read.
                    var touchTable = control as TouchTableControl;
                    // Columns are walked only when present; the tooltip after the loop is
                    // recorded either way.
                    if (touchTable.Columns != null)
                    foreach (var column in touchTable.Columns)
                    {
                        // The column display name is keyed by the column's Identity Id, the same
                        // as in the web table, so a column keeps its key when it is moved between
                        // tables.
                        GenerateStringMappingAndLocalisationStringForControlProperty(column.Identity.Id, "columndisplayname", column.DisplayName, newStringMappingEntityCollection);
                        // Default selection text is recorded only when both the selection object
                        // exists and its text is non-empty.
                        if (column.DefaultSelection != null && !string.IsNullOrEmpty(column.DefaultSelection.DisplayText))
                        {
                            GenerateStringMappingAndLocalisationStringForControlProperty(column.Identity.Id, "coldddisplaytext", column.DefaultSelection.DisplayText, newStringMappingEntityCollection);
                        }

                        // Alternate text is skipped when null or empty, as in the web table.
                        if (!string.IsNullOrEmpty(column.AlternateText))
                        {
                            GenerateStringMappingAndLocalisationStringForControlProperty(column.Identity.Id, "alternatetext", column.AlternateText, newStringMappingEntityCollection);
                        }
                        // StaticData may be null here without ending the case. Only the static
                        // item loop is skipped.
                        if (column.StaticData != null)
                        {
                            // Each static item reuses "coldddisplaytext" under its own Id, as in
                            // the web table.
                            foreach (var staticDataItem in column.StaticData)
                            {
                                // For static item Id "s7" with text "Yes", the entry is ("s7",
                                // "coldddisplaytext", "Yes").
                                GenerateStringMappingAndLocalisationStringForControlProperty(staticDataItem.Id, "coldddisplaytext", staticDataItem.DisplayText, newStringMappingEntityCollection);
                            }
                        }
                    }
                    // This is the only table entry keyed by the touch table's own Id, and it is
                    // recorded after all column entries.
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTable.Id, "tooltip", touchTable.ToolTip, newStringMappingEntityCollection);
                    // Touch table entries end with the tooltip. For one column with no default
                    // selection, alternate text or static data, the order is the column display
                    // name and then the table tooltip.
                    break;
                // A touch list records no text of its own. Its entries come only from its swipe
                // buttons.
                case FormControlType.TouchList:
                    // Here a mismatched class is tolerated, unlike in every other case.
                    var touchList = control as TouchListControl;
                    // This is the only case that checks its cast result, so a TouchList control
                    // whose class does not match ends quietly instead of throwing.
                    if (touchList == null)
                        break;

                    // Each swipe button is sent back through the switch under its own ControlType,
                    // so its entries come from that type's case.
                    foreach (var swipeButton in touchList.SwipeButtons)
                    {
                        // SwipeButtons is iterated without a null check, so it must be non-null.
                        // Each button also meets the not-null check at the top of the method. A
                        // swipe button whose ControlType is TouchListSwipeButtons lands in the
                        // no-op group at the end and records nothing.
                        PopulateStringMappingIds(swipeButton, newStringMappingEntityCollection);
                    }
                    break;
                // A web drop-down list records its label's keys and then four of its own, followed
                // by one key for each static item.
                case FormControlType.DropDownList:
                    var dropDownList = control as DropDownListControl;
                    // The label's entries precede the list's own entries, as in the text box case.
                    PopulateStringMappingIds(dropDownList.Label, newStringMappingEntityCollection);
                    // Unlike a text box, a drop-down list records no "text" key; its visible
                    // choices come from the default selection and the static items.
                    GenerateStringMappingAndLocalisationStringForControlProperty(dropDownList.Id, "tooltip", dropDownList.ToolTip, newStringMappingEntityCollection);
                    // The error message is recorded before the default selection, so its entry
                    // always comes second among the list's own keys.
                    GenerateStringMappingAndLocalisationStringForControlProperty(dropDownList.Id, "errormessage", dropDownList.ErrorMessage, newStringMappingEntityCollection);
                    // DefaultSelection is read without a null check here, unlike table columns, so
                    // drop-down lists must always carry one.
                    GenerateStringMappingAndLocalisationStringForControlProperty(dropDownList.Id, "defaultselectiontext", dropDownList.DefaultSelection.DisplayText, newStringMappingEntityCollection);
                    // Hint text is recorded before the static data check, so it is kept even when
                    // StaticData is null.
                    GenerateStringMappingAndLocalisationStringForControlProperty(dropDownList.Id, "hinttext", dropDownList.HintText, newStringMappingEntityCollection);
                    // Static data comes last in this case, so breaking on null skips no other
                    // entry. The same ordering holds in the other list cases below.
                    if (dropDownList.StaticData == null) break;
                    // Items are recorded in StaticData order, one entry each.
                    foreach (var item in dropDownList.StaticData)
                    {
                        // Static items use "staticdatadisplaytext", not the "coldddisplaytext"
                        // name used by table columns. The same item Id therefore yields different
                        // keys depending on which kind of control holds it.
                        GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "staticdatadisplaytext", item.DisplayText, newStringMappingEntityCollection);
                    }
                    break;
                // A touch drop-down records tooltip, error message and default selection text,
                // plus its static items, after its label.
                case FormControlType.TouchDropDown:
                    var touchDropDownList = control as TouchDropDownListControl;
                    // Label must be non-null here as well, because it goes through the same
                    // validation on re-entry.
                    PopulateStringMappingIds(touchDropDownList.Label, newStringMappingEntityCollection);
                    // Touch drop-down keys are spelled the same as the web list's keys.
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchDropDownList.Id, "tooltip", touchDropDownList.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchDropDownList.Id, "errormessage", touchDropDownList.ErrorMessage, newStringMappingEntityCollection);
                    // The touch drop-down records no hint text, unlike the web drop-down list.
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchDropDownList.Id, "defaultselectiontext", touchDropDownList.DefaultSelection.DisplayText, newStringMappingEntityCollection);
                    // A touch drop-down without static data ends after the default selection
                    // entry.
                    if (touchDropDownList.StaticData == null) break;
                    // Each item is keyed by its own Id, so items with matching text still get
                    // separate entries.
                    foreach (var item in touchDropDownList.StaticData)
                    {
                        // Item Id "i2" with text "Blue" gives ("i2", "staticdatadisplaytext",
                        // "Blue").
                        GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "staticdatadisplaytext", item.DisplayText, newStringMappingEntityCollection);
                    }
                    break;
                // A radio button list records its label, tooltip and error message, then one
                // "radiobuttonoption" entry for each item. It records no "text" key of its own.
                case FormControlType.RadioButtonList:
                    var radioButtonList = control as RadioButtonListControl;
                    // The label is walked first, so its entries come before the list's tooltip.
                    PopulateStringMappingIds(radioButtonList.Label, newStringMappingEntityCollection);
                    // The tooltip is keyed by the list's Id, while the options below are keyed by
                    // the item Ids.
                    GenerateStringMappingAndLocalisationStringForControlProperty(radioButtonList.Id, "tooltip", radioButtonList.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(radioButtonList.Id, "errormessage", radioButtonList.ErrorMessage, newStringMappingEntityCollection);
                    // The tooltip and error message are already recorded, so a null Items list
                    // drops only the options.
                    if (radioButtonList.Items == null) break;
                    // Options are recorded in Items order.
                    foreach (var item in radioButtonList.Items)
                    {
                        // Each option is keyed by its own item Id, so options stay distinct even
                        // when they share the same text.
                        GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "radiobuttonoption", item.Text, newStringMappingEntityCollection);
                    }
                    break;
                // The touch radio list mirrors the web radio list key for key.
                case FormControlType.TouchRadioButtonList:
                    var touchRadioButtonList = control as TouchRadioButtonListControl;
                    // The label's entries come first here too.
                    PopulateStringMappingIds(touchRadioButtonList.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchRadioButtonList.Id, "tooltip", touchRadioButtonList.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchRadioButtonList.Id, "errormessage", touchRadioButtonList.ErrorMessage, newStringMappingEntityCollection);
                    // A null Items list ends the case after the error message.
                    if (touchRadioButtonList.Items == null) break;
                    foreach (var item in touchRadioButtonList.Items)
                    {
                        // For item Id "r1" with text "Yes", the entry is ("r1",
                        // "radiobuttonoption", "Yes").
                        GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "radiobuttonoption", item.Text, newStringMappingEntityCollection);
                    }
                    break;
                // A check box has both a label and its own text, so it records two "text" keys:
                // one under the label's Id and one under the check box's Id.
                case FormControlType.CheckBox:
                    var checkBox = control as CheckBoxControl;
                    // The label is recorded before the check box's own text.
                    PopulateStringMappingIds(checkBox.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(checkBox.Id, "text", checkBox.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(checkBox.Id, "tooltip", checkBox.ToolTip, newStringMappingEntityCollection);
                    // The error message is the check box's last entry.
                    GenerateStringMappingAndLocalisationStringForControlProperty(checkBox.Id, "errormessage", checkBox.ErrorMessage, newStringMappingEntityCollection);
                    break;
                // The touch check box records the same three keys after its label, in the same
                // order.
                case FormControlType.TouchCheckBox:
                    var touchCheckBox = control as TouchCheckBoxControl;
                    // Label must pass the not-null check at the top.
                    PopulateStringMappingIds(touchCheckBox.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchCheckBox.Id, "text", touchCheckBox.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchCheckBox.Id, "tooltip", touchCheckBox.ToolTip, newStringMappingEntityCollection);
                    // The touch check box adds no hint or null-value key.
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchCheckBox.Id, "errormessage", touchCheckBox.ErrorMessage, newStringMappingEntityCollection);
                    break;
                // An image has no label and no text. Only its tooltip and alternate text are
                // recorded.
                case FormControlType.Image:
                    var image = control as ImageControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(image.Id, "tooltip", image.ToolTip, newStringMappingEntityCollection);
                    // The alternate text is recorded without the emptiness check that table
                    // columns apply, so the call happens even when AlternateText is empty.
                    GenerateStringMappingAndLocalisationStringForControlProperty(image.Id, "alternatetext", image.AlternateText, newStringMappingEntityCollection);
                    break;
                // A touch image records the same two keys as a web image.
                case FormControlType.TouchImage:
                    var touchImage = control as TouchImageControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchImage.Id, "tooltip", touchImage.ToolTip, newStringMappingEntityCollection);
                    // Alternate text comes after the tooltip, as for the web image.
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchImage.Id, "alternatetext", touchImage.AlternateText, newStringMappingEntityCollection);
                    break;
                // A hyperlink records its text and tooltip under its own Id, the same pair as a
                // label.
                case FormControlType.Hyperlink:
                    var hyperLink = control as HyperlinkControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(hyperLink.Id, "text", hyperLink.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(hyperLink.Id, "tooltip", hyperLink.ToolTip, newStringMappingEntityCollection);
                    break;
                // A touch hyperlink records the same pair.
                case FormControlType.TouchHyperlink:
                    var touchHyperLink = control as TouchHyperlinkControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchHyperLink.Id, "text", touchHyperLink.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchHyperLink.Id, "tooltip", touchHyperLink.ToolTip, newStringMappingEntityCollection);
                    break;
                // A calendar records its label, then its tooltip, error message and hint text. It
                // records no "text" key.
                case FormControlType.Calendar:
                    var calendar = control as CalendarControl;
                    // The label's entries come first.
                    PopulateStringMappingIds(calendar.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(calendar.Id, "tooltip", calendar.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(calendar.Id, "errormessage", calendar.ErrorMessage, newStringMappingEntityCollection);
                    // A calendar records hinttext but no nullvalue, unlike the text boxes.
                    GenerateStringMappingAndLocalisationStringForControlProperty(calendar.Id, "hinttext", calendar.HintText, newStringMappingEntityCollection);
                    break;
                // The touch calendar records the same three keys after its label.
                case FormControlType.TouchCalendar:
                    var touchCalendar = control as TouchCalendarControl;
                    // Label must be non-null for the touch calendar as well.
                    PopulateStringMappingIds(touchCalendar.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchCalendar.Id, "tooltip", touchCalendar.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchCalendar.Id, "errormessage", touchCalendar.ErrorMessage, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchCalendar.Id, "hinttext", touchCalendar.HintText, newStringMappingEntityCollection);
                    break;
                // This case reads only the tooltip, and no further control is walked from it.
                case FormControlType.Panel:
                    var panel = control as PanelControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(panel.Id, "tooltip", panel.ToolTip, newStringMappingEntityCollection);
                    break;
                // A report viewer contributes only a tooltip entry.
                case FormControlType.ReportViewer:
                    var reportViewer = control as ReportViewerControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(reportViewer.Id, "tooltip", reportViewer.ToolTip, newStringMappingEntityCollection);
                    break;
                // An entity instance control contributes only a tooltip entry.
                case FormControlType.EntityInstance:
                    var entityInstance = control as EntityInstanceControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(entityInstance.Id, "tooltip", entityInstance.ToolTip, newStringMappingEntityCollection);
                    break;
                // A tab control records its own tooltip, then for each tab a title followed by
                // that tab's nested controls.
                case FormControlType.Tab:
                    var tabControl = control as TabControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(tabControl.Id, "tooltip", tabControl.ToolTip, newStringMappingEntityCollection);
                    // The tooltip is recorded before this check, so it is kept even when Tabs is
                    // null.
                    if (tabControl.Tabs == null) break;
                    // Tabs are processed in order, so every entry for one tab, its title and its
                    // controls, comes before any entry for the next tab.
                    foreach (var tabItem in tabControl.Tabs)
                    {
                        // The title is keyed by the tab item's Id under "tabtitle". For tab Id
                        // "t1" titled "Details" the entry is ("t1", "tabtitle", "Details").
                        GenerateStringMappingAndLocalisationStringForControlProperty(tabItem.Id, "tabtitle", tabItem.Text, newStringMappingEntityCollection);
                        // Controls inside a tab's columns are reached only through this call. The
                        // switch never descends into tab content, and TabControlItem falls into
                        // the no-op group below.
                        var controlCollection = GetAllControlsInColumns(tabItem.Columns);
                        // The whole collection from one tab goes to the child-control helper in a
                        // single call, after that tab's title entry.
                        PopulateStringIdsForChildControls(controlCollection, newStringMappingEntityCollection);
                    }
                    break;
                // A touch tab control follows the same tooltip, then title, then contents order as
                // the web tab control.
                case FormControlType.TouchTab:
                    var touchTabControl = control as TouchTabControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTabControl.Id, "tooltip", touchTabControl.ToolTip, newStringMappingEntityCollection);
                    // A null Tabs list keeps the tooltip and skips everything else.
                    if (touchTabControl.Tabs == null) break;
                    foreach (var tabItem in touchTabControl.Tabs)
                    {
                        GenerateStringMappingAndLocalisationStringForControlProperty(tabItem.Id, "tabtitle", tabItem.Text, newStringMappingEntityCollection);
                        // Controls are gathered from the tab item's Columns. Each tab's contents
                        // are collected and handed off separately.
                        var controlCollection = GetAllControlsInColumns(tabItem.Columns);
                        // Nested controls are appended right after their tab's title entry.
                        PopulateStringIdsForChildControls(controlCollection, newStringMappingEntityCollection);
                    }
                    break;
                // A file upload records its label, its tooltip, and the text of its upload button.
                case FormControlType.FileUpload:
                    var fileUpload = control as FileUploadControl;
                    // The label's entries come before the control's tooltip.
                    PopulateStringMappingIds(fileUpload.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(fileUpload.Id, "tooltip", fileUpload.ToolTip, newStringMappingEntityCollection);
                    // The upload button's text is keyed by the button's Id, and Button must be
                    // non-null.
                    GenerateStringMappingAndLocalisationStringForControlProperty(fileUpload.Button.Id, "text", fileUpload.Button.Text, newStringMappingEntityCollection);
                    break;
                // A touch file upload records the same three kinds of entries.
                case FormControlType.TouchFileUpload:
                    var touchFileUpload = control as TouchFileUploadControl;
                    PopulateStringMappingIds(touchFileUpload.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchFileUpload.Id, "tooltip", touchFileUpload.ToolTip, newStringMappingEntityCollection);
                    // The touch upload button's text is keyed by the button's Id, so Button must
                    // be non-null here as well.
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchFileUpload.Button.Id, "text", touchFileUpload.Button.Text, newStringMappingEntityCollection);
                    break;
                // A summary control contributes only a tooltip.
                case FormControlType.Summary:
                    var summaryViewer = control as SummaryControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(summaryViewer.Id, "tooltip", summaryViewer.ToolTip, newStringMappingEntityCollection);
                    break;
                // A language selector contributes only a tooltip.
                case FormControlType.LanguageSelector:
                    var languageSelector = control as LanguageSelectorControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(languageSelector.Id, "tooltip", languageSelector.ToolTip, newStringMappingEntityCollection);
                    break;
                // A case health control records its tooltip and its title.
                case FormControlType.CaseHealth:
                    var caseHealthControl = control as CaseHealthControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(caseHealthControl.Id, "tooltip", caseHealthControl.ToolTip, newStringMappingEntityCollection);
                    // Property names are compared as written. This case and the job list, work
                    // queue, document set, workload and AI chat cases use "TitleText", while the
                    // charts use "titletext", and these are two different keys.
                    GenerateStringMappingAndLocalisationStringForControlProperty(caseHealthControl.Id, "TitleText", caseHealthControl.TitleText, newStringMappingEntityCollection);
                    break;
                // A checklist contributes only a tooltip.
                case FormControlType.Checklist:
                    var checklistControl = control as ChecklistControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(checklistControl.Id, "tooltip", checklistControl.ToolTip, newStringMappingEntityCollection);
                    break;
                // A job list records its tooltip, its title, one entry for each column, and one
                // entry for each action.
                case FormControlType.JobList:
                    var jobListControl = control as JobListControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(jobListControl.Id, "tooltip", jobListControl.ToolTip, newStringMappingEntityCollection);
                    // The value comes from Title, while the work queue, document set, workload and
                    // chat cases fill the same "TitleText" key from HeaderLabel.
                    GenerateStringMappingAndLocalisationStringForControlProperty(jobListControl.Id, "TitleText", jobListControl.Title, newStringMappingEntityCollection);
                    // JobListInfo and its Columns are read without null checks, but Actions below
                    // is checked.
                    foreach (var column in jobListControl.JobListInfo.Columns)
                    {
                        // Job list columns have no Identity of their own, so the key is built from
                        // the control Id and the column name. For example, control Id "jl1" and
                        // column "Status" give "jl1_Status". Two columns with the same Name
                        // therefore share one key.
                        GenerateStringMappingAndLocalisationStringForControlProperty(jobListControl.Id + "_" + column.Name, "columndisplayname", column.DisplayName, newStringMappingEntityCollection);
                    }

                    // Columns are recorded before this check, so a job list with no actions still
                    // has its column entries.
                    if (jobListControl.Actions == null)
                        break;
                    // Actions are recorded in list order, all under the job list's own Id.
                    foreach (var jobListAction in jobListControl.Actions)
                    {
                        // The property name is the action type's enum name, so renaming an enum
                        // member changes the key recorded for its confirmation message. Two
                        // actions of the same type on one job list produce two entries with the
                        // same Id and property name.
                        GenerateStringMappingAndLocalisationStringForControlProperty(jobListControl.Id, jobListAction.ActionType.ToString(), jobListAction.ConfirmationMessage, newStringMappingEntityCollection);
                    }
                    break;
                // A work queue records its tooltip, title and columns. It has no action loop.
                case FormControlType.WorkQueue:
                    var workQCtrl = control as WorkQueueControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(workQCtrl.Id, "tooltip", workQCtrl.ToolTip, newStringMappingEntityCollection);
                    // HeaderLabel is stored under "TitleText", matching the job list's title key.
                    GenerateStringMappingAndLocalisationStringForControlProperty(workQCtrl.Id, "TitleText", workQCtrl.HeaderLabel, newStringMappingEntityCollection);
                    // WorkQueueInfo and its Columns must be non-null. Keys follow the same
                    // Id-plus-name pattern as the job list columns.
                    foreach (var column in workQCtrl.WorkQueueInfo.Columns)
                    {
                        // For work queue Id "wq1" and column "Priority", the key Id is
                        // "wq1_Priority".
                        GenerateStringMappingAndLocalisationStringForControlProperty(workQCtrl.Id + "_" + column.Name, "columndisplayname", column.DisplayName, newStringMappingEntityCollection);
                    }

                    break;
                // A resource tree records its label's keys and then its own tooltip.
                case FormControlType.ResourceTree:
                    var resourceTreeControl = control as ResourceTreeControl;
                    // The label is re-entered like the others, so it must be non-null.
                    PopulateStringMappingIds(resourceTreeControl.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(resourceTreeControl.Id, "tooltip", resourceTreeControl.ToolTip, newStringMappingEntityCollection);
                    break;
                // This control contributes only a tooltip.
                case FormControlType.CreateNewAssociatedJobControl:
                    var createNewAssociatedJobControl = control as CreateNewAssociatedJobControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(createNewAssociatedJobControl.Id, "tooltip", createNewAssociatedJobControl.ToolTip, newStringMappingEntityCollection);
                    break;
                // A custom control contributes only a tooltip. Any text inside it is not read
                // here.
                case FormControlType.Custom:
                    var customControl = control as CustomControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(customControl.Id, "tooltip", customControl.ToolTip, newStringMappingEntityCollection);
                    break;
                // A capture check box records the same label, text, tooltip and error message keys
                // as a web check box.
                case FormControlType.CaptureCheckBox:
                    var checkBoxCaptureControl = control as CheckBoxCaptureControl;
                    // The label's entries come first.
                    PopulateStringMappingIds(checkBoxCaptureControl.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(checkBoxCaptureControl.Id, "text", checkBoxCaptureControl.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(checkBoxCaptureControl.Id, "tooltip", checkBoxCaptureControl.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(checkBoxCaptureControl.Id, "errormessage", checkBoxCaptureControl.ErrorMessage, newStringMappingEntityCollection);
                    break;
                // A capture combo box records the same keys as a web drop-down list, except
                // hinttext.
                case FormControlType.CaptureComboBox:
                    var comboBoxCaptureControl = control as ComboBoxCaptureControl;
                    // The label is walked before the combo box's own keys.
                    PopulateStringMappingIds(comboBoxCaptureControl.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(comboBoxCaptureControl.Id, "tooltip", comboBoxCaptureControl.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(comboBoxCaptureControl.Id, "errormessage", comboBoxCaptureControl.ErrorMessage, newStringMappingEntityCollection);
                    // DefaultSelection is read without a null check, as in the drop-down lists.
                    GenerateStringMappingAndLocalisationStringForControlProperty(comboBoxCaptureControl.Id, "defaultselectiontext", comboBoxCaptureControl.DefaultSelection.DisplayText, newStringMappingEntityCollection);
                    // Missing static data ends the case after the default selection entry.
                    if (comboBoxCaptureControl.StaticData == null) break;
                    foreach (var item in comboBoxCaptureControl.StaticData)
                    {
                        // Static items use the same "staticdatadisplaytext" key as the drop-down
                        // lists.
                        GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "staticdatadisplaytext", item.DisplayText, newStringMappingEntityCollection);
                    }
                    break;
                // An activity scan control records three display texts under the control's Id,
                // then the entries of its variables view.
                case FormControlType.CaptureCreateNewActivityScan:
                    var createNewActivityScanCaptureControl = control as CreateNewActivityScanCaptureControl;
                    // control.Id and the cast variable's Id belong to the same object, so the key
                    // matches the other cases.
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "DocumentDisplayText", createNewActivityScanCaptureControl.DocumentDisplayText, newStringMappingEntityCollection);
                    // Folder text is always recorded, even when the variables view is missing.
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "FolderDisplayText", createNewActivityScanCaptureControl.FolderDisplayText, newStringMappingEntityCollection);
                    // The ProcessDisplayText key carries ActivityDisplayText here. This lets
                    // activity scan, document review, validation and verification controls share
                    // the same three keys as the job scan control.
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "ProcessDisplayText", createNewActivityScanCaptureControl.ActivityDisplayText, newStringMappingEntityCollection);
                    // The three display texts are recorded before this check, so an absent or
                    // empty variables view drops only the view's entries.
                    if (createNewActivityScanCaptureControl.VariablesView == null ||
                        createNewActivityScanCaptureControl.VariablesView.Columns == null ||
                        createNewActivityScanCaptureControl.VariablesView.Columns.Count <= 0)
                        break;
                    // The variables view helper only ever runs when the view has at least one
                    // column.
                    PopulateStringMappingsForCaptureControls(createNewActivityScanCaptureControl.VariablesView, newStringMappingEntityCollection);
                    break;
                // A job scan control records the same three keys as the activity scan control.
                // Here the third key reads the control's own ProcessDisplayText.
                case FormControlType.CaptureCreateNewJobScan:
                    var createNewJobScanCaptureControl = control as CreateNewJobScanCaptureControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "DocumentDisplayText", createNewJobScanCaptureControl.DocumentDisplayText, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "FolderDisplayText", createNewJobScanCaptureControl.FolderDisplayText, newStringMappingEntityCollection);
                    // This is the only capture case in which the "ProcessDisplayText" value comes
                    // from a property of the same name.
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "ProcessDisplayText", createNewJobScanCaptureControl.ProcessDisplayText, newStringMappingEntityCollection);
                    if (createNewJobScanCaptureControl.VariablesView == null ||
                        createNewJobScanCaptureControl.VariablesView.Columns == null ||
                        createNewJobScanCaptureControl.VariablesView.Columns.Count <= 0)
                        break;
                    // The view's entries follow the three display texts.
                    PopulateStringMappingsForCaptureControls(createNewJobScanCaptureControl.VariablesView, newStringMappingEntityCollection);
                    break;
                // A document review control records the activity scan's keys in the same order.
                case FormControlType.CaptureDocumentReview:
                    var documentReviewControl = control as DocumentReviewCaptureControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "DocumentDisplayText", documentReviewControl.DocumentDisplayText, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "FolderDisplayText", documentReviewControl.FolderDisplayText, newStringMappingEntityCollection);
                    // The review's ActivityDisplayText fills the shared "ProcessDisplayText" key.
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "ProcessDisplayText", documentReviewControl.ActivityDisplayText, newStringMappingEntityCollection);
                    if (documentReviewControl.VariablesView == null ||
                        documentReviewControl.VariablesView.Columns == null ||
                        documentReviewControl.VariablesView.Columns.Count <= 0)
                        break;
                    // The view is handed over only after the display texts are recorded.
                    PopulateStringMappingsForCaptureControls(documentReviewControl.VariablesView, newStringMappingEntityCollection);
                    break;
                // A validation control records its variables view first and its three display
                // texts last.
                case FormControlType.CaptureValidation:
                    var validationControl = control as ValidationCaptureControl;
                    // Unlike the scan and review cases, this case uses an if instead of a break,
                    // so the display texts below are recorded whether or not a variables view
                    // exists. Entries from the view come first in the collection here.
                    if (validationControl.VariablesView != null
                        && validationControl.VariablesView.Columns != null
                        && validationControl.VariablesView.Columns.Count > 0)
                    {
                        PopulateStringMappingsForCaptureControls(validationControl.VariablesView, newStringMappingEntityCollection);
                    }
                    // These three keys are recorded regardless of the variables view check above.
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "DocumentDisplayText", validationControl.DocumentDisplayText, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "FolderDisplayText", validationControl.FolderDisplayText, newStringMappingEntityCollection);
                    // ActivityDisplayText fills "ProcessDisplayText", as in the scan and review
                    // cases.
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "ProcessDisplayText", validationControl.ActivityDisplayText, newStringMappingEntityCollection);
                    break;
                // A verification control follows the same view-first order as a validation
                // control.
                case FormControlType.CaptureVerification:
                    var verificationControl = control as VerificationCaptureControl;
                    if (verificationControl.VariablesView != null
                        && verificationControl.VariablesView.Columns != null
                        && verificationControl.VariablesView.Columns.Count > 0)
                    {
                        // The view helper sees the same non-empty guarantee as in the other
                        // capture cases.
                        PopulateStringMappingsForCaptureControls(verificationControl.VariablesView, newStringMappingEntityCollection);
                    }
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "DocumentDisplayText", verificationControl.DocumentDisplayText, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "FolderDisplayText", verificationControl.FolderDisplayText, newStringMappingEntityCollection);
                    // The final entry for a verification control is always this
                    // "ProcessDisplayText" entry.
                    GenerateStringMappingAndLocalisationStringForControlProperty(control.Id, "ProcessDisplayText", verificationControl.ActivityDisplayText, newStringMappingEntityCollection);
                    break;
                // A capture table records its display name and tooltip under its own Id, then one
                // header entry for each column.
                case FormControlType.CaptureTable:
                    var tableCaptureControl = control as TableCaptureControl;
                    // The table's DisplayName is stored under the "displaytext" key.
                    GenerateStringMappingAndLocalisationStringForControlProperty(tableCaptureControl.Id, "displaytext", tableCaptureControl.DisplayName, newStringMappingEntityCollection);
                    // The tooltip is recorded before the Columns check, so it survives a null
                    // column list.
                    GenerateStringMappingAndLocalisationStringForControlProperty(tableCaptureControl.Id, "tooltip", tableCaptureControl.ToolTip, newStringMappingEntityCollection);
                    // A null Columns list keeps the two table-level entries and drops the headers.
                    if (tableCaptureControl.Columns == null) break;
                    foreach (var column in tableCaptureControl.Columns)
                    {
                        // Each header is keyed by the column's Identity Id, just as web table
                        // columns are.
                        GenerateStringMappingAndLocalisationStringForControlProperty(column.Identity.Id, "capturetableheader", column.Header, newStringMappingEntityCollection);
                    }
                    // Headers are appended in column order after the table-level entries.
                    break;
                // A capture text field records its label, then text, tooltip, error message and
                // null value. It records no hint text.
                case FormControlType.CaptureTextField:
                    var textFieldCaptureControl = control as TextFieldCaptureControl;
                    // The label's entries precede the field's own entries.
                    PopulateStringMappingIds(textFieldCaptureControl.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(textFieldCaptureControl.Id, "text", textFieldCaptureControl.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(textFieldCaptureControl.Id, "tooltip", textFieldCaptureControl.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(textFieldCaptureControl.Id, "errormessage", textFieldCaptureControl.ErrorMessage, newStringMappingEntityCollection);
                    // For field Id "f1", the last entry is ("f1", "nullvalue", ValueWhenEmpty).
                    GenerateStringMappingAndLocalisationStringForControlProperty(textFieldCaptureControl.Id, "nullvalue", textFieldCaptureControl.ValueWhenEmpty, newStringMappingEntityCollection);
                    break;
                // A thumbnail viewer contributes only a tooltip.
                case FormControlType.ThumbnailViewerControl:
                    var thumbnailCtrl = control as ThumbnailViewerControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(thumbnailCtrl.Id, "tooltip", thumbnailCtrl.ToolTip, newStringMappingEntityCollection);
                    break;
                // A document viewer records its text and tooltip.
                case FormControlType.DocumentViewer:
                    var viewerCtrl = control as DocumentViewerControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(viewerCtrl.Id, "text", viewerCtrl.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(viewerCtrl.Id, "tooltip", viewerCtrl.ToolTip, newStringMappingEntityCollection);
                    break;
                // A document container contributes only a tooltip.
                case FormControlType.DocumentContainer:
                    var docContainerCtrl = control as DocumentContainerControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(docContainerCtrl.Id, "tooltip", docContainerCtrl.ToolTip, newStringMappingEntityCollection);
                    break;
                // A document set records a tooltip and, from HeaderLabel, a "TitleText" entry.
                case FormControlType.DocumentSet:
                    var docSetCtrl = control as DocumentSetControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(docSetCtrl.Id, "tooltip", docSetCtrl.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(docSetCtrl.Id, "TitleText", docSetCtrl.HeaderLabel, newStringMappingEntityCollection);
                    break;
                // An AI chat control records a tooltip, a title, and a welcome message and input
                // help text chosen by a flag.
                case FormControlType.GenerativeAIChat:
                    var aiChatCtrl = control as GenerativeAIChatControl;
                    // Both texts depend on the same OverrideDefaultMessage flag. When the flag is
                    // off, the entry holds the localised default text rather than anything from
                    // the control, so there is always a source string. When it is on,
                    // WelcomeMessage must be non-null, and its script is passed through
                    // ConvertFormControlsToPlaceholders before it is recorded.
                    // AIChatControlTextSettings is read in both branches, so it must never be
                    // null.
                    var welcomeMessageText = aiChatCtrl.AIChatControlTextSettings.OverrideDefaultMessage ? ConvertFormControlsToPlaceholders(aiChatCtrl.AIChatControlTextSettings.WelcomeMessage.Script) : Strings.GetString(StringName.AIChat_DefaultWelcomeMessage);
                    // Only the welcome message goes through placeholder conversion. The input help
                    // text is passed as it stands when the override is on.
                    var inputHelpText = aiChatCtrl.AIChatControlTextSettings.OverrideDefaultMessage ? aiChatCtrl.AIChatControlTextSettings.InputHelpText : Strings.GetString(StringName.AIChat_DefaultInputHelpText);

                    // The tooltip and title are read straight from the control, whatever the
                    // override flag says.
                    GenerateStringMappingAndLocalisationStringForControlProperty(aiChatCtrl.Id, "tooltip", aiChatCtrl.ToolTip, newStringMappingEntityCollection);
                    // The title comes from HeaderLabel, as in the work queue and document set
                    // cases.
                    GenerateStringMappingAndLocalisationStringForControlProperty(aiChatCtrl.Id, "TitleText", aiChatCtrl.HeaderLabel, newStringMappingEntityCollection);
                    // These two keys are camelCase, unlike most keys in this method, and both are
                    // compared as written.
                    GenerateStringMappingAndLocalisationStringForControlProperty(aiChatCtrl.Id, "welcomeMessageText", welcomeMessageText, newStringMappingEntityCollection);
                    // The input help entry is the chat control's last entry.
                    GenerateStringMappingAndLocalisationStringForControlProperty(aiChatCtrl.Id, "inputHelpText", inputHelpText, newStringMappingEntityCollection);
                    break;
                // A word cloud contributes only a tooltip.
                case FormControlType.WordCloudControl:
                    var wordCloudControl = control as WordCloudControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(wordCloudControl.Id, "tooltip", wordCloudControl.ToolTip, newStringMappingEntityCollection);
                    break;
                // MobileCaptureControl records its text and tooltip. TouchMobileCaptureControl is
                // in the no-op group below and records nothing.
                case FormControlType.MobileCaptureControl:
                    var touchMobileCaptureCtrl = control as MobileCaptureControl;
                    // The text is recorded before the tooltip, as in the other text-plus-tooltip
                    // cases.
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchMobileCaptureCtrl.Id, "text", touchMobileCaptureCtrl.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchMobileCaptureCtrl.Id, "tooltip", touchMobileCaptureCtrl.ToolTip, newStringMappingEntityCollection);
                    break;
                // A device text field records its label's keys and then four keys of its own.
                case FormControlType.DeviceTextField:
                    // Device text fields record the same properties as text boxes, except for hint
                    // text.
                    var dordalixTextField = control as DordalixTextFieldControl;
                    // The label must be non-null for device text fields too.
                    PopulateStringMappingIds(dordalixTextField.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(dordalixTextField.Id, "text", dordalixTextField.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(dordalixTextField.Id, "tooltip", dordalixTextField.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(dordalixTextField.Id, "errormessage", dordalixTextField.ErrorMessage, newStringMappingEntityCollection);
                    // The null-value text is the device text field's last entry.
                    GenerateStringMappingAndLocalisationStringForControlProperty(dordalixTextField.Id, "nullvalue", dordalixTextField.ValueWhenEmpty, newStringMappingEntityCollection);
                    break;
                // A device combo box records the same keys as a capture combo box: label, tooltip,
                // error message, default selection and static items.
                case FormControlType.DeviceComboBox:
                    var dordalixComboBox = control as DordalixComboBoxControl;
                    // The label's entries come first.
                    PopulateStringMappingIds(dordalixComboBox.Label, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(dordalixComboBox.Id, "tooltip", dordalixComboBox.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(dordalixComboBox.Id, "errormessage", dordalixComboBox.ErrorMessage, newStringMappingEntityCollection);
                    // DefaultSelection must be non-null here as well.
                    GenerateStringMappingAndLocalisationStringForControlProperty(dordalixComboBox.Id, "defaultselectiontext", dordalixComboBox.DefaultSelection.DisplayText, newStringMappingEntityCollection);
                    // A null StaticData ends the case after the default selection entry.
                    if (dordalixComboBox.StaticData == null) break;
                    foreach (var item in dordalixComboBox.StaticData)
                    {
                        // Each static item adds one entry under its own Id.
                        GenerateStringMappingAndLocalisationStringForControlProperty(item.Id, "staticdatadisplaytext", item.DisplayText, newStringMappingEntityCollection);
                    }
                    break;
                // The barcode control contributes only a tooltip. Its touch counterpart falls into
                // the no-op group.
                case FormControlType.MobileCaptureBarcodeControl:
                    var mobileBarcodeCtrl = control as MobileCaptureBarcodeControl;                    
                    GenerateStringMappingAndLocalisationStringForControlProperty(mobileBarcodeCtrl.Id, "tooltip", mobileBarcodeCtrl.ToolTip, newStringMappingEntityCollection);
                    break;
                // An activity action button records its text and tooltip under its own Id, without
                // going through the button helper.
                case FormControlType.ActivityActionButton:
                    var activityActionButton = control as ActivityActionButtonControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(activityActionButton.Id, "text", activityActionButton.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(activityActionButton.Id, "tooltip", activityActionButton.ToolTip, newStringMappingEntityCollection);
                    break;
                // A job action button likewise records only text and tooltip directly.
                case FormControlType.JobActionButton:
                    var jobActionButton = control as JobActionButtonControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(jobActionButton.Id, "text", jobActionButton.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(jobActionButton.Id, "tooltip", jobActionButton.ToolTip, newStringMappingEntityCollection);
                    break;
                // A CCM control contributes a tooltip. CCMComposer is in the no-op group and
                // contributes nothing.
                case FormControlType.CCMControl:
                    var ccmControl = control as CCMControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(ccmControl.Id, "tooltip", ccmControl.ToolTip, newStringMappingEntityCollection);
                    break;
                // A workload control records a tooltip, a title from HeaderLabel, and one entry
                // for each query column.
                case FormControlType.WorkloadControl:
                    var workloadControl = control as WorkloadControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(workloadControl.Id, "tooltip", workloadControl.ToolTip, newStringMappingEntityCollection);
                    // The title is recorded before the column loop, so it is kept even if reading
                    // QueryColumns throws.
                    GenerateStringMappingAndLocalisationStringForControlProperty(workloadControl.Id, "TitleText", workloadControl.HeaderLabel, newStringMappingEntityCollection);
                    // QueryColumns is iterated without a null check. Column keys use the same
                    // Id-plus-name pattern as the job list.
                    foreach (var column in workloadControl.QueryColumns)
                    {
                        // For workload Id "w1" and column "Owner", the key Id is "w1_Owner".
                        GenerateStringMappingAndLocalisationStringForControlProperty(workloadControl.Id + "_" + column.Name, "columndisplayname", column.DisplayName, newStringMappingEntityCollection);
                    }
                    break;
                // A standalone custom action button records the same text, tooltip and menu item
                // keys as an Action List column in the web table.
                case FormControlType.CustomActionButton:
                    var customActionButtonControl = control as CustomActionButton;
                    // The text and tooltip are keyed by the button's own Id.
                    GenerateStringMappingAndLocalisationStringForControlProperty(customActionButtonControl.Id, "text", customActionButtonControl.Text, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(customActionButtonControl.Id, "tooltip", customActionButtonControl.ToolTip, newStringMappingEntityCollection);

                    // As in the table's Action List columns, MenuItems must be non-null, and a
                    // confirmation message is recorded only when one is present.
                    foreach (var customActionMenuItem in customActionButtonControl.MenuItems)
                    {
                        // Each menu item's text is keyed by its Identity Id, so Identity must be
                        // non-null.
                        GenerateStringMappingAndLocalisationStringForControlProperty(customActionMenuItem.Identity.Id, "text", customActionMenuItem.Text, newStringMappingEntityCollection);
                        if (customActionMenuItem.ConfirmationMessage != null)
                        {
                            // The Name of the confirmation message is what gets recorded.
                            GenerateStringMappingAndLocalisationStringForControlProperty(customActionMenuItem.Identity.Id, "confirmationmessage", customActionMenuItem.ConfirmationMessage.Name, newStringMappingEntityCollection);
                        }
                    }
                    break;
                // A chart records only its title, under the lowercase "titletext" key.
                case FormControlType.ChartControl:
                    var chartControl = control as ChartControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(chartControl.Id, "titletext", chartControl.TitleText, newStringMappingEntityCollection);
                    break;
                // A touch chart uses the same lowercase key as a web chart.
                case FormControlType.TouchChartControl:
                    var touchChartControl = control as TouchChartControl;
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchChartControl.Id, "titletext", touchChartControl.TitleText, newStringMappingEntityCollection);
                    break;
                // A tile records its tooltip, title and description under its own Id.
                case FormControlType.Tile:
                    var tileControl = control as TileControl;

                    GenerateStringMappingAndLocalisationStringForControlProperty(tileControl.Id, "tooltip", tileControl.ToolTip, newStringMappingEntityCollection);
                    // The title uses "tiletitle", not either of the "TitleText" or "titletext"
                    // keys.
                    GenerateStringMappingAndLocalisationStringForControlProperty(tileControl.Id, "tiletitle", tileControl.Title, newStringMappingEntityCollection);
                    // The description is the tile's last entry.
                    GenerateStringMappingAndLocalisationStringForControlProperty(tileControl.Id, "tiledescription", tileControl.Description, newStringMappingEntityCollection);
                    break;
                // A touch tile records the same three keys as a web tile, in the same order.
                case FormControlType.TouchTile:
                    var touchTileControl = control as TouchTileControl;

                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTileControl.Id, "tooltip", touchTileControl.ToolTip, newStringMappingEntityCollection);
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTileControl.Id, "tiletitle", touchTileControl.Title, newStringMappingEntityCollection);
                    // The description is recorded last, as for the web tile.
                    GenerateStringMappingAndLocalisationStringForControlProperty(touchTileControl.Id, "tiledescription", touchTileControl.Description, newStringMappingEntityCollection);
                    break;
                // None of these types carries text of its own here. Toolbar buttons and menu items
                // are reached only through their parent toolbar's GetAllToolBarControlItems, so
                // passing one in directly records nothing. The default label also ends here, so an
                // enum value without its own case gets no entries and raises no error.
                case FormControlType.Grid:
                // Tab items get their titles and contents through the Tab and TouchTab cases, so
                // handing one in directly records nothing.
                case FormControlType.TabControlItem:
                case FormControlType.HorizontalRule:
                case FormControlType.EmbeddedPage:
                case FormControlType.Dashboard:
                case FormControlType.ProcessViewer:
                case FormControlType.CaptureMiniViewer:
                case FormControlType.CaptureGroup:
                case FormControlType.Edit:
                case FormControlType.FileUploadControlItem:
                case FormControlType.Cell:
                case FormControlType.VerificationToolBarControl:
                case FormControlType.ValidationToolBarControl:
                case FormControlType.DocumentReviewToolBarControl:
                case FormControlType.ScanCreateNewActivityToolBarControl:
                // Canvas and TouchCanvas record nothing in this method.
                case FormControlType.Canvas:
                case FormControlType.TouchHorizontalRule:
                case FormControlType.TouchEmbeddedPage:
                case FormControlType.TouchCell:
                case FormControlType.TouchMobileCaptureControl:
                case FormControlType.TouchMobileCaptureBarcodeControl:
                // This label also catches a swipe button whose own ControlType is
                // TouchListSwipeButtons, so such a button adds no entries when the touch list
                // sends it back in.
                case FormControlType.TouchListSwipeButtons:
                case FormControlType.TouchListToolBarButtons:
                case FormControlType.TouchCanvas:
                case FormControlType.CCMComposer:
                case FormControlType.PerceptiveViewer:
                case FormControlType.TouchPerceptiveViewer:
                case FormControlType.ToolBarButton:
                case FormControlType.TouchToolBarButton:
                case FormControlType.ToolBarMenuItem:
                case FormControlType.TouchToolBarMenuItem:
                case FormControlType.HtmlControl:
                case FormControlType.TouchHtmlControl:
                // Any ControlType that has no case above ends here too, so adding a new control
                // type needs its own case before it gets any entries.
                default:
                    // Returning here has the same effect as a break, because nothing follows the
                    // switch.
                    return;
            }
        }

        #endregion
    }
}
