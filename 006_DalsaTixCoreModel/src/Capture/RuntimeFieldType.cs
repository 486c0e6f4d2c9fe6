namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// The kind of a runtime field as <see cref="RuntimeFieldData.FieldType"/> carries it: the short
    /// value of the document data layer's field type.
    /// </summary>
    public enum RuntimeFieldType : short
    {
        Unspecified = 0,
        String = 1,
        Numeric = 2,
        Date = 3,
        Boolean = 5,
        TableField = 4,
    }
}
