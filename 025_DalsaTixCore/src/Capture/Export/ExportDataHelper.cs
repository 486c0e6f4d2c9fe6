using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Enumerations;


namespace DalsaTix.Core.Capture.Export
{
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common.Validation;

    /// <summary>
    /// Helper class for Capture Export Utility
    /// </summary>
    public class ExportDataHelper
    {
        #region Methods

        /// <summary>
        /// Methode to process runtime field names
        /// </summary>
        /// <param name="tableField">The table field.</param>
        /// <param name="runtimeFields">The runtime fields to add to.</param>
        /// <param name="documentField">The document field.</param>
        /// <param name="delimiter">The delimiter between row values.</param>
        /// <param name="captureField">The capture field.</param>
        public void ProcessRuntimeFields(TableField tableField, RuntimeFieldDataCollection runtimeFields, RuntimeFieldData documentField, string delimiter, CaptureField captureField)
        {
            // Table columns are only flattened when both the column list and the target collection
            // exist, and otherwise the code falls back to a single field.
            if (tableField != null && tableField.FieldColumns != null && runtimeFields != null)
            {
                // The column index must match each row's position in Cells, because GetColumnalue
                // reads the cell by index.
                int colIndex = 0;
                foreach (CaptureField fieldColumn in tableField.FieldColumns)
                {
                    RuntimeFieldData runtimefield = new RuntimeFieldData();
                    runtimefield.Name = fieldColumn.Name;
                    // Every row's cell is read at this index, so each row must have at least as
                    // many cells as there are columns.
                    runtimefield.Value = GetColumnalue(colIndex, documentField, delimiter);
                    runtimeFields.Add(runtimefield);
                    colIndex += 1;
                }
            }
            else
            {
                if (captureField != null)
                {
                    // Only the document field's name is changed here, and the RuntimeFieldData
                    // built here is not added anywhere.
                    ArgumentValidator.ValidateForNotNull("documentField", documentField);
                    RuntimeFieldData runtimefield = new RuntimeFieldData();
                    runtimefield.Name = captureField.Name;
                    documentField.Name = runtimefield.Name;
                }
            }
        }

        /// <summary>
        /// Methode to process designtime field names
        /// </summary>
        /// <param name="tableField">The table field.</param>
        /// <param name="connectorJob">The connector job.</param>
        /// <param name="fieldNames">The field names to add to.</param>
        /// <param name="captureField">The capture field.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Designtime", Justification = "ok")]
        public void ProcessDesigntimeFields(TableField tableField, ConnectorJob connectorJob, List<string> fieldNames, CaptureField captureField)
        {
            if (tableField != null && tableField.FieldColumns != null && connectorJob != null)
            {
                string tableName = tableField.Name;
                foreach (CaptureField fieldColumn in tableField.FieldColumns)
                {
                    AddIndexFieldstoConnectorJob(fieldColumn, fieldNames, tableName, connectorJob);
                }
            }
            else
            {
                // Outside a table, the field is added with an empty table name.
                if (connectorJob != null && captureField != null)
                {
                    AddIndexFieldstoConnectorJob(captureField, fieldNames, string.Empty, connectorJob);
                }
            }
        }

        /// <summary>
        /// Method to Read infomation from inf file located in drive
        /// </summary>
        /// <param name="filePath">The path of the inf file.</param>
        /// <returns>The export connectors read from the file.</returns>
        public ExportConnectorInfoCollection ReadInfFile(string filePath)
        {
            ExportConnectorInfoCollection exportConnectorInfoCollection = new ExportConnectorInfoCollection();
            InfReader infReader = new InfReader(filePath);
            List<string> scriptNames = infReader.RetrieveScriptNames();
            foreach (var scriptname in scriptNames)
            {
                // Empty script names in the inf file are skipped.
                if (!string.IsNullOrEmpty(scriptname))
                {
                    ExportConnector exportConnector = infReader.ReadScript(scriptname);
                    exportConnectorInfoCollection.Add(exportConnector);
                }
            }

            return exportConnectorInfoCollection;
        }

        /// <summary>
        /// Method to register the script to database
        /// </summary>
        /// <param name="exportConnector">The export connector.</param>
        public void RegisterExportConnector(ExportConnector exportConnector)
        {
            // The second argument tells registration apart from unregistration.
            RegistrationProcessor.RegisterConnector(exportConnector, true);
        }

        /// <summary>
        /// Method to unregister the script
        /// </summary>
        /// <param name="exportConnector">The export connector.</param>
        public void UnregisterExportConnector(ExportConnector exportConnector)
        {
            RegistrationProcessor.RegisterConnector(exportConnector, false);
        }

        /// <summary>
        /// Method to add the index field info to connector job 
        /// </summary>
        /// <param name="fieldColumn">The field to add.</param>
        /// <param name="fieldNames">The field names to add to.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="connectorJob">The connector job.</param>
        private void AddIndexFieldstoConnectorJob(CaptureField fieldColumn, List<string> fieldNames, string tableName, ConnectorJob connectorJob)
        {
            IndexField indexfield = new IndexField();
            string fieldName = string.Empty;
            // When fieldNames is null the name stays empty, but the field is still added to the
            // job.
            if (fieldColumn != null && fieldNames != null)
            {
                fieldName = fieldColumn.Name;
                fieldNames.Add(fieldName);
            }

            indexfield.Name = fieldName;
            // A null fieldColumn fails here, even though the check above allows it.
            indexfield.FieldType = indexfield.GetExportConnectorSQLType(fieldColumn.FieldType);
            indexfield.TableName = tableName;
            connectorJob.IndexFields.Add(indexfield);
        }

        /// <summary>
        /// Method to get value form the list of RuntimeTableCell 
        /// </summary>
        /// <param name="colCount">The column index.</param>
        /// <param name="documentField">The document field.</param>
        /// <param name="delimiter">The delimiter between row values.</param>
        /// <returns>The column values of all rows joined by the delimiter.</returns>
        private string GetColumnalue(int colCount, RuntimeFieldData documentField, string delimiter)
        {
            string value = string.Empty;
            if (documentField.Table.Rows.Count > 0) 
            {
                for (int i = 0; i < documentField.Table.Rows.Count; i++)
                {
                    // A null cell still adds a delimiter, so every row keeps its position in the
                    // joined value.
                    if (documentField.Table.Rows[i].Cells[colCount].Value != null)
                    {
                        value += documentField.Table.Rows[i].Cells[colCount].Value + delimiter;
                    }
                    else
                    {
                        value += delimiter;
                    }
                }                     

                // The trailing delimiter is removed, e.g. values a, null and b with ";" give
                // "a;;b".
                if (value.Length >= delimiter.Length)
                {
                    value = value.Substring(0, value.Length - delimiter.Length);
                }                                  
            }

            return value;
        }

        #endregion
    }
}
