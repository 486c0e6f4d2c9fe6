/*
 * Builds the on-screen controls of a take-activity form from a collection of process variables and
 * places them in one cell of that form. First it finds the process, either FormProcess or one read
 * through currentActivity.ProcessIdentity. When that process has an associated case, it merges in
 * the variables of the case's process and refines each variable's type and names. It then walks
 * the variables once and picks a control kind from each VariableType. A control is created only
 * when the form has none with the computed unique name, and each new control is added to cell1
 * with a tab index taken from controlCount. State shared across calls is the controlsNamesList
 * map, the reusable dataObjectFormBuilder field and currentActivity. The enrichment steps must run
 * before the loop, because the loop branches on the types they set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using static DalsaTix.Core.Model.GlobalSettings;
using DocumentSetProcessor = DalsaTix.Core.DocumentSet.DocumentSetProcessor;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// This class is for building form layout for take activity form by using the latest activity properties 
    /// </summary>
    public partial class TakeActivityFormBuilder : FormBuilder
    {
        /// <summary>
        /// This method creates the controls to be displayed on the take activity form
        /// </summary>
        /// <param name="takeActivityForm">Provides take activity form</param>
        /// <param name="cell1">Provides cell of the task activity form</param>
        /// <param name="controlCount">Provides number of controls</param>
        /// <param name="totalHeight">Provides a total height of the controls</param>
        /// <param name="variablesToGenerateControls">Provides variables to generate controls</param>
        /// <param name="isOutputVariable">Identifies if the variable is output variable</param>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "This is ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok for now.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "defId", Justification = "This is ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now")]
        private void CreateControls(Form takeActivityForm, Cell cell1, ref int controlCount, double totalHeight, VariableCollection variablesToGenerateControls, bool isOutputVariable)
        {
            // A null or empty collection creates nothing and leaves controlCount unchanged.
            if (variablesToGenerateControls != null && variablesToGenerateControls.Count > 0)
            {
                // One reader serves both the fallback lookup of the form's process and the lookup
                // of the associated case's process below.
                ProcessReader processReader = new ProcessReader();
                // An already assigned FormProcess takes precedence over reading the process of the
                // current activity, and process may still be null after this line.
                DalsaTix.Core.Model.Processes.Process process = FormProcess ?? processReader.GetProcess(currentActivity.ProcessIdentity, false);
                // These lookup results stay null unless the process has variables; each one is
                // checked for null and for emptiness before it is used.
                VariableSummaryCollection societalizedVariables = null;
                VariableSummaryCollection societalizedFormVariables = null;
                VariableIdentityCollection societalizedBackboneVariables = null;
                VariableSummaryCollection typedData = null;
                // Set only when an associated case exists; it is used again later for its document
                // process rules.
                DalsaTix.Core.Model.Processes.Process associatedProcess = null;

                // The case merge runs only when the process data names an associated case with a
                // non-empty CaseId.
                if (process != null && process.Data != null && process.Data.AssociatedCase != null && !string.IsNullOrEmpty(process.Data.AssociatedCase.CaseId))
                {
                    // The case id is used as the Id of a process identity, so the associated case
                    // is read as another process through the same reader.
                    ProcessIdentity callingProcessIdentity = new ProcessIdentity
                    {
                        Id = process.Data.AssociatedCase.CaseId
                    };

                    associatedProcess = processReader.GetProcess(callingProcessIdentity, false);

                    // Merging and renaming happen only when the associated process has at least
                    // one variable.
                    if (associatedProcess != null && associatedProcess.Variables != null && associatedProcess.Variables.Count > 0)
                    {
                        // Each associated variable is appended to the form process's own list, so
                        // the helpers below and the data object builder see both sets of
                        // variables.
                        foreach (var var in associatedProcess.Variables)
                        {
                            // Entries are appended as they are. If an Id exists in both lists,
                            // FirstOrDefault below finds the process's own entry first, because
                            // appended items come after it.
                            process.Variables.Add(var);
                        }

                        // The variables passed in take type, name and display name from the
                        // matching process variable, matched by Identity.Id, so the type switch
                        // below follows the process definition. For example, an incoming variable
                        // whose process entry has type Date takes the calendar branch.
                        foreach (var var in variablesToGenerateControls)
                        {
                            var tempVar = process.Variables.FirstOrDefault(item => item.Identity.Id == var.Identity.Id);
                            // Variables with no match in the merged list keep the type and names
                            // they arrived with.
                            if (tempVar != null)
                            {
                                var.VariableType = tempVar.VariableType;
                                var.Identity.Name = tempVar.Identity.Name;
                                var.Identity.DisplayName = tempVar.Identity.DisplayName;
                            }
                        }
                    }
                }

                // The four lookups run only when the process has a non-empty variable list;
                // otherwise none of the update steps below run.
                if (process != null && process.Variables != null && process.Variables.Count > 0)
                {
                    // Each helper derives a subset of the merged variable list. The results are
                    // applied to the incoming variables in a fixed order below: document-type
                    // lookup, folder-type lookup, backbone lookup, then data object fields.
                    societalizedVariables = GetDocumentTypeFieldsAndAttributes(process.Variables);
                    societalizedFormVariables = GetFolderTypeFieldsAndAttributes(process.Variables);
                    societalizedBackboneVariables = GetDataBackboneVariables(process.Variables);
                    // Unlike the other three helpers, this one receives the whole process and a
                    // true flag.
                    typedData = GetDataObjectVariableFields(process, true);
                }

                if (societalizedVariables != null && societalizedVariables.Count > 0)
                {
                    // The document-type and folder-type results are applied with a false last
                    // argument. The data object field result is applied with true.
                    UpdateVariableFieldsAndAttributeTypes(variablesToGenerateControls, societalizedVariables, false);
                }

                if (societalizedFormVariables != null && societalizedFormVariables.Count > 0)
                {
                    UpdateVariableFieldsAndAttributeTypes(variablesToGenerateControls, societalizedFormVariables, false);
                }

                if (societalizedBackboneVariables != null && societalizedBackboneVariables.Count > 0)
                {
                    // Backbone results use a separate update method because they are a
                    // VariableIdentityCollection rather than a summary collection.
                    UpdateBackboneFields(variablesToGenerateControls, societalizedBackboneVariables);
                }

                if (typedData != null && typedData.Count > 0)
                {
                    // This runs last, so its changes come after those made by the other three
                    // updates.
                    UpdateVariableFieldsAndAttributeTypes(variablesToGenerateControls, typedData, true);
                }

                // A fixed marker substring. Variable Ids that contain it get special display-name
                // handling, a 150-pixel label and, for some exact Ids, a multiline text box.
                string underscoreDocTypeDocumentContainerId = "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E";

                // Container display names are set only if at least one incoming variable Id
                // contains the marker.
                if (variablesToGenerateControls.FirstOrDefault(item => item.Identity.Id.Contains(underscoreDocTypeDocumentContainerId)) != null)
                {
                    if (process != null && process.Data != null && process.Data.DocumentProcessRules != null && process.Data.DocumentProcessRules.Count > 0)
                    {
                        // The process's own document rules are applied with a false last argument.
                        JobDocumentsProcessor.SetDocumentContainerPropertiesDisplayName(variablesToGenerateControls, process.Data.DocumentProcessRules, null, false);
                    }
                    if (associatedProcess != null && associatedProcess.Data.DocumentProcessRules != null && associatedProcess.Data.DocumentProcessRules.Count > 0)
                    {
                        // The associated process's rules are applied second, with a true last
                        // argument, so a name set there comes after one set from the process's
                        // rules.
                        JobDocumentsProcessor.SetDocumentContainerPropertiesDisplayName(variablesToGenerateControls, associatedProcess.Data.DocumentProcessRules, null, true);
                    }
                }

                // Limits the table-plus-viewer pair to the first DocumentSetDocument variable on
                // an input form. A later one of that type on the same input form matches no
                // branch, so nothing is created for it and controlCount is not advanced.
                bool webCaptureTableControlAdded = false;
                // Each variable produces at most one control, except the first input
                // DocumentSetDocument, which produces two, and data object variables, whose
                // controls come from the data object builder.
                foreach (Variable variable in variablesToGenerateControls)
                {
                    // Reset for each variable, so a control from the previous iteration never
                    // leaks into this one.
                    FormControl control = null;
                    bool isEnabled = false;
                    string typeOfField = string.Empty;
                    bool isReadOnly = false;

                    // Marks the display properties between an output form (where values can be edited by stakeholders)
                    // vs. an input form (where the form is displaying values contained in a form variable)
                    if (isOutputVariable)
                    {
                        // Output form: editable, and names end with OutputPostfix.
                        isReadOnly = false;
                        typeOfField = OutputPostfix;
                        isEnabled = true;
                    }
                    else
                    {
                        // Input form: read-only, and names end with InputPostfix. isEnabled is
                        // true in both cases, so only isReadOnly tells the two apart for most
                        // control kinds.
                        isReadOnly = true;
                        isEnabled = true;
                        typeOfField = InputPostfix;
                    }

                    // Mapping the document set form field variable name, but only for take activity forms.
                    if (process != null && process.Data != null && process.Data.HasDocumentSet && !isOutputVariable)
                    {
                        // This runs before the unique name is computed and before the type switch,
                        // so whatever the processor does to the variable is seen by both.
                        DocumentSetProcessor docSetProcessor = new DocumentSetProcessor();
                        docSetProcessor.SetDocumentSetFieldVariable(process.Data.Identity.Id, variable);
                    }

                    // Using control names list to get a unique control name and make it into a unique string.
                    string controlName = GetUniqueControlName(controlsNamesList, variable.Identity, typeOfField);

                    // Handle data object form/list view form controls
                    if (variable.VariableType == VariableType.DataObjectFormContainer)
                    {
                        // The JobVariable wraps the current variable. The data object builder is
                        // created on first use and afterwards reused by pointing it at the new
                        // variable.
                        JobVariable jobVariable = new JobVariable(variable);
                        if (dataObjectFormBuilder == null)
                        {
                            dataObjectFormBuilder = new DataObjectFormBuilder(jobVariable);
                        }
                        else
                        {
                            dataObjectFormBuilder.JobVariable = jobVariable;
                        }
                        // The builder gets the merged process variable list, including any
                        // associated case variables.
                        dataObjectFormBuilder.Variables = process.Variables;
                        // control is still null here, and controlCount and totalHeight are passed
                        // by reference, so the builder adds its own controls and advances the
                        // shared tab counter.
                        dataObjectFormBuilder.CreateControls(takeActivityForm, cell1, control, typeOfField, isReadOnly, ref controlCount, ref totalHeight);
                    }
                    else if (variable.VariableType == VariableType.DataObjectListView)
                    {
                        // List views use the same builder setup as form containers but produce a
                        // table control for the list field.
                        JobVariable jobVariable = new JobVariable(variable);
                        if (dataObjectFormBuilder == null)
                        {
                            dataObjectFormBuilder = new DataObjectFormBuilder(jobVariable);
                        }
                        else
                        {
                            dataObjectFormBuilder.JobVariable = jobVariable;
                        }
                        dataObjectFormBuilder.Variables = process.Variables;
                        dataObjectFormBuilder.CreateTableControlForListField(takeActivityForm, cell1, control, typeOfField, isReadOnly, ref controlCount, ref totalHeight);
                    }
                    else if (variable.VariableType == VariableType.Date || variable.VariableType == VariableType.DateTime)
                    {
                        // The name is recorded before the existence check, so the mapping to the
                        // variable Id is kept even when the form already holds this control.
                        controlsNamesList.Add(controlName, variable.Identity.Id);
                        // The control is created only when no control of this name exists.
                        // controlCount still advances either way, so tab indexes follow the
                        // variable's position. With a start of 0 and the second of three dates
                        // already on the form, the tab indexes used are 0 and 2.
                        if (takeActivityForm.GetFormControl(controlName) == null)
                        {
                            // The factory builds the control for this form's identity from a
                            // dispatcher code, and the result is cast to the concrete type.
                            control = (CalendarControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.DateControl, true);
                            control.Name = controlName;
                            control.Enabled = isEnabled;
                            CalendarControl calControl = control as CalendarControl;
                            // The label is built from a VariableSummary that copies the variable's
                            // identity, category, grouping, value and type.
                            calControl.Label = CreateLabel(takeActivityForm, new VariableSummary
                            {
                                Identity = variable.Identity,
                                Category = variable.Category,
                                Dynamic = variable.Dynamic,
                                Entity = variable.Entity,
                                Grouping = variable.Grouping,
                                Value = variable.Value,
                                VariableType = variable.VariableType
                            }, isOutputVariable);
                            // Labels use a fixed 150-pixel width in every branch that creates one.
                            calControl.Label.Width = 150;
                            calControl.ShowLabel = true;

                            calControl.ReadOnly = isReadOnly;
                            cell1.CellControls.Add(calControl);
                            totalHeight += calControl.Height;
                            calControl.TabIndex = controlCount;
                            // The selectable date range comes from the variable's display
                            // properties.
                            calControl.MinDate = variable.VariableDisplayProperties.MinDate;
                            calControl.MaxDate = variable.VariableDisplayProperties.MaxDate;
                            // DateTime variables and data object fields allow an empty default
                            // value. A plain Date that is not a data object field leaves
                            // AllowNulls as the factory set it.
                            if (variable.VariableType == VariableType.DateTime || variable.IsDataObjectField)
                            {
                                calControl.DefaultValue.AllowNulls = true;
                            }
                            // Custom label text replaces the generated label only when the display
                            // properties carry a non-empty VariableIdentity.Id.
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.VariableIdentity.Id))
                            {
                                calControl.Label.Text = Convert.ToString(variable.VariableDisplayProperties.LabelText, CultureInfo.InvariantCulture);
                            }
                            // Whether a time part is shown follows the display property,
                            // independent of Date versus DateTime.
                            calControl.DisplayTimeField = variable.VariableDisplayProperties.ShowTime;
                            // Layout and width are applied after all size-related settings for
                            // this control.
                            SetFormControlLayoutAndWidth(calControl, takeActivityForm.FormLayout, calControl.Width);
                        }

                        controlCount++;
                    }
                    else if (variable.VariableType == VariableType.Boolean)
                    {
                        // Boolean variables become check boxes.
                        controlsNamesList.Add(controlName, variable.Identity.Id);

                        if (takeActivityForm.GetFormControl(controlName) == null)
                        {
                            control = (CheckBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.CheckBoxControl, true);
                            control.Name = controlName;
                            // Check boxes are enabled only on output forms, unlike most other
                            // kinds, which use isEnabled (true on both form kinds).
                            control.Enabled = isOutputVariable ? true : false;
                            CheckBoxControl cbxControl = control as CheckBoxControl;
                            // A check box always starts unchecked here; no value from the variable
                            // is applied.
                            cbxControl.IsChecked = false;
                            cbxControl.Label = CreateLabel(takeActivityForm, new VariableSummary
                            {
                                Identity = variable.Identity,
                                Category = variable.Category,
                                Dynamic = variable.Dynamic,
                                Entity = variable.Entity,
                                Grouping = variable.Grouping,
                                Value = variable.Value,
                                VariableType = variable.VariableType
                            }, isOutputVariable);
                            cbxControl.Label.Width = 150;
                            cell1.CellControls.Add(cbxControl);
                            totalHeight += cbxControl.Height;
                            cbxControl.TabIndex = controlCount;
                            // The same custom-label rule as for dates applies.
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.VariableIdentity.Id))
                            {
                                cbxControl.Label.Text = Convert.ToString(variable.VariableDisplayProperties.LabelText, CultureInfo.InvariantCulture);
                            }
                            SetFormControlLayoutAndWidth(cbxControl, takeActivityForm.FormLayout, cbxControl.Width);
                        }

                        controlCount++;
                    }
                    else if (variable.VariableType == VariableType.DocumentSetDocument && !isOutputVariable && !webCaptureTableControlAdded)
                    {
                        // Used to create an embedded Web Capture control
                        webCaptureTableControlAdded = true;
                        // Takes the part of controlName before the first case-insensitive
                        // occurrence of the postfix and appends "_table" and the postfix. A name P
                        // + S + Q, where S is the postfix, becomes P + "_table" + S, so anything
                        // after S is dropped.
                        string docControlName = controlName.Substring(0, controlName.IndexOf(typeOfField, StringComparison.OrdinalIgnoreCase)) + "_table" + typeOfField;
                        // Both the table name and the viewer name map to the same variable Id.
                        controlsNamesList.Add(docControlName, variable.Identity.Id);
                        if (takeActivityForm.GetFormControl(docControlName) == null)
                        {
                            control = (TableControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.TableControl, true);
                            control.Name = docControlName;
                            control.IsAutoGenerated = true;
                            TableControl tableControl = control as TableControl;

                            // Set Hidden Value for Column.
                            foreach (TableControlColumn tblCntrlClmn in tableControl.Columns)
                            {
                                // Every column gets a fresh id, the display name "Document Id" and
                                // a width of 100 percent. The two lines after the loop then hide
                                // the first column and rename the second, so the factory's table
                                // must have at least two columns.
                                tblCntrlClmn.Identity.Id = BinaryConverter.GenerateGuid();
                                tblCntrlClmn.DisplayName = "Document Id";
                                tblCntrlClmn.PercentageWidth = 100;
                            }
                            tableControl.Columns[0].Visible = false;
                            tableControl.Columns[1].DisplayName = "File name";
                            // Layout is applied before the control is added, and the width is then
                            // forced to 300, overriding what the layout step set.
                            SetFormControlLayoutAndWidth(tableControl, takeActivityForm.FormLayout, tableControl.Width);
                            cell1.CellControls.Add(tableControl);
                            tableControl.TabIndex = controlCount;
                            control.Width = 300;

                            controlCount++;
                        }

                        // The viewer name is built the same way as the table name, with
                        // "_webCapture" in place of "_table".
                        string docWebCaptureControlName = controlName.Substring(0, controlName.IndexOf(typeOfField, StringComparison.OrdinalIgnoreCase)) + "_webCapture" + typeOfField;
                        controlsNamesList.Add(docWebCaptureControlName, variable.Identity.Id);
                        if (takeActivityForm.GetFormControl(docWebCaptureControlName) == null)
                        {
                            control = (DocumentViewerControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.DocumentViewer, true);
                            control.Name = docWebCaptureControlName;
                            control.IsAutoGenerated = true;
                            DocumentViewerControl docControl = control as DocumentViewerControl;

                            // The viewer's session id is mapped to the activity parameter named by
                            // SessionId.
                            docControl.SessionId = new MappedItem();
                            docControl.SessionId.Source = ParameterSource.Activity;
                            docControl.SessionId.Name = SessionId;
                            // Capture and editing features (upload, scan, import, delete,
                            // redaction, save, undock) are hidden. Viewing features (annotations,
                            // sizing, paging, zoom, download, print) are shown, so the viewer only
                            // displays.
                            docControl.ShowAddStickyNote = false;
                            docControl.ShowFileImport = false;
                            docControl.ShowFileUpload = false;
                            docControl.ShowScan = false;
                            docControl.ShowSelectScanner = false;
                            docControl.ShowDelete = false;
                            docControl.ShowImportToExisting = false;
                            docControl.ShowPermanentRedaction = false;
                            docControl.ShowStartScan = false;
                            docControl.ShowScanToExisting = false;
                            docControl.ShowSave = false;
                            docControl.ShowUndock = false;
                            docControl.ShowAnnotations = true;
                            docControl.ShowFullSize = true;
                            docControl.ShowBestFit = true;
                            docControl.ShowPreviousPage = true;
                            docControl.ShowNextPage = true;
                            docControl.ShowZoomIn = true;
                            docControl.ShowZoomOut = true;
                            docControl.ShowDownload = true;
                            docControl.ShowPrint = true;

                            // This viewer gets no DocumentId mapping, unlike the folder viewer
                            // below.
                            SetFormControlLayoutAndWidth(docControl, takeActivityForm.FormLayout, docControl.Width);
                            cell1.CellControls.Add(docControl);
                            docControl.TabIndex = controlCount;

                            controlCount++;
                        }
                    }


                    else if (variable.VariableType == VariableType.DocumentSetFOLDER && !isOutputVariable)
                    {
                        // Every input folder variable gets its own viewer; there is no one-time
                        // flag here as there is for documents.
                        string docWebCaptureControlName = controlName.Substring(0, controlName.IndexOf(typeOfField, StringComparison.OrdinalIgnoreCase)) + "_webCapture" + typeOfField;
                        controlsNamesList.Add(docWebCaptureControlName, variable.Identity.Id);
                        if (takeActivityForm.GetFormControl(docWebCaptureControlName) == null)
                        {
                            control = (DocumentViewerControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.DocumentViewer, true);
                            control.Name = docWebCaptureControlName;
                            control.IsAutoGenerated = true;
                            DocumentViewerControl docControl = control as DocumentViewerControl;

                            docControl.SessionId = new MappedItem();
                            docControl.SessionId.Source = ParameterSource.Activity;
                            docControl.SessionId.Name = SessionId;
                            // The document shown is taken from the activity parameter named by the
                            // variable Id plus InputPostfix.
                            docControl.DocumentId = new MappedItem();
                            docControl.DocumentId.Source = ParameterSource.Activity;
                            docControl.DocumentId.Name = variable.Identity.Id + InputPostfix;
                            // A margin of 2 on three sides and 0 on the fourth separates this
                            // viewer from its neighbours.
                            docControl.Margin = new Margin(2, 2, 2, 0);
                            // The same view-only feature set as the document viewer above.
                            docControl.ShowAddStickyNote = false;
                            docControl.ShowFileImport = false;
                            docControl.ShowFileUpload = false;
                            docControl.ShowScan = false;
                            docControl.ShowSelectScanner = false;
                            docControl.ShowDelete = false;
                            docControl.ShowImportToExisting = false;
                            docControl.ShowPermanentRedaction = false;
                            docControl.ShowStartScan = false;
                            docControl.ShowScanToExisting = false;
                            docControl.ShowSave = false;
                            docControl.ShowUndock = false;
                            docControl.ShowAnnotations = true;
                            docControl.ShowFullSize = true;
                            docControl.ShowBestFit = true;
                            docControl.ShowPreviousPage = true;
                            docControl.ShowNextPage = true;
                            docControl.ShowZoomIn = true;
                            docControl.ShowZoomOut = true;
                            docControl.ShowDownload = true;
                            docControl.ShowPrint = true;

                            SetFormControlLayoutAndWidth(docControl, takeActivityForm.FormLayout, docControl.Width);
                            cell1.CellControls.Add(docControl);
                            docControl.TabIndex = controlCount;

                            controlCount++;
                        }
                    }

                    else if (variable.VariableType == VariableType.MultiTier || variable.VariableType == VariableType.Text || variable.VariableType == VariableType.String || variable.VariableType == VariableType.DataObjectFieldText || variable.VariableType == VariableType.Combo || variable.VariableType == VariableType.DataObjectFieldFreeText || variable.VariableType == VariableType.DataObjectFormContainer)
                    {
                        // Text-like variables become either a text box or a drop-down list.
                        controlsNamesList.Add(controlName, variable.Identity.Id);
                        // The existing control, if any, is kept so that both creation paths below
                        // can skip it.
                        FormControl textBoxControl = takeActivityForm.GetFormControl(controlName);
                        if (textBoxControl == null)
                        {
                            // A text box is used unless the type is Text, String or
                            // DataObjectFieldText and the display control type is ComboBox.
                            // MultiTier, Combo and DataObjectFieldFreeText therefore always get a
                            // text box, whatever control type their display properties name.
                            if ((variable.VariableType != VariableType.Text && variable.VariableType != VariableType.String && variable.VariableType != VariableType.DataObjectFieldText) || variable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.ComboBox)
                            {
                                control = (TextBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.TextBoxControl, true);
                                control.Name = controlName;
                                TextBoxControl textControl = control as TextBoxControl;
                                // Starts as plain text; the MultiTier and UrlLink cases below
                                // change it.
                                textControl.FieldType = FieldTypesTextBox.Text;
                                textControl.Label = CreateLabel(takeActivityForm, new VariableSummary
                                {
                                    Identity = variable.Identity,
                                    Category = variable.Category,
                                    Dynamic = variable.Dynamic,
                                    Entity = variable.Entity,
                                    Grouping = variable.Grouping,
                                    Value = variable.Value,
                                    VariableType = variable.VariableType
                                }, isOutputVariable);
                                textControl.Label.Width = 150;
                                textControl.Width = 300;
                                textControl.ReadOnly = isReadOnly;
                                textControl.Enabled = isEnabled;
                                // MultiTier is shown as a money field, with optional minimum and
                                // maximum values.
                                if (variable.VariableType == VariableType.MultiTier)
                                {
                                    textControl.FieldType = FieldTypesTextBox.Money;
                                    if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MinValue))
                                    {
                                        textControl.MinValue = variable.VariableDisplayProperties.MinValue;
                                    }
                                    if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MaxValue))
                                    {
                                        textControl.MaxValue = variable.VariableDisplayProperties.MaxValue;
                                    }
                                    // The custom-label rule is applied separately for MultiTier
                                    // and for the string types, so Combo and
                                    // DataObjectFieldFreeText keep the generated label.
                                    if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.VariableIdentity.Id))
                                    {
                                        textControl.Label.Text = Convert.ToString(variable.VariableDisplayProperties.LabelText, CultureInfo.InvariantCulture);
                                    }
                                }
                                if (variable.VariableType == VariableType.Text || variable.VariableType == VariableType.String
                                    || variable.VariableType == VariableType.DataObjectFieldText)
                                {
                                    if (variable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.ComboBox)
                                    {
                                        if (variable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType == VariableControlType.TextArea)
                                        {
                                            // A text area becomes a multiline box 66 pixels high.
                                            textControl.Multiline = true;
                                            textControl.Height = 66;
                                        }
                                        // Data object text fields treat an empty entry as null;
                                        // the other string types treat it as an empty string.
                                        if (variable.VariableType == VariableType.DataObjectFieldText)
                                        {
                                            textControl.ValueWhenEmpty = null;
                                        }
                                        else
                                        {
                                            textControl.ValueWhenEmpty = string.Empty;
                                        }
                                        if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.VariableIdentity.Id))
                                        {
                                            textControl.Label.Text = Convert.ToString(variable.VariableDisplayProperties.LabelText, CultureInfo.InvariantCulture);
                                        }
                                        // A URL link display type turns the text box into a URI
                                        // field.
                                        if (variable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType == VariableControlType.UrlLink)
                                        {
                                            textControl.FieldType = FieldTypesTextBox.Uri;
                                        }
                                        // Only the string types get a Required or Optional state
                                        // here, taken from the Mandatory display setting.
                                        if (variable.VariableDisplayProperties.StringVariableDisplayProperties.Mandatory)
                                        {
                                            textControl.State = DisplayRuleSetting.Required.ToString();
                                        }
                                        else
                                        {
                                            textControl.State = DisplayRuleSetting.Optional.ToString();
                                        }
                                        // MaxLength comes from the configured maximum number of
                                        // characters.
                                        textControl.MaxLength = variable.VariableDisplayProperties.StringVariableDisplayProperties.MaxNumberOfCharacters;
                                    }
                                }
                                // Layout is applied before the label, multiline, height and margin
                                // adjustments below, so those changes come after
                                // SetFormControlLayoutAndWidth has run.
                                SetFormControlLayoutAndWidth(textControl, takeActivityForm.FormLayout, textControl.Width);
                                // Variables whose Id contains the document-container marker, and
                                // data object form containers, get a 150-pixel label.
                                if (variable.Identity.Id.Contains(underscoreDocTypeDocumentContainerId)
                                    || variable.VariableType == VariableType.DataObjectFormContainer)
                                {
                                    textControl.Label.Width = 150;
                                    // Of the marker-based Ids, only these four exact values, plus
                                    // data object form containers, get a multiline box.
                                    if (variable.Identity.Id == "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_P_D95AFEAD12084557963298168E2029A6" ||
                                        variable.Identity.Id == "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_C_D95AFEAD12084557963298168E2029A6" ||
                                        variable.Identity.Id == "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_P_83D02A7CF0A94EC6B8D0CB311CC46748" ||
                                        variable.Identity.Id == "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_C_83D02A7CF0A94EC6B8D0CB311CC46748" ||
                                        variable.VariableType == VariableType.DataObjectFormContainer)
                                    {
                                        textControl.Multiline = true;
                                    }
                                }
                                if (variable.VariableType == VariableType.DataObjectFormContainer)
                                {
                                    // Data object form containers get a 150-pixel-high box and a
                                    // wider bottom margin.
                                    textControl.Height = 150;
                                    textControl.Margin = new Margin(0, 2, 2, 12);
                                }
                                cell1.CellControls.Add(textControl);
                                // The tab index is assigned after the control is added to the
                                // cell.
                                totalHeight += textControl.Height;
                                textControl.TabIndex = controlCount;
                            }
                            else if (variable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType == VariableControlType.ComboBox && textBoxControl == null)
                            {
                                // The ComboBox case on Text, String or DataObjectFieldText becomes
                                // a drop-down list.
                                control = (DropDownListControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.DropDownListControl, true);
                                control.Name = controlName;

                                DropDownListControl dropDownControl = control as DropDownListControl;
                                dropDownControl.Label = CreateLabel(takeActivityForm, new VariableSummary
                                {
                                    Identity = variable.Identity,
                                    Category = variable.Category,
                                    Dynamic = variable.Dynamic,
                                    Entity = variable.Entity,
                                    Grouping = variable.Grouping,
                                    Value = variable.Value,
                                    VariableType = variable.VariableType
                                }, isOutputVariable);
                                dropDownControl.Label.Width = 150;
                                dropDownControl.Width = 300;
                                dropDownControl.ReadOnly = isReadOnly;
                                dropDownControl.Enabled = isEnabled;
                                // Unlike the text box, the drop-down sets ShowLabel explicitly.
                                dropDownControl.ShowLabel = true;

                                // Adding display properties for drop down control
                                SetDisplayPropertiesForDropDown(variable.VariableDisplayProperties, dropDownControl);
                                // In this branch the tab index is set before the control is added
                                // to the cell, and layout is applied last.
                                dropDownControl.TabIndex = controlCount;
                                cell1.CellControls.Add(dropDownControl);
                                totalHeight += dropDownControl.Height;
                                SetFormControlLayoutAndWidth(dropDownControl, takeActivityForm.FormLayout, dropDownControl.Width);
                            }
                        }
                        // The counter advances for every variable in this branch, whether or not a
                        // control was created.
                        controlCount++;
                    }
                    else if (variable.VariableType == VariableType.Integer)
                    {
                        // Integer variables become number text boxes.
                        controlsNamesList.Add(controlName, variable.Identity.Id);
                        if (takeActivityForm.GetFormControl(controlName) == null)
                        {
                            control = (TextBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.TextBoxControl, true);
                            control.Name = controlName;
                            TextBoxControl textControl = control as TextBoxControl;
                            textControl.FieldType = FieldTypesTextBox.Number;
                            textControl.Label = CreateLabel(takeActivityForm, new VariableSummary
                            {
                                Identity = variable.Identity,
                                Category = variable.Category,
                                Dynamic = variable.Dynamic,
                                Entity = variable.Entity,
                                Grouping = variable.Grouping,
                                Value = variable.Value,
                                VariableType = variable.VariableType
                            }, isOutputVariable);
                            textControl.Label.Width = 150;
                            textControl.Width = 300;
                            textControl.ReadOnly = isReadOnly;
                            textControl.Enabled = isEnabled;
                            // Decimals are allowed unless the variable's precision is 0. A
                            // precision of 0 gives a whole-number field, and a precision of 2
                            // allows two decimal places.
                            textControl.AllowDecimals = true;
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MinValue))
                            {
                                textControl.MinValue = variable.VariableDisplayProperties.MinValue;
                            }
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MaxValue))
                            {
                                textControl.MaxValue = variable.VariableDisplayProperties.MaxValue;
                            }
                            textControl.DecimalPrecision = variable.VariableDisplayProperties.DecimalPrecision;
                            if (variable.VariableDisplayProperties.DecimalPrecision == 0)
                            {
                                textControl.AllowDecimals = false;
                            }
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.VariableIdentity.Id))
                            {
                                textControl.Label.Text = Convert.ToString(variable.VariableDisplayProperties.LabelText, CultureInfo.InvariantCulture);
                            }
                            cell1.CellControls.Add(textControl);
                            totalHeight += textControl.Height;
                            textControl.TabIndex = controlCount;
                            // On output forms the field is always Required. On input forms it is
                            // Required only when the string display properties mark it Mandatory.
                            textControl.State = isOutputVariable ? DisplayRuleSetting.Required.ToString() :
                                variable.VariableDisplayProperties.StringVariableDisplayProperties.Mandatory ?
                                DisplayRuleSetting.Required.ToString() : DisplayRuleSetting.Optional.ToString();
                            // The field type is set to Number again just before layout, after all
                            // other settings.
                            textControl.FieldType = FieldTypesTextBox.Number;
                            SetFormControlLayoutAndWidth(textControl, takeActivityForm.FormLayout, textControl.Width);
                        }
                        controlCount++;
                    }
                    else if (variable.VariableType == VariableType.Decimal
                        || variable.VariableType == VariableType.Double
                        || variable.VariableType == VariableType.Float)
                    {
                        // Decimal, Double and Float variables share one decimal text box setup.
                        controlsNamesList.Add(controlName, variable.Identity.Id);
                        if (takeActivityForm.GetFormControl(controlName) == null)
                        {
                            control = (TextBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.TextBoxControl, true);
                            control.Name = controlName;
                            TextBoxControl textControl = control as TextBoxControl;
                            textControl.FieldType = FieldTypesTextBox.Decimal;
                            textControl.Label = CreateLabel(takeActivityForm, new VariableSummary
                            {
                                Identity = variable.Identity,
                                Category = variable.Category,
                                Dynamic = variable.Dynamic,
                                Entity = variable.Entity,
                                Grouping = variable.Grouping,
                                Value = variable.Value,
                                VariableType = variable.VariableType
                            }, isOutputVariable);
                            textControl.Label.Width = 150;
                            textControl.Width = 300;
                            textControl.ReadOnly = isReadOnly;
                            textControl.Enabled = isEnabled;
                            cell1.CellControls.Add(textControl);
                            totalHeight += textControl.Height;
                            textControl.TabIndex = controlCount;
                            textControl.State = isOutputVariable ? DisplayRuleSetting.Required.ToString() :
                                variable.VariableDisplayProperties.StringVariableDisplayProperties.Mandatory ?
                                DisplayRuleSetting.Required.ToString() : DisplayRuleSetting.Optional.ToString();
                            // Data object fields are always Optional, overriding the state set
                            // just above.
                            if (variable.IsDataObjectField)
                            {
                                textControl.State = DisplayRuleSetting.Optional.ToString();
                            }
                            textControl.FieldType = FieldTypesTextBox.Decimal;
                            textControl.AllowDecimals = true;
                            // A precision of 2 is set first and then replaced by the variable's
                            // own precision a few lines later.
                            textControl.DecimalPrecision = 2;
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MinValue))
                            {
                                textControl.MinValue = variable.VariableDisplayProperties.MinValue;
                            }
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MaxValue))
                            {
                                textControl.MaxValue = variable.VariableDisplayProperties.MaxValue;
                            }

                            //SMIDGE-622 - The textbox control needs to display the control only with the precision set for the variable
                            textControl.DecimalPrecision = variable.VariableDisplayProperties.DecimalPrecision;
                            // A variable precision of 0 turns decimals off even for a decimal
                            // field.
                            if (variable.VariableDisplayProperties.DecimalPrecision == 0)
                            {
                                textControl.AllowDecimals = false;
                            }
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.VariableIdentity.Id))
                            {
                                textControl.Label.Text = Convert.ToString(variable.VariableDisplayProperties.LabelText, CultureInfo.InvariantCulture);
                            }
                            SetFormControlLayoutAndWidth(textControl, takeActivityForm.FormLayout, textControl.Width);
                        }
                        controlCount++;
                    }
                    else if (variable.VariableType == VariableType.Money || variable.VariableType == VariableType.Realtime)
                    {
                        // Money and Realtime variables become money text boxes.
                        controlsNamesList.Add(controlName, variable.Identity.Id);
                        if (takeActivityForm.GetFormControl(controlName) == null)
                        {
                            control = (TextBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.TextBoxControl, true);
                            control.Name = controlName;
                            TextBoxControl textControl = control as TextBoxControl;
                            textControl.FieldType = FieldTypesTextBox.Money;
                            textControl.Label = CreateLabel(takeActivityForm, new VariableSummary
                            {
                                Identity = variable.Identity,
                                Category = variable.Category,
                                Dynamic = variable.Dynamic,
                                Entity = variable.Entity,
                                Grouping = variable.Grouping,
                                Value = variable.Value,
                                VariableType = variable.VariableType
                            }, isOutputVariable);
                            textControl.Label.Width = 150;
                            textControl.Width = 300;
                            textControl.ReadOnly = isReadOnly;
                            textControl.Enabled = isEnabled;
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MinValue))
                            {
                                textControl.MinValue = variable.VariableDisplayProperties.MinValue;
                            }
                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MaxValue))
                            {
                                textControl.MaxValue = variable.VariableDisplayProperties.MaxValue;
                            }

                            // A marker-containing Id gets the same 150-pixel label width set
                            // earlier in this branch.
                            if (variable.Identity.Id.Contains(underscoreDocTypeDocumentContainerId))
                            {
                                textControl.Label.Width = 150;
                            }

                            if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.VariableIdentity.Id))
                            {
                                textControl.Label.Text = Convert.ToString(variable.VariableDisplayProperties.LabelText, CultureInfo.InvariantCulture);
                            }
                            cell1.CellControls.Add(textControl);
                            totalHeight += textControl.Height;
                            textControl.TabIndex = controlCount;
                            // The Required or Optional state follows the same output-or-mandatory
                            // rule as for integers.
                            textControl.State = isOutputVariable ? DisplayRuleSetting.Required.ToString() :
                                variable.VariableDisplayProperties.StringVariableDisplayProperties.Mandatory ?
                                DisplayRuleSetting.Required.ToString() : DisplayRuleSetting.Optional.ToString();
                            textControl.FieldType = FieldTypesTextBox.Money;
                            SetFormControlLayoutAndWidth(textControl, takeActivityForm.FormLayout, textControl.Width);
                        }
                        controlCount++;
                    }
                    else if (variable.VariableType == VariableType.Inset)
                    {
                        // Inset variables become entity instance controls.
                        controlsNamesList.Add(controlName, variable.Identity.Id);
                        if (takeActivityForm.GetFormControl(controlName) == null)
                        {
                            control = (EntityInstanceControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.EntityInstanceControl, true);
                            control.Name = controlName;
                            control.Enabled = isEnabled;
                            EntityInstanceControl entityControl = control as EntityInstanceControl;
                            // Adding, deleting and updating entity instances follow isEnabled.
                            entityControl.AllowAdd = isEnabled;
                            entityControl.AllowDelete = isEnabled;
                            entityControl.AllowUpdate = isEnabled;
                            var variableToBindControl = variablesToGenerateControls.FirstOrDefault(x => x.Identity.Id == variable.Identity.Id);
                            // The entity control takes its session id from the page, while the
                            // viewers take theirs from the activity.
                            entityControl.SessionId.Source = ParameterSource.Page;
                            entityControl.SessionId.Name = SessionId;
                            // The entity definition id is resolved from the variable Id and the
                            // current activity's process identity.
                            entityControl.EntityDefinitionID.ID = GetEntityDefinitionId(variableToBindControl.Identity.Id, currentActivity.ProcessIdentity);
                            // Entity and checklist controls use the advanced layout helper rather
                            // than the form control helper.
                            SetAdvancedControlLayoutAndWidth(entityControl, takeActivityForm.FormLayout, entityControl.Width);
                            cell1.CellControls.Add(entityControl);
                            totalHeight += entityControl.Height;
                            entityControl.TabIndex = controlCount;
                        }
                        controlCount++;
                    }
                    else
                    {
                        // Types not matched above land here, including document set types on
                        // output forms.
                        if (isOutputVariable)
                        {
                            // On output forms, document set documents and folders get a file
                            // upload control instead of a viewer.
                            if (variable.VariableType == VariableType.DocumentSetDocument ||
                                variable.VariableType == VariableType.DocumentSetFOLDER)
                            {
                                controlsNamesList.Add(controlName, variable.Identity.Id);
                                if (takeActivityForm.GetFormControl(controlName) == null)
                                {
                                    control = (FileUploadControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.FileUpload, true);
                                    control.Name = controlName;
                                    control.IsAutoGenerated = true;
                                    FileUploadControl fileUploadControl = control as FileUploadControl;
                                    fileUploadControl.Label = CreateLabel(takeActivityForm, new VariableSummary
                                    {
                                        Identity = variable.Identity,
                                        Category = variable.Category,
                                        Dynamic = variable.Dynamic,
                                        Entity = variable.Entity,
                                        Grouping = variable.Grouping,
                                        Value = variable.Value,
                                        VariableType = variable.VariableType
                                    }, isOutputVariable);
                                    // The upload control's height is counted before its other
                                    // properties are set.
                                    totalHeight += fileUploadControl.Height;
                                    fileUploadControl.ShowLabel = true;
                                    fileUploadControl.ShowButton = true;
                                    // The browse button is created from the form identity and
                                    // bound to the upload control's name.
                                    fileUploadControl.Button = CreateBrowseButton(takeActivityForm.FormIdentity, fileUploadControl.Name);
                                    // Uploaded files are stored in the repository.
                                    fileUploadControl.StoreInRepository = true;

                                    //Navigate to the server settings and grab the toggle
                                    if (ServerSettings.ServerEntity.RequireSessionIdForUploadControl)
                                    {
                                        // When the server setting requires it, the upload control
                                        // takes its session id from the page parameter
                                        // "SESSION_ID".
                                        fileUploadControl.SessionId = new MappedItem();
                                        fileUploadControl.SessionId.Name = "SESSION_ID";
                                        fileUploadControl.SessionId.Source = ParameterSource.Page;
                                    }

                                    if (variable.VariableType == VariableType.DocumentSetDocument)
                                    {
                                        // Documents allow several files, and the upload target
                                        // folder is the activity parameter named by the variable
                                        // Id.
                                        fileUploadControl.MultiSelect = true;
                                        fileUploadControl.FolderLocation = new MappedItem();
                                        fileUploadControl.FolderLocation.Name = variable.Identity.Id;
                                        fileUploadControl.FolderLocation.Source = ParameterSource.Activity;
                                    }
                                    else if (variable.VariableType == VariableType.DocumentSetFOLDER)
                                    {
                                        // Folders allow a single file, mapped to the activity
                                        // parameter named by the variable Id as a document id.
                                        fileUploadControl.MultiSelect = false;
                                        fileUploadControl.DocumentId = new MappedItem();
                                        fileUploadControl.DocumentId.Name = variable.Identity.Id;
                                        fileUploadControl.DocumentId.Source = ParameterSource.Activity;
                                    }

                                    SetFormControlLayoutAndWidth(fileUploadControl, takeActivityForm.FormLayout, fileUploadControl.Width);
                                    cell1.CellControls.Add(fileUploadControl);
                                    fileUploadControl.TabIndex = controlCount;
                                    // The width is forced to 300 after layout, as for the document
                                    // table.
                                    control.Width = 300;
                                }
                            }
                        }

                        // This check is a separate if rather than an else, so it runs for every
                        // type not matched earlier. Only a Checklist variable passes it, and any
                        // type that still matches nothing gets no control and no counter change.
                        if (variable.VariableType == VariableType.Checklist)
                        {
                            controlsNamesList.Add(controlName, variable.Identity.Id);
                            if (takeActivityForm.GetFormControl(controlName) == null)
                            {
                                control = (ChecklistControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormsDispatcherCodes.ChecklistControl, true);
                                control.Name = controlName;
                                // Checklists, like check boxes, are enabled only on output forms.
                                control.Enabled = isOutputVariable ? true : false;
                                ChecklistControl checkControl = control as ChecklistControl;
                                cell1.CellControls.Add(checkControl);
                                totalHeight += checkControl.Height;
                                checkControl.TabIndex = controlCount;
                                // Layout is applied after the control is added and given its tab
                                // index.
                                SetAdvancedControlLayoutAndWidth(checkControl, takeActivityForm.FormLayout, checkControl.Width);
                            }
                            // The counter advances for each checklist variable, whether or not a
                            // control was created.
                            controlCount++;
                        }
                    }
                }
            }
        }
    }
}
