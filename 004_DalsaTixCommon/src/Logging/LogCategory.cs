namespace DalsaTix.Common.Logging
{
    using System.Diagnostics.CodeAnalysis;
    using System.Security;

    /// <summary>
    /// Represents the categories used for logging information in Azure.
    /// </summary>
    [SecuritySafeCritical]
    public enum LogCategory
    {
        /// <summary>
        /// Informational log category.
        /// </summary>
        Information,

        /// <summary>
        /// Error log category.
        /// </summary>
        Error,

        /// <summary>
        /// Warning log category.
        /// </summary>
        Warning
    }
}
