/*
 * Keeps keystroke and time statistics for data-layer documents as XML text extensions stored under
 * two fixed keys, and moves them between those extensions, the client field model and per-thread
 * report maps. Field statistics form a tree of field, table, row and cell entries built from the
 * document's own fields, and table cells are matched to it by position. Edits flow in through
 * SaveFieldsStatistics, SaveFieldStatistics, SaveDocumentStat and the row add and delete methods,
 * each of which serializes the whole summary back onto the document. Before a report push,
 * PrepareToReport copies the stored statistics into thread-static maps keyed by document Id,
 * strips the extensions and saves the document. GetFieldsStat and GetDocumentStat read those maps,
 * and CompletedReport clears them, so the report steps must run on the thread that prepared them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    //aggregate document statistics before report push
    /// <summary>
    /// Document and field statistics. The size is designed to limit the big footprint in the repository extensions.
    /// </summary>
    public class DocumentStat
    {
        /// <summary>
        /// Serialized as an XML attribute; SaveDocumentStat writes it only when the value passed in
        /// is positive.
        /// </summary>
        [XmlAttribute]
        public int TimeSpent { get; set; }
        [XmlAttribute]
        public int KeyStrokes { get; set; }
    }
    /// <summary>
    /// Document fields stats.
    /// </summary>
    [XmlRoot]
    public class FieldsStat
    {
        /// <summary>
        /// The public parameterless constructors on these stat classes let XmlSerializer create
        /// instances when it reads the extension text.
        /// </summary>
        public FieldsStat()
        {
        }
        [XmlElement]
        public List<FieldStat> Fields { get; set; }
        /// <summary>
        /// Sums each field's own count plus every cell count of every table field, and returns 0
        /// when Fields is null or empty. Example: fields with counts 3 and 5, where the second is a
        /// table holding one row with cells of 2 and 4, give 3 + 5 + 2 + 4 = 14.
        /// </summary>
        public int TotalKeyStrokes
        {
            get 
            {
                int keyStrokes = 0;
                if (Fields != null && Fields.Count > 0)
                {
                    // The first SelectMany pairs each table field with its rows, the second
                    // flattens those rows into cell counts, and that cell total is added to the
                    // field-level sum.
                    keyStrokes = Fields.Sum(a => a.NumKeyStrokes) 
                        + Fields.Where(fieldStat => fieldStat.Table != null)
                        .SelectMany(fieldStat => fieldStat.Table.Rows, (fieldStat, row) => new { fieldStat, row })
                        .SelectMany(a => a.row.Cells, (a, cell) => cell.NumKeyStrokes).Sum();
                }
                return keyStrokes;
            }
        }
    }
    /// <summary>
    /// Field stat.
    /// </summary>
    public class FieldStat
    {
        public FieldStat()
        {
        }
        /// <summary>
        /// Matched against the Id of client and data-layer fields when counts are mapped.
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }
        [XmlElement]
        public TableStat Table { get; set; }
        [XmlAttribute]
        public int NumKeyStrokes { get; set; }
    }
    /// <summary>
    /// Table stat.
    /// </summary>
    public class TableStat
    {
        public TableStat()
        {
        }
        [XmlElement]
        public List<RowStat> Rows { get; set; }
    }
    /// <summary>
    /// Row stat.
    /// </summary>
    public class RowStat
    {
        public RowStat()
        {
        }
        /// <summary>
        /// Copied from the data-layer row, but lookups index rows by position, not by this Id.
        /// </summary>
        [XmlAttribute]
        public int Id { get; set; }
        [XmlElement]
        public List<CellStat> Cells { get; set; }
    }
    /// <summary>
    /// Cell stat.
    /// </summary>
    public class CellStat
    {
        public CellStat()
        {
        }
        [XmlAttribute]
        public int NumKeyStrokes { get; set; }
    }

    /// <summary>
    /// Activity statistics manager.
    /// </summary>
    internal class ActivityStatisticsManager
    {
        /// <summary>
        /// Extension key for the serialized FieldsStat; reads and writes must use the same string,
        /// or stored statistics are no longer found.
        /// </summary>
        internal const string FieldsStatsKey = "Galtarix.CEBPM.ThinClient.FieldsStats";
        /// <summary>
        /// Extension key for the serialized DocumentStat.
        /// </summary>
        internal const string DocumentStatsKey = "Galtarix.CEBPM.ThinClient.DocumentStats";

        /// <summary>
        /// ThreadStatic gives each thread its own map, which stays null until PrepareToReport runs
        /// on that thread and becomes null again after CompletedReport.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, FieldsStat> _fieldsStatMap = null;

        /// <summary>
        /// Per-thread copy of document statistics keyed by document Id, filled by PrepareToReport.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, DocumentStat> _documentStatMap = null;

        /// <summary>
        /// Prepares the activity for report push.
        /// </summary>
        /// <param name="sessionData">Session data.</param>
        /// <param name="dlDoc">Dl document.</param>
        internal static void PrepareToReport(IReportingDataLayerManager dataLayerManager, InternalSessionData sessionData, Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc, bool saveUpdates = true)
        {
            // Becomes true only when an extension was removed, so a document without statistics is
            // not saved.
            bool save = false;
            // Statistics are taken from the extension here and then deleted from the document, so
            // after preparation they live only in the thread map.
            DocumentStat documentStat = InternalGetDocumentStat(dlDoc);
            if (documentStat != null)
            {
                // Removing an existing entry before Add keeps the latest statistics when the same
                // document is prepared twice, instead of Add throwing on the duplicate key.
                if (_documentStatMap == null)
                {
                    _documentStatMap = new Dictionary<string, DocumentStat>();
                }
                else if (_documentStatMap.ContainsKey(dlDoc.Id))
                {
                    _documentStatMap.Remove(dlDoc.Id);
                }
                _documentStatMap.Add(dlDoc.Id, documentStat);
                dlDoc.DeleteExtension(DocumentStatsKey);
                save = true;
            }
            // Without createNew this returns null when no extension exists, so documents without
            // field statistics are skipped.
            FieldsStat fieldsStat = RetrieveFieldsStat(dlDoc);
            if (fieldsStat != null)
            {
                if (_fieldsStatMap == null)
                {
                    _fieldsStatMap = new Dictionary<string, FieldsStat>();
                }
                else if (_fieldsStatMap.ContainsKey(dlDoc.Id))
                {
                    _fieldsStatMap.Remove(dlDoc.Id);
                }
                _fieldsStatMap.Add(dlDoc.Id, fieldsStat);
                dlDoc.DeleteExtension(FieldsStatsKey);
                save = true;
            }
            // With saveUpdates false, the extensions are still deleted on the in-memory document,
            // and saving it is left to the caller.
            if (saveUpdates) 
            {
                if (save)
                {
                    dataLayerManager.SaveSessionDocument(sessionData, dlDoc, false, false, false);
                }
            }
        }

        /// <summary>
        /// Prepares the activity for report push.
        /// </summary>
        /// <param name="sessionData">Session data.</param>
        /// <param name="dlDocList">Dl document list.</param>
        internal static void PrepareToReport(IReportingDataLayerManager dataLayerManager, InternalSessionData sessionData, List<Galtarix.CEBPM.DataLayer.Api.IDocument> dlDocList, bool saveUpdates = true)
        {
            if (dlDocList != null && dlDocList.Count > 0)
            {
                // Partial documents are skipped; a null or empty list does nothing.
                foreach (Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc in dlDocList.Where(a => !a.IsPartial))
                {
                    PrepareToReport(dataLayerManager, sessionData, dlDoc, saveUpdates);
                }
            }
        }

        /// <summary>
        /// Prepares the activity for report push.
        /// </summary>
        /// <param name="sessionData">Session data.</param>
        /// <param name="docId">Document id.</param>
        internal static void PrepareToReport(IReportingDataLayerManager dataLayerManager, InternalSessionData sessionData, string docId)
        {
            // Loads the document with a read lock under the session's lock id and always asks for
            // the save when something was removed.
            Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc = dataLayerManager.GetDataLayerDocumentById(sessionData, docId, dataLayerManager.SessionDataManager.GetLockId (sessionData), DocumentLockType.Read, false, false);
            PrepareToReport(dataLayerManager, sessionData, dlDoc, true);
        }

        /// <summary>
        /// Finish preparation after the push is completed.
        /// </summary>
        internal static void CompletedReport()
        {
            // Clears only the calling thread's maps, so it must run on the thread that called
            // PrepareToReport.
            _documentStatMap = null;
            _fieldsStatMap = null;
        }

        /// <summary>
        /// Saves the document stat.
        /// </summary>
        /// <param name="dlDoc">Dl document.</param>
        /// <param name="timeSpent">Time spent.</param>
        /// <param name="keyStrokes">Key strokes.</param>
        internal static void SaveDocumentStat (IDocument dlDoc, int timeSpent, int keyStrokes)
        {
            // A non-positive timeSpent ignores the whole call, keystrokes included. Stored values
            // are replaced, not added to: a stored TimeSpent of 30 followed by a call with 10
            // leaves 10.
            if (timeSpent > 0)
            {
                DocumentStat documentStat = InternalGetDocumentStat(dlDoc);
                if (documentStat == null)
                {
                    documentStat = new DocumentStat();
                }
                documentStat.TimeSpent = timeSpent;
                documentStat.KeyStrokes = keyStrokes;
                SaveDocumentStat(dlDoc, documentStat);
            }
        }

        /// <summary>
        /// Gets the fields statistics.
        /// </summary>
        /// <returns>The fields statistics.</returns>
        /// <param name="dlDoc">Dl document.</param>
        internal static FieldsStat GetFieldsStat(IDocument dlDoc)
        {
            // Reads only the thread map, never the extension, so it returns null before
            // PrepareToReport or after CompletedReport.
            FieldsStat fieldsStat = null;
            if (_fieldsStatMap != null)
            {
                _fieldsStatMap.TryGetValue(dlDoc.Id, out fieldsStat);
            }
            return fieldsStat;
        }

        /// <summary>
        /// Gets the document statistics.
        /// </summary>
        /// <returns>The document statistics.</returns>
        /// <param name="dlDoc">Dl document.</param>
        internal static DocumentStat GetDocumentStat(IDocument dlDoc)
        {
            DocumentStat documentStat = null;
            // A null Id yields null; otherwise the thread map is tried first and the document
            // extension is the fallback.
            if (dlDoc.Id != null)
            {
                if (_documentStatMap == null || !_documentStatMap.TryGetValue(dlDoc.Id, out documentStat))
                {
                    documentStat = InternalGetDocumentStat(dlDoc);
                }
            }
            return documentStat;
        }

        /// <summary>
        /// Sets the data fields statistics.
        /// </summary>
        /// <param name="fields">Fields.</param>
        /// <param name="dlDoc">Dl document.</param>
        internal static void SetFieldsStatistics(IList<Field> fields, Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc)
        {
            // Opposite direction to saving: stored counts are copied onto the client fields, and
            // fields stay untouched when no extension exists.
            FieldsStat fieldsStat = RetrieveFieldsStat (dlDoc);
            if (fieldsStat != null)
            {
                MapFields(fields, fieldsStat);
            }
        }

        /// <summary>
        /// Saves the fields statistics.
        /// </summary>
        /// <param name="dlDoc">Dl document.</param>
        /// <param name="changes">Changes.</param>
        internal static void SaveFieldsStatistics(IDocument dlDoc, ChangeContainer changes)
        {
            // createNew builds a zeroed summary from the document's structure when none is stored;
            // the extension is written only if a positive count was mapped.
            if (changes.DocumentFields.Count > 0)
            {
                FieldsStat fieldsStat = RetrieveFieldsStat(dlDoc, true);
                if (MapFields(fieldsStat, changes))
                {
                    SaveFieldsStat(dlDoc, fieldsStat);
                }
            }
        }

        /// <summary>
        /// Saves the field statistics.
        /// </summary>
        /// <param name="dlDoc">Dl document.</param>
        /// <param name="dlField">Dl field.</param>
        /// <param name="fieldIdentity">Field identity.</param>
        /// <param name="field">Field.</param>
        internal static void SaveFieldStatistics(IDocument dlDoc, Galtarix.CEBPM.DataLayer.Api.IField dlField, FieldIdentity fieldIdentity, BaseField field)
        {
            // Same flow for one edited field; a null document does nothing.
            if (dlDoc != null)
            {
                FieldsStat fieldsStat = RetrieveFieldsStat(dlDoc, true);
                if (MapField(fieldsStat, dlField, fieldIdentity, field))
                {
                    SaveFieldsStat(dlDoc, fieldsStat);
                }
            }
        }

        /// <summary>
        /// Deletes the document statistics.
        /// </summary>
        /// <param name="dlDoc">Dl document.</param>
        internal static void DeleteDocumentStatistics(Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc)
        {
            // Only the thread maps are affected; the document's extensions stay as they are.
            if (_documentStatMap != null)
            {
                _documentStatMap.Remove(dlDoc.Id);
            }
            if (_fieldsStatMap != null)
            {
                _fieldsStatMap.Remove(dlDoc.Id);
            }
        }

        /// <summary>
        /// Saves the fields stat.
        /// </summary>
        /// <param name="dlDoc">Dl document.</param>
        /// <param name="fieldsStat">Fields stat.</param>
        private static void SaveFieldsStat(Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc, FieldsStat fieldsStat)
        {
            // The whole summary is serialized to one XML string that replaces the extension.
            XmlSerializer sl = new XmlSerializer(typeof(FieldsStat));
            using (StringWriter sw = new StringWriter())
            {
                sl.Serialize(sw, fieldsStat);
                dlDoc.SetTextExtension(FieldsStatsKey, sw.ToString());
            }
        }

        /// <summary>
        /// Retrieves the fields stat.
        /// </summary>
        /// <returns>The fields stat.</returns>
        /// <param name="dlDoc">Dl document.</param>
        private static FieldsStat RetrieveFieldsStat(Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc, bool createNew = false)
        {
            FieldsStat fieldsStat = null;
            // XmlSerializer.Deserialize throws InvalidOperationException when the stored text is
            // not valid XML for FieldsStat.
            XmlSerializer sl = new XmlSerializer(typeof(FieldsStat));
            string serializedString = dlDoc.GetTextExtension(FieldsStatsKey);
            if (serializedString != null)
            {//summary is here and golden
                using (var sr = new StringReader(serializedString))
                {
                    fieldsStat = (FieldsStat)sl.Deserialize(sr);
                }
            }
            // The new summary has one zeroed FieldStat per document field, and tables get one
            // RowStat per row and one CellStat per cell in the same order, so later positional
            // lookups line up with the document. Non-table fields get a null Table.
            if (fieldsStat == null)
            {//check if we have everything to restore the summary and create if rquired
                if (createNew)
                {
                    fieldsStat = new FieldsStat() 
                    { 
                        Fields = dlDoc.Fields.Select(dlField => new FieldStat()
                        {
                            Id = dlField.Id,
                            Table = dlField.Table != null ? new TableStat()
                            {
                                Rows = dlField.Table.Rows.Select(row => new RowStat()
                                {
                                    Id = row.Id,
                                    Cells = row.Cells.Select(cell => new CellStat()).ToList ()
                                }).ToList ()
                            } : null
                        }).ToList ()
                    };
                }
            }
            return fieldsStat;
        }

        /// <summary>
        /// Maps the fields.
        /// </summary>
        /// <param name="fieldsStat">Fields stat.</param>
        /// <param name="changes">Changes.</param>
        private static bool MapFields(FieldsStat fieldsStat, ChangeContainer changes)
        {
            bool mapped = false;
            if (changes.DocumentFields.Count > 0)
            {
                // ToDictionary throws ArgumentException if two stat entries share an Id. Changed
                // fields with no matching entry are ignored, and the result is true if any field
                // mapped a count.
                Dictionary<string, FieldStat> fieldStatMap = fieldsStat.Fields.ToDictionary(a => a.Id, a => a);
                FieldStat fieldStat;
                foreach (Field field in changes.DocumentFields)
                {
                    if (fieldStatMap.TryGetValue(field.Id, out fieldStat) && MapField(fieldStat, field))
                    {
                        mapped = true;
                    }
                }
            }
            return mapped;
        }
        /// <summary>
        /// Maps the fields.
        /// </summary>
        /// <param name="fields">Fields.</param>
        /// <param name="fieldsStat">Fields stat.</param>
        private static void MapFields(IList<Field> fields, FieldsStat fieldsStat)
        {
            if (fields.Count > 0)
            {
                // Copies stored counts onto each client field that has a matching entry; fields
                // without one keep their current counts.
                Dictionary<string, FieldStat> fieldStatMap = fieldsStat.Fields.ToDictionary(a => a.Id, a => a);
                FieldStat fieldStat;
                foreach (Field field in fields)
                {
                    if (fieldStatMap.TryGetValue(field.Id, out fieldStat))
                    {
                        MapField(field, fieldStat);
                    }
                }
            }
        }
        /// <summary>
        /// Maps the field.
        /// </summary>
        /// <param name="fieldsStat">Fields stat.</param>
        /// <param name="dlField">Dl field.</param>
        /// <param name="fieldIdentity">Field identity.</param>
        /// <param name="baseField">Base field.</param>
        private static bool MapField(FieldsStat fieldsStat, Galtarix.CEBPM.DataLayer.Api.IField dlField, FieldIdentity fieldIdentity, BaseField baseField)
        {
            bool mapped = false;
            // Wraps the data-layer field and puts the edit's count on a cell when TableColumn is 0
            // or more, otherwise on the field itself. Example: FieldIdentity(id, -1, -1) updates
            // the field-level count, and row 0, column 2 updates that cell.
            Dictionary<string, FieldStat> fieldStatMap = fieldsStat.Fields.ToDictionary(a => a.Id, a => a);
            FieldStat fieldStat;
            if (fieldStatMap.TryGetValue(fieldIdentity.FieldId, out fieldStat))
            {
                Field field = new Field(dlField);
                if (fieldIdentity.TableColumn >= 0)
                { 
                    field.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn].NumKeyStrokes = baseField.NumKeyStrokes;
                }
                else
                {
                    field.NumKeyStrokes = baseField.NumKeyStrokes;
                }
                mapped = MapField(fieldStat, field);
            }
            return mapped;
        }
        /// <summary>
        /// Maps the field.
        /// </summary>
        /// <param name="fieldStat">Field stat.</param>
        /// <param name="field">Field.</param>
        private static bool MapField(FieldStat fieldStat, Field field)
        {
            bool mapped = false;
            // Only positive counts are written, so a zero in the change never clears a stored
            // count; positive ones replace the stored value.
            if (field.NumKeyStrokes > 0)
            {
                fieldStat.NumKeyStrokes = field.NumKeyStrokes;
                mapped = true;
            }
            // Assumes field.Table is non-null. Changed cells and then the cells of every row are
            // scanned.
            if (field.Table.ChangedCells != null && field.Table.ChangedCells.Count > 0)
            {
                // MapTableCells is placed before the || so it always runs, even when mapped is
                // already true.
                mapped = MapTableCells(fieldStat, field.Table.ChangedCells) || mapped;
            }
            if (field.Table.Rows != null && field.Table.Rows.Count > 0)
            {
                // The fold keeps true once any row maps, and MapTableCells is still called for
                // every row because the ternary evaluates it each time.
                mapped = field.Table.Rows.Aggregate(mapped, (current, row) => MapTableCells(fieldStat, row.Cells) ? true : current);
            }
            return mapped;
        }

        /// <summary>
        /// Cell Row and Col index the stat lists by position, so fieldStat.Table must exist, and
        /// indexes past the stored rows or cells throw ArgumentOutOfRangeException. Cells with zero
        /// counts are skipped.
        /// </summary>
        private static bool MapTableCells (FieldStat fieldStat, IEnumerable<TableCell> cells)
        {
            bool mapped = false;
            foreach (TableCell cell in cells)
            {
                if (cell.NumKeyStrokes > 0)
                {
                    RowStat rowStat = fieldStat.Table.Rows[cell.Row];
                    if (rowStat != null)
                    {
                        CellStat cellStat = rowStat.Cells[cell.Col];
                        cellStat.NumKeyStrokes = cell.NumKeyStrokes;
                        mapped = true;
                    }
                }
            }
            return mapped;
        }
        /// <summary>
        /// Maps the field.
        /// </summary>
        /// <param name="field">Field.</param>
        /// <param name="fieldStat">Field stat.</param>
        private static void MapField(Field field, FieldStat fieldStat)
        {
            // The reverse copy is unconditional, so a zero stored count overwrites the field's
            // count.
            field.NumKeyStrokes = fieldStat.NumKeyStrokes;
            if (field.Table.ChangedCells != null && field.Table.ChangedCells.Count > 0)
            {
                MapTableCells(field.Table.ChangedCells, fieldStat);
            }
            if (field.Table.Rows != null && field.Table.Rows.Count > 0)
            {
                foreach (TableRow row in field.Table.Rows)
                {
                    MapTableCells(row.Cells, fieldStat);
                }
            }
        }

        /// <summary>
        /// Every cell is overwritten from its positional stat entry, whatever its current count.
        /// </summary>
        private static void MapTableCells (IEnumerable<TableCell> cells, FieldStat fieldStat)
        {
            foreach (TableCell cell in cells)
            {
                RowStat rowStat = fieldStat.Table.Rows[cell.Row];
                if (rowStat != null)
                {
                    CellStat cellStat = rowStat.Cells[cell.Col];
                    cell.NumKeyStrokes = cellStat.NumKeyStrokes;
                }
            }
        }
        /// <summary>
        /// Retrieves the document stat.
        /// </summary>
        /// <returns>The document stat.</returns>
        /// <param name="dlDoc">Dl document.</param>
        private static DocumentStat InternalGetDocumentStat(Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc)
        {
            // Returns null when no extension is stored; otherwise the stored XML is deserialized
            // into a DocumentStat.
            XmlSerializer sl = new XmlSerializer(typeof(DocumentStat));
            string serializedString = dlDoc.GetTextExtension(DocumentStatsKey);
            if (serializedString != null)
            {//summary is here and golden
                using (var sr = new StringReader(serializedString))
                {
                    return (DocumentStat)sl.Deserialize(sr);
                }
            }
            return null;
        }
        /// <summary>
        /// Saves the document stat.
        /// </summary>
        /// <param name="dlDoc">Dl document.</param>
        /// <param name="documentStat">Document stat.</param>
        private static void SaveDocumentStat(Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc, DocumentStat documentStat)
        {
            // Replaces any existing document statistics extension with the newly serialized one.
            XmlSerializer sl = new XmlSerializer(typeof(DocumentStat));
            using (StringWriter sw = new StringWriter())
            {
                sl.Serialize(sw, documentStat);
                dlDoc.SetTextExtension(DocumentStatsKey, sw.ToString());
            }
        }
        /// <summary>
        /// Adds the table row.
        /// </summary>
        /// <param name="dlDoc">Dl document.</param>
        /// <param name="dlField">Dl field.</param>
        /// <param name="dlRow">Dl row.</param>
        internal static void AddTableRow(IDocument dlDoc, IField dlField, ITableRow dlRow, int rowIndex)
        {
            // Only acts when statistics are already stored. A zeroed row is inserted so the stat
            // rows stay aligned with the table: with 3 rows, index -1 appends at 3, while index 1
            // shifts the old rows 1 and 2 to 2 and 3. The summary is saved even when the field has
            // no entry.
            FieldsStat fieldsStat = RetrieveFieldsStat(dlDoc);
            if (fieldsStat != null)
            {
                Dictionary<string, FieldStat> fieldStatMap = fieldsStat.Fields.ToDictionary(a => a.Id, a => a);
                FieldStat fieldStat;
                if (fieldStatMap.TryGetValue(dlField.Id, out fieldStat))
                {
                    fieldStat.Table.Rows.Insert(rowIndex < 0 ? fieldStat.Table.Rows.Count : rowIndex, new RowStat()
                    {
                        Id = dlRow.Id,
                        Cells = dlRow.Cells.Select(cell => new CellStat()).ToList()
                    });
                }
                SaveFieldsStat(dlDoc, fieldsStat);
            }
        }

        /// <summary>
        /// Deletes the table row.
        /// </summary>
        /// <param name="dlDoc">Dl document.</param>
        /// <param name="dlField">Dl field.</param>
        /// <param name="rowIndex">Row index.</param>
        internal static void DeleteTableRow(IDocument dlDoc, IField dlField, int rowIndex)
        {
            // Removing the same position keeps stat rows aligned with the table; RemoveAt throws
            // ArgumentOutOfRangeException for an index outside the stored rows.
            FieldsStat fieldsStat = RetrieveFieldsStat(dlDoc);
            if (fieldsStat != null)
            {
                Dictionary<string, FieldStat> fieldStatMap = fieldsStat.Fields.ToDictionary(a => a.Id, a => a);
                FieldStat fieldStat;
                if (fieldStatMap.TryGetValue(dlField.Id, out fieldStat))
                {
                    fieldStat.Table.Rows.RemoveAt(rowIndex);
                }
                SaveFieldsStat(dlDoc, fieldsStat);
            }
        }
    }
}
