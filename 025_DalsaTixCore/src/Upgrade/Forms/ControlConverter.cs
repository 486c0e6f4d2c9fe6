/*
 * Converts the controls of a legacy form definition, read as field groups of fields, into control
 * objects of the form model. GetFormControlData is the entry point. It maps the legacy type string
 * with GetFormControlType, creates the control through the factory and hands it to one Upgrade
 * method per type, which copies text, fonts, colours, labels and custom properties. Panels,
 * sections and tabs do not become plain controls. They scan every field group of the entity for
 * fields whose panel or tab id points at them and call GetFormControlData again for each, so
 * nesting is handled by recursion. Layout goes straight into the columns, rows and cells of the
 * form or tab item, and child conversions that return null are recorded as unsupported-control
 * warnings in the shared import output.
 */
#region Using

using System;
using System.Xml;
using System.Globalization;

using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Nodes;

using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using FieldFilterInfo = DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo;

#endregion Using

namespace DalsaTix.Core.Upgrade.Forms
{
    /// <summary>
    /// The class holds only static helpers and no fields, so all state lives in the form, entity
    /// and import output objects that callers pass in and that these methods change in place.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
    public static class ControlConverter
    {
        #region Public Static Methods

        /// <summary>
        /// Maps a lowercase legacy type string to a control type using exact, case-sensitive
        /// matches. Anything unknown, including null, falls to CustomCustomControl, which
        /// GetFormControlData treats as unsupported. Several legacy names share one target: button
        /// and imagebutton, table and gridview, panel and section, sppentity and sppentityinstance.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed")]
        public static FormControlType GetFormControlType(string controlType, string customControlType)
        {
            // LOOKUP table control
            switch (controlType)
            {
                case "label":
                    return FormControlType.LabelControl;
                case "edit":
                    return FormControlType.TextBoxControl;
                case "calendar":
                    return FormControlType.CalendarControl;
                case "button":
                case "imagebutton":
                    return FormControlType.ButtonControl;
                case "image":
                    return FormControlType.ImageControl;
                case "dropdown":
                    return FormControlType.DropDownListControl;
                case "checkbox":
                    return FormControlType.CheckBoxControl;
                case "table":
                case "gridview":
                    return FormControlType.TableControl;
                case "radiobuttonlist":
                    return FormControlType.RadioButtonListControl;
                case "panel":
                case "section":
                    return FormControlType.PanelControl;
                case "tab":
                    return FormControlType.Tab;
                case "hyperlink":
                    return FormControlType.HyperlinkControl;
                case "horizontalrule":
                    return FormControlType.HorizontalRuleControl;
                case "embedwebpage":
                    return FormControlType.EmbeddedPageControl;
                case "sppentity":
                case "sppentityinstance":
                    return FormControlType.EntityInstanceControl;
                // For formcustomcontrol the second argument decides the result. It is compared
                // against fully qualified legacy type names, so the CheckList entry yields
                // ChecklistControl, and any other name or null keeps CustomCustomControl.
                case "formcustomcontrol":
                    {
                        FormControlType returnControlType = FormControlType.CustomCustomControl;
                        if (customControlType == "Singularity.Spp.WebControls.FileUpload.FileUpload")
                            returnControlType = FormControlType.FileUpload;
                        else if (customControlType == "Singularity.Spp.WebControls.LanguageSelector.LanguageSelector")
                            returnControlType = FormControlType.LanguageSelectorControl;
                        else if (customControlType == "Singularity.Spp.WebControls.CaseHealth.CaseHealth")
                            returnControlType = FormControlType.CaseHealthControl;
                        else if (customControlType == "Singularity.Spp.WebControls.ProcessViewer.ProcessViewer")
                            returnControlType = FormControlType.ProcessViewerControl;
                        else if (customControlType == "Singularity.Spp.WebControls.CheckList.CheckList")
                            returnControlType = FormControlType.ChecklistControl;
                        else if (customControlType == "Singularity.Spp.WebControls.WorkQueue.WorkQueue")
                            returnControlType = FormControlType.WorkQueueControl;
                        else if (customControlType == "Singularity.Spp.WebControls.JobList.JobList")
                            returnControlType = FormControlType.JobListControl;
                        else if (customControlType == "Singularity.Spp.WebControls.WorkspaceSummary.WorkspaceSummary")
                            returnControlType = FormControlType.WorkspaceSummaryControl;
                        return returnControlType;
                    }
                // Unlisted legacy types end up here, and so does a value such as 'Label' with a
                // capital letter, because the string switch compares ordinally.
                default:
                    return FormControlType.CustomCustomControl;
            }
        }

        /// <summary>
        /// Converts one legacy field (with the label attached to it, if any) to the control of its
        /// type. Panels and sections are added to the form, or to the tab item, as rows of their
        /// own and give no control; an unsupported control type gives null too.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed")]
        public static FormControl GetFormControlData(DalsaTix.Core.Model.Forms.Form form, DalsaTix.Core.Model.DAS.fieldgroup fieldGroup, DalsaTix.Core.Model.DAS.field control, DalsaTix.Core.Model.DAS.field attachedLabel, DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity, FormsImportOutput formsImportOutput, TabControlItem tabControlItem)
        {
            // Panels and sections never become a FormControl. Their fieldid is copied into text,
            // and they are laid out as a new row of the target column with their children
            // converted inside that row's cell. Returning null tells the caller there is no
            // control to place.
            if (control.properties.type == "panel" || control.properties.type == "section")
            {
                control.text = control.fieldid;
                UpgradePanelControl(form, control, sfdlEntity, formsImportOutput, tabControlItem);
                return null;
            }

            FormControlType formControlType = GetFormControlType(control.properties.type, control.properties.customtype);
            // WorkspaceSummaryControl is recognised by GetFormControlType but dropped here like
            // unknown custom controls. Both return null, and the error helpers in this class then
            // record an unsupported-control warning.
            if (formControlType == FormControlType.CustomCustomControl || formControlType == FormControlType.WorkspaceSummaryControl)
            {
                return null;
            }

            // The factory picks the concrete control class from the type. Every Upgrade method
            // below casts with 'as' and uses the result without a null check, so the type passed
            // here and the case chosen in the switch must stay in step.
            FormControl formControl = DalsaTix.Core.Model.Factories.FormControlFactory.CreateControl(form.FormIdentity, formControlType);
            // The control name is the legacy fieldid, the same value that panel and tab children
            // compare their panelid or tabname against.
            formControl.Name = control.fieldid;
            // Every type that gets past the null checks above has a case here. A type added to
            // GetFormControlType without a case is still returned, but with only its factory
            // defaults and its name.
            switch (formControlType)
            {
                case FormControlType.LabelControl:
                    UpgradeLabelControl(control, formControl);
                    break;
                case FormControlType.TextBoxControl:
                    UpgradeTextBoxControl(form.FormIdentity, control, attachedLabel, formControl);
                    break;
                case FormControlType.CalendarControl:
                    UpgradeCalendarControl(form.FormIdentity, control, attachedLabel, formControl);
                    break;
                case FormControlType.ButtonControl:
                    UpgradeButtonControl(control, formControl);
                    break;
                case FormControlType.ImageControl:
                    UpgradeImageControl(control, formControl);
                    break;
                case FormControlType.DropDownListControl:
                    UpgradeDropdownListControl(form.FormIdentity, control, attachedLabel, formControl);
                    break;
                case FormControlType.CheckBoxControl:
                    UpgardeCheckboxControl(form.FormIdentity, control, attachedLabel, formControl);
                    break;
                case FormControlType.TableControl:
                    // Tables need the form itself so that column commands can be resolved to form
                    // action identities.
                    UpgradeTableControl(control, formControl, form);
                    break;
                case FormControlType.RadioButtonListControl:
                    UpgradeRadioButtonListControl(form.FormIdentity, control, attachedLabel, formControl);
                    break;
                case FormControlType.Tab:
                    // Tabs need the entity and the import output because they convert their own
                    // child fields recursively and report the ones that fail.
                    UpgradeTabControl(form, control, formControl, sfdlEntity, formsImportOutput);
                    break;
                case FormControlType.HyperlinkControl:
                    UpgradeHyperLinkControl(control, formControl);
                    break;
                case FormControlType.HorizontalRuleControl:
                    UpgradeHorizontalRuleControl(control, formControl);
                    break;
                case FormControlType.EmbeddedPageControl:
                    UpgradeEmbeddedPageControl(control, formControl);
                    break;
                case FormControlType.EntityInstanceControl:
                    UpgradeEntityInstanceControl(control, formControl);
                    break;
                case FormControlType.FileUpload:
                    UpgradeFileUploadControl(form.FormIdentity, control, formControl);
                    break;
                case FormControlType.LanguageSelectorControl:
                    UpgradeLanguageSelectorControl(control, formControl);
                    break;
                case FormControlType.CaseHealthControl:
                    UpgradeCaseHealthControl(control, formControl);
                    break;
                case FormControlType.ProcessViewerControl:
                    UpgradeProcessViewerControl(control, formControl);
                    break;
                case FormControlType.ChecklistControl:
                    UpgradeChecklistControl(control, formControl);
                    break;
                case FormControlType.WorkQueueControl:
                    // Only the work-queue upgrade receives the import output, so that it can warn
                    // about work-queue definitions the server reports as missing.
                    UpgradeWorkQueueControl(control, formControl, formsImportOutput);
                    break;
                case FormControlType.JobListControl:
                    UpgradeJobListControl(control, formControl);
                    break;
            }

            return formControl;
        }

        /// <summary>
        /// Lays out a panel as one new row with one cell at the end of the first column of the
        /// form, or of the tab item when one is given. It then fills the cell with every field
        /// whose panelid equals this panel's fieldid, ignoring case. The form's or tab item's
        /// Columns must hold at least one column, or indexing [0] throws.
        /// </summary>
        static void UpgradePanelControl(DalsaTix.Core.Model.Forms.Form form, DalsaTix.Core.Model.DAS.field control, DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity, FormsImportOutput formsImportOutput, TabControlItem tabControlItem)
        {
            FormColumn formcolumn = form.Columns[0];

            if (tabControlItem != null)
            {
                formcolumn = tabControlItem.Columns[0];
            }

            Row newRow = new Row();

            // DisplayIndex is the row count before Add, so indices run 0, 1, 2 in insertion order.
            // For example, a column that already has 3 rows gives the new row index 3.
            newRow.DisplayIndex = formcolumn.Rows.Count;

            // Rows are 3.5 narrower than their column and cells 3.5 narrower than their row. A
            // 400-wide column therefore gives a 396.5 row and a 393 cell. AddColumn, AddRow and
            // AddCell use the same inset for tab layouts.
            newRow.Width = formcolumn.Width - 3.5;

            // The row starts at a fixed height of 20 and the cell copies it, while the cell also
            // carries its own MinHeight of 25.
            newRow.Height = 20;

            // The row joins the column before its cell is built, so nested panels converted below
            // append their own rows after this one in the same column rather than inside this
            // panel's cell.
            formcolumn.Rows.Add(newRow);

            Cell newCell = new Cell();

            newCell.Name = control.fieldid;

            newCell.DisplayIndex = newRow.Cells.Count;

            newCell.Height = newRow.Height;

            newCell.Width = newRow.Width - 3.5;

            newCell.MinHeight = 25;

            newCell.Orientation = (short)FormCellOrientation.Vertical;

            newCell.Collapsible = control.properties.collapsible;

            newCell.Collapsed = control.properties.collapsed;

            // A missing colour gives an opaque white background instead of leaving the property
            // unset. Named and six-digit hex colours are translated by ColorConverter.
            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                newCell.BackgroundColor = ColorConverter(control.properties.colour);
            }
            else
            {
                newCell.BackgroundColor = "#FFFFFFFF";
            }            

            // A panel is hidden when its visible flag is false or its cardinality is exactly
            // 'Hidden'. The comparison is case-sensitive, so 'hidden' in lower case stays visible.
            if (!(control.properties.visible) || control.properties.cardinality == "Hidden")
            {
                newCell.Visible = false;
            }
            else
            {
                newCell.Visible = true;
            }          

