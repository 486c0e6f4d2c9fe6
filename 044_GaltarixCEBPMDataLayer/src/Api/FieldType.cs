namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Kind of value a field holds.
    /// </summary>
    public enum FieldType
    {
        /// <summary>No type given; also means "any type" in searches.</summary>
        Unspecified = 0,
        String = 1,
        Numeric = 2,
        Date = 3,
        Boolean = 4,
        Table = 5,
        Blob = 6,
        Number = 7,
        Other = 8,
    }
}
