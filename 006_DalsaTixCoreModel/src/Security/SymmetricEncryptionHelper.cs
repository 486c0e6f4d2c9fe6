namespace DalsaTix.Core.Model.Security
{
    using System;
    using System.Security;

    using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;
    using DalsaTix.Common.Security;
    using ExceptionHandler = DalsaTix.Common.ErrorHandling.ExceptionHandler;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// Wrapper for AES encryption using Aglity security key
    /// </summary>
    public static class SymmetricEncryptionHelper
    {
        /// <summary>
        /// Encrypt passed parameter value. Encrypted value can be decrypted by another Dalsatix instance however it will fail if data is encrypted withh different session Id.
        /// </summary>
        /// <param name="inputValue">Value to encrypt</param>
        /// <param name="sessionId">Current Agility session Id to use as 'salt'. Current session Id will be used if value is null.</param>
        /// <returns>Encrypted value</returns>
        [SecurityCritical]
        public static string Encrypt(string inputValue, string sessionId)
        {
            // Uses the same server key as Decrypt, so any instance sharing that key and session
            // salt can read the value.
            string saltValue = CryptoHelper.GetAesSaltValue(sessionId);
            return CryptoHelper.Encrypt(inputValue, saltValue, GlobalSettings.SecurityKey);
        }

        /// <summary>
        /// Decrypt passed value. This class is using AES which is a symmetry algorithm so it can decrypt only values that it has created
        /// </summary>
        /// <param name="inputValue">Encrypted value</param>
        /// <param name="sessionId">Session Id to use a 'salt' value when decrypting. Current session id will be used if value is null.</param>
        /// <returns>Descrypted value</returns>
        /// <exception cref="ApplicationException"><seealso cref="ErrorCode.UserSecurityEncryptionFailed"/></exception>
        [SecurityCritical]
        public static string Decrypt(string inputValue, string sessionId)
        {
            try
            {
                // Salt comes from the session id, so decrypting with a different session than the
                // one used to encrypt fails.
                string saltValue = CryptoHelper.GetAesSaltValue(sessionId);
                // Salt lookup sits inside the try so its user errors are translated the same way
                // as decryption errors.
                return CryptoHelper.Decrypt(inputValue, saltValue, GlobalSettings.SecurityKey);
            }
            catch (UserException ex)
            {
                // Only a bad Base64 error is remapped, to an invalid format error carrying the
                // input value; every other user error is rethrown unchanged.
                if (ex.ErrorCode == ErrorCode.UserSecurityInvalidBase64String)
                { 
                    throw ExceptionHandler.CreateUserException(ErrorCode.UserEncryptionInvalidFormat, null, inputValue);
                }

                // Bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Decrypt a value that was encrypted with no session, the server security key serving as 'salt'.
        /// </summary>
        [SecurityCritical]
        public static string Decrypt(string inputValue)
        {
            return Decrypt(inputValue, GlobalSettings.SecurityKey);
        }

        /// <summary>
        /// Decrypt a value that was encrypted with a capture batch id as 'salt' (document ids handed to the capture runtime).
        /// </summary>
        /// <param name="inputValue">Encrypted value</param>
        /// <param name="batchId">Batch id used as 'salt' when the value was encrypted.</param>
        /// <returns>Descrypted value</returns>
        [SecurityCritical]
        public static string DecryptWithBatchId(string inputValue, string batchId)
        {
            return Decrypt(inputValue, batchId);
        }
    }
}
