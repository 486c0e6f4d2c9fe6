namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// The data types of the fields of a process intelligence work queue definition, as stored
    /// in their FIELD_TYPE column.
    /// </summary>
    public enum PISQLDataType
    {
        sString,
        sDateTime,
        sDecimal,
        sInt,
        sFloat,
        sVariableLengthString,
        sBoolean,
        sShort,
        sLong,
        sUnicodeString,
        sDouble
    }
}
