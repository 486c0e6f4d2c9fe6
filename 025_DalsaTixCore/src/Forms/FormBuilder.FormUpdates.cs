/*
 * Mutates a form's layout tree in place while a form is built, copied or regenerated. The walkers
 * flatten columns into rows, cells and cell controls, then recurse into the columns of the tabs of
 * tab controls so nested layouts get the same treatment. ResetFormIds and ResetFormTemplateIds
 * first stamp the new identity, then pass that same identity object to ResetControlId.
 * ResetControlId renews the navigation toolbar ids before ResetControlIdInternal renews the
 * control, tab, table column and cell ids. The other helpers patch single properties (chart
 * defaults, cell style source, touch layout, events, category, document source formats) and return
 * nothing.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DalsaTix.Core.Forms
{
    public partial class FormBuilder
    {
        /// <summary>
        /// Walks every control in the given columns, recursing into tab pages that have at least
        /// one column, and adjusts chart controls. updateExpandToFit chooses between clearing
        /// ExpandToFit and re-applying the chart-type defaults, never both.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required as agreed with Arch team")]
        private void UpdateChartControl(FormColumnCollection columns, bool updateExpandToFit)
        {
            // Flattens column to row to cell to control in one pass; the anonymous pairs only
            // carry the parent along, and ToList fixes the set before any control is changed.
            List<FormControl> formControls = columns
                                            .SelectMany(column => column.Rows, (column, row) => new { column, row })
                                            .SelectMany(a => a.row.Cells, (a, cell) => new { a, cell })
                                            .SelectMany(a => a.cell.CellControls, (a, control) => control).ToList();
            foreach (var formControl in formControls)
            {
                var isTabControl = formControl.IsTabControl();
                if (isTabControl)
                {
                    // A control that reports itself as a tab control but is not of the TabControl
                    // type is skipped, with no recursion.
                    if (formControl is Model.Forms.Controls.TabControl tabControl)
                    {
                        foreach (var tab in tabControl.Tabs)
                        {
                            // Tab pages with null or empty columns are skipped, which ends the
                            // recursion at the leaves.
                            if (tab.Columns != null && tab.Columns.Count > 0)
                            {
                                this.UpdateChartControl(tab.Columns, updateExpandToFit);
                            }
                        }
                    }
                }
                else
                {
                    var isChartControl = formControl.IsChartControl();
                    if (isChartControl)
                    {
                        var chartControl = formControl as ChartControl;
                        // Waffle charts get an inner padding of 5 whichever branch runs next; in
                        // the else branch InitialPropertyValuesBasedOnChartType runs after this
                        // assignment, so any padding it sets replaces the 5.
                        if (chartControl.ChartType == ChartType.Waffle)
                        {
                            chartControl.InnerPadding = 5;
                        }

                        if (updateExpandToFit)
                        {
                            chartControl.ExpandToFit = false; // resetting to default since TA-38177 parameter flow has been changed to ChartControl and charts with expand to fit would not be parameterized.
                        }
                        else
                        {
                            chartControl.InitialPropertyValuesBasedOnChartType();
                        }

                        //Added for TA-38500 - Flat Jobs type query grouped by dropdown is not showing properly.
                        if (chartControl.Query != null)
                        {
                            // Each query type touches only its own grouping property: a flat query
                            // grouped by CaseStatus ends up grouped by ProcessName, a work queue
                            // query likewise, and any other grouping is left as is.
                            if (chartControl.Query.QueryType == QueryType.Flat && chartControl.SystemQueryGroupedBy == ActivityStandardField.CaseStatus)
                            {
                                chartControl.SystemQueryGroupedBy = ActivityStandardField.ProcessName;
                            }

                            if (chartControl.Query.QueryType == QueryType.WorkQueue && chartControl.WorkQueueQueryGroupedBy == ActivityStandardField.CaseStatus)
                            {
                                chartControl.WorkQueueQueryGroupedBy = ActivityStandardField.ProcessName;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets every cell, including cells inside the tab pages of Tab and TabFormControl controls
        /// at any depth, to take its style from the cell.
        /// </summary>
        private void UpdateFormCellStyleSource(FormColumnCollection columns)
        {
            foreach (FormColumn column in columns)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        cell.CellStyleSource = StyleSource.Cell;
                        // Tab controls are picked here by ControlType alone, not by the
                        // IsTabControl check used in the other walkers.
                        var tabControls = cell.CellControls.Where(control => control.ControlType == FormControlType.Tab ||
                                                                  control.ControlType == FormControlType.TabFormControl);
                        foreach (var tabControl in tabControls)
                        {
                            foreach (var tabcontrol in ((Model.Forms.Controls.TabControl)tabControl).Tabs)
                            {
                                this.UpdateFormCellStyleSource(tabcontrol.Columns);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches a form to touch use with a responsive layout and clears both navigation flags;
        /// the navigation view is enabled only when the form has one.
        /// </summary>
        private void SetDefaultTouchFormProperties(Form form)
        {
            form.TouchEnabled = true;
            form.FormLayout = FormLayout.Responsive;

            // Note: If NavigationView is not present in form, it will break the
            // design in Gateway and Workspace.
            if (form.NavigationView != null)
            {
                form.NavigationView.Enabled = true;
            }

            form.UseHorizontalNavigation = false;
            form.UseVerticalNavigation = false;
        }

        /// <summary>
        /// Copies the category, identity, audit fields, status and access settings from copyFrom
        /// onto copyTo and leaves copyTo's layout and controls as they are. copyFrom must be
        /// non-null and must carry a FormIdentity. A null copyTo makes the call a no-op.
        /// </summary>
        private void UpdateFormSharedProperties(Form copyFrom, Form copyTo)
        {
            ArgumentValidator.ValidateForNotNull("copyFrom", copyFrom);
            if (copyTo == null)
            {
                return;
            }

            copyTo.CategoryId = copyFrom.CategoryId;

            // A missing identity on the target is created first so the three identity fields have
            // somewhere to go; an existing one is reused and overwritten.
            copyTo.FormIdentity = copyTo.FormIdentity ?? new FormIdentity();
            copyTo.FormIdentity.Id = copyFrom.FormIdentity.Id;
            copyTo.FormIdentity.Name = copyFrom.FormIdentity.Name;
            copyTo.FormIdentity.Version = copyFrom.FormIdentity.Version;

            copyTo.LastModifiedByUser = copyFrom.LastModifiedByUser;
            copyTo.LastModifiedDateTime = copyFrom.LastModifiedDateTime;
            copyTo.Status = copyFrom.Status;

            copyTo.ResourceAccessTokens = copyFrom.ResourceAccessTokens;
            copyTo.ResourcePermissionType = copyFrom.ResourcePermissionType;
            copyTo.AllowAnyone = copyFrom.AllowAnyone;
            copyTo.AllowByDefault = copyFrom.AllowByDefault;
            copyTo.Resources = copyFrom.Resources;
        }

        /// <summary>
        /// Turns a copied form into a new draft: the caller's id and name replace the old ones and
        /// the version restarts at 0. The controls are then re-identified against this same
        /// FormIdentity object.
        /// </summary>
        private void ResetFormIds(Form copyForm, string id, string name)
        {
            copyForm.FormIdentity.Id = id;
            copyForm.FormIdentity.Name = name;
            copyForm.Status = FormStatus.Draft;

            copyForm.FormIdentity.Version = 0;

            ResetControlId(copyForm.Columns, copyForm.FormIdentity, copyForm);
        }

        /// <summary>
        /// Keeps the template identity and the embedded form data identity in step: both get the
        /// same id, the same name and version 1.0. The embedded form's identity is the one passed
        /// to the control id reset.
        /// </summary>
        private void ResetFormTemplateIds(FormTemplate copyFormTemplate, string id, string name)
        {
            copyFormTemplate.Identity.Id = id;
            copyFormTemplate.Identity.Name = name;
            copyFormTemplate.Identity.Version = 1.0;

            copyFormTemplate.FormData.FormIdentity.Id = id;
            copyFormTemplate.FormData.FormIdentity.Name = name;
            copyFormTemplate.FormData.FormIdentity.Version = 1.0;

            ResetControlId(copyFormTemplate.FormData.Columns, copyFormTemplate.FormData.FormIdentity, copyFormTemplate.FormData);
        }

        /// <summary>
        /// Gives new GUIDs to each navigation toolbar's title label and buttons before renewing the
        /// ids in the layout; a form without a navigation view goes straight to the layout pass.
        /// </summary>
        private void ResetControlId(FormColumnCollection formColumns, FormIdentity formIdentity, Form form)
        {
            if (form.NavigationView != null)
            {
                foreach (TouchToolBar toolBar in form.NavigationView.ToolBars)
                {
                    toolBar.TitleLabel.Id = BinaryConverter.GenerateGuid();
                    foreach (var button in toolBar.Buttons)
                    {
                        ((TouchButtonControl)button).Id = BinaryConverter.GenerateGuid();
                    }
                }
            }

            this.ResetControlIdInternal(formColumns, formIdentity, form);
        }


        /// <summary>
        /// Tabs get new tab ids and are walked recursively, table controls get new column identity
        /// ids, and touch list controls regenerate their own ids against the form. Every control
        /// except a capture control is then bound to formIdentity and given a fresh GUID.
        /// </summary>
        private void ResetControlIdInternal(FormColumnCollection formColumns, FormIdentity formIdentity, Form form)
        {
            List<FormControl> formControls = formColumns
                                            .SelectMany(column => column.Rows, (column, row) => new { column, row })
                                            .SelectMany(a => a.row.Cells, (a, cell) => new { a, cell })
                                            .SelectMany(a => a.cell.CellControls, (a, control) => control).ToList();

            foreach (FormControl formControl in formControls)
            {
                var isTabControl = formControl.IsTabControl();
                if (isTabControl)
                {
                    if (formControl is Model.Forms.Controls.TabControl tabControl)
                    {
                        foreach (var tab in tabControl.Tabs)
                        {
                            tab.Id = BinaryConverter.GenerateGuid();
                            if (tab.Columns != null && tab.Columns.Count > 0)
                            {
                                this.ResetControlIdInternal(tab.Columns, formIdentity, form);
                            }
                        }
                    }
                }
                else if (formControl.IsTableControl())
                {
                    Model.Forms.Controls.TableControl tableControl = (Model.Forms.Controls.TableControl)((Model.Forms.Controls.TableControl)formControl);
                    foreach (TableControlColumn tableControlColumn in tableControl.Columns)
                    {
                        tableControlColumn.Identity.Id = BinaryConverter.GenerateGuid();
                    }
                }
                else
                {
                    var isTouchListControl = formControl.ControlType == FormControlType.TouchListControl;
                    if (isTouchListControl)
                    {
                        TouchListControl touchListControl = (TouchListControl)formControl;
                        touchListControl.RegenerateControlId(form);
                    }
                }

                // This also runs for tab, table and touch list controls, so a container gets its
                // new id after its children. Capture controls keep both their id and their form
                // identity.
                if (!formControl.IsCaptureControl())
                {
                    formControl.FormIdentity = formIdentity;
                    formControl.Id = BinaryConverter.GenerateGuid();
                }
            }

            // Cell ids are renewed from the whole form, not only formColumns, and this step runs
            // again at each recursion level into a tab page.
            var allCellControlFormControls = form.GetAllCellControlsInForm();
            foreach (Cell cellform in allCellControlFormControls)
            {
                cellform.Id = BinaryConverter.GenerateGuid();
            }
        }

        /// <summary>
        /// Ensures the control has an event of the given type. If Find returns a match (the first
        /// one when there are several), nothing changes; otherwise an empty event with no actions
        /// is appended. A null control fails validation.
        /// </summary>
        private void UpdateControlWithNewEvent(FormControl control, FormEventType eventType)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            FormEvent formEvent = control.FormControlEvents.Find(delegate (FormEvent controlEvent)
            {
                return controlEvent.EventType == eventType;
            });

            if (formEvent == null)
            {
                formEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = eventType };
                control.FormControlEvents.Add(formEvent);
            }
        }

        /// <summary>
        /// Overrides the new form's category only when the options carry a category identity with a
        /// non-empty id; otherwise the form keeps the category it already has.
        /// </summary>
        private void UpdateCategory(Form newForm, RegenerateFormOptions regenerateFormOptions)
        {
            if (regenerateFormOptions.CategoryIdentity != null && !string.IsNullOrEmpty(regenerateFormOptions.CategoryIdentity.Id))
            {
                newForm.CategoryId = regenerateFormOptions.CategoryIdentity.Id;
            }
        }
        /// <summary>
        /// Upgrades chat controls whose source format is Unknown and that have a named document
        /// source to DocumentVersionBinaryDataId. Controls with a set format, or without a named
        /// source, are left alone.
        /// </summary>
        private void UpdateGenerativeAIChatControl(Form form)
        {
            var controls = form.GetAllControlsOfForm().Where(control => control.ControlType == FormControlType.GenerativeAIChatControl);
            foreach (GenerativeAIChatControl generativeAIChatControl in controls)
            {
                if (generativeAIChatControl.SourceFormat == Model.Enumerations.AISourceFormatType.Unknown && generativeAIChatControl.DocumentSource != null && !string.IsNullOrEmpty(generativeAIChatControl.DocumentSource.Name))
                {
                    generativeAIChatControl.SourceFormat = Model.Enumerations.AISourceFormatType.DocumentVersionBinaryDataId;
                }
            }
        }

        /// <summary>
        /// Applies the same upgrade to word cloud controls, where an unset format is the enum's
        /// zero value. For example, a control with format 0 and a document source with a non-empty
        /// name becomes DocumentVersionBinaryDataId.
        /// </summary>
        private void UpdateWordCloudControl(Form form)
        {
            var controls = form.GetAllControlsOfForm().Where(control => control.ControlType == FormControlType.WordCloud);
            foreach (WordCloudControl wordCloudControl in controls)
            {
                if (wordCloudControl.SourceFormat == 0 && wordCloudControl.DocumentSource != null && !string.IsNullOrEmpty(wordCloudControl.DocumentSource.Name))
                {
                    wordCloudControl.SourceFormat = WordCloudSourceFormat.DocumentVersionBinaryDataId;
                }
            }
        }
    }
}
