namespace DalsaTix.Common
{
    /// <summary>
    /// Characters used to split and join list values held in one string.
    /// </summary>
    public static class DataUtils
    {
        /// <summary>
        /// Separates the items of a semicolon-separated list, e.g. "pdf;tif".
        /// </summary>
        public const char SEMI_COLON_CHAR = ';';
    }
}
