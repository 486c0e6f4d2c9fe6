/*
 * Converts form event inputs into typed values, runs a server-side .NET method through a
 * DotNetController, and maps the method's results back onto event inputs. Callers read single
 * values, one-column lists or tables from EventInputData, each found by input name and selection
 * mode. ExecuteEvent stores the ServerEventInfo it runs, and ProcessOutput later reads that stored
 * ParameterXml to learn the output parameters, so ProcessOutput must follow ExecuteEvent on the
 * same instance. UpdateInputDataCollection then copies each EventOutput into the matching inputs,
 * through dropdown, direct-name or capture-field handling.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core;
using DalsaTix.Core.Das;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    public class ServerEventExecutor
    {
        /// <summary>
        /// Created once per executor and used both to run the component and by every output
        /// processor in ProcessOutput.
        /// </summary>
        private DotNetController dotNetController;

        /// <summary>
        /// Set by ExecuteEvent and read by GetOutputParameterCollection; it stays null until
        /// ExecuteEvent has been called on this instance.
        /// </summary>
        private ServerEventInfo eventExecutionInfo;

        public ServerEventExecutor()
        {
            dotNetController = new DotNetController();
        }

        /// <summary>
        /// Returns the first input whose name and selection mode both match, converted to fieldType
        /// by GetParameterValue, or null when none matches. Only the conversion is inside the try,
        /// so a failure there is logged through ExceptionHandler and rethrown as an
        /// InvalidFieldParameter user exception that carries the raw value and the type name.
        /// </summary>
        public object GetInputValue(string eventInputName, string fieldType, EventInputData inputData, SelectionMode selectionMode)
        {
            ArgumentValidator.ValidateForNotNull("eventInputName", eventInputName);
            ArgumentValidator.ValidateForNotNull("fieldType", fieldType);
            ArgumentValidator.ValidateForNotNull("inputData", inputData);

            foreach (EventInput eventInput in inputData.EventInputs)
            {
                try
                {
                    // An input with the right name but a different selection mode is skipped.
                    if (eventInput.Name == eventInputName && selectionMode == eventInput.SelectionMode)
                    {
                        return GetParameterValue(fieldType, eventInput.InputData, eventInput.IsNullable);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ProcessException(ex);
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFieldParameter, ex, eventInput.InputData, fieldType);
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a one-column list from every matching input. The column name is the part after
        /// the dot in the input name, and the element type is fieldType with any [] and System.
        /// removed. Each element becomes its own row, so input "Orders.Id" with fieldType
        /// "System.Int32[]" and data {"1","2"} gives two rows whose Id cells hold 1 and 2.
        /// </summary>
        public ListData GetColumnData(string eventInputName, string fieldType, EventInputData inputData, SelectionMode selectionMode)
        {
            ArgumentValidator.ValidateForNotNull("eventInputName", eventInputName);
            ArgumentValidator.ValidateForNotNull("fieldType", fieldType);
            ArgumentValidator.ValidateForNotNull("inputData", inputData);

            ListData listData = new ListData();

            foreach (EventInput eventInput in inputData.EventInputs)
            {
                if (eventInput.Name == eventInputName && selectionMode == eventInput.SelectionMode)
                {
                    string columnName = GetColumnName(eventInput.Name);
                    string type = GetArrayType(fieldType);
                    object[] inputArray = null;
                    // A null InputData adds no rows, and a single non-array value is wrapped so
                    // that it becomes one row.
                    if (eventInput.InputData != null)
                    {
                        if (!eventInput.InputData.GetType().IsArray)
                        {
                            inputArray = new[] { eventInput.InputData };
                        }
                        else
                        {
                            inputArray = (object[])eventInput.InputData;
                        }
                    }

                    if (inputArray != null)
                    {
                        foreach (object columnData in inputArray)
                        {
                            listData.CreateRow();
                            listData.AddCell(columnName, GetParameterValue(type, columnData, eventInput.IsNullable));
                        }
                    }
                }
            }

            return listData;
        }
        /// <summary>
        /// Copies the jagged rows of the matching input into a ListData, naming cells by position
        /// from columnNames with no type conversion. columnNames must hold at least as many entries
        /// as the longest row has cells; null rows are skipped and a null InputData yields an empty
        /// list.
        /// </summary>
        public ListData GetTableData(string eventInputName, EventInputData inputData, List<string> columnNames, SelectionMode selectionMode)
        {
            ArgumentValidator.ValidateForNotNull("eventInputName", eventInputName);
            ArgumentValidator.ValidateForNotNull("inputData", inputData);
            ArgumentValidator.ValidateForNotNull("columnNames", columnNames);

            ListData listData = new ListData();

            foreach (EventInput eventInput in inputData.EventInputs)
            {
                if (eventInput.Name == eventInputName && selectionMode == eventInput.SelectionMode)
                {
                    // The cast requires InputData to be null or an object[], and the loop below
                    // casts each of its elements to an object[] row.
                    object[] rows = ((object[])eventInput.InputData);
                    if (rows != null)
                    {
                        foreach (object[] row in rows)
                        {
                            if (row != null)
                            {
                                listData.CreateRow();
                                int i = 0;
                                foreach (object cellData in row)
                                {
                                    listData.AddCell(columnNames[i], cellData);
                                    i++;
                                }
                            }
                        }
                    }
                }
            }

            return listData;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Get this to build for now.")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "Pass exception up")]
        public object ExecuteEvent(ServerEventInfo eventInfo)
        {
            object output = null;
            // Assigned before validation, so even a null eventInfo replaces the previously stored
            // info.
            eventExecutionInfo = eventInfo;
            try
            {
                ArgumentValidator.ValidateForNotNull("eventInfo", eventInfo);

                // AssemblyLocation is an enumeration and is passed as its short value.
                dotNetController.ExecuteClrComponent2(
                    eventInfo.UseDefaultProxy,
                    (short)eventInfo.AssemblyLocation,
                    eventInfo.AssemblyName,
                    eventInfo.ClassName,
                    eventInfo.MethodName,
                    eventInfo.ParameterXml,
                    eventInfo.DuplicateMethodNo,
                    eventInfo.PropertyInfo,
                    eventInfo.CLRCompInputs,
                    ref output,
                    0);

                return output;
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Treats eventOutput as the object[] returned by ExecuteEvent. For each Out parameter
        /// declared in the stored ParameterXml, in declaration order, a processor chosen by the
        /// parameter's data type and source adds its mapping to the result. A null eventOutput
        /// gives an empty EventOutputData without parsing the XML.
        /// </summary>
        public EventOutputData ProcessOutput(object eventOutput)
        {
            EventOutputData eventOutputData = new EventOutputData();

            object[] eventOutputArray = (object[])eventOutput;

            if (eventOutputArray != null)
            {
                var outputCollection = GetOutputParameterCollection();
                foreach (Parameter parameter in outputCollection)
                {
                    var outputProcessor = OutputProcessorFactory.CreateOutputProcessor(parameter.DataType, parameter.ParamSource, false);
                    // The array is passed by reference, so a processor can replace it and later
                    // processors then see the replacement.
                    outputProcessor.ProcessOutputMapping(parameter, eventOutputData, ref eventOutputArray, dotNetController, 0);
                }
            }

            return eventOutputData;
        }

        /// <summary>
        /// Scan client output uses the same single-destination mapping as ProcessOutputAsObject.
        /// </summary>
        public EventOutputData ProcessScanClientOutput(object eventOutput)
        {
            return ProcessOutputAsObject(eventOutput);
        }

        /// <summary>
        /// Expects the first array element to be a two-dimensional array and reads only its first
        /// row: column 0 gives the destination name and column 2 the data. It yields at most one
        /// output, marked with an Undefined source and SingleRow. Null or empty input, or a null
        /// destination, gives an empty result. Because ColumnNames is left unset,
        /// UpdateInputDataCollection applies this output through the name or capture-field branches
        /// rather than the dropdown branch.
        /// </summary>
        public EventOutputData ProcessOutputAsObject(object eventOutput)
        {
            EventOutputData eventOutputData = new EventOutputData();
            var eventOutputArray = (object[])eventOutput;

            if (eventOutputArray != null && eventOutputArray.Length > 0)
            {
                var destinationOutputArray = (object[,])eventOutputArray[0];

                if (destinationOutputArray[0, 0] != null)
                {
                    EventOutput eventOutputParameter = new EventOutput();
                    eventOutputParameter.Destination = destinationOutputArray[0, 0].ToString();
                    eventOutputParameter.DestinationType = ParameterSource.Undefined;
                    eventOutputParameter.OutputData = destinationOutputArray[0, 2];
                    eventOutputParameter.SelectionMode = SelectionMode.SingleRow;
                    eventOutputData.EventOutputs.Add(eventOutputParameter);
                }
            }

            return eventOutputData;
        }

        /// <summary>
        /// For every input in every input data, each output is tried in turn, so when several
        /// outputs write the same input the last assignment stays. formType arrives as a short and
        /// is cast to FormType, which decides between folder and document fields for capture data.
        /// </summary>
        public void UpdateInputDataCollection(EventInputDataCollection inputs, EventOutputData output, short formType)
        {
            ArgumentValidator.ValidateForNotNull("inputs", inputs);
            ArgumentValidator.ValidateForNotNull("output", output);
            foreach (EventInputData inputData in inputs)
            {
                foreach (EventInput eventInput in inputData.EventInputs)
                {
                    foreach (EventOutput eventOutout in output.EventOutputs)
                    {
                        GetEventInputData(eventOutout, eventInput, (FormType)formType);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one output to one input only when the input's source equals the output's
        /// destination type. Outputs with column names and an Undefined type go to dropdown
        /// mapping. Otherwise an exact name match copies the output data as it is, and any other
        /// non-null output is searched for capture fields; eventInput is changed in place.
        /// </summary>
        private void GetEventInputData(EventOutput eventOutout, EventInput eventInput, FormType formType)
        {
            if (eventInput.Source == eventOutout.DestinationType)
            {
                if (eventOutout.ColumnNames != null && eventOutout.DestinationType == ParameterSource.Undefined)
                {
                    GetDropdownValue(eventOutout, eventInput);
                }
                else if (eventInput.Name == eventOutout.Destination)
                {
                    eventInput.InputData = eventOutout.OutputData;
                }
                else if (eventOutout.OutputData != null)
                {
                    UpdateEventInputDataforCaptureObjects(eventOutout, eventInput, formType);
                }
            }
        }

        /// <summary>
        /// Acts only when the output data is exactly a ValidationDataContainer, not a subclass. It
        /// takes the folder field list for folder forms and the document list for document forms;
        /// the document list is used if both tests hold. For each field named like the input,
        /// changed table cells are written into the input's existing rows in place, and with no
        /// changed cells the field's value replaces the input data.
        /// </summary>
        private void UpdateEventInputDataforCaptureObjects(EventOutput eventOutout, EventInput eventInput, FormType formType)
        {
            // Here the caputre controls are handled.
            if (eventOutout.OutputData.GetType() == typeof(ValidationDataContainer))
            {
                IList<Field> fields = null;
                if (formType.IsFolderForm())
                {
                    fields = ((ValidationDataContainer)eventOutout.OutputData).FolderFieldList;
                }

                if (formType.IsDocumentForm())
                {
                    fields = ((ValidationDataContainer)eventOutout.OutputData).DocFieldList;
                }

                if (fields != null)
                {
                    foreach (var field in fields)
                    {
                        if (eventInput.Name == field.Name)
                        {
                            if (field.Table != null && field.Table.ChangedCells != null && field.Table.ChangedCells.Count > 0)
                            {
                                // InputData must already hold the jagged table; a changed cell
                                // with Row 1 and Col 2 overwrites element 2 of the second row
                                // array.
                                var table = (object[])eventInput.InputData;
                                foreach (var cell in field.Table.ChangedCells)
                                {
                                    ((object[])table[cell.Row])[cell.Col] = cell.Value;
                                }
                            }
                            else
                            {
                                eventInput.InputData = field.Value;
                            }
                        }
                    }
                }
            }
        }

        #region Private methods
        /// <summary>
        /// Maps a dropdown output onto the input by name. The bare destination name or
        /// Destination.Value takes the Value column, Destination.Text takes the Text column, and
        /// any other name leaves the input unchanged. For destination "Country", input
        /// "Country.Text" gets the Text cell of the first row.
        /// </summary>
        private void GetDropdownValue(EventOutput eventOutout, EventInput eventInput)
        {
            if (eventInput.Name == eventOutout.Destination)
            {
                eventInput.InputData = GetData(eventOutout.OutputData, "Value", eventOutout.ColumnNames);
            }
            else if (string.Format(CultureInfo.InvariantCulture, "{0}.{1}", eventOutout.Destination, "Text") == eventInput.Name)
            {
                eventInput.InputData = GetData(eventOutout.OutputData, "Text", eventOutout.ColumnNames);
            }
            else if (string.Format(CultureInfo.InvariantCulture, "{0}.{1}", eventOutout.Destination, "Value") == eventInput.Name)
            {
                eventInput.InputData = GetData(eventOutout.OutputData, "Value", eventOutout.ColumnNames);
            }
        }

        /// <summary>
        /// Returns one cell from the first row of data, which is a jagged object[]. With more than
        /// one column name, the cell index is the position of dropdownMapping in columnNames: the
        /// last position if the name repeats, and 0 if it is absent. With one column, cell 0 is
        /// returned, and null data or no rows give null. For columns {"Text","Value"} and mapping
        /// "Value", cell 1 of the first row is returned.
        /// </summary>
        private object GetData(object data, string dropdownMapping, List<string> columnNames)
        {
            object columnValue = null;

            if (data != null)
            {
                object[] rowData = (object[])data;

                if (columnNames.Count > 1)
                {
                    int dataIndex = 0;
                    int counter = 0;
                    foreach (string columnName in columnNames)
                    {
                        if (columnName == dropdownMapping)
                        {
                            dataIndex = counter;
                        }
                        counter++;
                    }

                    if (rowData.Length > 0)
                    {
                        object[] columndData = (object[])rowData[0];
                        columnValue = columndData[dataIndex];
                    }
                }
                else
                {
                    if (rowData.Length > 0)
                    {
                        object[] columndData = (object[])rowData[0];
                        columnValue = columndData[0];
                    }
                }
            }

            return columnValue;
        }

        /// <summary>
        /// Parses the stored ParameterXml and keeps only parameters whose direction is Out, in
        /// document order. A null parse result gives an empty collection.
        /// </summary>
        private ParameterCollection GetOutputParameterCollection()
        {
            ParameterMappingsHelper parameterMappingsHelper = new ParameterMappingsHelper(null);

            parameters outputParameters = parameterMappingsHelper.ConvertParametersFromXml(eventExecutionInfo.ParameterXml);
            ParameterCollection outputParameterCollection = new ParameterCollection();
            if (outputParameters != null)
            {
                foreach (Parameter param in outputParameters.param)
                {
                    if (param.ParamDirection == ParameterDirection.Out)
                    {
                        outputParameterCollection.Add(param);
                    }
                }
            }

            return outputParameterCollection;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        private object GetParameterValue(string fieldType, object inputData, bool isNullable)
        {
            switch (GetFieldType(fieldType))
            {
                case "Double":
                case "System.Double":
                    return Convert.ToDouble(inputData, CultureInfo.InvariantCulture);

                case "Int16":
                case "System.Int16":
                case "Short":
                case "System.Short":
                    return Convert.ToInt16(inputData, CultureInfo.InvariantCulture);

                case "Int32":
                case "System.Int32":
                    return Convert.ToInt32(inputData, CultureInfo.InvariantCulture);

                case "Int64":
                case "System.Int64":
                    return Convert.ToInt64(inputData, CultureInfo.InvariantCulture);

                case "bool":
                case "Boolean":
                case "System.Boolean":
                    return Convert.ToBoolean(inputData, CultureInfo.InvariantCulture);

                case "String":
                case "System.String":
                case "xml":
                    // A null that is not nullable becomes an empty string through
                    // Convert.ToString.
                    if (isNullable && inputData == null)
                    {
                        return null;
                    }
                    return Convert.ToString(inputData, CultureInfo.InvariantCulture);

                case "DateTime":
                case "System.DateTime":
                case "System.DateTime?":
                case "DateTime?":
                    if (isNullable && inputData == null)
                    {
                        return null;
                    }
                    // Invariant parsing is tried first, and only a FormatException falls back to
                    // the current culture, so text in a format the invariant culture rejects can
                    // still parse on a server whose culture accepts it.
                    try
                    {
                        return Convert.ToDateTime(inputData, CultureInfo.InvariantCulture);
                    }
                    catch (FormatException)
                    {
                        return Convert.ToDateTime(inputData, CultureInfo.CurrentCulture);
                    }

                case "Object":
                case "System.Object":
                    return inputData;

                case "Single":
                case "System.Single":
                    return Convert.ToSingle(inputData, CultureInfo.InvariantCulture);

                case "Decimal":
                case "System.Decimal":
                    return Convert.ToDecimal(inputData, CultureInfo.InvariantCulture);

                case "Byte":
                case "System.Byte":
                    return Convert.ToByte(inputData, CultureInfo.InvariantCulture);

                default:
                    return inputData;
            }
        }

        /// <summary>
        /// Removes a single trailing &amp; (the by-reference marker) or ?, so "System.Int32&amp;"
        /// becomes "System.Int32" and "DateTime?" becomes "DateTime".
        /// </summary>
        private string GetFieldType(string fieldType)
        {
            if (fieldType.EndsWith("&", StringComparison.Ordinal) || fieldType.EndsWith("?", StringComparison.Ordinal))
            {
                fieldType = fieldType.Remove(fieldType.Length - 1, 1);
            }

            return fieldType;
        }

        /// <summary>
        /// Removes a trailing [] and then a leading System., so "System.String[]" becomes "String",
        /// which GetParameterValue accepts.
        /// </summary>
        private string GetArrayType(string arrayType)
        {
            string type = arrayType;

            if (type.EndsWith("[]", StringComparison.Ordinal))
            {
                type = type.Remove(type.Length - 2, 2);
            }
            if (type.StartsWith("System.", StringComparison.Ordinal))
            {
                type = type.Remove(0, 7);
            }

            return type;
        }

        /// <summary>
        /// Returns the segment between the first and second dot when the first dot is at index 2 or
        /// later, and an empty string otherwise, including when there is no dot; "Orders.Id" gives
        /// "Id".
        /// </summary>
        private string GetColumnName(string fieldName)
        {
            char[] seperator = { '.' };
            string colName = string.Empty;

            if (fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > 1)
            {
                string[] splitName = fieldName.Split(seperator);
                colName = splitName[1];
            }

            return colName;
        }
        #endregion

    }
}
