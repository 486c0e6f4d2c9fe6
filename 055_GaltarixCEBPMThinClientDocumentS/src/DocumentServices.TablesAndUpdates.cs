/*
 * Implements table-row editing and post-edit retrieval for documents held in a batch session by
 * the data layer. The append, insert, delete and interpolate operations share one path: resolve
 * the session, load the document and its parent folder, check that the field is a table, change
 * the rows, save the session, and release the loaded objects in a finally block through
 * DataLayerManager.Cleanup. Insert, append and interpolate return a ChangeContainer holding a
 * Field copy of the table with the affected rows, each cell stamped with its row index. The
 * Get...Updates methods turn a folder or document id into a ValidationDataContainer through
 * GetModifications. SaveChanges applies a client's ChangeContainer to folder and document fields.
 * The public overloads taking a CommonInfo or a batch id only resolve the InternalSessionData and
 * delegate to a private method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galtarix.CEBPM.ThinClient.DocumentServices.Service;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.CEBPM.DataLayer.Exceptions;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using FieldType = Galtarix.CEBPM.DataLayer.Api.FieldType;

    /// <summary>DocumentServices interface provides methods for managing
    /// documents and folders
    /// </summary>
    internal partial class DocumentServices : IDocumentServices, IDocumentValidationServices, IDocumentEditingServices,
        IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
    {
        /// <summary>
        /// Sentinel stored in every row's Tag before interpolation; a row whose Tag still holds it
        /// afterwards was not touched by InterpolateFromTableRow, so it is left out of the result
        /// and its Tag is reset to 0.
        /// </summary>
        private const int InvalidRowTag = -1000;

        /// <summary>
        /// Adds one or more rows to an existing populated table.
        /// </summary>
        /// <param name="batchId"></param>
        public ChangeContainer AddPopulatedTableRows(
            string batchId,
            string docId,
            FieldIdentity fieldIdentity,
            IList<string> columnNames,
            IList<IList<object>> values,
            bool append = false,
            bool parseValue = true)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            IFolder folder;
            IDocument document =
                DataLayerManager.GetSessionDocument(sessionData, docId, out folder);
            var change = new ChangeContainer();
            // When there is nothing to add, the empty container is returned and the table,
            // including its existing rows, is left as it is even when append is false.
            if (values == null || values.Count == 0)
            {
                return change;
            }

            try
            {
                IField tableField =
                    Field.GetDataLayerFieldById(document.Fields, fieldIdentity.FieldId);
                // Only table fields have rows; any other field type is rejected with an
                // ApplicationException, which the catch below logs and rethrows.
                if (tableField.FieldType != Galtarix.CEBPM.DataLayer.Api.FieldType.Table)
                {
                    throw new ApplicationException("CANNOT_INSERT_ROW_IN_NON_TABLE_FIELD");
                }

                ITable table = tableField.Table;
                int existing = 0;
                // existing is the offset for the reported row indexes. With 4 rows already present
                // and append true, two new rows are reported as rows 4 and 5; after a clear it
                // stays 0.
                if (append)
                {
                    existing = table.Rows.Count;
                }
                else
                {
                    table.Rows.Clear();
                }

                // The Field copy is built after any clear, and the new rows are appended to its
                // Table.Rows below, so it is what the caller receives as the changed field.
                var dsField = new Field(tableField, false);
                IList<TableRow> rows = dsField.Table.Rows;
                int width = columnNames.Count;
                ITableColumnsCollection cols = table.Columns;
                IDictionary<string, TableRowInformation> colMap = new Dictionary<string, TableRowInformation>();
                // Maps each requested column name to its index and type once, so the per-cell loop
                // only needs a dictionary lookup. Single throws if a name matches no column or
                // more than one column, and Add throws if columnNames repeats a name. An unknown
                // or duplicated column therefore aborts the whole call before any row is added.
                columnNames.ForEach(colName =>
                {
                    int columnIndex =
                        Enumerable.Range(0, cols.Count).Single(index => cols[index].Name == colName);
                    colMap.Add(colName, new TableRowInformation
                    {
                        Index = columnIndex,
                        Type = cols[columnIndex].ColumnType
                    });
                });
                // Each entry in values becomes one new row appended at the end of the table;
                // columns not named in columnNames keep whatever AddNewRow gave them.
                for (int i = 0; i < values.Count; i++)
                {
                    IList<object> value = values[i];
                    ITableRow row = table.AddNewRow();
                    for (int j = 0; j < width; j++)
                    {
                        TableRowInformation tri = colMap[columnNames[j]];
                        // The raw value is passed both as an object and, when it is a string, as
                        // text; parseValue is forwarded unchanged.
                        Manager.FieldManager.UpdateFieldValue(row[tri.Index], tri.Type,
                            value[j], value[j] as string, parseValue);
                    }

                    // Statistics and the returned TableRow both use the row's absolute position, i
                    // + existing, not its position within values.
                    ActivityStatisticsManager.AddTableRow(document, tableField, row, i + existing);
                    rows.Add(new TableRow(row, i + existing));
                }

                // Consistency is restored once, after every row is in place and before the session
                // is saved.
                document.EnsureConsistency(tableField);
                DataLayerManager.SaveSession(sessionData, folder, null, document, null,
                    false, false, true, false);
                change.DocumentId = docId;
                change.DocumentFields = new List<Field> { dsField };

                // The reporting session is opened for the document only after the data-layer save
                // has succeeded. The session's transient flag is cleared before that reporting
                // session is saved.
                IGaltarixReporting reporter = ReportingManager.OpenReportingBatchSession(sessionData, null, null, document);
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, reporter, true, document);
            }
            catch (Exception e)
            {
                // Every failure is logged and rethrown unchanged; the finally block still runs.
                Logger.LogError(e.Message, e);
                throw;
            }
            finally
            {
                // Runs on success and on failure, releasing the folder and document loaded for
                // this batch at the start.
                DataLayerManager.Cleanup(sessionData.BatchId, folder, document);
            }
            return change;
        }

        /// <summary>
        /// Inserts one row at rowIndex, or appends it at the end when rowIndex is negative,
        /// optionally filling cells from data. The result holds a copy of the table field
        /// containing only the new row, whose cells carry its final index. A non-negative rowIndex
        /// must be below the current row count, so appending is only possible with a negative
        /// index.
        /// </summary>
        private ChangeContainer InsertTableRow(
            InternalSessionData sessionData,
            string docId,
            FieldIdentity fieldIdentity,
            int rowIndex,
            IEnumerable<KeyValuePair<string, object>> data = null,
            bool parseValue = true)
        {
            IFolder parentFolder;
            IDocument document =
                DataLayerManager.GetSessionDocument(sessionData, docId, out parentFolder);
            ChangeContainer change = new ChangeContainer();

            try
            {
                IField tableField =
                    Field.GetDataLayerFieldById(document.Fields, fieldIdentity.FieldId);
                if (tableField.FieldType != Galtarix.CEBPM.DataLayer.Api.FieldType.Table)
                {
                    throw new DocumentServicesException(DSErrorCode.InvalidOperation,
                        "CANNOT_INSERT_ROW_IN_NON_TABLE_FIELD");
                }
                ITable table = tableField.Table;
                // rowIndex equal to Rows.Count is rejected too. For example, with 5 rows, 0 to 4
                // are passed to AddNewRow(rowIndex), 5 throws, and -1 appends.
                if (rowIndex >= table.Rows.Count)
                {
                    throw new DocumentServicesException(DSErrorCode.InvalidOperation,
                        "ROW_INDEX_OUTSIDE_TABLE_RANGE");
                }
                ITableRow newRow = rowIndex >= 0 ? table.AddNewRow(rowIndex) : table.AddNewRow();
                if (data != null)
                {
                    ITableColumnsCollection cols = table.Columns;
                    // Column name to position map; if two columns share a name, the later one's
                    // position wins.
                    IDictionary<string, int> map = new Dictionary<string, int>();
                    int i = 0;
                    foreach (ITableColumn col in cols)
                    {
                        map[col.Name] = i++;
                    }
                    // Keys that name no column are skipped silently; i is reused as the out
                    // variable holding the matched column index. Unlike AddPopulatedTableRows, the
                    // text argument here is null.
                    foreach (KeyValuePair<string, object> pair in data)
                    {
                        if (map.TryGetValue(pair.Key, out i))
                        {
                            Manager.FieldManager.UpdateFieldValue(newRow[i], cols[i].ColumnType,
                                pair.Value, null, parseValue);
                        }
                    }
                }
                // Consistency and statistics are updated before the save. Statistics receive the
                // requested rowIndex, which is negative when the row was appended.
                document.EnsureConsistency(tableField);
                ActivityStatisticsManager.AddTableRow(document, tableField, newRow, rowIndex);

                DataLayerManager.SaveSession(sessionData, parentFolder, null, document, null, false, false, true, false);
                change.DocumentId = docId;

                IList<Field> dsFields = new List<Field>();
                // The copy's rows are cleared so that only the inserted row is returned.
                Field dsTableField = new Field(tableField, false);
                IList<TableRow> dsRows = dsTableField.Table.Rows;
                dsRows.Clear();
                dsRows.Add(new TableRow(newRow));
                IList<TableCell> cells = dsRows[0].Cells;
                // TableRow(newRow) is built without a position, so each cell is stamped with the
                // real index. This is the requested index, or the last index when the row was
                // appended, e.g. 5 for a table that had 5 rows.
                int actualRowIndex = rowIndex >= 0 ? rowIndex : table.Rows.Count - 1;
                foreach (TableCell cell in cells)
                {
                    cell.Row = actualRowIndex;
                }
                dsFields.Add(dsTableField);
                change.DocumentFields = dsFields;

                IGaltarixReporting reporter = ReportingManager.OpenReportingBatchSession(sessionData, null, null, document);
                sessionData.IsTransient = false;
                ReportingManager.SaveReportingBatchSession(sessionData, reporter, true, document);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw;
            }
            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, parentFolder, document);
            }
            return change;
        }

        /// <summary>
        /// Removes the rows at the given zero-based positions from a table field; the session is
        /// resolved from the caller's CommonInfo.
        /// </summary>
        public void DeleteTableRow(
            CommonInfo info,
            string docId,
            FieldIdentity fieldIdentity,
            IEnumerable<int> rows)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            DeleteTableRow(sessionData, docId, fieldIdentity, rows);
        }

        /// <summary>
        /// Same deletion, with the session looked up by batch id.
        /// </summary>
        public void DeleteTableRow(
            string batchId,
            string docId,
            FieldIdentity fieldIdentity,
            IEnumerable<int> rows)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            DeleteTableRow(sessionData, docId, fieldIdentity, rows);
        }

        /// <summary>
        /// Deletes several rows with a single save and reports their Ids to the reporting session.
        /// Every position must lie inside the current table; one out-of-range entry aborts the call
        /// before anything is removed.
        /// </summary>
        private void DeleteTableRow(
            InternalSessionData sessionData,
            string docId,
            FieldIdentity fieldIdentity,
            IEnumerable<int> rows)
        {
            IFolder parentFolder;
            IDocument document =
                DataLayerManager.GetSessionDocument(sessionData, docId, out parentFolder);

            try
            {
                IField dlField =
                    Field.GetDataLayerFieldById(document.Fields, fieldIdentity.FieldId);
                if (dlField.FieldType != Galtarix.CEBPM.DataLayer.Api.FieldType.Table)
                {
                    throw new DocumentServicesException(DSErrorCode.InvalidOperation,
                        "CANNOT_DELETE_ROW_IN_NON_TABLE_FIELD");
                }

                // Checking only the largest and smallest entries covers every position. With 5
                // rows, {0, 4} passes, while {2, 5} or {-1} throws.
                if ((rows.Max() >= dlField.Table.Rows.Count) || (rows.Min() < 0))
                {
                    throw new DocumentServicesException(DSErrorCode.InvalidOperation,
                        "ROW_INDEX_OUTSIDE_TABLE_RANGE");
                }
                // Positions are removed from highest to lowest, so each removal leaves the lower
                // positions pointing at the intended rows. Deleting {1, 3} removes position 3 and
                // then 1; removing 1 first would shift the old row 4 into position 3.
                IEnumerable<int> sortedRows = rows.OrderBy(a => a).Reverse();
                // ToList captures the row Ids now, before any removal changes what each position
                // refers to; they are used for the report after the save.
                IEnumerable<int> rowIds = sortedRows.Select(ind => dlField.Table.Rows[ind].Id).ToList();
                // Each value here is a position taken from sortedRows, and that same position is
                // passed to the statistics manager.
                foreach (int rowId in sortedRows)
                {
                    dlField.Table.Rows.RemoveAt(rowId);
                    ActivityStatisticsManager.DeleteTableRow(document, dlField, rowId);
                }
                // Consistency is restored and the session saved once, after all removals.
                document.EnsureConsistency(dlField);
                DataLayerManager.SaveSession(sessionData, parentFolder, null, document, null, false, false, true, false);

                // Unlike the insert paths, the reporting session is opened with the document's
                // root folder, and the deletion is recorded explicitly with the captured Ids.
                IGaltarixReporting reporter = ReportingManager.OpenReportingBatchSession(sessionData, document.RootFolder, null, null);
                reporter.ReportDeleteRowsFromTableField(document.Id, dlField.Name, rowIds);
                ReportingManager.SaveReportingBatchSession(sessionData, reporter, true, document);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw;
            }

            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, parentFolder, document);
            }
        }

        /// <summary>
        /// Interpolates values of the given table field into the cells of the selected row and semantically similar rows.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="docId"></param>
        /// <param name="fieldIdentity"></param>
        /// <param name="selectedRowIndex"></param>
        public ChangeContainer Interpolate(CommonInfo info, string docId, FieldIdentity fieldIdentity,
            int selectedRowIndex)
        {
            // Resolves the session from CommonInfo and interpolates from the selected row with the
            // default endIndex of -1.
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            return Interpolate(sessionData, docId, fieldIdentity, selectedRowIndex);
        }

        public ChangeContainer Interpolate(string batchId, string docId, FieldIdentity fieldIdentity,
            int selectedRowIndex)
        {
            // Same as above, with the session looked up by batch id.
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            return Interpolate(sessionData, docId, fieldIdentity, selectedRowIndex);
        }

        /// <summary>
        /// Interpolates from the selected row up to endIndex (-1: the last row).
        /// </summary>
        public ChangeContainer Interpolate(string batchId, string docId, FieldIdentity fieldIdentity,
            int selectedRowIndex, int endIndex)
        {
            // Passes the caller's endIndex through to the private overload.
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            return Interpolate(sessionData, docId, fieldIdentity, selectedRowIndex, endIndex);
        }

        /// <summary>
        /// Runs the document's interpolation over a table field and returns the rows it changed.
        /// Change detection works through row tags: every row is first marked with InvalidRowTag,
        /// and after InterpolateFromTableRow each row whose tag differs is taken as modified. Only
        /// a selectedRowIndex past the end is checked here; endIndex is passed through as given.
        /// </summary>
        private ChangeContainer Interpolate(InternalSessionData sessionData, string docId,
            FieldIdentity fieldIdentity, int selectedRowIndex, int endIndex = -1)
        {
            IFolder parentFolder;
            IDocument document =
                DataLayerManager.GetSessionDocument(sessionData, docId, out parentFolder);
            var change = new ChangeContainer();

            try
            {
                IField field =
                    Field.GetDataLayerFieldById(document.Fields, fieldIdentity.FieldId);
                if (field.FieldType != Galtarix.CEBPM.DataLayer.Api.FieldType.Table)
                {
                    throw new DocumentServicesException(DSErrorCode.InvalidOperation,
                        "CANNOT_INTERPOLATE_ROW_IN_NON_TABLE_FIELD");
                }

                ITable table = field.Table;
                ITableRowsCollection rows = table.Rows;
                int rowsCount = rows.Count;
                if (selectedRowIndex >= rowsCount)
                {
                    throw new DocumentServicesException(DSErrorCode.InvalidOperation,
                        "ROW_INDEX_OUTSIDE_TABLE_RANGE");
                }
                // Must come before the interpolation, so that a tag left unchanged afterwards
                // marks a row the interpolation did not touch.
                foreach (ITableRow row in rows)
                {
                    row.Tag = InvalidRowTag;
                }

                document.InterpolateFromTableRow(fieldIdentity.FieldId, selectedRowIndex, endIndex);
                change.DocumentId = docId;
                IList<Field> dsFields = new List<Field>();
                Field dsTableField = new Field(field, false);
                IList<TableRow> dsRows = dsTableField.Table.Rows;
                dsRows.Clear();
                // The count is read again after interpolation rather than reusing rowsCount. i is
                // each row's position in the live table and is used both for statistics and to
                // stamp the returned cells.
                for (int i = 0, total = rows.Count; i < total; i++)
                {
                    ITableRow row = rows[i];
                    if (row.Tag != InvalidRowTag)
                    {
                        ActivityStatisticsManager.AddTableRow(document, field, row, i);
                        dsRows.Add(new TableRow(row));
                        IList<TableCell> cells = dsRows[dsRows.Count - 1].Cells;
                        foreach (TableCell cell in cells)
                        {
                            cell.Row = i;
                        }
                    }
                    else
                    {
                        // Untouched rows get tag 0 so the sentinel does not remain on them after
                        // the call.
                        row.Tag = 0;
                    }
                }
                dsFields.Add(dsTableField);
                change.DocumentFields = dsFields;

                // The session is saved after the result is assembled; this path opens no reporting
                // session.
                DataLayerManager.SaveSession(sessionData, parentFolder, null, document, null, false, false, true, false);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw;
            }

            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, parentFolder, document);
            }
            return change;
        }


        /// <summary>
        /// Gets a container with the post validation information which includes all the fields that were 
        /// changed during validation.
        /// </summary>
        /// <param name="batchId"></param>
        /// <param name="isFolder"></param>
        /// <param name="id"></param>
        /// <param name="changes"></param>
        /// <returns></returns>
        public ValidationDataContainer GetPostValidationUpdates(string batchId, bool isFolder, string id,
            ChangeContainer changes)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            return GetPostValidationUpdates(sessionData, isFolder, id, changes);
        }

        public ValidationDataContainer GetPostValidationUpdates(CommonInfo info, bool isFolder,
            string id, ChangeContainer changes)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            ValidationDataContainer result = GetPostValidationUpdates(sessionData, isFolder, id, changes);
            return result;
        }

        /// <summary>
        /// When changes is non-null, its IsFolderChanges result chooses between folder and
        /// document, and its FolderId or DocumentId replaces id. isFolder and id are used only when
        /// changes is null.
        /// </summary>
        private ValidationDataContainer GetPostValidationUpdates(InternalSessionData sessionData, bool isFolder,
            string id, ChangeContainer changes)
        {
            string debugInfo = PerformanceLogger.GetDebugInfo(isFolder ? EntityOption.Folder : EntityOption.Document,
                ValidateOption.All, BatchEditOption.None);
            // The begin entry is created only when information logging is enabled for debugInfo;
            // otherwise LogEnd receives null.
            Logger.MethodLogger perfLoggerGetPostValidationUpdates = (Logger.IsInformation(debugInfo)) ?
                Logger.LogInfoBegin("DocumentServices.GetPostValidationUpdates[" + sessionData.BatchId +
                                     " : isFolder=" + isFolder +
                                     " : id=" + id + " : changes=" + changes, true) : null;
            bool isFolderChanges = changes != null ? changes.IsFolderChanges() : isFolder;

            try
            {
                ValidationDataContainer result = isFolderChanges
                    ? GetUpdatedFolder(sessionData, changes != null ? changes.FolderId : id)
                    : GetUpdatedDocument(sessionData, changes != null ? changes.DocumentId : id);
                return result;
            }
            finally
            {
                // Ends the timing entry whether the lookup returns or throws.
                Logger.LogEnd(perfLoggerGetPostValidationUpdates, debugInfo);
            }
        }


        /// <summary>
        /// Gets a container with the post processing information which includes all the fields that were 
        /// changed during post processing.
        /// </summary>
        public PostProcessUpdates GetPostBatchEditUpdates(string batchId, bool isSrcFolder, string srcId,
            bool isDestFolder = false, string destId = null)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            return GetPostBatchEditUpdates(sessionData, isSrcFolder, srcId, isDestFolder, destId);
        }

        public PostProcessUpdates GetPostBatchEditUpdates(CommonInfo info, bool isSrcFolder, string srcId,
            bool isDestFolder = false, string destId = null)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            return GetPostBatchEditUpdates(sessionData, isSrcFolder, srcId, isDestFolder, destId);
        }

        /// <summary>
        /// Computes the source and destination results, then adds the modifications of each listed
        /// folder to the source's FoldersModified. Null, empty and repeated ids are skipped,
        /// folders that cannot be loaded are ignored, and a modification whose Id is already in the
        /// list is not added again. With no source result or no folder list, the plain result is
        /// returned unchanged.
        /// </summary>
        public PostProcessUpdates GetPostBatchEditUpdates(CommonInfo info, bool isSrcFolder, string srcId, IEnumerable<string> updateFolderIds,
            string destId, bool isDestFolder = false)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            PostProcessUpdates result = GetPostBatchEditUpdates(sessionData, isSrcFolder, srcId, isDestFolder, destId);
            ValidationDataContainer source = result.sourceValidationResult;
            if (source == null || updateFolderIds == null)
            {
                return result;
            }

            // Each folder is reported once, whichever of the listed folders it is reached from.
            source.FoldersModified = source.FoldersModified ?? new List<FolderModification>();
            foreach (string folderId in updateFolderIds.Where(id => !string.IsNullOrEmpty(id)).Distinct())
            {
                // Loaded without a lock and with the ids of documents changed in this session, the
                // same way GetUpdatedFolder loads its folder.
                IFolder folder = DataLayerManager.GetDataLayerFolderById(sessionData,
                    folderId, "", FolderLockType.NotLocked, false,
                    sessionData.DocIdsChangedInSession.ToList());
                if (folder == null)
                {
                    continue;
                }

                foreach (FolderModification modification in GetFolderModifications(sessionData, folder))
                {
                    if (!source.FoldersModified.Any(m => m.Id == modification.Id))
                    {
                        source.FoldersModified.Add(modification);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the source result when srcId is given, and the destination result when destId is
        /// given and differs from srcId; otherwise the property is not assigned here.
        /// </summary>
        private PostProcessUpdates GetPostBatchEditUpdates(InternalSessionData sessionData, bool isSrcFolder,
            string srcId, bool isDestFolder = false, string destId = null)
        {
            Logger.MethodLogger perfLoggerGetPostBatchEditUpdates = (Logger.IsInformation()) ?
                Logger.LogInfoBegin("DocumentServices.GetPostBatchEditUpdates[" + sessionData.BatchId + "] srcId = " +
                                     srcId + " : isSrcFolder = " + isSrcFolder + " : destId = " + destId +
                                     " : isDestFolder = " + isDestFolder) : null;
            PostProcessUpdates result = new PostProcessUpdates();

            try
            {
                if (srcId != null)
                {
                    result.sourceValidationResult = isSrcFolder ? GetUpdatedFolder(sessionData, srcId) : GetUpdatedDocument(sessionData, srcId);
                }

                // Document stamp updates might affect the destination id which is unnecessary in this case.
                if (destId != null && destId != srcId)
                {
                    result.destinationValidationResult = isDestFolder
                        ? GetUpdatedFolder(sessionData, destId)
                        : GetUpdatedDocument(sessionData, destId);
                }
            }
            catch (DocumentServicesException ex)
            {
                // Here we have to workaround a temporary DL bug that should be fixed in a future version of DL
                // TrueValue DL cannot find the Document object by id of the page that was deleted, only by id of the document.
                // When the document is removed as a post process action change container returns the Id, but not the object and srcId become null 
                // So we should not call GetPostValidationUpdates for this srcId
                RepositoryAccessException rae = ex.InnerException as RepositoryAccessException;
                // Only a RepositoryAccessException carried as the inner exception gets special
                // handling, and it is always logged as a warning.
                if (rae != null)
                {
                    Logger.LogWarning(rae.Message + " : " + rae.StackTrace);
                    // When the message says the object was not found, the source result becomes an
                    // empty container and the method returns without computing a destination
                    // result; the finally block still ends the log entry. Any other failure is
                    // rethrown.
                    if (rae.Message.Contains("not found in the repository."))
                    {
                        result.sourceValidationResult = new ValidationDataContainer();
                        return result;
                    }
                }
                throw;
            }
            finally
            {
                Logger.LogEnd(perfLoggerGetPostBatchEditUpdates);
            }

            return result;
        }

        /// <summary>
        /// Gets the updated folder, and reflects the fields values changes.
        /// </summary>
        /// <param name="info">Session information</param>
        /// <param name="folderId">Folder ID</param>
        /// <returns>An updated folder object after validation</returns>
        public ValidationDataContainer GetUpdatedFolder(CommonInfo info, string folderId)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            return GetUpdatedFolder(sessionData, folderId);
        }

        /// <summary>
        /// Loads the folder unlocked and asks GetModifications for its changes with no document. It
        /// then stamps the container with the folder id and IsFolder true so callers can tell
        /// folder results from document results.
        /// </summary>
        private ValidationDataContainer GetUpdatedFolder(InternalSessionData sessionData, string folderId)
        {
            Logger.MethodLogger perfLoggerGetUpdatedFolder = (Logger.IsInformation()) ?
                Logger.LogInfoBegin("DocumentServices.GetUpdatedFolder[" + sessionData.BatchId + "] folderId = " +
                                     folderId) : null;

            IFolder folder = DataLayerManager.GetDataLayerFolderById(sessionData,
                folderId, "", FolderLockType.NotLocked, false,
                sessionData.DocIdsChangedInSession.ToList());

            var result = GetModifications(sessionData, folder, null);
            result.Id = folderId;
            result.IsFolder = true;

            Logger.LogEnd(perfLoggerGetUpdatedFolder);

            return result;
        }

        /// <summary>
        /// Gets the document data as a container.
        /// </summary>
        public DocumentDataContainer GetDocumentDataContainer(string batchId, string docId)
        {
            // Pairs the document model from DocumentManager with its post-validation data, both
            // read from the same session for docId. Errors are logged with the method name and
            // rethrown.
            Logger.MethodLogger perfLoggerGetUpdatedFolder = (Logger.IsInformation()) ?
                 Logger.LogInfoBegin("DocumentServices.GetDocumentDataContainer[" + batchId + "] docId = " +
                                     docId) : null;
            try
            {
                InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
                Document document = DocumentManager.GetDocument(sessionData, docId);
                ValidationDataContainer docValidationData = GetUpdatedDocument(sessionData, docId);

                return new DocumentDataContainer(document, docValidationData);
            }
            catch (Exception ex)
            {
                Logger.LogError("DocumentServices.GetDocumentDataContainer ERROR: " + ex.Message, ex);
                throw;
            }
            finally
            {
                Logger.LogEnd(perfLoggerGetUpdatedFolder);
            }

        }

        /// <summary>
        /// Gets the updated documents, and reflects the fields values changes.
        /// </summary>
        /// <param name="info">Session information</param>
        /// <param name="docId">Document ID</param>
        /// <returns>An updated document object after validation</returns>
        public ValidationDataContainer GetUpdatedDocument(CommonInfo info, string docId)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            return GetUpdatedDocument(sessionData, docId);
        }

        public ValidationDataContainer GetUpdatedDocument(string batchId, string docId)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            return GetUpdatedDocument(sessionData, docId);
        }

        /// <summary>
        /// Document counterpart of GetUpdatedFolder: loads the session document, passing whether
        /// the batch is in an atomic operation, and gets its modifications with no folder. The
        /// container is tagged with docId and IsFolder false.
        /// </summary>
        private ValidationDataContainer GetUpdatedDocument(InternalSessionData sessionData, string docId)
        {
            Logger.MethodLogger perfLoggerGetUpdatedDocument = (Logger.IsInformation()) ?
                Logger.LogInfoBegin("DocumentServices.GetUpdatedDocument[" + sessionData.BatchId + "] docId = " +
                                     docId) : null;
            IFolder folder;
            IDocument document = DataLayerManager.GetSessionDocument(sessionData, docId, out folder, IsAtomicOperation(sessionData.BatchId));

            var result = GetModifications(sessionData, null, document);
            result.Id = docId;
            result.IsFolder = false;

            Logger.LogEnd(perfLoggerGetUpdatedDocument);

            return result;
        }

        public ValidationDataContainer[] GetUpdatedFolders(CommonInfo info,
             IEnumerable<string> folderIds)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            return GetUpdatedFolders(sessionData, folderIds);
        }

        public ValidationDataContainer[] GetUpdatedFolders(string batchId,
             IEnumerable<string> folderIds)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            return GetUpdatedFolders(sessionData, folderIds);
        }

        /// <summary>
        /// Returns one result per id, in the order the ids are enumerated; an empty sequence gives
        /// an empty array. Each id goes through GetUpdatedFolder, so a single failure aborts the
        /// whole call.
        /// </summary>
        private ValidationDataContainer[] GetUpdatedFolders(InternalSessionData sessionData,
             IEnumerable<string> folderIds)
        {
            var updatedFolders = new ValidationDataContainer[folderIds.Count()];

            for (var i = 0; i < folderIds.Count(); i++)
            {
                updatedFolders[i] = GetUpdatedFolder(sessionData, folderIds.ElementAt(i));
            }

            return updatedFolders;
        }

        /// <summary>
        /// Gets an updated documents, and reflects the fields values changes.
        /// </summary>
        /// <param name="info">Session information</param>
        /// <param name="docIds">Documents IDs</param>
        /// <returns>Updated documents after validation</returns>
        public ValidationDataContainer[] GetUpdatedDocuments(CommonInfo info, IEnumerable<string> docIds)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            return GetUpdatedDocuments(sessionData, docIds);
        }

        public ValidationDataContainer[] GetUpdatedDocuments(string batchId, IEnumerable<string> docIds)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            return GetUpdatedDocuments(sessionData, docIds);
        }

        /// <summary>
        /// Same as GetUpdatedFolders, but for documents: results follow the input order and each
        /// comes from GetUpdatedDocument.
        /// </summary>
        private ValidationDataContainer[] GetUpdatedDocuments(InternalSessionData sessionData, IEnumerable<string> docIds)
        {
            var updatedDocuments = new ValidationDataContainer[docIds.Count()];

            for (var i = 0; i < docIds.Count(); i++)
            {
                updatedDocuments[i] = GetUpdatedDocument(sessionData, docIds.ElementAt(i));
            }

            return updatedDocuments;
        }

        /// <summary>
        /// Both overloads only resolve the session and hand the field to
        /// InternalUpdateFieldInSession.
        /// </summary>
        public void UpdateField(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            InternalUpdateFieldInSession(sessionData, id, isFolder, fieldIdentity, field);
        }

        public void UpdateField(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
        {
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
            InternalUpdateFieldInSession(sessionData, id, isFolder, fieldIdentity, field);
        }


        /// <summary>
        /// Saves the changes passed in the change container.
        /// </summary>
        /// <param name="changes">The changes container</param>
        public void SaveChanges(string batchId, ChangeContainer changes)
        {
            // A null container, or one without changes, returns at once without resolving the
            // session.
            if (changes != null && changes.HasChanges())
            {
                InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId);
                SaveChanges(sessionData, changes);
            }
        }

        public void SaveChanges(CommonInfo info, ChangeContainer changes)
        {
            if (changes != null && changes.HasChanges())
            {
                InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
                SaveChanges(sessionData, changes);
            }
        }

        /// <summary>
        /// Applies a ChangeContainer in a fixed order: optional cache preload, Verified reset for
        /// verification activities, folder fields, and then, when a document id is present,
        /// statistics, document fields and online-learning options. The explicit SaveSession call
        /// runs only when DocumentId is set.
        /// </summary>
        private void SaveChanges(InternalSessionData sessionData, ChangeContainer changes)
        {
            string debugInfo = PerformanceLogger.GetDebugInfo(EntityOption.Document, ValidateOption.All,  BatchEditOption.None);
            Logger.MethodLogger perfLoggerSaveChanges = Logger.IsInformation(debugInfo) ?
                Logger.LogInfoBegin("DocumentServices.SaveChanges[" + sessionData.BatchId + "] " +
                                    (changes.IsFolderChanges()
                                        ? "folderId=" + changes.FolderId
                                        : "docId=" + changes.DocumentId) + " : " +
                                    (changes.DocumentFields != null
                                        ? changes.DocumentFields.Count + " docFields : "
                                        : "0 docFields : ") +
                                    (changes.FolderFields != null
                                        ? changes.FolderFields.Count + " folderFields"
                                        : "0 folderFields"), true) : null;

            {
                // These start as null so that the finally block can call Cleanup even when a
                // failure happens before the document is loaded.
                IFolder folder = null;
                IFolder parentFolder = null;
                IDocument document = null;

                try
                {
                    if (_cache is HybridCache)
                    {
                        if (!string.IsNullOrEmpty(changes.ToDocumentId) && !Utils.IdEquals(changes.ToDocumentId, changes.DocumentId))
                        {
                            LoadFromCacheToMemory(sessionData, new[] { changes.DocumentId, changes.ToDocumentId });
                        }
                        else if (!string.IsNullOrEmpty(changes.DocumentId))
                        {
                            LoadFromCacheToMemory(sessionData, new[] { changes.DocumentId });
                        }
                        else
                        {
                            LoadFromCacheToMemory(sessionData, new List<string>());
                        }
                    }

                    // In a verification activity, each folder field the client sends is marked not
                    // verified before it is applied; document fields get the same treatment below.
                    if (sessionData.ActivityType == ActivityType.VerificationActivity)
                    {
                        foreach (var field in changes.FolderFields)
                        {
                            field.Verified = false;
                        }
                    }

                    // The document id is queued for commit before any field is applied.
                    sessionData.DocIdsToBeCommitted.Add(changes.DocumentId);

                    // Folder fields are applied before document fields.
                    InternalUpdateFields(sessionData, changes.FolderId, true, changes.FolderFields);

                    if (!string.IsNullOrEmpty(changes.DocumentId))
                    {
                        if (sessionData.ActivityType == ActivityType.VerificationActivity)
                        {
                            foreach (var field in changes.DocumentFields)
                            {
                                field.Verified = false;
                            }
                        }

                        // Loads the document's fields together with its folder and parent folder;
                        // these out values are what the finally block releases.
                        var fields = GetSessionFieldsAndParent(sessionData,changes.DocumentId, false, out parentFolder, out folder,
                            out document);

                        // Document statistics are saved only when time or keystrokes are positive,
                        // while field statistics are saved on every call.
                        if(changes.TimeSpent > 0 || changes.NumKeyStrokes > 0)
                        {
                            ActivityStatisticsManager.SaveDocumentStat(document, changes.TimeSpent, changes.NumKeyStrokes);
                        }

                        ActivityStatisticsManager.SaveFieldsStatistics(document, changes);
                        InternalUpdateFieldsInMemory(sessionData, parentFolder, document, fields, false, changes.DocumentFields);

                        if (changes.OnlineLearningOptions.HasValue)
                        {
                            OnlineLearningManager.InternalUpdateOnlineLearningInMemory(document, changes.OnlineLearningOptions.Value);
                        }

                        // Saves with the parent folder when one was found, otherwise with the
                        // folder.
                        DataLayerManager.SaveSession(sessionData, parentFolder ?? folder, null,
                            document, null, false, false, true, false);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex.Message, ex);
                    throw;
                }
                finally
                {
                    // Releases whichever of folder, document and parent folder were loaded, then
                    // closes the timing entry.
                    DataLayerManager.Cleanup(sessionData.BatchId, folder, document, parentFolder);
                    Logger.LogEnd(perfLoggerSaveChanges, debugInfo);
                }
            }
        }
    }
}