            // With no data elements no CellControls collection is created here, and the cell keeps
            // whatever the Cell constructor gives it.
            if (sfdlEntity.dataelements != null)
            {
                newCell.CellControls = new FormControlCollection();

                // Each panel scans every field group of the whole entity, so membership depends
                // only on panelid, not on position in the legacy data. Converting N panels over M
                // groups therefore costs N times M checks.
                foreach (DalsaTix.Core.Model.DAS.fieldgroup fieldGroup in sfdlEntity.dataelements)
                {
                    FormControl panelControlData = null;

                    // A group of one field is a control with no label.
                    if (fieldGroup.field.Length == 1)
                    {
                        DalsaTix.Core.Model.DAS.field dataField = fieldGroup.field[0];

                        if (string.Compare(dataField.properties.panelid, control.fieldid, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Only the type 'panel' recurses directly here. The child gets its
                            // fieldid as text, just as GetFormControlData does for top-level
                            // panels.
                            if (dataField.properties.type == "panel")
                            {
                                dataField.text = dataField.fieldid;

                                UpgradePanelControl(form, dataField, sfdlEntity, formsImportOutput, tabControlItem);
                            }
                            else
                            {
                                // tabControlItem is passed on so that any nested layout made by
                                // the child goes into the same tab item column as this panel.
                                panelControlData = GetFormControlData(form, fieldGroup, dataField, null, sfdlEntity, formsImportOutput, tabControlItem);

                                // A null result, meaning the child's type is unsupported, adds one
                                // warning naming the field to the import output.
                                PanelControlErrors(sfdlEntity, formsImportOutput, fieldGroup, panelControlData);

                                if (panelControlData != null)
                                {
                                    newCell.CellControls.Add(panelControlData);
                                }
                            }

                        }
                    }
                    else if (fieldGroup.field.Length == 2)
                    {
                        // A group of two is a label and the control it describes. If field 0 has
                        // type 'label' it is the label; otherwise field 1 is taken as the label
                        // without checking its type.
                        DalsaTix.Core.Model.DAS.field labelField = null;
                        DalsaTix.Core.Model.DAS.field dataControl = null;

                        if (fieldGroup.field[0].properties.type == "label")
                        {
                            labelField = fieldGroup.field[0];
                            dataControl = fieldGroup.field[1];
                        }
                        else
                        {
                            labelField = fieldGroup.field[1];
                            dataControl = fieldGroup.field[0];
                        }

                        // Membership is tested on the data control only; the label follows the
                        // control it belongs to.
                        if (string.Compare(dataControl.properties.panelid, control.fieldid, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            if (dataControl.properties.type == "panel")
                            {
                                dataControl.text = dataControl.fieldid;

                                UpgradePanelControl(form, dataControl, sfdlEntity, formsImportOutput, tabControlItem);
                            }
                            else
                            {
                                // The label is passed as attachedLabel so that the text box,
                                // calendar, dropdown, checkbox and radio list conversions can
                                // build their own built-in label from it.
                                panelControlData = GetFormControlData(form, fieldGroup, dataControl, labelField, sfdlEntity, formsImportOutput, tabControlItem);

                                PanelControlErrors(sfdlEntity, formsImportOutput, fieldGroup, panelControlData);

                                if (panelControlData != null)
                                {
                                    newCell.CellControls.Add(panelControlData);

                                    // The label is then converted again as a stand-alone label
                                    // control and added after the data control, but only when the
                                    // data control itself converted, so an unsupported data
                                    // control drops its label too. For a field of type label, the
                                    // null tab item passed here is not used.
                                    panelControlData = GetFormControlData(form, fieldGroup, labelField, null, sfdlEntity, formsImportOutput, null);

                                    PanelControlErrors(sfdlEntity, formsImportOutput, fieldGroup, panelControlData);

                                    if (panelControlData != null)
                                    {
                                        newCell.CellControls.Add(panelControlData);
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Groups of three or more fields get no label pairing; each field whose
                        // panelid matches is converted on its own. Zero-length groups also take
                        // this branch and do nothing.
                        for (int i = 0; i < fieldGroup.field.Length; i++)
                        {
                            DalsaTix.Core.Model.DAS.field dataField = fieldGroup.field[i];

                            if (string.Compare(dataField.properties.panelid, control.fieldid, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                if (dataField.properties.type == "panel")
                                {
                                    dataField.text = dataField.fieldid;

                                    UpgradePanelControl(form, dataField, sfdlEntity, formsImportOutput, tabControlItem);
                                }
                                else
                                {

                                    panelControlData = GetFormControlData(form, fieldGroup, dataField, null, sfdlEntity, formsImportOutput, tabControlItem);

                                    PanelControlErrors(sfdlEntity, formsImportOutput, fieldGroup, panelControlData);

                                    if (panelControlData != null)
                                    {
                                        newCell.CellControls.Add(panelControlData);
                                    }

                                }
                            }
                        }
                    }
                }
            }
            
            // Adding the control must be after the child controls have been added in order to get the correct height of the panel
            newRow.Cells.Add(newCell);            
        }

        /// <summary>
        /// Adds an unsupported-control warning when a child conversion produced null. The message
        /// names field 0 for a single-field group and field 1 for any larger group. Non-null
        /// controls are left alone, so callers can call this after every conversion without
        /// checking first.
        /// </summary>
        private static void PanelControlErrors(DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity, DalsaTix.Core.Model.Forms.FormsImportOutput formsImportOutput, DalsaTix.Core.Model.DAS.fieldgroup fieldGroup, DalsaTix.Core.Model.Forms.Controls.FormControl formControl)
        {
            if (formControl == null)
            {
                string error = string.Empty;

                if (fieldGroup.field.Length == 1)
                {
                    error = UpgradeForm.GetUnsupportedControlErrorString(sfdlEntity, fieldGroup.field[0].fieldid);
                }
                else
                {
                    error = UpgradeForm.GetUnsupportedControlErrorString(sfdlEntity, fieldGroup.field[1].fieldid);
                }

                // The message text comes from UpgradeForm.GetUnsupportedControlErrorString and is
                // added as returned, without an emptiness check.
                formsImportOutput.UnsupportedControlsWarningCollection.Add(error);
            }
        }

        /// <summary>
        /// Copies text, field type, length, validation and value range onto a text box, then builds
        /// its built-in label. That label is always created and is shown only when a legacy label
        /// is attached. formControl must be a TextBoxControl, as GetFormControlData creates for the
        /// edit type.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeTextBoxControl(FormIdentity formIdentity, DalsaTix.Core.Model.DAS.field control, DalsaTix.Core.Model.DAS.field attachedLabel, FormControl formControl)
        {
            TextBoxControl textBoxControl = formControl as TextBoxControl;

            textBoxControl.Text = control.text;

            // Sets the field type first; for Decimal and Currency this also turns AllowDecimals
            // on.
            SetControlFieldType(control, formControl);

            textBoxControl.MaxLength = control.properties.maxlength;

            // An empty regular expression or field format leaves the factory's Format untouched
            // rather than clearing it. Format and its Identity are written through, so they must
            // already exist on a new text box.
            if (!string.IsNullOrEmpty(control.properties.regexpression))
            {
                textBoxControl.Format.Expression = control.properties.regexpression;
            }

            if (!string.IsNullOrEmpty(control.properties.fieldformat))
            {
                textBoxControl.Format.Identity.Name = control.properties.fieldformat;
            }

            textBoxControl.ErrorMessage = control.properties.errormessage;

            textBoxControl.MinValue = control.properties.minvalue;

            textBoxControl.MaxValue = control.properties.maxvalue;

            // ValueWhenEmpty is copied only when a nullvalue block exists and nulls are not
            // allowed. When nulls are allowed, the legacy placeholder value is ignored.
            if (control.properties.nullvalue != null && !control.properties.nullvalue.allownulls)
            {
                textBoxControl.ValueWhenEmpty = control.properties.nullvalue.nullvalue;
            } 

            // Precision is reset to 0 for every field type, Decimal and Currency included.
            textBoxControl.DecimalPrecision = 0;
            // ConvertFont returns a new FontInfo with no colour, so the colour has to be applied
            // after it; swapping these two blocks would lose a custom colour. Either a font or a
            // colour marks the style source as custom, and with neither it keeps the factory
            // value.
            if (control.properties.font != null)
            {
                textBoxControl.StyleSource = StyleSource.Custom;
                textBoxControl.Font = ConvertFont(control.properties.font);
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                textBoxControl.StyleSource = StyleSource.Custom;
                textBoxControl.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                // With no legacy colour the text is set to opaque black, written as an ARGB hex
                // string.
                textBoxControl.Font.Color = "#FF000000";
            }

            // Only the exact format string 'Multiline' turns multiline on; other values leave the
            // factory setting.
            if (control.properties.format == "Multiline")
            {
                textBoxControl.Multiline = true;
            }

            // Set the textalign properties for the default text, but it will produce  a mismatch in the FB3 screen.
            switch (control.textalign)
            {
                // Only left, top and bottom are mapped. Any other value, such as 'right' or null,
                // leaves the alignment the control was created with.
                case "left":
                    textBoxControl.TextAlignment = TextAlignment.Left;
                    break;

                case "top":
                    textBoxControl.TextAlignment = TextAlignment.Top;
                    break;

                case "bottom":
                    textBoxControl.TextAlignment = TextAlignment.Bottom;
                    break;
            }

            // The default label has a fresh GUID id, Arial 11 in black, a height of 22, a width of
            // 100 and the 'Default' style. It is created even when ShowLabel ends up false, so
            // Label is never null after this method.
            textBoxControl.Label = new LabelControl(formIdentity);
            textBoxControl.Label.Id = BinaryConverter.GenerateGuid();
            textBoxControl.Label.Enabled = true;
            textBoxControl.Label.Font.Name = "Arial";
            textBoxControl.Label.Font.Size = 11;
            textBoxControl.Label.Font.Color = "#FF000000";
            textBoxControl.Label.Style = "Default";
            textBoxControl.Label.Height = 22;
            textBoxControl.Label.Width = 100;

            if (attachedLabel != null)
            {
                // An attached legacy label replaces the generated id and the default size with its
                // own, so the built-in label keeps the legacy label's identity.
                textBoxControl.Label.Id = attachedLabel.id;

                textBoxControl.ShowLabel = true;

                textBoxControl.Label.Text = attachedLabel.text;

                textBoxControl.Label.Width = attachedLabel.size.width;

                textBoxControl.Label.Height = attachedLabel.size.height;

                // The label's alignment comes from the legacy label's own textalign and uses the
                // same three mapped values.
                switch (attachedLabel.textalign)
                {
                    case "left":
                        textBoxControl.Label.TextAlignment = TextAlignment.Left;
                        break;

                    case "top":
                        textBoxControl.Label.TextAlignment = TextAlignment.Top;
                        break;

                    case "bottom":
                        textBoxControl.Label.TextAlignment = TextAlignment.Bottom;
                        break;
                }

                // The label follows the same font-then-colour order as the control, so a custom
                // label colour survives the font conversion.
                if (attachedLabel.properties.font != null)
                {
                    textBoxControl.Label.StyleSource = StyleSource.Custom;
                    textBoxControl.Label.Font = ConvertFont(attachedLabel.properties.font);
                }

                if (!string.IsNullOrEmpty(attachedLabel.properties.colour))
                {
                    textBoxControl.Label.StyleSource = StyleSource.Custom;
                    textBoxControl.Label.Font.Color = ColorConverter(attachedLabel.properties.colour);
                }
                else
                {
                    textBoxControl.Label.Font.Color = "#FF000000";
                }
            }
            else
            {
                textBoxControl.ShowLabel = false;
            }

            // For Date fields both range bounds are overwritten with the invariant string of a
            // default DateTime, replacing the minvalue and maxvalue copied above.
            if (control.properties.fieldtype == "Date")
            {
                textBoxControl.MaxValue = textBoxControl.MinValue = new DateTime().ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Turns a legacy colour into an ARGB hex string. The fourteen named colours are matched
        /// after invariant upper-casing and trimming, so ' red ' gives the red entry. Anything that
        /// is neither a listed name nor a seven-character '#' value is returned untouched. Callers
        /// check for null or empty first, because ToUpperInvariant on null throws.
        /// </summary>
        static string ColorConverter(string legacyColor) // Set the Colour Converter
        {
            
            switch (legacyColor.ToUpperInvariant().Trim())
            {
                case "BLACK":
                    return "#FF000000";
                case "WHITE":
                    return "#FFFFFFFF";
                case "BLUE":
                    return "#FF0000FF";
                case "BROWN":
                    return "#FFA52A2A";
                case "CYAN":
                    return "#FF00FFFF";
                case "DARKGRAY":
                    return "#FFA9A9A9";
                case "GREEN":
                    return "#FF008000";
                case "LIGHTGRAY":
                    return "#FFD3D3D3";
                case "MAGENTA":
                    return "#FFFF00FF";
                case "ORANGE":
                    return "#FFFFA500";
                case "PURPLE":
                    return "#FF800080";
                case "RED":
                    return "#FFFF0000";
                // Transparent is the only named value with a zero alpha; the other thirteen names
                // are opaque.
                case "TRANSPARENT":
                    return "#00FFFFFF";
                case "YELLOW":
                    return "#FFFFFF00";
                default:
                    // Only '#RRGGBB' forms get an opaque alpha prefix. For example, '#1A2B3C'
                    // becomes '#FF1A2B3C', while an eight-digit value such as '#801A2B3C' is
                    // returned as it is.
                    if ((legacyColor.Length == 7) && (legacyColor[0] == '#'))
                    {
                        legacyColor = "#FF" + legacyColor.Substring(1);
                    }
                    return legacyColor;
            }
        }

        /// <summary>
        /// Copies text, font, colour and alignment onto a label control created for the 'label'
        /// type. Panels and tabs also use it for the stand-alone labels they add after their data
        /// controls.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeLabelControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            LabelControl labelControl = formControl as LabelControl;

            labelControl.Text = control.text;
            if (control.properties.font != null)
            {
                labelControl.StyleSource = StyleSource.Custom;
                labelControl.Font = ConvertFont(control.properties.font);
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                labelControl.StyleSource = StyleSource.Custom;
                labelControl.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                labelControl.Font.Color = "#FF000000";
            }

            switch (control.textalign)
            {
                case "left":
                    labelControl.TextAlignment = TextAlignment.Left;
                    break;

                case "top":
                    labelControl.TextAlignment = TextAlignment.Top;
                    break;

                case "bottom":
                    labelControl.TextAlignment = TextAlignment.Bottom;
                    break;
                // The default case returns early, which has the same effect as break because
                // alignment is the last step.
                default:
                    return;
            }
        }

        /// <summary>
        /// Copies a legacy button or image button: text, validation flag, sizing and default-button
        /// flags, image file name, font, colour, alignment and an optional confirmation prompt.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeButtonControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            ButtonControl buttonControl = formControl as ButtonControl;

            buttonControl.Text = control.text;
            // The flag is compared through its upper-cased, trimmed string form. A boolean true,
            // the string 'true' or ' True ' all enable validation; anything else disables it.
            if (control.properties.causesvalidation.ToString().ToUpper(CultureInfo.InvariantCulture).Trim() == "TRUE")
            {
                buttonControl.CausesValidation = true;
            }
            else
            {
                buttonControl.CausesValidation = false;
            }


            buttonControl.ResizeToFit = control.properties.resizetofit;
            buttonControl.DefaultButton = control.properties.defaultbutton;
            buttonControl.DotNetButton = control.properties.dotnetbutton;

            // Only the last backslash-separated segment of the image path is kept, so
            // 'images\icons\ok.png' gives 'ok.png' and a path with no backslash is kept whole. A
            // null imagepath throws NullReferenceException at Split.
            string[] imgpath = control.properties.imagepath.Split('\\');
            buttonControl.ImagePath = imgpath[imgpath.Length - 1];

            // The button always gets a fresh FontInfo. Without a legacy font it is given Arial 11
            // in black; otherwise the converted font replaces it.
            buttonControl.Font = new FontInfo();
            if (control.properties.font != null)
            {
                buttonControl.StyleSource = StyleSource.Custom;
                buttonControl.Font = ConvertFont(control.properties.font);
            }
            else
            {
                buttonControl.Font.Color = "#FF000000";
                buttonControl.Font.Name = "Arial";
                buttonControl.Font.Size = 11;
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                buttonControl.StyleSource = StyleSource.Custom;
                buttonControl.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                buttonControl.Font.Color = "#FF000000";
            }

            switch (control.textalign)
            {
                case "left":
                    buttonControl.TextAlignment = TextAlignment.Left;
                    break;

                case "top":
                    buttonControl.TextAlignment = TextAlignment.Top;
                    break;

                case "bottom":
                    buttonControl.TextAlignment = TextAlignment.Bottom;
                    break;
            }

            // A confirmation object always exists after this method. Its message, show flag and
            // source are filled only when the legacy field has a confirmation block.
            buttonControl.Confirmation = new ConfirmationDetails();
            if (control.properties.confirmation != null)
            {
                buttonControl.Confirmation.Message = control.properties.confirmation.message;
                buttonControl.Confirmation.Show = control.properties.confirmation.show;
                buttonControl.Confirmation.Source = control.properties.confirmation.source;
            }
        }

        /// <summary>
        /// Copies a checkbox's text, checked state and error message, its font and colour, and
        /// builds its built-in label the same way the text box does.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgardeCheckboxControl(FormIdentity formIdentity, DalsaTix.Core.Model.DAS.field control, DalsaTix.Core.Model.DAS.field attachedLabel, FormControl formControl)
        {
            CheckBoxControl checkboxControl = formControl as CheckBoxControl;
            checkboxControl.Text = control.text;
            checkboxControl.IsChecked = control.properties.@checked;
            checkboxControl.ErrorMessage = control.properties.errormessage;

            if (control.properties.font != null)
            {
                checkboxControl.StyleSource = StyleSource.Custom;
                checkboxControl.Font = ConvertFont(control.properties.font);
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                checkboxControl.StyleSource = StyleSource.Custom;
                checkboxControl.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                checkboxControl.Font.Color = "#FF000000";
            }

            switch (control.textalign)
            {
                case "left":
                    checkboxControl.TextAlignment = TextAlignment.Left;
                    break;

                case "top":
                    checkboxControl.TextAlignment = TextAlignment.Top;
                    break;

                case "bottom":
                    checkboxControl.TextAlignment = TextAlignment.Bottom;
                    break;
            }

            checkboxControl.Label = new LabelControl(formIdentity);
            checkboxControl.Label.Id = BinaryConverter.GenerateGuid();
            checkboxControl.Label.Enabled = true;
            checkboxControl.Label.Font.Name = "Arial";
            checkboxControl.Label.Font.Size = 11;
            checkboxControl.Label.Font.Color = "#FF000000";
            checkboxControl.Label.Style = "Default";
            checkboxControl.Label.Height = 22;
            checkboxControl.Label.Width = 100;

            if (attachedLabel != null)
            {
                checkboxControl.Label.Id = attachedLabel.id;
                checkboxControl.ShowLabel = true;
                checkboxControl.Label.Text = attachedLabel.text;
                checkboxControl.Label.Width = attachedLabel.size.width;
                checkboxControl.Label.Height = attachedLabel.size.height;

                switch (attachedLabel.textalign)
                {
                    case "left":
                        checkboxControl.Label.TextAlignment = TextAlignment.Left;
                        break;

                    case "top":
                        checkboxControl.Label.TextAlignment = TextAlignment.Top;
                        break;

                    case "bottom":
                        checkboxControl.Label.TextAlignment = TextAlignment.Bottom;
                        break;
                }

                // Here the label's font is replaced by a new FontInfo before the legacy label's
                // font and colour are applied.
                checkboxControl.Label.Font = new FontInfo();
                if (attachedLabel.properties.font != null)
                {
                    checkboxControl.Label.StyleSource = StyleSource.Custom;
                    checkboxControl.Label.Font = ConvertFont(attachedLabel.properties.font);
                }

                if (!string.IsNullOrEmpty(attachedLabel.properties.colour))
                {
                    checkboxControl.Label.StyleSource = StyleSource.Custom;
                    checkboxControl.Label.Font.Color = ColorConverter(attachedLabel.properties.colour);
                }
                else
                {
                    checkboxControl.Label.Font.Color = "#FF000000";
                }
            }
            else
            {
                checkboxControl.ShowLabel = false;
            }
        }

        /// <summary>
        /// Rebuilds a legacy table or grid view: one TableControlColumn per legacy column, then the
        /// table-wide flags, paging, sorting, fonts and header alignment. The form is needed to
        /// turn column commands into form action identities.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeTableControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl, DalsaTix.Core.Model.Forms.Form form)
        {
            TableControl tableControl = formControl as TableControl;

            // With no legacy columns, NoOfColumns and Columns keep their factory values and only
            // the table-wide settings below are applied.
            if (control.columns != null)
            {
                tableControl.NoOfColumns = control.columns.Length;
                tableControl.Columns = new TableControlColumnCollection();

                foreach (DalsaTix.Core.Model.DAS.column col in control.columns)
                {
                    TableControlColumn tableColumn = new TableControlColumn();
                    tableColumn.AutoGenerated = col.autogenerated;
                    // Unknown legacy column types become Edit through GetTableColumnControlType,
                    // and the enum is stored by its name string.
                    tableColumn.ControlType = GetTableColumnControlType(col.controltype).ToString();
                    // Every column is marked as dynamically sourced, even one that gets static
                    // data below.
                    tableColumn.DataSource = "Dynamic";
                    tableColumn.DataType = col.datatype;
                    tableColumn.DisplayName = col.displayname;

                    if (col.dynamicdata != null)
                    {
                        tableColumn.DynamicData = new FormActionIdentity() { Id = col.dynamicdata.id, Name = col.dynamicdata.name };
                    }

                    tableColumn.Identity = new TableControlColumnIdentity() { Id = col.id };
                    tableColumn.ImagePath = col.image;
                    // Lookup and Redirect objects are always created and hold whatever id the
                    // legacy column has, which may be null.
                    tableColumn.Lookup = new DalsaTix.Core.Model.Entities.ChoiceDataSourceEntity() { Id = col.lookupid };
                    tableColumn.Redirect = new FormActionIdentity() { Id = col.redirect };

                    // A column command turns the column into a hyperlink whose redirect is the
                    // form action named by the command. This overrides both the mapped control
                    // type and the raw redirect id set just above. A command column with no data
                    // type is given 'String'.
                    if (!string.IsNullOrEmpty(col.command))
                    {
                        if (string.IsNullOrEmpty(tableColumn.DataType))
                        {
                            tableColumn.DataType = "String";
                        }

                        tableColumn.ControlType = TableColumnControlType.Hyperlink.ToString();
                        tableColumn.Redirect = EventConverter.GetFormActionIdentity(form, col.command);
                    }

                    switch (col.textalign)
                    {
                        case "left":
                            tableColumn.TextAlign = (short)TextAlignment.Left;
                            break;

                        case "top":
                            tableColumn.TextAlign = (short)TextAlignment.Top;
                            break;

                        case "bottom":
                            tableColumn.TextAlign = (short)TextAlignment.Bottom;
                            break;
                    }

                    tableColumn.Title = col.title;
                    if (col.staticdata != null)
                    {
                        tableColumn.UseStaticData = true;
                        tableColumn.StaticData = new StaticDataItemCollection();
                        foreach (DalsaTix.Core.Model.DAS.staticdataitem sdata in col.staticdata)
                        {
                            StaticDataItem sdataItem = new StaticDataItem() { Id = sdata.id, DisplayText = sdata.displaytext, Value = sdata.value };
                            tableColumn.StaticData.Add(sdataItem);
                        }
                    }

                    // Visibility is only ever switched on, and only for the exact value 'Y'; any
                    // other value leaves the column's default visibility.
                    if (col.included == "Y")
                    {
                        tableColumn.Visible = true;
                    }

                    tableColumn.Width = col.width;

                    tableControl.Columns.Add(tableColumn);
                }                
            }

            tableControl.AutoFit = control.properties.autofitlastcol;
            // Only 'Off', in any letter case, hides the selection bar; null, empty or any other
            // value shows it.
            if (string.Compare(control.properties.selectionbar, "Off", StringComparison.OrdinalIgnoreCase) == 0)
            {
                tableControl.SelectionBar = false;
            }
            else
            {
                tableControl.SelectionBar = true;
            }

            tableControl.MultipleSelect = control.properties.multiselect;
            tableControl.Add = control.properties.allowadd;
            tableControl.Modify = control.properties.allowmodify;
            tableControl.Delete = control.properties.allowdelete;
            // Convert.ToInt16 throws OverflowException when a value does not fit a short, which
            // stops the whole conversion.
            tableControl.PagingStyle = Convert.ToInt16(control.properties.pagingstyle);
            tableControl.ReadOnly = Convert.ToInt16(control.properties.tablereadonly);
            tableControl.SortingAlgorithm = Convert.ToInt16(control.properties.tablesortingalgorithm);
            tableControl.Visible = control.properties.visible;
           
            // The background colour style is fixed to the default. The font style becomes custom
            // only when a font or colour is given below.
            tableControl.BackgroundColorStyleSource = StyleSource.Default;

            if (control.properties.font != null)
            {
                tableControl.StyleSource = StyleSource.Custom;
                tableControl.Font = ConvertFont(control.properties.font);
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                tableControl.StyleSource = StyleSource.Custom;
                tableControl.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                tableControl.Font.Color = "#FF000000";
            }

            // The header font is set only when a legacy header font exists. Its colour is copied
            // from headerforecolour as given, not passed through ColorConverter, and is black when
            // that value is empty.
            if (control.properties.headerfont != null)
            {
                tableControl.HeaderFont = ConvertFont(control.properties.headerfont);
                tableControl.HeaderFont.Color = control.properties.headerforecolour;
                if (!string.IsNullOrEmpty(control.properties.headerforecolour))
                {
                    tableControl.HeaderFont.Color = control.properties.headerforecolour;
                }
                else
                {
                    tableControl.HeaderFont.Color = "#FF000000";
                }
            }

            // Header alignment uses the same three-value mapping and is applied even without a
            // header font.
            switch (control.properties.headertextalign)
            {
                case "left":
                    tableControl.HeaderAlignment = TextAlignment.Left;
                    break;

                case "top":
                    tableControl.HeaderAlignment = TextAlignment.Top;
                    break;

                case "bottom":
                    tableControl.HeaderAlignment = TextAlignment.Bottom;
                    break;
            }
        }

        /// <summary>
        /// A horizontal rule carries only a colour: the legacy colour passed through
        /// ColorConverter, or opaque black when none is given.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeHorizontalRuleControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                (formControl as HorizontalRuleControl).Color = ColorConverter(control.properties.colour);
            }
            else
            {
                (formControl as HorizontalRuleControl).Color = "#FF000000";
            }
        }

        /// <summary>
        /// Copies the text, border style, font, colour and target URL of an embedded page.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeEmbeddedPageControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            EmbeddedPageControl embeddedPageControl = formControl as EmbeddedPageControl;
            embeddedPageControl.Text = control.text;

            // Three legacy border names are mapped; any other value keeps the factory border.
            switch (control.properties.border)
            {
                case "WithOutBorder":
                    embeddedPageControl.Border = BorderStyle.None;
                    break;

                case "WithBorder":
                    embeddedPageControl.Border = BorderStyle.Solid;
                    break;

                case "RoundedCornerWithOutBorder":
                    embeddedPageControl.Border = BorderStyle.RoundCorners;
                    break;
            }

            if (control.properties.font != null)
            {
                embeddedPageControl.StyleSource = StyleSource.Custom;
                embeddedPageControl.Font = ConvertFont(control.properties.font);
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                embeddedPageControl.StyleSource = StyleSource.Custom;
                embeddedPageControl.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                embeddedPageControl.Font.Color = "#FF000000";
            }

            // For Internal URLs every '.sppx' is removed, so 'Home.sppx' becomes 'Home'. For every
            // other URL type, including a null urltype, '.sppx' is replaced by '.form', so
            // 'Home.sppx' becomes 'Home.form'. The urltype comparison ignores case, and a null url
            // throws at Replace.
            if (string.Equals(control.properties.urltype, "Internal", StringComparison.OrdinalIgnoreCase))
            {
                embeddedPageControl.Url = control.properties.url.Replace(".sppx", string.Empty);
            }
            else
            {
                embeddedPageControl.Url = control.properties.url.Replace(".sppx", ".form");
            }

            // The URL type string is stored exactly as given.
            embeddedPageControl.UrlType = control.properties.urltype;
        }

        /// <summary>
        /// Copies the text, alignment, font, colour and target URL of a hyperlink; unlike the
        /// embedded page, the URL is copied verbatim.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeHyperLinkControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            HyperlinkControl hyperLinkControl = formControl as HyperlinkControl;
            hyperLinkControl.Text = control.text;

            // Set the textalign properties for the default text, but it will produce  a mismatch in the FB3 screen.
            switch (control.textalign)
            {
                case "left":
                    // Hyperlinks store alignment as a short, so the enum is cast.
                    hyperLinkControl.TextAlignment = (short)TextAlignment.Left;
                    break;

                case "top":
                    hyperLinkControl.TextAlignment = (short)TextAlignment.Top;
                    break;

                case "bottom":
                    hyperLinkControl.TextAlignment = (short)TextAlignment.Bottom;
                    break;
            }

            if (control.properties.font != null)
            {
                hyperLinkControl.StyleSource = StyleSource.Custom;
                hyperLinkControl.Font = ConvertFont(control.properties.font);
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                hyperLinkControl.StyleSource = StyleSource.Custom;
                hyperLinkControl.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                hyperLinkControl.Font.Color = "#FF000000";
            }

            hyperLinkControl.NavigationUrl = control.properties.url;
        }

        /// <summary>
        /// Copies a calendar's text, error message, date range, font, colour, built-in label,
        /// default value and format.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeCalendarControl(FormIdentity formIdentity, DalsaTix.Core.Model.DAS.field control, DalsaTix.Core.Model.DAS.field attachedLabel, FormControl formControl)
        {
            CalendarControl calendarControl = formControl as CalendarControl;

            calendarControl.Text = control.text;

            calendarControl.ErrorMessage = control.properties.errormessage;

            // DateTime.MinValue is treated as an unset date, so only real dates overwrite the
            // control's range bounds.
            if (control.properties.mindate != DateTime.MinValue)
            {
                calendarControl.MinDate = control.properties.mindate;
            }

            if (control.properties.maxdate != DateTime.MinValue)
            {
                calendarControl.MaxDate = control.properties.maxdate;
            }

            if (control.properties.font != null)
            {
                calendarControl.StyleSource = StyleSource.Custom;
                calendarControl.Font = ConvertFont(control.properties.font);
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                calendarControl.StyleSource = StyleSource.Custom;
                calendarControl.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                calendarControl.Font.Color = "#FF000000";
            }

            // The label defaults are the same as the text box's, and an attached label overwrites
            // them.
            calendarControl.Label = new LabelControl(formIdentity);
            calendarControl.Label.Id = BinaryConverter.GenerateGuid();
            calendarControl.Label.Enabled = true;
            calendarControl.Label.Font.Name = "Arial";
            calendarControl.Label.Font.Size = 11;
            calendarControl.Label.Font.Color = "#FF000000";
            calendarControl.Label.Style = "Default";
            calendarControl.Label.Height = 22;
            calendarControl.Label.Width = 100;

            if (attachedLabel != null)
            {
                calendarControl.Label.Id = attachedLabel.id;
                calendarControl.ShowLabel = true;
                calendarControl.Label.Text = attachedLabel.text;
                calendarControl.Label.Width = attachedLabel.size.width;
                calendarControl.Label.Height = attachedLabel.size.height;
                switch (attachedLabel.textalign)
                {
                    case "left":
                        calendarControl.Label.TextAlignment = TextAlignment.Left;
                        break;

                    case "top":
                        calendarControl.Label.TextAlignment = TextAlignment.Top;
                        break;

                    case "bottom":
                        calendarControl.Label.TextAlignment = TextAlignment.Bottom;
                        break;
                }
                if (attachedLabel.properties.font != null)
                {
                    calendarControl.Label.StyleSource = StyleSource.Custom;
                    calendarControl.Label.Font = ConvertFont(attachedLabel.properties.font);
                }

                if (!string.IsNullOrEmpty(attachedLabel.properties.colour))
                {
                    calendarControl.Label.StyleSource = StyleSource.Custom;
                    calendarControl.Label.Font.Color = ColorConverter(attachedLabel.properties.colour);
                }
                else
                {
                    calendarControl.Label.Font.Color = "#FF000000";
                }
            }
            else
            {
                calendarControl.ShowLabel = false;
            }

            // Set the textalign properties for the default text, but it will produce  a mismatch in the FB3 screen.
            switch (control.textalign)
            {
                // This switch runs after the attached label's own alignment. A left, top or bottom
                // control alignment therefore overrides the legacy label's alignment, and it is
                // applied even when the label is hidden.
                case "left":
                    calendarControl.Label.TextAlignment = TextAlignment.Left;
                    break;

                case "top":
                    calendarControl.Label.TextAlignment = TextAlignment.Top;
                    break;

                case "bottom":
                    calendarControl.Label.TextAlignment = TextAlignment.Bottom;
                    break;
            }

            // Without a nullvalue block DefaultValue is left as created. With one, AllowNulls is
            // copied and the legacy default is kept only when nulls are not allowed.
            if (control.properties.nullvalue != null)
            {
	            calendarControl.DefaultValue = new CalendarDefaultValue
				{
					AllowNulls = control.properties.nullvalue.allownulls
				};
	            if (!calendarControl.DefaultValue.AllowNulls)
	            {
					calendarControl.DefaultValue.DefaultValue = control.properties.nullvalue.nullvalue;
	            }
            }
               
            // Format is always replaced by a new expression whose pattern is regexpression and
            // whose identity name is the legacy format string, even when both are null.
            calendarControl.Format = new DalsaTix.Core.Model.Server.RegularExpression();
            calendarControl.Format.Identity = new DalsaTix.Core.Model.Server.RegularExpressionIdentity();
            calendarControl.Format.Expression = control.properties.regexpression;

            calendarControl.Format.Identity.Name = control.properties.format;

            // The label position is fixed to left, whatever the legacy layout was.
            calendarControl.LabelPosition = LabelPosition.Left;
      
            calendarControl.LabelPosition = LabelPosition.Left;
        }

        /// <summary>
        /// Copies a dropdown's font, built-in label, error message, static items, default selection
        /// and lookup. The lookup's display member comes from a live server query.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeDropdownListControl(FormIdentity formIdentity, DalsaTix.Core.Model.DAS.field control, DalsaTix.Core.Model.DAS.field attachedLabel, FormControl formControl)
        {
            DropDownListControl dropDownControl = formControl as DropDownListControl;

            if (control.properties.font != null)
            {
                dropDownControl.StyleSource = StyleSource.Custom;
                dropDownControl.Font = ConvertFont(control.properties.font);
            }

            // Unlike the text box and checkbox, the label gets no default width or height here;
            // its size comes only from an attached label.
            dropDownControl.Label = new LabelControl(formIdentity);
            dropDownControl.Label.Id = BinaryConverter.GenerateGuid();
            dropDownControl.Label.Enabled = true;
            dropDownControl.Label.Font.Name = "Arial";
            dropDownControl.Label.Font.Size = 11;
            dropDownControl.Label.Font.Color = "#FF000000";
            dropDownControl.Label.Style = "Default";

            if (attachedLabel != null)
            {
                dropDownControl.Label.Id = attachedLabel.id;
                dropDownControl.ShowLabel = true;
                dropDownControl.Label.Text = attachedLabel.text;
                dropDownControl.Label.Width = attachedLabel.size.width;
                dropDownControl.Label.Height = attachedLabel.size.height;
                switch (attachedLabel.textalign)
                {
                    case "left":
                        dropDownControl.Label.TextAlignment = TextAlignment.Left;
                        break;

                    case "top":
                        dropDownControl.Label.TextAlignment = TextAlignment.Top;
                        break;

                    case "bottom":
                        dropDownControl.Label.TextAlignment = TextAlignment.Bottom;
                        break;
                }
                if (attachedLabel.properties.font != null)
                {
                    dropDownControl.Label.StyleSource = StyleSource.Custom;
                    dropDownControl.Label.Font = ConvertFont(attachedLabel.properties.font);
                }

                if (!string.IsNullOrEmpty(attachedLabel.properties.colour))
                {
                    dropDownControl.Label.StyleSource = StyleSource.Custom;
                    dropDownControl.Label.Font.Color = ColorConverter(attachedLabel.properties.colour);
                }
                else
                {
                    dropDownControl.Label.Font.Color = "#FF000000";
                }
            }
            else
            {
                dropDownControl.ShowLabel = false;
            }

            // Set the textalign properties for the default text, but it will produce  a mismatch in the FB3 screen.
            switch (control.textalign)
            {
                // This is applied after the attached label's alignment, so it wins whenever
                // control.textalign is one of the three mapped values.
                case "left":
                    dropDownControl.Label.TextAlignment = TextAlignment.Left;
                    break;

                case "top":
                    dropDownControl.Label.TextAlignment = TextAlignment.Top;
                    break;

                case "bottom":
                    dropDownControl.Label.TextAlignment = TextAlignment.Bottom;
                    break;
            }
            dropDownControl.LabelPosition = LabelPosition.Left;

            dropDownControl.LabelPosition = LabelPosition.Left;

            dropDownControl.ErrorMessage = control.properties.errormessage;

            // Each legacy static item becomes a StaticDataItem in the same order, keeping its id,
            // display text and value.
            if (control.properties.staticdata != null)
            {
                dropDownControl.StaticData = new StaticDataItemCollection();
                foreach (DalsaTix.Core.Model.DAS.staticdataitem sdata in control.properties.staticdata.ToList())
                {
                    StaticDataItem sdataItem = new StaticDataItem();
                    sdataItem.DisplayText = sdata.displaytext;
                    sdataItem.Id = sdata.id;
                    sdataItem.Value = sdata.value;

                    dropDownControl.StaticData.Add(sdataItem);
                }
            }

            // DefaultSelection is always created. Its value and display text are copied
            // separately, so one can carry the empty marker while the other does not.
            dropDownControl.DefaultSelection = new StaticDataItem();

            // The literal "\&#160;" marks an empty selection and becomes a single space.
            if (control.properties.defaultvalue == "\\&#160;") // this means empty string
            {
                dropDownControl.DefaultSelection.Value = " ";
            }
            else
            {
                dropDownControl.DefaultSelection.Value = control.properties.defaultvalue;
            }

            if (control.properties.defaultselection == "\\&#160;") // this means empty string
            {
                dropDownControl.DefaultSelection.DisplayText = " ";
            }
            else
            {
                dropDownControl.DefaultSelection.DisplayText = control.properties.defaultselection;
            }

            // For a lookup, a ServerReader fetches the lookup by id and its identity name becomes
            // DisplayMember. This is one server call per such dropdown during conversion, and any
            // exception it raises goes to the caller.
            if (!string.IsNullOrEmpty(control.properties.lookupid))
            {
                dropDownControl.Lookup = new DalsaTix.Core.Model.Entities.ChoiceDataSourceEntity();
                dropDownControl.Lookup.Id = control.properties.lookupid;

                DalsaTix.Core.Server.ServerReader srvReader = new DalsaTix.Core.Server.ServerReader();
                DalsaTix.Core.Model.Lookups.Lookup lookup = srvReader.GetLookup(new DalsaTix.Core.Model.Lookups.LookupIdentity() { Id = control.properties.lookupid });

                dropDownControl.Lookup.DisplayMember = lookup.Identity.Name;
            }
        }

        /// <summary>
        /// Copies a radio button list: list font and colour, built-in label, column count,
        /// direction, default value, and one RadioButtonControl per legacy option that takes the
        /// list's font and colour.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeRadioButtonListControl(FormIdentity formIdentity, DalsaTix.Core.Model.DAS.field control, DalsaTix.Core.Model.DAS.field attachedLabel, FormControl formControl)
        {
            RadioButtonListControl radioButtonList = formControl as RadioButtonListControl;

            // A new FontInfo is set before the check so that the no-font branch has an object to
            // fill.
            radioButtonList.Font = new FontInfo();

            if (control.properties.font != null)
            {
                radioButtonList.StyleSource = StyleSource.Custom;
                radioButtonList.Font = ConvertFont(control.properties.font);
            }
            else
            {
                radioButtonList.Font.Name = "Arial";
                radioButtonList.Font.Size = 11;
                radioButtonList.Font.Color = "#FF000000";
            }

            if (!string.IsNullOrEmpty(control.properties.colour))
            {
                radioButtonList.StyleSource = StyleSource.Custom;
                radioButtonList.Font.Color = ColorConverter(control.properties.colour);
            }
            else
            {
                radioButtonList.Font.Color = "#FF000000";
            }

            radioButtonList.Label = new LabelControl(formIdentity);
            radioButtonList.Label.Id = BinaryConverter.GenerateGuid();
            radioButtonList.Label.Enabled = true;
            radioButtonList.Label.Font.Name = "Arial";
            radioButtonList.Label.Font.Size = 11;
            radioButtonList.Label.Font.Color = "#FF000000";
            radioButtonList.Label.Style = "Default";
            radioButtonList.Label.Height = 22;
            radioButtonList.Label.Width = 100;

            if (attachedLabel != null)
            {
                radioButtonList.Label.Id = attachedLabel.id;
                radioButtonList.ShowLabel = true;
                radioButtonList.Label.Text = attachedLabel.text;
                radioButtonList.Label.Width = attachedLabel.size.width;
                radioButtonList.Label.Height = attachedLabel.size.height;
                switch (attachedLabel.textalign)
                {
                    case "left":
                        radioButtonList.Label.TextAlignment = TextAlignment.Left;
                        break;

                    case "top":
                        radioButtonList.Label.TextAlignment = TextAlignment.Top;
                        break;

                    case "bottom":
                        radioButtonList.Label.TextAlignment = TextAlignment.Bottom;
                        break;
                }
                if (attachedLabel.properties.font != null)
                {
                    radioButtonList.Label.StyleSource = StyleSource.Custom;
                    radioButtonList.Label.Font = ConvertFont(attachedLabel.properties.font);
                }

                if (!string.IsNullOrEmpty(attachedLabel.properties.colour))
                {
                    radioButtonList.Label.StyleSource = StyleSource.Custom;
                    radioButtonList.Label.Font.Color = ColorConverter(attachedLabel.properties.colour);
                }
                else
                {
                    radioButtonList.Label.Font.Color = "#FF000000";
                }
            }
            else
            {
                // Without an attached label, the hidden label is reset to empty text and the
                // default size, and takes the control's own alignment instead.
                radioButtonList.ShowLabel = false;
                radioButtonList.Label.Text = string.Empty;
                radioButtonList.Label.Width = 100;
                radioButtonList.Label.Height = 22;
                switch (control.textalign)
                {
                    case "left":
                        radioButtonList.Label.TextAlignment = TextAlignment.Left;
                        break;

                    case "top":
                        radioButtonList.Label.TextAlignment = TextAlignment.Top;
                        break;

                    case "bottom":
                        radioButtonList.Label.TextAlignment = TextAlignment.Bottom;
                        break;
                }
            }

            radioButtonList.LabelPosition = LabelPosition.Left;

            radioButtonList.LabelPosition = LabelPosition.Left;

            radioButtonList.ErrorMessage = control.properties.errormessage;

            // control.properties.radiobutton is read without a null check for columns and
            // direction, so it must be present.
            radioButtonList.NoOfColumns = control.properties.radiobutton.columns;
            // A direction of 0 means vertical; any other number, for example 1, means horizontal.
            if (control.properties.radiobutton.direction == 0)
            {
                radioButtonList.Direction = RadioButtonListDirection.Vertical;
            }
            else
            {
                radioButtonList.Direction = RadioButtonListDirection.Horizontal;
            }

            radioButtonList.DefaultValue = control.properties.defaultvalue;

            if (control.properties.radiobutton.options != null)
            {
                radioButtonList.Items = new RadioButtonControlCollection();
                foreach (DalsaTix.Core.Model.DAS.option option in control.properties.radiobutton.options)
                {
                    // Each option is 150 wide and 22 high and is enabled; its checked state comes
                    // from the option's selected flag.
                    RadioButtonControl radioControl = new RadioButtonControl();
                    radioControl.Id = option.id;
                    radioControl.Text = option.text;
                    radioControl.ButtonValue = option.value;
                    radioControl.Height = 22;
                    radioControl.Width = 150;
                    radioControl.Enabled = true;
                    radioControl.IsChecked = option.selected;
                    radioControl.Name = option.name;
                    radioControl.Font = new FontInfo();

                    // Each item converts the list font again, so every item gets its own FontInfo
                    // instance from ConvertFont instead of sharing the list's.
                    if (control.properties.font != null)
                    {
                        radioControl.Font = ConvertFont(control.properties.font);
                    }
                    else
                    {
                        radioControl.Font.Name = "Arial";
                        radioControl.Font.Size = 11;
                        radioControl.Font.Color = "#FF000000";
                    }

                    if (!string.IsNullOrEmpty(control.properties.colour))
                    {
                        radioControl.Font.Color = ColorConverter(control.properties.colour);
                    }
                    else
                    {
                        radioControl.Font.Color = "#FF000000";
                    }

                    radioButtonList.Items.Add(radioControl);
                }
            }
        }

        /// <summary>
        /// Keeps only the file name of the legacy image path, plus the alternate text, resize flag
        /// and alignment.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeImageControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            // For example, 'img\logo.png' gives 'logo.png', the same split used for button images.
            string[] imgpath = control.properties.imagepath.Split('\\');

            ImageControl imageControl = formControl as ImageControl;
            imageControl.ImageSource = imgpath[imgpath.Length - 1];
            imageControl.AlternateText = control.properties.alternatetext;
            imageControl.ResizeToFit = control.properties.resizetofit;

            switch (control.textalign)
            {
                case "left":
                    imageControl.TextAlignment = TextAlignment.Left;
                    break;

                case "top":
                    imageControl.TextAlignment = TextAlignment.Top;
                    break;

                case "bottom":
                    imageControl.TextAlignment = TextAlignment.Bottom;
                    break;
            }
        }

        /// <summary>
        /// Copies an entity instance control: session id mapping, entity definition reference and
        /// name, read-only flags, instance id mapping and add, update and delete permissions.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeEntityInstanceControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            EntityInstanceControl entityControl = formControl as EntityInstanceControl;

            // sppentitysessionid must be present. Its value becomes the mapped name and its source
            // string picks the parameter source, with unrecognised sources giving Unknown.
            entityControl.SessionId = new MappedItem();
            entityControl.SessionId.Name = control.properties.sppentitysessionid.value;
            switch (control.properties.sppentitysessionid.source)
            {
                case "inline":
                    entityControl.SessionId.Source = ParameterSource.Inline;
                    break;
                case "session":
                    entityControl.SessionId.Source = ParameterSource.Session;
                    break;
                case "formvariable":
                    entityControl.SessionId.Source = ParameterSource.FormVariable;
                    break;
                default:
                    entityControl.SessionId.Source = ParameterSource.Unknown;
                    break;
            }            

            // The definition reference is created even when entityid is empty, but the server
            // lookup of its name runs only for a non-empty id.
            if (control.properties.sppentity != null)
            {
                entityControl.EntityDefinitionID = new DalsaTix.Core.Model.Entities.EntityRef() { ID = control.properties.sppentity.entityid };

                if (!string.IsNullOrEmpty(control.properties.sppentity.entityid))
                {
                    try
                    {
                        DalsaTix.Core.Server.ServerReader srvReader = new DalsaTix.Core.Server.ServerReader();
                        DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity entityDefinitionIdentity = srvReader.GetEntityDefinitionIdentity(new DalsaTix.Core.Model.Entities.SPPEntityDefinitionIdentity() { ID = control.properties.sppentity.entityid });

                        entityControl.EntityDefinitionID.Name = entityDefinitionIdentity.Name;
                    }
                    catch (DalsaTix.Common.ErrorHandling.SystemException ex)
                    {
                        // An entity the server reports as not available still converts, with the
                        // name 'UnKnown'; any other server error is rethrown and stops the
                        // conversion.
                        if (ex.ErrorCode == ErrorCode.Entity_Instance_Wizard_Entity_Is_Not_Available)
                        {
                            entityControl.EntityDefinitionID.Name = "UnKnown";
                        }

                        else
                        {
                            throw;
                        }
                    }

                }

                entityControl.ReadOnlyFields = control.properties.sppentity.readonlyfields;
                entityControl.ReadOnlyInstance = control.properties.sppentity.readonlyinstance;
            }

            // EntityInstanceId always exists; it stays empty when there is no sppentityInstance
            // block.
            entityControl.EntityInstanceId = new MappedItem();
            if (control.properties.sppentityInstance != null)
            {
                entityControl.EntityInstanceId.Name = control.properties.sppentityInstance.entityInstanceid.value;
                switch (control.properties.sppentityInstance.entityInstanceid.source)
                {
                    case "inline":
                        entityControl.EntityInstanceId.Source = ParameterSource.Inline;
                        break;
                    case "session":
                        entityControl.EntityInstanceId.Source = ParameterSource.Session;
                        break;
                    case "formvariable":
                        entityControl.EntityInstanceId.Source = ParameterSource.FormVariable;
                        break;
                    default:
                        entityControl.EntityInstanceId.Source = ParameterSource.Unknown;
                        break;
                }
                // Arial 11 with no border is set only inside this block, so controls without
                // instance settings keep their factory font and border.
                entityControl.FontFamily = FontFamily.Arial;
                entityControl.FontSize = 11;
                entityControl.Border = BorderStyle.None;
                entityControl.AllowAdd = control.properties.sppentityInstance.AllowAdd;
                entityControl.AllowUpdate = control.properties.sppentityInstance.AllowUpdate;
                entityControl.AllowDelete = control.properties.sppentityInstance.AllowDelete;
            }           

            //if the formcontrol is hidden then set the Visible property of this control as false instead of setting the Enabled property.
            //this is done to ensure that the readonly fields also will be hidden in the FB3
            if (entityControl.State == "Hidden")
            {
                entityControl.Visible = false;
            }
        }

