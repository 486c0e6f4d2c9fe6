namespace DalsaTix.Common
{
    /// <summary>
    /// Determines how a password will be hashed.
    /// </summary>
    public enum PasswordHashingAlgorithm
    {
        /// <summary>
        /// An implementation of the SHA-1 hashing algorithm.
        /// </summary>
        SHA1,

        /// <summary>
        /// An implementation of the scrypt hashing algorithm.
        /// </summary>
        Scrypt,
        FiveHundredKRounds = Scrypt,
        NotAssigned = 3,
        PBKDF2,
        SHA256Ex,
        kSHA256 = Scrypt,
    }
}
