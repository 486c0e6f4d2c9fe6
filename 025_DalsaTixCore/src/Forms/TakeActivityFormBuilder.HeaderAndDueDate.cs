/*
 * Builds the header rows of the take-activity form: the activity name as a heading next to either
 * a due-date pair or the action buttons, plus a separate due-date row. The data flows from the
 * current activity and the build flags held elsewhere in the class into labels and buttons, which
 * go into named cells in the first column's rows. Each control is configured every time but added
 * to its cell only when the form has no control with that name yet, so a rebuild reuses what is
 * already there. Every method adds the heights of the controls it handles to the caller's running
 * totalHeight, whether or not the control was newly placed.
 */
using System.Linq;
using Agility.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Forms
{
    public partial class TakeActivityFormBuilder : FormBuilder
    {
        /// <summary>
        /// Fills Cell3 with the activity name heading and Cell4 with the localized due-date caption
        /// and an empty value label. If the row or either cell is missing, it is created first.
        /// </summary>
        private void AddActivityLabelAndDueDate(Form takeActivityForm, double totalWidth, ref double totalHeight)
        {
            bool added = false;
            Cell cell = this.GetExistingCell(takeActivityForm, "Cell3");
            Cell cell2 = this.GetExistingCell(takeActivityForm, "Cell4");
            // A new top row is inserted only when the form has no row with this id and at least
            // one of the two cells is missing. If the row exists, or both cells already exist, the
            // column is left untouched.
            if (takeActivityForm.Columns[0].Rows.FirstOrDefault(x => x.Id == "Row1_E2712BF0EF624F7EB15B304602214CD0") == null && (cell == null || cell2 == null))
            {
                var row = new DalsaTix.Core.Model.Forms.Row();
                row.Id = "Row1_E2712BF0EF624F7EB15B304602214CD0";
                row.DisplayIndex = takeActivityForm.Columns[0].Rows.Count;
                // The row is 3.5 narrower than its column, e.g. a 600-wide column gives a
                // 596.5-wide row, and it is put at position 0 so it sits above any existing rows.
                row.Width = takeActivityForm.Columns[0].Width - 3.5;
                row.Height = 90;
                takeActivityForm.Columns[0].Rows.Insert(0, row);
            }

            if (cell == null)
            {
                cell = this.AddCell(takeActivityForm, "Cell3", FormCellOrientation.Horizontal, totalWidth, 0, ref added);
            }
            // totalWidth is a by-value parameter, so this only changes the width used further down
            // when Cell4 is created, making Cell4 as wide as Cell3.
            totalWidth = cell.Width;
            var lblActivityName = this.CreateLabel(takeActivityForm, currentActivity.Activity.Name);
            lblActivityName.StyleSource = StyleSource.User;
            lblActivityName.Font.Size = 16;
            lblActivityName.Font.Bold = true;
            // A cell width of 0 or less leaves the width CreateLabel gave the label. Otherwise the
            // label is 10 narrower than the cell, e.g. 400 gives 390.
            if (cell.Width > 0)
            {
                lblActivityName.Width = cell.Width - 10;
            }
            this.SetFormControlLayoutAndWidth(lblActivityName, takeActivityForm.FormLayout, lblActivityName.Width);
            totalHeight += lblActivityName.Height;
            lblActivityName.LabelType = LabelType.Heading;
            lblActivityName.HeadingSize = (short)2;
            // The duplicate check uses whatever Name CreateLabel assigned. If the form already has
            // that control, this newly built label is discarded, but its height was still counted
            // above.
            if (takeActivityForm.GetFormControl(lblActivityName.Name) == null)
            {
                cell.CellControls.Add(lblActivityName);
            }

            if (cell2 == null)
            {
                cell2 = this.AddCell(takeActivityForm, "Cell4", FormCellOrientation.Horizontal, totalWidth, 0, ref added);
            }
            // Cell 1
            var dueDateText = this.CreateLabel(takeActivityForm, "Due Date:");
            dueDateText.Width = 80;
            dueDateText.ControlLayout = (int)takeActivityForm.FormLayout;
            // The caption passed to CreateLabel is replaced here by the localized CompleteBy
            // string.
            dueDateText.Text = Strings.GetString(StringName.CompleteBy);
            // In the two-column layout the caption takes 10 percent of the width while Width stays
            // 80; in any other layout only the fixed 80 applies.
            if (takeActivityForm.FormLayout == FormLayout.TwoColumns)
            {
                dueDateText.PercentageWidth = 10;
            }
            else
            {
                dueDateText.Width = 80;
            }
            dueDateText.Enabled = false;
            totalHeight += dueDateText.Height;
            if (takeActivityForm.GetFormControl(dueDateText.Name) == null)
            {
                cell2.CellControls.Add(dueDateText);
            }

            var dueDateLabel = this.CreateLabel(takeActivityForm, "Due Date Value");
            totalHeight += dueDateLabel.Height;
            dueDateLabel.Width = 160;
            dueDateLabel.ControlLayout = (int)takeActivityForm.FormLayout;
            if (takeActivityForm.FormLayout == FormLayout.TwoColumns)
            {
                dueDateLabel.PercentageWidth = 30;
            }
            else
            {
                dueDateLabel.Width = 160;
            }
            // Text is cleared only on a newly added value label, so a value label already on the
            // form keeps its text.
            if (takeActivityForm.GetFormControl(dueDateLabel.Name) == null)
            {
                cell2.CellControls.Add(dueDateLabel);
                dueDateLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// Same heading in Cell3 as above but with a fixed style and font, and Cell4 is filled with
        /// cancel, save, complete, complete-and-next and more-options buttons. Save,
        /// complete-and-next and the more-options placement depend on the build flags. regenerate
        /// re-applies file upload actions to buttons that already exist.
        /// </summary>
        private void AddActivityLabelAndButtonsInHeader(Form takeActivityForm, double totalWidth, ref double totalHeight, bool regenerate)
        {
            bool added = false;
            Cell cell = this.GetExistingCell(takeActivityForm, "Cell3");
            Cell cell2 = this.GetExistingCell(takeActivityForm, "Cell4");
            if (takeActivityForm.Columns[0].Rows.FirstOrDefault(x => x.Id == "Row1_E2712BF0EF624F7EB15B304602214CD0") == null && (cell == null || cell2 == null))
            {
                var row = new DalsaTix.Core.Model.Forms.Row();
                row.Id = "Row1_E2712BF0EF624F7EB15B304602214CD0";
                row.DisplayIndex = takeActivityForm.Columns[0].Rows.Count;
                row.Width = takeActivityForm.Columns[0].Width - 3.5;
                row.Height = 90;
                takeActivityForm.Columns[0].Rows.Insert(0, row);
            }

            if (cell == null)
            {
                cell = this.AddCell(takeActivityForm, "Cell3", FormCellOrientation.Horizontal, totalWidth, 0, ref added);
            }
            totalWidth = cell.Width;
            var lblActivityName = this.CreateLabel(takeActivityForm, currentActivity.Activity.Name);
            lblActivityName.StyleSource = StyleSource.Standard;
            lblActivityName.Margin.Top = 10;
            lblActivityName.Margin.Bottom = 5;
            lblActivityName.Margin.Right = 2;
            lblActivityName.Margin.Left = 2;
            // The whole FontInfo is replaced rather than edited, so any font set by CreateLabel is
            // discarded.
            lblActivityName.Font = new FontInfo { Bold = true, Name = "Noto Sans", Size = 16, Color = "#FFFFFFFF" };
            if (cell.Width > 0)
            {
                lblActivityName.Width = cell.Width - 10;
            }
            this.SetFormControlLayoutAndWidth(lblActivityName, takeActivityForm.FormLayout, lblActivityName.Width);
            totalHeight += lblActivityName.Height;
            lblActivityName.LabelType = LabelType.Heading;
            lblActivityName.HeadingSize = (short)2;
            // Set after SetFormControlLayoutAndWidth, so this value overrides any ControlLayout
            // that call applied.
            lblActivityName.ControlLayout = 2;
            if (takeActivityForm.GetFormControl(lblActivityName.Name) == null)
            {
                cell.CellControls.Add(lblActivityName);
            }
            cell.Height = 35;
            cell.MinHeight = 46;
            if (cell2 == null)
            {
                cell2 = this.AddCell(takeActivityForm, "Cell4", FormCellOrientation.Horizontal, totalWidth, 0, ref added);
                // The 60/40 split is applied only when Cell4 is created in this call and all three
                // button flags are set; an existing Cell4 keeps its widths.
                if (buildFormData.AddCompleteAndNextButton && buildFormData.AddSaveButton && buildFormData.AddRequestAutomationRuleButton)
                {
                    cell2.PercentageWidth = 60;
                    cell.PercentageWidth = 40;
                }
            }
               // The buttons below read form actions, so they use the form returned here; when it
               // has no actions, the method stops after the heading and cells.
               takeActivityForm = this.InjectTakeActivityEventsToForm(takeActivityForm);

            if (takeActivityForm.Actions != null && takeActivityForm.Actions.Count > 0)
            {
                // An existing cancel button is reused as is; only a new one gets the text, margins
                // and CausesValidation false, so cancelling does not trigger validation.
                var buttonCancel = takeActivityForm.GetFormControl("buttonCancel") as ButtonControl;
                if (buttonCancel == null)
                {
                    buttonCancel = FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.Button, true) as ButtonControl;
                    buttonCancel.Name = "buttonCancel";
                    buttonCancel.Text = Strings.GetString(StringName.Cancel);
                    buttonCancel.ToolTip = Strings.GetString(StringName.Cancel);
                    buttonCancel.LoadFromStore = true;
                    buttonCancel.CausesValidation = false;
                    buttonCancel.ButtonType = ButtonType.Standard;
                    buttonCancel.Margin.Right = 10;
                    buttonCancel.Margin.Bottom = 5;
                    buttonCancel.Margin.Left = 0;
                    buttonCancel.Margin.Top = 8;
                }
                totalHeight += buttonCancel.Height;
                // This expects Actions to contain an entry named cancelactivity, and later
                // redirCancel and redirAutomationRequest, because the Identity is read without a
                // null check.
                var cancelActivityFormAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "cancelactivity");
                var cancelActivityActionIdentity = cancelActivityFormAction.Identity;
                var cancelActivityFormActionSummary = new FormActionSummary { Identity = cancelActivityActionIdentity };
                foreach (FormEvent buttonEvent in buttonCancel.FormControlEvents)
                {
                    // Each Clicked event receives the action only if it lacks one with the same
                    // name and action type, so repeated builds do not stack duplicate cancel
                    // actions.
                    if (buttonEvent.EventType == FormEventType.Clicked && buttonEvent.GetFormAction(cancelActivityFormAction.Identity.Name, cancelActivityFormAction.Identity.ActionType) == null)
                    {
                        buttonEvent.Actions.Add(cancelActivityFormActionSummary);
                    }
                }
                var redirCancelAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirCancel");
                var redirCancelActionIdentity = redirCancelAction.Identity;
                var cancelActivityRedirectAction = new FormActionSummary { Identity = redirCancelActionIdentity };
                foreach (FormEvent buttonEvent in buttonCancel.FormControlEvents)
                {
                    if (buttonEvent.EventType == FormEventType.Clicked && buttonEvent.GetFormAction(redirCancelAction.Identity.Name, redirCancelAction.Identity.ActionType) == null)
                    {
                        buttonEvent.Actions.Add(cancelActivityRedirectAction);
                    }
                }
                // Unlike the margins and text, the layout is reset on every run, including for a
                // reused button.
                buttonCancel.ControlLayout = (double)2;
                if (takeActivityForm.GetFormControl("buttonCancel") == null)
                {
                    cell2.CellControls.Add(buttonCancel);
                }

                // Without AddSaveButton no save button is created here, but one already on the
                // form stays and can still be handled in the regenerate block.
                if (buildFormData.AddSaveButton)
                {
                    var buttonSave = takeActivityForm.GetFormControl("buttonSave") as ButtonControl;
                    if (buttonSave == null)
                    {
                        buttonSave = FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.Button, true) as ButtonControl;
                        buttonSave.Name = "buttonSave";
                        buttonSave.LoadFromStore = true;

                        buttonSave.ToolTip = Strings.GetString(StringName.Save);
                        buttonSave.Text = Strings.GetString(StringName.Save);
                        buttonSave.ButtonType = ButtonType.Standard;
                        buttonSave.Margin.Right = 10;
                        buttonSave.Margin.Bottom = 5;
                        buttonSave.Margin.Left = 0;
                        buttonSave.Margin.Top = 8;
                    }
                    totalHeight += buttonSave.Height;
                    // File upload actions are attached before the save action, the same order used
                    // for the complete button.
                    this.AddFileUploadActionsToButton(takeActivityForm, buttonSave);
                    this.AddSaveActionToButton(takeActivityForm, buttonSave);
                    buttonSave.ControlLayout = (double)2;
                    if (takeActivityForm.GetFormControl("buttonSave") == null)
                    {
                        cell2.CellControls.Add(buttonSave);
                    }
                }

                // The counter is passed by reference to AddCompleteAndTakeNextButton and starts at
                // 0 on every call.
                var actionsButtonCount = 0;
                if (buildFormData.AddCompleteAndNextButton)
                {
                    this.AddCompleteAndTakeNextButton(takeActivityForm, cell2, ref totalHeight, ref actionsButtonCount);
                }

                // The complete button does not depend on any build flag, so it is always placed.
                // It is the submit button and uses the primary style, although IsPrimaryButton is
                // false.
                var buttonComplete = takeActivityForm.GetFormControl("buttonComplete") as ButtonControl;
                if (buttonComplete == null)
                {
                    buttonComplete = FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.Button, true) as ButtonControl;
                    buttonComplete.Name = "buttonComplete";
                    buttonComplete.ToolTip = Strings.GetString(StringName.Done);
                    buttonComplete.Text = Strings.GetString(StringName.Done);
                    buttonComplete.IsPrimaryButton = false;
                    buttonComplete.IsSubmitButton = true;
                    buttonComplete.Margin.Right = 10;
                    buttonComplete.Margin.Bottom = 5;
                    buttonComplete.Margin.Left = 0;
                    buttonComplete.Margin.Top = 8;
                    buttonComplete.ButtonType = ButtonType.Primary;
                    buttonComplete.ControlLayout = (double)2;
                    buttonComplete.LoadFromStore = true;
                }
                totalHeight += buttonComplete.Height;
                this.AddFileUploadActionsToButton(takeActivityForm, buttonComplete);
                this.AddCompleteActionToButton(takeActivityForm, buttonComplete);
                if (takeActivityForm.GetFormControl("buttonComplete") == null)
                {
                    cell2.CellControls.Add(buttonComplete);
                }

                // more options button
                var buttonMoreOptions = takeActivityForm.GetFormControl("moreOptionsButton") as CustomActionButton;
                // A fresh menu item is built each run and is added only if the button has no item
                // with the same identity name.
                var menuItem = new CustomActionMenuItem();
                var customActionMenuItemId = new CustomActionMenuItemIdentity();
                if (buttonMoreOptions == null)
                {
                    buttonMoreOptions = 
                        FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.CustomActionButton, true) as CustomActionButton;
                    buttonMoreOptions.Name = "moreOptionsButton";
                    buttonMoreOptions.Text = Strings.GetString(StringName.MoreOptions);
                    
                    buttonMoreOptions.ToolTip = Strings.GetString(StringName.MoreOptions);
                    buttonMoreOptions.Margin.Right = 10;
                    buttonMoreOptions.Margin.Bottom = 5;
                    buttonMoreOptions.Margin.Left = 0;
                    buttonMoreOptions.Margin.Top = 8;
                    buttonMoreOptions.LoadImageFromStore = true;
                    buttonMoreOptions.ShowImage = true;
                    buttonMoreOptions.Width = 74;
                    buttonMoreOptions.ControlLayout = (double)2;
                    buttonMoreOptions.IsPrimaryButton = true;
                    // Width 74 and height 30 are set only on a newly created button; a reused one
                    // keeps its stored size and that height is counted.
                    buttonMoreOptions.Height = 30;
                }
                totalHeight += buttonMoreOptions.Height;

                var requestRuleAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "redirAutomationRequest").Identity;
                var automationRequestRedirect = new FormActionSummary { Identity = requestRuleAction };

                menuItem.Text = Strings.GetString(StringName.RequestAutomationRule);
                customActionMenuItemId.Id = automationRequestRedirect.Identity.Id;
                customActionMenuItemId.Name = automationRequestRedirect.Identity.Name;
                menuItem.Actions.Add(automationRequestRedirect);
                menuItem.Identity = customActionMenuItemId;
                // Keyed by identity name, so the automation-request item appears once, even on a
                // reused button that already carries it.
                if (!buttonMoreOptions.MenuItems.Any(m => m.Identity != null && m.Identity.Name == menuItem.Identity.Name))
                    buttonMoreOptions.MenuItems.Add(menuItem);

                // Without AddRequestAutomationRuleButton a new more-options button is configured
                // but never placed, while an existing one still gets the menu item merged in.
                if (takeActivityForm.GetFormControl("moreOptionsButton") == null && buildFormData.AddRequestAutomationRuleButton)
                    cell2.CellControls.Add(buttonMoreOptions);

                // These alignment and height settings are applied to Cell4 on every run, so the
                // buttons sit at the right or bottom edge.
                cell2.Alignment = CellAlign.RightOrBottom;
                cell2.Height = 35;
                cell2.MinHeight = 46;

                // On regenerate, existing save and complete-and-next buttons get
                // AddFileUploadActionsToButton again. This reaches buttons placed by earlier
                // builds even when the current flags skipped them above.
                if (regenerate)
                {
                    var buttonSave = takeActivityForm.GetFormControl("buttonSave") as ButtonControl;
                    if (buttonSave != null)
                    {
                        this.AddFileUploadActionsToButton(takeActivityForm, buttonSave);
                    }
                    var buttonCompleteNext = takeActivityForm.GetFormControl("buttonCompleteNext") as ButtonControl;
                    if (buttonCompleteNext != null)
                    {
                        this.AddFileUploadActionsToButton(takeActivityForm, buttonCompleteNext);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Cell1 and Cell2 pair for the due date: a DueDate caption in Cell1, and a
        /// right-aligned CompleteBy caption followed by an empty value label in Cell2.
        /// </summary>
        private void AddDueDate(Form takeActivityForm, double totalWidth, ref double totalHeight)
        {
            bool added = false;
            var isRowExists = 0;

            // This is evaluated before the insert below, so a row created by this call never
            // counts. The value is 1 only when the row already existed and the column has at least
            // two rows.
            if (takeActivityForm.Columns[0].Rows.FirstOrDefault(x => x.Id == "Row1_E2712BF0EF624F7EB15B304602214CD0") != null && takeActivityForm.Columns[0].Rows.Count >= 2)
            {
                isRowExists = 1;
            }

            // Unlike the header methods, the top row is inserted whenever its id is absent,
            // without checking for cells.
            if (takeActivityForm.Columns[0].Rows.FirstOrDefault(x => x.Id == "Row1_E2712BF0EF624F7EB15B304602214CD0") == null)
            {
                var row = new DalsaTix.Core.Model.Forms.Row();
                row.Id = "Row1_E2712BF0EF624F7EB15B304602214CD0";
                row.DisplayIndex = takeActivityForm.Columns[0].Rows.Count;
                row.Width = takeActivityForm.Columns[0].Width - 3.5;
                row.Height = 90;
                takeActivityForm.Columns[0].Rows.Insert(0, row);
            }

            // Both cells are requested unconditionally through AddCell; isRowExists is forwarded
            // to it as is.
            var cell1 = this.AddCell(takeActivityForm, "Cell1", FormCellOrientation.Horizontal, totalWidth, isRowExists, ref added);
            var cell2 = this.AddCell(takeActivityForm, "Cell2", FormCellOrientation.Horizontal, totalWidth, isRowExists, ref added);

            //Cell 1
            var dueDateText = this.CreateLabel(takeActivityForm, "help text");
            // The width of 40 survives only in the two-column layout, where it is paired with 30
            // percent; any other layout replaces it with 80 before the layout call.
            dueDateText.Width = 40;
            dueDateText.ControlLayout = (double)2;
            dueDateText.Text = Strings.GetString(StringName.DueDate);
            dueDateText.Enabled = false;
            dueDateText.TextAlignment = TextAlignment.Left;
            if (takeActivityForm.FormLayout == FormLayout.TwoColumns)
            {
                dueDateText.PercentageWidth = 30;
            }
            else
            {
                dueDateText.Width = 80;
            }
            this.SetFormControlLayoutAndWidth(dueDateText, takeActivityForm.FormLayout, dueDateText.Width);
            totalHeight += dueDateText.Height;
            if (takeActivityForm.GetFormControl(dueDateText.Name) == null)
            {
                cell1.CellControls.Add(dueDateText);
            }

            //Cell 2
            var dueDateText2 = this.CreateLabel(takeActivityForm, "Due Date:");
            dueDateText2.ControlLayout = (double)2;
            dueDateText2.Text = Strings.GetString(StringName.CompleteBy);
            // In the two-column layout Cell2's caption and value take 30 and 50 percent. Otherwise
            // they are fixed at 80 and 150.
            if (takeActivityForm.FormLayout == FormLayout.TwoColumns)
            {
                dueDateText2.PercentageWidth = 30;
            }
            else
            {
                dueDateText2.Width = 80;
            }
            dueDateText2.Enabled = false;
            dueDateText2.TextAlignment = TextAlignment.Right;
            dueDateText2.Margin.Left = 2;
            totalHeight += dueDateText2.Height;
            if (takeActivityForm.GetFormControl(dueDateText2.Name) == null)
            {
                cell2.CellControls.Add(dueDateText2);
            }

            var dueDateLabel = this.CreateLabel(takeActivityForm, "Due Date Value");
            totalHeight += dueDateLabel.Height;
            dueDateLabel.Width = 150;
            dueDateLabel.ControlLayout = (double)2;
            if (takeActivityForm.FormLayout == FormLayout.TwoColumns)
            {
                dueDateLabel.PercentageWidth = 50;
            }
            else
            {
                dueDateLabel.Width = 150;
            }
            // As in the header, only a newly added value label is cleared, leaving an existing
            // one's text alone.
            if (takeActivityForm.GetFormControl(dueDateLabel.Name) == null)
            {
                cell2.CellControls.Add(dueDateLabel);
                dueDateLabel.Text = string.Empty;
            }
            // Cell2 is aligned right or bottom on every run, keeping the due date at the far edge,
            // and Cell1 gets its background color.
            cell2.Alignment = CellAlign.RightOrBottom;
            cell1.BackgroundColor = "#FFFFFFFF";
        }
    }
}