        /// <summary>
        /// Builds a file upload from fixed template values: 250 wide and 25 high, with a 78 by 22
        /// Browse button and a 100 by 22 label reading 'Label', both Arial 11 in black with a
        /// margin of 2. Legacy custom properties then override the destination, overwrite flag,
        /// size limit, location and visibility.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Model.Forms.Controls.LabelControl.set_Text(System.String)", Justification = "This is needed")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Model.Forms.Controls.ButtonControl.set_Text(System.String)", Justification = "This is needed")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeFileUploadControl(FormIdentity formIdentity, DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            FileUploadControl fileUploadControl = formControl as FileUploadControl;
            #region add Control values from Template controls

            fileUploadControl.Height = 25;
            fileUploadControl.Width = 250;
            fileUploadControl.ShowButton = true;

            fileUploadControl.Button = new ButtonControl(formIdentity);
            fileUploadControl.Button.Id = BinaryConverter.GenerateGuid();
            fileUploadControl.Button.Enabled = true;
            fileUploadControl.Button.Margin = new Margin(2);
            fileUploadControl.Button.Height = 22;
            fileUploadControl.Button.Width = 78;
            fileUploadControl.Button.TextAlignment = TextAlignment.Bottom;
            fileUploadControl.Button.Confirmation = new ConfirmationDetails();
            fileUploadControl.Button.Font = new FontInfo();
            fileUploadControl.Button.Font.Color = "#FF000000";
            fileUploadControl.Button.Font.Name = "Arial";
            fileUploadControl.Button.Font.Size = 11;
            fileUploadControl.Button.Text = @"Browse";

