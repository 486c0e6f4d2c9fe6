/*
 * Represents one cell of a table by its Row and Col position, on top of the value and state data
 * that BaseField holds. The static get and set methods first ask BaseField to resolve a system
 * field identifier and handle only the cell-specific identifiers that BaseField does not.
 * TableField's internal constructor builds instances from data layer cells and passes in each
 * cell's position.
 */
using System;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Row and Col are serialized under the names row and col, in that order, after the base
    /// members.
    /// </summary>
    [Serializable, DataContract]
    public class TableCell : BaseField
    {
        [DataMember(Name = "row", Order = 1)]
        public Int32 Row { get; set; }

        [DataMember(Name = "col", Order = 2)]
        public Int32 Col { get; set; }
        
        /// <summary>
        /// A cell built with this constructor has Row and Col set to -1 by default, which stands
        /// for a position that has not been assigned.
        /// </summary>
        public TableCell(int row = -1, int col = -1) : base((object)String.Empty, null, null, string.Empty, true, false) { Row = row; Col = col; }

        /// <summary>
        /// When an identifier matches none of these cases, the method returns false and both out
        /// values are null. dlCol is only read for TypeIdGUID, so callers asking for any other
        /// identifier never touch it.
        /// </summary>
        public static bool GetSystemPropertyValue(ITableCell dlCell, ITableColumn dlCol, string systemFieldId, out object value, out Type type)
        {
            bool result = BaseField.GetSystemPropertyValue(dlCell, systemFieldId, out value, out type);
            if (!result)
            {
                value = null;
                type = null;

                switch (systemFieldId)
                {
                    case SystemField.TypeIdGUID:
                        // The column type goes through Convert.ToInt16 before being widened to
                        // int, so a value outside the Int16 range throws OverflowException.
                        value = (int)Convert.ToInt16(dlCol.ColumnType);
                        type = typeof(int);
                        result = true;
                        break;
                    case SystemField.StringTagGUID:
                        value = dlCell.StringTag;
                        type = typeof(string);
                        result = true;
                        break;
                    case SystemField.TagGUID:
                        value = dlCell.Tag;
                        type = typeof(int);
                        result = true;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// No TypeIdGUID case exists here, so the column type cannot be set through a cell. A null
        /// value becomes an empty StringTag or a Tag of 0, because that is how Convert handles
        /// null.
        /// </summary>
        public static bool SetSystemPropertyValue(ITableCell dlCell, string systemFieldId, object value)
        {
            bool result = BaseField.SetSystemPropertyValue(dlCell, systemFieldId, value);
            if (!result)
            {
                switch (systemFieldId)
                {
                    case SystemField.StringTagGUID:
                        dlCell.StringTag = Convert.ToString(value);
                        result = true;
                        break;
                    case SystemField.TagGUID:
                        dlCell.Tag = Convert.ToInt32(value);
                        result = true;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// If resetDirty is set, the data layer cell's Dirty flag is cleared after its values have
        /// been copied, so a later changes-only pass does not report that cell again.
        /// </summary>
        internal TableCell(ITableCell dlCell, int row, int col, bool resetDirty) : base((object)dlCell.Text, dlCell.DateValue, dlCell.DoubleValue, dlCell.PageIndex, dlCell.ErrorDescription, dlCell.Valid, dlCell.ForcedValid, dlCell.ExtractionConfident, dlCell.Height, dlCell.Width, dlCell.Left, dlCell.Top, dlCell.Verified)
        {
            Row = row;
            Col = col;
            if (resetDirty)
            {
                dlCell.Dirty = false;
            }
        }
    }
}
