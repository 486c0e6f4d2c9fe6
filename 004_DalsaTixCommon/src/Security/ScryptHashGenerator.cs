/*
 * Hashes passwords with scrypt through CryptSharp and stores the scrypt settings alongside the
 * digest. GenerateHash derives a key with the HashConstants settings, then appends each setting
 * encrypted through PasswordEncryption under the salt and a key. CompareHash reverses this: it
 * splits the stored value, decrypts the settings (or uses the current constants when the value
 * does not split into six segments), recomputes with them and compares the strings. Salt bytes
 * come from CryptoHelper when the salt parses as a Guid and from UTF-16 otherwise.
 */
namespace DalsaTix.Common.Security
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security;
    using System.Text;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Utilities;
    using CryptSharp.Utility;
    using Agility.Common.Validation;

    public class ScryptHashGenerator
    {
        public ScryptHashGenerator()
        {
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "needed")]
        [SecurityCritical]
        public string GenerateHash(string text, string salt, string securityKey)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("text", text);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("salt", salt);

            string hash = this.FinalHash(
                text,
                salt,
                HashConstants.Cost,
                HashConstants.BlockSize,
                HashConstants.ParallelThreads,
                HashConstants.MaxThreads,
                HashConstants.HashSize);

            // The private overload appends the encrypted settings, using securityKey or, when that
            // is empty, ApplicationSettings.AesKey.
            hash = this.InsertParametersIntoHashedPassword(hash, salt, securityKey);
            return hash;
        }

        public string GenerateHashIdentifier(string text)
        {
            // Uses minimal settings (cost, block size and parallelism of 1, no thread limit) and a
            // fixed salt, so equal text always yields the same identifier, and no settings are
            // appended. Unlike GenerateHash it does not validate text, so null text throws from
            // Encoding.GetBytes.
            return this.FinalHash(text, string.Empty, 1, 1, 1, null, HashConstants.MinimalHashSize);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "needed")]
        [SecurityCritical]
        public bool CompareHash(string text, string originalHash, string salt, string securityKey)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("originalHash", originalHash);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("text", text);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("salt", salt);

            byte[] textBytes = Encoding.Unicode.GetBytes(text);

            byte[] saltBytes = null;
            Guid guid;
            // Must mirror FinalHash: a Guid-shaped salt goes through CryptoHelper and anything
            // else is UTF-16 encoded; changing one path without the other breaks verification.
            if (Guid.TryParse(salt, out guid))
            {
                saltBytes = CryptoHelper.ConvertHexStringToByteArray(salt);
            }
            else
            {
                saltBytes = Encoding.Unicode.GetBytes(salt);
            }

            int cost;
            int blockSize;
            int parallelThreads;
            int hashSize;
            int? maxThreads;
            string actualHash;

            this.ExtractParametersFromHashedPassword(
                originalHash, 
                salt,
                securityKey,
                out actualHash, 
                out cost, 
                out blockSize, 
                out parallelThreads, 
                out maxThreads, 
                out hashSize);

            // Recomputes with the settings stored in the hash, not the current constants, so
            // existing hashes still verify after HashConstants change.
            var result = this.ComputeHash(textBytes, saltBytes, cost, blockSize, parallelThreads, maxThreads, hashSize);

            // Ordinal string comparison, so letter case must match the stored value.
            return BinaryConverter.ConvertByteToHexString(result) == actualHash;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "8#", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "7#", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "6#", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "5#", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "4#", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "This is Ok")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "This is Ok")]
        [SecurityCritical]
        public void ExtractParametersFromHashedPassword(
            string hash, 
            string salt, 
            string securityKey,
            out string actualHash, 
            out int cost, 
            out int blockSize, 
            out int parallelThreads, 
            out int? maxThreads, 
            out int hashSize)
        {
            // A value written by the Insert methods splits into six segments: digest, cost, block
            // size, parallel threads, max threads and hash size.
            string[] parameters = hash.Split(HashConstants.PasswordHashFormatSeperator);

            // An empty or null securityKey falls back to ApplicationSettings.AesKey, as in the
            // private Insert overload.
            var key = string.IsNullOrEmpty(securityKey) ? ApplicationSettings.AesKey : securityKey;

            // Any other segment count, such as a bare digest with no separator, is treated as a
            // digest made with the current HashConstants settings.
            if (parameters.Length == 6)
            {
                actualHash = parameters[0];
                // Each setting is decrypted with the salt and key, then parsed as an
                // invariant-culture integer, the same format used when writing.
                cost = Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[1], salt, key), CultureInfo.InvariantCulture);
                blockSize = Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[2], salt, key), CultureInfo.InvariantCulture);
                parallelThreads = Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[3], salt, key), CultureInfo.InvariantCulture);
                // An empty fifth segment means no thread limit, matching the empty string the
                // Insert methods write when maxThreads has no value.
                maxThreads = string.IsNullOrEmpty(parameters[4]) ?
                    default(int?) : 
                    Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[4], salt, key), CultureInfo.InvariantCulture);
                hashSize = Convert.ToInt32(PasswordEncryption.DecryptBasedOnId(parameters[5], salt, key), CultureInfo.InvariantCulture);
            }
            else
            {
                actualHash = parameters[0];
                cost = HashConstants.Cost;
                blockSize = HashConstants.BlockSize;
                parallelThreads = HashConstants.ParallelThreads;
                maxThreads = HashConstants.MaxThreads;
                hashSize = HashConstants.HashSize;
            }
        }

        /// <summary>
        /// Writes caller-chosen settings, always encrypted with ApplicationSettings.AesKey, so
        /// ExtractParametersFromHashedPassword reads them back only with an empty securityKey or
        /// that same key.
        /// </summary>
        [SecurityCritical]
        public string InsertParametersIntoHashedPassword(string hash, string salt, int cost, int blockSize, int parallelThreads, int? maxThreads, int hashSize)
        {
            var costString = PasswordEncryption.EncryptBasedOnId(cost.ToString(CultureInfo.InvariantCulture), salt, ApplicationSettings.AesKey);
            var blockSizeString = PasswordEncryption.EncryptBasedOnId(blockSize.ToString(CultureInfo.InvariantCulture), salt, ApplicationSettings.AesKey);
            var parallelThreadsString = PasswordEncryption.EncryptBasedOnId(parallelThreads.ToString(CultureInfo.InvariantCulture), salt, ApplicationSettings.AesKey);
            // No thread limit is written as an empty segment rather than an encrypted value.
            var maxThreadsString = maxThreads.HasValue ?
                PasswordEncryption.EncryptBasedOnId(maxThreads.Value.ToString(CultureInfo.InvariantCulture), salt, ApplicationSettings.AesKey) :
                string.Empty;
            var hashSizeString = PasswordEncryption.EncryptBasedOnId(hashSize.ToString(CultureInfo.InvariantCulture), salt, ApplicationSettings.AesKey);

            return string.Format(
                CultureInfo.InvariantCulture,
                HashConstants.PasswordHashFormat,
                hash,
                costString,
                blockSizeString,
                parallelThreadsString,
                maxThreadsString,
                hashSizeString);
        }

        private string FinalHash(string text, string salt, int cost, int blockSize, int parallelThreads, int? maxThreads, int hashSize)
        {
            // UTF-16 text bytes, the same encoding CompareHash uses.
            byte[] textBytes = Encoding.Unicode.GetBytes(text);

            byte[] saltBytes = null;
            Guid guid;
            // A salt that parses as a Guid is converted by CryptoHelper instead of being UTF-16
            // encoded.
            if (Guid.TryParse(salt, out guid))
            {
                saltBytes = CryptoHelper.ConvertHexStringToByteArray(salt);
            }
            else
            {
                saltBytes = Encoding.Unicode.GetBytes(salt);
            }

            return BinaryConverter.ConvertByteToHexString(this.ComputeHash(textBytes, saltBytes, cost, blockSize, parallelThreads, maxThreads, hashSize));
        }

        /// <summary>
        /// Same as the public overload, but it always writes the HashConstants settings and honours
        /// securityKey.
        /// </summary>
        [SecurityCritical]
        private string InsertParametersIntoHashedPassword(string hash, string salt, string securityKey)
        {
            var key = string.IsNullOrEmpty(securityKey) ? ApplicationSettings.AesKey : securityKey;

            var costString = PasswordEncryption.EncryptBasedOnId(HashConstants.Cost.ToString(CultureInfo.InvariantCulture), salt, key);
            var blockSizeString = PasswordEncryption.EncryptBasedOnId(HashConstants.BlockSize.ToString(CultureInfo.InvariantCulture), salt, key);
            var parallelThreadsString = PasswordEncryption.EncryptBasedOnId(
                HashConstants.ParallelThreads.ToString(CultureInfo.InvariantCulture),
                salt,
                key);

            var maxThreadsString = HashConstants.MaxThreads.HasValue ?
                PasswordEncryption.EncryptBasedOnId(HashConstants.MaxThreads.Value.ToString(CultureInfo.InvariantCulture), salt, key) :
                string.Empty;
            var hashSizeString = PasswordEncryption.EncryptBasedOnId(HashConstants.HashSize.ToString(CultureInfo.InvariantCulture), salt, key);

            return string.Format(
                CultureInfo.InvariantCulture,
                HashConstants.PasswordHashFormat,
                hash,
                costString,
                blockSizeString,
                parallelThreadsString,
                maxThreadsString,
                hashSizeString);
        }

        [SecuritySafeCritical]
        private byte[] ComputeHash(byte[] text, byte[] salt, int cost, int blockSize, int parallelThreads, int? maxThreads, int hashSize)
        {
            // hashSize is the derived key length in bytes; the parameters go to scrypt unchanged.
            return SCrypt.ComputeDerivedKey(text, salt, cost, blockSize, parallelThreads, maxThreads, hashSize);
        }
    }
}