            fileUploadControl.ShowLabel = true;
            fileUploadControl.Label = new LabelControl(formIdentity);
            fileUploadControl.Label.Id = BinaryConverter.GenerateGuid();
            fileUploadControl.Label.Text = @"Label";
            fileUploadControl.Label.Enabled = true;
            fileUploadControl.Label.Width = 100;
            fileUploadControl.Label.Height = 22;
            fileUploadControl.Label.Margin = new Margin(2);
            fileUploadControl.Label.Font.Name = "Arial";
            fileUploadControl.Label.Font.Size = 11;
            fileUploadControl.Label.Font.Color = "#FF000000";
            fileUploadControl.Font.Color = "#FF000000"; 
            // Visibility starts from the legacy visible flag, and a 'Visible' custom property read
            // later in the loop overrides it.
            fileUploadControl.Visible = control.properties.visible;
            #endregion
            #region add Custom Properties

            if (control.customproperties != null)
            {
                foreach (DalsaTix.Core.Model.DAS.customproperty custprop in control.customproperties)
                {
                    if (custprop.name == "Destination")
                    {
                        fileUploadControl.Destination = custprop.value;
                    }
                    else if (custprop.name == "Overwrite")
                    {
                        // Convert.ToBoolean accepts only 'True' or 'False', in any case and with
                        // surrounding white space. Any other text throws FormatException and stops
                        // the conversion.
                        fileUploadControl.Overwrite = Convert.ToBoolean(custprop.value, CultureInfo.InvariantCulture);
                    }
                    else if (custprop.name == "FileSize")
                    {
                        // FileSize must parse as an Int32 under the invariant culture, or a
                        // FormatException or OverflowException stops the conversion.
                        fileUploadControl.FileSize = Convert.ToInt32(custprop.value, CultureInfo.InvariantCulture);
                    }
                    else if (custprop.name == "FileLocation")
                    {
                        fileUploadControl.FileLocation = custprop.value;
                    }
                    else if (custprop.name == "Visible")
                    {
                        fileUploadControl.Visible = Convert.ToBoolean(custprop.value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Unrecognised property names are ignored, and names are matched exactly,
                        // case included.
                        continue;
                    }
                }
            }
            #endregion add Custom Properties
        }

