/*
 * Builds pieces of a generated activity form: a single layout column with its fixed-height rows,
 * and the parameter trees for three event calls made from the form, which fetch a pending
 * activity, cancel it and complete it. All three parameter builders start from the same session
 * and job-activity-identity inputs, built with CreateParameter and CreateMember, and then differ.
 * The fetch call adds a return tree that mirrors a job activity, the complete call adds an
 * output-variable tree, and the cancel call stops after the two inputs. The variable trees are
 * read from currentActivity; a null activity or an empty list gives empty arrays, not an error.
 * Each variable's Value member binds to a form control, to a form variable or to nothing,
 * depending on its type and on whether a control is mapped for it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Forms
{
    public partial class TakeActivityFormBuilder : FormBuilder
    {
        /// <summary>
        /// Gives the form one column sized from the form. The first column gets the form width less
        /// 5, so an 800-wide form gets a 795-wide column, along with the form's height and
        /// background colour. The column is only added when the form has no columns. On a form that
        /// already has columns, a width of Width / Count is computed (800 over 2 columns gives
        /// 400), but that column is never added, so repeated calls never add a second column.
        /// </summary>
        private void AddColumnToForm(Core.Model.Forms.Form newForm)
        {
            var column = new FormColumn();

            if (newForm.Columns.Count == 0)
            {
                column.Width = newForm.Width - 5;
            }
            else
            {
                column.Width = newForm.Width / newForm.Columns.Count;
            }

            // Only multiple-column layouts also get a percentage width of 100; for other layouts
            // PercentageWidth is not set here.
            if (newForm.FormLayout == FormLayout.MultipleColumns)
            {
                column.PercentageWidth = 100;
            }

            column.Height = newForm.Height;
            column.DisplayIndex = newForm.Columns.Count;
            column.BackgroundColor = newForm.BackgroundColor;
            if (newForm.Columns.Count == 0)
            {
                newForm.Columns.Add(column);
            }
        }

        /// <summary>
        /// Brings a column up to two rows, or three when activity forms are shown in the action
        /// bar. Each call adds only the row whose index matches the current row count, so the calls
        /// must run in ascending order. On an empty column the calls for 0 and 1 each add a row; on
        /// a column that already has two rows they add nothing, and only the call for 2 can add
        /// one.
        /// </summary>
        private void AddRowsToColumn(FormColumn column)
        {
            this.AddRowIfNotExists(column, 0);
            this.AddRowIfNotExists(column, 1);
            if (GlobalSettings.ActivityFormDisplayInActionBar)
            {
                this.AddRowIfNotExists(column, 2);
            }
        }

        /// <summary>
        /// Appends one row only when the column has exactly numberOfRows rows, which makes the call
        /// idempotent: asking for row 1 on a column with 1 row adds it, and asking again finds 2
        /// rows and does nothing. The new row takes the column's width, a fixed height of 90 and a
        /// display index equal to the old row count, so indexes run 0, 1, 2 without gaps.
        /// </summary>
        private void AddRowIfNotExists(FormColumn column, int numberOfRows)
        {
            var row = new Row();
            row.DisplayIndex = column.Rows.Count;
            row.Width = column.Width;
            row.Height = 90;
            if (column.Rows.Count == numberOfRows)
            {
                column.Rows.Add(row);
            }
        }

        /// <summary>
        /// Creates one top-level event parameter from its direction, binding source, bound field,
        /// .NET type name and name. The other text properties are set to empty strings and
        /// Selection to false, so every parameter in these trees starts from the same blank state.
        /// Member is not set here; callers that need nested members assign a new MemberCollection
        /// afterwards.
        /// </summary>
        private Model.DotNet.Parameter CreateParameter(string direction, string source, string field, string fieldType, string name)
        {
            var result = new Model.DotNet.Parameter
            {
                Direction = direction,
                Source = source,
                Field = field,
                DataType = fieldType,
                Name = name,
                PrelimDataType = string.Empty,
                Value = string.Empty,
                SubfieldSource = string.Empty,
                Subfield = string.Empty,
                Selection = false
            };

            return result;
        }

        /// <summary>
        /// Creates one nested member. In this code, inline members carry a literal in value and
        /// leave field empty, while form and formvariable members leave value empty and put the
        /// control or form-variable name in field. SubMember is not set, so a caller must assign a
        /// collection before adding children.
        /// </summary>
        private Model.DotNet.Member CreateMember(string name,
            string source, string type, string value, string field)
        {
            var result = new Model.DotNet.Member
            {
                Name = name,
                Source = source,
                MemberType = type,
                Value = value,
                Field = field
            };
            return result;
        }

        /// <summary>
        /// Builds the parameters for fetching a pending activity: the session id, the job activity
        /// identity, and a return parameter that lays out the shape of the returned job activity.
        /// Only some return members are bound: the identity parts to form variables, HelpText and
        /// DueDate to form controls, and each variable's value according to its type. Members with
        /// an empty source, such as ThreadpoolId, Priority, Process and ActivityType, are declared
        /// with no binding. Input and output variables come from currentActivity, and any that
        /// IsValidVariableType rejects are skipped.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1809:AvoidExcessiveLocals",
            Justification = "This is ok")]
        private Model.DotNet.ParameterCollection CreateTakePendingActivityEventParameters()
        {
            var result = new Model.DotNet.ParameterCollection();

            // SessionId, NodeId, Epc and JobId give the form-variable names to bind; ActivityName,
            // further down, binds to a fixed form-variable name written inline instead.
            var sessionIdParameter = this.CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
            result.Add(sessionIdParameter);

            var jobActivityIdentityParameter =
                this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityIdentity", "jobActivityIdentity");
            jobActivityIdentityParameter.Member = new Model.DotNet.MemberCollection();

            var nodeIdMember = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            jobActivityIdentityParameter.Member.Add(nodeIdMember);

            var epcMember = this.CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
            jobActivityIdentityParameter.Member.Add(epcMember);

            var jobIdMember = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            jobActivityIdentityParameter.Member.Add(jobIdMember);

            var activityNameMember = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            jobActivityIdentityParameter.Member.Add(activityNameMember);

            result.Add(jobActivityIdentityParameter);

            // The return parameter uses direction ret and has no source or field of its own; only
            // its nested members carry bindings.
            var returnParameter =
                this.CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivity", "Return Parameter");
            returnParameter.Member = new Model.DotNet.MemberCollection();

            // The identity inside the return value repeats the four input members, but as new
            // Member objects. The input tree and the return tree therefore share no instances, and
            // changing one leaves the other unchanged.
            var jobActivityIdentityMember = new Model.DotNet.Member
            {
                Name = "Identity",
                MemberType = "Agility.Sdk.Model.Activities.JobActivityIdentity",
                Selection = false
            };
            jobActivityIdentityMember.SubMember = new Model.DotNet.MemberCollection();

            nodeIdMember = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            jobActivityIdentityMember.SubMember.Add(nodeIdMember);

            epcMember = this.CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
            jobActivityIdentityMember.SubMember.Add(epcMember);

            jobIdMember = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            jobActivityIdentityMember.SubMember.Add(jobIdMember);

            activityNameMember = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            jobActivityIdentityMember.SubMember.Add(activityNameMember);

            returnParameter.Member.Add(jobActivityIdentityMember);

            // Variables nest two levels deep: InputOutputVariables holds an InputVariables array
            // and an OutputVariables array, as the member type names describe.
            var inputOutputMember =
                this.CreateMember("InputOutputVariables", string.Empty, "Agility.Sdk.Model.Variables.InputOutputVariables", string.Empty, string.Empty);
            inputOutputMember.SubMember = new Model.DotNet.MemberCollection();

            var inputVariablesMember =
                this.CreateMember("InputVariables", string.Empty, "Agility.Sdk.Model.Variables.JobVariable[]", string.Empty, string.Empty);
            inputVariablesMember.SubMember = new Model.DotNet.MemberCollection();

            // A null activity, a null list or an empty list leaves InputVariables with an empty
            // SubMember collection, so the array member is still emitted.
            if (this.currentActivity != null &&
                this.currentActivity.InputVariables != null &&
                this.currentActivity.InputVariables.Count > 0)
            {
                foreach (var variable in this.currentActivity.InputVariables)
                {
                    // Variables that IsValidVariableType rejects get no entry at all, so the array
                    // holds only the accepted ones, in their original order.
                    if (!this.IsValidVariableType(variable))
                    {
                        continue;
                    }

                    // Array elements have an empty name; each element is identified by its inline
                    // Id member.
                    var variableMember = new Model.DotNet.Member
                    {
                        Name = string.Empty,
                        MemberType = "Agility.Sdk.Model.Variables.JobVariable",
                        Selection = false
                    };

                    variableMember.SubMember = new Model.DotNet.MemberCollection();

                    var variableIdMember = this.CreateMember("Id", "inline", "System.String", variable.Identity.Id, string.Empty);
                    variableMember.SubMember.Add(variableIdMember);

                    var variableTypeMember = new Model.DotNet.Member
                    {
                        Name = "VariableType",
                        MemberType = "Agility.Sdk.Model.Variables.VariableType",
                        Selection = false
                    };

                    variableTypeMember.SubMember = new Model.DotNet.MemberCollection();

                    // For DataObject the type value is the literal text DataObject. For every
                    // other type it is the enum converted with the invariant culture, which for a
                    // defined value gives its name, for example Number.
                    if (variable.VariableType == VariableType.DataObject)
                    {
                        var variableTypeValueMember = this.CreateMember("Value", "inline", "System.Int16", Convert.ToString("DataObject", CultureInfo.InvariantCulture), string.Empty);
                        variableTypeMember.SubMember.Add(variableTypeValueMember);
                    }
                    else
                    {
                        var variableTypeValueMember = this.CreateMember("Value", "inline", "System.Int16", Convert.ToString(variable.VariableType, CultureInfo.InvariantCulture), string.Empty);
                        variableTypeMember.SubMember.Add(variableTypeValueMember);
                    }

                    var variableTypeFormattedMember = this.CreateMember("FormattedAsText", "inline", "System.String", string.Empty, string.Empty);
                    variableTypeMember.SubMember.Add(variableTypeFormattedMember);

                    variableMember.SubMember.Add(variableTypeMember);

                    // The value binding is chosen in this order. A mapped control always wins,
                    // even for a Date or Number variable. Otherwise Date binds to the form
                    // variable named by the bare Id, Number to Id plus InputPostfix,
                    // RuntimeDataObject to the name from GetRumtimeDataObjectVariableName, and
                    // DataObject to the Id as rewritten below. Any other type with no mapped
                    // control gets no Value member.
                    if (this.ControlAvailableForMapping(variable))
                    {
                        // The control name is looked up by identity with InputPostfix; the output
                        // list does the same lookup with OutputPostfix.
                        var variableValueMember = this.CreateMember("Value", "form", "System.Object", string.Empty, this.GetControlNameFromDictonary(variable.Identity, InputPostfix));
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.Date)
                    {
                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, variable.Identity.Id);
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.Number)
                    {
                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, variable.Identity.Id + InputPostfix);
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.RuntimeDataObject)
                    {
                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty,
                                                                    this.GetRumtimeDataObjectVariableName(variable.Identity.Id));
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.DataObject)
                    {
                        string modifiedVariableId = variable.Identity.Id;
                        string dataObjectTableKey = string.Empty;

                        // ProcessPotentialField receives the Id by ref, and the Id as it stands
                        // after that call, not the original, is the one bound.
                        DataObjectProcessor.ProcessPotentialField(ref modifiedVariableId, ref dataObjectTableKey, variable.BaseVariableType);

                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, modifiedVariableId);
                        variableMember.SubMember.Add(variableValueMember);
                    }

                    // DisplayName is added last, so each element's members run Id, VariableType,
                    // Value (when bound), then DisplayName.
                    var variableDisplayNameMember = this.CreateMember("DisplayName", "inline", "System.String", variable.Identity.Name, string.Empty);
                    variableMember.SubMember.Add(variableDisplayNameMember);
                    inputVariablesMember.SubMember.Add(variableMember);
                }
            }

            inputOutputMember.SubMember.Add(inputVariablesMember);

            var outputVariablesMember =
                this.CreateMember("OutputVariables", string.Empty, "Agility.Sdk.Model.Variables.JobVariable[]", string.Empty, string.Empty);
            outputVariablesMember.SubMember = new Model.DotNet.MemberCollection();

            if (this.currentActivity != null &&
                this.currentActivity.OutputVariables != null &&
                this.currentActivity.OutputVariables.Count > 0)
            {
                foreach (var variable in this.currentActivity.OutputVariables)
                {
                    // The output list follows the input list's structure and filter; only the
                    // value binding below differs.
                    if (!this.IsValidVariableType(variable))
                    {
                        continue;
                    }

                    var variableMember = new Model.DotNet.Member
                    {
                        Name = string.Empty,
                        MemberType = "Agility.Sdk.Model.Variables.JobVariable",
                        Selection = false
                    };

                    variableMember.SubMember = new Model.DotNet.MemberCollection();

                    var variableIdMember = this.CreateMember("Id", "inline", "System.String", variable.Identity.Id, string.Empty);
                    variableMember.SubMember.Add(variableIdMember);

                    var variableTypeMember = new Model.DotNet.Member
                    {
                        Name = "VariableType",
                        MemberType = "Agility.Sdk.Model.Variables.VariableType",
                        Selection = false
                    };
                    variableTypeMember.SubMember = new Model.DotNet.MemberCollection();

                    if (variable.VariableType == VariableType.DataObject)
                    {
                        var variableTypeValueMember = this.CreateMember("Value", "inline", "System.Int16", Convert.ToString("DataObject", CultureInfo.InvariantCulture), string.Empty);
                        variableTypeMember.SubMember.Add(variableTypeValueMember);
                    }
                    else
                    {
                        var variableTypeValueMember = this.CreateMember("Value", "inline", "System.Int16", Convert.ToString(variable.VariableType, CultureInfo.InvariantCulture), string.Empty);
                        variableTypeMember.SubMember.Add(variableTypeValueMember);
                    }

                    var variableTypeFormattedMember = this.CreateMember("FormattedAsText", "inline", "System.String", string.Empty, string.Empty);
                    variableTypeMember.SubMember.Add(variableTypeFormattedMember);

                    variableMember.SubMember.Add(variableTypeMember);

                    // The branch order matches the input list, with two differences: the control
                    // lookup uses OutputPostfix, and a Date or Number with no mapped control binds
                    // to the bare Id, with no postfix.
                    if (this.ControlAvailableForMapping(variable))
                    {
                        var variableValueMember = this.CreateMember("Value", "form", "System.Object", string.Empty, this.GetControlNameFromDictonary(variable.Identity, OutputPostfix));
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.Date || variable.VariableType == VariableType.Number)
                    {
                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, variable.Identity.Id);
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.RuntimeDataObject)
                    {
                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty,
                                                                    this.GetRumtimeDataObjectVariableName(variable.Identity.Id));
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.DataObject)
                    {
                        string modifiedVariableId = variable.Identity.Id;
                        string dataObjectTableKey = string.Empty;

                        DataObjectProcessor.ProcessPotentialField(ref modifiedVariableId, ref dataObjectTableKey, variable.BaseVariableType);

                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, modifiedVariableId);
                        variableMember.SubMember.Add(variableValueMember);
                    }

                    var variableDisplayNameMember = this.CreateMember("DisplayName", "inline", "System.String", variable.Identity.Name, string.Empty);
                    variableMember.SubMember.Add(variableDisplayNameMember);
                    outputVariablesMember.SubMember.Add(variableMember);
                }
            }

            inputOutputMember.SubMember.Add(outputVariablesMember);

            returnParameter.Member.Add(inputOutputMember);

            // The remaining return members declare the rest of the job activity's shape. Only
            // HelpText and DueDate are bound, to the form controls labelhelptext and
            // labelDueDateValue; the others have an empty source.
            var threadpoolIdMember = this.CreateMember("ThreadpoolId", string.Empty, "System.Int16", string.Empty, string.Empty);
            returnParameter.Member.Add(threadpoolIdMember);

            var helpTextMember = this.CreateMember("HelpText", "form", "System.String", string.Empty, "labelhelptext");
            returnParameter.Member.Add(helpTextMember);

            var priorityMember = this.CreateMember("Priority", string.Empty, "System.Int16", string.Empty, string.Empty);
            returnParameter.Member.Add(priorityMember);

            var dueDateMember = this.CreateMember("DueDate", "form", "System.DateTime", string.Empty, "labelDueDateValue");
            returnParameter.Member.Add(dueDateMember);

            // Process and ActivityType are nested like the identity, but none of their leaf
            // members is bound.
            var processIdentityMember = new Model.DotNet.Member
            {
                Name = "Process",
                MemberType = "Agility.Sdk.Model.Processes.ProcessIdentity",
                Selection = false
            };
            processIdentityMember.SubMember = new Model.DotNet.MemberCollection();

            var processIdMemeber = this.CreateMember("Id", string.Empty, "System.String", string.Empty, string.Empty);
            processIdentityMember.SubMember.Add(processIdMemeber);

            var processVersionMemeber = this.CreateMember("Version", string.Empty, "System.Double", string.Empty, string.Empty);
            processIdentityMember.SubMember.Add(processVersionMemeber);

            var processNameMemeber = this.CreateMember("Name", string.Empty, "System.String", string.Empty, string.Empty);
            processIdentityMember.SubMember.Add(processNameMemeber);

            returnParameter.Member.Add(processIdentityMember);

            var activityTypeMember = new Model.DotNet.Member
            {
                Name = "ActivityType",
                MemberType = "Agility.Sdk.Model.Activities.ActivityType",
                Selection = false
            };
            activityTypeMember.SubMember = new Model.DotNet.MemberCollection();

            var activityTypeValueMember = this.CreateMember("Value", string.Empty, "System.Int16", string.Empty, string.Empty);
            activityTypeMember.SubMember.Add(activityTypeValueMember);

            returnParameter.Member.Add(activityTypeMember);

            var associatedFileMember = this.CreateMember("AssociatedFile", string.Empty, "System.String", string.Empty, string.Empty);
            returnParameter.Member.Add(associatedFileMember);

            var customDataMember = this.CreateMember("CustomData", string.Empty, "System.String", string.Empty, string.Empty);
            returnParameter.Member.Add(customDataMember);

            result.Add(returnParameter);
            return result;
        }

        /// <summary>
        /// Builds the parameters for cancelling an activity: only the session id and the job
        /// activity identity, with no return parameter and no variables, so it does not read
        /// currentActivity.
        /// </summary>
        private Model.DotNet.ParameterCollection CreateCancelActivityEventParameters()
        {
            var result = new Model.DotNet.ParameterCollection();

            var sessionIdParameter = this.CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
            result.Add(sessionIdParameter);

            var jobActivityIdentityParameter =
                this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityIdentity", "jobActivityIdentity");
            jobActivityIdentityParameter.Member = new Model.DotNet.MemberCollection();

            var nodeIdMember = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            jobActivityIdentityParameter.Member.Add(nodeIdMember);

            var epcMember = this.CreateMember("EmbeddedProcessCount", "formvariable", "Int16", string.Empty, Epc);
            jobActivityIdentityParameter.Member.Add(epcMember);

            var jobIdMember = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            jobActivityIdentityParameter.Member.Add(jobIdMember);

            var activityNameMember = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            jobActivityIdentityParameter.Member.Add(activityNameMember);

            result.Add(jobActivityIdentityParameter);

            return result;
        }
        /// <summary>
        /// Builds the parameters for completing an activity. It has the same session and identity
        /// inputs as the other calls, plus a jobActivityOutput input whose OutputVariables array
        /// holds one OutputVariable per accepted output of currentActivity. Unlike the fetch call,
        /// each element holds only an Id and a Value, with no VariableType or DisplayName. The
        /// filter is IsValidOutputVariableType, called with both flags set to true.
        /// </summary>
        private Model.DotNet.ParameterCollection CreateActivityCompleteEventParameters()
        {
            var result = new Model.DotNet.ParameterCollection();

            var sessionIdParameter = this.CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
            result.Add(sessionIdParameter);

            var jobActivityIdentityParameter =
                this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityIdentity", "jobActivityIdentity");
            jobActivityIdentityParameter.Member = new Model.DotNet.MemberCollection();

            var nodeIdMember = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            jobActivityIdentityParameter.Member.Add(nodeIdMember);

            var epcMember = this.CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
            jobActivityIdentityParameter.Member.Add(epcMember);

            var jobIdMember = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            jobActivityIdentityParameter.Member.Add(jobIdMember);

            var activityNameMember = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            jobActivityIdentityParameter.Member.Add(activityNameMember);

            result.Add(jobActivityIdentityParameter);

            // The output values travel as an input parameter of this call, with direction in, not
            // as a return value.
            var jobActivityOutputParameter =
                this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityOutput", "jobActivityOutput");
            jobActivityOutputParameter.Member = new Model.DotNet.MemberCollection();

            // OUTPUT
            var outputVariablesMember =
                this.CreateMember("OutputVariables", string.Empty, "Agility.Sdk.Model.Variables.OutputVariable[]", string.Empty, string.Empty);
            outputVariablesMember.SubMember = new Model.DotNet.MemberCollection();

            // A null activity or an empty output list still yields an empty OutputVariables array
            // inside jobActivityOutput.
            if (this.currentActivity != null &&
                this.currentActivity.OutputVariables != null &&
                this.currentActivity.OutputVariables.Count > 0)
            {
                foreach (var variable in this.currentActivity.OutputVariables)
                {
                    // Rejected outputs are skipped entirely, so the array holds only accepted
                    // variables, in list order.
                    if (!this.IsValidOutputVariableType(variable, true, true))
                    {
                        continue;
                    }

                    var variableMember = new Model.DotNet.Member
                    {
                        Name = string.Empty,
                        MemberType = "Agility.Sdk.Model.Variables.OutputVariable",
                        Selection = false
                    };

                    variableMember.SubMember = new Model.DotNet.MemberCollection();

                    var variableIdMember = this.CreateMember("Id", "inline", "System.String", variable.Identity.Id, string.Empty);
                    variableMember.SubMember.Add(variableIdMember);

                    // Number, and a Date with no control of its own, bind to a form variable named
                    // by the bare variable Id. Unlike the input list in the fetch call, Number gets
                    // no InputPostfix here.
                    if (variable.VariableType == VariableType.Number)
                    {
                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, variable.Identity.Id);
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.Date && !this.ControlAvailableForMapping(variable))
                    {
                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, variable.Identity.Id);
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.RuntimeDataObject)
                    {
                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty,
                                                                    this.GetRumtimeDataObjectVariableName(variable.Identity.Id));
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else if (variable.VariableType == VariableType.DataObject)
                    {
                        string modifiedVariableId = variable.Identity.Id;
                        string dataObjectTableKey = string.Empty;

                        DataObjectProcessor.ProcessPotentialField(ref modifiedVariableId, ref dataObjectTableKey, variable.BaseVariableType);

                        var variableValueMember = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, modifiedVariableId);
                        variableMember.SubMember.Add(variableValueMember);
                    }
                    else
                    {
                        // This branch catches every remaining case, including a Date that has a
                        // mapped control and any type not named above, and binds it to the control
                        // found by identity with OutputPostfix. Every element therefore gets a
                        // Value member. A Number never reaches this branch, even with a mapped
                        // control, because the Number check comes first.
                        var variableValueMember = this.CreateMember("Value", "form", "System.Object", string.Empty, this.GetControlNameFromDictonary(variable.Identity, OutputPostfix));
                        variableMember.SubMember.Add(variableValueMember);
                    }

                    outputVariablesMember.SubMember.Add(variableMember);
                }
            }

            // The array and the output parameter are always added, so the complete call carries
            // jobActivityOutput even when no variable passed the filter.
            jobActivityOutputParameter.Member.Add(outputVariablesMember);

            result.Add(jobActivityOutputParameter);

            return result;
        }
    }
}
