namespace DalsaTix.Core.Model.SecureStorage
{
    /// <summary>
    /// Lookup keys for secure storage; each ValueN entry is returned only when the customer's
    /// response matches the secret stored under the SecretN key with the same number.
    /// </summary>
    public static class RetrieveSecureStorageConstants
    {
        /// <summary>
        /// Secret1 key from solution
        /// </summary>
        public const string Secret1 = "SECRET1";

        /// <summary>
        /// Secret2 key from solution
        /// </summary>
        public const string Secret2 = "SECRET2";

        /// <summary>
        /// Value1 from user data iff secret(SECRET1) from customer response and secret(SECRET1) matches 
        /// </summary>
        public const string Value1 = "VALUE1";

        /// <summary>
        /// Value2 from user data iff secret(SECRET2) from customer response and secret(SECRET2) matches 
        /// </summary>
        public const string Value2 = "VALUE2";
    }
}
