using System.Globalization;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Identifies a field, or a row or cell of a table field: the field id (or a system property
    /// id), with the row and column, -1 when not used.
    /// </summary>
    [DataContract]
    public class FieldIdentity
    {
        public FieldIdentity()
            : this(null, -1, -1)
        {
        }

        public FieldIdentity(string fieldId, int row = -1, int col = -1)
        {
            FieldId = fieldId;
            TableRow = row;
            TableColumn = col;
        }

        [DataMember(Name = "id", Order = 1)]
        public string FieldId { get; set; }

        [DataMember(Name = "row", Order = 2)]
        public int TableRow { get; set; }

        [DataMember(Name = "col", Order = 3)]
        public int TableColumn { get; set; }

        /// <summary>
        /// Whether a single table cell is identified.
        /// </summary>
        public bool IsTableCell()
        {
            return TableRow >= 0 && TableColumn >= 0;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[FieldIdentity: id={0} : row={1} : col={2}]", FieldId, TableRow, TableColumn);
        }
    }
}
