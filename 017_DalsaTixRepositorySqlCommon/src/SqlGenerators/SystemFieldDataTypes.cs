namespace DalsaTix.Repository.SqlCommon.SqlGenerators
{
    /// <summary>
    /// Data types of the system and extended report fields (DataType) that the report SQL
    /// generator treats apart.
    /// </summary>
    internal enum SystemFieldDataTypes
    {
        Varchar,
        DateTime,
        ExtendedTextArea,
        ExtendedMultiEnum,
        ExtendedXml
    }
}
