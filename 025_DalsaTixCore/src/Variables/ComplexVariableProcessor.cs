/*
 * Reads and changes tabular variable values, held as ComplexVariableValue rows of typed cells.
 * Callers either send an update action from a running process or pass a job table of Column1Value
 * to Column20Value properties. The action path finds the variable in the current or associated
 * case process, takes each column's type from the first stored row, fills empty column values with
 * type defaults, then adds, deletes or updates rows on the value converted from the action's
 * jagged array, and converts the result back to array form. Reading, deleting and updating all
 * match rows against every search criterion through one typed comparison. The table path reads the
 * job's process variable, uses its first row as the column schema, rebuilds the rows by reflection
 * and writes them through JobWriter.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DalsaTix.Core.Variables
{
    /// <summary>
    /// This class contains the data logic of the complex variable.
    /// </summary>
    public class ComplexVariableProcessor
    {
        /// <summary>
        /// Updates the Job's complex variable by updating the rows and returns the updated table.
        /// </summary>
        /// <param name="resourceIdentity">Represents a resource identity.</param>
        /// <param name="updateComplexVariableAction">Represents an action to update the complex variable rows and their
        /// corresponding cell values.</param>
        /// <param name="dataFormat">Represents the data format.</param>
        /// <returns>Returns an updated complex variable.</returns>
        public object UpdateJobComplexVariable(
            ResourceIdentity resourceIdentity,
            UpdateComplexVariableAction updateComplexVariableAction,
            DataFormat dataFormat
           )
        {
            // Both arguments are checked before any reading starts, although resourceIdentity is
            // not used again in this method.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("updateComplexVariableAction", updateComplexVariableAction);

            // The five flags passed to GetProcessVariables here match the ones used in
            // UpdateJobComplexVariableFromTable, so both paths see the same variable set. Find
            // accepts the variable id either as given or with its prefix removed;
            // RemoveVarIdPrefix returns a tuple, and only its first item, the stripped id, is
            // compared.
            VariableReader reader = new VariableReader();
            Variable complexVariable = reader.GetProcessVariables(new ProcessSummary { Identity = updateComplexVariableAction.CurrentProcessIdentity },
                                dataFormat, true, true, true, true, false)
                                .Find(var => var.Dynamic = var.Identity.Id == updateComplexVariableAction.VariableId || var.Identity.Id == Variable.RemoveVarIdPrefix(updateComplexVariableAction.VariableId, string.Empty, false).Item1);

            // If complex variable was not found from the job context, for example when a Case process calls a subprocess.
            if (complexVariable == null && updateComplexVariableAction.AssociatedCaseProcessIdentity != null && !string.IsNullOrEmpty(updateComplexVariableAction.AssociatedCaseProcessIdentity.Id))
            {
                // The fallback looks in the associated case process and matches only the exact id,
                // without the prefix-stripped form. It runs only when the first lookup found
                // nothing and the case process identity has a non-empty id.
                complexVariable = reader.GetProcessVariables(new ProcessSummary { Identity = updateComplexVariableAction.AssociatedCaseProcessIdentity },
                                  dataFormat, true, true, true, true, false).Find(var => var.Dynamic = var.Identity.Id == updateComplexVariableAction.VariableId);
            }

            // When neither the current process nor the case process holds the variable, processing
            // stops here.
            ArgumentValidator.ValidateForNotNull("complexVariable", complexVariable);

            // Json variables take their rows from the jagged array sent with the action. Other
            // types use the value stored on the variable, which may not be a ComplexVariableValue,
            // in which case the cast yields null.
            ComplexVariableValue complexVariableValue = new ComplexVariableValue();
            if (complexVariable.VariableType == VariableType.Json)
            {
                complexVariableValue = VariableConverter.ConvertJaggedArrayToComplexVariableValue(updateComplexVariableAction.ComplexVariableValue);
            }
            else
            {
                complexVariableValue = complexVariable.Value as ComplexVariableValue;
            }
            
            // An empty table, meaning a Json variable whose sent array gave no value or any value
            // with zero rows, accepts only AddRow, because there is no row to delete or update.
            // Any other action on an empty table throws IndexOutOfRange.
            if ((complexVariable.VariableType == VariableType.Json && complexVariableValue == null) || (complexVariableValue != null && complexVariableValue.Rows.Count == 0))
            {
                if (updateComplexVariableAction.Action != UpdateComplexVariableActionType.AddRow)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.IndexOutOfRange, null);
                }
            }
            else
            {
                //allow update according to operation, value passed and cell type, validate cell type here
                ComplexVariableRow testRow = complexVariableValue.Rows[0];
                // The first stored row acts as the column template. An added row must supply
                // exactly one ColumnData entry per template cell. For example, a template row of 4
                // cells and an action with 3 columns throws IndexOutOfRange.
                if (updateComplexVariableAction.Action == UpdateComplexVariableActionType.AddRow && testRow.Cells.Count != updateComplexVariableAction.ColumnData.Count)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.IndexOutOfRange, null);
                }
                // Each ColumnData entry whose ColumnIndex falls inside the template row has its
                // ColumnType overwritten with that template cell's type, so the caller's type is
                // ignored for those columns. An entry with an index beyond the template keeps the
                // type it was sent with.
                for (int cellIndex = 0; cellIndex < testRow.Cells.Count; cellIndex++)
                {
                    foreach (ComplexVarColumn column in updateComplexVariableAction.ColumnData)
                    {
                        if (cellIndex == column.ColumnIndex)
                        {
                            column.ColumnType = testRow.Cells[cellIndex].VariableType;
                        }
                    }
                }
            }

            // Defaults are filled only after the column types come from the template, so an empty
            // value gets the default of the stored type rather than the sent type. The action
            // itself is then applied to the jagged array carried in the action, not to the
            // variable value read above.
            UpdateDefaultColumnValues(updateComplexVariableAction.ColumnData);
            return GetUpdatedComplexVariableUsingAction(updateComplexVariableAction, updateComplexVariableAction.VariableId);
        }

        /// <summary>
        /// Retrieves the Job's complex variable rows.
        /// </summary>
        /// <param name="resourceIdentity">Represents a resource identity.</param>
        /// <param name="updateComplexVariableAction">Contains the read criteria.</param>
        /// <returns>Complex variable rows.</returns>
        public ComplexVariableActionOutput GetJobComplexVariableRows(ResourceIdentity resourceIdentity, UpdateComplexVariableAction updateComplexVariableAction)
        {
            // resourceIdentity is only checked for null and is not used further in this method.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("updateComplexVariableAction", updateComplexVariableAction);
            // Reading needs the table itself in the action, as a jagged array. Without it the
            // request is rejected as not a complex variable.
            if (updateComplexVariableAction.ComplexVariableValue == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NotAComplexVariable, null);
            }
            ComplexVariableActionOutput complexVariableActionOutput = new ComplexVariableActionOutput();
            ComplexVariableValue variableValue = VariableConverter.ConvertJaggedArrayToComplexVariableValue(updateComplexVariableAction.ComplexVariableValue);
            // RowIndex zero or below switches to search mode, which returns every row that meets
            // all SearchCriteria. A positive RowIndex is a 1-based row number. With no criteria,
            // every row matches, because TrueForAll holds on an empty list.
            if (updateComplexVariableAction.RowIndex <= 0)
            {
                var foundComplexVariableRow = variableValue.Rows.FindAll(
                   x => updateComplexVariableAction.SearchCriteria.TrueForAll(
                       y => CompareSearchCriteriaValues(x.Cells[y.ColumnIndex], y)));
                // When no row matches, the output is returned as constructed, with neither
                // ComplexVariableValue nor RowCount set here.
                if (foundComplexVariableRow.Count > 0)
                {
                    //get if specific columns are required to be displayed
                    ComplexVariableValue newComplexVariableValue = new ComplexVariableValue();
                    // With no ColumnData, the matching rows are returned unchanged. With
                    // ColumnData, each row is reshaped into a projection whose layout the entries'
                    // Values decide.
                    if (updateComplexVariableAction.ColumnData.Count > 0)
                    {
                        // Each non-null Value such as "Column3" names a 1-based output position.
                        // Stripping "Column" and parsing gives 3, and the largest such number sets
                        // how many placeholder cells each output row starts with. A Value that
                        // does not parse as a number after the strip throws.
                        int maxListIndexInColumnsParam = updateComplexVariableAction.ColumnData.Where(x => x.Value != null && x.Value.ToString() != "null").Select(y => Convert.ToInt32(y.Value.ToString().Replace("Column", string.Empty), CultureInfo.InvariantCulture)).DefaultIfEmpty(0).Max();
                        // The projection is capped at 20 positions, which matches the Column1Value
                        // to Column20Value limit used by the table methods of this class.
                        if (maxListIndexInColumnsParam > 20)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.IndexOutOfRange, null);
                        }
                        foreach (var currentRow in foundComplexVariableRow)
                        {
                            ComplexVariableRow newComplexVariableRow = new ComplexVariableRow();
                            // Placeholder cells are created first so that mapped columns can be
                            // written at their positions in any order.
                            for (int i = 1; i <= maxListIndexInColumnsParam; i++)
                            {
                                newComplexVariableRow.Cells.Add(new ComplexVariableCell());
                            }
                            // A mapped entry copies the source cell at ColumnIndex into position
                            // Value minus 1. An unmapped entry, whose Value is null or the text
                            // "null", is appended after the placeholders. For example, entries {0,
                            // "Column2"} and {2, null} give max 2: cell[1] gets source cell 0, and
                            // a third cell holding source cell 2 is appended.
                            foreach (ComplexVarColumn currentColumn in updateComplexVariableAction.ColumnData)
                            {
                                if (currentColumn.Value != null && currentColumn.Value.ToString() != "null")
                                {
                                    int columnListIndex = Convert.ToInt32(currentColumn.Value.ToString().Replace("Column", string.Empty), CultureInfo.InvariantCulture) - 1;
                                    newComplexVariableRow.Cells[columnListIndex].ExplicitValue = currentRow.Cells[currentColumn.ColumnIndex].ExplicitValue;
                                    newComplexVariableRow.Cells[columnListIndex].VariableType = currentRow.Cells[currentColumn.ColumnIndex].VariableType;
                                }
                                else
                                {
                                    ComplexVariableCell currentVarCell = new ComplexVariableCell();
                                    currentVarCell.ExplicitValue = currentRow.Cells[currentColumn.ColumnIndex].ExplicitValue;
                                    currentVarCell.VariableType = currentRow.Cells[currentColumn.ColumnIndex].VariableType;
                                    newComplexVariableRow.Cells.Add(currentVarCell);
                                }
                            }
                            newComplexVariableValue.Rows.Add(newComplexVariableRow);
                        }
                    }
                    else
                    {
                        newComplexVariableValue.Rows.AddRange(foundComplexVariableRow);
                    }
                    complexVariableActionOutput.ComplexVariableValue = newComplexVariableValue;
                    complexVariableActionOutput.RowCount = newComplexVariableValue.Rows.Count;
                }
            }
            else
            {
                // RowIndex is 1-based, so the row exists only when Rows.Count is at least
                // RowIndex. For example, RowIndex 3 needs three or more rows, otherwise
                // RowIsOutOfRange is thrown.
                if (variableValue.Rows.Count > updateComplexVariableAction.RowIndex - 1)
                {
                    complexVariableActionOutput.VariableMappings = new ComplexVarColumnMappingCollection();
                    ComplexVariableRow foundComplexVariableRow = variableValue.Rows[updateComplexVariableAction.RowIndex - 1];
                    // In single-row mode, a column's Value is read as a target variable id rather
                    // than an output position. Each mapped column gives one mapping pairing that
                    // id with the row's cell value at ColumnIndex. Columns whose Value is null or
                    // "null" are skipped.
                    foreach (var columnParameter in updateComplexVariableAction.ColumnData)
                    {
                        if (columnParameter.Value != null && columnParameter.Value.ToString() != "null")
                        {
                            ComplexVarColumnMapping columnMapping = new ComplexVarColumnMapping();
                            columnMapping.VariableId = Convert.ToString(columnParameter.Value, CultureInfo.InvariantCulture);
                            columnMapping.Value = foundComplexVariableRow.Cells.ElementAt(columnParameter.ColumnIndex).ExplicitValue;
                            complexVariableActionOutput.VariableMappings.Add(columnMapping);
                        }
                    }

                    complexVariableActionOutput.RowCount = 1;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RowIsOutOfRange, null);
                }
            }

            return complexVariableActionOutput;
        }

        /// <summary>
        /// Retrieves the given job's complex variable rows.
        /// </summary>
        /// <param name="resourceIdentity">Represents a resource identity.</param>
        /// <param name="jobIdentity">Represents the job identity.</param>
        /// <param name="variableIdentity">Represents variable identity.</param>
        /// <returns>Rows in a complex variable.</returns>
        public ComplexVariableValueRowCollection GetJobComplexVariableForTable(ResourceIdentity resourceIdentity, JobIdentity jobIdentity, VariableIdentity variableIdentity)
        {
            // All three identities and their ids must be present, because the job id becomes the
            // variable owner and the job's process scopes the lookup.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", variableIdentity.Id);
            ComplexVariableValueRowCollection variableValuesRow = new ComplexVariableValueRowCollection();
            JobReader jobReader = new JobReader();
            // The job's process supplies the ProcessIdentity for the filter below.
            JobProcess jobActivity = jobReader.GetJobProcess(jobIdentity);
            VariableReader variableReader = new VariableReader();

            //retrieve the complex variable
            Variable complexVariable = new Variable();
            // The variable is looked up as owned by the job, so the job id goes into OwnerId on
            // both the target variable and the filter.
            complexVariable.Identity = new VariableIdentity { Id = variableIdentity.Id, OwnerId = jobIdentity.Id };
            VariableFilter variableFilter = new VariableFilter();
            variableFilter.VariableIdentity = variableIdentity;
            variableFilter.VariableIdentity.OwnerId = jobIdentity.Id;
            // The lookup reads neither the job variable collection nor archived data.
            variableFilter.UseJobVariableCollection = false;
            variableFilter.SearchInArchiveData = false;
            variableFilter.ProcessIdentity = jobActivity.ProcessIdentity;

            // GetVariableValue fills in the passed variable. Its Found, VariableType and Value are
            // what the code checks next.
            variableReader.GetVariableValue(
                complexVariable,
                variableFilter,
                false);
            if (complexVariable.Found)
            {
                // Only ComplexJson variables can be shown as a table. Any other found variable is
                // rejected before its value is read.
                if (complexVariable.VariableType != VariableType.ComplexJson)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotAComplexVariable, null);
                }

                // A value that is not a ComplexVariableValue gives an empty collection rather than
                // an error.
                if (complexVariable.Value is ComplexVariableValue variableValue)
                {
                    foreach (var rows in variableValue.Rows)
                    {
                        ComplexVariableValueRow newRow = new ComplexVariableValueRow();
                        // A table row has at most 20 value properties, so cells past the twentieth
                        // are dropped. For example, a row of 25 cells fills Column1Value to
                        // Column20Value, and a row of 3 cells leaves Column4Value onward unset.
                        int completeRowCount = Math.Min(rows.Cells.Count, 20);
                        for (int i = 1 ; i <= completeRowCount ; i++)
                        {
                            var columnName = string.Format(CultureInfo.InvariantCulture, "Column{0}Value", i);
                            // The property name is built from the 1-based column number, while the
                            // cell index is 0-based, so Column1Value takes Cells[0].
                            newRow.GetType().GetProperty(columnName)
                                                .SetValue(
                                                    newRow, 
                                                    rows.Cells[ i - 1 ].ExplicitValue);
                        }
                        variableValuesRow.Add(newRow);
                    }
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotFound, null);
            }
            return variableValuesRow;
        }

        /// <summary>
        /// Sets the provided rows to the complex variable.
        /// </summary>
        /// <param name="resourceIdentity">Represents a resource identity.</param>
        /// <param name="jobIdentity">Represents a job identity.</param>
        /// <param name="variableIdentity">Represents a job identity.</param>
        /// <param name="complexVariableRows">Rows to be set to the complex variable.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All those Namespaces are required.")]
        public void UpdateJobComplexVariableFromTable(
            ResourceIdentity resourceIdentity,
            JobIdentity jobIdentity,
            VariableIdentity variableIdentity,
            ComplexVariableValueRowCollection complexVariableRows,
            DataFormat dataFormat
        )
        {
            // Besides the three identities, the rows must be non-null, but an empty row collection
            // passes and gives a table with no rows.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
            ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", variableIdentity.Id);
            ArgumentValidator.ValidateForNotNull("complexVariableRows", complexVariableRows);

            JobReader jobReader = new JobReader();
            JobProcess jobActivity = jobReader.GetJobProcess(jobIdentity);
            VariableReader variableReader = new VariableReader();

            //retrieve the complex variable
            Variable complexVariable = variableReader.GetProcessVariables(
                                new ProcessSummary { Identity = jobActivity.ProcessIdentity },
                                dataFormat, true, true, true, true, false)
                                .FindVariable(variableIdentity.Id);

            if (complexVariable != null)
            {
                // Only dynamic ComplexJson variables may be overwritten from a table. A static or
                // differently typed variable is rejected.
                if (complexVariable.VariableType != VariableType.ComplexJson || !complexVariable.Dynamic)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotADynamicComplexVariable, null);
                }
                ComplexVariableValue complexVariableValue = complexVariable.Value as ComplexVariableValue;
                 
                //check if the complex variable has a configured schema
                //do not allow user to modif data if schema is configured
                if(complexVariableValue.Rows.Count == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ComplexVarSchemaRequired, null);
                }
                // A schema cell of type Null gives no usable type for that column, so the schema
                // counts as invalid.
                if (complexVariableValue.Rows[0].Cells.Any(x => x.VariableType == VariableType.Null))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ComplexVarSchemaInvalid, null);
                }
                ComplexVariableRowCollection setToComplexVariable = new ComplexVariableRowCollection();
                ComplexVariableRow complexVarTemplateRow = complexVariableValue.Rows[0];
                // The template row's cell count sets how many Column values are read from each
                // table row.
                int complexVarColumnCount = complexVarTemplateRow.Cells.Count;
                // All rows are validated before any is built, so a bad row rejects the whole
                // update. Every property past the schema width must be null or empty. For example,
                // with a 3-column schema, a value in Column4Value through Column20Value of any row
                // throws InvalidColumnCountForComplexVariable.
                foreach (var row in complexVariableRows)
                {
                    for (int i = complexVarColumnCount + 1; i <= 20 ; i++)
                    {
                        var columnName = string.Format(CultureInfo.InvariantCulture, "Column{0}Value", i);
                        var columnValue = row.GetType().GetProperty(columnName)
                                            .GetValue(row);
                        if (columnValue != null && !string.IsNullOrEmpty(columnValue.ToString()))
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidColumnCountForComplexVariable, null);
                        }
                    }
                }
                // Each new cell takes its value from ColumnNValue and its type from the template
                // cell at the same position. The result holds only the supplied rows, so the
                // stored rows, including the template row, are replaced.
                foreach (var row in complexVariableRows)
                {
                    ComplexVariableRow newRow = new ComplexVariableRow();
                    for (int i = 1; i <= complexVarColumnCount; i++)
                    {
                        ComplexVariableCell newCell = new ComplexVariableCell();
                        var setColumnName = string.Format(CultureInfo.InvariantCulture, "Column{0}Value", i);
                        newCell.ExplicitValue = row.GetType().GetProperty(setColumnName)
                            .GetValue(row);
                        newCell.VariableType = complexVarTemplateRow.Cells[ i - 1 ].VariableType;
                        newRow.Cells.Add(newCell);
                    }
                    setToComplexVariable.Add(newRow);
                } //end for each row

                ComplexVariableValue newComplexValue = new ComplexVariableValue();
                newComplexValue.Rows = setToComplexVariable;

                //Convert the newly created complex value to multi dimentional array
                VariableCollection collection = new VariableCollection();
                collection.Add(new Variable { Identity = variableIdentity, VariableType = VariableType.ComplexJson, Value = newComplexValue, Dynamic = true });
                VariableConverter.ConvertDynamicComplexValueToRespectiveArray(collection, DataFormat.Batch);
                // The write is scoped to the job. The job id is used for the job, the process id
                // and the variable owner, and archived data and the job variable collection are
                // both excluded.
                VariableFilter variableFilter = new VariableFilter();
                variableFilter.JobIdentity = jobIdentity;
                variableFilter.ProcessIdentity = new ProcessIdentity { Id = jobIdentity.Id };
                variableFilter.VariableIdentity = new VariableIdentity { OwnerId = jobIdentity.Id };
                variableFilter.SearchInArchiveData = false;
                variableFilter.UseJobVariableCollection = false;
                Variable complexVariableToSet = new Variable();
                complexVariableToSet.Identity = new VariableIdentity { Id = variableIdentity.Id, OwnerId = jobIdentity.Id };
                complexVariableToSet.VariableType = VariableType.ComplexJson;
                complexVariableToSet.Value = newComplexValue;
                JobWriter jobWriter = new JobWriter();
                // The variable written carries the job as owner and the rebuilt
                // ComplexVariableValue as its value.
                jobWriter.UpdateJobComplexVariable(variableFilter, complexVariableToSet, resourceIdentity);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotFound, null);
            }
        }

        /// <summary>
        /// Applies the given action on the complex variable.
        /// </summary>
        /// <param name="updateComplexVariableAction">Determines what rows and cell values are to be updated.</param>
        /// <param name="varId">Complex variable id.</param>
        /// <returns>Updated complex variable as json.</returns>
        private object GetUpdatedComplexVariableUsingAction(UpdateComplexVariableAction updateComplexVariableAction, string varId)
        {
            // Every action works on a fresh ComplexVariableValue parsed from the jagged array in
            // the action. The one exception is AddRow on an empty or absent array, where a new
            // empty value receives the row.
            ComplexVariableValue complexVariableValue = VariableConverter.ConvertJaggedArrayToComplexVariableValue(updateComplexVariableAction.ComplexVariableValue);
            if (updateComplexVariableAction.Action == UpdateComplexVariableActionType.AddRow)
            {
                if (complexVariableValue == null)
                {
                    complexVariableValue = new ComplexVariableValue();
                }
                AddNewRowToComplexVariableValue(updateComplexVariableAction, complexVariableValue);
            }
            else if (updateComplexVariableAction.Action == UpdateComplexVariableActionType.DeleteRow)
            {
                DeleteRowsFromComplexVariableValue(updateComplexVariableAction, complexVariableValue);
            }
            else
            {
                // Any action other than AddRow and DeleteRow is treated as a cell update.
                UpdateComplexVariableCellValues(updateComplexVariableAction, complexVariableValue);
            }

            // The changed value is wrapped as a dynamic ComplexJson variable, converted to its
            // array form in Batch format, and the Value the converter leaves on that variable is
            // returned.
            VariableIdentity variableIdentity = new VariableIdentity { Id = varId };
            VariableCollection collection = new VariableCollection();
            collection.Add(new Variable { Identity = variableIdentity, VariableType = VariableType.ComplexJson, Value = complexVariableValue, Dynamic = true });
            VariableConverter.ConvertDynamicComplexValueToRespectiveArray(collection, DataFormat.Batch);
            return collection[0].Value;
        }

        /// <summary>
        /// Adds a row to the complex variable.
        /// </summary>
        /// <param name="updateComplexVariableAction">Determines what rows and cell values are to be updated.</param>
        /// <param name="variableValue">complex variable value to add new rows in.</param>
        private void AddNewRowToComplexVariableValue(UpdateComplexVariableAction updateComplexVariableAction, ComplexVariableValue variableValue)
        {
            // One cell is created per ColumnData entry in list order, and ColumnIndex is not used.
            // The values and types are those already set by the template typing and
            // UpdateDefaultColumnValues in UpdateJobComplexVariable.
            ComplexVariableCellCollection currentRowCells = new ComplexVariableCellCollection();
            foreach (ComplexVarColumn cell in updateComplexVariableAction.ColumnData)
            {
                ComplexVariableCell newCell = new ComplexVariableCell
                {
                    ExplicitValue = cell.Value,
                    VariableType = cell.ColumnType,
                };
                currentRowCells.Add(newCell);
            }
            // The new row always goes at the end of the table.
            variableValue.Rows.Add(new ComplexVariableRow { Cells = currentRowCells });
        }

        /// <summary>
        /// Deletes a row from the complex variable.
        /// </summary>
        /// <param name="updateComplexVariableAction">Determines what rows and cell values are to be updated.</param>
        /// <param name="variableValue">complex variable value to delete new rows in.</param>
        private void DeleteRowsFromComplexVariableValue(UpdateComplexVariableAction updateComplexVariableAction, ComplexVariableValue variableValue)
        {
            ArgumentValidator.ValidateForNotNull("updateComplexVariableAction", updateComplexVariableAction);
            // RowIndex -1 deletes every row meeting all SearchCriteria, and a null value gives
            // nothing to delete. Any other RowIndex is a 1-based row number.
            if (updateComplexVariableAction.RowIndex == -1)
            {
                if (variableValue != null)
                {
                    // Matches are collected first and removed afterwards, so Rows is not changed
                    // while FindAll walks it.
                    var rowToDelete = variableValue.Rows.FindAll(
                       x => updateComplexVariableAction.SearchCriteria.TrueForAll(
                           y => CompareSearchCriteriaValues(x.Cells[y.ColumnIndex], y)));
                    if (rowToDelete != null)
                    {
                        foreach (var currentRow in rowToDelete)
                        {
                            variableValue.Rows.Remove(currentRow);
                        }
                    }
                }
            }
            else
            {
                // The row must exist: RowIndex 0, negative values other than -1, a null value, or
                // a number past the last row all throw DeleteRowIndexOutOfRange. For example,
                // RowIndex 2 on a one-row table throws.
                if (variableValue != null && updateComplexVariableAction.RowIndex > 0 && variableValue.Rows.Count > updateComplexVariableAction.RowIndex - 1)
                {
                    ComplexVariableRow rowToDelete = variableValue.Rows[updateComplexVariableAction.RowIndex - 1];
                    variableValue.Rows.Remove(rowToDelete);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DeleteRowIndexOutOfRange, null);
                }
            }
        }

        /// <summary>
        /// Updates a cell's value for indicated Row index.
        /// </summary>
        /// <param name="updateComplexVariableAction">Determines what rows and cell values are to be updated.</param>
        /// <param name="variableValue">complex variable value to update the cells in.</param>
        private void UpdateComplexVariableCellValues(UpdateComplexVariableAction updateComplexVariableAction, ComplexVariableValue variableValue)
        {
            ArgumentValidator.ValidateForNotNull("updateComplexVariableAction", updateComplexVariableAction);
            // RowIndex -1 applies the ColumnData to every row meeting all SearchCriteria, and a
            // null value leaves nothing to update. Any other RowIndex picks one 1-based row.
            if (updateComplexVariableAction.RowIndex == -1)
            {
                if (variableValue != null)
                {
                    var foundComplexVariableRow = variableValue.Rows.FindAll(
                       x => updateComplexVariableAction.SearchCriteria.TrueForAll(
                           y => CompareSearchCriteriaValues(x.Cells[y.ColumnIndex], y)));
                    if (foundComplexVariableRow != null)
                    {
                        foreach (var currentRow in foundComplexVariableRow)
                        {
                            // Both the value and the type of each cell at ColumnIndex are
                            // overwritten, so every matching row gets the same new cells.
                            foreach (var columnData in updateComplexVariableAction.ColumnData)
                            {
                                currentRow.Cells[columnData.ColumnIndex].ExplicitValue = columnData.Value;
                                currentRow.Cells[columnData.ColumnIndex].VariableType = columnData.ColumnType;
                            }
                        }
                    }
                }
            }
            else
            {
                // The same range rule as deletion applies. A null value, a non-positive RowIndex
                // or one past the last row throws UpdateRowIndexOutOfRange.
                if (variableValue != null && updateComplexVariableAction.RowIndex > 0 && variableValue.Rows.Count > updateComplexVariableAction.RowIndex - 1)
                {
                    ComplexVariableRow rowToUpdate = variableValue.Rows[updateComplexVariableAction.RowIndex - 1];

                    // With no ColumnData, the chosen row is left as it is, and no error is raised.
                    if (updateComplexVariableAction.ColumnData != null && updateComplexVariableAction.ColumnData.Count > 0)
                    {
                        foreach (var columnData in updateComplexVariableAction.ColumnData)
                        {
                            rowToUpdate.Cells[columnData.ColumnIndex].ExplicitValue = columnData.Value;
                            rowToUpdate.Cells[columnData.ColumnIndex].VariableType = columnData.ColumnType;
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UpdateRowIndexOutOfRange, null);
                }
            }
        }

        /// <summary>
        /// Compares the value if it meets the criteria.
        /// </summary>
        /// <param name="cell">Cell value which is to be compared.</param>
        /// <param name="column">Contains the data type and value with which the cell value is to be compared.</param>
        /// <returns>Returns true if the cell and data type meets the given criteria.</returns>
        private bool CompareSearchCriteriaValues(ComplexVariableCell cell, ComplexVarColumn column)
        {
            // When either side is null, the result depends only on nullness: two nulls match, and
            // one null against a value does not.
            if (cell.ExplicitValue == null || column.Value == null)
            {
                // if both values are null.
                if (cell.ExplicitValue == null && column.Value == null)
                {
                    return true;
                }
                // if one is value and other is not.
                return false;
            }

            // The cell's stored type, not the criterion's, picks the conversion, and both sides
            // are converted to that type before comparing. A value that cannot be converted throws
            // instead of returning false.
            switch (cell.VariableType)
            {
                case VariableType.Double:
                    return Convert.ToDouble(cell.ExplicitValue, CultureInfo.InvariantCulture) == Convert.ToDouble(column.Value, CultureInfo.InvariantCulture);
                case VariableType.Int:
                    return Convert.ToInt32(cell.ExplicitValue, CultureInfo.InvariantCulture) == Convert.ToInt32(column.Value, CultureInfo.InvariantCulture);
                case VariableType.Float:
                    return Convert.ToSingle(cell.ExplicitValue, CultureInfo.InvariantCulture) == Convert.ToSingle(column.Value, CultureInfo.InvariantCulture);
                // Decimal cells are compared as double, so values that differ only past double
                // precision compare equal.
                case VariableType.Decimal:
                    return Convert.ToDouble(cell.ExplicitValue, CultureInfo.InvariantCulture) == Convert.ToDouble(column.Value, CultureInfo.InvariantCulture);
                // Dates match on the calendar day alone, so two times on the same day compare
                // equal.
                case VariableType.Date:
                    return Convert.ToDateTime(cell.ExplicitValue, CultureInfo.InvariantCulture).Date == Convert.ToDateTime(column.Value, CultureInfo.InvariantCulture).Date;
                // All text and picklist types compare their invariant string forms.
                case VariableType.String:
                case VariableType.WideString:
                case VariableType.Picklist:
                case VariableType.MultiPicklistArray:
                case VariableType.PicklistArray:
                case VariableType.StringId:
                    return Convert.ToString(cell.ExplicitValue, CultureInfo.InvariantCulture) == Convert.ToString(column.Value, CultureInfo.InvariantCulture);
                case VariableType.Bool:
                    return Convert.ToBoolean(cell.ExplicitValue, CultureInfo.InvariantCulture) == Convert.ToBoolean(column.Value, CultureInfo.InvariantCulture);
                case VariableType.Byte:
                    return Convert.ToByte(cell.ExplicitValue, CultureInfo.InvariantCulture) == Convert.ToByte(column.Value, CultureInfo.InvariantCulture);
                // Long and BigDecimal cells are compared as decimal.
                case VariableType.Long:
                case VariableType.BigDecimal:
                    return Convert.ToDecimal(cell.ExplicitValue, CultureInfo.InvariantCulture) == Convert.ToDecimal(column.Value, CultureInfo.InvariantCulture);
                // Any other type falls back to == on the two object values.
                default:
                    return cell.ExplicitValue == column.Value;
            }
        }

        /// <summary>
        /// Updates the cell's value for column with null/empty value.
        /// </summary>
        /// <param name="columns"></param>
        private void UpdateDefaultColumnValues(ComplexVarColumnCollection columns)
        {
            // Each column is changed in place, and only when its value is null or its ToString is
            // empty. Any non-empty value, whitespace included, is kept as it is.
            foreach (var col in columns)
            {
                switch (col.ColumnType)
                {
                    // All numeric types default to the boxed int 0, whatever the exact numeric
                    // type.
                    case VariableType.Int:
                    case VariableType.Float:
                    case VariableType.Double:
                    case VariableType.BigDecimal:
                    case VariableType.Decimal:
                    case VariableType.Long:
                    case VariableType.Byte:
                        if (col.Value == null || string.IsNullOrEmpty(col.Value.ToString()))
                        {
                            col.Value = 0;
                        }
                        break;

                    case VariableType.Bool:
                        if (col.Value == null || string.IsNullOrEmpty(col.Value.ToString()))
                        {
                            col.Value = false;
                        }
                        break;

                    // An empty date takes the current local time as an invariant-culture string,
                    // so the default depends on when the update runs.
                    case VariableType.Date:
                        if (col.Value == null || string.IsNullOrEmpty(col.Value.ToString()))
                        {
                            col.Value = Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture);
                        }
                        break;

                    // Null and StringId columns turn an empty string into null instead of keeping
                    // the empty string.
                    case VariableType.Null:
                    case VariableType.StringId:
                        if (col.Value == null || string.IsNullOrEmpty(col.Value.ToString()))
                        {
                            col.Value = null;
                        }
                        break;

                    // Every other type, text included, defaults to an empty string.
                    default:
                        if (col.Value == null || string.IsNullOrEmpty(col.Value.ToString()))
                        {
                            col.Value = string.Empty;
                        }
                        break;
                }
            }
        }
    }
}
