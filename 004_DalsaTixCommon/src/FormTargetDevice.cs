namespace DalsaTix.Common
{
    /// <summary>
    /// FormTargetDevice
    /// </summary>
    public enum FormTargetDevice
    {
        /// <summary>
        /// Desktop
        /// </summary>
        Desktop,
        /// <summary>
        /// Phone
        /// </summary>
        Phone,
        /// <summary>
        /// Tablet
        /// </summary>
        Tablet
    }
}
