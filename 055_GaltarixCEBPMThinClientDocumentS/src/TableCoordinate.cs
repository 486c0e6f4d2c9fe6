namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Table coordinates of a field identity.
    /// </summary>
    public static class TableCoordinate
    {
        /// <summary>
        /// The row and column of a field that is not in a table (the FieldIdentity default).
        /// </summary>
        public const int NonTableValue = -1;
    }
}
