namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Codes of the query controls that the work queue filter forms offer.
    /// </summary>
    public static class QueryWithData
    {
        /// <summary>
        /// The comparison operators of a filter condition; a drop-down item stores the code as its value.
        /// </summary>
        public enum QueryControlLikeIncludeOmit : short
        {
            EQUALS,
            NOT_EQUALS,
            LESS_THAN,
            LESS_THAN_OR_EQUALS,
            GREATER_THAN,
            GREATER_THAN_OR_EQUALS,
            LIKE,
            NOT_LIKE,
            IN,
        }
    }
}
