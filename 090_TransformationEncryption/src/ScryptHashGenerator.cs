/*
 * Hashes text with scrypt and appends the hash's own parameters, each encrypted with AES-GCM, as a
 * colon-separated string. GenerateHash first derives 128 bytes with SCrypt.Generate at cost 2048,
 * block size 8 and parallelism 1, written as 256 uppercase hex characters. It then encrypts each
 * parameter's decimal text with securityKey as a hex AES key and a vector taken from the salt.
 * Because the salt fixes the nonce, the same text, salt and key give the same string.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Security;
using System.Text;
using Org.BouncyCastle.Crypto.Generators;

#endregion

namespace Transformation.Encryption
{
    public static class ScryptHashGenerator
    {
        private static readonly int Cost = 2048; // Do not change
        private static readonly int BlockSize = 8; // Do not change
        private static readonly int ParallelThreads = 1;
        /// <summary>
        /// Being null leaves the maxThreads field empty, so the result has two adjacent colons
        /// before the hash size field.
        /// </summary>
        private static readonly int? MaxThreads = null;
        private static readonly int HashSize = 128; // Do not change

        private static readonly string HashFormat = "{0}:{1}:{2}:{3}:{4}:{5}"; // Do not change


        [SecurityCritical]
        public static string GenerateHash(string text, string salt, string securityKey)
        {
            var hashedPasswordAndSalt = FinalHash(text, salt);
            
            hashedPasswordAndSalt = InsertParametersIntoHashedPassword(hashedPasswordAndSalt, salt, securityKey);

            return hashedPasswordAndSalt;
        }

        private static string FinalHash(string text, string salt)
        {
            var passwordBytes = Encoding.Unicode.GetBytes(text);

            // Supports hex strings only (yet). Don't make any change to this algorithm.
            byte[] saltBytes = Guid.TryParse(salt, out var saltGuid) ? ToByteArray(saltGuid.ToString("N")) : Encoding.Unicode.GetBytes(salt);

            return ToHexString(ComputeHash(passwordBytes, saltBytes, Cost, BlockSize, ParallelThreads, MaxThreads,
                HashSize));
        }


        [SecurityCritical]
        private static string InsertParametersIntoHashedPassword(string hash, string salt, string securityKey)
        {
            // Each value is encrypted as UTF-16 text: "2048" is 8 bytes, plus a 16-byte tag makes
            // 24 bytes, or 48 hex characters.
            var encodedCost = EncryptBasedOnId(Cost.ToString(CultureInfo.InvariantCulture), salt,
                securityKey);
            var encodedBlockSize = EncryptBasedOnId(BlockSize.ToString(CultureInfo.InvariantCulture),
                salt, securityKey);
            var encodedParallelThreads = EncryptBasedOnId(
                ParallelThreads.ToString(CultureInfo.InvariantCulture), salt, securityKey);
            var encodedMaxThreads = MaxThreads.HasValue
                ? EncryptBasedOnId(MaxThreads.Value.ToString(CultureInfo.InvariantCulture), salt, securityKey)
                : string.Empty;
            var encodedHashSize = EncryptBasedOnId(HashSize.ToString(CultureInfo.InvariantCulture), salt,
                securityKey);

            return string.Format(CultureInfo.InvariantCulture, HashFormat, hash, encodedCost, encodedBlockSize,
                encodedParallelThreads, encodedMaxThreads, encodedHashSize);
        }

        [SecuritySafeCritical]
        private static byte[] ComputeHash(byte[] text, byte[] salt, int cost, int blockSize, int parallelThreads,
            int? maxThreads, int hashSize)
        {
            // SCrypt.Generate takes N, r, p and the output length in bytes, so a HashSize of 128
            // yields 128 bytes.
            return SCrypt.Generate(text, salt, cost, blockSize, parallelThreads, hashSize);
        }

        [SecurityCritical]
        private static string EncryptBasedOnId(string inputString, string id, string securityKey)
        {
            // password to encrypt
            string passwordSalt = GetAesSaltValue(id);
            string encryptedPassword = string.Empty;

            if (!string.IsNullOrEmpty(inputString) && !string.IsNullOrEmpty(securityKey))
            {
                encryptedPassword = EncryptAsHexString(inputString, securityKey,
                    passwordSalt);
            }

            return encryptedPassword;
        }

        /// <summary>
        /// A GUID salt becomes its 32 hex digits. Any other salt must be at least 32 characters or
        /// Substring throws, and those characters must be hex for ToByteArray to build the 16-byte
        /// vector.
        /// </summary>
        private static string GetAesSaltValue(string value)
        {
            // Read first 32 characters
            return Guid.TryParse(value, out var guid) ? guid.ToString("N") : value.Substring(0, 32);
        }

        private static string EncryptAsHexString(string stringToHash, string keyHexString, string hexString)
        {
            if (!string.IsNullOrEmpty(stringToHash))
            {
                var data = InternalEncryptData(stringToHash, keyHexString, hexString);
                return ToHexString(data);
            }

            return stringToHash;
        }

        [SecurityCritical]
        private static byte[] InternalEncryptData(string stringToEncypt, string keyHexString, string hexString)
        {
            var data = Encoding.Unicode.GetBytes(stringToEncypt);
            // securityKey must be 64 hex characters, so that AesEncryptor's key check sees the 32
            // bytes a 256-bit key needs.
            var keyBytes = ToByteArray(keyHexString);
            var ivBytes = ToByteArray(hexString);

            return AesEncryptor.EncryptWithKey(data, keyBytes, ivBytes, 256, 128);
        }


        private static string ToHexString(this byte[] value)
        {
            // BitConverter gives pairs such as "0A-FF"; removing the dashes leaves uppercase hex,
            // two characters per byte.
            return BitConverter.ToString(value).Replace("-", "");
        }

        /// <summary>
        /// Parses two hex digits per byte. An odd length makes the last Substring throw, and a
        /// non-hex pair makes Convert.ToByte throw FormatException.
        /// </summary>
        private static byte[] ToByteArray(this string value)
        {
            byte[] returnBytes = new byte[value.Length / 2];
            for (int i = 0; i < value.Length; i += 2)
            {
                returnBytes[i / 2] = Convert.ToByte(value.Substring(i, 2), 16);
            }

            return returnBytes;
        }
    }
}
