namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// SQL Server column types by their system type id (sys.types.system_type_id).
    /// </summary>
    public enum TableColumnType
    {
        SmallInt = 52,
        Int = 56,
        Real = 59,
        DateTime = 61,
        Float = 62,
        Decimal = 106,
        BigInt = 127,
        VarChar = 167,
        Char = 175,
    }
}
