/*
 * Builds the fixed layout of a work queue form in its first column, or brings an existing one up
 * to date. It starts with a configure row that holds a title label, a show-search checkbox and
 * hidden state fields. Two other builder methods then add their cells, and after them come a
 * search filter row, a metadata input row and a metadata table row. Each cell and control is
 * looked up by name first, so a rebuild reuses what the form already holds, reapplies the layout
 * values and adds only missing pieces. New controls get their item lists, default selections and
 * rule actions here, and rule actions are attached only through the Identity of rule members held
 * by the builder. A running control count supplies tab indexes and is returned for the caller to
 * continue from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Scripting;
using Orientation = DalsaTix.Core.Model.Enumerations.FormCellOrientation;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Provides methods to build work queue forms
    /// </summary>
    public partial class WorkQueueFormBuilder : FormBuilder
    {
        /// <summary>
        /// Adds the configure, search filter and metadata cells to the work queue form
        /// </summary>
        /// <param name="workQueueForm">The work queue form</param>
        /// <param name="count">The current control count</param>
        /// <returns>The control count after the controls were added</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok here")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Ok for now")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        private int AddWorkQueueControlConfigureControlsCell(Form workQueueForm, int count)
        {
            #region ConfigureActionsCell

            // The count passed in only seeds the tab order of the hidden fields and the
            // show-search checkbox. It is replaced at the AddWorkQueueControlcell call, so the tab
            // indexes given before that point are not carried into the returned total.
            var controlCount = count;
            // The row's 956.5 by 26 size is the same as the width and height given to the
            // configure cell below. The object is built on every call, but it is used only when
            // the first column has no rows yet, so on a rebuild it is dropped.
            var checksRow = new Row
            {
                DisplayIndex = 0,
                Width = 956.5,
                Height = 26,
            };
            // The first row is created only on an empty column. Later blocks write to Rows[0], so
            // this row must exist before the configure cell is attached.
            if (workQueueForm.Columns[0].Rows.Count == 0)
            {
                // On a rebuild the existing first row is kept as it is, so its stored size wins
                // over the values in checksRow. Columns[0] must already exist, because this
                // indexer and every later access to the first column read it directly.
                workQueueForm.Columns[0].Rows.Add(checksRow);
            }

            // Configure cell for rules\actions etc.
            var configureCell = new Cell { Name = "configureActionsCell" };
            // Each cell is looked up by name so that rebuilding an existing form reuses its cell
            // and does not add a second one. The new Cell made just above is used only when no
            // match is found.
            var configureCellExists = false;
            // The search covers every cell the form returns, not just the cells of the first row.
            // A configure cell that has been moved to another row is therefore still found and
            // reused rather than duplicated.
            foreach (var formConfigureCell in workQueueForm.GetAllCellControlsInForm())
            {
                // This is plain string equality, so the match is exact and case-sensitive. A cell
                // whose name differs only in casing is not matched, and a new configureActionsCell
                // is then built and attached to Rows[0].
                if (formConfigureCell.Name == "configureActionsCell")
                {
                    // The flag decides at the end of this section whether the cell still has to be
                    // attached. A found cell is already in a row and is not attached a second
                    // time.
                    configureCellExists = true;
                    // From here on configureCell refers to the cell found on the form. The layout
                    // values and any controls added below therefore go to that cell, and the new
                    // Cell made above is discarded.
                    configureCell = formConfigureCell;
                    // The loop stops at the first match. If a form held several cells with this
                    // name, only the first one returned by the search is updated.
                    break;
                }
            }

            // Size and layout are reapplied even to a reused cell. Any manual change to these
            // properties is overwritten on every build.
            configureCell.DisplayIndex = 0;
            // Height 26 and width 956.5 repeat the size of checksRow, so on a new form the cell
            // and its row have the same dimensions.
            configureCell.Height = 26;
            configureCell.Width = 956.5;
            // MinHeight is set one below the cell height, at 25.
            configureCell.MinHeight = 25;
            // The property takes a short, so the enum value, reached through the Orientation alias
            // for FormCellOrientation at the top of the file, is cast before it is assigned.
            configureCell.Orientation = (short)Orientation.Horizontal;
            // The background color is given as the name string "Transparent" rather than a color
            // code. The filter and metadata cells below use the same string.
            configureCell.BackgroundColor = "Transparent";

            // The cast assumes any control named "labelworkqueue" is a LabelControl. A control of
            // another type with that name makes the cast throw.
            var workqueuelabel = (LabelControl)workQueueForm.GetFormControl("labelworkqueue");
            // A null result means the form has no control named labelworkqueue, so a new label is
            // built. Otherwise the label on the form is kept, and its text and width are not
            // touched by anything below.
            if (workqueuelabel is null)
            {
                // The new label starts with the localized work queue title. The work type part is
                // appended only in the branch below, and only to this new label.
                workqueuelabel = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.WorkQueueTitle), true);
                workqueuelabel.Name = "labelworkqueue";
                // The work type name is appended only when build data and its work type are both
                // present. Otherwise the label keeps just the localized title.
                if (this.buildFormData != null && this.buildFormData.WorkType != null)
                {
                    // For example, a title T, a work-type label string L and a work type named N
                    // give the text T followed by L and then N. This code adds no separator, so
                    // any spacing has to come from the localized strings.
                    workqueuelabel.Text = workqueuelabel.Text + Strings.GetString(StringName.WorkQueueWorktypeLabel) + this.buildFormData.WorkType.Name;
                }

                // Width 800 is applied only to a newly created label. A reused label keeps
                // whatever width is stored on the form.
                workqueuelabel.Width = 800;
            }

            // The label is added only when the form lacks it. A label reused from the form is
            // never added to the cell a second time.
            if (workQueueForm.GetFormControl("labelworkqueue") is null)
            {
                // This lookup gives the same answer as the one above, because nothing has been
                // added to the form in between. The label is therefore added exactly when it was
                // just created. A reused configure cell can receive it as well, which lets a
                // rebuild restore a label that was removed from an existing cell.
                configureCell.CellControls.Add(workqueuelabel);
            }

            ////add the checkbox for displaying search
            controlCount++;
            // The factory returns a general control. The cast relies on it producing a
            // CheckBoxControl for ControlType.Checkbox, and on any other type the cast throws.
            var chkShowSearch = (CheckBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Checkbox);
            // This name is what the GetFormControl test below uses to decide whether the form
            // already has the checkbox. Renaming it here without renaming the test would add a
            // second checkbox on every rebuild.
            chkShowSearch.Name = "chkShowSearch";
            chkShowSearch.Text = Strings.GetString(StringName.WorkQueueShowSearch);
            // The checkbox gets its own label control from the factory, with width 20, even though
            // ShowLabel is set to false just below. The Label property is therefore never left
            // unset on a new checkbox.
            chkShowSearch.Label = (LabelControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Label);
            chkShowSearch.Label.Width = 20;
            chkShowSearch.ShowLabel = false;
            // The checkbox is 100 wide, half the width of the individual work queue checkbox built
            // later in the filter cell.
            chkShowSearch.Width = 100;
            // A new form starts with the checkbox unchecked. The search controls below also start
            // in the Hidden state, so both settings agree on a new form.
            chkShowSearch.IsChecked = false;
            // The post-increment assigns the current count and then advances it. The increment
            // above this checkbox skips one index first.
            chkShowSearch.TabIndex = controlCount++;
            // The event list is replaced rather than added to, so this instance carries only the
            // one event built below. An existing chkShowSearch on the form is left with its stored
            // events, because this instance is added only when the name is missing.
            chkShowSearch.FormControlEvents = new FormEventCollection();
            // The order of these actions is the order the rules run in. Each begin condition opens
            // a block and its matching end condition closes it, so the priority actions between
            // them run only in that branch. Keep each begin/end pair together and in this order.
            var submitButtonClickEvent = new FormEvent { EventType = FormEventType.SubmitButton_StateChanged };
            // Each entry is a FormActionSummary that refers to a rule member of the builder only
            // through that member's Identity. Every rule member named below must therefore be
            // non-null when this method runs, since its Identity is read directly.
            submitButtonClickEvent.Actions = new FormActionSummaryCollection();

            // The show/hide search action comes first and lies outside every begin/end pair. It
            // therefore runs on each state change, whichever branch then applies.
            submitButtonClickEvent.Actions.Add(new FormActionSummary
            {
                Identity = showHideSearchEvent.Identity
            });

            // The show branch starts here. Counting the first action, the event ends up with eight
            // entries: show/hide, begin-show, priority dropdown show/hide, priority setting,
            // end-show, begin-hide, priority setting and end-hide.
            submitButtonClickEvent.Actions.Add(new FormActionSummary
            {
                Identity = ifShowSearchBeginCondition.Identity
            });

            // The priority dropdown show/hide action appears only inside the show branch. The hide
            // branch below has no entry for it and runs only the priority setting.
            submitButtonClickEvent.Actions.Add(new FormActionSummary
            {
                Identity = showHidePriorityDropdownRuleAction.Identity
            });

            // The priority-setting action appears in both the show branch and the hide branch.
            // Both branches therefore leave the priority setting in the same state.
            submitButtonClickEvent.Actions.Add(new FormActionSummary
            {
                Identity = setPrioritySettingForAllSamePageEvent.Identity
            });

            // This closes the show block opened above. The hide block that follows starts only
            // after this end, so the two blocks sit one after the other in the list.
            submitButtonClickEvent.Actions.Add(new FormActionSummary
            {
                Identity = ifShowSearchEndCondition.Identity
            });

            // The hide branch begins right after the show branch closes. Both conditions are part
            // of the same event and are listed in this fixed order.
            submitButtonClickEvent.Actions.Add(new FormActionSummary
            {
                Identity = ifHideSearchBeginCondition.Identity
            });

            // This is the same priority-setting rule as in the show branch, referred to a second
            // time through the same Identity.
            submitButtonClickEvent.Actions.Add(new FormActionSummary
            {
                Identity = setPrioritySettingForAllSamePageEvent.Identity
            });

            // With this end the event holds all eight entries, and the hide block's end is the
            // last action in the list.
            submitButtonClickEvent.Actions.Add(new FormActionSummary
            {
                Identity = ifHideSearchEndCondition.Identity
            });

            // The event is attached to the new checkbox instance only. Whether it reaches the form
            // depends on the name test just below.
            chkShowSearch.FormControlEvents.Add(submitButtonClickEvent);

            // When chkShowSearch already exists on the form, the instance built above and its
            // event are both left unused, and the stored checkbox keeps its own events and checked
            // state.
            if (workQueueForm.GetFormControl("chkShowSearch") is null)
            {
                // On a new form the checkbox follows the title label in configureCell, so the
                // label is the first control in the cell and the checkbox the second.
                configureCell.CellControls.Add(chkShowSearch);
            }

            // JOB_ID, EPC and NODE_ID are hidden zero-height fields that carry state for the
            // rules. Their names are what the rules look them up by, so they must not be renamed.
            var jobIdLabel = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            // JOB_ID is built as a label rather than a text box. Unlike the hidden text boxes
            // after it, it takes no step of the running count.
            jobIdLabel.Name = "JOB_ID";
            jobIdLabel.Width = 10;
            jobIdLabel.Height = 0;
            // Every hidden state field in this cell gets the State string "Hidden" and a height of
            // 0. Only their widths differ, 10 or 20.
            jobIdLabel.State = "Hidden";
            // As with the other controls, an existing JOB_ID keeps its stored text, size and
            // state. Only a missing one is replaced by this new hidden label.
            if (workQueueForm.GetFormControl("JOB_ID") is null)
            {
                configureCell.CellControls.Add(jobIdLabel);
            }

            // Each hidden text box from here on advances the count by one before it is built, and
            // none of them is given a TabIndex. These steps therefore change only the running
            // value, which is later replaced.
            controlCount++;
            // Text boxes are created with the control type cast to short, while checkboxes, labels
            // and dropdowns use an int cast. The same factory call accepts both forms.
            var epcTextBoxControl = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            epcTextBoxControl.Name = "EPC";
            // Each hidden text box gets its own label from CreateLabel with empty text, so each
            // one has a label object that carries no caption.
            epcTextBoxControl.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            // EPC is 20 wide, twice the width of NODE_ID and the other hidden text boxes.
            epcTextBoxControl.Width = 20;
            epcTextBoxControl.Height = 0;
            epcTextBoxControl.State = "Hidden";
            // EPC, NODE_ID and txtPageDirection are PlainText fields. Only the six paging fields
            // that follow them are Integer fields.
            epcTextBoxControl.FieldType = FieldTypesTextBox.PlainText;
            if (workQueueForm.GetFormControl("EPC") is null)
            {
                // On a new form EPC is appended right after JOB_ID, so the hidden fields follow
                // their creation order in the cell.
                configureCell.CellControls.Add(epcTextBoxControl);
            }

            controlCount++;
            // NODE_ID is built the same way as EPC. The only differences are its name and its
            // width of 10 instead of 20.
            var nodeIdTextBoxControl = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            nodeIdTextBoxControl.Name = "NODE_ID";
            nodeIdTextBoxControl.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            nodeIdTextBoxControl.Width = 10;
            nodeIdTextBoxControl.Height = 0;
            nodeIdTextBoxControl.State = "Hidden";
            nodeIdTextBoxControl.FieldType = FieldTypesTextBox.PlainText;
            // A missing NODE_ID is appended after EPC, which keeps the hidden fields in creation
            // order in a new cell.
            if (workQueueForm.GetFormControl("NODE_ID") is null)
            {
                configureCell.CellControls.Add(nodeIdTextBoxControl);
            }

            controlCount++;
            // txtPageDirection follows the same hidden PlainText pattern. It is the only one of
            // these hidden text boxes that is given a starting text.
            var txtPageDirection = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            txtPageDirection.Name = "txtPageDirection";
            txtPageDirection.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            txtPageDirection.Width = 10;
            txtPageDirection.Height = 0;
            txtPageDirection.State = "Hidden";
            txtPageDirection.FieldType = FieldTypesTextBox.PlainText;
            // Paging direction starts at "0" on a new form. Existing forms keep their stored value
            // because this instance is not added to them.
            txtPageDirection.Text = "0";
            if (workQueueForm.GetFormControl("txtPageDirection") is null)
            {
                configureCell.CellControls.Add(txtPageDirection);
            }

            controlCount++;
            // The six paging fields combine a Start, First and Last position with a due date and a
            // pending time value, and they are built in that order. All six share the same size,
            // state, field type and empty value.
            var txtStartDueDate = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            txtStartDueDate.Name = "txtStartDueDate";
            txtStartDueDate.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            txtStartDueDate.Width = 10;
            txtStartDueDate.Height = 0;
            txtStartDueDate.State = "Hidden";
            txtStartDueDate.FieldType = FieldTypesTextBox.Integer;
            // The due-date and pending-time paging fields are Integer text boxes. With
            // ValueWhenEmpty set to "null", an empty field is sent as "null" rather than as an
            // empty string.
            txtStartDueDate.ValueWhenEmpty = "null";
            // An existing txtStartDueDate keeps its own field type and ValueWhenEmpty. The new
            // instance, with the settings above, is discarded when the name is found.
            if (workQueueForm.GetFormControl("txtStartDueDate") is null)
            {
                configureCell.CellControls.Add(txtStartDueDate);
            }

            controlCount++;
            // txtStartPendingTime repeats the due date field's settings exactly and differs only
            // in its name.
            var txtStartPendingTime = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            txtStartPendingTime.Name = "txtStartPendingTime";
            txtStartPendingTime.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            txtStartPendingTime.Width = 10;
            txtStartPendingTime.Height = 0;
            txtStartPendingTime.State = "Hidden";
            txtStartPendingTime.FieldType = FieldTypesTextBox.Integer;
            // All six paging fields use the same "null" text for an empty value, so an empty field
            // of any of them produces the same text.
            txtStartPendingTime.ValueWhenEmpty = "null";
            if (workQueueForm.GetFormControl("txtStartPendingTime") is null)
            {
                configureCell.CellControls.Add(txtStartPendingTime);
            }

            controlCount++;
            // The First pair follows the Start pair. Only the names tell the three positions
            // apart, because all six fields are configured identically.
            var txtFirstDueDate = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            txtFirstDueDate.Name = "txtFirstDueDate";
            txtFirstDueDate.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            txtFirstDueDate.Width = 10;
            txtFirstDueDate.Height = 0;
            txtFirstDueDate.State = "Hidden";
            txtFirstDueDate.FieldType = FieldTypesTextBox.Integer;
            txtFirstDueDate.ValueWhenEmpty = "null";
            if (workQueueForm.GetFormControl("txtFirstDueDate") is null)
            {
                configureCell.CellControls.Add(txtFirstDueDate);
            }

            controlCount++;
            // txtFirstPendingTime completes the First pair and is built exactly like
            // txtFirstDueDate.
            var txtFirstPendingTime = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            txtFirstPendingTime.Name = "txtFirstPendingTime";
            txtFirstPendingTime.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            txtFirstPendingTime.Width = 10;
            txtFirstPendingTime.Height = 0;
            txtFirstPendingTime.State = "Hidden";
            txtFirstPendingTime.FieldType = FieldTypesTextBox.Integer;
            txtFirstPendingTime.ValueWhenEmpty = "null";
            if (workQueueForm.GetFormControl("txtFirstPendingTime") is null)
            {
                configureCell.CellControls.Add(txtFirstPendingTime);
            }

            controlCount++;
            // The Last pair is built last. On a new form these two fields end the block of hidden
            // fields in configureCell.
            var txtLastDueDate = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            txtLastDueDate.Name = "txtLastDueDate";
            txtLastDueDate.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            txtLastDueDate.Width = 10;
            txtLastDueDate.Height = 0;
            txtLastDueDate.State = "Hidden";
            txtLastDueDate.FieldType = FieldTypesTextBox.Integer;
            txtLastDueDate.ValueWhenEmpty = "null";
            if (workQueueForm.GetFormControl("txtLastDueDate") is null)
            {
                configureCell.CellControls.Add(txtLastDueDate);
            }

            controlCount++;
            // txtLastPendingTime is the last control that this method places in configureCell.
            var txtLastPendingTime = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            txtLastPendingTime.Name = "txtLastPendingTime";
            txtLastPendingTime.Label = this.CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
            txtLastPendingTime.Width = 10;
            txtLastPendingTime.Height = 0;
            txtLastPendingTime.State = "Hidden";
            txtLastPendingTime.FieldType = FieldTypesTextBox.Integer;
            txtLastPendingTime.ValueWhenEmpty = "null";
            if (workQueueForm.GetFormControl("txtLastPendingTime") is null)
            {
                configureCell.CellControls.Add(txtLastPendingTime);
            }

            // This last increment leaves the count twelve above the value passed in. For an input
            // of 5, the checkbox receives TabIndex 6 and the count reaches 17 here, before the
            // call below replaces it.
            controlCount++;
            #endregion

            // A cell found on the form is already attached. Only a newly built cell is added, and
            // it always goes to Rows[0].
            if (!configureCellExists)
            {
                //// add the configure cell to the form
                workQueueForm.Columns[0].Rows[0].Cells.Add(configureCell);
            }

            // The returned count is taken from AddWorkQueueControlcell itself and does not include
            // the increments made above. The button cell then continues numbering from that value.
            controlCount = this.AddWorkQueueControlcell(workQueueForm);
            // The button cell takes the count returned by AddWorkQueueControlcell and hands back
            // the value that the filter controls below start from. Both calls come after the
            // configure cell is attached and before any row count is read below, so any rows they
            // add are already counted when the filter row is placed.
            controlCount = this.AddWorkQueueFormButtonsCell(workQueueForm, controlCount);

            #region Search filter controls
            // DisplayIndex takes the current row count, so the new row sorts after every existing
            // one.
            var filterControlRow = new Row
            {
                DisplayIndex = workQueueForm.Columns[0].Rows.Count,
                Height = 168,
                Width = 956.5,
            };
            // The row is added only while the column has at most three rows. With the first row
            // and the two rows expected from the control and button cells, this places it at index
            // 3. That is the index used when filterControlsCell is attached below.
            if (workQueueForm.Columns[0].Rows.Count <= 3)
            {
                // Worked case: a new form reaches this point with three rows, so the test passes
                // and the row becomes index 3 with DisplayIndex 3. On a rebuild with six rows the
                // test fails and the row built above is dropped.
                workQueueForm.Columns[0].Rows.Add(filterControlRow);
            }

            // This new cell is used only when no filterControlsCell is found on the form. A found
            // cell replaces it, just as for the configure cell.
            var filterControlsCell = new Cell { Name = "filterControlsCell" };
            var filterControlsCellExists = false;
            foreach (var formConfigureCell in workQueueForm.GetAllCellControlsInForm())
            {
                // As with the configure cell, the name must match exactly, including case, for the
                // form's cell to be reused.
                if (formConfigureCell.Name == "filterControlsCell")
                {
                    // A found cell is not attached again at the end of this section, but its
                    // layout values below are still overwritten.
                    filterControlsCellExists = true;
                    filterControlsCell = formConfigureCell;
                    break;
                }
            }

            // DisplayIndex counts the cells of Rows[0], not of the row this cell is placed in. The
            // same rule is used for the metadata cells below.
            filterControlsCell.DisplayIndex = workQueueForm.Columns[0].Rows[0].Cells.Count;
            // The cell uses the filter row's height of 168 and has a minimum height of 0.
            filterControlsCell.Height = 168;
            filterControlsCell.Width = 956.5;
            filterControlsCell.MinHeight = 0;
            // The filter cell is vertical, unlike the configure cell and the metadata input cell,
            // which are both horizontal.
            filterControlsCell.Orientation = (short)Orientation.Vertical;
            filterControlsCell.BackgroundColor = "Transparent";

            // The search controls start hidden. The show-search checkbox rules are what reveal
            // them.
            var txtActivityName = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            // txtActivityName is the first control placed in a new filter cell. It is a Text field
            // with a 200-wide label that carries the localized activity name caption.
            txtActivityName.Name = "txtActivityName";
            txtActivityName.FieldType = FieldTypesTextBox.Text;
            txtActivityName.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.ActivityName), true);
            txtActivityName.Label.Width = 200;
            txtActivityName.Width = 200;
            // The TabIndex takes a number from the count even when the control is not added. Later
            // tab indexes therefore do not shift with whether this control already existed.
            txtActivityName.TabIndex = controlCount++;
            txtActivityName.State = "Hidden";
            // An existing txtActivityName keeps its stored state and tab index. The TabIndex just
            // assigned goes only to the discarded instance.
            if (workQueueForm.GetFormControl("txtActivityName") is null)
            {
                filterControlsCell.CellControls.Add(txtActivityName);
            }

            // lblUsePrioritySetting holds a state flag as text and starts at "0". It is hidden and
            // has a fixed TabIndex of 0, so it does not take a number from the running count.
            var lblUsePrioritySetting = (LabelControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Label);
            // Unlike the labels built through CreateLabel, this one comes straight from the
            // factory. Its text, width, tab index and state are set only here.
            lblUsePrioritySetting.Name = "lblUsePrioritySetting";
            // A new form starts with the flag text "0". An existing label keeps its stored text,
            // because this instance is not added to it.
            lblUsePrioritySetting.Text = "0";
            lblUsePrioritySetting.Width = 200;
            lblUsePrioritySetting.TabIndex = 0;
            lblUsePrioritySetting.State = "Hidden";
            // The flag label is added to the filter cell right after txtActivityName on a new
            // form.
            if (workQueueForm.GetFormControl("lblUsePrioritySetting") is null)
            {
                filterControlsCell.CellControls.Add(lblUsePrioritySetting);
            }

            #region PriorityType
            // For Task Priority Type Dropdown
            var ddlPriorityTypeControl = (DropDownListControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Dropdown);
            // The priority type dropdown is 120 wide with a 200-wide label, the same pair of
            // widths used by the two priority dropdowns and the due date type dropdown.
            ddlPriorityTypeControl.Name = "ddlPriorityType";
            ddlPriorityTypeControl.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.PriorityType), true);
            ddlPriorityTypeControl.ShowLabel = true;
            ddlPriorityTypeControl.Label.Width = 200;
            ddlPriorityTypeControl.Width = 120;
            ddlPriorityTypeControl.State = "Hidden";
            // The count advances here whether or not the dropdown is new, so the controls that
            // follow get the same tab indexes on a first build and on a rebuild.
            ddlPriorityTypeControl.TabIndex = controlCount++;
            // Item lists and default selections are built only for a new dropdown. An existing
            // dropdown keeps its stored items and selection.
            if (workQueueForm.GetFormControl("ddlPriorityType") is null)
            {
                // A new StaticDataItemCollection is created only for a new dropdown, so nothing
                // from an earlier build is merged into it.
                ddlPriorityTypeControl.StaticData = new StaticDataItemCollection();
                // Value "0" stands for activity and "1" for job in the priority type. The due date
                // type dropdown uses the same pair of values.
                ddlPriorityTypeControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = Strings.GetString(StringName.Activity),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = "0"
                    });
                // Each item gets a fresh id from BinaryConverter.GenerateGuid. Item ids therefore
                // differ from one build to the next, even when text and value are the same.
                ddlPriorityTypeControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = Strings.GetString(StringName.Job),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = "1"
                    });

                // The default is the first item, so a new form starts with the activity priority
                // type.
                ddlPriorityTypeControl.DefaultSelection = ddlPriorityTypeControl.StaticData[0];
                // The add sits inside the same test that builds the items, so a dropdown without
                // items is never placed in the cell by this method.
                filterControlsCell.CellControls.Add(ddlPriorityTypeControl);
            }

            // The loop walks the events of the dropdown instance built here. Only ValueChanged
            // events receive actions. Each action is checked by name and action type before it is
            // appended, so a second build does not add another copy of it.
            foreach (FormEvent item in ddlPriorityTypeControl.FormControlEvents)
            {
                // Only events that the factory already placed on the new dropdown are visited. If
                // it supplies no ValueChanged event, this block adds nothing and creates no event.
                if (item.EventType.Equals(FormEventType.ValueChanged))
                {
                    // GetFormAction looks the action up by its name and action type, not by the
                    // Identity object. Any action with the same name and type already on the event
                    // counts as present.
                    if (item.GetFormAction(showHidePriorityDropdownRuleAction.Identity.Name, showHidePriorityDropdownRuleAction.Identity.ActionType) == null)
                    {
                        // On a fresh event the show/hide action for the priority dropdowns comes
                        // ahead of everything else this loop appends.
                        item.Actions.Add(new FormActionSummary { Identity = showHidePriorityDropdownRuleAction.Identity });
                    }
                    // This action is appended without a lookup. It runs right after the show/hide
                    // action and before the activity and job blocks.
                    item.Actions.Add(new FormActionSummary { Identity = setPrioritySettingForAllSamePageEvent.Identity });

                    // Each begin/set/end triple forms one conditional block, one for activity and
                    // one for job. The set action must stay between its own begin and end
                    // conditions.
                    if (item.GetFormAction(ifPriorityTypeIsActivityBeginCondition.Identity.Name, ifPriorityTypeIsActivityBeginCondition.Identity.ActionType) == null)
                    {
                        // The activity begin is appended after the all-priority setting. On a
                        // fresh event the activity block therefore holds the third to fifth
                        // entries.
                        item.Actions.Add(new FormActionSummary { Identity = ifPriorityTypeIsActivityBeginCondition.Identity });
                    }
                    if (item.GetFormAction(setActivityPrioritySamePageAction.Identity.Name, setActivityPrioritySamePageAction.Identity.ActionType) == null)
                    {
                        // The activity set action is checked on its own and is appended only when
                        // no action with that name and type is already on the event.
                        item.Actions.Add(new FormActionSummary { Identity = setActivityPrioritySamePageAction.Identity });
                    }
                    if (item.GetFormAction(ifPriorityTypeIsActivityEndCondition.Identity.Name, ifPriorityTypeIsActivityEndCondition.Identity.ActionType) == null)
                    {
                        // This end closes the activity block before the job block starts, so the
                        // two blocks never overlap in the list.
                        item.Actions.Add(new FormActionSummary { Identity = ifPriorityTypeIsActivityEndCondition.Identity });
                    }

                    // The job block is appended after the activity block's end. On a fresh event
                    // it makes up the last three of the eight entries.
                    if (item.GetFormAction(ifPriorityTypeIsJobBeginCondition.Identity.Name, ifPriorityTypeIsJobBeginCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifPriorityTypeIsJobBeginCondition.Identity });
                    }
                    if (item.GetFormAction(setJobPrioritySamePageAction.Identity.Name, setJobPrioritySamePageAction.Identity.ActionType) == null)
                    {
                        // The job set action sits between the job begin and end, mirroring the
                        // activity set action in its own block.
                        item.Actions.Add(new FormActionSummary { Identity = setJobPrioritySamePageAction.Identity });
                    }
                    if (item.GetFormAction(ifPriorityTypeIsJobEndCondition.Identity.Name, ifPriorityTypeIsJobEndCondition.Identity.ActionType) == null)
                    {
                        // With this end a fresh event holds eight actions: show/hide, all-priority
                        // setting, three activity entries and three job entries.
                        item.Actions.Add(new FormActionSummary { Identity = ifPriorityTypeIsJobEndCondition.Identity });
                    }
                }
            }
            #endregion

            // For Activity Priority Dropdown
            var ddlPriorityControl = (DropDownListControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Dropdown);
            // ddlPriority is the activity priority filter. Its caption uses the same Priority
            // string as ddlJobPriority, so the two dropdowns share a label text.
            ddlPriorityControl.Name = "ddlPriority";
            ddlPriorityControl.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.Priority), true);
            ddlPriorityControl.ShowLabel = true;
            ddlPriorityControl.Label.Width = 200;
            ddlPriorityControl.Width = 120;
            ddlPriorityControl.State = "Hidden";
            // As with the other filter controls, the count advances here even for a dropdown that
            // already exists on the form.
            ddlPriorityControl.TabIndex = controlCount++;
            if (workQueueForm.GetFormControl("ddlPriority") is null)
            {
                // The list is built from scratch only when ddlPriority is new. An existing list is
                // not checked or extended by this method.
                ddlPriorityControl.StaticData = new StaticDataItemCollection();
                // "All" uses value "101", which lies outside the 1–10 range of the activity
                // priorities that follow. Rules can therefore tell it apart from any real
                // priority.
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "All",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = "101"
                    });

                // Values are formatted with the invariant culture so the stored text is plain
                // digits whatever the server locale. For example, 10 is stored as "10".
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (1).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (1).ToString(CultureInfo.InvariantCulture)
                    });
                // From here on each numbered item sits at the StaticData index equal to its value,
                // for example value 2 at index 2, because "All" occupies index 0.
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (2).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (2).ToString(CultureInfo.InvariantCulture)
                    });
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (3).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (3).ToString(CultureInfo.InvariantCulture)
                    });
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (4).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (4).ToString(CultureInfo.InvariantCulture)
                    });
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (5).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (5).ToString(CultureInfo.InvariantCulture)
                    });
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (6).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (6).ToString(CultureInfo.InvariantCulture)
                    });
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (7).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (7).ToString(CultureInfo.InvariantCulture)
                    });
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (8).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (8).ToString(CultureInfo.InvariantCulture)
                    });
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (9).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (9).ToString(CultureInfo.InvariantCulture)
                    });
                // Value 10 is the last activity item, which leaves the list with eleven entries,
                // "All" and 1 to 10.
                ddlPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (10).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (10).ToString(CultureInfo.InvariantCulture)
                    });
                // The default is "All", so a new form starts unfiltered by activity priority.
                ddlPriorityControl.DefaultSelection = ddlPriorityControl.StaticData[0];
                // Because the add is inside the test, an existing ddlPriority keeps its own items
                // and default selection.
                filterControlsCell.CellControls.Add(ddlPriorityControl);
            }

            // The rule order on ValueChanged is: store the selection in a form variable, then run
            // the "All" block, then the "not All" block. Both blocks read the variable, so it must
            // be set first.
            foreach (FormEvent item in ddlPriorityControl.FormControlEvents)
            {
                // Every action in this block is guarded by a name and action type lookup, so only
                // missing actions are appended, each after whatever the event already holds.
                if (item.EventType.Equals(FormEventType.ValueChanged))
                {
                    if (item.GetFormAction(setActivityPriorityFormVariableSamePageAction.Identity.Name, setActivityPriorityFormVariableSamePageAction.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = setActivityPriorityFormVariableSamePageAction.Identity });
                    }
                    if (item.GetFormAction(ifActivityPriorityForAllBeginCondition.Identity.Name, ifActivityPriorityForAllBeginCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifActivityPriorityForAllBeginCondition.Identity });
                    }
                    // The all-priority setting is one rule member shared with the show-search
                    // checkbox, the priority type dropdown and the job priority dropdown. A change
                    // to that rule affects all four controls.
                    if (item.GetFormAction(setPrioritySettingForAllSamePageEvent.Identity.Name, setPrioritySettingForAllSamePageEvent.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = setPrioritySettingForAllSamePageEvent.Identity });
                    }
                    if (item.GetFormAction(ifActivityPriorityForAllEndCondition.Identity.Name, ifActivityPriorityForAllEndCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifActivityPriorityForAllEndCondition.Identity });
                    }
                    // The not-all block begins after the all block ends. The not-all setting
                    // action is used only here and in the job priority event.
                    if (item.GetFormAction(ifActivityPriorityForNotAllBeginCondition.Identity.Name, ifActivityPriorityForNotAllBeginCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifActivityPriorityForNotAllBeginCondition.Identity });
                    }
                    // The not-all setting sits inside its own begin/end pair, just as the
                    // all-priority setting does in the block above.
                    if (item.GetFormAction(setPrioritySettingForNotAllSamePageEvent.Identity.Name, setPrioritySettingForNotAllSamePageEvent.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = setPrioritySettingForNotAllSamePageEvent.Identity });
                    }
                    if (item.GetFormAction(ifActivityPriorityForNotAllEndCondition.Identity.Name, ifActivityPriorityForNotAllEndCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifActivityPriorityForNotAllEndCondition.Identity });
                    }
                }
            }

            // For Job Priority Dropdown
            var ddlJobPriorityControl = (DropDownListControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Dropdown);
            // ddlJobPriority is built like ddlPriority. Its label, widths and "All" entry are the
            // same, but it has a hundred numbered values instead of ten.
            ddlJobPriorityControl.Name = "ddlJobPriority";
            ddlJobPriorityControl.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.Priority), true);
            ddlJobPriorityControl.ShowLabel = true;
            ddlJobPriorityControl.Label.Width = 200;
            ddlJobPriorityControl.Width = 120;
            ddlJobPriorityControl.State = "Hidden";
            // The job priority dropdown takes the next number from the count, right after the
            // activity priority dropdown.
            ddlJobPriorityControl.TabIndex = controlCount++;
            if (workQueueForm.GetFormControl("ddlJobPriority") is null)
            {
                // The job priority list holds "All" (value "101") followed by 1 through 100, which
                // is 101 items in total. Because "All" is placed first, index 0 is the default
                // selection.
                ddlJobPriorityControl.StaticData = new StaticDataItemCollection();
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "All",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = "101"
                    });

                // Numbered job items start with value 1 at index 1, so index and value agree up to
                // 100, as in the activity list.
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (1).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (1).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (2).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (2).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (3).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (3).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (4).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (4).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (5).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (5).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (6).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (6).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (7).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (7).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (8).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (8).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (9).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (9).ToString(CultureInfo.InvariantCulture)
                    });
                // Up to 10 the job list matches the activity list in values. From 11 onward the
                // values exist only in this list.
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (10).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (10).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (11).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (11).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (12).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (12).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (13).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (13).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (14).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (14).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (15).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (15).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (16).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (16).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (17).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (17).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (18).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (18).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (19).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (19).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (20).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (20).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (21).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (21).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (22).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (22).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (23).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (23).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (24).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (24).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (25).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (25).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (26).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (26).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (27).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (27).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (28).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (28).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (29).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (29).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (30).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (30).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (31).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (31).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (32).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (32).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (33).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (33).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (34).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (34).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (35).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (35).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (36).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (36).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (37).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (37).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (38).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (38).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (39).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (39).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (40).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (40).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (41).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (41).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (42).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (42).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (43).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (43).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (44).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (44).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (45).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (45).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (46).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (46).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (47).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (47).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (48).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (48).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (49).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (49).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (50).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (50).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (51).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (51).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (52).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (52).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (53).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (53).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (54).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (54).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (55).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (55).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (56).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (56).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (57).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (57).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (58).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (58).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (59).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (59).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (60).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (60).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (61).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (61).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (62).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (62).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (63).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (63).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (64).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (64).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (65).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (65).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (66).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (66).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (67).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (67).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (68).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (68).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (69).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (69).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (70).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (70).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (71).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (71).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (72).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (72).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (73).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (73).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (74).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (74).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (75).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (75).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (76).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (76).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (77).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (77).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (78).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (78).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (79).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (79).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (80).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (80).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (81).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (81).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (82).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (82).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (83).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (83).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (84).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (84).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (85).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (85).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (86).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (86).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (87).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (87).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (88).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (88).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (89).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (89).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (90).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (90).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (91).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (91).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (92).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (92).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (93).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (93).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (94).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (94).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (95).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (95).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (96).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (96).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (97).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (97).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (98).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (98).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (99).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (99).ToString(CultureInfo.InvariantCulture)
                    });
                // Value 100 is the largest numbered item. "All" at 101 is one above it and so lies
                // outside the numbered range of this list as well.
                ddlJobPriorityControl.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = (100).ToString(CultureInfo.InvariantCulture),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = (100).ToString(CultureInfo.InvariantCulture)
                    });
                ddlJobPriorityControl.DefaultSelection = ddlJobPriorityControl.StaticData[0];
                // Because the add is inside the test, an existing job priority dropdown keeps its
                // own items and default, and only a new one gets the full list.
                filterControlsCell.CellControls.Add(ddlJobPriorityControl);
            }

            // This has the same ordering as the activity priority: set the variable, then the
            // "All" block, then the "not All" block. The only difference is that the job actions
            // are used.
            foreach (FormEvent item in ddlJobPriorityControl.FormControlEvents)
            {
                if (item.EventType.Equals(FormEventType.ValueChanged))
                {
                    // This uses the job form variable action, a separate rule member from the one
                    // set by the activity priority dropdown.
                    if (item.GetFormAction(setJobPriorityFormVariableSamePageAction.Identity.Name, setJobPriorityFormVariableSamePageAction.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = setJobPriorityFormVariableSamePageAction.Identity });
                    }
                    if (item.GetFormAction(ifJobPriorityForAllBeginCondition.Identity.Name, ifJobPriorityForAllBeginCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifJobPriorityForAllBeginCondition.Identity });
                    }
                    // This is the same all-priority setting member as in the activity event, while
                    // the begin and end conditions around it are the job ones.
                    if (item.GetFormAction(setPrioritySettingForAllSamePageEvent.Identity.Name, setPrioritySettingForAllSamePageEvent.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = setPrioritySettingForAllSamePageEvent.Identity });
                    }
                    if (item.GetFormAction(ifJobPriorityForAllEndCondition.Identity.Name, ifJobPriorityForAllEndCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifJobPriorityForAllEndCondition.Identity });
                    }
                    if (item.GetFormAction(ifJobPriorityForNotAllBeginCondition.Identity.Name, ifJobPriorityForNotAllBeginCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifJobPriorityForNotAllBeginCondition.Identity });
                    }
                    // The not-all setting member is also shared with the activity priority
                    // dropdown, inside the job-specific conditions.
                    if (item.GetFormAction(setPrioritySettingForNotAllSamePageEvent.Identity.Name, setPrioritySettingForNotAllSamePageEvent.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = setPrioritySettingForNotAllSamePageEvent.Identity });
                    }
                    if (item.GetFormAction(ifJobPriorityForNotAllEndCondition.Identity.Name, ifJobPriorityForNotAllEndCondition.Identity.ActionType) == null)
                    {
                        item.Actions.Add(new FormActionSummary { Identity = ifJobPriorityForNotAllEndCondition.Identity });
                    }
                }
            }

            // ddlDueDateType gets no event wiring in this method. Only its label, size, state,
            // items and default are set here.
            var ddlDueDateType = (DropDownListControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Dropdown);
            ddlDueDateType.Name = "ddlDueDateType";
            ddlDueDateType.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.DueDateType), true);
            ddlDueDateType.ShowLabel = true;
            ddlDueDateType.Label.Width = 200;
            ddlDueDateType.Width = 120;
            ddlDueDateType.State = "Hidden";
            // The due date type dropdown takes the next number from the count whether or not it is
            // new.
            ddlDueDateType.TabIndex = controlCount++;
            // The due date type uses the same "0" activity and "1" job values as the priority type
            // dropdown.
            if (workQueueForm.GetFormControl("ddlDueDateType") is null)
            {
                ddlDueDateType.StaticData = new StaticDataItemCollection();
                ddlDueDateType.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = Strings.GetString(StringName.Activity),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = "0"
                    });
                ddlDueDateType.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = Strings.GetString(StringName.Job),
                        Id = BinaryConverter.GenerateGuid(),
                        Value = "1"
                    });

                // Index 0 is the activity item, so a new form starts with the activity due date
                // type.
                ddlDueDateType.DefaultSelection = ddlDueDateType.StaticData[0];
                // As with the other dropdowns built from static items, the add is inside the test,
                // so an existing one keeps its stored list.
                filterControlsCell.CellControls.Add(ddlDueDateType);
            }

            // The individual work queue checkbox, like the show-search checkbox, gets a label from
            // the factory with ShowLabel set to false.
            var chkIndividualWorkQueue = (CheckBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Checkbox);
            chkIndividualWorkQueue.Name = "chkIndividualWorkQueue";
            chkIndividualWorkQueue.Text = Strings.GetString(StringName.WorkQueueIndividualView);
            // The label is created but given no width here, unlike the 20-wide label of the
            // show-search checkbox.
            chkIndividualWorkQueue.Label = (LabelControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Label);
            chkIndividualWorkQueue.ShowLabel = false;
            chkIndividualWorkQueue.Width = 200;
            // A new form starts with the individual view checked. An existing form keeps its own
            // state because this instance is not added to it.
            chkIndividualWorkQueue.IsChecked = true;
            chkIndividualWorkQueue.State = "Hidden";
            // The checkbox takes the next number from the count even when the form already has
            // one.
            chkIndividualWorkQueue.TabIndex = controlCount++;
            if (workQueueForm.GetFormControl("chkIndividualWorkQueue") is null)
            {
                // On a new form the checkbox follows the due date type dropdown in the filter
                // cell.
                filterControlsCell.CellControls.Add(chkIndividualWorkQueue);
            }

            // labelMetadata takes no TabIndex and no step of the count. Its caption is the
            // localized metadata string.
            var labelMetadata = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.WorkQueueMetadata), true);
            labelMetadata.Name = "labelMetadata";
            labelMetadata.Width = 200;
            labelMetadata.State = "Hidden";
            if (workQueueForm.GetFormControl("labelMetadata") is null)
            {
                filterControlsCell.CellControls.Add(labelMetadata);
            }

            // label for worktype name

            var labelDefinitionName = this.CreateLabel(workQueueForm.FormIdentity, "DefinitionName", true);
            // The label starts with the fixed text DefinitionName, not with a localized string.
            labelDefinitionName.Name = "labelDefinitionName";
            labelDefinitionName.Width = 400;
            // Both buildFormData and its WorkType must be non-null for the suffix. Otherwise the
            // text stays just DefinitionName.
            if (this.buildFormData != null && this.buildFormData.WorkType != null)
            {
                // For a work type named N and a label string L, the text becomes DefinitionName
                // followed by L and N, built the same way as the title label in the configure
                // cell.
                labelDefinitionName.Text = labelDefinitionName.Text + Strings.GetString(StringName.WorkQueueWorktypeLabel) + this.buildFormData.WorkType.Name;
            }

            // The state is set after the text is built. Both values reach the form only for a new
            // label, because an existing one is not replaced.
            labelDefinitionName.State = "Hidden";
            if (workQueueForm.GetFormControl("labelDefinitionName") is null)
            {
                filterControlsCell.CellControls.Add(labelDefinitionName);
            }
            #endregion
            // The filter operator dropdown lies after the region end but still goes into
            // filterControlsCell, as the last control of that cell on a new form.
            var ddlFilterOperator = (DropDownListControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Dropdown);
            ddlFilterOperator.Name = "ddlFilterOperator";
            ddlFilterOperator.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.WorkQueueFilterOperator), true);
            ddlFilterOperator.ShowLabel = true;
            ddlFilterOperator.Label.Width = 200;
            // At 60 this dropdown is narrower than the other filter dropdowns, which are 120 wide.
            ddlFilterOperator.Width = 60;
            // The count advances here for a new or an existing filter operator dropdown alike.
            ddlFilterOperator.TabIndex = controlCount++;
            ddlFilterOperator.State = "Hidden";
            if (workQueueForm.GetFormControl("ddlFilterOperator") is null)
            {
                // The two values come from short literals, so they are the strings "0" and "1".
                // They are not taken from an enum, unlike the comparator values below.
                ddlFilterOperator.StaticData = new StaticDataItemCollection();
                // The filter operator values are "0" for AND and "1" for OR, written from short
                // values with the invariant culture.
                ddlFilterOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "AND",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)0).ToString(CultureInfo.InvariantCulture)
                    });
                ddlFilterOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "OR",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)1).ToString(CultureInfo.InvariantCulture)
                    });

                // AND is the default connector for a new form.
                ddlFilterOperator.DefaultSelection = ddlFilterOperator.StaticData[0];
                // Only a new dropdown gets its AND and OR items and is placed in the cell.
                filterControlsCell.CellControls.Add(ddlFilterOperator);
            }

            // This indexes Rows[3] directly, so the column must already have at least four rows
            // here. If the row check above added no row and fewer than four exist, the access
            // throws.
            if (!filterControlsCellExists)
            {
                // On a new form rows 0 to 3 exist after the add above, so Rows[3] is the row just
                // created and receives this cell.
                workQueueForm.Columns[0].Rows[3].Cells.Add(filterControlsCell);
            }

            #region MetaDataControls

            // The row height of 30 matches the height set below on the metadata input cell.
            var metaDataControlRow = new Row
            {
                DisplayIndex = workQueueForm.Columns[0].Rows.Count,
                Height = 30,
                Width = 956.5,
            };
            // Same pattern as above: the row is added only while the count is at most four, which
            // puts it at index 4, where the metadata input cell is attached.
            if (workQueueForm.Columns[0].Rows.Count <= 4)
            {
                // On a new form this makes five rows. A rebuild that already has more rows drops
                // the row built above.
                workQueueForm.Columns[0].Rows.Add(metaDataControlRow);
            }

            // This new cell is used only when the form has no metaDataControlsCell, following the
            // same reuse pattern as the other cells.
            var metaDataControlsCell = new Cell { Name = "metaDataControlsCell" };
            var metaDataControlsCellExists = false;
            foreach (var formMetaCell in workQueueForm.GetAllCellControlsInForm())
            {
                if (formMetaCell.Name == "metaDataControlsCell")
                {
                    metaDataControlsCellExists = true;
                    // The found cell replaces the new one, so the layout values and any missing
                    // controls below go to the cell already on the form.
                    metaDataControlsCell = formMetaCell;
                    break;
                }
            }

            metaDataControlsCell.DisplayIndex = workQueueForm.Columns[0].Rows[0].Cells.Count;
            metaDataControlsCell.Height = 30;
            metaDataControlsCell.Width = 956.5;
            metaDataControlsCell.MinHeight = 0;
            // The metadata input cell is horizontal, like the configure cell.
            metaDataControlsCell.Orientation = (short)Orientation.Horizontal;
            metaDataControlsCell.BackgroundColor = "Transparent";

            // The definition field dropdown is reused from the form when one exists. Unlike most
            // controls here, its event wiring then applies to the instance that is actually on the
            // form.
            var ddlDefinitionField = (DropDownListControl)workQueueForm.GetFormControl("ddlDefinitionField");
            // The cast assumes that any control named ddlDefinitionField on the form is a
            // DropDownListControl.
            if (ddlDefinitionField is null)
            {
                ddlDefinitionField = (DropDownListControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Dropdown);
                ddlDefinitionField.Name = "ddlDefinitionField";
                ddlDefinitionField.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.WorkQueueDefinitionField), true);
                ddlDefinitionField.ShowLabel = true;
                ddlDefinitionField.Label.Width = 200;
                ddlDefinitionField.Width = 200;
                ddlDefinitionField.State = "Hidden";
                // Only a new dropdown takes a number from the count. If the count is 40 here, a
                // first build gives ddlDefinitionField 40 and ddlOperator 41, while a rebuild that
                // reuses the dropdown gives ddlOperator 40.
                ddlDefinitionField.TabIndex = controlCount++;
            }

            // The items and selection are cleared on every build, even for a reused dropdown. The
            // list of definition fields is therefore left empty here.
            ddlDefinitionField.DefaultSelection = new StaticDataItem();
            ddlDefinitionField.StaticData = new StaticDataItemCollection();

            foreach (FormEvent formEvent in ddlDefinitionField.FormControlEvents)
            {
                if (formEvent.EventType.Equals(FormEventType.ValueChanged))
                {
                    // Each action is removed and then added again. This moves it to the end of the
                    // event's list, so the display-name, field-type and time-format actions always
                    // run last and in that order, after any other actions on the event.
                    FormActionSummary action = formEvent.GetFormAction(setDefinitionDisplayNameForTypeEvent.Identity.Name, setDefinitionDisplayNameForTypeEvent.Identity.ActionType);
                    // Trace: with actions [A, D, X], where D is the display-name action, the
                    // removal gives [A, X] and the add gives [A, X, D]. The two pairs below then
                    // move the field type and time format actions behind D in the same way, giving
                    // [A, X, D, F, T].
                    if (action != null)
                    {
                        formEvent.Actions.Remove(action);
                    }

                    // After the removal this lookup normally finds nothing, so the action is
                    // appended. On an event that never had the action, it is appended just the
                    // same.
                    if (formEvent.GetFormAction(setDefinitionDisplayNameForTypeEvent.Identity.Name, setDefinitionDisplayNameForTypeEvent.Identity.ActionType) == null)
                    {
                        formEvent.Actions.Add(new FormActionSummary { Identity = setDefinitionDisplayNameForTypeEvent.Identity });
                    }

                    // The field type action is moved the same way and ends up right after the
                    // display-name action.
                    FormActionSummary action2 = formEvent.GetFormAction(setWorkQueueFieldTypeEvent.Identity.Name, setWorkQueueFieldTypeEvent.Identity.ActionType);
                    if (action2 != null)
                    {
                        formEvent.Actions.Remove(action2);
                    }

                    if (formEvent.GetFormAction(setWorkQueueFieldTypeEvent.Identity.Name, setWorkQueueFieldTypeEvent.Identity.ActionType) == null)
                    {
                        formEvent.Actions.Add(new FormActionSummary { Identity = setWorkQueueFieldTypeEvent.Identity });
                    }

                    // The time format show/hide action is moved last, behind the field type
                    // action.
                    FormActionSummary action3 = formEvent.GetFormAction(showHideTimeFormatLabel.Identity.Name, showHideTimeFormatLabel.Identity.ActionType);
                    if (action3 != null)
                    {
                        formEvent.Actions.Remove(action3);
                    }

                    if (formEvent.GetFormAction(showHideTimeFormatLabel.Identity.Name, showHideTimeFormatLabel.Identity.ActionType) == null)
                    {
                        formEvent.Actions.Add(new FormActionSummary { Identity = showHideTimeFormatLabel.Identity });
                    }
                }
            }

            // A reused dropdown is already in its cell. Only a newly created one is added to
            // metaDataControlsCell.
            if (workQueueForm.GetFormControl("ddlDefinitionField") is null)
            {
                // On a new form the definition field dropdown is the first control in
                // metaDataControlsCell, ahead of the operator and value inputs.
                metaDataControlsCell.CellControls.Add(ddlDefinitionField);
            }

            // ddlOperator is the comparator dropdown. Its caption uses the same
            // WorkQueueFilterComparator string as the table's comparator column below.
            var ddlOperator = (DropDownListControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Dropdown);
            ddlOperator.Name = "ddlOperator";
            ddlOperator.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.WorkQueueFilterComparator), true);
            ddlOperator.ShowLabel = true;
            ddlOperator.Label.Width = 60;
            ddlOperator.Width = 60;
            // The count advances here whether the operator dropdown is new or reused.
            ddlOperator.TabIndex = controlCount++;
            ddlOperator.State = "Hidden";
            // For an existing operator dropdown, LIKE and NOT LIKE are appended only when the list
            // has neither of them. Matching is on both display text and value, so an entry with
            // the same text but a different value does not count as present.
            if (workQueueForm.GetFormControl("ddlOperator") is DropDownListControl ddlOperator2)
            {
                // A reused dropdown whose StaticData is null is left without items. Nothing is
                // created for it in this branch.
                if (ddlOperator2.StaticData != null)
                {
                    // LIKE is matched by its text and by its enum value written with the invariant
                    // culture, the same way the value is written when a new list is built.
                    if (!ddlOperator2.StaticData.Exists((item) => { return item.DisplayText == "LIKE" && item.Value == ((short)QueryWithData.QueryControlLikeIncludeOmit.LIKE).ToString(CultureInfo.InvariantCulture); }))
                    {
                        if (!ddlOperator2.StaticData.Exists((item) => { return item.DisplayText == "NOT LIKE" && item.Value == ((short)QueryWithData.QueryControlLikeIncludeOmit.NOT_LIKE).ToString(CultureInfo.InvariantCulture); }))
                        {
                            // Both entries are appended after whatever items the stored list
                            // already holds, so on a stored list LIKE and NOT LIKE end up last.
                            ddlOperator2.StaticData.Add(
                                new StaticDataItem
                                {
                                    DisplayText = "LIKE",
                                    Id = BinaryConverter.GenerateGuid(),
                                    Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.LIKE).ToString(CultureInfo.InvariantCulture)
                                });
                            ddlOperator2.StaticData.Add(
                                new StaticDataItem
                                {
                                    DisplayText = "NOT LIKE",
                                    Id = BinaryConverter.GenerateGuid(),
                                    Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.NOT_LIKE).ToString(CultureInfo.InvariantCulture)
                                });
                        }
                    }
                }
            }
            else
            {
                // A new operator list holds nine comparators in a fixed order, and "=" is first.
                // The values come from QueryWithData.QueryControlLikeIncludeOmit, so they must
                // stay in step with that enum.
                ddlOperator.StaticData = new StaticDataItemCollection();
                // Each value is the enum member cast to short and formatted with the invariant
                // culture, which gives a plain integer string.
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "=",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.EQUALS).ToString(CultureInfo.InvariantCulture)
                    });
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = ">",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.GREATER_THAN).ToString(CultureInfo.InvariantCulture)
                    });
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = ">=",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.GREATER_THAN_OR_EQUALS).ToString(CultureInfo.InvariantCulture)
                    });
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "<",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.LESS_THAN).ToString(CultureInfo.InvariantCulture)
                    });
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "<=",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.LESS_THAN_OR_EQUALS).ToString(CultureInfo.InvariantCulture)
                    });
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "<>",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.NOT_EQUALS).ToString(CultureInfo.InvariantCulture)
                    });
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "IN",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.IN).ToString(CultureInfo.InvariantCulture)
                    });
                // LIKE and NOT LIKE are the last two items here too, in the same order that the
                // reused-list branch appends them.
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "LIKE",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.LIKE).ToString(CultureInfo.InvariantCulture)
                    });
                ddlOperator.StaticData.Add(
                    new StaticDataItem
                    {
                        DisplayText = "NOT LIKE",
                        Id = BinaryConverter.GenerateGuid(),
                        Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.NOT_LIKE).ToString(CultureInfo.InvariantCulture)
                    });

                // "=" becomes the default comparator.
                ddlOperator.DefaultSelection = ddlOperator.StaticData[0];
                // Only a new operator dropdown is added to the cell. A reused one stays where it
                // already is.
                metaDataControlsCell.CellControls.Add(ddlOperator);
            }

            // txtValue gets no width here, only a label that is 60 wide. Its own width is whatever
            // the factory gives it.
            var txtValue = (TextBoxControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (short)ControlType.Textbox);
            txtValue.Name = "txtValue";
            txtValue.FieldType = FieldTypesTextBox.Text;
            txtValue.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.Value), true);
            txtValue.Label.Width = 60;
            // The value box takes the next number from the count, right after the operator
            // dropdown.
            txtValue.TabIndex = controlCount++;
            txtValue.State = "Hidden";
            if (workQueueForm.GetFormControl("txtValue") is null)
            {
                metaDataControlsCell.CellControls.Add(txtValue);
            }

            // The Add button is reused when present. Its Height, Text and TabIndex are set only on
            // creation, while Width and State are reapplied on every build.
            var addButton = (ButtonControl)workQueueForm.GetFormControl("butAdd");
            // The cast assumes that a control named butAdd on the form is a ButtonControl.
            if (addButton is null)
            {
                addButton = (ButtonControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Button);
                addButton.Name = "butAdd";
                addButton.Text = Strings.GetString(StringName.Add);
                addButton.Height = 22;
                addButton.TabIndex = controlCount;
            }

            addButton.Width = 60;
            // The count advances even when the button is reused, so later controls get the same
            // indexes either way.
            controlCount++;

            // A click on Add appends the add-meta-filter action once. It is guarded by name and
            // action type, so repeated builds do not stack copies.
            foreach (FormEvent actionEvent in addButton.FormControlEvents)
            {
                if (actionEvent.EventType.Equals(FormEventType.ButtonClick))
                {
                    if (actionEvent.GetFormAction(addMetaFilterEvent.Identity.Name, addMetaFilterEvent.Identity.ActionType) == null)
                    {
                        // The add-meta-filter action is appended after any actions already on the
                        // click event. It is not moved, unlike the actions of the definition field
                        // dropdown.
                        actionEvent.Actions.Add(new FormActionSummary { Identity = addMetaFilterEvent.Identity });
                    }
                }
            }

            // The Hidden state is set after the event wiring, and it is reapplied to a reused
            // button as well.
            addButton.State = "Hidden";
            if (workQueueForm.GetFormControl("butAdd") is null)
            {
                // On a new form butAdd is appended after txtValue, and the date format hint is
                // then inserted in front of it just below.
                metaDataControlsCell.CellControls.Add(addButton);
            }

            // The date format hint is built on every call, but it reaches the form only when
            // lblDateFormat is missing.
            var dateTimeLabel = (LabelControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Label);
            dateTimeLabel.Name = "lblDateFormat";

            dateTimeLabel.Width = 100;
            // TabIndex -1 is a fixed value that does not take a step of the running count.
            dateTimeLabel.TabIndex = -1;
            dateTimeLabel.State = "Hidden";
            // The hint text is a fixed pattern and is not localized.
            dateTimeLabel.Text = "(YYYY-MM-DD HH:MM:SS)";

            // StyleSource is set to userdefined so the explicit font below is applied instead of
            // the inherited style.
            dateTimeLabel.StyleSource = StyleSource.userdefined;
            // A new FontInfo is assigned, and each font property is set explicitly: Arial, size 8,
            // not bold, not italic, not struck out and not underlined, with a fixed color string.
            dateTimeLabel.Font = new FontInfo();
            dateTimeLabel.Font.Bold = false;
            dateTimeLabel.Font.Italic = false;
            dateTimeLabel.Font.Name = "Arial";
            dateTimeLabel.Font.Size = 8;
            dateTimeLabel.Font.Strikeout = false;
            dateTimeLabel.Font.Underline = false;
            dateTimeLabel.Font.Color = "#FF000000";
            if (workQueueForm.GetFormControl("lblDateFormat") is null)
            {
                // The date format hint is inserted just before butAdd in this cell's list, so it
                // appears between the value box and the button. This requires butAdd to be in this
                // cell's list at this point. FindIndex returns -1 when it is not.
                var indexOfRemoveButton = metaDataControlsCell.CellControls.FindIndex((x) => x.Name == "butAdd");
                // Trace on a new form: with [ddlDefinitionField, ddlOperator, txtValue, butAdd],
                // FindIndex returns 3 and the insert gives [ddlDefinitionField, ddlOperator,
                // txtValue, lblDateFormat, butAdd].
                metaDataControlsCell.CellControls.Insert(indexOfRemoveButton, dateTimeLabel);
            }

            // Rows[4] must exist at this point, by the same rule as the filter cell at Rows[3].
            if (!metaDataControlsCellExists)
            {
                // On a new form Rows[4] is the 30-high row added above.
                workQueueForm.Columns[0].Rows[4].Cells.Add(metaDataControlsCell);
            }
            #endregion

            #region Metadata Controls
            // The table row width is taken from the column's width minus 3.5, not from the fixed
            // 956.5 used by the other rows.
            var metaDataControlTableRow = new Row
            {
                DisplayIndex = workQueueForm.Columns[0].Rows.Count,
                Width = workQueueForm.Columns[0].Width - 3.5,
                Height = 280,
            };
            // The row is added only while the count is at most five, which places it at index 5,
            // the row the table cell is attached to below.
            if (workQueueForm.Columns[0].Rows.Count <= 5)
            {
                // Worked case: a column 960 wide gives a row width of 956.5, the same as the width
                // of the fixed rows.
                workQueueForm.Columns[0].Rows.Add(metaDataControlTableRow);
            }

            // The table cell follows the same reuse-by-name pattern. Its name, metaDataTableCell,
            // differs from the variable name.
            var metaDataControlsTableCell = new Cell { Name = "metaDataTableCell" };
            var metaDataControlsTableCellExists = false;
            foreach (var formMetaCell in workQueueForm.GetAllCellControlsInForm())
            {
                if (formMetaCell.Name == "metaDataTableCell")
                {
                    metaDataControlsTableCellExists = true;
                    metaDataControlsTableCell = formMetaCell;
                    break;
                }
            }

            // As for the other cells, this count comes from Rows[0] and not from Rows[5], where
            // the cell is attached.
            metaDataControlsTableCell.DisplayIndex = workQueueForm.Columns[0].Rows[0].Cells.Count;
            // The cell height of 250 matches the table height. The row itself is 280 high, which
            // leaves room for the Configure button below the table.
            metaDataControlsTableCell.Height = 250;
            metaDataControlsTableCell.Width = 956.5;
            metaDataControlsTableCell.MinHeight = 0;
            // The table cell is vertical, like the filter cell.
            metaDataControlsTableCell.Orientation = (short)Orientation.Vertical;
            metaDataControlsTableCell.BackgroundColor = "Transparent";

            // The table is created on every build, but its columns and comparator items reach the
            // form only when tableMetaData is missing.
            var tableMetaData = (TableControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Table);
            tableMetaData.Name = "tableMetaData";
            // At 925 the table is 31.5 narrower than its 956.5 cell. Its three visible columns add
            // up to 820, and all five columns to 1020.
            tableMetaData.Width = 925;
            tableMetaData.Height = 250;
            // Delete, Modify and ShowDeleteButton let the user edit and remove filter rows
            // directly in the grid.
            tableMetaData.Delete = true;
            tableMetaData.Modify = true;
            tableMetaData.ShowDeleteButton = true;
            // Like the other metadata controls, the table starts in the Hidden state.
            tableMetaData.State = "Hidden";
            // The table takes a step of the count without being given a TabIndex.
            controlCount++;

            // The five columns are, in order: field name, comparator, value, the hidden connector
            // flag and the hidden field id. The rules that fill and read this table depend on this
            // order and on these titles.
            tableMetaData.Columns = new TableControlColumnCollection
            {
                new TableControlColumn
                {
                    // Each column gets a new id from GenerateGuid, so the column ids differ from
                    // one build to the next.
                    Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                    DisplayName = "FieldName",
                    Title = "FieldName",
                    Width = 350,
                    DataType = "String",
                    ControlType = TableColumnControlType.Textbox.ToString(),
                    DataSource = "Dynamic",
                    Visible = true,
                },
                new TableControlColumn
                {
                    Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                    DisplayName = Strings.GetString(StringName.WorkQueueFilterComparator),
                    Title = Strings.GetString(StringName.WorkQueueFilterComparator),
                    Width = 200,
                    DataType = "String",
                    DataSource = "Static",
                    UseStaticData = true,
                    Visible = true,
                },
                new TableControlColumn
                {
                    Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                    DisplayName = Strings.GetString(StringName.Value),
                    Title = Strings.GetString(StringName.Value),
                    Width = 270,
                    DataType = "String",
                    ControlType = TableColumnControlType.Textbox.ToString(),
                    DataSource = "Dynamic",
                    Visible = true,
                },
                new TableControlColumn
                {
                    Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                    DisplayName = Strings.GetString(StringName.WorkQueueFilterFilterConnector),
                    Title = Strings.GetString(StringName.WorkQueueFilterFilterConnectorInternal),
                    Width = 100,
                    DataType = "Boolean",
                    ControlType = TableColumnControlType.Textbox.ToString(),
                    DataSource = "Dynamic",
                    Visible = false,
                },
                new TableControlColumn
                {
                    Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                    DisplayName = "FieldId",
                    Title = "FieldId",
                    Width = 100,
                    DataType = "String",
                    ControlType = TableColumnControlType.Textbox.ToString(),
                    DataSource = "Dynamic",
                    Visible = false,
                },
            };

            // The comparator column has no ControlType and no StaticData in the initializer above,
            // and this loop supplies both. The items are filled in only if TableControlColumn
            // starts with a non-null, empty StaticData.
            foreach (TableControlColumn col in tableMetaData.Columns)
            {
                // The comparator column is found by its localized display name. Its list is filled
                // only when StaticData is present and empty, and the loop stops after the first
                // column it fills.
                if (col.DisplayName == Strings.GetString(StringName.WorkQueueFilterComparator) && col.StaticData != null)
                {
                    if (!(col.StaticData.Count > 0))
                    {
                        // The items are built in a separate collection, which is assigned to the
                        // column only once it is complete.
                        var staticDataItemCollection = new StaticDataItemCollection();

                        // The nine entries repeat ddlOperator's items in the same order and with
                        // the same enum-based values, but each gets a new id.
                        staticDataItemCollection.Add(
                        new StaticDataItem
                        {
                            DisplayText = "=",
                            Id = BinaryConverter.GenerateGuid(),
                            Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.EQUALS).ToString(CultureInfo.InvariantCulture)
                        });
                        staticDataItemCollection.Add(
                            new StaticDataItem
                            {
                                DisplayText = ">",
                                Id = BinaryConverter.GenerateGuid(),
                                Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.GREATER_THAN).ToString(CultureInfo.InvariantCulture)
                            });
                        staticDataItemCollection.Add(
                            new StaticDataItem
                            {
                                DisplayText = ">=",
                                Id = BinaryConverter.GenerateGuid(),
                                Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.GREATER_THAN_OR_EQUALS).ToString(CultureInfo.InvariantCulture)
                            });
                        staticDataItemCollection.Add(
                            new StaticDataItem
                            {
                                DisplayText = "<",
                                Id = BinaryConverter.GenerateGuid(),
                                Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.LESS_THAN).ToString(CultureInfo.InvariantCulture)
                            });
                        staticDataItemCollection.Add(
                            new StaticDataItem
                            {
                                DisplayText = "<=",
                                Id = BinaryConverter.GenerateGuid(),
                                Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.LESS_THAN_OR_EQUALS).ToString(CultureInfo.InvariantCulture)
                            });
                        staticDataItemCollection.Add(
                            new StaticDataItem
                            {
                                DisplayText = "<>",
                                Id = BinaryConverter.GenerateGuid(),
                                Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.NOT_EQUALS).ToString(CultureInfo.InvariantCulture)
                            });
                        staticDataItemCollection.Add(
                            new StaticDataItem
                            {
                                DisplayText = "IN",
                                Id = BinaryConverter.GenerateGuid(),
                                Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.IN).ToString(CultureInfo.InvariantCulture)
                            });
                        staticDataItemCollection.Add(
                            new StaticDataItem
                            {
                                DisplayText = "LIKE",
                                Id = BinaryConverter.GenerateGuid(),
                                Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.LIKE).ToString(CultureInfo.InvariantCulture)
                            });
                        staticDataItemCollection.Add(
                            new StaticDataItem
                            {
                                DisplayText = "NOT LIKE",
                                Id = BinaryConverter.GenerateGuid(),
                                Value = ((short)QueryWithData.QueryControlLikeIncludeOmit.NOT_LIKE).ToString(CultureInfo.InvariantCulture)
                            });
                        // The column control type becomes a drop-down only once it has items, so
                        // the comparator cell is picked from the same nine values as ddlOperator.
                        col.StaticData = staticDataItemCollection;
                        // The control type is set with the string "Drop-down" rather than through
                        // TableColumnControlType, as the other columns are.
                        col.ControlType = "Drop-down";
                        // Because of the break, columns after the comparator column are not
                        // examined.
                        break;
                    }
                }
            }

            // Only a new table is added, so an existing tableMetaData keeps its stored columns and
            // settings.
            if (workQueueForm.GetFormControl("tableMetaData") is null)
            {
                metaDataControlsTableCell.CellControls.Add(tableMetaData);
            }

            // Configure is reused when present. A new button takes the current count without
            // advancing it, and the count is advanced right after either way.
            var configureButton = (ButtonControl)workQueueForm.GetFormControl("butConfigure");
            // The cast assumes that a control named butConfigure on the form is a ButtonControl.
            if (configureButton is null)
            {
                configureButton = (ButtonControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Button);
                configureButton.Name = "butConfigure";
                configureButton.Text = Strings.GetString(StringName.Configure);
                // Width 85, the Hidden state and the TabIndex are set only for a new button. A
                // reused Configure button keeps its stored state, unlike butAdd, whose State is
                // reset on every build.
                configureButton.Width = 85;
                configureButton.State = "Hidden";
                configureButton.TabIndex = controlCount;
            }

            controlCount++;
            foreach (FormEvent actionEvent in configureButton.FormControlEvents)
            {
                if (actionEvent.EventType.Equals(FormEventType.ButtonClick))
                {
                    // The get-work-queue action is removed and then re-added so it runs last on
                    // the click, after any other actions on the event.
                    FormActionSummary action = actionEvent.GetFormAction(getWorkQueueEvent.Identity.Name, getWorkQueueEvent.Identity.ActionType);
                    // Trace: with click actions [X, G], where G is the get-work-queue action, the
                    // removal leaves [X] and the add gives [X, G]. With [G, X] the result is also
                    // [X, G].
                    if (action != null)
                    {
                        actionEvent.Actions.Remove(action);
                    }

                    if (actionEvent.GetFormAction(getWorkQueueEvent.Identity.Name, getWorkQueueEvent.Identity.ActionType) == null)
                    {
                        actionEvent.Actions.Add(new FormActionSummary { Identity = getWorkQueueEvent.Identity });
                    }
                }
            }

            if (workQueueForm.GetFormControl("butConfigure") is null)
            {
                // On a new form the Configure button follows tableMetaData in the vertical table
                // cell.
                metaDataControlsTableCell.CellControls.Add(configureButton);
            }

            // This dropdown is hidden and has no label shown. Its selection is cleared for a new
            // instance, and it is placed in the metadata input cell, not in the table cell.
            var ddlDefinitionFieldsControl = (DropDownListControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, (int)ControlType.Dropdown);
            // ddlDefinitionFields differs from ddlDefinitionField by one letter. They are separate
            // controls, and each is looked up by its exact name.
            ddlDefinitionFieldsControl.Name = "ddlDefinitionFields";
            ddlDefinitionFieldsControl.Label = this.CreateLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.WorkQueueDefinitionField), true);
            ddlDefinitionFieldsControl.ShowLabel = false;
            ddlDefinitionFieldsControl.Label.Width = 100;
            ddlDefinitionFieldsControl.Width = 100;
            ddlDefinitionFieldsControl.State = "Hidden";
            // The dropdown takes the next number from the count, and the count is then returned
            // below.
            ddlDefinitionFieldsControl.TabIndex = controlCount++;
            // Only DefaultSelection is reset. No StaticData is assigned to this dropdown here.
            ddlDefinitionFieldsControl.DefaultSelection = new StaticDataItem();

            if (workQueueForm.GetFormControl("ddlDefinitionFields") is null)
            {
                // Although this code sits in the table section, the control joins
                // metaDataControlsCell, which may already be attached to Rows[4] at this point.
                metaDataControlsCell.CellControls.Add(ddlDefinitionFieldsControl);
            }

            if (!metaDataControlsTableCellExists)
            {
                // Rows[5] must exist here, so all six rows from index 0 to 5 are expected by the
                // end of the build.
                workQueueForm.Columns[0].Rows[5].Cells.Add(metaDataControlsTableCell);
            }

            #endregion MetaData Controls
            // The returned count includes the increments made after the button cell call. The
            // caller continues tab numbering from this value.
            return controlCount;
        }
    }
}
