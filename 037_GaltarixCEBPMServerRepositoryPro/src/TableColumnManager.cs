/*
 * Keeps the project's global table columns in a map keyed by numeric id, filled from the glbcol
 * nodes when constructed. GetGlobalColumn resolves an id that a table model refers to.
 * GetGlobalColumnId matches or adds a column by guid. Columns and ToElement write the set back out
 * in id order. A column added here lives only in this map until it is written back as an element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// The global table columns of a project (glbcol elements). Table models refer to them by id;
    /// document types know them by guid.
    /// </summary>
    internal class TableColumnManager
    {
        /// <summary>
        /// One entry per id; a later node with the same id replaces an earlier one.
        /// </summary>
        private readonly Dictionary<int, KttGlobalColumn> _columns = new Dictionary<int, KttGlobalColumn>();

        public TableColumnManager(IEnumerable<XElement> globalColumnNodes)
        {
            foreach (var node in globalColumnNodes)
            {
                var idAttribute = node.Attribute(XmlNames.GlobalColumnIdAttribute);
                // Only the id is required; name, display name and guid fall back to empty values
                // below.
                if (idAttribute == null || !int.TryParse(idAttribute.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
                {
                    throw new InvalidProjectXmlException("A global table column must have a numeric " + XmlNames.GlobalColumnIdAttribute + " attribute.");
                }

                // A missing or unreadable guid leaves Guid.Empty, and GetGlobalColumnId never
                // matches that value.
                Guid.TryParse(node.Attribute(XmlNames.GuidAttribute)?.Value, out Guid guid);
                _columns[id] = new KttGlobalColumn(id, guid,
                    node.Attribute(XmlNames.NameAttribute)?.Value ?? string.Empty,
                    node.Attribute(XmlNames.GlobalColumnNameAttribute)?.Value ?? string.Empty);
            }
        }

        /// <summary>
        /// Sorted on every read, so the output order does not depend on the order in which columns
        /// were read or added.
        /// </summary>
        public IEnumerable<KttGlobalColumn> Columns => _columns.Values.OrderBy(c => c.GlobalColumnId);

        public KttGlobalColumn GetGlobalColumn(int globalColumnId)
        {
            if (!_columns.TryGetValue(globalColumnId, out KttGlobalColumn column))
            {
                // An unknown id is treated as broken project XML, not as a column to create.
                throw new InvalidProjectXmlException(string.Format(CultureInfo.InvariantCulture,
                    "A table model refers to the global column {0}, which the project does not define.", globalColumnId));
            }
            return column;
        }

        /// <summary>
        /// Returns the id of the column with the given guid, taking over its (new) names. A guid
        /// the project does not know yet adds a column: a predefined column gets its fixed id,
        /// any other the next id that neither the project nor a predefined column uses.
        /// </summary>
        public int GetGlobalColumnId(string guid, string name, string displayName, bool isPredefinedColumn)
        {
            Guid.TryParse(guid, out Guid columnGuid);
            // An empty or unparsable guid never matches, so each such call adds a new column.
            var column = columnGuid == Guid.Empty ? null : _columns.Values.FirstOrDefault(c => c.Guid == columnGuid);
            if (column != null)
            {
                column.Name = name;
                column.DisplayName = displayName;
                return column.GlobalColumnId;
            }

            int id = -1;
            if (isPredefinedColumn)
            {
                string formattedGuid = columnGuid.FormatGuidToKTA();
                // Scans ids 0 to 65534 for the one whose predefined guid equals this column's
                // guid, giving -1 when none does.
                id = Enumerable.Range(0, ushort.MaxValue).Where(i => KttGlobalColumn.GetGlobalColumnGuid(i) == formattedGuid).DefaultIfEmpty(-1).First();
            }
            // Falls back when no predefined id matches or that id is already held by another
            // column.
            if (id < 0 || _columns.ContainsKey(id))
            {
                // Example: with ids 0, 1 and 4 in use, the search starts at 5. It then moves past
                // each id that has a predefined guid of its own, so other columns never take a
                // reserved id.
                id = _columns.Count == 0 ? 0 : _columns.Keys.Max() + 1;
                while (_columns.ContainsKey(id) || KttGlobalColumn.GetGlobalColumnGuid(id).Length != 0)
                {
                    id++;
                }
            }

            // Either path above leaves an id that is not in the map, so Add cannot meet a
            // duplicate key.
            _columns.Add(id, new KttGlobalColumn(id, columnGuid, name, displayName));
            return id;
        }

        public XElement ToElement(KttGlobalColumn column)
        {
            // Null names are written as empty attributes; the guid goes through the same
            // formatting as the predefined guids compared above.
            return new XElement(XmlNames.GlobalColumnNode,
                new XAttribute(XmlNames.GlobalColumnIdAttribute, column.GlobalColumnId),
                new XAttribute(XmlNames.NameAttribute, column.Name ?? string.Empty),
                new XAttribute(XmlNames.GlobalColumnNameAttribute, column.DisplayName ?? string.Empty),
                new XAttribute(XmlNames.GuidAttribute, column.Guid.FormatGuidToKTA()));
        }
    }
}
