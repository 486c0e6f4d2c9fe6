namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for the  document validation property types
    /// </summary>
    public enum JsonSchemaPropertyType
    {
        /// <summary>
        /// This enum has no DataContract. The values are numbered by position, starting with
        /// Boolean at 0.
        /// </summary>
        Boolean,
        Integer,
        Number,
        String,
        Date,
        Xml,
        DateTime,
    }
}
