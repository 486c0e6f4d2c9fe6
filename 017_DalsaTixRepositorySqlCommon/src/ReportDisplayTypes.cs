namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Data types that process intelligence report fields are given (DataType).
    /// </summary>
    internal enum SQLDataType
    {
        SqlFixedLengthString,
        SqlVariableLengthString,
        SqlUnicodeString,
        SqlInt,
        SqlDecimal,
        SqlFloat,
        SqlDouble,
        SqlDateTime,
        SqlBoolean
    }

    /// <summary>
    /// Input controls that report fields are shown with (ControlTypeToDisplay), numbered as
    /// ReportControlType: 1 is the drop-down list that the choice fields take.
    /// </summary>
    internal enum InputWidgetType
    {
        TextBox,
        Calendar = 2
    }
}
