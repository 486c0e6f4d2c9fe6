namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Database types of report filter fields (DataType), by which their values are written
    /// into the filter.
    /// </summary>
    internal enum SQLDBTypes
    {
        Bit,
        Char,
        VarChar,
        NVarChar,
        NText,
        TinyInt,
        SmallInt,
        Int,
        Float,
        Date,
        DateTime,
        Image,
        VarBinary
    }
}