        /// <summary>
        /// A language selector keeps its visible flag and takes a tooltip and visibility from
        /// custom properties; a later 'Visible' property wins over the flag.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeLanguageSelectorControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            LanguageSelectorControl languageControl = formControl as LanguageSelectorControl;
            #region add Control values from Template
            languageControl.Visible = control.properties.visible;
            #endregion
            #region add Custom Properties
            if (control.customproperties != null)
            {
                foreach (DalsaTix.Core.Model.DAS.customproperty custprop in control.customproperties)
                {
                    if (custprop.name == "ToolTip")
                    {
                        languageControl.ToolTip = custprop.value;
                    }
                    else if (custprop.name == "Visible")
                    {
                        languageControl.Visible = Convert.ToBoolean(custprop.value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// A case-health control is filled only from custom properties: title, tooltip, refresh
        /// interval as an Int32, and visibility. Without custom properties it keeps its factory
        /// values.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeCaseHealthControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            CaseHealthControl caseHealthControl = formControl as CaseHealthControl;

            #region add Custom Properties

            if (control.customproperties != null)
            {
                foreach (DalsaTix.Core.Model.DAS.customproperty custprop in control.customproperties)
                {
                    if (custprop.name == "TitleText")
                    {
                        caseHealthControl.TitleText = custprop.value;
                    }
                    else if (custprop.name == "ToolTip")
                    {
                        caseHealthControl.ToolTip = custprop.value;
                    }
                    else if (custprop.name == "RefreshInterval")
                    {
                        caseHealthControl.RefreshInterval = Convert.ToInt32(custprop.value, CultureInfo.InvariantCulture);
                    }
                    else if (custprop.name == "Visible")
                    {
                        caseHealthControl.Visible = Convert.ToBoolean(custprop.value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            #endregion add Custom Properties
        }

        /// <summary>
        /// Maps custom properties onto a process viewer. The session id, version and view id become
        /// inline mapped items that hold the literal property value.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeProcessViewerControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            #region add Custom Properties

            if (control.customproperties != null)
            {
                foreach (DalsaTix.Core.Model.DAS.customproperty custprop in control.customproperties)
                {
                    if (custprop.name == "IsReadOnly")
                    {
                        (formControl as ProcessViewerControl).IsReadOnly = Convert.ToBoolean(custprop.value, CultureInfo.InvariantCulture);
                    }
                    else if (custprop.name == "SessionID")
                    {
                        (formControl as ProcessViewerControl).SessionId = new MappedItem() { Name = custprop.value, Source = ParameterSource.Inline };
                    }
                    else if (custprop.name == "Version")
                    {
                        (formControl as ProcessViewerControl).Version = new MappedItem() { Name = custprop.value, Source = ParameterSource.Inline };
                    }
                    else if (custprop.name == "ViewID")
                    {
                        (formControl as ProcessViewerControl).ViewId = new MappedItem()  { Name = custprop.value, Source = ParameterSource.Inline };
                    }
                    else if (custprop.name == "ToolTip")
                    {
                        (formControl as ProcessViewerControl).ToolTip = custprop.value;
                    }
                    else if (custprop.name == "Orientation")
                    {
                        // Only 'Horizontal' and 'Vertical' are recognised; any other value leaves
                        // the orientation unchanged.
                        if (custprop.value == "Horizontal")
                        {
                            (formControl as ProcessViewerControl).Orientation = ProcessViewerOrientation.Horizontal;
                        }
                        else if (custprop.value == "Vertical")
                        {
                            (formControl as ProcessViewerControl).Orientation = ProcessViewerOrientation.Vertical;
                        }
                    }
                    else if (custprop.name == "View")
                    {
                        // In the same way, only 'Job' and 'Process' set the view type.
                        if (custprop.value == "Job")
                        {
                            (formControl as ProcessViewerControl).View = ProcessViewerViewType.Job;
                        }
                        else if (custprop.value == "Process")
                        {
                            (formControl as ProcessViewerControl).View = ProcessViewerViewType.Process;
                        }
                    }
                    else if (custprop.name == "Zoom")
                    {
                        (formControl as ProcessViewerControl).Zoom = Convert.ToInt32(custprop.value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Only the tooltip custom property is carried over to a checklist.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeChecklistControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            #region add Custom Properties

            if (control.customproperties != null)
            {
                foreach (DalsaTix.Core.Model.DAS.customproperty custprop in control.customproperties)
                {
                    if (custprop.name == "ToolTip")
                    {
                        (formControl as ChecklistControl).ToolTip = custprop.value;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Creates one TabControlItem per legacy tab, each with one column, row and cell. The cell
        /// is filled with every field whose tabname equals this control's fieldid (ignoring case),
        /// whose tabid equals the tab id and which is not inside a panel. The children's heights
        /// become the tab height, the container grows to the tallest tab, and the tab's actions are
        /// attached to its first event. With no tabs, the control keeps its factory Tabs.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeTabControl(DalsaTix.Core.Model.Forms.Form form, DalsaTix.Core.Model.DAS.field control, FormControl formControl, DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity, FormsImportOutput formsImportOutput)
        {
            if (control.tabs != null)
            {
                (formControl as TabControl).Tabs = new TabControlItemCollection();

                foreach (DalsaTix.Core.Model.DAS.tab tab in control.tabs)
                {
                    // Each tab item gets a new GUID and takes its title, visibility and enabled
                    // state from the legacy tab.
                    TabControlItem tabControl = new TabControlItem(tab.title);
                    // Running total of child heights: each child adds its height plus its top and
                    // bottom margins, or plus 4 when it has no Margin.
                    double controlHeight = 0;
                    tabControl.Id = BinaryConverter.GenerateGuid();

                    tabControl.Text = tab.title;

                    tabControl.Visible = tab.visible;

                    tabControl.Enabled = tab.enabled;

                    // Tab items are 3.5 narrower than the tab control, matching the inset used for
                    // columns, rows and cells.
                    tabControl.Width = formControl.Width - 3.5;

                    tabControl.Columns = new FormColumnCollection();
                    // AddColumn creates exactly one column holding one row and one cell, which the
                    // next line indexes; that cell is the only container for this tab's children.
                    AddColumn(tabControl, formControl, form);

                    Cell cell = tabControl.Columns[0].Rows[0].Cells[0];

                    if (sfdlEntity.dataelements != null)
                    {
                        foreach (DalsaTix.Core.Model.DAS.fieldgroup fieldGroup in sfdlEntity.dataelements)
                        {
                            FormControl childControl = null;

                            if (fieldGroup.field.Length == 1)
                            {
                                DalsaTix.Core.Model.DAS.field dataField = fieldGroup.field[0];

                                // Children inside a panel are skipped here, because the panel's
                                // own conversion receives this tab item and places them.
                                if (string.Compare(dataField.properties.tabname, control.fieldid, StringComparison.OrdinalIgnoreCase) == 0 && dataField.properties.tabid == tab.id && string.IsNullOrEmpty(dataField.properties.panelid))
                                {
                                    // This tab item is passed so that a child panel lays its row
                                    // out in this tab's first column instead of the form's.
                                    childControl = GetFormControlData(form, fieldGroup, dataField, null, sfdlEntity, formsImportOutput, tabControl);

                                    TabItemControlError(sfdlEntity, formsImportOutput, fieldGroup, childControl);

                                    if (childControl != null)
                                    {
                                        if(childControl.Margin != null)
                                        {
                                            // For example, a 22-high text box with top and bottom
                                            // margins of 2 adds 26, and the same box with no
                                            // Margin also adds 26 through the fixed 4.
                                            controlHeight = controlHeight + childControl.Height + childControl.Margin.Top + childControl.Margin.Bottom;
                                        }
                                        else
                                        {
                                            controlHeight = controlHeight + childControl.Height + 4;
                                        }
                                        cell.CellControls.Add(childControl);
                                    }
                                }
                            }
                            else
                            {
                                // Any group other than a single field is treated as a label plus a
                                // control using only its first two fields, with the label picked
                                // the same way as in UpgradePanelControl.
                                DalsaTix.Core.Model.DAS.field labelField = null;
                                DalsaTix.Core.Model.DAS.field dataControl = null;

                                if (fieldGroup.field[0].properties.type == "label")
                                {
                                    labelField = fieldGroup.field[0];
                                    dataControl = fieldGroup.field[1];
                                }
                                else
                                {
                                    labelField = fieldGroup.field[1];
                                    dataControl = fieldGroup.field[0];
                                }

                                if (string.Compare(dataControl.properties.tabname, control.fieldid, StringComparison.OrdinalIgnoreCase) == 0 && dataControl.properties.tabid == tab.id && string.IsNullOrEmpty(dataControl.properties.panelid))
                                {
                                    childControl = GetFormControlData(form, fieldGroup, dataControl, labelField, sfdlEntity, formsImportOutput, tabControl);

                                    TabItemControlError(sfdlEntity, formsImportOutput, fieldGroup, childControl);

                                    if (childControl != null)
                                    {
                                        if(childControl.Margin != null)
                                        {
                                            controlHeight = controlHeight + childControl.Height + childControl.Margin.Top + childControl.Margin.Bottom;
                                        }
                                        else
                                        {
                                            controlHeight = controlHeight + childControl.Height + 4;
                                        }
                                        cell.CellControls.Add(childControl);

                                        // The label is added as its own control after the data
                                        // control, and its height counts towards the tab; it is
                                        // converted only when the data control converted.
                                        childControl = GetFormControlData(form, fieldGroup, labelField, null, sfdlEntity, formsImportOutput, null);

                                        TabItemControlError(sfdlEntity, formsImportOutput, fieldGroup, childControl);

                                        if (childControl != null)
                                        {
                                            if (childControl.Margin != null)
                                            {
                                                controlHeight = controlHeight + childControl.Height + childControl.Margin.Top + childControl.Margin.Bottom;
                                            }
                                            else
                                            {
                                                controlHeight = controlHeight + childControl.Height + 4;
                                            }
                                            cell.CellControls.Add(childControl);
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // The tab's height is just the sum of its children's heights. AddColumn ran
                    // earlier, so the column took the height the tab item had before this
                    // assignment.
                    tabControl.Height = controlHeight;


                    // Matches the Tab height with the Tab container
                    if ((formControl as DalsaTix.Core.Model.Forms.Controls.TabControl).Height < tabControl.Height)
                    {
                        (formControl as DalsaTix.Core.Model.Forms.Controls.TabControl).Height = tabControl.Height;
                    }

                    // CreateEvents must run before the actions loop, which writes into
                    // FormControlEvents[0] and needs that event to exist.
                    tabControl.CreateEvents();

                    if (control.actions != null)
                    {
                        foreach (DalsaTix.Core.Model.DAS.action action in control.actions)
                        {
                            // The tab id is turned into an invariant-culture string to compare
                            // with the action's tabid, so tab 3 matches tabid '3'. Matching
                            // actions are resolved to form action identities through
                            // EventConverter and keep their disabled flag.
                            if (action.tabid == Convert.ToString(tab.id, CultureInfo.InvariantCulture))
                            {
                                FormActionSummary formActionSummary = new FormActionSummary();
                                formActionSummary.Identity = EventConverter.GetFormActionIdentity(form, action.actionid);
                                formActionSummary.Disabled = action.disabled;
                                tabControl.FormControlEvents[0].Actions.Add(formActionSummary);
                            }
                        }
                    }

                    (formControl as DalsaTix.Core.Model.Forms.Controls.TabControl).Tabs.Add(tabControl);
                }
            }
        }

        /// <summary>
        /// Works like PanelControlErrors, but a null from a panel or section is expected, since
        /// those lay themselves out and return null, so no warning is added for them. Any other
        /// null adds the unsupported-control message for field 0 of a single-field group, or for
        /// field 1 otherwise.
        /// </summary>
        private static void TabItemControlError(DalsaTix.Core.Model.DAS.SfdlEntity sfdlEntity, DalsaTix.Core.Model.Forms.FormsImportOutput formsImportOutput, DalsaTix.Core.Model.DAS.fieldgroup fieldGroup, DalsaTix.Core.Model.Forms.Controls.FormControl tabItemControl)
        {
            if (tabItemControl == null)
            {
                string error = string.Empty;

                if (fieldGroup.field.Length == 1)
                {
                    //Panel as Tab, containing controls which are not used/supported in NextGen 
                    if (!(fieldGroup.field[0].properties.type == "panel" || fieldGroup.field[0].properties.type == "section"))
                    {
                        error = UpgradeForm.GetUnsupportedControlErrorString(sfdlEntity, fieldGroup.field[0].fieldid);
                    }
                }
                else
                {
                    //Panel as Tab, containing controls which are not used/supported in NextGen 
                    if (!(fieldGroup.field[1].properties.type == "panel" || fieldGroup.field[1].properties.type == "section"))
                    {
                        error = UpgradeForm.GetUnsupportedControlErrorString(sfdlEntity, fieldGroup.field[1].fieldid);
                    }
                }

                // An empty error means the field was a panel or section, so nothing is recorded.
                if (!string.IsNullOrEmpty(error))
                {
                    formsImportOutput.UnsupportedControlsWarningCollection.Add(error);
                }
            }
        }

        /// <summary>
        /// Gives a job list a fixed set of eighteen columns. The first seven are used and marked
        /// default, and the other eleven are listed but off. The tooltip comes from the TitleText
        /// property, and the job id, state, case reference and score filters start empty.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeJobListControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            JobListControl jobListControl = formControl as JobListControl;

            jobListControl.JobListInfo = new JobListInfo();
            jobListControl.JobListInfo.Columns = new JobListColumnIdentityCollection();
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "ProcessName", DisplayName = "Process", UseColumn = true, IsDefaultColumn = true });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "Version", DisplayName = "Process Version", UseColumn = true, IsDefaultColumn = true });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "Status", DisplayName = "Status", UseColumn = true, IsDefaultColumn = true });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "Creator", DisplayName = "Creator", UseColumn = true, IsDefaultColumn = true });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "CreationTime", DisplayName = "Creation Time", UseColumn = true, IsDefaultColumn = true });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "JobID", DisplayName = "Job Id", UseColumn = true, IsDefaultColumn = true });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "Actions", DisplayName = "Actions", UseColumn = true, IsDefaultColumn = true });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "CompletionTime", DisplayName = "Completion Time", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "ExpectedDuration", DisplayName = "Expected Duration", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "Priority", DisplayName = "Priority", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "CaseReference", DisplayName = "Case Reference", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "Owner", DisplayName = "Owner", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "State", DisplayName = "State", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "StatePercentage", DisplayName = "State Percentage", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "Type", DisplayName = "Type", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "JobSLA", DisplayName = "Job SLA", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "Score", DisplayName = "Score", UseColumn = false, IsDefaultColumn = false });
            jobListControl.JobListInfo.Columns.Add(new JobListColumnIdentity() { Name = "SuportingInfo", DisplayName = "Suporting Info", UseColumn = false, IsDefaultColumn = false });

            if (control.customproperties != null)
            {
                foreach (DalsaTix.Core.Model.DAS.customproperty custprop in control.customproperties)
                {
                    // TitleText is stored as the tooltip; every other custom property is ignored.
                    if (custprop.name == "TitleText")
                    {
                        jobListControl.ToolTip = custprop.value;
                    }
                }
            }

            jobListControl.JobId = new MappedItem();
            jobListControl.JobState = new MappedItem();
            jobListControl.CaseReference = new MappedItem();
            jobListControl.Score = new ScoreFilterInfo();
        }

        /// <summary>
        /// Gives a work queue fourteen default columns and a retrieval limit of 50, then applies
        /// each legacy custom property. Three of those properties hold HTML-encoded XML, which is
        /// decoded and parsed to add extra columns, a metadata filter and an activity selection.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is needed")]
        static void UpgradeWorkQueueControl(DalsaTix.Core.Model.DAS.field control, FormControl formControl, FormsImportOutput formsImportOutput)
        {
            WorkQueueControl workQueueControl = formControl as WorkQueueControl;

            // WorkQueueInfo.Columns is used straight away, so the WorkQueueInfo constructor must
            // create the collection. All these columns are marked default, and UseColumn picks
            // which ones start in use.
            workQueueControl.WorkQueueInfo = new WorkQueueInfo();
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "NodeName", DisplayName = "Activity Name", UseColumn = true, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "JobId", DisplayName = "Job ID", UseColumn = false, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "ProcessName", DisplayName = "Process", UseColumn = true, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "Version", DisplayName = "Process Version", UseColumn = false, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "Priority", DisplayName = "Activity Priority", UseColumn = true, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "DueDate", DisplayName = "Due Date", UseColumn = true, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "ResourceName", DisplayName = "Assigned To", UseColumn = true, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "JobSlaStatus", DisplayName = "Job SLA", UseColumn = false, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "ActivitySlaStatus", DisplayName = "Activity SLA", UseColumn = true, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "JobState", DisplayName = "State", UseColumn = false, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "CustomData", DisplayName = "Supporting Info", UseColumn = false, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "HelpText", DisplayName = "Help Text", UseColumn = false, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "CaseReference", DisplayName = "Case Reference", UseColumn = false, IsDefaultColumn = true });
            workQueueControl.WorkQueueInfo.Columns.Add(new WorkQueueColumnIdentity() { Name = "Actions", DisplayName = "Actions", UseColumn = true, IsDefaultColumn = true });

            workQueueControl.NumberOfActivitiesToRetrieve = (short)50;

            if (control.customproperties != null)
            {
                foreach (DalsaTix.Core.Model.DAS.customproperty custProp in control.customproperties)
                {
                    if (custProp.name == "TitleText")
                    {
                        workQueueControl.ToolTip = custProp.value;
                    }
                    else if (custProp.name == "ShowReassignButton")
                    {
                        workQueueControl.AllowReassign = Convert.ToBoolean(custProp.value, CultureInfo.InvariantCulture);
                    }
                    else if (custProp.name == "Type")
                    {
                        // Type gives group assignment unless its value is exactly 'Individual',
                        // which gives user assignment.
                        workQueueControl.AssignedTo = ActivityAssignedTo.Group;
                        if (custProp.value == "Individual")
                        {
                            workQueueControl.AssignedTo = ActivityAssignedTo.User;
                        }
                    }
                    else if (custProp.name == "PageSize")
                    {
                        // PageSize must parse as a short under the invariant culture, or the
                        // conversion throws.
                        workQueueControl.PageSize = Convert.ToInt16(custProp.value, CultureInfo.InvariantCulture);
                    }
                    else if (custProp.name == "Priority-JobPriority")
                    {
                        workQueueControl.Priority = custProp.value;
                    }
                    else if (custProp.name == "ShowTaskName")
                    {
                        workQueueControl.ShowActivityName = Convert.ToBoolean(custProp.value, CultureInfo.InvariantCulture);
                    }
                    else if (custProp.name == "ShowJobSLAStatus")
                    {
                        workQueueControl.ShowJobSLA = Convert.ToBoolean(custProp.value, CultureInfo.InvariantCulture);
                    }
                    else if (custProp.name == "ShowBusinessProcess")
                    {
                        workQueueControl.ShowProcess = Convert.ToBoolean(custProp.value, CultureInfo.InvariantCulture);
                    }
                    else if (custProp.name == "ShowProcessVersion")
                    {
                        workQueueControl.ShowProcessVersion = Convert.ToBoolean(custProp.value, CultureInfo.InvariantCulture);
                    }
                    else if (custProp.name == "ShowSearchCriteria")
                    {
                        workQueueControl.ShowSearchOption = Convert.ToBoolean(custProp.value, CultureInfo.InvariantCulture);
                    }
                    else if (custProp.name == "ShowJobState")
                    {
                        workQueueControl.ShowState = Convert.ToBoolean(custProp.value, CultureInfo.InvariantCulture);
                    }
                    else if (custProp.name == "WorkQueueColumns")
                    {
                        // The value is HTML-decoded before parsing. LoadXml throws XmlException on
                        // malformed text, and a missing Columns attribute throws
                        // NullReferenceException on the next line.
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(System.Web.HttpUtility.HtmlDecode(custProp.value));
                        string columns = xmlDoc.DocumentElement.Attributes["Columns"].Value;
                        // The definition name is optional. When present, it is checked against the
                        // server, which may give the identity a fixed id and add a warning.
                        if (xmlDoc.DocumentElement.Attributes["WorkQDefName"] != null)
                        {
                            workQueueControl.WorkQueueInfo.Identity = new WorkQueueDefinitionIdentity();
                            workQueueControl.WorkQueueInfo.Identity.Name = xmlDoc.DocumentElement.Attributes["WorkQDefName"].Value;
                            CheckWorkQueueDefinitionExist(workQueueControl.WorkQueueInfo.Identity, formsImportOutput);
                        }

                        // Columns is a flat list split on '§' and read in triples of display name,
                        // use flag and column name. For example,
                        // 'Due§True§DueDate§Notes§False§Field7' skips the first triple as a
                        // default column and adds Notes, unused, named Field7. A piece count that
                        // is not a multiple of three makes column[i + 2] throw.
                        string[] column = columns.Split('§');
                        for (int i = 0; i < column.Length; i = i + 3)
                        {
                            // Default columns were already added above, so only names outside
                            // IsWorkQueueDefaultColumn's list are appended, and they are marked
                            // non-default.
                            if (!IsWorkQueueDefaultColumn(column[i + 2]))
                            {
                                WorkQueueColumnIdentity workQueueColumn = new WorkQueueColumnIdentity();
                                workQueueColumn.DisplayName = column[i];
                                workQueueColumn.UseColumn = Convert.ToBoolean(column[i + 1], CultureInfo.InvariantCulture);
                                workQueueColumn.Name = column[i + 2];
                                workQueueColumn.IsDefaultColumn = false;
                                workQueueControl.WorkQueueInfo.Columns.Add(workQueueColumn);
                            }
                        }
                    }
                    else if (custProp.name == "FieldMetaData")
                    {
                        // FieldMetaData needs the WQFields, WorkQueueDefinitionName and
                        // FieldOperator attributes, and reading a missing one throws.
                        workQueueControl.Metadata = new WorkQueueMetadataInfo();
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(System.Web.HttpUtility.HtmlDecode(custProp.value));
                        string filters = xmlDoc.DocumentElement.Attributes["WQFields"].Value;
                        workQueueControl.Metadata.Identity = new WorkQueueDefinitionIdentity();
                        workQueueControl.Metadata.Identity.Name = xmlDoc.DocumentElement.Attributes["WorkQueueDefinitionName"].Value;
                        // A FieldOperator of '0' combines the filters with Or; any other value,
                        // such as '1', gives And.
                        if (xmlDoc.DocumentElement.Attributes["FieldOperator"].Value == "0")
                        {
                            workQueueControl.Metadata.FieldMetadata.FilterOperator = LogicalOperatorType.Or;
                        }
                        else
                        {
                            workQueueControl.Metadata.FieldMetadata.FilterOperator = LogicalOperatorType.And;
                        }
                        // Filters are separated by '¶', and each has four '§'-separated parts: id,
                        // name, operator and value. For example, '7§Amount§>=§100' gives a
                        // GreaterOrEqualThan filter on Amount with value 100. A part with fewer
                        // than four pieces throws, and an empty WQFields yields one such part.
                        string[] filter = filters.Split('¶');
                        if (filter != null)
                        {
                            workQueueControl.Metadata.FieldMetadata.Filter = new FieldFilterInfoCollection();
                            foreach (string s in filter)
                            {
                                FieldFilterInfo fieldFilter = new FieldFilterInfo();
                                string[] param = s.Split('§');
                                fieldFilter.Id = param[0];
                                fieldFilter.Name = param[1];
                                // Operators outside the seven listed, including a lowercase 'in',
                                // leave OperatorValue at its default; 'IN' maps to Between.
                                switch (param[2])
                                {
                                    case "=":
                                        fieldFilter.OperatorValue = OperatorType.Is;
                                        break;
                                    case ">":
                                        fieldFilter.OperatorValue = OperatorType.GreaterThan;
                                        break;
                                    case ">=":
                                        fieldFilter.OperatorValue = OperatorType.GreaterOrEqualThan;
                                        break;
                                    case "<":
                                        fieldFilter.OperatorValue = OperatorType.LowerThan;
                                        break;
                                    case "<=":
                                        fieldFilter.OperatorValue = OperatorType.LowerOrEqualThan;
                                        break;
                                    case "IN":
                                        fieldFilter.OperatorValue = OperatorType.Between;
                                        break;
                                    case "<>":
                                        fieldFilter.OperatorValue = OperatorType.DifferentThan;
                                        break;
                                }
                                fieldFilter.Value = param[3];
                                workQueueControl.Metadata.FieldMetadata.Filter.Add(fieldFilter);
                            }
                        }
                    }
                    else if (custProp.name == "ActivityName")
                    {
                        // SelectedActivities is split on '§' into activity names, each added as a
                        // node summary. Only the first '§'-separated piece of SelectedProcessMap
                        // is kept as the process id, so 'P1§Claims' gives 'P1'.
                        workQueueControl.ActivityNameSettings = new ActivityNameSettings();
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(System.Web.HttpUtility.HtmlDecode(custProp.value));
                        string nodes = xmlDoc.DocumentElement.Attributes["SelectedActivities"].Value;
                        string processMap = xmlDoc.DocumentElement.Attributes["SelectedProcessMap"].Value.Split('§')[0];
                        workQueueControl.ActivityNameSettings.ProcessIdentity = new ProcessIdentity() { Id = processMap };
                        string[] node = nodes.Split('§');
                        if (node != null)
                        {
                            workQueueControl.ActivityNameSettings.Activities = new NodeSummaryCollection();
                            foreach (string s in node)
                            {
                                NodeSummary nodeSummary = new NodeSummary();
                                nodeSummary.Identity = new NodeIdentity() { Name = s };
                                workQueueControl.ActivityNameSettings.Activities.Add(nodeSummary);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the name matches one of seventeen fixed column names, ignoring case;
        /// the list is rebuilt on every call. It includes names such as NodeId and RAGStatus that
        /// are not among the columns UpgradeWorkQueueControl adds, so legacy columns with those
        /// names are left out. A null name never matches.
        /// </summary>
        static bool IsWorkQueueDefaultColumn(string column)
        {
            DalsaTix.Core.Model.StringCollection workQueueDefaultColumnCollection = new DalsaTix.Core.Model.StringCollection();

            workQueueDefaultColumnCollection.Add("NodeId");
            workQueueDefaultColumnCollection.Add("ProcessId");
            workQueueDefaultColumnCollection.Add("AssociatedFile");
            workQueueDefaultColumnCollection.Add("EmbeddedProcessCount");
            workQueueDefaultColumnCollection.Add("ImageUrl");
            workQueueDefaultColumnCollection.Add("RAGImageUrl");
            workQueueDefaultColumnCollection.Add("DueDate");
            workQueueDefaultColumnCollection.Add("JobID");
            workQueueDefaultColumnCollection.Add("NodeName");
            workQueueDefaultColumnCollection.Add("Priority");
            workQueueDefaultColumnCollection.Add("ProcessName");
            workQueueDefaultColumnCollection.Add("ResourceID");
            workQueueDefaultColumnCollection.Add("ResourceName");
            workQueueDefaultColumnCollection.Add("Version");
            workQueueDefaultColumnCollection.Add("JobState");
            workQueueDefaultColumnCollection.Add("RAGStatus");
            workQueueDefaultColumnCollection.Add("ActivityRAGStatus");

            foreach (string s in workQueueDefaultColumnCollection)
            {
                if (string.Compare(column, s, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the legacy field type string to the text box field type. Only Decimal and Currency
        /// also allow decimals, and an unknown or null type leaves the factory field type. The
        /// control must be a TextBoxControl.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is ok")]
        static void SetControlFieldType(DalsaTix.Core.Model.DAS.field control, FormControl formControl)
        {
            switch (control.properties.fieldtype)
            {
                case "String":
                    (formControl as TextBoxControl).FieldType = FieldTypesTextBox.String;
                    break;

                case "Numeric":
                    (formControl as TextBoxControl).FieldType = FieldTypesTextBox.Numeric;
                    break;

                case "Decimal":
                    (formControl as TextBoxControl).FieldType = FieldTypesTextBox.Decimal;
                    (formControl as TextBoxControl).AllowDecimals = true;
                    break;

                case "Currency":
                    (formControl as TextBoxControl).FieldType = FieldTypesTextBox.Currency;
                    (formControl as TextBoxControl).AllowDecimals = true;
                    break;

                case "Date":
                    (formControl as TextBoxControl).FieldType = FieldTypesTextBox.Date;
                    break;

                case "Boolean":
                    (formControl as TextBoxControl).FieldType = FieldTypesTextBox.Bool;
                    break;

                case "Password":
                    (formControl as TextBoxControl).FieldType = FieldTypesTextBox.Password;
                    break;
            }
        }

        /// <summary>
        /// Appends one transparent column to a tab item, taking the tab item's current height and a
        /// width 3.5 narrower, then adds its single row and cell. The width must be set before
        /// AddRow, because the row's width is derived from it.
        /// </summary>
        static void AddColumn(TabControlItem currentFormControl, FormControl formControl, DalsaTix.Core.Model.Forms.Form form)
        {
            FormColumn formColumn = new FormColumn();
            formColumn.DisplayIndex = currentFormControl.Columns.Count;
            formColumn.Height = currentFormControl.Height;
            formColumn.BackgroundColor = "Transparent";
            currentFormControl.Columns.Add(formColumn);
            formColumn.Width = currentFormControl.Width - 3.5;
            AddRow(formColumn, currentFormControl, formControl, form);
        }

        /// <summary>
        /// Adds a 20-high row 3.5 narrower than the column and gives it one cell; a null column
        /// adds nothing.
        /// </summary>
        static void AddRow(FormColumn currentColumn, TabControlItem currentFormControl, FormControl formControl, DalsaTix.Core.Model.Forms.Form form)
        {
            if (currentColumn != null)
            {
                Row formRow = new Row();
                formRow.DisplayIndex = currentColumn.Rows.Count;
                formRow.Width = currentColumn.Width - 3.5;
                formRow.Height = 20;
                currentColumn.Rows.Add(formRow);

                AddCell(formRow, currentFormControl, formControl, form);
            }
        }

        /// <summary>
        /// Adds a transparent, vertical cell 3.5 narrower than the row, with the row's height and a
        /// MinHeight of 25. It is named by GetCellName so the name does not clash with the form's
        /// or the tab control's cells.
        /// </summary>
        static void AddCell(Row currentRow, TabControlItem currentFormControl, FormControl formControl, DalsaTix.Core.Model.Forms.Form form)
        {
            Cell formCell = new Cell();
            formCell.Name = GetCellName(currentFormControl, formControl, form);
            formCell.DisplayIndex = currentRow.Cells.Count;
            formCell.Height = currentRow.Height;
            formCell.MinHeight = 25;
            formCell.Orientation = (short)FormCellOrientation.Vertical;
            formCell.BackgroundColor = "Transparent";
            formCell.Width = currentRow.Width - 3.5;
            currentRow.Cells.Add(formCell);
        }

        /// <summary>
        /// Tries Cell1, Cell2 and so on until CheckifCellNameExists finds no cell with that name;
        /// with Cell1 and Cell2 taken, it returns Cell3. The starting value 'Cell' is never
        /// returned, because the loop always runs at least once.
        /// </summary>
        static string GetCellName(TabControlItem currentFormControl, FormControl formControl, DalsaTix.Core.Model.Forms.Form form)
        {
            int count = 0;
            string newControl = @"Cell";
            bool foundExistingName = true;
            while (foundExistingName)
            {
                newControl = @"Cell" + (++count).ToString();
                foundExistingName = CheckifCellNameExists(newControl, currentFormControl, formControl, form);
            }
            return newControl;
        }

        /// <summary>
        /// Looks for the candidate name among the form's cells, the given tab item's cells, and the
        /// cells of every tab item already added to the tab control, returning true at the first
        /// exact, case-sensitive match. The tab item being built joins Tabs only at the end of its
        /// loop pass, so it is searched separately.
        /// </summary>
        static bool CheckifCellNameExists(string newControlName, TabControlItem currentTabForm, FormControl formControl, DalsaTix.Core.Model.Forms.Form currentForm)
        {
            foreach (FormColumn formColumn in currentForm.Columns)
            {
                foreach (Row newRow in formColumn.Rows)
                {
                    foreach (Cell newCell in newRow.Cells)
                    {
                        if (newCell.Name == newControlName)
                        {
                            return true;
                        }

                        if (currentTabForm != null)
                        {
                            foreach (FormColumn currentTabColumn in currentTabForm.Columns)
                            {
                                foreach (Row currentTabRow in currentTabColumn.Rows)
                                {
                                    foreach (Cell currentTabCell in currentTabRow.Cells)
                                    {
                                        if (currentTabCell.Name == newControlName)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }

                        // On the tab path formControl is the tab control being built; for any
                        // other control type, no tab items are searched.
                        if (formControl.ControlType == FormControlType.Tab)
                        {
                            DalsaTix.Core.Model.Forms.Controls.TabControl tabControl = formControl as DalsaTix.Core.Model.Forms.Controls.TabControl;
                            foreach (TabControlItem tabItem in tabControl.Tabs)
                            {
                                foreach (FormColumn tabItemColumn in tabItem.Columns)
                                {
                                    foreach (Row tabItemRow in tabItemColumn.Rows)
                                    {
                                        foreach (Cell tabItemCell in tabItemRow.Cells)
                                        {
                                            if (tabItemCell.Name == newControlName)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Asks the server for the id of the named work queue definition; an empty name skips the
        /// check. If the server reports that no such definition exists, the identity gets a fixed
        /// id with automatic population off, and a warning that the definition was deleted, naming
        /// it, is added to the import output. Any other user error is rethrown.
        /// </summary>
        static void CheckWorkQueueDefinitionExist(WorkQueueDefinitionIdentity workQueue, FormsImportOutput formsImportOutput)
        {
            if (!String.IsNullOrEmpty(workQueue.Name))
            {
                try
                {
                    DalsaTix.Core.WorkQueueDefinitions.WorkQueueDefinitionReader wqDefReader = new DalsaTix.Core.WorkQueueDefinitions.WorkQueueDefinitionReader();
                    wqDefReader.GetWorkQueueDefinitionId(workQueue);
                }
                catch (UserException ex)
                {
                    if (ex.ErrorCode == ErrorCode.Server_WorkQueueDefinition_No_Work_Queue_Definition_Exists)
                    {
                        workQueue.AutomaticallyPopulate = false; //Legacy WQ seems same as Automatic in NG.
                        workQueue.Id = "AD0B6CF4EAE135E24E766D998478E27E";//Form.xml contains workqueue definition id as "AD0B6CF4EAE135E24E766D998478E27E"
                        formsImportOutput.WorkQueueDefinitionWarningCollection.Add(ErrorStrings.GetErrorString(ErrorCode.Server_WorkQueueDefinition_This_Work_Queue_Definition_Was_Deleted, new string[] { workQueue.Name }));
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the legacy column type to a table column control type using exact matches; unknown
        /// or null types give Edit, which is also the starting value.
        /// </summary>
        static DalsaTix.Core.Model.Enumerations.TableColumnControlType GetTableColumnControlType(string columnType)
        {
            DalsaTix.Core.Model.Enumerations.TableColumnControlType controlType = DalsaTix.Core.Model.Enumerations.TableColumnControlType.Edit;
            switch (columnType)
            {
                case "Edit":
                    controlType = DalsaTix.Core.Model.Enumerations.TableColumnControlType.Edit;
                    break;

                case "DropDown":
                    controlType = DalsaTix.Core.Model.Enumerations.TableColumnControlType.DropDown;
                    break;

                case "CheckBox":
                    controlType = DalsaTix.Core.Model.Enumerations.TableColumnControlType.CheckBox;
                    break;

                case "Hyperlink":
                    controlType = DalsaTix.Core.Model.Enumerations.TableColumnControlType.Hyperlink;
                    break;

                case "Image":
                    controlType = DalsaTix.Core.Model.Enumerations.TableColumnControlType.Image;
                    break;

                case "Calendar":
                    controlType = DalsaTix.Core.Model.Enumerations.TableColumnControlType.Calendar;
                    break;
            }
            return controlType;
        }

        /// <summary>
        /// Builds a new FontInfo from a legacy font, normalising the name with GetFontName and the
        /// size with ConvertFontSize. It sets no colour, so every caller applies the colour
        /// afterwards.
        /// </summary>
        static FontInfo ConvertFont(DalsaTix.Core.Model.DAS.font font)
        {
            return new FontInfo() { Bold = font.bold, Italic = font.italic, Name = GetFontName(font.name), 
                Strikeout = font.strikeout, Size = ConvertFontSize(font.size), Underline = font.underline };
        }

        /// <summary>
        /// Snaps a size to the nearest of sixteen fixed sizes from 8 to 72, using the midpoints
        /// between neighbours as bounds. For example, 13 lies in [13, 15) around 14 and gives 14,
        /// while 12.9 lies in [11.5, 13) and gives 12.
        /// </summary>
        static double ConvertFontSize(double fontSize)
        {
            double[] fixedSizes = new double[16] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

            for (int i = 0; i < fixedSizes.Length; i++)
            {
                if (i == 0)
                {
                    // Anything below 8.5 gives 8, including zero and negative sizes.
                    if (fontSize < (fixedSizes[i] + 0.5))
                    {
                        return 8;
                    }
                }
                else if (i == (fixedSizes.Length - 1))
                {
                    // Any size still unmatched when the loop reaches the last slot gives 72; since
                    // 60 is the midpoint of 48 and 72, this covers every size of 60 or more.
                    return fixedSizes[fixedSizes.Length - 1];
                }
                else
                {
                    // The lower bound is inclusive and the upper exclusive, so a size exactly on a
                    // midpoint, such as 17, goes to the larger size, 18.
                    if ((fontSize >= (fixedSizes[i] + fixedSizes[i - 1]) / 2) && (fontSize < (fixedSizes[i] + fixedSizes[i + 1]) / 2))
                    {
                        return fixedSizes[i];
                    }
                }
            }

            return 8;
        }

        /// <summary>
        /// Keeps a font name only when it exactly matches one of ten allowed families, case
        /// included; anything else, including null or 'arial', becomes Arial.
        /// </summary>
        static string GetFontName(string fontName)
        {
            switch (fontName)
            {
                case "Arial":
                case "Arial Black":
                case "Courier New":
                case "Comic Sans MS":
                case "Lucida Grande":
                case "Georgia":
                case "Verdana":
                case "Lucida Grande Unicode":
                case "Times New Roman":
                case "Trebuchet MS":
                    return fontName;

                default:
                    return "Arial";
            }
        }

        #endregion Public Static Methods
    }
}
