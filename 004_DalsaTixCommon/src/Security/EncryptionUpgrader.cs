namespace DalsaTix.Common.Security
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Constants;

    /// <summary>
    /// Moves encrypted data and hashed password parameters written by earlier versions onto the
    /// keys this version uses.
    /// </summary>
    public static class EncryptionUpgrader
    {
        /// <summary>
        /// Re-encrypts data that an earlier version encrypted with the application AES key so that it
        /// is encrypted with the given security key. Both use the AES salt derived from saltSource.
        /// Empty data is returned as it is.
        /// </summary>
        /// <param name="saltSource">Value the AES salt is derived from.</param>
        /// <param name="encryptedData">Data encrypted with the application AES key.</param>
        /// <param name="securityKey">Security key to encrypt with.</param>
        /// <returns>The data encrypted with the security key.</returns>
        [SecurityCritical]
        public static string UpdateEncryptedData(string saltSource, string encryptedData, string securityKey)
        {
            if (string.IsNullOrEmpty(encryptedData))
            {
                return encryptedData;
            }

            string salt = PasswordEncryption.GetAesSaltValue(saltSource);
            string clearText = PasswordEncryption.DecryptPassword(encryptedData, salt, ApplicationSettings.AesKey);
            return PasswordEncryption.EncryptPassword(clearText, salt, securityKey);
        }

        /// <summary>
        /// Reads the parameters out of a hashed password in the layout of
        /// HashConstants.PasswordHashFormat: the salted hash as hex, then the iterations, the actual
        /// and maximum required lengths, the numeric corner case (empty when none) and the hashing
        /// algorithm, each encrypted based on the resource id with the application AES key.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "This is Ok")]
        [SecurityCritical]
        public static void ExtractParametersFromHashedPasswordForUpgrade(
            string hash,
            string id,
            out string saltAsHexString,
            out int iterations,
            out int actualRequiredLength,
            out int maxRequiredLength,
            out int? numericCornerCase,
            out int hashingAlgorithm)
        {
            string[] parameters = hash.Split(HashConstants.PasswordHashFormatSeperator);
            if (parameters.Length != 6)
            {
                throw new FormatException("hash");
            }

            string key = ApplicationSettings.AesKey;
            saltAsHexString = parameters[0];
            iterations = Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[1], id, key), CultureInfo.InvariantCulture);
            actualRequiredLength = Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[2], id, key), CultureInfo.InvariantCulture);
            maxRequiredLength = Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[3], id, key), CultureInfo.InvariantCulture);
            numericCornerCase = string.IsNullOrEmpty(parameters[4]) ?
                default(int?) :
                Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[4], id, key), CultureInfo.InvariantCulture);
            hashingAlgorithm = Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[5], id, key), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the parameters into a hashed password in the layout read by
        /// ExtractParametersFromHashedPasswordForUpgrade, encrypting each based on the id with the
        /// given key.
        /// </summary>
        [SecurityCritical]
        public static string InsertParametersIntoHashedPasswordForUpgrade(
            string saltAsHexString,
            string id,
            string key,
            int iterations,
            int actualRequiredLength,
            int maxRequiredLength,
            int? numericCornerCase,
            int hashingAlgorithm)
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                HashConstants.PasswordHashFormat,
                saltAsHexString,
                PasswordEncryption.EncryptBasedOnId(iterations.ToString(CultureInfo.InvariantCulture), id, key),
                PasswordEncryption.EncryptBasedOnId(actualRequiredLength.ToString(CultureInfo.InvariantCulture), id, key),
                PasswordEncryption.EncryptBasedOnId(maxRequiredLength.ToString(CultureInfo.InvariantCulture), id, key),
                numericCornerCase.HasValue ? PasswordEncryption.EncryptBasedOnId(numericCornerCase.Value.ToString(CultureInfo.InvariantCulture), id, key) : string.Empty,
                PasswordEncryption.EncryptBasedOnId(hashingAlgorithm.ToString(CultureInfo.InvariantCulture), id, key));
        }
    }
}
