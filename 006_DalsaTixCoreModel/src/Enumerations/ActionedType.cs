namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration of Acted types for IDA Registration types
    /// </summary>
    public enum ActionedType
    {
        /// <summary>
        /// Enum type for No
        /// </summary>
        No,

        /// <summary>
        /// Enum type for Yes
        /// </summary>
        Yes,
        // Members the repositories (017, 037, 054) name.
    }
}
