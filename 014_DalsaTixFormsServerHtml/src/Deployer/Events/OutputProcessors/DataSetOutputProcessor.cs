/*
 * Turns DataSet results returned by a .NET component call into EventOutput entries for form
 * fields, table grids and drop-downs, and tells whether a mapping targets a table or table column
 * on the form. Each ProcessOutputMapping call fetches a DataSet from the outputs through the
 * DotNetController and rewrites any byte-array columns as hex-string columns. It then either maps
 * the whole first table to one destination or walks the sub-members, emitting single-value,
 * row-count, grid and drop-down outputs. Multi-column results are row arrays whose cell order
 * matches the ColumnNames list recorded beside them. IsLastInEventBatch recurses through
 * sub-members using processors from OutputProcessorFactory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Core;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors
{
    /// <summary>
    /// Output processor for members and parameters whose value is a DataSet; only the first table
    /// of the DataSet feeds the outputs, though byte conversion covers every table.
    /// </summary>
    public class DataSetOutputProcessor : OutputProcessor
    {
        /// <summary>
        /// Member name that asks for the first table's row count instead of a column value.
        /// </summary>
        private const string ROWSRETURNED = "RowsReturned";
        /// <summary>
        /// Suffix appended to a drop-down field without dot notation to address its value part.
        /// </summary>
        private const string DROPDOWNVALUE = ".Value";
        /// <summary>
        /// Suffix appended to a drop-down field without dot notation to address its text part.
        /// </summary>
        private const string DROPDOWNTEXT = ".Text";

        /// <summary>
        /// Not used by the mapping logic itself; it is handed to OutputProcessorFactory when
        /// sub-member processors are created for the batch check.
        /// </summary>
        private bool createdInsideClassArray;

        public DataSetOutputProcessor(bool createdInsideClassArray)
        {
            ArgumentValidator.ValidateForNotNull("createdInsideClassArray", createdInsideClassArray);
            this.createdInsideClassArray = createdInsideClassArray;
        }
    
        /// <summary>
        /// A member with sub-members is handed to the class path with its own Field as the fallback
        /// name. Otherwise the DataSet stored under member.Field yields either one output that
        /// holds all columns of the first table, or a placeholder output with null data when the
        /// DataSet has no tables. A null DataSet or an empty Field adds nothing.
        /// </summary>
        public override void ProcessOutputMapping(Member member, EventOutputData eventOutputData, 
            ref object[] clrCompOutputs, DotNetController aw, int instanceIndex, string memberPath)
        {
            ArgumentValidator.ValidateForNotNull("member", member);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);
            ArgumentValidator.ValidateForNotNull("instanceIndex", instanceIndex);

            if (member.SubMember.Count > 0)
            {
                ProcessClassOutputs(member.SubMember, eventOutputData, ref clrCompOutputs, aw, member.Field);
                return;
            }

            // The local copy is what goes by reference into GetControlValue, so the caller's
            // clrCompOutputs variable is not reassigned here.
            object[] outputs = clrCompOutputs;
            if (outputs != null && !string.IsNullOrEmpty(member.Field))
            {
                DataSet ds = (DataSet) aw.GetControlValue(ref outputs, member.Field);
                // Byte-array columns are rewritten before any mapping so that every output carries
                // strings rather than raw bytes.
                bool containsValueByte = DoesDataSetContainByteColumn(ds);

                if (containsValueByte)
                {
                    ds = FormatDataSetByteColumns(ds);
                }

                if (ds != null && ds.Tables.Count > 0)
                {
                    ParameterSource parameterSource = ParameterSource.eLocal;
                    // Every named column of the first table is mapped to itself, so the output
                    // holds all columns under their own names.
                    var returnColumnCount = ProcessTableColumnsMappings(ds.Tables[0].Columns);
                    object result = BuildReturnArray(ds, returnColumnCount);
                    AddEventOutput(member.Field, result, parameterSource, eventOutputData, returnColumnCount, false);
                }
				
                // 8.5 - Null Dataset Data Issue
                // During processing - server will remove null result dataset items. Need to add dummy items so the output processing goes the same.
               if (ds != null && ds.Tables.Count == 0)
                {
                    // Keeps one output per mapped field even when the DataSet came back with no
                    // tables, so later steps see the same number of entries.
                    EventOutput emptyDsData = new EventOutput
                    {
                        Destination = member.Field,
                        OutputData = null,
                        DestinationType = ParameterSource.eLocal,
                        SelectionMode = GetSelectionMode(false)
                    };

                    eventOutputData.EventOutputs.Add(emptyDsData);
                }
            }
        }

        /// <summary>
        /// Parameters always take the class path, with parameter.Member as the sub-members and
        /// parameter.Field as the fallback name.
        /// </summary>
        public override void ProcessOutputMapping(Parameter parameter, EventOutputData eventOutputData,
            ref object[] clrCompOutputs, DotNetController aw, int instanceIndex)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);
            ArgumentValidator.ValidateForNotNull("eventOutputData", eventOutputData);
            ArgumentValidator.ValidateForNotNull("clrCompOutputs", clrCompOutputs);
            ArgumentValidator.ValidateForNotNull("DotNetController", aw);
            ArgumentValidator.ValidateForNotNull("instanceIndex", instanceIndex);

            ProcessClassOutputs(parameter.Member, eventOutputData, ref clrCompOutputs, aw, parameter.Field);
        }

        /// <summary>
        /// True when this member is mapped and its field is a table or table column on the form;
        /// otherwise the answer comes from its sub-members.
        /// </summary>
        public override bool IsLastInEventBatch(Member member, Core.Model.Forms.Form form)
        {
            ArgumentValidator.ValidateForNotNull("member", member);

            if (IsMapped(member.MemberSource) && IsMappedToTableOrTableColumn(member.Field, form))
            {
                return true;
            }
            return ProcessClassOutputs(member.SubMember, form);
        }

        /// <summary>
        /// Same rule as for members, except that the parameter must have a local source before its
        /// own field is checked.
        /// </summary>
        public override bool IsLastInEventBatch(Parameter parameter, Core.Model.Forms.Form form)
        {
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            if (parameter.ParamSource == ParameterSource.eLocal
                && IsMappedToTableOrTableColumn(parameter.Field, form))
            {
                return true;
            }

            return ProcessClassOutputs(parameter.Member, form);
        }

        /// <summary>
        /// A null collection adds no outputs.
        /// </summary>
        private void ProcessClassOutputs(MemberCollection members, EventOutputData eventOutputData,
            ref object[] clrCompOutputs, DotNetController aw, string topLevelMappedField)
        {
            if (members != null)
            {
                ProcessDataSet(clrCompOutputs, aw, members, eventOutputData, topLevelMappedField);
            }
        }

        /// <summary>
        /// Picks the lookup name, converts byte columns, then either maps the sub-members
        /// individually or, with no sub-members, maps the whole first table to the fallback name.
        /// The DataSet is disposed after its values have been copied into outputs.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "ok")]
        private void ProcessDataSet(object[] clrCompOutputs, DotNetController aw, MemberCollection members, EventOutputData eventOutputData,
            string topLevelMappedField)
        {
            if (clrCompOutputs != null)
            {
                // With sub-members, the first member that has a non-empty Field supplies the name;
                // with none, the top-level mapped field is used.
                var ds = (DataSet)aw.GetControlValue(ref clrCompOutputs,
                    members.Count > 0 ? NameToUseForDataRetrieval(members) : topLevelMappedField);
                bool containsValueByte = DoesDataSetContainByteColumn(ds);

                if (containsValueByte)
                {
                    ds = FormatDataSetByteColumns(ds);
                }

                if (ds != null)
                {
                    if (members.Count > 0)
                    {
                        ProcessMemberMappings(ds, members, eventOutputData);
                    }
                    else if (ds.Tables.Count > 0 && !string.IsNullOrEmpty(topLevelMappedField))
                    {
                        ParameterSource parameterSource = ParameterSource.eLocal;
                        var returnColumnCount = ProcessTableColumnsMappings(ds.Tables[0].Columns);
                        object result = BuildReturnArray(ds, returnColumnCount);
                        AddEventOutput(topLevelMappedField, result, parameterSource, eventOutputData, returnColumnCount, false);
                    }

                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs only when the DataSet has at least one table; a DataSet with no tables adds no
        /// outputs here. Simple mappings are emitted first, then grid and drop-down outputs.
        /// </summary>
        private void ProcessMemberMappings(DataSet ds, MemberCollection members, EventOutputData eventOutputData)
        {
            ArgumentValidator.ValidateForNotNull("members", members);

            if (ds.Tables.Count > 0)
            {
                DataTable dataTable = ds.Tables[0];
                string rows;
                DataRow dataRow;
                object columnValue;

                foreach (Member member in members)
                {
                    if (IsMapped(member.MemberSource))
                    {
                        // The row count is emitted as an invariant-culture string, so 3 rows
                        // become "3" whatever the locale.
                        if (IsRowsReturnedField(member.Name))
                        {
                            rows = dataTable.Rows.Count.ToString(CultureInfo.InvariantCulture);
                            ProcessEventOutput(member.MemberSource, member.Field, rows, eventOutputData);
                        }
                        else if (IsSimpleField(member) && dataTable.Rows.Count > 0)
                        {
                            dataRow = dataTable.Rows[0];
                            columnValue = dataRow[member.Name];
                            ProcessEventOutput(member.MemberSource, member.Field, columnValue, eventOutputData);
                        }
                    }
                }

                ProcessMultiColumnControls(members, ds, eventOutputData);
            }
        }

        /// <summary>
        /// Called only after ProcessMemberMappings has seen at least one table, so table 0 exists
        /// here. Each distinct grid and each distinct drop-down produces exactly one output.
        /// </summary>
        private void ProcessMultiColumnControls(MemberCollection members, DataSet ds, EventOutputData eventOutputData)
        {
            List<string> tableControlsToProcess = GetControlsToProcess(members, MappedControlType.Table);
            List<string> dropDownControlsToProcess = GetControlsToProcess(members, MappedControlType.DropDown);

            foreach (string controlToProcess in tableControlsToProcess)
            {
                ParameterSource parameterSource = ParameterSource.eLocal;
                // The dictionary maps grid column fields to DataSet column names; parameterSource
                // comes back as the source of the last matching member.
                var returnColumnCount = ProcessTableControlMappings(members, controlToProcess, ref parameterSource);
                object result = BuildReturnArray(ds, returnColumnCount);
                AddEventOutput(controlToProcess, result, parameterSource, eventOutputData, returnColumnCount, false);
            }

            foreach (string controlToProcess in dropDownControlsToProcess)
            {
                ParameterSource parameterSource = ParameterSource.eLocal;
                bool selectItem = false;
                var returnColumnCount = ProcessDropDownControlMappings(members, controlToProcess, ref parameterSource, ref selectItem);
                object result;
                // A drop-down that selects an item gets a single value, the first row's value of
                // the first mapped column, instead of full row arrays.
                if (selectItem && returnColumnCount.Count > 0)
                {
                    result = GetColumnValue(ds, returnColumnCount.First().Value.ToString());
                }
                else
                {
                    result = BuildReturnArray(ds, returnColumnCount);
                }
                AddEventOutput(controlToProcess, result, parameterSource, eventOutputData, returnColumnCount, selectItem);
            }
        }

        /// <summary>
        /// Because the loop returns on the first name match, the value always comes from the first
        /// row; null comes back when the table has no rows, no column has that name, or the DataSet
        /// is null.
        /// </summary>
        private object GetColumnValue(DataSet dataSet, string columnName)
        {
            if (dataSet != null)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    foreach (DataColumn dataColumn in dataSet.Tables[0].Columns)
                    {
                        if (string.Equals(columnName, dataColumn.ColumnName))
                        {
                           return dataRow.ItemArray[dataColumn.Ordinal];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Control names are the text before the first dot of each Field, listed once each in the
        /// order first seen. Drop-downs need Value "dropdown"; grid columns need a dotted Field and
        /// Value "column". Members with an empty Field are ignored.
        /// </summary>
        private List<string> GetControlsToProcess(MemberCollection members, MappedControlType controlType)
        {
            List<string> controlsToProcess = new List<string>();
            foreach (Member member in members)
            {
                if (!string.IsNullOrEmpty(member.Field))
                {
                    bool add = false;
                    if (controlType == MappedControlType.DropDown)
                    {
                        if (member.Value == "dropdown")
                        {
                            add = true;
                        }
                    }
                    else if (controlType == MappedControlType.Table)
                    {
                        if ((member.Field.IndexOf('.') > -1) && (member.Value == "column"))
                        {
                            add = true;
                        }
                    }
                    if (add)
                    {
                        string controlName = GetControlName(member.Field);
                        if (!controlsToProcess.Contains(controlName))
                        {
                            controlsToProcess.Add(controlName);
                        }
                    }
                }
            }
            return controlsToProcess;
        }

        // Process single document mappings collecting all the columns that came back for the Agility variable containing this information.
        private Dictionary<string, string> ProcessTableColumnsMappings(DataColumnCollection members)
        {
            Dictionary<string, string> columns = new Dictionary<string, string>();
            foreach (DataColumn column in members)
            {
                if (!string.IsNullOrEmpty(column.ColumnName))
                {
                    columns[column.ColumnName] = column.ColumnName;// return info in the order that it came back
                }
            }
            return columns;
        }

        // Process multi document mappings collecting all the columns that came back for the Agility table Grid that had these mappings.
        private Dictionary<string, string> ProcessTableControlMappings(MemberCollection members, string controlToProcess, ref ParameterSource paramSource)
        {
            Dictionary<string, string> columns = new Dictionary<string, string>();
            foreach (Member member in members)
            {
                if (!string.IsNullOrEmpty(member.Field) && member.Field.IndexOf('.') > -1)
                {
                    string controlName = GetControlName(member.Field);
                    if (controlName == controlToProcess)
                    {
                        // The key keeps the full dotted field so AddEventOutput can derive the
                        // grid column from it, while the value names the DataSet column to read.
                        columns[member.Field] = member.Name; // return info in the order that it came back
                        paramSource = member.MemberSource;
                    }
                }
            }
            return columns;
        }

        // Process multi document mappings collecting all the columns that came back for the Agility drop down that had these mappings.
        private Dictionary<string, string> ProcessDropDownControlMappings(MemberCollection members, string controlToProcess, ref ParameterSource paramSource, ref bool selectItem)
        {
            Dictionary<string, string> columns = new Dictionary<string, string>();
            foreach (Member member in members)
            {
                if (MemberMappedToDropDown(member) && GetControlName(member.Field) == controlToProcess)
                {
                    bool dotNotation = (member.Field.IndexOf('.') > -1);
                    // A member without dot notation, or one marked for selection, discards any
                    // entries gathered so far, so it replaces earlier mappings; dotted, unselected
                    // members add to them. Example: Field "Dd" Name "Code" gives
                    // {"Dd.Value":"Code","Dd.Text":"Code"}, then Field "Dd.Text" Name "Desc"
                    // changes the entry to {"Dd.Text":"Desc"}.
                    if (!dotNotation || member.Selection) // only use this one if there is not one identified to select.
                    {
                        columns.Clear();
                    }
                    if (!dotNotation)
                    {
                        // A selecting member maps only the value part, since a single value is
                        // looked up for it.
                        if (member.Selection)
                        {
                            var key = member.Field + DROPDOWNVALUE;
                            columns[key] = member.Name;
                        }
                        else
                        {
                            var key = member.Field + DROPDOWNVALUE;
                            var text = member.Field + DROPDOWNTEXT;
                            columns[key] = member.Name;
                            columns[text] = member.Name;
                        }
                    }
                    else
                    {
                        columns[member.Field] = member.Name; // return info in the order that it came back
                    }
                    paramSource = member.MemberSource;
                    selectItem = member.Selection;
                }
            }
            return columns;
        }

        /// <summary>
        /// Same test that GetControlsToProcess uses for drop-downs.
        /// </summary>
        private bool MemberMappedToDropDown(Member member)
        {
            if (!string.IsNullOrEmpty(member.Field) && member.Value == "dropdown")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Produces one object[] per row of the first table, with one cell per dictionary entry, in
        /// the order the dictionary enumerates its entries. AddEventOutput enumerates the same
        /// dictionary for ColumnNames, so cell positions match. Example: two rows and
        /// {"Grid.X":"Name","Grid.Y":"Age"} give [[name1,age1],[name2,age2]]. An entry whose column
        /// is not in the table leaves null in its cell, and a null DataSet returns null.
        /// </summary>
        private object[] BuildReturnArray(DataSet dataSet, Dictionary<string, string> columnNames)
        {
            object[] returnArray = null;
            if (dataSet != null)
            {
                returnArray = new Object[dataSet.Tables[0].Rows.Count];
                int rowCount = 0;
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    int count = 0;
                    object[] rowArray = new object[columnNames.Count];
                    foreach (KeyValuePair<string, string> entry in columnNames)
                    {
                        string columnName = entry.Value.ToString();
                        foreach (DataColumn col in dataSet.Tables[0].Columns)
                        {
                            if (columnName == col.ColumnName)
                            {
                                rowArray[count] = row.ItemArray[col.Ordinal];
                                break;
                            }
                        }
                        count++;
                    }

                    returnArray[rowCount] = rowArray;
                    rowCount++;
                }
            }
            return returnArray;
        }

        /// <summary>
        /// For a selecting output the destination becomes the key of the last entry, for example
        /// "Dd.Value", and no column names are set. Otherwise the destination stays outputName and
        /// ColumnNames holds GetColumnName applied to each key, in dictionary order.
        /// </summary>
        private void AddEventOutput(string outputName, object outputData, ParameterSource destination, 
            EventOutputData eventOutputData, Dictionary<string, string> requiredColumns, bool selectItem)
        {
            EventOutput eventOutput = new EventOutput();
            eventOutput.Destination = outputName;
            eventOutput.OutputData = outputData;
            eventOutput.DestinationType = destination;
            eventOutput.SelectionMode = GetSelectionMode(selectItem);
            List<String> columns = new List<string>();
            if (selectItem)
            {
                foreach (KeyValuePair<string, string> entry in requiredColumns)
                {
                    eventOutput.Destination = entry.Key.ToString();
                }
            }
            else
            {
                foreach (KeyValuePair<string, string> entry in requiredColumns)
                {
                    string controlName = GetColumnName(entry.Key.ToString());
                    columns.Add(controlName);
                }
                eventOutput.ColumnNames = columns;
            }
            eventOutputData.EventOutputs.Add(eventOutput);
        }

        /// <summary>
        /// Returns the text before the first dot, or the whole string when there is none;
        /// "Grid.Col1" gives "Grid".
        /// </summary>
        private string GetControlName(string controlName)
        {
            var controlParts = controlName.Split(new[] { '.' });
            return controlParts[0];
        }

        /// <summary>
        /// Adds a single-value output without item selection.
        /// </summary>
        private void ProcessEventOutput(ParameterSource source, string field, object objValue, EventOutputData eventOutputData)
        {
            EventOutput eventOutput = new EventOutput();
            eventOutput.DestinationType = source;
            eventOutput.Destination = field;
            eventOutput.SelectionMode = GetSelectionMode(false);
            eventOutput.OutputData = objValue;
            eventOutputData.EventOutputs.Add(eventOutput);
        }

        /// <summary>
        /// Any Value other than "dropdown" or "column" counts as a scalar field, including an empty
        /// or null Value.
        /// </summary>
        private bool IsSimpleField(Member member)
        {
            if (member.Value != "dropdown" && member.Value != "column")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive.
        /// </summary>
        private bool IsRowsReturnedField(string fieldName)
        {
            if (fieldName == ROWSRETURNED)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clone copies the schema without rows, so the byte-array columns in the copy can be
        /// retyped to string before any data goes in. Rows are then copied table by table, relying
        /// on the clone keeping the same table and column positions. Each byte array becomes
        /// uppercase hex with two digits per byte, so {0x0A, 0xFF} becomes "0AFF" and an empty
        /// array becomes an empty string. Values of other types, including DBNull, are copied
        /// unchanged.
        /// </summary>
        private DataSet FormatDataSetByteColumns(DataSet ds)
        {
            // copy the data set but convert the byte columns to string columns
            DataSet cloneDataSet = ds.Clone();
            int tableCnt = 0;
            foreach (DataTable temp in ds.Tables)
            {
                int colcnt = 0;
                foreach (DataColumn col in temp.Columns)
                {
                    if (col.DataType.ToString() == "System.Byte[]")
                    {
                        cloneDataSet.Tables[tableCnt].Columns[colcnt].DataType = System.Type.GetType("System.String");
                    }
                    colcnt++;
                }
                tableCnt++;
            }
            tableCnt = 0;
            foreach (DataTable temp in ds.Tables)
            {
                // The column count is taken from the source table, which has the same columns as
                // its clone.
                int colcnt = temp.Columns.Count;
                foreach (DataRow row in temp.Rows)
                {
                    DataRow addRow = cloneDataSet.Tables[tableCnt].NewRow();
                    for (int indx = 0; indx < colcnt; indx++)
                    {
                        if (row[indx].GetType().ToString() == "System.Byte[]")
                        {
                            string resultString = string.Empty;
                            foreach (byte temp1 in (Byte[])row[indx])
                            {
                                resultString += String.Format(CultureInfo.InvariantCulture, "{0:X2}", temp1);
                            }
                            addRow[indx] = resultString;
                        }
                        else
                        {
                            addRow[indx] = row[indx];
                        }
                    }
                    cloneDataSet.Tables[tableCnt].Rows.Add(addRow);
                }
                tableCnt++;
            }
            ds = cloneDataSet;
            return ds;
        } // FormatDataSetByteColumns();

        /// <summary>
        /// False for a null DataSet or one with no tables; the scan stops at the first byte-array
        /// column found in any table.
        /// </summary>
        private bool DoesDataSetContainByteColumn(DataSet ds)
        {
            bool containsValueByte = false;
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataTable temp in ds.Tables)
                {
                    if (temp.Columns.Count > 0)
                    {
                        foreach (DataColumn col in temp.Columns)
                        {
                            if (col.DataType.ToString() == "System.Byte[]")
                            {
                                containsValueByte = true;
                                break;
                            }
                        }
                        if (containsValueByte)
                        {
                            break;
                        }
                    }
                }
            }
            return containsValueByte;
        }

        /// <summary>
        /// Returns the first non-empty Field, or null when every member lacks one.
        /// </summary>
        private string NameToUseForDataRetrieval(MemberCollection members)
        {
            foreach (Member m in members)
            {
                if (!string.IsNullOrEmpty(m.Field))
                {
                    return m.Field;
                }
            }
            return null;
        }

        /// <summary>
        /// True as soon as any sub-member's own processor reports a table mapping; false for a null
        /// or empty collection. Each sub-member gets a processor chosen by its type and source, so
        /// nested classes are checked recursively.
        /// </summary>
        private bool ProcessClassOutputs(MemberCollection members, Core.Model.Forms.Form form)
        {
            if (members != null)
            {
                foreach (Member m in members)
                {
                    OutputProcessor op = OutputProcessorFactory.CreateOutputProcessor(m.MemberType, m.MemberSource, createdInsideClassArray);
                    if (op.IsLastInEventBatch(m, form))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects which member filter GetControlsToProcess applies.
        /// </summary>
        private enum MappedControlType
        {
            Table,
            DropDown
        }
    }
}
