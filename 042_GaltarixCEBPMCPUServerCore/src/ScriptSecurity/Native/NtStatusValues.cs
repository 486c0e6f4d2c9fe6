namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    /// <summary>
    /// Holds the NTSTATUS codes used here as unsigned values, since every one lies above
    /// int.MaxValue and would not fit a signed constant without an unchecked cast.
    /// </summary>
    public static class NtStatusValues
    {
        /// <summary>
        /// The NTSTATUS value STATUS_INSUFFICIENT_RESOURCES refers to WIN32 system error ERROR_NO_SYSTEM_RESOURCES
        /// </summary>
        public const uint STATUS_INSUFFICIENT_RESOURCES = 0xC000009A;      // Winnt
        /// <summary>
        /// The NTSTATUS value STATUS_ACCESS_DENIED refers to WIN32 system error ERROR_ACCESS_DENIED
        /// </summary>
        public const uint STATUS_ACCESS_DENIED = 0xC0000022;
        /// <summary>
        /// The NTSTATUS value STATUS_NO_MEMORY refers to WIN32 system error ERROR_NOT_ENOUGH_MEMORY
        /// </summary>
        public const uint STATUS_NO_MEMORY = 0xC0000017;
    }
}
