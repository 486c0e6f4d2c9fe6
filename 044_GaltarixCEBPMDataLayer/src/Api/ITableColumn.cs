namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Column of a table.
    /// </summary>
    public interface ITableColumn : IMultipageData
    {
        /// <summary>
        /// Gets stabile table column id.
        /// </summary>
        string Gcid { get; }

        /// <summary>
        /// Returns column name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets Tag. Default field value
        /// </summary>
        int Tag { get; set; }

        /// <summary>
        /// Gets or sets Sum. Default field for rang statistics.
        /// </summary>
        int Sum { get; set; }

        /// <summary>
        /// Gets or sets DoubleSum. Default field for rang statistics.
        /// </summary>
        int DoubleSum { get; set; }

        /// <summary>
        /// Gets DefaultValue. Default field value
        /// </summary>
        string DefaultValue { get; }

        /// <summary>
        /// Gets column type.
        /// </summary>
        FieldType ColumnType { get; }

        /// <summary>
        /// Gets Always valid flag.
        /// </summary>
        bool AlwaysValid { get; }
    }
}
