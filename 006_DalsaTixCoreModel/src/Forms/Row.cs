/*
 * Describes one row of a form layout: its id, size, place in display order and the cells it holds.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class Row
    {
        public Row()
        {
            // Each new Row starts with an empty cell collection, so cells can be added without a
            // null check.
            this.Cells = new CellCollection();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public int DisplayIndex { get; set; }

        [DataMember]
        public CellCollection Cells { get; set; }
    }
}
