/*
 * Keeps activity statistics for a document: document-level time spent and keystrokes, and
 * keystroke counts per field and per table cell. Each set is stored as XML text in a document
 * extension under its own key, written with XmlSerializer and read back with DTD processing
 * prohibited. PrepareToReport moves stored statistics out of the document into per-thread maps
 * keyed by document id and deletes the extensions. GetFieldsStat and GetDocumentStat then serve
 * report code from those maps until CompletedReport clears them. Field statistics mirror the
 * document's fields, table rows and cells by position, so row inserts and deletes must be mirrored
 * through AddTableRow and DeleteTableRow.
 */
namespace Galtarix.TaldeRo.DocumentServices
{
    using Api;
    using CEBPM.ThinClient.DocumentServices;
    using CEBPM.ThinClient.DocumentServices.Session;
    using Context;
    using CEBPM.DataLayer.Api;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    internal class ActivityStatisticsManager
    {
        /// <summary>
        ///     The key for getting the detailed activity statistics for fields
        /// </summary>
        internal const string FieldsStatsKey = "Galtarix.CEBPM.ThinClient.FieldsStats";

        /// <summary>
        ///     The key for getting the document-level statistics for document
        /// </summary>
        internal const string DocumentStatsKey = "Galtarix.CEBPM.ThinClient.DocumentStats";

        /// <summary>
        /// ThreadStatic gives each thread its own map, so report code must run on the same thread
        /// that called PrepareToReport. A field initializer would run only once, so both maps are
        /// created lazily where they are filled.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, FieldsStat> _fieldsStatMap;

        [ThreadStatic]
        private static Dictionary<string, DocumentStat> _documentStatMap;

        /// <summary>
        /// Moves both kinds of statistics from the document's extensions into the thread maps and
        /// deletes the extensions. A second call for the same document finds no extension and
        /// leaves the earlier map entry in place. With saveUpdates false the deletions exist only
        /// on the in-memory document until the caller saves it.
        /// </summary>
        internal static void PrepareToReport(IDataAccessor accessor, SessionData sessionData, IDocument dlDoc, bool saveUpdates = true)
        {
            bool isDirty = false;

            var documentStat = InternalGetDocumentStat(dlDoc);
            if (documentStat != null)
            {
                if (_documentStatMap == null)
                {
                    _documentStatMap = new Dictionary<string, DocumentStat>();
                }
                else
                {
                    // Dictionary.Add throws on a duplicate key, so any earlier entry for this id
                    // is removed first and the newly read statistics replace it.
                    if (_documentStatMap.ContainsKey(dlDoc.Id))
                    {
                        _documentStatMap.Remove(dlDoc.Id);
                    }
                }
                _documentStatMap.Add(dlDoc.Id, documentStat);
                ((IExtendedData)(dlDoc)).DeleteExtension(DocumentStatsKey);
                isDirty = true;
            }

            var fieldsStat = RetrieveFieldsStat(dlDoc);
            if (fieldsStat != null)
            {
                if (_fieldsStatMap == null)
                {
                    _fieldsStatMap = new Dictionary<string, FieldsStat>();
                }
                else
                {
                    if (_fieldsStatMap.ContainsKey(dlDoc.Id))
                    {
                        _fieldsStatMap.Remove(dlDoc.Id);
                    }
                }
                _fieldsStatMap.Add(dlDoc.Id, fieldsStat);
                ((IExtendedData)(dlDoc)).DeleteExtension(FieldsStatsKey);
                isDirty = true;
            }

            // The document is saved only when at least one extension was moved and deleted, so
            // documents without statistics cause no write.
            if (saveUpdates)
            {
                if (isDirty)
                {
                    accessor.SaveDocument(dlDoc, new SaveOptions(false));
                }
            }
        }

        internal static void PrepareToReport(IDataAccessor accessor, SessionData sessionData, List<IDocument> dlDocList, bool saveUpdates = true)
        {
            if (dlDocList != null && dlDocList.Count > 0)
            {
                // Partial documents are skipped and never reach the single-document overload.
                foreach (var dlDocument in dlDocList.Where(doc => !doc.IsPartial))
                {
                    PrepareToReport(accessor, sessionData, dlDocument, saveUpdates);
                }
            }
        }

        /// <summary>
        /// Loads the document by id through an action operation and runs the single-document
        /// overload, which uses its default and saves the document when something moved.
        /// </summary>
        internal static void PrepareToReport(IDataAccessor accessor, SessionData sessionData, string docId)
        {
            ApiBuilder
                .DefineDocumentActionOperation(accessor, null)
                .ProcessDocument(docId, doc => PrepareToReport(accessor, sessionData, doc))
                .Run();
        }

        /// <summary>
        /// Drops this thread's maps after reporting; without this call the entries stay alive on
        /// the thread and are served to later reports.
        /// </summary>
        internal static void CompletedReport()
        {
            _documentStatMap = null;
            _fieldsStatMap = null;
        }

        /// <summary>
        /// Calls with zero or negative time are ignored. An existing record is overwritten, not
        /// added to: with 30 stored, a call with 45 leaves 45.
        /// </summary>
        internal static void SaveDocumentStat(IDocument dlDoc, int timeSpent, int keyStrokes)
        {
            if (timeSpent > 0)
            {
                var documentStat = InternalGetDocumentStat(dlDoc) ?? new DocumentStat();
                documentStat.TimeSpent = timeSpent;
                documentStat.KeyStrokes = keyStrokes;
                SaveDocumentStat(dlDoc, documentStat);
            }
        }

        /// <summary>
        /// Reads only the thread map, so it returns null unless PrepareToReport ran on this thread
        /// and the document had field statistics.
        /// </summary>
        internal static FieldsStat GetFieldsStat(IDocument dlDoc)
        {
            FieldsStat fieldsStat = null;

            if (_fieldsStatMap != null)
            {
                _fieldsStatMap.TryGetValue(dlDoc.Id, out fieldsStat);
            }

            return fieldsStat;
        }

        /// <summary>
        /// Checks the thread map first and falls back to the extension. After PrepareToReport
        /// deletes the extension, the map is the only source. A null document id yields null.
        /// </summary>
        internal static DocumentStat GetDocumentStat(IDocument dlDoc)
        {
            DocumentStat documentStat = null;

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
        /// Copies stored keystroke counts onto the client fields for display. It does nothing when
        /// the document has no field statistics.
        /// </summary>
        internal static void SetFieldsStatistics(IList<Field> fields, IDocument dlDoc)
        {
            var fieldsStat = RetrieveFieldsStat(dlDoc);
            if (fieldsStat != null)
            {
                MapFields(fields, fieldsStat);
            }
        }

        /// <summary>
        /// createNew makes the first save build a zeroed skeleton from the document layout. The XML
        /// is written back only when some count actually changed.
        /// </summary>
        internal static void SaveFieldsStatistics(IDocument dlDoc, ChangeContainer changes)
        {
            if (changes.DocumentFields.Count > 0)
            {
                var fieldsStat = RetrieveFieldsStat(dlDoc, true);
                if (MapFields(fieldsStat, changes))
                {
                    SaveFieldsStat(dlDoc, fieldsStat);
                }
            }
        }

        /// <summary>
        /// Records the keystroke count of one field or one table cell, creating the statistics
        /// skeleton if needed.
        /// </summary>
        internal static void SaveFieldStatistics(IDocument dlDoc, IField dlField, FieldIdentity fieldIdentity, BaseField field)
        {
            if (dlDoc != null)
            {
                var fieldsStat = RetrieveFieldsStat(dlDoc, true);
                if (MapField(fieldsStat, dlField, fieldIdentity, field))
                {
                    SaveFieldsStat(dlDoc, fieldsStat);
                }
            }
        }

        /// <summary>
        /// Removes the document only from the thread maps; the document's extensions are not
        /// touched.
        /// </summary>
        internal static void DeleteDocumentStatistics(IDocument dlDoc)
        {
            if (_documentStatMap != null)
            {
                _documentStatMap.Remove(dlDoc.Id);
            }
            if (_fieldsStatMap != null)
            {
                _fieldsStatMap.Remove(dlDoc.Id);
            }
        }

        private static void SaveFieldsStat(IDocument dlDoc, FieldsStat fieldsStat)
        {
            var fieldsStatSerializer = new XmlSerializer(typeof(FieldsStat));
            using (var writer = new StringWriter())
            {
                fieldsStatSerializer.Serialize(writer, fieldsStat);
                ((IExtendedData)(dlDoc)).SetTextExtension(FieldsStatsKey, writer.ToString());
            }
        }

        /// <summary>
        /// Prohibiting DTDs and clearing the resolver stops the stored XML from pulling in external
        /// entities or definitions when it is read.
        /// </summary>
        private static XmlReader CreateSafeXmlReader(TextReader reader)
        {
            return XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
        }

        /// <summary>
        /// Returns the deserialized statistics, or null when there is no extension. When createNew
        /// is set, it builds a skeleton with one FieldStat per document field. Table fields also
        /// get one RowStat per row and one CellStat per cell, all with zero counts. The skeleton is
        /// not stored here.
        /// </summary>
        private static FieldsStat RetrieveFieldsStat(IDocument dlDoc, bool createNew = false)
        {
            FieldsStat fieldsStat = null;
            var fieldsStatSerializer = new XmlSerializer(typeof(FieldsStat));
            var fieldStatStr = ((IExtendedData)(dlDoc)).GetTextExtension(FieldsStatsKey);
            if (fieldStatStr != null)
            {
                using (var reader = new StringReader(fieldStatStr))
                using (var xmlReader = CreateSafeXmlReader(reader))
                {
                    fieldsStat = (FieldsStat)fieldsStatSerializer.Deserialize(xmlReader);
                }
            }

            if (fieldsStat == null)
            {
                if (createNew)
                {
                    fieldsStat = new FieldsStat
                    {
                        Fields = dlDoc.Fields.Select(
                            dlField => new FieldStat
                                       {
                                           Id = dlField.Id,
                                           Table = dlField.Table == null
                                               ? null
                                               : new TableStat
                                                 {
                                                     Rows = dlField.Table.Rows.Select(
                                                         row => new RowStat
                                                                {
                                                                    Id = row.Id,
                                                                    Cells = row.Cells.Select(
                                                                        cell => new CellStat()).ToList()
                                                                }).ToList()
                                                 }
                                       }).ToList()
                    };
                }
            }

            return fieldsStat;
        }

        private static bool MapFields(FieldsStat fieldsStat, ChangeContainer changes)
        {
            var changed = false;

            // Create dictionary of Record/Field ID and FieldsStat for easy lookup
            if (changes.DocumentFields.Count > 0)
            {
                // ToDictionary throws if two stored field entries share an id, so field ids in the
                // statistics must be unique.
                var fieldsStatMap = fieldsStat.Fields.ToDictionary(fStat => fStat.Id, fStat => fStat);

                FieldStat fieldStat;
                foreach (var field in changes.DocumentFields)
                {
                    if (fieldsStatMap.TryGetValue(field.Id, out fieldStat))
                    {
                        // MapField comes before || so every changed field is mapped even after an
                        // earlier one returned true.
                        changed = MapField(fieldStat, field) || changed;
                    }
                }
            }

            return changed;
        }
        /// <summary>
        /// Works in the opposite direction to the overload above, copying stored counts onto the
        /// client fields. Fields with no statistics entry keep their values.
        /// </summary>
        private static void MapFields(IList<Field> fields, FieldsStat fieldsStat)
        {
            if (fields.Count > 0)
            {
                var fieldsStatMap = fieldsStat.Fields.ToDictionary(fStat => fStat.Id, fStat => fStat);

                FieldStat fieldStat;
                foreach (var field in fields)
                {
                    if (fieldsStatMap.TryGetValue(field.Id, out fieldStat))
                    {
                        MapField(field, fieldStat);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the data-layer field in a client Field and places the new keystroke count either
        /// on the addressed cell or on the field. It then reuses the normal field mapping. A
        /// negative TableColumn means the count belongs to the field itself.
        /// </summary>
        private static bool MapField(FieldsStat fieldsStat, IField dlField, FieldIdentity fieldIdentity,
            BaseField baseField)
        {
            var changed = false;

            // clone DataLayer Field to create TC Field and include new BaseField info (typically counter increment)
            Field updatedField;

            // Create dictionary of Record/Field ID and FieldsStat for easy lookup
            var fieldsStatMap = fieldsStat.Fields.ToDictionary(fStat => fStat.Id, fStat => fStat);

            FieldStat fieldStat;
            if (fieldsStatMap.TryGetValue(fieldIdentity.FieldId, out fieldStat))
            {
                updatedField = new Field(dlField, false, false);
                if (fieldIdentity.TableColumn >= 0)
                {
                    // TableRow and TableColumn index the cloned table by position and must lie
                    // within its rows and cells.
                    updatedField.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn].NumKeyStrokes =
                        baseField.NumKeyStrokes;
                }
                else
                {
                    updatedField.NumKeyStrokes = baseField.NumKeyStrokes;
                }

                changed = MapField(fieldStat, updatedField);
            }

            return changed;
        }

        /// <returns>
        /// Returns true when <see cref="FieldStat" /> is changed
        /// </returns>
        private static bool MapField(FieldStat fieldStat, Field field)
        {
            var changed = false;

            // Only positive counts overwrite, so a zero never clears a stored count: with 12
            // stored and a field count of 0, the stored value stays 12.
            if (field.NumKeyStrokes > 0)
            {
                fieldStat.NumKeyStrokes = field.NumKeyStrokes;
                changed = true;
            }

            if (field.Table.ChangedCells != null && field.Table.ChangedCells.Count > 0)
            {
                // MapTableCells sits before || so it always runs and any true from the field
                // keystrokes is kept.
                changed = MapTableCells(fieldStat, field.Table.ChangedCells) || changed;
            }

            if (field.Table.Rows != null && field.Table.Rows.Count > 0)
            {
                // MapTableCells is evaluated before || so every row is visited. Rows A with no
                // keystrokes and B with 3 turn the seed false into false, then true.
                changed = field.Table.Rows.Aggregate(changed, (current, row) => MapTableCells(fieldStat, row.Cells) || current);
            }

            return changed;
        }

        /// <summary>
        /// cell.Row and cell.Col are positions into the statistics rows and their cell lists, which
        /// is why the row lists must stay aligned with the table.
        /// </summary>
        private static bool MapTableCells(FieldStat fieldStat, IEnumerable<TableCell> cells)
        {
            var changed = false;

            foreach (var cell in cells)
            {
                if (cell.NumKeyStrokes > 0) // mark for save if only keystrokes counted
                {
                    var rowStat = fieldStat.Table.Rows[cell.Row];
                    if (rowStat != null)
                    {
                        var cellStat = rowStat.Cells[cell.Col];
                        cellStat.NumKeyStrokes = cell.NumKeyStrokes;
                        changed = true;
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// Unlike the saving direction, this copies counts unconditionally, so a stored zero
        /// overwrites the client's value.
        /// </summary>
        private static void MapField(Field field, FieldStat fieldStat)
        {
            field.NumKeyStrokes = fieldStat.NumKeyStrokes;

            if (field.Table.ChangedCells != null && field.Table.ChangedCells.Count > 0)
            {
                MapTableCells(field.Table.ChangedCells, fieldStat);
            }

            if (field.Table.Rows != null && field.Table.Rows.Count > 0)
            {
                foreach (var row in field.Table.Rows)
                {
                    MapTableCells(row.Cells, fieldStat);
                }
            }
        }

        private static void MapTableCells(IEnumerable<TableCell> cells, FieldStat fieldStat)
        {
            foreach (var cell in cells)
            {
                // Every cell is copied here, not only those with keystrokes, and its position must
                // exist in the stored rows.
                var rowStat = fieldStat.Table.Rows[cell.Row];
                if (rowStat != null)
                {
                    var cellStat = rowStat.Cells[cell.Col];
                    cell.NumKeyStrokes = cellStat.NumKeyStrokes;
                }
            }
        }

        /// <summary>
        /// Returns null when the document has no document-level statistics extension.
        /// </summary>
        private static DocumentStat InternalGetDocumentStat(IDocument dlDoc)
        {
            var documentStatSerializer = new XmlSerializer(typeof(DocumentStat));

            var docStatStr = ((IExtendedData)(dlDoc)).GetTextExtension(DocumentStatsKey);
            DocumentStat documentStat;
            if (docStatStr != null)
            {
                using (var reader = new StringReader(docStatStr))
                using (var xmlReader = CreateSafeXmlReader(reader))
                {
                    documentStat = (DocumentStat)documentStatSerializer.Deserialize(xmlReader);
                }
            }
            else
            {
                return null;
            }

            return documentStat;
        }

        /// <summary>
        /// Replaces the whole stored record with the serialized XML.
        /// </summary>
        private static void SaveDocumentStat(IDocument dlDoc, DocumentStat documentStat)
        {
            var documentStatSerializer = new XmlSerializer(typeof(DocumentStat));
            using (var writer = new StringWriter())
            {
                documentStatSerializer.Serialize(writer, documentStat);
                ((IExtendedData)(dlDoc)).SetTextExtension(DocumentStatsKey, writer.ToString());
            }
        }

        /// <summary>
        /// Inserts an empty row of zeroed cells at rowIndex, or appends it when rowIndex is
        /// negative: with 3 rows and -1 the row goes to position 3. The statistics are saved even
        /// when the field has no entry.
        /// </summary>
        internal static void AddTableRow(IDocument dlDoc, IField dlField, ITableRow dlRow, int rowIndex)
        {
            var fieldsStat = RetrieveFieldsStat(dlDoc);
            if (fieldsStat != null)
            {
                // Create dictionary of Record/Field ID and FieldsStat for easy lookup
                var fieldsStatMap = fieldsStat.Fields.ToDictionary(fStat => fStat.Id, fStat => fStat);

                FieldStat fieldStat;
                if (fieldsStatMap.TryGetValue(dlField.Id, out fieldStat))
                {
                    fieldStat.Table.Rows.Insert(
                        rowIndex < 0 ? fieldStat.Table.Rows.Count : rowIndex, new RowStat
                                                        {
                                                            Id = dlRow.Id,
                                                            Cells = dlRow.Cells.Select(cell => new CellStat()).ToList()
                                                        });
                }

                SaveFieldsStat(dlDoc, fieldsStat);
            }
        }

        /// <summary>
        /// Removes the statistics row at the same position as the deleted table row, keeping later
        /// rows aligned with their positions.
        /// </summary>
        internal static void DeleteTableRow(IDocument dlDoc, IField dlField, int rowIndex)
        {
            var fieldsStat = RetrieveFieldsStat(dlDoc);
            if (fieldsStat != null)
            {
                // Create dictionary of Record/Field ID and FieldsStat for easy lookup
                var fieldsStatMap = fieldsStat.Fields.ToDictionary(fStat => fStat.Id, fStat => fStat);

                FieldStat fieldStat;
                if (fieldsStatMap.TryGetValue(dlField.Id, out fieldStat))
                {
                    fieldStat.Table.Rows.RemoveAt(rowIndex);
                }
            }
            // Saves only when statistics are stored.
            if (fieldsStat != null)
            {
                SaveFieldsStat(dlDoc, fieldsStat);
            }
        }
    }
}
