/*
 * Builds the parameter descriptions that a work queue form's events use to call services and bind
 * the results to controls, plus the display settings that switch between two priority dropdowns.
 * Each event method assembles a ParameterCollection from Parameter and nested Member trees made by
 * CreateParameter and CreateMember. An input member either carries a literal in Value or names a
 * form control in Field, and the return parameter maps result properties back onto controls. The
 * methods share the buildFormData field: the work queue event reads its WorkType and
 * WorkQueueColumns, and the two field-list events read WorkType.Name. Controls link the events:
 * the field-list event fills ddlDefinitionField, the add-filter event copies that dropdown and
 * ddlOperator into tableMetaData rows, and the work queue event reads those rows back as its
 * metadata filter and writes its results into tableWorkQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// This is the class that is responsible for building activity forms that are available for presenting the user
    /// with information.
    /// </summary>
    public partial class WorkQueueFormBuilder : FormBuilder
    {
        /// <summary>
        /// This function is called to apply the settings for the show hidden settings display rule.
        /// In this case the true settings work out to hide priorities.
        /// </summary>
        private DisplaySettingCollection GetTrueDisplaySettingsForShowHidePriorityDisplayRule()
        {
            // Returned for the true outcome of the rule: ddlPriority is hidden and ddlJobPriority
            // is shown, so only one of the two priority dropdowns is visible. A new collection is
            // built on every call.
            DisplaySettingCollection trueCollection = new DisplaySettingCollection();

            trueCollection.Add(new DisplaySetting { Id = "ddlPriority", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Hidden });
            trueCollection.Add(new DisplaySetting { Id = "ddlJobPriority", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Visible });
            return trueCollection;
        }


        /// <summary>
        /// This function is called to apply the settings for the show hidden settings display rule.
        /// In this case the false settings work out to show priorities.
        /// </summary>
        private DisplaySettingCollection GetFalseDisplaySettingsForShowHidePriorityDisplayRule()
        {
            // Mirror image of the true settings: ddlPriority becomes visible and ddlJobPriority
            // hidden. Both methods refer to the same two control ids, so renaming a control means
            // changing both methods.
            DisplaySettingCollection falseCollection = new DisplaySettingCollection();

            falseCollection.Add(new DisplaySetting() { Id = "ddlPriority", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Visible });
            falseCollection.Add(new DisplaySetting() { Id = "ddlJobPriority", ControlType = FormControlType.Dropdown, Setting = DisplayRuleSetting.Hidden });
            return falseCollection;
        }


        /// <summary>
        /// This code snippet is responsible for creating the parameter collection for the get job events.
        /// </summary>
        /// <returns>The parameter collection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "This is Ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is Ok")]
        private ParameterCollection CreateGetWorkQueueEventParameters()
        {
            // The collection ends up holding three parameters in this order: the session id, the
            // activity filter input, and the return mapping.
            ParameterCollection parameters = new ParameterCollection();

            // The session id is read from session storage under SESSION_ID and passed as the
            // sessionId argument; the two field-list events begin the same way.
            Parameter sessionParameter = CreateParameter("in", "session", "SESSION_ID", "System.String", "sessionId");
            parameters.Add(sessionParameter);

            // Job Activity Filter3
            Parameter jobActivityFilter3Parameter = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityFilter3", "jobActivityFilter");
            // The filter's members use three kinds of source here: inline members carry a literal
            // in Value, form members name a control in Field, and the Priority member names a form
            // variable.
            jobActivityFilter3Parameter.Member = new MemberCollection();

            // Fixed literal of 10 for the maximum activity count; it is stored as text and typed
            // as System.Int32 by the member type.
            Member filterMaxActivitiesCountMember = CreateMember("MaxActivitiesCount", "inline", "System.Int32", "10", string.Empty);
            jobActivityFilter3Parameter.Member.Add(filterMaxActivitiesCountMember);

            Member filterUsePriorityMember = CreateMember("UsePrioritySetting", "form", "System.Int16", string.Empty, "lblUsePrioritySetting");
            jobActivityFilter3Parameter.Member.Add(filterUsePriorityMember);

            Member filterPriorityType = CreateMember("PriorityType", "form", "System.Int32", string.Empty, "ddlPriorityType");
            jobActivityFilter3Parameter.Member.Add(filterPriorityType);

            // set the filter priority from the priority form variable
            Member filterPriorityMember = CreateMember("Priority", "formvariable", "System.Int32", string.Empty, "PriorityFormVariable");
            jobActivityFilter3Parameter.Member.Add(filterPriorityMember);

            Member filterDueDateTypeMember = CreateMember("DueDateType", "form", "System.Int32", string.Empty, "ddlDueDateType");
            jobActivityFilter3Parameter.Member.Add(filterDueDateTypeMember);

            // ReturnJobIds is the fixed literal true rather than a value read from the form.
            Member filterReturnIdsMember = CreateMember("ReturnJobIds", "inline", "System.String", "true", string.Empty);
            jobActivityFilter3Parameter.Member.Add(filterReturnIdsMember);

            Member filterActivityName = CreateMember("ActivityName", "form", "System.String", string.Empty, "txtActivityName");
            jobActivityFilter3Parameter.Member.Add(filterActivityName);

            // UseCombinedWorkQueue is bound to the chkIndividualWorkQueue checkbox and passed as a
            // string.
            Member filterUseCombinedWorkQueue = CreateMember("UseCombinedWorkQueue", "form", "System.String", string.Empty, "chkIndividualWorkQueue");
            jobActivityFilter3Parameter.Member.Add(filterUseCombinedWorkQueue);

            Member filterPageDirectionMember = CreateMember("PageDirection", "form", "System.Int16", string.Empty, "txtPageDirection");
            jobActivityFilter3Parameter.Member.Add(filterPageDirectionMember);

            // Both start values are declared as nullable DateTime, unlike FirstPendingTime and
            // LastPendingTime in the return mapping, which are declared non-nullable.
            Member filterDueDateMember = CreateMember("StartDueDateTime", "form", "System.DateTime?", string.Empty, "txtStartDueDate");
            jobActivityFilter3Parameter.Member.Add(filterDueDateMember);

            Member filterPendingTimeMember = CreateMember("StartPendingTime", "form", "System.DateTime?", string.Empty, "txtStartPendingTime");
            jobActivityFilter3Parameter.Member.Add(filterPendingTimeMember);

            // Work queueDefinitionIdentity of jobActivityFilter3
            Member workQueueDefinitionParameter = CreateMember("WorkQueueDefinition", string.Empty, "Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity", string.Empty, string.Empty);
            // The definition identity is a nested member whose Id and Name sub-members are
            // literals copied from the current work type when the form is built.
            workQueueDefinitionParameter.SubMember = new MemberCollection();
            Member workQueueDefinitionName;

            // When buildFormData or its WorkType is null, the WorkQueueDefinition member is built
            // but never attached, so the filter carries no definition identity at all.
            if (buildFormData != null && buildFormData.WorkType != null)
            {
                Member id = CreateMember("Id", "inline", "System.String", buildFormData.WorkType.Id, string.Empty);
                workQueueDefinitionParameter.SubMember.Add(id);

                workQueueDefinitionName = CreateMember("Name", "inline", "System.String", buildFormData.WorkType.Name, string.Empty);
                workQueueDefinitionParameter.SubMember.Add(workQueueDefinitionName);
                jobActivityFilter3Parameter.Member.Add(workQueueDefinitionParameter);
            }

            // MetaDataFilter
            Member metaDataFilter = CreateMember("MetaDataFilter", string.Empty, "Agility.Sdk.Model.Activities.MetaDataFilter", string.Empty, string.Empty);
            // The metadata filter reads back the rows that CreateAddMetaFilterEventParameters
            // writes into tableMetaData: the operator comes from ddlFilterOperator, and the Filter
            // array is bound to the table itself.
            metaDataFilter.SubMember = new MemberCollection();

            Member filterOperator = CreateMember("FilterOperator", "form", "System.Int16", string.Empty, "ddlFilterOperator.Value");
            metaDataFilter.SubMember.Add(filterOperator);

            Member filters = CreateMember("Filter", "form", "Agility.Sdk.Model.Activities.MetaDataFilterInfo[]", string.Empty, "tableMetaData");
            filters.SubMember = new MemberCollection();

            // This MetaDataFilterInfo member serves as the element template for the Filter array;
            // its sub-members name tableMetaData columns. It is built directly rather than through
            // CreateMember and has no Name.
            Member filter = new Member();
            filter.MemberType = "Agility.Sdk.Model.Activities.MetaDataFilterInfo";
            filter.Source = string.Empty;
            filter.Value = string.Empty;
            filter.Field = string.Empty;
            filter.SubMember = new MemberCollection();

            Member name = CreateMember("Name", "form", "System.String", string.Empty, "tableMetaData.FieldId");
            filter.SubMember.Add(name);

            // OperatorValue is read from the Operator column; CreateAddMetaFilterEventParameters
            // fills both Operator and OperatorValue from ddlOperator.Value, so the two columns
            // hold the same value.
            Member @operatorValue = CreateMember("OperatorValue", "form", "System.Int16", string.Empty, "tableMetaData.Operator");
            filter.SubMember.Add(@operatorValue);

            Member filterValue = CreateMember("MetaDataValue", "form", "System.Object", string.Empty, "tableMetaData.Value");
            filter.SubMember.Add(filterValue);

            // IsMetaDataUsed reads the IsFieldUsed column, which the add-filter event sets to the
            // inline literal True for every row it adds.
            Member isFieldUsed = CreateMember("IsMetaDataUsed", "form", "System.Boolean", string.Empty, "tableMetaData.IsFieldUsed");
            filter.SubMember.Add(isFieldUsed);

            filters.SubMember.Add(filter);
            metaDataFilter.SubMember.Add(filters);
            jobActivityFilter3Parameter.Member.Add(metaDataFilter);

            parameters.Add(jobActivityFilter3Parameter);

            // Return parameter
            Parameter returnValue = CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.WorkQueue2", "Return Parameter");
            returnValue.Member = new MemberCollection();

            // jobActivitySummaryCollection
            Member jobActivitySummaryCollection = CreateMember("JobActivitySummaryCollection", "form", "Agility.Sdk.Model.Activities.JobActivitySummary2[]", string.Empty, "tableWorkQueue");
            // The collection member is always added to the result, but it gets its
            // JobActivitySummary template only when columns are configured; with null or empty
            // WorkQueueColumns it has no sub-members.
            jobActivitySummaryCollection.SubMember = new MemberCollection();

            // JobActivitySummary
            if (buildFormData != null && buildFormData.WorkQueueColumns != null && buildFormData.WorkQueueColumns.Count > 0)
            {
                // One summary template describes a row of tableWorkQueue; its sub-members map
                // properties of a result row onto columns of the table.
                Member summaryMember = CreateMember("JobActivitySummary", "form", "Agility.Sdk.Model.Activities.JobActivitySummary2", string.Empty, "tableWorkQueue");
                summaryMember.SubMember = new MemberCollection();

                // MetaDataFields
                Member workQueueFields = CreateMember("Fields", "form", "Agility.Sdk.Model.Activities.MetaDataField[]", string.Empty, string.Empty);
                workQueueFields.SubMember = new MemberCollection();

                //add the default fields to summary members
                foreach (WorkQueueColumnIdentity workQueueColumn in buildFormData.WorkQueueColumns)
                {
                    // Only columns that are both in use and default columns are handled in this
                    // loop; used non-default columns go through the definition field lookup below.
                    if (workQueueColumn.UseColumn && workQueueColumn.IsDefaultColumn && workQueueColumn.UseColumn)
                    {
                        // The member type is derived from the column's ColumnType by
                        // DataTypeConverter.
                        string member = DataTypeConverter.GetColumnDataType(workQueueColumn.ColumnType);
                        Member summaryMemberChild;
                        // Several default columns sit on nested properties of the summary, so the
                        // switch maps the column name to a property path while the table column
                        // keeps the column name. For example, ProcessName gives member name
                        // Process.Name and field tableWorkQueue.ProcessName; an unlisted name such
                        // as Foo gives Foo and tableWorkQueue.Foo.
                        switch (workQueueColumn.Name)
                        {
                            // The two SLA status columns bind to the image path of the status
                            // rather than to the status object itself.
                            case "ActivitySlaStatus":
                                summaryMemberChild = CreateMember("ActivitySlaStatus.ImagePath", "form", member, string.Empty, "tableWorkQueue." + workQueueColumn.Name);
                                break;
                            case "JobSlaStatus":
                                summaryMemberChild = CreateMember("JobSlaStatus.ImagePath", "form", member, string.Empty, "tableWorkQueue." + workQueueColumn.Name);
                                break;
                            case "NodeName":
                                summaryMemberChild = CreateMember("ActivityIdentity.ActivityName", "form", member, string.Empty, "tableWorkQueue.NodeName");
                                break;
                            case "ProcessName":
                                summaryMemberChild = CreateMember("Process.Name", "form", member, string.Empty, "tableWorkQueue." + workQueueColumn.Name);
                                break;
                            case "Version":
                                summaryMemberChild = CreateMember("Process.Version", "form", member, string.Empty, "tableWorkQueue." + workQueueColumn.Name);
                                break;
                            case "DueDate":
                                summaryMemberChild = CreateMember("DueDateTime", "form", member, string.Empty, "tableWorkQueue." + workQueueColumn.Name);
                                break;
                            case "ResourceName":
                                summaryMemberChild = CreateMember("Resource.Name", "form", member, string.Empty, "tableWorkQueue." + workQueueColumn.Name);
                                break;
                            case "CaseReference":
                                summaryMemberChild = CreateMember("AssociatedCase.CaseReference", "form", member, string.Empty, "tableWorkQueue." + workQueueColumn.Name);
                                break;
                            case "HelpText":
                                summaryMemberChild = CreateMember("Description", "form", member, string.Empty, "tableWorkQueue.HelpText");
                                break;
                            default:
                                summaryMemberChild = CreateMember(workQueueColumn.Name, "form", member, string.Empty, "tableWorkQueue." + workQueueColumn.Name);
                                break;
                        }

                        if (summaryMemberChild != null)
                        {
                            summaryMember.SubMember.Add(summaryMemberChild);
                        }
                    }
                }

                // FindAll returns a list, empty when nothing matches, of the columns that are in
                // use but are not default columns.
                List<WorkQueueColumnIdentity> nonDefaultColumns = buildFormData.WorkQueueColumns.FindAll(x => x.IsDefaultColumn == false && x.UseColumn == true);

                if (nonDefaultColumns != null && nonDefaultColumns.Count > 0)
                {
                    // Field details come from the current work type's definition. The loop walks
                    // those fields rather than the columns, so every definition field produces a
                    // MetaDataField entry, in the order returned.
                    List<WorkQueueDefinitionField> fieldDetails = GetFieldDetailsForDefinition(buildFormData.WorkType);
                    foreach (WorkQueueDefinitionField workQueueField in fieldDetails)
                    {
                        string field = string.Empty;
                        // Names are matched without regard to case. With definition fields A, B
                        // and C and one used non-default column named b, the loop adds three
                        // entries whose Value fields are empty, tableWorkQueue.b, and empty.
                        WorkQueueColumnIdentity workColumn = nonDefaultColumns.FirstOrDefault(item => string.Compare(item.Name, workQueueField.Name, StringComparison.OrdinalIgnoreCase) == 0);

                        if (workColumn != null)
                        {
                            field = "tableWorkQueue." + workColumn.Name;
                        }

                        // Each entry is an unnamed MetaDataField with a single Value sub-member; a
                        // definition field with no matching column still gets an entry, only with
                        // an empty Field.
                        Member individualMember = CreateMember(string.Empty, "form", "Agility.Sdk.Model.Activities.MetaDataField", string.Empty, string.Empty);
                        individualMember.SubMember = new MemberCollection();

                        Member individualValue = CreateMember("Value", "form", "System.Object", string.Empty, field);
                        individualMember.SubMember.Add(individualValue);

                        workQueueFields.SubMember.Add(individualMember);
                    }
                }

                //assoc file
                Member assocMember = CreateMember("AssociatedFile", "form", "System.String", string.Empty, "tableWorkQueue.AssociatedFile");
                // This member and the three after it are added to every summary template whatever
                // columns are selected, covering the associated file and the activity identity's
                // job id, embedded process count and node id.
                summaryMember.SubMember.Add(assocMember);

                //jobid
                Member jobIdMember = CreateMember("ActivityIdentity.JobId", "form", "System.String", string.Empty, "tableWorkQueue.JobId");
                summaryMember.SubMember.Add(jobIdMember);

                //EPC
                Member epcMember = CreateMember("ActivityIdentity.EmbeddedProcessCount", "form", "System.String", string.Empty, "tableWorkQueue.Epc");
                summaryMember.SubMember.Add(epcMember);

                Member sourceNodeIdMember = CreateMember("ActivityIdentity.NodeId", "form", "System.String", string.Empty, "tableWorkQueue.NodeId");
                summaryMember.SubMember.Add(sourceNodeIdMember);

                // Add work queue fields to JobActivitySummary
                if (workQueueFields.SubMember.Count > 0)
                {
                    // The Fields member is attached only when the definition loop produced
                    // entries, so it is left out when no non-default column is in use; when
                    // present it follows the fixed identity members in the template.
                    summaryMember.SubMember.Add(workQueueFields);
                }
                jobActivitySummaryCollection.SubMember.Add(summaryMember);
            }
            returnValue.Member.Add(jobActivitySummaryCollection);

            // The first and last due dates and pending times of the result are written to text
            // boxes, while the priorities and the activity count go to session storage with no
            // field named.
            Member firstDueDate = CreateMember("FirstDueDate", "form", "System.DateTime?", string.Empty, "txtFirstDueDate");
            returnValue.Member.Add(firstDueDate);
            Member firstPendingTime = CreateMember("FirstPendingTime", "form", "System.DateTime", string.Empty, "txtFirstPendingTime");
            returnValue.Member.Add(firstPendingTime);
            Member firstPriority = CreateMember("FirstPriority", "session", "System.Int32", string.Empty, string.Empty);
            returnValue.Member.Add(firstPriority);
            Member lastDueDate = CreateMember("LastDueDate", "form", "System.DateTime?", string.Empty, "txtLastDueDate");
            returnValue.Member.Add(lastDueDate);
            Member lastPendingTime = CreateMember("LastPendingTime", "form", "System.DateTime", string.Empty, "txtLastPendingTime");
            returnValue.Member.Add(lastPendingTime);
            Member lastPriority = CreateMember("LastPriority", "session", "System.Int32", string.Empty, string.Empty);
            returnValue.Member.Add(lastPriority);
            Member numberOfActivitiesObtained = CreateMember("NumberOfActivitiesObtained", "session", "System.Int32", string.Empty, string.Empty);
            returnValue.Member.Add(numberOfActivitiesObtained);

            parameters.Add(returnValue);
            return parameters;
        }


        /// <summary>
        /// This code snippet is responsible to inserting the parameter collection for the get fields for the chosen
        /// work queue definition.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is Ok")]
        private ParameterCollection CreateGetFiedsForWQDefinitionEventParameters()
        {
            ParameterCollection parameters = new ParameterCollection();

            Parameter sessionParameter = CreateParameter("in", "session", "SESSION_ID", "System.String", "sessionId");
            parameters.Add(sessionParameter);

            #region WorkQueueDefinitionIdentity
            // The definition identity is passed with only its Name, as an inline literal taken
            // from the current work type.
            Parameter workQueueDefinitionIdentityParameter = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity", "workQueueDefinitionIdentity");
            workQueueDefinitionIdentityParameter.Member = new MemberCollection();

            // buildFormData and its WorkType are dereferenced without a null check, so both must
            // be set before this method runs or a NullReferenceException is thrown here.
            Member workQueueDefinitionIdInline = CreateMember("Name", "inline", "System.String", buildFormData.WorkType.Name, string.Empty);
            workQueueDefinitionIdentityParameter.Member.Add(workQueueDefinitionIdInline);

            parameters.Add(workQueueDefinitionIdentityParameter);

            // Return parameter
            Parameter returnValue = CreateParameter("ret", "form", "ddlDefinitionField", "Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionField[]", "Return Parameter");
            // The returned array fills the ddlDefinitionField dropdown: each element's Name
            // becomes an item value and its DisplayName the item text.
            // CreateAddMetaFilterEventParameters later reads this dropdown's Value and Text, so
            // the control id has to match in both methods.
            returnValue.Member = new MemberCollection();

            Member ddlDefinitionFields = CreateMember(string.Empty, "form", "Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionField", string.Empty, "ddlDefinitionField");
            ddlDefinitionFields.SubMember = new MemberCollection();

            Member name = CreateMember("Name", "form", "System.String", string.Empty, "ddlDefinitionField.Value");
            ddlDefinitionFields.SubMember.Add(name);

            Member displayname = CreateMember("DisplayName", "form", "System.String", string.Empty, "ddlDefinitionField.Text");
            ddlDefinitionFields.SubMember.Add(displayname);

            returnValue.Member.Add(ddlDefinitionFields);

            parameters.Add(returnValue);
            #endregion

            return parameters;
        }

        /// <summary>
        /// This code snippet is responsible to inserting the parameter collection for the get fields types for the chosen
        /// work queue definition.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is Ok")]
        private ParameterCollection CreateGetFiedTypesForWQDefinitionEventParameters()
        {
            // Same shape as the field-list event, but it binds to ddlDefinitionFields and maps
            // FieldType, not DisplayName, to the item text.
            ParameterCollection parameters = new ParameterCollection();

            Parameter sessionParameter = CreateParameter("in", "session", "SESSION_ID", "System.String", "sessionId");
            parameters.Add(sessionParameter);

            #region WorkQueueDefinitionIdentity
            Parameter workQueueDefinitionIdentityParameter = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity", "workQueueDefinitionIdentity");
            workQueueDefinitionIdentityParameter.Member = new MemberCollection();

            // buildFormData.WorkType is dereferenced without a null check here as well.
            Member workQueueDefinitionIdInline = CreateMember("Name", "inline", "System.String", buildFormData.WorkType.Name, string.Empty);
            workQueueDefinitionIdentityParameter.Member.Add(workQueueDefinitionIdInline);

            parameters.Add(workQueueDefinitionIdentityParameter);

            // Return parameter
            Parameter returnValue = CreateParameter("ret", "form", "ddlDefinitionFields", "Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionField[]", "Return Parameter");
            returnValue.Member = new MemberCollection();

            Member ddlDefinitionFields = CreateMember(string.Empty, "form", "Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionField", string.Empty, "ddlDefinitionFields");
            ddlDefinitionFields.SubMember = new MemberCollection();

            Member name = CreateMember("Name", "form", "System.String", string.Empty, "ddlDefinitionFields.Value");
            ddlDefinitionFields.SubMember.Add(name);

            Member fieldTypeMember = CreateMember("FieldType", "form", "System.String", string.Empty, "ddlDefinitionFields.Text");
            ddlDefinitionFields.SubMember.Add(fieldTypeMember);

            returnValue.Member.Add(ddlDefinitionFields);

            parameters.Add(returnValue);
            #endregion

            return parameters;
        }

        #region Utility
        /// <summary>
        /// Builds a Parameter from the five given values and sets the remaining properties assigned
        /// here to empty strings, with Selection false.
        /// </summary>
        private Parameter CreateParameter(string direction, string source, string field, string fieldType, string name)
        {
            Parameter parameter = new Parameter();

            parameter.Direction = direction;
            parameter.Source = source;
            parameter.Field = field;
            parameter.DataType = fieldType;
            parameter.Name = name;
            parameter.PrelimDataType = string.Empty;

            parameter.Value = string.Empty;
            parameter.PrelimDataType = string.Empty;
            parameter.SubfieldSource = string.Empty;
            parameter.Subfield = string.Empty;
            parameter.Selection = false;

            return parameter;
        }

        /// <summary>
        /// Members come back with no SubMember collection; callers that nest members assign a new
        /// MemberCollection before adding to it.
        /// </summary>
        private Member CreateMember(string name, string source, string type, string value, string field)
        {
            return new Member
            {
                Name = name,
                Source = source,
                MemberType = type,
                Value = value,
                Field = field
            };
        }

        /// <summary>
        /// Describes the event that appends a metadata filter row: each parameter copies one value
        /// into a tableMetaData column, where Field names the target column and SubfieldSource with
        /// Subfield names where the value comes from.
        /// </summary>
        private ParameterCollection CreateAddMetaFilterEventParameters()
        {
            ParameterCollection parameters = new ParameterCollection();

            //parameter1
            Parameter parameter1 = new Parameter();
            // These parameters are built directly rather than through CreateParameter, so Name,
            // DataType and the other properties not set here keep whatever the Parameter
            // constructor gives them.
            parameter1.Direction = "in";
            parameter1.Source = "Form";
            // FieldName receives the dropdown's display text, while parameter6 puts the dropdown's
            // value into FieldId, the column the work queue filter sends as each filter's Name.
            parameter1.Field = "tableMetaData.FieldName";
            parameter1.SubfieldSource = "Form";
            parameter1.Subfield = "ddlDefinitionField.Text";
            parameter1.Value = "Value";
            parameters.Add(parameter1);

            //parameter2
            Parameter parameter2 = new Parameter();
            parameter2.Direction = "in";
            parameter2.Source = "Form";
            parameter2.Field = "tableMetaData.Operator";
            parameter2.SubfieldSource = "Form";
            parameter2.Subfield = "ddlOperator.Value";
            parameter2.Value = "Value";
            parameters.Add(parameter2);

            //parameter3
            Parameter parameter3 = new Parameter();
            parameter3.Direction = "in";
            parameter3.Source = "Form";
            parameter3.Field = "tableMetaData.Value";
            parameter3.SubfieldSource = "Form";
            parameter3.Subfield = "txtValue";
            parameter3.Value = "Value";
            parameter3.Selection = false;
            parameters.Add(parameter3);

            //parameter4
            Parameter parameter4 = new Parameter();
            parameter4.Direction = "in";
            parameter4.Source = "Form";
            parameter4.Field = "tableMetaData.IsFieldUsed";
            parameter4.SubfieldSource = "Inline";
            // Every added row is marked as used with the inline literal True instead of a value
            // read from the form.
            parameter4.Subfield = "True";
            parameter4.Value = "Value";
            parameters.Add(parameter4);

            //parameter5
            Parameter parameter5 = new Parameter();
            parameter5.Direction = "in";
            parameter5.Source = "Form";
            parameter5.Field = "tableMetaData.OperatorValue";
            parameter5.SubfieldSource = "Form";
            parameter5.Subfield = "ddlOperator.Value";
            parameter5.Value = "Value";
            parameters.Add(parameter5);

            //parameter6
            Parameter parameter6 = new Parameter();
            parameter6.Direction = "in";
            parameter6.Source = "Form";
            parameter6.Field = "tableMetaData.FieldId";
            parameter6.SubfieldSource = "Form";
            parameter6.Subfield = "ddlDefinitionField.Value";
            parameter6.Value = "Value";
            parameters.Add(parameter6);

            return parameters;
        }

        #endregion
    }
}
