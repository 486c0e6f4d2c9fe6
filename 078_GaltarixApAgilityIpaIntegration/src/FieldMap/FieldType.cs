namespace Galtarix.ApAgility.IpaIntegration.FieldMap
{
    /// <summary>
    /// Document field types
    /// </summary>
    public enum FieldType
    {
        /// <summary>
        /// Text is the default for unset or unrecognized map types and keeps the value as a string.
        /// </summary>
        Text,
        Amount,
        Date,
        Int
    }
}
