namespace DalsaTix.Common.Constants
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The hash constants.
    /// </summary>
    public static class HashConstants
    {
        /// <summary>
        /// The cost factor for the password hash.
        /// </summary>
        public static readonly int Cost = 2048;

        /// <summary>
        /// The limit on the number of threads for higher-level parallelism.
        /// </summary>
        public static readonly int? MaxThreads = null;

        /// <summary>
        /// The parallel threads.
        /// </summary>
        public static readonly int ParallelThreads = 1;

        /// <summary>
        /// The block size.
        /// </summary>
        public static readonly int BlockSize = 8;

        /// <summary>
        /// The password hash length.
        /// </summary>
        public static readonly int HashSize = 128;

        /// <summary>
        /// The minimum password hash size.
        /// </summary>
        public static readonly int MinimalHashSize = 32;

        /// <summary>
        /// The password hash format.
        /// </summary>
        public static readonly string PasswordHashFormat = "{0}:{1}:{2}:{3}:{4}:{5}";

        /// <summary>
        /// The password hash format seperator.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the Spelling", Justification = "ok")]
        public static readonly char PasswordHashFormatSeperator = ':';
    }
}
